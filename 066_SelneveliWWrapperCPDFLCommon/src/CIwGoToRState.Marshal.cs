namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwGoToRState and the unmanaged IW_GO_TO_R_STATE (56 bytes: the IW_GO_TO_STATE part
    /// at 0, WindowAction at 40, FilePath at 48).
    /// </summary>
    public partial class CIwGoToRState
    {
        /// <summary>
        /// Creates an empty state; the derived GoToE state starts from it before it copies its own unmanaged
        /// structure.
        /// </summary>
        protected CIwGoToRState()
        {
        }

        /// <summary>
        /// Copies the unmanaged IW_GO_TO_R_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_GO_TO_R_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                base.FromUnmanaged((IW_GO_TO_STATE*)p);
                this.WindowAction = (IwWindowAction)(*(int*)(p + 40));
                this.FilePath = Marshal.PtrToStringUni(*(IntPtr*)(p + 48));
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_GO_TO_R_STATE. Strings are allocated with AllocHGlobal;
        /// ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_GO_TO_R_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 40; index < 56; index++)
                {
                    p[index] = 0;
                }
                base.ToUnmanaged((IW_GO_TO_STATE*)p);
                *(int*)(p + 40) = (int)this.WindowAction;
                *(IntPtr*)(p + 48) = (this.FilePath == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.FilePath);
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_GO_TO_R_STATE.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_GO_TO_R_STATE* io_unmanaged)
        {
            byte* p = (byte*)io_unmanaged;
            CIwGoToState.ReleaseUnmanaged((IW_GO_TO_STATE*)p);
            Marshal.FreeHGlobal(*(IntPtr*)(p + 48));
            *(IntPtr*)(p + 48) = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Conversion between CIwGoToEState and the unmanaged IW_GO_TO_E_STATE (72 bytes: the IW_GO_TO_R_STATE part
    /// at 0, the number of IW_EMB_FILE_RELATE_INFO entries at 56 and the pointer to them at 64).
    /// </summary>
    public partial class CIwGoToEState
    {
        /// <summary>
        /// Copies the unmanaged IW_GO_TO_E_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_GO_TO_E_STATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                base.FromUnmanaged((IW_GO_TO_R_STATE*)p);
                this.m_embFileRelateInfo = new Collection<CIwEmbFileRelateInfo>();
                for (int index = 0; index < *(int*)(p + 56); index++)
                {
                    this.m_embFileRelateInfo.Add(new CIwEmbFileRelateInfo((IW_EMB_FILE_RELATE_INFO*)((byte*)(*(IntPtr*)(p + 64)) + index * 48)));
                }
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_GO_TO_E_STATE. Strings and the entry block are allocated
        /// with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_GO_TO_E_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 56; index < 72; index++)
                {
                    p[index] = 0;
                }
                base.ToUnmanaged((IW_GO_TO_R_STATE*)p);
                if (this.m_embFileRelateInfo != null && this.m_embFileRelateInfo.Count > 0)
                {
                    IntPtr block = Marshal.AllocHGlobal(this.m_embFileRelateInfo.Count * 48);
                    for (int index = 0; index < this.m_embFileRelateInfo.Count; index++)
                    {
                        this.m_embFileRelateInfo[index].ToUnmanaged((IW_EMB_FILE_RELATE_INFO*)((byte*)block + index * 48));
                    }
                    *(int*)(p + 56) = this.m_embFileRelateInfo.Count;
                    *(IntPtr*)(p + 64) = block;
                }
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_GO_TO_E_STATE.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_GO_TO_E_STATE* io_unmanaged)
        {
            byte* p = (byte*)io_unmanaged;
            CIwGoToRState.ReleaseUnmanaged((IW_GO_TO_R_STATE*)p);
            IntPtr block = *(IntPtr*)(p + 64);
            if (block != IntPtr.Zero)
            {
                for (int index = 0; index < *(int*)(p + 56); index++)
                {
                    CIwEmbFileRelateInfo.ReleaseUnmanaged((IW_EMB_FILE_RELATE_INFO*)((byte*)block + index * 48));
                }
                Marshal.FreeHGlobal(block);
                *(IntPtr*)(p + 64) = IntPtr.Zero;
                *(int*)(p + 56) = 0;
            }
        }
    }
}
