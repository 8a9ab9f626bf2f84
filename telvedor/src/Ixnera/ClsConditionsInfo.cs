namespace telvedor.Ixnera
{
  /// <summary>
  /// One condition: the value at SdoAddr, or bit BcBit of it, that triggers the linked behaviour.
  /// </summary>
  public class ClsConditionsInfo
  {
    public int SdoAddr;				    //Address of the parameter that holds the value
    public int BcBit;                   //store which bit must be true. 8 = LOWBYTE == 0
    public long Value;						//If this value is reached the mimic object will act accordingly

    public ClsConditionsInfo(int _SdoAddr, int _BcBit, long _val)
    {
      SdoAddr = _SdoAddr;
      Value = _val;
      BcBit = _BcBit;
    }
  }
}
