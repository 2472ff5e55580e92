// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the base of the engine's objects. The wrappers hold
// an engine object through a pointer (ICNPLPage*, ICNPLAnnotation*, ...); here that pointer is a small block
// of unmanaged memory holding a GC handle to the managed engine object, so the ICNPL structs can find it.
using System;
using System.Runtime.InteropServices;

namespace DALVINIA
{
    /// <summary>
    /// Base of every engine object: hands out the one pointer that stands for it and frees it on release.
    /// </summary>
    internal abstract class CNplObject
    {
        private IntPtr m_block;
        private GCHandle m_handle;

        /// <summary>The pointer the wrappers hold; made on first use, the same one each time after.</summary>
        internal IntPtr Pointer
        {
            get
            {
                if (m_block == IntPtr.Zero)
                {
                    m_handle = GCHandle.Alloc(this);
                    m_block = Marshal.AllocHGlobal(IntPtr.Size);
                    Marshal.WriteIntPtr(m_block, GCHandle.ToIntPtr(m_handle));
                }
                return m_block;
            }
        }

        /// <summary>Frees the pointer; a later call through a copy of it finds no object.</summary>
        internal virtual void Release()
        {
            if (m_block != IntPtr.Zero)
            {
                Marshal.WriteIntPtr(m_block, IntPtr.Zero);
                Marshal.FreeHGlobal(m_block);
                m_block = IntPtr.Zero;
                m_handle.Free();
            }
        }

        /// <summary>The engine object that a struct's handle field names, or null.</summary>
        internal static T From<T>(IntPtr i_handle) where T : CNplObject
        {
            if (i_handle == IntPtr.Zero)
            {
                return null;
            }
            return GCHandle.FromIntPtr(i_handle).Target as T;
        }

        /// <summary>The engine object behind a pointer the wrappers pass in, or null.</summary>
        internal static T FromPointer<T>(IntPtr i_pointer) where T : CNplObject
        {
            if (i_pointer == IntPtr.Zero)
            {
                return null;
            }
            return From<T>(Marshal.ReadIntPtr(i_pointer));
        }
    }
}
