/*
 * Holds a feature code F, a read-only description and a type, and converts between them and the
 * "Description [F]" combo-box text.
 */
using System;
using System.Windows.Forms;

namespace telvedor
{
    public class ClsLFO
    {
        private string m_F;
        public string F
        {
            get
            {
                return m_F;
            }
        }
        public eFeatOpt Type;
        private string m_Description;
        public string Description
        {
            get
            {
                return m_Description;
            }
        }

        public string CboString
        {
            get
            {
                return m_Description + " [" + F + "]";
            }
        }

        /// <summary>
        /// Stores F and the description as given, without passing them through Convert2.
        /// </summary>
        public ClsLFO(string _F, string _Description, eFeatOpt _Type)
        {
            m_F = _F;
            m_Description = _Description;
            Type = _Type;
        }

        /// <summary>
        /// Set F and Description form a combobox display string
        /// </summary>
        /// <param name="_CboString">Description [F]</param>
        public void SetF(string _CboString)
        {
            // Unlike the constructor, both values are derived through Convert2 from the one combo
            // string.
            m_F = Convert2.ToCoreF(_CboString);
            m_Description = Convert2.ToCoreFD(_CboString);
        }
    }
}
