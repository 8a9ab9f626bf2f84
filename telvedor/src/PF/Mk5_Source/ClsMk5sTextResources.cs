/*
 * Builds a chain of text resource blocks for a given format and maps a global text index onto a
 * block and an entry. Each block added in the constructor takes the previously added block as its
 * predecessor, so start positions accumulate from 0 down the chain. TRF_01 has the TRF_00 blocks
 * plus StepperMotorTexts at the end, and any other format throws. GetTextResBlock and
 * GetTextParams walk the blocks in Values order and sum their counts. Their results agree with the
 * start positions only while that order matches the order in which the blocks were added.
 */
using System;

namespace telvedor.PF.Mk5_Source
{
    public class ClsMk5sTextResources : aClsTextResources
    {
        public ClsMk5sTextResources(eTextResFormat _Format) : base(_Format)
        {
            switch (m_Format)
            {
                case eTextResFormat.TRF_00:
                    Add(eTextResBlock.AppDefTexts, new ClsMk5sTextResBlock(null));
                    // The cast is needed because the indexer yields the base block type, while
                    // ClsMk5sTextResBlock takes its own type as predecessor.
                    Add(eTextResBlock.AnInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AppDefTexts]));
                    Add(eTextResBlock.AnOutTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AnInTexts]));
                    Add(eTextResBlock.CalcAnInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AnOutTexts]));
                    Add(eTextResBlock.DigInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.CalcAnInTexts]));
                    Add(eTextResBlock.DigOutTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigInTexts]));
                    Add(eTextResBlock.DigStateTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigOutTexts]));
                    Add(eTextResBlock.SpmTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigStateTexts]));
                    Add(eTextResBlock.DigCsiTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.SpmTexts]));
                    Add(eTextResBlock.AnCsiTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigCsiTexts]));
                    break;
                case eTextResFormat.TRF_01:
                    Add(eTextResBlock.AppDefTexts, new ClsMk5sTextResBlock(null));
                    Add(eTextResBlock.AnInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AppDefTexts]));
                    Add(eTextResBlock.AnOutTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AnInTexts]));
                    Add(eTextResBlock.CalcAnInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AnOutTexts]));
                    Add(eTextResBlock.DigInTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.CalcAnInTexts]));
                    Add(eTextResBlock.DigOutTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigInTexts]));
                    Add(eTextResBlock.DigStateTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigOutTexts]));
                    Add(eTextResBlock.SpmTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigStateTexts]));
                    Add(eTextResBlock.DigCsiTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.SpmTexts]));
                    Add(eTextResBlock.AnCsiTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.DigCsiTexts]));
                    // Added last, so it follows AnCsiTexts and its entries get indexes after all
                    // other blocks.
                    Add(eTextResBlock.StepperMotorTexts, new ClsMk5sTextResBlock((ClsMk5sTextResBlock)this[eTextResBlock.AnCsiTexts]));
                    break;
                default:
                    throw new NotImplementedException("Text Resource format " + m_Format.ToString() + " is not yet implemented in ClsTextResources!");
            }
        }

        public override aClsTextResBlock GetTextResBlock(int _OTI)
        {
            int count = 0;
            foreach (aClsTextResBlock TRB in this.Values)
            {
                // With block counts 3 and 5, indexes 0 to 2 land in the first block, 3 to 7 land
                // in the second, and 8 or more gives null.
                if (_OTI >= TRB.Count + count) // Is this the wrong block?
                {
                    count = count + TRB.Count;
                    continue;
                }
                else // this is the block
                {
                    return TRB;
                }
            }
            return null;
        }

        public override ClsTextParams GetTextParams(int _OTI)
        {
            int count = 0;
            foreach (aClsTextResBlock TRB in this.Values)
            {
                if (_OTI >= TRB.Count + count) // Is this the wrong block?
                {
                    count = count + TRB.Count;
                    continue;
                }
                else // this is the block
                {
                    // Subtracting the counts of earlier blocks gives the position inside the
                    // block; index 5 with counts 3 and 5 returns entry 2 of the second block. A
                    // negative index reaches this line with the first block, and the List indexer
                    // throws.
                    return TRB[_OTI - count];
                }
            }
            return null;
        }
    }
}
