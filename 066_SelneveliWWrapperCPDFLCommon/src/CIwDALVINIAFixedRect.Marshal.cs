namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwDALVINIAFixedRect and the unmanaged IW_DALVINIA_FIXED_RECT (16 bytes: fxLeft at 0, fxTop at 4, fxRight at 8, fxBottom at 12).
    /// </summary>
    public partial class CIwDALVINIAFixedRect
    {
        /// <summary>
        /// Copies the unmanaged IW_DALVINIA_FIXED_RECT into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_DALVINIA_FIXED_RECT* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_fxLeft = *(int*)(p + 0);
                this.m_fxTop = *(int*)(p + 4);
                this.m_fxRight = *(int*)(p + 8);
                this.m_fxBottom = *(int*)(p + 12);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_DALVINIA_FIXED_RECT.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_DALVINIA_FIXED_RECT* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 16; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = this.m_fxLeft;
                *(int*)(p + 4) = this.m_fxTop;
                *(int*)(p + 8) = this.m_fxRight;
                *(int*)(p + 12) = this.m_fxBottom;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
