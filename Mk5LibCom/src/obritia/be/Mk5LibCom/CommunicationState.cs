namespace obritia.be.Mk5LibCom
{
  /// <summary>
  /// One byte flag per CANopen service, as csBoot_Up is for boot-up.
  /// </summary>
  public struct CommunicationState
  {
    /// <summary>
    /// Flag for boot-up message of a slave device.
    /// </summary>
    public byte csBoot_Up;
    public byte csSDO;
    public byte csEmergency;
    public byte csSYNC;
    public byte csLifeGuard;
    public byte csPDO;
    public byte csLSS;
  }
}
