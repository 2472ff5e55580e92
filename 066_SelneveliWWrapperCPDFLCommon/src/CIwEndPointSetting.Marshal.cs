namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwEndPointSetting and the unmanaged IW_END_POINT_SETTING (52 bytes: bReflectLineStyle at 0, bArrowUnitDrawInnerLine at 1, bCircleUnitDrawInnerLine at 2, bSquareUnitDrawInnerLine at 3, bDiamondUnitDrawInnerLine at 4, fxArrowUnitLength at 8, fxArrowUnitOffset at 12, fxRArrowUnitLength at 16, fxRArrowUnitOffset at 20, fxCircleUnitRadius at 24, fxSquareUnitLength at 28, fxDiamondUnitLength at 32, fxButtUnitLength at 36, fxSlashUnitLength at 40).
    /// </summary>
    public partial class CIwEndPointSetting
    {
        /// <summary>
        /// Copies the unmanaged IW_END_POINT_SETTING into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_END_POINT_SETTING* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_bReflectLineStyle = *(p + 0) != 0;
                this.m_bArrowUnitDrawInnerLine = *(p + 1) != 0;
                this.m_bCircleUnitDrawInnerLine = *(p + 2) != 0;
                this.m_bSquareUnitDrawInnerLine = *(p + 3) != 0;
                this.m_bDiamondUnitDrawInnerLine = *(p + 4) != 0;
                this.m_fxArrowUnitLength = *(int*)(p + 8);
                this.m_fxArrowUnitOffset = *(int*)(p + 12);
                this.m_fxRArrowUnitLength = *(int*)(p + 16);
                this.m_fxRArrowUnitOffset = *(int*)(p + 20);
                this.m_fxCircleUnitRadius = *(int*)(p + 24);
                this.m_fxSquareUnitLength = *(int*)(p + 28);
                this.m_fxDiamondUnitLength = *(int*)(p + 32);
                this.m_fxButtUnitLength = *(int*)(p + 36);
                this.m_fxSlashUnitLength = *(int*)(p + 40);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_END_POINT_SETTING.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_END_POINT_SETTING* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 52; index++)
                {
                    p[index] = 0;
                }
                *(p + 0) = (byte)(this.m_bReflectLineStyle ? 1 : 0);
                *(p + 1) = (byte)(this.m_bArrowUnitDrawInnerLine ? 1 : 0);
                *(p + 2) = (byte)(this.m_bCircleUnitDrawInnerLine ? 1 : 0);
                *(p + 3) = (byte)(this.m_bSquareUnitDrawInnerLine ? 1 : 0);
                *(p + 4) = (byte)(this.m_bDiamondUnitDrawInnerLine ? 1 : 0);
                *(int*)(p + 8) = this.m_fxArrowUnitLength;
                *(int*)(p + 12) = this.m_fxArrowUnitOffset;
                *(int*)(p + 16) = this.m_fxRArrowUnitLength;
                *(int*)(p + 20) = this.m_fxRArrowUnitOffset;
                *(int*)(p + 24) = this.m_fxCircleUnitRadius;
                *(int*)(p + 28) = this.m_fxSquareUnitLength;
                *(int*)(p + 32) = this.m_fxDiamondUnitLength;
                *(int*)(p + 36) = this.m_fxButtUnitLength;
                *(int*)(p + 40) = this.m_fxSlashUnitLength;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
