/*
 * Describes a COM menu entry whose text, numeric ID, check state and image string are COM
 * properties. Child entries or separators can be appended to it, and its contents can be
 * enumerated.
 */
namespace Therefore.API
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("C00AAD83-566C-4FDC-9569-2928244601E0"), TypeIdentifier, DefaultMember("Item"), ComImport]
    public interface ITheMenu : IEnumerable
    {
        /// <summary>
        /// The getter and setter share DispId 2, so both reach the same COM property; the string
        /// crosses as a BSTR, as Image's does.
        /// </summary>
        [DispId(2)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: MarshalAs(UnmanagedType.BStr), In] set; }
        [DispId(3)]
        int ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
        [DispId(7)]
        bool Checked { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In] set; }
        [DispId(9)]
        string Image { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        /// <summary>
        /// The two Add overloads get distinct DispIds, 13 and 14, so each maps to its own COM
        /// member: this one takes a menu object, and the next takes text plus an ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] TheMenu pMenuItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string strMenuText, [In] int nMenuID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        void AddSeparator();
    }
}
