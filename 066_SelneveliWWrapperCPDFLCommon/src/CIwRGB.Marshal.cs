namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwRGB and the unmanaged IW_RGB (12 bytes: flR at 0, flG at 4, flB at 8).
    /// </summary>
    public partial class CIwRGB
    {
        /// <summary>
        /// Copies the unmanaged IW_RGB into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_RGB* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_flR = *(int*)(p + 0);
                this.m_flG = *(int*)(p + 4);
                this.m_flB = *(int*)(p + 8);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_RGB.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_RGB* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 12; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = this.m_flR;
                *(int*)(p + 4) = this.m_flG;
                *(int*)(p + 8) = this.m_flB;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
