/*
 * One check area entry's group, description and current bit value, copied from its definition.
 */
using System.Diagnostics.CodeAnalysis;
using telvedor.Ixnera;

namespace telvedor;

[ExcludeFromCodeCoverage]
internal class VisCaItem
{
	public string GroupName;

	public string Description;

	public bool Value;

	public string FullName => GroupName + " - " + Description;

	public VisCaItem(ClsCheckAreaItem _CaItem, bool _Value)
	{
		Description = _CaItem.Description;
		GroupName = _CaItem.Group;
		Value = _Value;
	}
}
