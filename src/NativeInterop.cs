namespace NativeAccess
{
    /// <summary>
    /// The native layer's entry points, one instance each, shared by the whole library.
    /// </summary>
    internal static class NativeInterop
    {
        internal static readonly global::NativeInterop.Shell Shell = new global::NativeInterop.Shell();
        internal static readonly global::NativeInterop.SystemInfo SystemInfo = new global::NativeInterop.SystemInfo();
        internal static readonly global::NativeInterop.EMClient EMClient = new global::NativeInterop.EMClient();
    }
}
