namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwEmbFileRelateInfo and the unmanaged IW_EMB_FILE_RELATE_INFO (48 bytes: lAnnotPageNum at 0, lAnnotIndex at 4, eEmbFileRelate at 8, strTagName at 16, strAnnotPageDestsName at 24, strAnnotName at 32).
    /// </summary>
    public partial class CIwEmbFileRelateInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_EMB_FILE_RELATE_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_EMB_FILE_RELATE_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_lAnnotPageNum = (int)(*(int*)(p + 0));
                this.m_lAnnotIndex = (int)(*(int*)(p + 4));
                this.m_eEmbFileRelate = (IwEmbFileRelate)(*(int*)(p + 8));
                this.m_strTagName = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
                this.m_strAnnotPageDestsName = Marshal.PtrToStringUni(*(IntPtr*)(p + 24));
                this.m_strAnnotName = Marshal.PtrToStringUni(*(IntPtr*)(p + 32));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_EMB_FILE_RELATE_INFO. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_EMB_FILE_RELATE_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 48; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this.m_lAnnotPageNum;
                *(int*)(p + 4) = (int)this.m_lAnnotIndex;
                *(int*)(p + 8) = (int)this.m_eEmbFileRelate;
                *(IntPtr*)(p + 16) = (this.m_strTagName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_strTagName);
                *(IntPtr*)(p + 24) = (this.m_strAnnotPageDestsName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_strAnnotPageDestsName);
                *(IntPtr*)(p + 32) = (this.m_strAnnotName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_strAnnotName);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_EMB_FILE_RELATE_INFO.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_EMB_FILE_RELATE_INFO* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
                *(IntPtr*)(p + 24) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 32));
                *(IntPtr*)(p + 32) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
