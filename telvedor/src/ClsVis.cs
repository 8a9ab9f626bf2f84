/*
 * Defines named display items, with a header that groups parameters and can be collapsed.
 */
using System.Collections.Generic;
using System.Linq;

namespace telvedor
{
    public abstract class aClsVis
    {
        public string Name { get; protected set; }
        public virtual bool IsSl => false;
        protected aClsVis()
        {

        }
    }

    // ReSharper disable once InconsistentNaming
    public class ClsVisHeader : aClsVis
    {
        public List<ClsVisPar> Items = new List<ClsVisPar>();
        public bool IsCollapsed = false;
        /// <summary>
        /// All on an empty list is true, so a header with no items counts as hidden.
        /// </summary>
        public bool IsHidden => Items.All(vispar => vispar.IsHidden);
        public ClsVisHeader(string name)
        {
            Name = name;
        }
    }
}
