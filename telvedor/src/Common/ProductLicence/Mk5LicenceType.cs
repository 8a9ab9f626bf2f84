/*
 * Lists Mk5 licence types; each EnumDescription text begins with the member's value in
 * parentheses, so (81) labels ES_6d = 81. None = 0 is shown as "Select".
 */
namespace telvedor.Common.ProductLicence
{
    public enum Mk5LicenceType
    {
        [EnumDescription("Select")] None = 0,
        [EnumDescription("(17) EQ-ECO 2i")] EQ_2i = 17,
        [EnumDescription("(18) EQ-ECO 4i")] EQ_4i = 18,
        [EnumDescription("(19) EQ-ECO 6i")] EQ_6i = 19,
        [EnumDescription("(81) EQ-ECO 6 with dryers")] ES_6d = 81,
        [EnumDescription("(85) EQ-ECO 16v Control Vacuum")] ES_16v = 85,
        [EnumDescription("(90) Bluewave")] Bluewave = 90,

    }
}
