/*
 * Tags enum members with a Type, which FromEnum reads back from an enum value through reflection
 * on that member's field.
 */
using System;

namespace telvedor.Ixnera
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    internal sealed class FieldInstanceAttribute : Attribute
    {
        public Type FieldType;

        public FieldInstanceAttribute(Type _FieldType)
        {
            this.FieldType = _FieldType;
        }

        public static FieldInstanceAttribute FromEnum(Enum e)
        {
            // The field is looked up by the value's name, so an undefined value or a combination
            // of flags finds no field and gives null.
            var fi = e.GetType().GetField(e.ToString());
            if (fi == null)
                return null;

            var attributes = fi.GetCustomAttributes(typeof(FieldInstanceAttribute), false);
            if (attributes.Length == 0)
                return null;

            // AllowMultiple is false, so at most one such attribute exists.
            return (FieldInstanceAttribute)attributes[0];
        }    
    }
}
