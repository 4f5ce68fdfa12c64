using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LanneVex
{
    /// <summary>
    /// Binds any serialized type to SettingValue in this assembly, and list types to
    /// List&lt;SettingValue&gt;, but for the oldest files' list of request ids (List&lt;string&gt;),
    /// which Settings.Load converts. This lets data written under other type names load here.
    /// </summary>
    public sealed class UpdateSettingsBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName.StartsWith("System.Collections.Generic.List`1[[System.String,"))
                return typeof(List<string>);
            string originalAssemblyName = assemblyName;
            string originalTypeName = typeName;
            if (assemblyName.Equals(originalAssemblyName) && typeName.Equals(originalTypeName))
            {
                assemblyName = Assembly.GetExecutingAssembly().FullName;
                typeName = typeof(SettingValue).FullName;
                // This is a text match on the type name: any other name containing "Generic.List"
                // binds to the list type.
                if (originalTypeName.Contains("Generic.List"))
                {
                    return Type.GetType(typeof(List<SettingValue>).FullName);
                }
            }
            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}
