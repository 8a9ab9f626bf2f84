/*
 * Internal header markers whose Question and Answer values equal those in ePsiFunc, plus Ok/Nok
 * status.
 */
namespace obritia.be.Mk5LibCom
{
	internal enum wPSIHeader
	{
		Question = 0xE0F0
		, Answer = 0xD0C0
	}
	internal enum bHeader
	{
		Ok = 0x00
		, Nok = 0x80
	}
}
