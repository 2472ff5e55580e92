/*
 * Declares the COM interface an add-in exposes. GetHandledEvents is given a client type and a
 * TheEventSet, and HandleEvent is given one TheEvent and returns an int; both are dispatched
 * through COM by their DispIds.
 */
namespace Therefore.API
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("8ACE383E-48F6-4FBD-8A57-6A6A394B7293"), ComImport, TypeIdentifier]
    public interface ITheAddIn
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void GetHandledEvents([In] TheClientType nClient, [MarshalAs(UnmanagedType.Interface), In] TheEventSet pEventSet);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        int HandleEvent([In, MarshalAs(UnmanagedType.Interface)] TheEvent pEvent);
    }
}
