namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwLaunchState and the unmanaged IW_LAUNCH_STATE (16 bytes: eWindowAction at 0, strFilePath at 8).
    /// </summary>
    public partial class CIwLaunchState
    {
        /// <summary>
        /// Copies the unmanaged IW_LAUNCH_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_LAUNCH_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_eWindowAction = (IwWindowAction)(*(int*)(p + 0));
                this.m_strFilePath = Marshal.PtrToStringUni(*(IntPtr*)(p + 8));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_LAUNCH_STATE. The file path is allocated with AllocHGlobal; FreeUnmanaged frees it.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_LAUNCH_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 16; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this.m_eWindowAction;
                *(IntPtr*)(p + 8) = (this.m_strFilePath == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.m_strFilePath);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
