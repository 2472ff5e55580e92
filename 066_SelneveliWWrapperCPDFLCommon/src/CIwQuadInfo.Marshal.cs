namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwQuadInfo and the unmanaged IW_QUAD_INFO (40 bytes: Flags at 0, FontSize at 4, DQuad at 8).
    /// </summary>
    public partial class CIwQuadInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_QUAD_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_QUAD_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._Flags = (uint)(*(uint*)(p + 0));
                this._FontSize = *(int*)(p + 4);
                this._DQuad = new CIwDQuad((IW_DQUAD*)(p + 8));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_QUAD_INFO.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_QUAD_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 40; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._Flags;
                *(int*)(p + 4) = this._FontSize;
                if (this._DQuad != null)
                {
                    this._DQuad.ToUnmanaged((IW_DQUAD*)(p + 8));
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
