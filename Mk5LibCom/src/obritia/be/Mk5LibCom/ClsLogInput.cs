/*
 * Logger channels are shown as TreeView nodes. Each node wraps an aClsBaseFunction, takes its
 * display name from the function and its icons from the function's parent, and stores the dataset
 * index offset that addresses it. Live values and samples are kept on the nodes. Each list class
 * carries a ushort object index and returns only the nodes whose Checked box is set.
 * ClsLogInputList can also find a checked input by offset and report the largest offset.
 */
using obritia.be.Mk5msg;
using telvedor;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Shared TreeNode base of the log node types below, so each can sit in a TreeView and carry a
    /// Checked state.
    /// </summary>
    public abstract class aClsLogStuff : TreeNode
    {
    }

    public class ClsSample
    {
        public int Value;
        public int State;
        public string Error;
    }

    public class ClsLogInput : aClsLogStuff
    {
        #region Definitions
        public int IndexOffset;

        public aClsBaseFunction BaseFunction { get; private set; }
        public int Value;
        public ushort Status;
        /// <summary>
        /// The three function kinds are tested in this order, and the first match supplies
        /// SpecialUnit; any other kind yields an empty string.
        /// </summary>
        public string InternalUnit
        {
            get
            {
                if (BaseFunction is aClsBFAI)
                {
                    return ((aClsBFAI)BaseFunction).SpecialUnit;
                }
                else if (BaseFunction is ClsBFCalcInTemp)
                {
                    return ((ClsBFCalcInTemp)BaseFunction).SpecialUnit;
                }
                else if (BaseFunction is aClsBFCAI)
                {
                    return ((aClsBFCAI)BaseFunction).SpecialUnit;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion

        public ClsLogInput(aClsBaseFunction baseFunction)
        {
            Samples = new List<ClsSample>();

            BaseFunction = baseFunction;
            // The MPL value is used when MPL and its Value are both non-null; otherwise the SDO
            // definition name is the fallback.
            string name = baseFunction.MPL?.Value?.ToString() ?? baseFunction.Dataset.SdoDef.Name;
            Text = name; Name = name;
            // Icons are copied from baseFunction.Parent, so that parent must be non-null.
            ImageKey = baseFunction.Parent.ImageKey; SelectedImageKey = baseFunction.Parent.SelectedImageKey;
            IndexOffset = baseFunction.Dataset.Indexoffset;
        }

        public List<ClsSample> Samples;
    }

    public class ClsLogInputList : List<ClsLogInput>
    {
        public ushort Index { get; private set; }
        public int MaxOffset
        {
            get
            {
                // On an empty list Max throws InvalidOperationException rather than returning a
                // default.
                return this.Max(logInput => logInput.IndexOffset);
            }
        }

        public List<ClsLogInput> UsedInputs
        {
            get
            {
                return this.Where(logInput => logInput.Checked).ToList();
            }
        }
        public ClsLogInputList(ushort index) : base()
        {
            Index = index;
        }
        public ClsLogInput GetLogInput(int indexOffset)
        {
            // Returns null when no checked input has this offset, and throws if two checked inputs
            // share it, so offsets must be unique among checked inputs.
            return this.SingleOrDefault(logInput => logInput.Checked && (logInput.IndexOffset == indexOffset));
        }
    }

    public class ClsLogSPM : aClsLogStuff
    {
        #region Definitions
        public int IndexOffset;
        /// <summary>
        /// Two sub-indices per SPM, starting at 1: offset 0 gives 1, offset 3 gives 7.
        /// </summary>
        public int SubIndex { get { return IndexOffset * 2 + 1; } }
        public aClsBaseFunction BaseFunction { get; private set; }
        public byte Peek;
        public byte Carpet;
        public ushort Status;
        public uint Time;
        #endregion
        public ClsLogSPM(aClsBaseFunction baseFunction)
        {
            // Unlike ClsLogInput there is no fallback name, so MPL and its Value must be non-null.
            Name = Text = baseFunction.MPL.Value.ToString();
            ImageKey = baseFunction.Parent.ImageKey; SelectedImageKey = baseFunction.Parent.SelectedImageKey;
            IndexOffset = baseFunction.Dataset.Indexoffset;
            BaseFunction = baseFunction;
        }

        public string GetStatusString()
        {
            // Bit 0x0100 selects Valid or Invalid and bit 0x0040 adds the sensor error text; the
            // raw status follows in literal braces. Example: Status 0x0140 (320) gives "Valid:
            // Sensor Error {320}", and 0 gives "Invalid {0}".
            return string.Format("{0}{1} {{{2}}}",
                ((Status & 0x0100) == 0x0100) ? "Valid" : "Invalid",
                ((Status & 0x0040) == 0x0040) ? ": Sensor Error" : "",
                Status);
        }
        public System.DateTime GetTime()
        {
            // Time counts seconds from the Unix epoch; the result has DateTimeKind.Unspecified,
            // not Utc.
            return new System.DateTime(1970, 1, 1).AddSeconds(Time);
        }
    }

    public class ClsLogSPMList : List<ClsLogSPM>
    {
        public ushort Index { get; private set; }
        public List<ClsLogSPM> UsedSPMs
        {
            get
            {
                return this.Where(logInput => logInput.Checked).ToList();
            }
        }
        public ClsLogSPMList(ushort index) : base()
        {
            Index = index;
        }
    }

    public class ClsLogCalculatedSPM : aClsLogStuff
    {
        #region Definitions
        public int IndexOffset { get; set; }
        /// <summary>
        /// One sub-index per entry here: offset 0 gives 1, offset 4 gives 5.
        /// </summary>
        public int SubIndex { get { return IndexOffset + 1; } }
        public aClsBaseFunction BaseFunction { get; private set; }
        public byte Carpet { get; set; }
        public string CarpetStatus { get; set; }
        public byte Peak { get; set; }
        public string PeakStatus { get; set; }
        #endregion
        public ClsLogCalculatedSPM(aClsBaseFunction baseFunction)
        {
            Name = Text = baseFunction.MPL.Value.ToString();
            ImageKey = baseFunction.Parent.ImageKey; SelectedImageKey = baseFunction.Parent.SelectedImageKey;
            IndexOffset = baseFunction.Dataset.Indexoffset;
            BaseFunction = baseFunction;
        }
    }

    public class ClsLogCalculatedSPMList : List<ClsLogCalculatedSPM>
    {
        public ushort Index { get; private set; }
        public List<ClsLogCalculatedSPM> UsedCalculatedSPMs
        {
            get
            {
                return this.Where(logInput => logInput.Checked).ToList();
            }
        }
        public ClsLogCalculatedSPMList(ushort index) : base()
        {
            Index = index;
        }
    }

    public class ClsLogSPMAdditionalInfo : aClsLogStuff
    {
        #region Definitions
        public int IndexOffset { get; set; }
        /// <summary>
        /// Same one-per-entry numbering as ClsLogCalculatedSPM.
        /// </summary>
        public int SubIndex { get { return IndexOffset + 1; } }
        public aClsBaseFunction BaseFunction { get; private set; }
        public byte CarpetInitialValue { get; set; }
        public byte PeakInitialValue { get; set; }
        #endregion
        public ClsLogSPMAdditionalInfo(aClsBaseFunction baseFunction)
        {
            Name = Text = baseFunction.MPL.Value.ToString();
            ImageKey = baseFunction.Parent.ImageKey; SelectedImageKey = baseFunction.Parent.SelectedImageKey;
            IndexOffset = baseFunction.Dataset.Indexoffset;
            BaseFunction = baseFunction;
        }
    }
}
