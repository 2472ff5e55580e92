namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwImageState and the unmanaged IW_IMAGE_STATE (16 bytes: ValidStateFlag at 0, fxRotateAngle at 4, TransBlendMode at 8, fxTransparency at 12).
    /// </summary>
    public partial class CIwImageState
    {
        /// <summary>
        /// Copies the unmanaged IW_IMAGE_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_IMAGE_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._ValidStateFlag = (uint)(*(uint*)(p + 0));
                this._fxRotateAngle = *(int*)(p + 4);
                this._TransBlendMode = (IwBlendMode)(*(int*)(p + 8));
                this._fxTransparency = *(int*)(p + 12);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_IMAGE_STATE.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_IMAGE_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 16; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._ValidStateFlag;
                *(int*)(p + 4) = this._fxRotateAngle;
                *(int*)(p + 8) = (int)this._TransBlendMode;
                *(int*)(p + 12) = this._fxTransparency;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
