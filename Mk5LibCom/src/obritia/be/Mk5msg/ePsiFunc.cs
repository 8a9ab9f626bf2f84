/*
 * Header words and function codes for controller messages passed to CreateMessageAndSendAsync;
 * Question and Answer match wPSIHeader, and PDO adds 0xFFF0.
 */
namespace obritia.be.Mk5msg
{         
	public enum ePsiFunc
	{
		PDO = 0xFFF0,
		Question = 0xE0F0,
		Answer = 0xD0C0
	}

	/// <summary>
	/// Values 0x01 to 0x06 match wACFunctionCode; 0x0E, 0x1E, 0x1F and 0x28 have no counterpart
	/// there.
	/// </summary>
	public enum eACFunc
    {
        // SDO
        read = 0x01, write = 0x02,

        // RTC Time
        SetClock = 0x04,
        GetClock = 0x05,

        // Expansions XML
        GetExpansionsXML = 0x06,

        GetConnectivityInfo = 0x0E,

        writeCAN1 = 0x1E, readCAN1 = 0x1F,

        readLog = 0x28
    }
}
