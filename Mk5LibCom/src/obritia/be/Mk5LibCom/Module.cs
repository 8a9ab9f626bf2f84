namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Values are the hardware module codes and are not in numeric order, so numbering cannot be
    /// inferred from position.
    /// </summary>
    public enum Module
    {
        /// <summary>
        /// Zero marks a slot with no module fitted.
        /// </summary>
        EMPTY = 0,
        // OD5 modules
        STD = 1,                //				HW  1 (std I/O)
        GRPH = 2,              //				HW  2(Graph)
        GRPH_PLUS = 3,          //				HW  3(Graph +)
        DIN = 4,                //				HW  4(Digin +)
        STD_PLUS = 5,

        /// <summary>
        /// Value 99 sits apart from the other codes.
        /// </summary>
        GTW = 99,               //				HW  99

        IO2 = 11,               //IO2 with integrated Filter and Feedthrough relay
        IO2SSR = 12,            //IO2 with SSR integrated Filter         
        IO34 = 22,              //				HW 22 (IO3-IO4)
        SPM = 20,               //				HW 20 (SPM)	
        IO5 = 30,               //				HW 30 (IO5)						   

        // OCC modules
        IOYASKAWA = 50,        //				HW 50 (IOYASKAWA)
        IONEOS = 51,            //				HW 51 (IONEOS)
        IOMDND = 52,            //				HW 52 (IOMDND) 
        IOMAM = 53,             //				HW 53 (IOMAM)

    }
}
