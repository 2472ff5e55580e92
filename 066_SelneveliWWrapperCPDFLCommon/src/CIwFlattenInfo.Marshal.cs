namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwFlattenInfo and the unmanaged IW_FLATTEN_INFO (40 bytes: TilingMode at 0, UseTextOutlines at 4, AllowShadingOutput at 5, AllowLevel3ShadingOutput at 6, StrokeToFill at 7, ClipComplexRegions at 8, PreserveOverprint at 9, InternalDPI at 12, ExternalDPI at 16, PathDPI at 20, TileSizePts at 24, MaxFltnrImageSize at 28, AdaptiveThreshold at 32).
    /// </summary>
    public partial class CIwFlattenInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_FLATTEN_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_FLATTEN_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._TilingMode = (IwFlattenTilingMode)(*(int*)(p + 0));
                this._UseTextOutlines = *(p + 4) != 0;
                this._AllowShadingOutput = *(p + 5) != 0;
                this._AllowLevel3ShadingOutput = *(p + 6) != 0;
                this._StrokeToFill = *(p + 7) != 0;
                this._ClipComplexRegions = *(p + 8) != 0;
                this._PreserveOverprint = *(p + 9) != 0;
                this._InternalDPI = *(int*)(p + 12);
                this._ExternalDPI = *(int*)(p + 16);
                this._PathDPI = *(int*)(p + 20);
                this._TileSizePts = (uint)(*(uint*)(p + 24));
                this._MaxFltnrImageSize = (uint)(*(uint*)(p + 28));
                this._AdaptiveThreshold = (uint)(*(uint*)(p + 32));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_FLATTEN_INFO.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_FLATTEN_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 40; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._TilingMode;
                *(p + 4) = (byte)(this._UseTextOutlines ? 1 : 0);
                *(p + 5) = (byte)(this._AllowShadingOutput ? 1 : 0);
                *(p + 6) = (byte)(this._AllowLevel3ShadingOutput ? 1 : 0);
                *(p + 7) = (byte)(this._StrokeToFill ? 1 : 0);
                *(p + 8) = (byte)(this._ClipComplexRegions ? 1 : 0);
                *(p + 9) = (byte)(this._PreserveOverprint ? 1 : 0);
                *(int*)(p + 12) = this._InternalDPI;
                *(int*)(p + 16) = this._ExternalDPI;
                *(int*)(p + 20) = this._PathDPI;
                *(uint*)(p + 24) = (uint)this._TileSizePts;
                *(uint*)(p + 28) = (uint)this._MaxFltnrImageSize;
                *(uint*)(p + 32) = (uint)this._AdaptiveThreshold;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
