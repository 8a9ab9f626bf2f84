namespace telvedor;

using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// List of all expansions. Their index corresponds to their CAN address in the current configuration!
/// The indexer can also be called with the name of an expansion. NOTE that if the connection is retracted manually,
/// these numbers get outdated! It is recommended that a new call of the indexer is done after before the item is really needed!
/// </summary>
/// 
public class ClsExpansions : List<ClsExpansion>
{
    /// <summary>
    /// List.Find returns null when no expansion has this name, so callers must check the result.
    /// </summary>
    public ClsExpansion this[string name] => Find(x => x.Name == name);
    public aClsMk5Source Mk5Src;
    private readonly aClsModule masterModule;
    private const int MaxCountAI = 128;

    /// <summary>
    /// Keeps list order, so the CAN numbering follows the position of these modules in the list.
    /// </summary>
    public IEnumerable<ClsExpansion> CANModules => this.Where(exp => Cte.CANModules.Contains(exp.ModuleType));

    public ClsExpansions(aClsMk5Source mk5Source, ClsMaster master)
    {
        masterModule = master ?? throw new ArgumentNullException(nameof(master));
        Mk5Src = mk5Source;

        // CAN modules and peripheral modules are numbered separately, each counting from 1.
        int countPeriphalModules = 0;
        int countCANModules = 0;

        int countAI = master.CountAI;

        foreach (Ixnera.eExpansions moduleType in Mk5Src.App.Hardware.Expansions)
        {
            int moduleNumber = Cte.CANModules.Contains(moduleType) ? ++countCANModules : ++countPeriphalModules;
            ClsExpansion newModule = CreateExpansion(moduleType, moduleNumber);
            if (newModule != null)
            {
                // The running AI total also grows for rejected modules. Once the limit is passed,
                // every later module with analog inputs is rejected too. With the master at 100, a
                // 32-AI module brings the total to 132 and is skipped, and an 8-AI module after it
                // brings 140 and is also skipped.
                countAI += newModule.CountAI;

                // A new module can be added only if the number of AIs does not overflow
                if (countAI <= MaxCountAI || newModule.CountAI == 0)
                {
                    Add(newModule);
                }
            }
        }
    }

    /// <summary>
    /// Each expansion is chained to the last expansion actually added, or to the master when the
    /// list is empty. Rejected modules therefore never become predecessors.
    /// </summary>
    public ClsExpansion CreateExpansion(Ixnera.eExpansions moduleType, int number)
        => new ClsExpansion(Mk5Src, Count == 0 ? masterModule : this[Count - 1], moduleType, number);

    /// <summary>
    /// Only activated expansions are written, so a reload sees only those.
    /// </summary>
    internal XmlNode ToXml(XmlDocument doc, eXmlExcludes excludes)
    {
        XmlNode xnExpansions = doc.CreateElement("Expansions");
        foreach (ClsExpansion exp in this)
        {
            if (exp.Activated)
            {
                xnExpansions.AppendChild(exp.ToXml(doc, excludes));
            }
        }
        return xnExpansions;
    }

    private ClsExpansion ActivateFromXml(XmlNode expansionNode)
    {
        // The Name attribute is required; without it this line throws.
        ClsExpansion expansion = GetExpansionByName(expansionNode.Attributes["Name"].Value);
        if (expansion != null)
        {
            // Fix module type for backwards compatibility
            if (expansionNode.Attributes["Name"].Value.Contains(" SSR"))
            {
                expansion.ModuleType = Ixnera.eExpansions.IO2SSR;
            }
            if (expansionNode.Attributes["Name"].Value.Contains(" Yaskawa"))
            {
                expansion.ModuleType = Ixnera.eExpansions.IOYaskawa;
            }
            if (expansionNode.Attributes["Name"].Value.Contains(" Neos²"))
            {
                expansion.ModuleType = Ixnera.eExpansions.IONeos;
            }
            // The checks run in this order, so "Plus" wins if a name contains several of these
            // markers.
            if (expansionNode.Attributes["Name"].Value.Contains("Plus"))
            {
                expansion.ModuleType = Ixnera.eExpansions.IO2Plus;
            }
            // Sequence number from XML begins with 1
            // Find if any expansion is positioned to the place where we want to put this one.
            // If so, move found expansion to the place of our new expansion and keep it disabled.
            if (int.TryParse(expansionNode.Attributes["Sequence"]?.Value, out int sequence))
            {
                UpdateSequenceNumber(expansion, sequence);
            }
            return expansion;
        }

        // Unknown expansions are reported and skipped by the callers; their XML is not kept.
        MessageBox.Show("Lost information about unknown expansion:\n\n" + expansionNode.OuterXml);
        return null;
    }



    internal void ActivateFromXml(XmlNode node, ClsTexts<ClsText> texts)
    {
        foreach (XmlNode expNode in node.ChildNodes)
        {
            ClsExpansion expansion = ActivateFromXml(expNode);
            if (expansion != null)
            {
                // Sequence number from XML begins with 1, but name of an expansion begins with 0 (0 is enabled master module).
                // When we load expansion from a file, we need to set all names back to 0 base ordering.
                expNode.Attributes["Name"].Value = expansion.Name;
                expansion.ActivateFromXml(expNode, texts);
            }
        }
        // Lets the UI process pending messages after a possibly long load.
        Application.DoEvents();
    }

    internal void ActivateFromXml(XmlNode node, aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
    {
        foreach (XmlNode expNode in node.ChildNodes)
        {
            ClsExpansion expansion = ActivateFromXml(expNode);
            if (expansion != null)
            {
                // Sequence number from XML begins with 1, but name of an expansion begins with 0 (0 is enabled master module).
                // When we load expansion from a file, we need to set all names back to 0 base ordering.
                expNode.Attributes["Name"].Value = expansion.Name;
                // Same loading as the text overload, but restores resource memory and free CSIs
                // instead.
                expansion.ActivateFromXml(expNode, resMem, freeCSIs);
            }
        }
        Application.DoEvents();
    }

    /// <summary>
    /// Gets an expansion by name. There are no unique names (since Mk2000, names can be different when obtained from SDO or hardware!)
    /// that's why first the function checks, if there is an inactive expansion that matches the name.
    /// This expansion is then named accordingly.
    /// </summary>
    private ClsExpansion GetExpansionByName(string expansionName)
    {
        ClsExpansion expansion = null;
        // Strips the variant suffixes and takes the text after ": " as the enum name of the module
        // type.
        if (Enum.TryParse(expansionName.Replace(" SSR", string.Empty)
            .Replace(" Yaskawa", string.Empty)
            .Replace(" Neos²", string.Empty)
            .Replace("Plus", string.Empty)
            .Substring(expansionName.IndexOf(": ") + 2), out Ixnera.eExpansions expansionType))
        {
            // Only empty, inactive modules of that type can match, so repeated names claim
            // different modules in list order.
            expansion = Find(e => e.ModuleType == expansionType && e.IsEmpty && !e.IsActive);
        }

        if (expansion != null)
        {
            // Change name of the expansion, because loaded name and default name could not match
            string loadedType = expansionName.Substring(0, expansionName.IndexOf(": "));
            string defaultType = expansion.Name.Substring(0, expansion.Name.IndexOf(": "));
            expansion.Name = expansionName.Replace(loadedType, defaultType);
        }
        return expansion;
    }

    internal IEnumerable<aClsFunction> GetAllFunctions()
        => this.Where(exp => exp.IsActive).SelectMany(e => e.Functions);

    /// <summary>
    /// Returns the SDO with the ADDR for all CAN modules.
    /// </summary>
    internal ClsSdo GetSdoModuleInfo(aClsMk5Source mk5Src, ClsTexts<ClsText> texts)
    {
        ClsSdo sdo = mk5Src.App.Hardware.GetCANModuleInfo().CreateNewSdo(0, mk5Src, null, null, texts);
        if (sdo == null)
        {
            return null;
        }
        IField startAI = sdo["Start : Analog In", false];
        IField startDI = sdo["Start : Digital In", false];
        IField startAO = sdo["Start : Analog Out", false];
        IField startDO = sdo["Start : Digital Out", false];
        IField endAI = sdo["End : Analog In", false];
        IField endDI = sdo["End : Digital In", false];
        IField endAO = sdo["End : Analog Out", false];
        IField endDO = sdo["End : Digital Out", false];
        if (startAI == null || startDI == null || startAO == null || startDO == null
            || endAI == null || endDI == null || endAO == null || endDO == null)
        {
            return null;
        }

        IEnumerable<ClsExpansion> canModules = CANModules;

        // An empty CAN list yields 0 instead of letting Min throw.
        startAI.Value = canModules.Select(exp => exp.StartAI).DefaultIfEmpty((ushort)0).Min();
        startDI.Value = canModules.Select(exp => exp.StartDI).DefaultIfEmpty((ushort)0).Min();
        startAO.Value = canModules.Select(exp => exp.StartAO).DefaultIfEmpty((ushort)0).Min();
        startDO.Value = canModules.Select(exp => exp.StartDO).DefaultIfEmpty((ushort)0).Min();
        // The end is the last used channel, for example start 16 with 8 inputs gives 23. Modules
        // without this channel type contribute 0.
        endAI.Value = canModules.Select(exp => exp.CountAI > 0 ? exp.StartAI + exp.CountAI - 1 : 0).DefaultIfEmpty(0).Max();
        endDI.Value = canModules.Select(exp => exp.CountDI > 0 ? exp.StartDI + exp.CountDI - 1 : 0).DefaultIfEmpty(0).Max();
        endAO.Value = canModules.Select(exp => exp.CountAO > 0 ? exp.StartAO + exp.CountAO - 1 : 0).DefaultIfEmpty(0).Max();
        endDO.Value = canModules.Select(exp => exp.CountDO > 0 ? exp.StartDO + exp.CountDO - 1 : 0).DefaultIfEmpty(0).Max();
        // Sorting must happen before the Location fields are written. canModules is evaluated
        // lazily, so the loop below sees the sorted order.
        SortCANModules();
        foreach (ClsExpansion item in canModules)
        {
            // Each entry is keyed by the module's original sequence number and receives its new
            // one.
            if (sdo.Contains($"Location {item.OriginalSequenceNumber}"))
            {
                sdo[$"Location {item.OriginalSequenceNumber}", true].Value = item.SequenceNumber; // Sequence starts with one
            }
        }
        return sdo;
    }

    /// <summary>
    /// Sorts all CAN modules by address and sets their sequence number properly.
    /// </summary>
    public void SortCANModules()
    {
        // OrderBy is stable: non-CAN modules and active CAN modules keep their relative order, and
        // inactive CAN modules move to the end.
        var moduleClone = this.OrderBy(exp => Cte.CANModules.Contains(exp.ModuleType) && !exp.IsActive).ToList();
        Clear();
        AddRange(moduleClone);
        UpdateSequenceNumbers();
    }

    /// <summary>
    /// Initialisation of module sequence numbering (based on their initial order)
    /// </summary>
    public void UpdateSequenceNumbers()
    {
        // Numbering is 1-based and counts only CAN modules; each name is reset to match its
        // number.
        int seq = 1;
        foreach (ClsExpansion exp in CANModules)
        {
            exp.SequenceNumber = seq;
            exp.SetName(seq++);
        }
    }

    /// <summary>
    /// Update module sequence number if necessary
    /// </summary>
    public void UpdateSequenceNumber(ClsExpansion expansion, int number)
    {
        if (expansion == null)
        {
            throw new ArgumentNullException(nameof(expansion));
        }

        if (expansion.SequenceNumber == number)
        {
            return;
        }
        // If no CAN module holds the target number, IndexOf(null) returns -1 and nothing moves.
        int index = IndexOf(CANModules.FirstOrDefault(module => module.SequenceNumber == number));
        if (index >= 0)
        {
            // Put back old expansion to old position
            Remove(expansion);
            Insert(index, expansion);
            // Update sequence numbers for all expansions
            UpdateSequenceNumbers();
        }
    }
}
