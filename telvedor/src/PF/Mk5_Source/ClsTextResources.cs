/*
 * Maps text types to text resource blocks and lays out the blocks for each text resource format.
 * The abstract base is a dictionary from block kind to block object, with static helpers that
 * translate between eTextTypes and eTextResBlock in both directions. Any type or string those
 * helpers do not list falls to AppDefTexts. The Mk5 constructor creates the blocks in a fixed
 * order, handing each one the block added just before it, so the order of Add calls is part of the
 * layout. The two index lookups then resolve an absolute index by scanning the blocks'
 * BlockStartPos and BlockEndPos.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace telvedor.PF.Mk5_Source
{
    /// <summary>
    /// Keyed by block kind; the format is fixed at construction and decides which blocks exist.
    /// </summary>
    public abstract class aClsTextResources : Dictionary<eTextResBlock, aClsTextResBlock>
    {
        // properties
        protected eTextResFormat m_Format { get; private set; }            // Format of textresources

        // get methods
        public eTextResFormat TRF { get { return m_Format; } }        // Text Resource format
        /// <summary>
        /// Sum of every block's Count, e.g. blocks holding 3, 0 and 5 texts give 8.
        /// </summary>
        public int AllTextCount {
            get {
                int i = 0;
                foreach (var TR in Values)
                {
                    i += TR.Count;
                }
                return i;
            }
        }

        // constructors
        public aClsTextResources(eTextResFormat _Format)
        {
            // Set the format
            m_Format = _Format;
        }

        // helper methods
        public static List<eTextTypes> GetTextTypes(eTextResBlock TextResBlock)
        {
            // Inverse of GetTextResBlock(eTextTypes) for every block but AppDefTexts. A type added
            // to one switch must also be added to the other, or the two directions disagree.
            List<eTextTypes> TextTypes = new List<eTextTypes>();

            switch (TextResBlock)
            {
                case eTextResBlock.AnInTexts:
                    TextTypes.Add(eTextTypes.PRES);
                    TextTypes.Add(eTextTypes.TEMP);
                    TextTypes.Add(eTextTypes.VIBRA);
                    TextTypes.Add(eTextTypes.LEVEL);
                    TextTypes.Add(eTextTypes.COND);
                    TextTypes.Add(eTextTypes.FLOW);
                    TextTypes.Add(eTextTypes.CURR);
                    TextTypes.Add(eTextTypes.SPEED);
                    TextTypes.Add(eTextTypes.PERCT);
                    TextTypes.Add(eTextTypes.CONC);
                    TextTypes.Add(eTextTypes.POWER);
                    TextTypes.Add(eTextTypes.NOUNIT);
                    TextTypes.Add(eTextTypes.VELOCITY);
                    break;
                case eTextResBlock.AnOutTexts:
                    TextTypes.Add(eTextTypes.OUTCURR);
                    TextTypes.Add(eTextTypes.OUTPERCT);
                    TextTypes.Add(eTextTypes.OUTPRES);
                    TextTypes.Add(eTextTypes.OUTSPEED);
                    break;
                case eTextResBlock.CalcAnInTexts:
                    TextTypes.Add(eTextTypes.CPRES);
                    TextTypes.Add(eTextTypes.CTEMP);
                    TextTypes.Add(eTextTypes.CVIBRA);
                    TextTypes.Add(eTextTypes.CLEVEL);
                    TextTypes.Add(eTextTypes.CCOND);
                    TextTypes.Add(eTextTypes.CFLOW);
                    TextTypes.Add(eTextTypes.CCURR);
                    TextTypes.Add(eTextTypes.CSPEED);
                    TextTypes.Add(eTextTypes.CPERCT);
                    TextTypes.Add(eTextTypes.CCONC);
                    TextTypes.Add(eTextTypes.CPOWER);
                    TextTypes.Add(eTextTypes.CNOUNIT);
                    break;
                case eTextResBlock.AnCsiTexts:
                    TextTypes.Add(eTextTypes.CSIAN);
                    break;
                case eTextResBlock.DigInTexts:
                    TextTypes.Add(eTextTypes.DIGIN);
                    break;
                case eTextResBlock.DigOutTexts:
                    TextTypes.Add(eTextTypes.DIGOUT);
                    break;
                case eTextResBlock.DigCsiTexts:
                    TextTypes.Add(eTextTypes.CSIDIG);
                    break;
                case eTextResBlock.DigStateTexts:
                    TextTypes.Add(eTextTypes.DIGSN);
                    break;
                case eTextResBlock.SpmTexts:
                    TextTypes.Add(eTextTypes.SPM);
                    break;
                case eTextResBlock.StepperMotorTexts:
                    TextTypes.Add(eTextTypes.STEPPEROUTPUT);
                    break;
                case eTextResBlock.AppDefTexts:
                    // AppDefTexts has no fixed list of types, since every unlisted type maps to
                    // it, so asking for its types throws.
                    throw new NotImplementedException("It's not yet possible to retrieve all Text Types for the App Def Texts block");
                default:
                    throw new NotImplementedException("Unknown Text Type: " + TextResBlock);
            }

            return TextTypes;
        }
        /// <summary>
        /// No listed type maps to AppDefTexts; only unlisted enum values, including any added to
        /// eTextTypes later, reach it through the default branch.
        /// </summary>
        public static eTextResBlock GetTextResBlock(eTextTypes TextTypes)
        {
            switch (TextTypes)
            {
                case eTextTypes.PRES:
                case eTextTypes.TEMP:
                case eTextTypes.VIBRA:
                case eTextTypes.LEVEL:
                case eTextTypes.COND:
                case eTextTypes.FLOW:
                case eTextTypes.CURR:
                case eTextTypes.SPEED:
                case eTextTypes.PERCT:
                case eTextTypes.CONC:
                case eTextTypes.POWER:
                case eTextTypes.NOUNIT:
                case eTextTypes.VELOCITY:
                    return eTextResBlock.AnInTexts;
                case eTextTypes.CPRES:
                case eTextTypes.CTEMP:
                case eTextTypes.CVIBRA:
                case eTextTypes.CLEVEL:
                case eTextTypes.CCOND:
                case eTextTypes.CFLOW:
                case eTextTypes.CCURR:
                case eTextTypes.CSPEED:
                case eTextTypes.CPERCT:
                case eTextTypes.CCONC:
                case eTextTypes.CPOWER:
                case eTextTypes.CNOUNIT:
                    return eTextResBlock.CalcAnInTexts;
                case eTextTypes.OUTPERCT:
                case eTextTypes.OUTCURR:
                case eTextTypes.OUTPRES:
                case eTextTypes.OUTSPEED:
                    return eTextResBlock.AnOutTexts;
                case eTextTypes.DIGIN:
                    return eTextResBlock.DigInTexts;
                case eTextTypes.DIGOUT:
                    return eTextResBlock.DigOutTexts;
                case eTextTypes.SPM:
                    return eTextResBlock.SpmTexts;
                case eTextTypes.DIGSN:
                    return eTextResBlock.DigStateTexts;
                case eTextTypes.CSIAN:
                    return eTextResBlock.AnCsiTexts;
                case eTextTypes.CSIDIG:
                    return eTextResBlock.DigCsiTexts;
                case eTextTypes.STEPPEROUTPUT:
                    return eTextResBlock.StepperMotorTexts;
                default:
                    return eTextResBlock.AppDefTexts;
            }
        }

        /// <summary>
        /// Parsing uses the case-sensitive overload, e.g. "TEMP" gives AnInTexts while "temp" and
        /// any other unknown name give AppDefTexts. A numeric string also parses, and a number with
        /// no listed member then lands in AppDefTexts through the default branch.
        /// </summary>
        public static eTextResBlock GetTextResBlock(string TextTypes)
        {
            eTextTypes E;
            if (Enum.TryParse(TextTypes, out E))
            {
                return GetTextResBlock(E);
            }
            else
            {
                return eTextResBlock.AppDefTexts;
            }
        }

        // abstract methods
        public abstract aClsTextResBlock GetTextResBlock(int _OTI);
        /// <summary>
        /// Resolves an absolute text index to the parameters stored at that position, or null.
        /// </summary>
        public abstract ClsTextParams GetTextParams(int _OTI);
    }

    public class ClsMk5TextResources : aClsTextResources
    {
        /// <summary>
        /// TRF_00 to TRF_02 share one layout. TRF_03 inserts SpmTexts after DigStateTexts, so
        /// DigCsiTexts is built from SpmTexts instead of DigStateTexts. TRF_04 adds
        /// StepperMotorTexts after AnCsiTexts. Any other format throws.
        /// </summary>
        public ClsMk5TextResources(eTextResFormat _Format) : base(_Format)
        {
            switch (m_Format)
            {
                case eTextResFormat.TRF_00:
                case eTextResFormat.TRF_01:
                case eTextResFormat.TRF_02:
                    // AppDefTexts is always first and the only block built without a predecessor.
                    Add(eTextResBlock.AppDefTexts, new ClsMk5TextResBlock(null, 0));    // Begin = 0
                    Add(eTextResBlock.AnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AppDefTexts]), 160));
                    Add(eTextResBlock.AnOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnInTexts]), 40));
                    Add(eTextResBlock.CalcAnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnOutTexts]), 40));
                    Add(eTextResBlock.DigInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.CalcAnInTexts]), 100));
                    Add(eTextResBlock.DigOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigInTexts]), 100));
                    Add(eTextResBlock.DigStateTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigOutTexts]), 100));
                    Add(eTextResBlock.DigCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigStateTexts]), 100));
                    Add(eTextResBlock.AnCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigCsiTexts]), 320));
                    break;
                case eTextResFormat.TRF_03:
                    Add(eTextResBlock.AppDefTexts, new ClsMk5TextResBlock(null, 0));    // Begin = 0
                    Add(eTextResBlock.AnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AppDefTexts]), 160));
                    Add(eTextResBlock.AnOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnInTexts]), 40));
                    Add(eTextResBlock.CalcAnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnOutTexts]), 40));
                    Add(eTextResBlock.DigInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.CalcAnInTexts]), 100));
                    Add(eTextResBlock.DigOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigInTexts]), 100));
                    Add(eTextResBlock.DigStateTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigOutTexts]), 100));
                    Add(eTextResBlock.SpmTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigStateTexts]), 32));
                    Add(eTextResBlock.DigCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.SpmTexts]), 100));
                    Add(eTextResBlock.AnCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigCsiTexts]), 320));
                    break;
                case eTextResFormat.TRF_04:
                    Add(eTextResBlock.AppDefTexts, new ClsMk5TextResBlock(null, 0));    // Begin = 0
                    Add(eTextResBlock.AnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AppDefTexts]), 160));
                    Add(eTextResBlock.AnOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnInTexts]), 40));
                    Add(eTextResBlock.CalcAnInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnOutTexts]), 40));
                    Add(eTextResBlock.DigInTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.CalcAnInTexts]), 100));
                    Add(eTextResBlock.DigOutTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigInTexts]), 100));
                    Add(eTextResBlock.DigStateTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigOutTexts]), 100));
                    Add(eTextResBlock.SpmTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigStateTexts]), 32));
                    Add(eTextResBlock.DigCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.SpmTexts]), 100));
                    Add(eTextResBlock.AnCsiTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.DigCsiTexts]), 320));
                    Add(eTextResBlock.StepperMotorTexts, new ClsMk5TextResBlock(((ClsMk5TextResBlock)this[eTextResBlock.AnCsiTexts]), 40));
                    break;
                default:
                    throw new NotImplementedException("Text Resource format " + m_Format + " is not yet implemented in ClsTextResources!");
            }
        }

        /// <summary>
        /// Scans the blocks in dictionary order and gives an answer at the first block whose
        /// positions, BlockStartPos to BlockEndPos inclusive, hold the index: that block if the
        /// offset from its start is within its count, otherwise null.
        /// </summary>
        public override aClsTextResBlock GetTextResBlock(int _OTI)
        {
            foreach (ClsMk5TextResBlock TRB in Values)
            {
                if (_OTI >= TRB.BlockStartPos && _OTI <= TRB.BlockEndPos)
                {
                    // An index inside a block's range but past its Count gives null, and the scan
                    // stops there without trying later blocks. Example: with BlockStartPos 160 and
                    // Count 3, index 162 returns the block and 163 returns null.
                    if ((_OTI - TRB.BlockStartPos) < TRB.Count)
                        return TRB;
                    else
                        return null;
                }
            }
            // Reached for an index below every block or beyond every block's BlockEndPos, e.g. a
            // negative index.
            return null;
        }


        /// <summary>
        /// Uses the same scan as GetTextResBlock(int) but returns the entry at the offset inside
        /// the block. Example: BlockStartPos 160 and index 162 give TRB[2].
        /// </summary>
        public override ClsTextParams GetTextParams(int _OTI)
        {
            foreach (ClsMk5TextResBlock TRB in Values)
            {
                if (_OTI >= TRB.BlockStartPos && _OTI <= TRB.BlockEndPos)
                {
                    if ((_OTI - TRB.BlockStartPos) < TRB.Count)
                        return TRB[_OTI - TRB.BlockStartPos];
                    else
                        return null;
                }
            }
            // An index that no block's range covers gives null, as in the block lookup.
            return null;
        }
    }
}
