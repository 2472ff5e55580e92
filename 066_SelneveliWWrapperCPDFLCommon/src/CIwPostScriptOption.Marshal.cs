namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPostScriptOption and the unmanaged IW_POST_SCRIPT_OPTION (56 bytes: ControlFlags at 0, PrintWhat at 4, Level at 8, OutputFilePath at 16, OutputType at 24, WhichMarks at 28, PrintMarkStyle at 32, LineWidth at 36, ProofProfile at 40, InkBlack at 48, PaperWhite at 49, MirrorPrint at 52).
    /// </summary>
    public partial class CIwPostScriptOption
    {
        /// <summary>
        /// Copies the unmanaged IW_POST_SCRIPT_OPTION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_POST_SCRIPT_OPTION* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._ControlFlags = (uint)(*(uint*)(p + 0));
                this._PrintWhat = (IwPrintWhat)(*(int*)(p + 4));
                this._Level = (int)(*(int*)(p + 8));
                this._OutputFilePath = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
                this._OutputType = (IwPSOutputType)(*(int*)(p + 24));
                this._WhichMarks = (uint)(*(uint*)(p + 28));
                this._PrintMarkStyle = (IwPSPrintMarkStyle)(*(int*)(p + 32));
                this._LineWidth = *(int*)(p + 36);
                this._ProofProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 40));
                this._InkBlack = *(p + 48) != 0;
                this._PaperWhite = *(p + 49) != 0;
                this._MirrorPrint = (IwPSPrintFlip)(*(int*)(p + 52));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_POST_SCRIPT_OPTION. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_POST_SCRIPT_OPTION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 56; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._ControlFlags;
                *(int*)(p + 4) = (int)this._PrintWhat;
                *(int*)(p + 8) = (int)this._Level;
                *(IntPtr*)(p + 16) = (this._OutputFilePath == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._OutputFilePath);
                *(int*)(p + 24) = (int)this._OutputType;
                *(uint*)(p + 28) = (uint)this._WhichMarks;
                *(int*)(p + 32) = (int)this._PrintMarkStyle;
                *(int*)(p + 36) = this._LineWidth;
                *(IntPtr*)(p + 40) = (this._ProofProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._ProofProfile);
                *(p + 48) = (byte)(this._InkBlack ? 1 : 0);
                *(p + 49) = (byte)(this._PaperWhite ? 1 : 0);
                *(int*)(p + 52) = (int)this._MirrorPrint;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_POST_SCRIPT_OPTION.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_POST_SCRIPT_OPTION* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 40));
                *(IntPtr*)(p + 40) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
