/*
 * Internal function codes, where values 0x01 to 0x06 match eACFunc, plus an Ok/Nok result code
 * where 0x80 means failure.
 */
namespace obritia.be.Mk5LibCom
{
	internal enum wACFunctionCode
	{
		ReadSDO = 0x01
		, WriteSDO = 0x02
		, SetRTCTime = 0x04
		, GetRTCTime = 0x05
		, GetProgramInfo = 0x06
		, ReadSIM = 0x64
		, WriteSIM = 0x65
	}
	internal enum wACErrorCode
	{
		Ok = 0x00
		, Nok = 0x80
	}

}
