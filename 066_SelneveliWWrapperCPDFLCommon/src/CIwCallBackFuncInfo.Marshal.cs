namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwCallBackFuncInfo and the unmanaged IW_CALLBACK_FUNC_INFO (24 bytes: interval at 8, dataForCallBackFunction at 16).
    /// </summary>
    public partial class CIwCallBackFuncInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_CALLBACK_FUNC_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_CALLBACK_FUNC_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._interval = (int)(*(int*)(p + 8));
                this._dataForCallBackFunction = *(IntPtr*)(p + 16);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_CALLBACK_FUNC_INFO.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_CALLBACK_FUNC_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 24; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 8) = (int)this._interval;
                *(IntPtr*)(p + 16) = this._dataForCallBackFunction;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
