/*
 * Per-service status bytes for a CANopen node (boot-up, SDO, emergency, SYNC, life guarding, PDO),
 * plus one boolean flag for LSS.
 */
namespace obritia.be.Mk5LibCom.CanOpen
{
    public struct CommunicationState
    {
        public byte csBoot_Up;
        public byte csSDO;
        public byte csEmergency;
        public byte csSYNC;
        public byte csLifeGuard;
        public byte csPDO;
        public bool csLSS;
    }
}
