using System.Runtime.InteropServices;

namespace MELVOBEX.Win32
{
    /// <summary>
    /// Native string layouts handed over from unmanaged code.
    /// </summary>
    public static class std
    {
        /// <summary>
        /// A native wide string: up to 7 characters stand inline in the buffer; once the reserved
        /// size (byte 20) is 8 or more, the first field is a pointer to the characters instead.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 24)]
        public unsafe struct wstring
        {
            [FieldOffset(0)] public fixed char buffer[8];
            [FieldOffset(0)] public char* pointer;
            [FieldOffset(16)] public uint size;
            [FieldOffset(20)] public uint reserved;
        }
    }
}
