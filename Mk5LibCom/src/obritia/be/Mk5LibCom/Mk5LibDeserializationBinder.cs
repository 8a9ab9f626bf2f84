/*
 * Maps serialized assembly and type names to loadable types during deserialization, renaming
 * "Mk5Lib" to "Mk5LibCom" when the assembly name lacks "Mk5LibCom".
 */
using System;
using System.Runtime.Serialization;


namespace obritia.be.Mk5LibCom
{
    sealed class Mk5LibDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = null;

            if (!assemblyName.Contains("Mk5LibCom"))
            {
                // For example, type "Mk5Lib.Data" in assembly "Mk5Lib" is looked up as
                // "Mk5LibCom.Data, Mk5LibCom".
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}",
                    typeName.Replace("Mk5Lib", "Mk5LibCom"), assemblyName.Replace("Mk5Lib", "Mk5LibCom")));
            }
            else
            {
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}",
                    typeName, assemblyName));
            }
            // Type.GetType returns null when no matching type loads.
            return typeToDeserialize;
        }
    }
}
