/*
 * A FlexCell grid that keeps a collection of ClsListing objects and shows the entries of one
 * chosen listing, Curr, as rows of number, text and comment. Assigning Curr triggers Rebuild,
 * which refills the grid from that listing. The collection is loaded by FromXML and written back
 * by ToXML. Lookups go by name, by name and version, or by the combined NameAndVersion string, and
 * NewerVersionExists uses the same hundred-based version families as the SDO definitions. Grid
 * styling is applied once, on the first visibility change after the control sits on a form.
 */
using System;
using System.Collections.Generic;
using FlexCell;

namespace telvedor.Ixnera
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml;

    public class UcListings : FlexCell.Grid
    {
        #region Konstanten

        /// <summary>
        /// Column positions used by Rebuild and the first-load setup; they must stay within the
        /// three columns set in InitializeComponent.
        /// </summary>
        const int ColNr = 0;
        const int ColText = 1;
        const int ColComment = 2;

        const string TagListings = "listings";
        #endregion

        #region Attribute
        private List<ClsListing> m_Listings = new List<ClsListing>();
        private ClsListing m_CurrListing;
        /// <summary>
        /// Stays true until the one-time grid setup has run in the VisibleChanged handler.
        /// </summary>
        private bool FirstLoad = true;
        private IContainer components;
        #endregion

        #region Properties

        public List<ClsListing> Items
        {
            get { return m_Listings; }
        }

        public int Count
        {
            get
            {
                return m_Listings.Count;
            }
        }

        /// <summary>
        /// Setting a value repaints the grid; setting null returns early from Rebuild and leaves
        /// the old rows on screen.
        /// </summary>
        public ClsListing Curr
        {
            get
            {
                return m_CurrListing;
            }
            set
            {
                m_CurrListing = value;
                Rebuild();
            }
        }

        #endregion

        #region Indexers
        public ClsListing this[int Index]
        {
            get
            {
                return m_Listings[Index];
            }
            set
            {
                m_Listings[Index] = value;
            }
        }

        /// <summary>
        /// Requires an exact match with NameAndVersion; returns null when none matches.
        /// </summary>
        public ClsListing this[string _NameAndVersion]
        {
            get
            {
                foreach (ClsListing Li in m_Listings)
                {
                    if (Li.NameAndVersion == _NameAndVersion)
                        return Li;
                }
                return null;
            }
        }

        public ClsListing this[string _Name, int _Version]
        {
            get
            {
                foreach (ClsListing Li in m_Listings)
                {
                    if (Li.Name == _Name && Li.Version == _Version)
                        return Li;
                }
                return null;
            }
        }

        #endregion

        #region Konstruktoren

        public UcListings()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void UcListingGrid_VisibleChanged(object sender, EventArgs e)
        {
            // Until the control sits on a form, setup is skipped and FirstLoad stays true, so a
            // later visibility change retries it.
            if (Parent == null || Parent.FindForm() == null)
                return;
            if (FirstLoad)
            {
                FirstLoad = false;

                SelectionMode = SelectionModeEnum.Row;
                DisplayFocusRect = false;
                LockButton = true;
                ReadonlyFocusRect = FocusRectEnum.Never;

                Column(ColNr).Alignment = AlignmentEnum.GeneralLeft;
                Column(ColNr).TabStop = false;
                Column(ColNr).Width = 50;

                Column(ColText).Width = 230;
                // Row 0 is the header row; listing entries start at row 1.
                Cell(0, 0).Text = "Value";
                Cell(0, 1).Text = "Description";
                Cell(0, 2).Text = "Comment";

                EnterKeyMoveTo = MoveToEnum.Down;
            }
        }
        #endregion

        #region Funktionen

        /// <summary>
        /// Replaces the whole collection; every child node becomes one ClsListing, and a null
        /// listingsNode throws NullReferenceException.
        /// </summary>
        public void FromXML(XmlNode listingsNode)
        {
            m_Listings.Clear();
            foreach (XmlNode listingNode in listingsNode.ChildNodes)
                m_Listings.Add(new ClsListing(listingNode));
        }

        /// <summary>
        /// Listings are written in their current collection order, and _Dc5Format is passed to each
        /// one.
        /// </summary>
        internal XmlNode ToXML(XmlDocument xmlDoc1, string NameSpace, int _Dc5Format)
        {
            XmlNode listingsNode = xmlDoc1.CreateNode(XmlNodeType.Element, TagListings, NameSpace);

            for (int i = 0; i < m_Listings.Count; i++)
                listingsNode.AppendChild(m_Listings[i].ToXml(xmlDoc1, NameSpace, _Dc5Format));

            return listingsNode;
        }

        public void Add(ClsListing Li)
        {
            m_Listings.Add(Li);
        }

        /// <summary>
        /// Returns the first listing with this name in collection order, regardless of version.
        /// </summary>
        public ClsListing Find(string _Name)
        {
            foreach (ClsListing Li in m_Listings)
            {
                if (Li.Name == _Name)
                    return Li;
            }
            return null;
        }

        public List<ClsListing> FindAllVersions(string _Name)
        {
            List<ClsListing> Liste = new List<ClsListing>();
            foreach (ClsListing Li in m_Listings)
            {
                if (Li.Name == _Name)
                    Liste.Add(Li);
            }
            return Liste;
        }

        public void RemoveAt(int Index)
        {
            m_Listings.RemoveAt(Index);
        }

        public void Remove(ClsListing _Li)
        {
            m_Listings.Remove(_Li);
        }

        public void Clear()
        {
            m_Listings.Clear();
        }

        /// <summary>
        /// Row count is reset to the header alone and then grown by one row per entry, so entry i
        /// lands in row i + 1. Redrawing is off during the fill and switched on again before a
        /// single Refresh.
        /// </summary>
        public void Rebuild()
        {
            if (Curr == null)
                return;

            this.AutoRedraw = false;
            Rows = 1;
            for (int i = 0; i < Curr.Count; i++)
            {
                Rows = i + 2;
                Cell(i + 1, ColNr).Text = Curr[i].Nr.ToString();
                Cell(i + 1, ColText).Text = Curr[i].Text;
                Cell(i + 1, ColComment).Text = Curr[i].Comment;
            }

            this.AutoRedraw = true;

            Refresh();
        }

        /// <summary>
        /// Orders by the NameAndVersion string, using its default string comparison. The Version
        /// branch only applies when two NameAndVersion strings are equal.
        /// </summary>
        public void Sort()
        {
            for (int i = 0; i < m_Listings.Count - 1; i++)
            {
                if (m_Listings[i].NameAndVersion.CompareTo(m_Listings[i + 1].NameAndVersion) > 0)
                {
                    ClsListing ADiv = m_Listings[i + 1];
                    m_Listings[i + 1] = m_Listings[i];
                    m_Listings[i] = ADiv;
                    // Stepping back two rechecks the previous pair after an exchange; at i = 0 no
                    // step back is needed because that pair is now in order.
                    if (i > 0)
                        i -= 2;
                }
                else if (m_Listings[i].NameAndVersion == m_Listings[i + 1].NameAndVersion && m_Listings[i].Version > m_Listings[i + 1].Version)
                {
                    ClsListing ADiv = m_Listings[i + 1];
                    m_Listings[i + 1] = m_Listings[i];
                    m_Listings[i] = ADiv;
                    if (i > 0)
                        i -= 2;
                }
            }
        }

        /// <summary>
        /// True only if a listing with the same name has a higher version in the same hundred
        /// family, e.g. 205 beats 201 but not 199; a null _Li throws NullReferenceException.
        /// </summary>
        public bool NewerVersionExists(ClsListing _Li)
        {
            foreach (ClsListing li in m_Listings)
            {
                if (li.Name == _Li.Name && li.Version > _Li.Version && (li.Version / 100) == (_Li.Version / 100))
                    return true;
            }

            return false;
        }

        #endregion

        #region unused

        private void UcListings_Load(object sender, EventArgs e)
        {

        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Three columns and a single header row; Rebuild adds the data rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColorBkg = SystemColors.Control;
            this.BoldFixedCell = false;
            this.BorderStyle = BorderStyleEnum.None;
            this.Cols = 3;
            this.ExtendLastCol = true;
            this.MultiSelect = false;
            this.Name = "UcListings";
            this.Rows = 1;
            this.Size = new Size(239, 162);
            this.Load += new EventHandler(this.UcListings_Load);
            this.VisibleChanged += new EventHandler(this.UcListingGrid_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
