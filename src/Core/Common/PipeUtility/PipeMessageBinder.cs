using System;
using System.Linq;
using System.Runtime.Serialization;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    /// <summary>
    /// Lets a pipe build only the types of its messages.
    /// </summary>
    public class PipeMessageBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
            => new[] { typeof(PerseusRevMsg), typeof(DynamicCrosshairData) }.FirstOrDefault(type => type.FullName == typeName) ?? throw new SerializationException($"{typeName} is not a pipe message");
    }
}
