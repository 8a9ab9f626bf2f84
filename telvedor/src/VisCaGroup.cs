/*
 * A named list of check area items whose Checked state stands for the whole group.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace telvedor;

[ExcludeFromCodeCoverage]
internal class VisCaGroup : List<VisCaItem>
{
	public string GroupName;

	public bool Checked
	{
		// True only when every item is set, and also true for an empty group. Setting it assigns
		// the value to each item.
		get
		{
			var allSet = true;
			foreach (VisCaItem item in this)
			{
				allSet = allSet && item.Value;
			}
			return allSet;
		}
		set
		{
			foreach (VisCaItem item in this)
			{
				item.Value = value;
			}
		}
	}

	public VisCaGroup(string _GroupName)
	{
		GroupName = _GroupName;
	}
}
