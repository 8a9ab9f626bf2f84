/*
 * Simulates a KEB actuator built from KEBActuator.eds with a numeric ID. The ID is split into two
 * dictionary values, and it is written again each time initialisation succeeds.
 */
using obritia.be.Mk5LibCom.CanOpen;
using Mk5LibCom.Driver;
using Mk5LibCom.Protocols;
using Mk5LibCom.Protocols.CAN;
using static obritia.be.Mk5LibCom.CanOpen.CanOpenDev;

namespace Mk5LibCom.Protocols.CANBus.CANDevices
{
  public class CANActuatorKEB : CAN.CANDevices.CANBusDevice
    {

     

        private const ushort SdoId1 = 0x2E16 ;
        private const ushort SdoId2 = 0x2E17;
        private readonly int id;

        public CANActuatorKEB(ICanOpenDriver canDriver, byte? slaveAddress, bool noAnswer, int id)
            : base(canDriver, slaveAddress, "KEBActuator.eds", noAnswer)
        {
            
            this.id = id;
            // The ID is stored before the callback is attached, so the write after initialisation
            // has a value to use.
            this.InitSuccesfully_Callback += InitExtraParameters;
        }

        private void InitExtraParameters()
        {
            this.UpdateId(this.id);
        }

        public void UpdateId(int id)
        {
            // The ID is split into its thousands and its remainder, e.g. 123456 gives 123 and 456;
            // a negative ID gives negative parts before the ushort cast.
            ChangeParameter(SdoId1, 0, (ushort)(id / 1000));
            ChangeParameter(SdoId2, 0, (ushort)(id % 1000));    
        }
    }
}
