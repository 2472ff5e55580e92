namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwGoToState and the unmanaged IW_GO_TO_STATE (40 bytes: lPageNum at 0, eFitType at 4, stDestination at 8, fxZoom at 24, strPageDestsName at 32).
    /// </summary>
    public partial class CIwGoToState
    {
        /// <summary>
        /// Creates an empty state; the derived GoToR/GoToE states start from it before they copy their own
        /// unmanaged structure.
        /// </summary>
        protected CIwGoToState()
        {
        }

        /// <summary>
        /// Copies the unmanaged IW_GO_TO_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_GO_TO_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_lPageNum = (int)(*(int*)(p + 0));
                this.m_eFitType = (IwFitType)(*(int*)(p + 4));
                this.m_stDestination = new CIwDALVINIAFixedRect((IW_DALVINIA_FIXED_RECT*)(p + 8));
                this.m_fxZoom = *(int*)(p + 24);
                this.m_strPageDestsName = Marshal.PtrToStringUni(*(IntPtr*)(p + 32));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_GO_TO_STATE. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_GO_TO_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 40; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this.m_lPageNum;
                *(int*)(p + 4) = (int)this.m_eFitType;
                if (this.m_stDestination != null)
                {
                    this.m_stDestination.ToUnmanaged((IW_DALVINIA_FIXED_RECT*)(p + 8));
                }
                *(int*)(p + 24) = this.m_fxZoom;
                *(IntPtr*)(p + 32) = (this.m_strPageDestsName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_strPageDestsName);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_GO_TO_STATE.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_GO_TO_STATE* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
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
