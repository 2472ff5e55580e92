namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwBatesNumberOption and the unmanaged IW_BATES_NUMBER_OPTION (24 bytes: iStart at 0, iNumDigits at 4, sPrefix at 8, sSuffix at 16).
    /// </summary>
    public partial class CIwBatesNumberOption
    {
        /// <summary>
        /// Copies the unmanaged IW_BATES_NUMBER_OPTION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_BATES_NUMBER_OPTION* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_iStart = (int)(*(int*)(p + 0));
                this.m_iNumDigits = (int)(*(int*)(p + 4));
                this.m_sPrefix = Marshal.PtrToStringUni(*(IntPtr*)(p + 8));
                this.m_sSuffix = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_BATES_NUMBER_OPTION. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_BATES_NUMBER_OPTION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 24; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this.m_iStart;
                *(int*)(p + 4) = (int)this.m_iNumDigits;
                *(IntPtr*)(p + 8) = (this.m_sPrefix == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_sPrefix);
                *(IntPtr*)(p + 16) = (this.m_sSuffix == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_sSuffix);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_BATES_NUMBER_OPTION.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_BATES_NUMBER_OPTION* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                *(IntPtr*)(p + 8) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
