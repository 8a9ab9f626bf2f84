/*
 * Numeric sector identifiers written in a mix of hex and decimal and not in numeric order; retain
 * is 3 and os is 8, and passport through datablock run contiguously from 125 to 134.
 */
namespace obritia.be.Mk5LibCom
{
	public enum sectorTypes
	{
		// hex values are indicated for comparison with MASTERTOOL 
		page_0 = 0x00
		,
		od2000 = 0x05

		, iec_crc = 0x24
		, iec_app = 0x25

		, http_source = 90

		, os = 8

		, resources = 80

		, saved_data = 100

		, retain = 3

		, passport = 125	
		, Uboot = 126		
		, od2000_backup = 127		
		, licenses = 128	
		, spm_data = 129
		, spare = 130   
		, service_log = 131
		, od2000_specials = 132   
		, eventlog = 133		
		, datablock = 134
	}
}
