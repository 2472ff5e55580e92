namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwDALVINIAFixedPoint and the unmanaged IW_DALVINIA_FIXED_POINT (8 bytes: fxX at 0, fxY at 4).
    /// </summary>
    public partial class CIwDALVINIAFixedPoint
    {
        /// <summary>
        /// Copies the unmanaged IW_DALVINIA_FIXED_POINT into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_DALVINIA_FIXED_POINT* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_fxX = *(int*)(p + 0);
                this.m_fxY = *(int*)(p + 4);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_DALVINIA_FIXED_POINT.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_DALVINIA_FIXED_POINT* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 8; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = this.m_fxX;
                *(int*)(p + 4) = this.m_fxY;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
