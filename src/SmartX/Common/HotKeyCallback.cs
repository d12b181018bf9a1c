/*
 * Signature for a parameterless hot key handler that returns a bool.
 */
namespace SmartX.Common
{
    public delegate bool HotKeyCallback();
}
