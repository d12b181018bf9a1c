/*
 * Declares five identical assembly-level attributes, one per namespace, plus seven opaque value
 * types marked NativeCppClass. Each attribute takes a name and stores nothing, and each value type
 * holds one private field whose size StructLayout fixes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace vc.cppcli.attributes.e
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        /// <summary>
        /// The argument is discarded, so the attribute conveys information only through its
        /// recorded constructor argument in metadata.
        /// </summary>
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.f
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.g
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.h
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.i
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

/// <summary>
/// Size 16 exceeds the single 8-byte field, so StructLayout pads the struct to 16 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _CUSTOM_SYSTEM_EVENT_TRIGGER_CONFIG
{
    private long value;
}

/// <summary>
/// Size 8 matches the long field exactly, so nothing is padded.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICLRRuntimeHost
{
    private long value;
}

/// <summary>
/// Size 4 equals one int field, so this type occupies exactly four bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HINSTANCE__
{
    private int value;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HWND__
{
    private int value;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IUnknown
{
    private long value;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
    private long value;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HDC__
{
    private int value;
}
