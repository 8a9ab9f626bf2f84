using System;

namespace telvedor.Common.ProductLicence
{
    /// <summary>
    /// The text shown for a licence type instead of its member name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    /// <summary>
    /// The place of a licence type in a list, independent of its value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumSortOrderAttribute : Attribute
    {
        public int SortOrder { get; }

        public EnumSortOrderAttribute(int sortOrder)
        {
            SortOrder = sortOrder;
        }
    }
}
