using telvedor.PF;

using System;
using System.Data.SQLite;
using System.Windows.Forms;

namespace telvedor
{
    public enum eCalculation
    {
        Difference = 0,
        Sum = 1,
        Ratio = 2,
        Average = 3,
        MinMax = 4
    }

    /// <summary>
    /// Same members and values as eFamilyType; converting by value between them works only while
    /// both stay aligned.
    /// </summary>
    public enum eControllerType
    {
        Unknown = 0,
        Mk5 = 1,
        Mk5s = 2
    }

    /// <summary>
    /// No member is 0, so default(eDs5Format) is not a named format.
    /// </summary>
    public enum eDs5Format
    {
        F04_Winter2007 = 4,
        F05_Winter2008 = 5,
        F06_Summer2009 = 6,
        F07_Autumn2009 = 7,
        F08_Winter2010 = 8,
        F09_Spring2010 = 9,
        F10_Spring2011 = 10
    }

    public enum eFamilyState
    {
        modified = 0,
        ready_for_dl = 1,
        not_ready_for_dl = 2,
        solving = 3,
        solved = 4
    }

    public enum eFamilyType
    {
        Unknown = 0,
        Mk5 = 1,
        Mk5s = 2
    }

    public enum eFeatOpt
    {
        Feature = 0,
        Option = 1
    }

    public enum eFeatureSource
    {
        ATR = 0,
        ProdConn = 1
    }

    public enum eSearchF
    {
        Val = 0,
        Description = 1,
        // Search by feature code, as Val.
        QDB = Val
    }

    /// <summary>
    /// Bits 0 to 15. All sixteen together equal 0xFFFF, and Hardware | Counters is 0x9.
    /// </summary>
    [Flags]
    public enum eXmlExcludes
    {
        None            = 0,
        Hardware        = 1 << 0,
        GenSettings     = 1 << 1,
        SpecialAlarms   = 1 << 2,
        Counters        = 1 << 3,
        ServicePlans    = 1 << 4,
        Models          = 1 << 5,
        FeatOptions     = 1 << 6,
        WeekTimers      = 1 << 7,
        InvalidFOCombs  = 1 << 8,
        IDatas          = 1 << 9,
        FuncInfo        = 1 << 10,
        FuncSdo         = 1 << 11,
        FuncFeatOptions = 1 << 12,
        SdoInfo         = 1 << 13,
        SdoParams       = 1 << 14,
        SdoFeatValues   = 1 << 15
    }

    /// <summary>
    /// Status byte of a function or base function dataset (Listings.Status: 0 is not active).
    /// </summary>
    public enum eFuncModus : byte
    {
        Inactive = 0,
        Active = 1
    }

    /// <summary>
    /// Status byte of a digital output on a Mk5 Graphic; 0 (Listings.Status.NotActive) is no status.
    /// </summary>
    public enum enCalcStatus : byte
    {
        NoStatus = 0
    }

    /// <summary>
    /// Status byte of a digital output on a Mk5s Touch; 0 (Listings.Status.NotActive) is unassigned.
    /// </summary>
    public enum eStatus : byte
    {
        Unassigned = 0
    }

    /// <summary>
    /// XML tag names of the link fields.
    /// </summary>
    public enum eXmlTags5
    {
        MPLink,
        CSILink
    }

    /// <summary>
    /// Names of the tab pages of the main tab control.
    /// </summary>
    public enum eTCTabs
    {
        tabXML
    }

    /// <summary>
    /// Values of the multipurpose dataset that an older controller does not send; each is the
    /// value it behaves as.
    /// </summary>
    public enum eDisplayChartsMobile
    {
        Classic = 0
    }

    public enum eMobileAppCompatibility
    {
        Nothing = 0
    }

    public enum ePressurePlusSupport
    {
        No = 0
    }
}
