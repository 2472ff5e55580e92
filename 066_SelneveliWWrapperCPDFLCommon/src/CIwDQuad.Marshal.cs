namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwDQuad and the unmanaged IW_DQUAD (32 bytes: topLeftX at 0, topLeftY at 4, topRightX at 8, topRightY at 12, bottomLeftX at 16, bottomLeftY at 20, bottomRightX at 24, bottomRightY at 28).
    /// </summary>
    public partial class CIwDQuad
    {
        /// <summary>
        /// Copies the unmanaged IW_DQUAD into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_DQUAD* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this.m_topLeftX = *(int*)(p + 0);
                this.m_topLeftY = *(int*)(p + 4);
                this.m_topRightX = *(int*)(p + 8);
                this.m_topRightY = *(int*)(p + 12);
                this.m_bottomLeftX = *(int*)(p + 16);
                this.m_bottomLeftY = *(int*)(p + 20);
                this.m_bottomRightX = *(int*)(p + 24);
                this.m_bottomRightY = *(int*)(p + 28);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_DQUAD.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_DQUAD* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = this.m_topLeftX;
                *(int*)(p + 4) = this.m_topLeftY;
                *(int*)(p + 8) = this.m_topRightX;
                *(int*)(p + 12) = this.m_topRightY;
                *(int*)(p + 16) = this.m_bottomLeftX;
                *(int*)(p + 20) = this.m_bottomLeftY;
                *(int*)(p + 24) = this.m_bottomRightX;
                *(int*)(p + 28) = this.m_bottomRightY;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
