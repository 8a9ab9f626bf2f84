/*
 * Lists AirConnect licence types; each value's EnumDescription text is what gets shown and starts
 * with the value itself in parentheses, so (26) means 26. Declaration order is not numeric order:
 * the 26 to 40 block comes first, then the 1 to 17 block, and 10 and 12 are absent. Code that
 * lists these by declaration shows them in that order, while code that sorts by value puts the
 * older block first.
 */
namespace telvedor.Common.ProductLicence
{
    public enum AirConnectLicenceType
    {
        /// <summary>
        /// None = 0 is shown as "Select", so a cleared choice maps back to no licence.
        /// </summary>
        [EnumDescription("Select")] None = 0,
        [EnumDescription("(26) New Notification")] AirConnect_New_Notification = 26,
        [EnumDescription("(27) New Notification+")] AirConnect_New_Notification_Plus = 27,
        [EnumDescription("(28) New Supervision")] AirConnect_New_Supervision = 28,
        [EnumDescription("(29) New Visualization")] AirConnect_New_Visualization = 29,
        [EnumDescription("(30) New Visualization+")] AirConnect_New_Visualization_Plus = 30,
        [EnumDescription("(31) New Analysis")] AirConnect_New_Analysis = 31,
        [EnumDescription("(32) Installed Power 55 - 99 kW")] AirConnect_New_Installed_Power_50_99 = 32,
        [EnumDescription("(33) Installed Power 100 - 199 kW")] AirConnect_New_Installed_Power_100_199 = 33,
        [EnumDescription("(34) Installed Power 200 - 349 kW")] AirConnect_New_Installed_Power_200_349 = 34,
        [EnumDescription("(35) Installed Power 350 - 499 kW")] AirConnect_New_Installed_Power_350_499 = 35,
        [EnumDescription("(36) Installed Power 500 - 749 kW")] AirConnect_New_Installed_Power_500_749 = 36,
        [EnumDescription("(37) Installed Power 750 - 999 kW")] AirConnect_New_Installed_Power_750_999 = 37,
        [EnumDescription("(38) Installed Power 1000 - 1499 kW")] AirConnect_New_Installed_Power_1000_1499 = 38,
        [EnumDescription("(39) Installed Power 1500 - 1999 kW")] AirConnect_New_Installed_Power_1500_1999 = 39,
        /// <summary>
        /// The installed power entries run 32 to 40 without gaps, one per power band.
        /// </summary>
        [EnumDescription("(40) Installed Power Over 2000 kW")] AirConnect_New_Installed_Power_Over_2000 = 40,

        /// <summary>
        /// From here the older types begin, lower in value than everything above.
        /// </summary>
        [EnumDescription("(01) AirConnect Visualization")] AirConnect_Visualization = 1,
        [EnumDescription("(02) AirConnect Analysis/Supervision 24")] AirConnect_Analysis = 2,
        [EnumDescription("(03) 1 machine & 2 expansion module")] M1_EXP2 = 3,
        [EnumDescription("(04) 4 machine & 2 expansion module")] M4_EXP2 = 4,
        [EnumDescription("(05) Email")] Email = 5, 
        [EnumDescription("(06) Agent+")] Agent = 6,
        [EnumDescription("(07) Data Logging")] Data_Logging = 7,
        [EnumDescription("(08) Dial-in")] Dial_In = 8,
        [EnumDescription("(09) EtherNet/IP")] EtherNet_IP = 9,
        /// <summary>
        /// After EtherNet_IP (9) the numbering jumps to 11 and then to 13, so a value of 10 or 12
        /// has no member.
        /// </summary>
        [EnumDescription("(11) Large Machines")] Large_Machines = 11,
        [EnumDescription("(13) Customer Centre Demo")] Customer_Centre_Demo = 13,
        [EnumDescription("(14) AirMonitor Upgrade AII")] AirMonitor_Upgrade_AII = 14,
        [EnumDescription("(15) AirMonitor Upgrade AIF")] AirMonitor_Upgrade_AIF = 15,
        [EnumDescription("(16) Visualization All Inclusive AII")] Visualization_All_Inclusive_AII = 16,
        [EnumDescription("(17) Visualization All Inclusive AIF")] Visualization_All_Inclusive_AIF = 17,



    }
}
