// Stand-in for the SmartAssembly obfuscator's attributes (not served by any registry), written from
// the attributes this project puts on its types and members. They carry no data and do nothing.
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotObfuscateAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotObfuscateControlFlowAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ObfuscateControlFlowAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class EncodeStringsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotEncodeStringsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotPruneTypeAttribute : Attribute { }
}
