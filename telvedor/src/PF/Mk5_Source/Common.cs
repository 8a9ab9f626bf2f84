/*
 * Defines the text type codes, text resource blocks and resource format codes, plus a fixed range
 * for custom texts. eTextTypes runs 0 to 36 without gaps: plain types first, their custom
 * C-prefixed forms from 12, then output, digital and special kinds, with VELOCITY added last at
 * 36.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;

namespace telvedor.PF.Mk5_Source
{
    public enum eTextTypes
    {
        PRES = 0,
        TEMP = 1,
        VIBRA = 2,
        LEVEL = 3,
        COND = 4,
        FLOW = 5,
        CURR = 6,
        SPEED = 7,
        PERCT = 8,
        CONC = 9,
        POWER = 10,
        NOUNIT = 11,
        CPRES = 12,
        CTEMP = 13,
        CVIBRA = 14,
        CLEVEL = 15,
        CCOND = 16,
        CFLOW = 17,
        CCURR = 18,
        CSPEED = 19,
        CPERCT = 20,
        CCONC = 21,
        CPOWER = 22,
        /// <summary>
        /// CVELOCITY (23) has no plain twin before it; VELOCITY comes only at 36.
        /// </summary>
        CVELOCITY = 23,
        CNOUNIT = 24,
        OUTPERCT = 25,
        OUTCURR = 26,
        OUTPRES = 27,
        OUTSPEED =28,
        DIGIN = 29,
        DIGOUT = 30,
        SPM = 31,
        DIGSN = 32,
        CSIAN = 33,
        CSIDIG = 34,
        STEPPEROUTPUT = 35,
        VELOCITY = 36
    }

    public enum eTextResBlock
    {
        AppDefTexts,
        AnInTexts,
        AnOutTexts,
        CalcAnInTexts,
        AnCsiTexts,
        DigInTexts,
        DigOutTexts,
        DigCsiTexts,
        DigStateTexts,
        SpmTexts,
        AlarmTexts,
        CountTexts,
        IDataTexts,
        StepperMotorTexts
    }

    public struct CustomTextRange
    {
        /// <summary>
        /// Custom texts take 100 ids from 6500, so 6500 to 6599; 6600 is outside.
        /// </summary>
        public const Int32 start = 6500;
        public const Int32 count = 100;
    }

    /// <summary>
    /// Resource format codes TRF_00 to TRF_04 equal 0 to 4.
    /// </summary>
    public enum eTextResFormat { TRF_00 = 0, TRF_01, TRF_02, TRF_03, TRF_04 }
}
