/*
 * Controller main-loop states returned by the status and wait methods of IUdpMk5MessageSender;
 * StatusUnavailable is 0, so a default-initialised value reads as unavailable.
 */
namespace obritia.be.Mk5LibCom
{
	public enum eMk5MainLoop
	{
		StatusUnavailable = 0
		, TheBegin = 1
		, Init = 2
		, StartupFailed = 3
		, Inoperative = 4
		, Configuring = 5
		, ConfiguringFailed = 6
		, Operative = 7
		, PreInoperative = 8
		, PreInoperativeFailed = 9
		, PreOperative = 10
        , LoadOD = 11
        , LoadODFailed = 12
        , ConfiguringFailedExpansions = 13


    }
}
