using System;
using System.Reflection;
using telvedor.Common.ProductLicence;

namespace Main
{
    public static class EnumHelper
    {
        /// <summary>
        /// The EnumDescription text of the value's member; a value without one gives its name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            EnumDescriptionAttribute attribute = field?.GetCustomAttribute<EnumDescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
