namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPathState and the unmanaged IW_PATH_STATE (48 bytes: ValidStateFlag at 0, fxRotateAngle at 4, TransBlendMode at 8, fxTransFill at 12, fxTransStroke at 16, DrawingMode at 20, FillColor at 24, LineColor at 28, LineStyle at 32, fxLineWidth at 36, LineCap at 40, LineJoin at 44).
    /// </summary>
    public partial class CIwPathState
    {
        /// <summary>
        /// Copies the unmanaged IW_PATH_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PATH_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._ValidStateFlag = (uint)(*(uint*)(p + 0));
                this._fxRotateAngle = *(int*)(p + 4);
                this._TransBlendMode = (IwBlendMode)(*(int*)(p + 8));
                this._fxTransFill = *(int*)(p + 12);
                this._fxTransStroke = *(int*)(p + 16);
                this._DrawingMode = (uint)(*(uint*)(p + 20));
                this._FillColor = (uint)(*(uint*)(p + 24));
                this._LineColor = (uint)(*(uint*)(p + 28));
                this._LineStyle = (IwLineStyle)(*(int*)(p + 32));
                this._fxLineWidth = *(int*)(p + 36);
                this._LineCap = (IwLineCap)(*(int*)(p + 40));
                this._LineJoin = (IwLineJoin)(*(int*)(p + 44));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PATH_STATE.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PATH_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 48; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._ValidStateFlag;
                *(int*)(p + 4) = this._fxRotateAngle;
                *(int*)(p + 8) = (int)this._TransBlendMode;
                *(int*)(p + 12) = this._fxTransFill;
                *(int*)(p + 16) = this._fxTransStroke;
                *(uint*)(p + 20) = (uint)this._DrawingMode;
                *(uint*)(p + 24) = (uint)this._FillColor;
                *(uint*)(p + 28) = (uint)this._LineColor;
                *(int*)(p + 32) = (int)this._LineStyle;
                *(int*)(p + 36) = this._fxLineWidth;
                *(int*)(p + 40) = (int)this._LineCap;
                *(int*)(p + 44) = (int)this._LineJoin;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
