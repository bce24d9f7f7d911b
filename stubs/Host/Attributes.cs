// Stand-in for the client framework's build attributes and marker types. They only tag code for the
// framework's build; nothing here reads them.
using System;

namespace Ace.Library.Build.CompilerServices.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterTypeAttribute : Attribute
    {
        public RegisterTypeAttribute(string typeKey)
        {
            TypeKey = typeKey;
        }

        public string TypeKey { get; }
    }
}

namespace Ace
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ScriptNameAttribute : Attribute
    {
        public bool PreserveCase { get; set; }
    }
}

namespace Ace.Markers
{
    /// <summary>The framework's marker types live here; the module imports the namespace and names none.</summary>
    public interface IMarker
    {
    }
}
