/*
 * A list of visual entries that mixes parameters and headers, with helpers that pick out each
 * kind.
 */
using System.Collections.Generic;

namespace telvedor
{
    /// <summary>
    /// Placeholder for any class deriving from ClsVisual
    /// </summary>
    public class ClsVisuals : List<aClsVis>
    {
        /// <summary>
        /// Flattens one level: parameters are added directly, headers add their Items in order, and
        /// any other entry kind is dropped.
        /// </summary>
        public List<ClsVisPar> GetAllVisPars()
        {
            List<ClsVisPar> list = new List<ClsVisPar>();
            foreach (aClsVis vis in this)
            {
                ClsVisPar par = vis as ClsVisPar;
                if (par != null)
                {
                    list.Add(par);
                }
                else
                {
                    ClsVisHeader header = vis as ClsVisHeader;
                    if (header != null)
                    {
                        list.AddRange(header.Items);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns only the headers at the top level of this list.
        /// </summary>
        public List<ClsVisHeader> GetAllVisHeaders()
        {
            List<ClsVisHeader> list = new List<ClsVisHeader>();

            foreach (aClsVis item in this)
            {
                ClsVisHeader header = item as ClsVisHeader;
                if (header != null)
                {
                    list.Add(header);
                }
            }
            return list;
        }
    }
}
