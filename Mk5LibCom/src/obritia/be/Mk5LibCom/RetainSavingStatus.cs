/*
 * Byte-backed save status: Saved is 0, Busy 0x02 and Failed 99; other byte values have no name.
 */
namespace obritia.be.Mk5LibCom
{
	public enum RetainSavingStatus : byte
	{
		Saved = 0
		, Busy = 0x02
		, Failed = 99
	}
}
