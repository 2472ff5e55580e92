/*
 * Declares a COM interface for the Word application object, so managed code can read its name, get
 * its document collection and show or hide it.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System;

    /// <summary>
    /// The Guid and ComImport bind this interface to the existing COM interface with that
    /// identifier rather than defining a new one.
    /// </summary>
    [Guid("00020970-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("Name")]
    [ComImport]

    public interface _Application
    {
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall), DispId(0)] get; }

        [DispId(6)]
        Documents Documents { [return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }

        /// <summary>
        /// Visible is the only member here that can also be set.
        /// </summary>
        [DispId(0x17)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] set; }
    }
}
