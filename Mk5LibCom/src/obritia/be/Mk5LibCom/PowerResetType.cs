/*
 * Two power reset choices: PowerOff is 0 and PowerCycle is 1.
 */
namespace obritia.be.Mk5LibCom
{
	public enum PowerResetType
	{
		PowerOff = 0
		,PowerCycle = 1
	}
}
