namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Display state of a text object: transparency, blend mode and the per-character states.
    /// </summary>
    /// <remarks>
    /// Native layout IW_TEXT_STATE (32 bytes): validStateFlag (uint) at 0, rotate angle (IW_DALVINIA_FIXED) at 4,
    /// transparency (IW_DALVINIA_FIXED) at 8, blend mode (int) at 12, number of char states (uint) at 16 and
    /// the pointer to the IW_CHAR_STATE array at 24.
    /// </remarks>
    public class CIwTextState
    {
        #region Data Members

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        private uint _ValidStateFlag;
        private IW_DALVINIA_FIXED _fxTransparency;
        private IwBlendMode _TransBlendMode;
        private Collection<CIwCharState> _pastCharStates;
        private uint _ulNumCharStates;

        #endregion

        #region Property

        /// <summary>
        /// Flags (IwValidTextStateFlag) telling which members are valid.
        /// </summary>
        public uint ValidStateFlag
        {
            get { return this._ValidStateFlag; }
            set { this._ValidStateFlag = value; }
        }

        /// <summary>
        /// Transparency of the text.
        /// </summary>
        public IW_DALVINIA_FIXED fxTransparency
        {
            get { return this._fxTransparency; }
            set { this._fxTransparency = value; }
        }

        /// <summary>
        /// Blend mode of the text.
        /// </summary>
        public IwBlendMode TransBlendMode
        {
            get { return this._TransBlendMode; }
            set { this._TransBlendMode = value; }
        }

        /// <summary>
        /// The per-character states.
        /// </summary>
        public Collection<CIwCharState> pastCharStates
        {
            get { return this._pastCharStates; }
            set { this._pastCharStates = value; }
        }

        /// <summary>
        /// Number of char states the native structure holds.
        /// </summary>
        public uint ulNumCharStates
        {
            get { return this._ulNumCharStates; }
            set { this._ulNumCharStates = value; }
        }

        #endregion

        /// <summary>
        /// Creates a text state with no valid member and an empty list of char states.
        /// </summary>
        public CIwTextState()
        {
            this._pastCharStates = new Collection<CIwCharState>();
        }

        /// <summary>
        /// Creates a text state from the unmanaged IW_TEXT_STATE.
        /// </summary>
        /// <param name="i_unmanagedTextState">Unmanaged text state to copy.</param>
        public unsafe CIwTextState(IW_TEXT_STATE* i_unmanagedTextState)
        {
            const string THIS_FUNCTION_NAME = "CIwTextState.CIwTextState";
            try
            {
                s_logger.LogFunctionStart(THIS_FUNCTION_NAME, "Argument1 = {0}", new IntPtr(i_unmanagedTextState));
                this.FromUnmanaged(i_unmanagedTextState);
            }
            finally
            {
                s_logger.LogFunctionEnd(THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Copies the unmanaged IW_TEXT_STATE into this object.
        /// </summary>
        /// <param name="i_unmanagedTextState">Unmanaged text state to copy.</param>
        public unsafe void FromUnmanaged(IW_TEXT_STATE* i_unmanagedTextState)
        {
            try
            {
                byte* p = (byte*)i_unmanagedTextState;
                this._ValidStateFlag = *(uint*)(p + 0);
                this._fxTransparency = *(int*)(p + 8);
                this._TransBlendMode = (IwBlendMode)(*(int*)(p + 12));
                this._ulNumCharStates = *(uint*)(p + 16);
                this._pastCharStates = new Collection<CIwCharState>();
                byte* charStates = (byte*)(*(IntPtr*)(p + 24));
                for (uint index = 0; charStates != null && index < this._ulNumCharStates; index++)
                {
                    this._pastCharStates.Add(new CIwCharState((IW_CHAR_STATE*)(charStates + index * 156)));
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
        /// Writes this object into an unmanaged IW_TEXT_STATE. The char state array holds every entry of
        /// pastCharStates and is allocated with AllocHGlobal; ReleaseUnmanaged frees it.
        /// </summary>
        /// <param name="o_unmanagedTextState">Unmanaged text state to fill.</param>
        public unsafe void ToUnmanaged(IW_TEXT_STATE* o_unmanagedTextState)
        {
            try
            {
                byte* p = (byte*)o_unmanagedTextState;
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = this._ValidStateFlag;
                *(int*)(p + 8) = this._fxTransparency;
                *(int*)(p + 12) = (int)this._TransBlendMode;
                if (this._pastCharStates != null && this._pastCharStates.Count > 0)
                {
                    IntPtr block = Marshal.AllocHGlobal(this._pastCharStates.Count * 156);
                    for (int index = 0; index < this._pastCharStates.Count; index++)
                    {
                        this._pastCharStates[index].ToUnmanaged((IW_CHAR_STATE*)((byte*)block + index * 156));
                    }
                    *(uint*)(p + 16) = (uint)this._pastCharStates.Count;
                    *(IntPtr*)(p + 24) = block;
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
        /// Frees the char state array ToUnmanaged allocated.
        /// </summary>
        /// <param name="io_unmanagedTextState">Unmanaged text state filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_TEXT_STATE* io_unmanagedTextState)
        {
            byte* p = (byte*)io_unmanagedTextState;
            Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
            *(IntPtr*)(p + 24) = IntPtr.Zero;
            *(uint*)(p + 16) = 0;
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "ValidStateFlag: {0} Transparency: {1} TransBlendMode: {2} NumCharStates: {3}",
                this._ValidStateFlag, this._fxTransparency, this._TransBlendMode, (this._pastCharStates == null) ? 0 : this._pastCharStates.Count);
        }
    }
}
