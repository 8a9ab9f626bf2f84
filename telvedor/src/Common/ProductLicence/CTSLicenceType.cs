/*
 * Lists CTS licence types with display text and an explicit EnumSortOrder, so the shown order
 * comes from the sort keys, not from the values. Sorting by key puts EQ_63 (key 70) after EQ_66
 * (key 60) although 63 is less than 65.
 */
namespace telvedor.Common.ProductLicence
{
    public enum CTSLicenceType
    {
        /// <summary>
        /// Lowest key, 10, keeps the "Select" placeholder first.
        /// </summary>
        [EnumDescription("Select")]
        [EnumSortOrder(10)]
        None = 0,
        [EnumDescription("(61) EQ-ECO 2 - 5 year license")]
        [EnumSortOrder(20)]
        EQ_61 = 61,
        [EnumDescription("(62) EQ-ECO 4 - 5 year license")]
        [EnumSortOrder(30)]
        EQ_62 = 62,
        [EnumDescription("(64) EQ-ECO 6 - 5 year license")]
        [EnumSortOrder(40)]
        EQ_64 = 64,
        [EnumDescription("(65) EQ-ECO 2")]
        [EnumSortOrder(50)]
        EQ_65 = 65,
        [EnumDescription("(66) EQ-ECO 4")]
        [EnumSortOrder(60)]
        EQ_66 = 66,
        [EnumDescription("(63) EQ-ECO 6")]
        [EnumSortOrder(70)]
        EQ_63 = 63,
        [EnumDescription("(69) EQ-ECO 6 - DEMO")]
        [EnumSortOrder(80)]
        EQ_69 = 69,   
        [EnumDescription("(70) EQ-ECO 4 - DEMO")]
        [EnumSortOrder(90)]
        EQ_70 = 70,
        /// <summary>
        /// Key 95 places EQ_71 between EQ_70 (90) and ES_82 (100) without renumbering those keys.
        /// </summary>
        [EnumDescription("(71) EQ-ECO 10")]
        [EnumSortOrder(95)]
        EQ_71 = 71,
        [EnumDescription("(82) EQ-ECO 6 with dryers")]
        [EnumSortOrder(100)]
        ES_82 = 82,
        [EnumDescription("(83) EQ-ECO 16 - Control Vacuum")]
        [EnumSortOrder(110)]
        ES_83 = 83,
        [EnumDescription("(84) EQ-ECO 16 - VacOptimizer")]
        [EnumSortOrder(120)]
        ES_84 = 84,
    }
}
