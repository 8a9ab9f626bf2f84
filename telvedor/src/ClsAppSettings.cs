/*
 * Holds the application settings, either given directly with the core and data-set objects or read
 * from the attributes of an XML node. It writes them back as an AppSettings element whose
 * attribute names match those the XML constructor reads, so a node from ToXml can be loaded again.
 */
using System;
using telvedor.sql;
using System.Xml;
using ServiceFileUploader.Client;

namespace telvedor
{
	public class ClsAppSettings
	{
		public string AtrPath;
		public sql.ClsDs5 Ds5;
		public sql.ClsCores Cores;

		public int NetworkTimeOut = 15;
		public int RestartTimeOut = 60;
		public int ScanTimeOut = 1;
		public string EditLanguage = "EN";
		public Ixnera.eAccessLevel AccessLevel;
		public bool PFM_Modus;
		public bool ControllerIsRunning = true;
		public bool FilterConstraintFVLines;
        public bool LegacyCompareSdo;

        public ClsAppSettings(sql.ClsCores cores)
		{
			Cores = cores;
		}

		public ClsAppSettings(sql.ClsCores cores, sql.ClsDs5 ds5) : this(cores)
		{
			Ds5 = ds5;
		}

		//Initialisiert die Applikationseinstellungen aus einem XML-Knoten.
		//--------------------------------------------------------------
		public ClsAppSettings(sql.ClsCores cores, XmlNode node) : this(cores)
		{
			if (node == null) throw new ArgumentNullException("node");

			// Each attribute read through the indexer here must exist: a missing one makes the
			// indexer return null, and the .Value access then throws.
			EditLanguage = node.Attributes["EditLang"].Value;
			AtrPath = node.Attributes["ATRPath"].Value;

			int nw;
			// A non-numeric value such as "abc" makes TryParse return false, so the timeout goes
			// back to its field default of 15; the other timeouts fall back the same way.
			if (Int32.TryParse(node.Attributes["NetworkTimeout"].Value, out nw)) NetworkTimeOut = nw;
			else NetworkTimeOut = 15;

			int rt;
			if (Int32.TryParse(node.Attributes["RestartTimeOut"].Value, out rt)) RestartTimeOut = rt;
			else RestartTimeOut = 60;

			int st;
			if (Int32.TryParse(node.Attributes["ScanTimeOut"].Value, out st)) ScanTimeOut = st;
			else ScanTimeOut = 1;

			bool constrFV;
			// Boolean.TryParse ignores case, so the "True" or "False" that ToXml writes reads back
			// correctly.
			if (Boolean.TryParse(node.Attributes["FilterConstraintFVLines"].Value, out constrFV)) FilterConstraintFVLines = constrFV;
			else FilterConstraintFVLines = false;

			PFM_Modus = Core5Funcs.getAttValueBool(node, "PFM_Modus");
		}

		public XmlNode ToXml(XmlDocument doc)
		{
			if (doc == null) throw new ArgumentNullException("doc");

			// The timeouts are written as plain integers and the flags as True or False, which are
			// the forms the XML constructor parses.
			XmlNode n = doc.CreateElement("AppSettings");
			Core5Funcs.AppendAtt(doc, n, "EditLang", EditLanguage);
			Core5Funcs.AppendAtt(doc, n, "ATRPath", AtrPath);
			Core5Funcs.AppendAtt(doc, n, "NetworkTimeout", NetworkTimeOut.ToString());
			Core5Funcs.AppendAtt(doc, n, "RestartTimeOut", RestartTimeOut.ToString());
			Core5Funcs.AppendAtt(doc, n, "ScanTimeOut", ScanTimeOut.ToString());
			Core5Funcs.AppendAtt(doc, n, "PFM_Modus", PFM_Modus.ToString());
			Core5Funcs.AppendAtt(doc, n, "FilterConstraintFVLines", FilterConstraintFVLines.ToString());
			return n;
		}
    }
}
