/*
 * Keeps Mk5s text definitions read from an XML element's child nodes and writes them back under an
 * Mk5sTextDefs element. Every insertion passes through AddOrUpdate, which numbers basic texts
 * whose BasicTextOTI is 0 and re-sorts the list.
 */
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
	public class ClsMk5sTextDefList : ClsTextDefList<ClsMk5sTextDef>
	{
		/// <summary>
		/// Linear scan that returns the first definition matching all three keys, or null if none
		/// does.
		/// </summary>
		public ClsMk5sTextDef this[string Type, int Seq, byte FontSize]
		{
			get
			{
				foreach (ClsMk5sTextDef Def in this)
				{
					if (Def.Seq == Seq && Def.Type == Type && Def.FontSize == FontSize)
						return Def;
				}
				return null;
			}
		}

		public ClsMk5sTextDefList(XmlNode Node, int _Dc5Format)
		{
			// A missing node shows a message and leaves the list empty.
			if (Node == null)
			{
				MessageBox.Show("No texts defined");
				return;
			}
			foreach (XmlNode Thisnode in Node.ChildNodes)
			{
				Add(new ClsMk5sTextDef(Thisnode, _Dc5Format));
			}
		}

		public ClsMk5sTextDefList() : base()
		{

		}

		/// <summary>
		/// Never replaces, so an entry with the same keys is appended beside the existing one.
		/// </summary>
		public void Add(ClsMk5sTextDef textDef)
		{
			AddOrUpdate(textDef, false);
		}

		public void AddOrUpdate(ClsMk5sTextDef textDef, bool update = true)
		{
			if(textDef.IsBasicText && textDef.BasicTextOTI == 0)
			{
				// Example: if the highest existing number is 4, this text gets 5; in an empty list
				// the helper returns -1, so it gets 0.
				textDef.BasicTextOTI = HigestBasicTextOTI() + 1;
			}
			if (update)
			{
				var thisDef = this[textDef.Type, textDef.Seq, textDef.FontSize];
				if (thisDef != null)
				{
					base[IndexOf(thisDef)] = textDef;
					Sort();
					return;
				}
			}
			base.Add(textDef);
			Sort();
		}

		public int HigestBasicTextOTI()
		{
			int highestOti = -1;
			this.ForEach(x =>
			{
				if (x.BasicTextOTI > highestOti)
				{
					highestOti = x.BasicTextOTI;
				}
			});
			return highestOti;
		}

		public XmlNode ToXml(XmlDocument Xmldoc1, string NameSpace, int _Dc5Format)
		{
			XmlNode MainNode = Xmldoc1.CreateNode(XmlNodeType.Element, "Mk5sTextDefs", NameSpace);
			foreach (ClsMk5sTextDef TextDef in this)
			{
				MainNode.AppendChild(TextDef.ToXml(Xmldoc1, NameSpace, _Dc5Format));
			}
			return MainNode;
		}

	}

}
