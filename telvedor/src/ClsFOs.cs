/*
 * A list of feature options with aggregate checks over all of them. It round-trips through a
 * "FeatOpts" element, and each child of that element is read as one ClsFO.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;

namespace telvedor
{
    public class ClsFOs:List<ClsFO>
    {
        public int MaxCountFV
        {
            get
            {
                // Largest value count of any option, or 0 for an empty list; for example, options
                // with 2, 5 and 3 values give 5.
                int Max = 0;
                foreach (ClsFO FO in this)
                {
                    Max = Math.Max(Max, FO.FVs.Count);
                }
                return Max;
            }
        }

        public bool AllFVsUnique
        {
            get
            {
                // Returns false as soon as any option has a repeated FV, and true for an empty
                // list.
                foreach (ClsFO FO in this)
                {
                    if (!FO.AllFVsUnique)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public ClsFO this[string _F]
        {
            get
            {
                // Returns the first option whose F matches exactly, or null.
                return this.Find(delegate(ClsFO gfo) { return gfo.F == _F; });
            }
        }

        public ClsFOs()
        {

        }
        public ClsFOs(aClsFamily _Mk5Src,XmlNode Node)
        {
            // Every child node becomes an option, so the element must hold only F elements.
            foreach (XmlNode Nod in Node.ChildNodes)
            {
                this.Add(new ClsFO(_Mk5Src,Nod));
            }
        }

        public XmlNode ToXml(XmlDocument Doc)
        {
            XmlNode Nod = Doc.CreateElement("FeatOpts");
            foreach (ClsFO FO in this)
            {
                Nod.AppendChild(FO.ToXml(Doc));
            }
            return Nod;
        }
    }
}
