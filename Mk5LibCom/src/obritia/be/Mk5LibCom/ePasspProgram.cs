/*
 * Byte-backed program identifiers, numbered 0 to 5 with no gaps.
 */
namespace obritia.be.Mk5LibCom
{
	public enum ePasspProgram : byte
	{
		Modi5=0
		 ,PDP=1
		 ,Speci5=2
		 ,IText_Dl=3
		 ,LicenceDownloadTool=4
		 ,oCCAPI=5
	}
}
