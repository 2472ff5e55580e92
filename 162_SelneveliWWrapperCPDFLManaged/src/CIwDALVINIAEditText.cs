using System;
using System.Linq;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// text edit object.
	/// </summary>
    public partial class CIwDALVINIAEditText : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditText instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditText* m_dalviniaEditText;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_attachEditText">
		/// unmanaged ICNPLEditText instance.
		/// </param>
		public unsafe CIwDALVINIAEditText(DALVINIA.ICNPLEditText* i_attachEditText)
			: base((DALVINIA.ICNPLEditObject*)i_attachEditText)
		{
			// The base receives the same pointer as the common edit-object type first. Attach then
			// stores the typed pointer, and a null argument ends in ArgumentNullException.
			const string methodName = "CIwDALVINIAEditText.CIwDALVINIAEditText";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditText) });

				// process entity is same to attach method
				Attach(i_attachEditText);
			}
			catch (ArgumentNullException e) // ArgumentNullException occured at attach method.
			{
				throw e;
			}
			catch (Exception e)
			{
				// unknown!(regeneration of exception)
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}
		}

		/// <summary>
		/// constructor(no argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
		public unsafe CIwDALVINIAEditText()
			: base(null)
		{
			// The typed field is not set here and keeps its default of null, so Detach throws
			// InvalidOperationException until Attach is called.
			const string methodName = "CIwDALVINIAEditText.CIwDALVINIAEditText";

			s_logger.LogFunctionStart(methodName);

			s_logger.LogFunctionEnd(methodName);
		}

		#endregion

        #region -- Basic functions --

        /// <summary>
		/// output text
        /// * can not use even internal.
		/// </summary>
        public override string ToString()
        {
	        string ret = null;

			const string methodName = "CIwDALVINIAEditText.ToString";

			try
			{
				s_logger.LogFunctionStart(methodName);

		        // With one string argument the culture has no effect, so the result equals the
		        // type's full name. No native call is made, so this works while detached.
		        ret = String.Format(CultureInfo.CurrentCulture, "{0}",
			        this.GetType().FullName);
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}

			return ret;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditText">
        /// unmanaged ICNPLEditText instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditText* i_attachEditText)
        {
			const string methodName = "CIwDALVINIAEditText.Attach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// The null test wraps the attached-state test, so a null argument always gives
				// ArgumentNullException, even on an attached instance.
				if (i_attachEditText != null)
                {
                    if (this.m_dalviniaEditText == null)
                    {
					    // Set only while empty; an attached pointer is never overwritten, and
					    // Detach must run first.
					    m_dalviniaEditText = i_attachEditText;
                    }
					else
					{
						throw new InvalidOperationException();
					}
				}
				else
				{
					throw new ArgumentNullException("i_attachEditText");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}
        }

		/// <summary>
		/// detach operation.
        /// * internal use only.
		/// </summary>
        public unsafe DALVINIA.ICNPLEditText* Detach()
        {
			DALVINIA.ICNPLEditText* ret = null;
			const string methodName = "CIwDALVINIAEditText.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				this.verifyAccessUnmanagedInstance();

				// The pointer is returned and the field cleared, so Attach can run again and a
				// second Detach throws.
				ret = m_dalviniaEditText;
				m_dalviniaEditText = null;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// Runs even when the check throws; ret is then null and the log shows zero.
				s_logger.LogFunctionEnd(methodName, "Return = {0}", new object[] { new IntPtr(ret) });
			}

			return ret;
        }

        #endregion


        #region -- DALVINIA API methods --

        /// <summary>
        /// RZ005: Text replacement function<br/>
        /// * reduced form
        /// </summary>
        /// <param name="i_StartIndex">
        /// text replacement by index<br/>
        /// Position to start the change(Starting from 0)(*1)(*3)
		/// </param>
		/// <param name="i_EndIndex">
        /// text replacement by index<br/>
		/// End position to change(Starting from 0)(*2)(*3)
		/// </param>
		/// <param name="i_RepStr">
		/// text replacement by text<br/>
		/// Replacement string<br/>
		/// need not put NULL at the end when set
		/// </param>
        /// <param name="o_ChrNumber">
        /// Number of total replacement strings once to be opposite (number)
        /// </param>
        /// <returns>
        /// result is that object can change. 
        /// </returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ReplaceTxt(int i_StartIndex, int i_EndIndex, string i_RepStr, int o_ChrNumber)
        {
            // Forwards to the five-argument overload with null as the final argument and returns
            // its result unchanged.
            return this.ReplaceTxt(i_StartIndex, i_EndIndex, i_RepStr, o_ChrNumber, null);
        }

        #region Text

        /// <summary>
        /// Gets the box of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_left">Set to left.</param>
        /// <param name="o_top">Set to top.</param>
        /// <param name="o_right">Set to right.</param>
        /// <param name="o_bottom">Set to bottom.</param>
        public unsafe void GetCharBBox(Int32 i_startIndex, Int32 i_endIndex, ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            const string mname = "CIwDALVINIAEditText.GetCharBBox";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int left, top, right, bottom;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetCharBBox(i_startIndex, i_endIndex, out left, out top, out right, out bottom, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the quad of each character of a range.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <returns>One quad per character.</returns>
        public unsafe CIwDQuad[] GetCharQuad(Int32 i_startIndex, Int32 i_endIndex)
        {
            const string mname = "CIwDALVINIAEditText.GetCharQuad";
            CIwDQuad[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] quads;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetCharQuad(i_startIndex, i_endIndex, out quads, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = CIwDALVINIAConvert.ToQuads(quads);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Gets the character spacing of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_spacing">Set to the value of the first character of the range.</param>
        /// <param name="o_count">Set to how many different values the range holds.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetCharSpacing(Int32 i_startIndex, Int32 i_endIndex, ref IW_DALVINIA_FIXED o_spacing, ref Int32 o_count)
        {
            const string mname = "CIwDALVINIAEditText.GetCharSpacing";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int value;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetCharSpacing(i_startIndex, i_endIndex, out value, out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_spacing = value;
                o_count = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the color (0xRRGGBB) of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_textColor">Set to the value of the first character of the range.</param>
        /// <param name="o_count">Set to how many different values the range holds.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetTextColor(Int32 i_startIndex, Int32 i_endIndex, ref UInt32 o_textColor, ref Int32 o_count)
        {
            const string mname = "CIwDALVINIAEditText.GetTextColor";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint value;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetTextColor(i_startIndex, i_endIndex, out value, out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_textColor = value;
                o_count = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the font name of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_fontName">Set to the value of the first character of the range.</param>
        /// <param name="o_count">Set to how many different values the range holds.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetFontName(Int32 i_startIndex, Int32 i_endIndex, ref String o_fontName, ref Int32 o_count)
        {
            const string mname = "CIwDALVINIAEditText.GetFontName";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                string value;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetFontName(i_startIndex, i_endIndex, out value, out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_fontName = value;
                o_count = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the font size of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_fontSize">Set to the value of the first character of the range.</param>
        /// <param name="o_count">Set to how many different values the range holds.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetFontSize(Int32 i_startIndex, Int32 i_endIndex, ref IW_DALVINIA_FIXED o_fontSize, ref Int32 o_count)
        {
            const string mname = "CIwDALVINIAEditText.GetFontSize";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int value;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetFontSize(i_startIndex, i_endIndex, out value, out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_fontSize = value;
                o_count = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the font style of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="o_fontStyle">Set to the value of the first character of the range.</param>
        /// <param name="o_count">Set to how many different values the range holds.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetFontStyle(Int32 i_startIndex, Int32 i_endIndex, ref IwFontStyle o_fontStyle, ref Int32 o_count)
        {
            const string mname = "CIwDALVINIAEditText.GetFontStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int value;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetFontStyle(i_startIndex, i_endIndex, out value, out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_fontStyle = (IwFontStyle)value;
                o_count = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the font size of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="i_fontSize">The size.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetFontSize(Int32 i_startIndex, Int32 i_endIndex, IW_DALVINIA_FIXED i_fontSize)
        {
            const string mname = "CIwDALVINIAEditText.SetFontSize";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->SetFontSize(i_startIndex, i_endIndex, i_fontSize, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the color (0xRRGGBB) of a range of characters.
        /// </summary>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the last one.</param>
        /// <param name="i_color">The color.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetTextColor(Int32 i_startIndex, Int32 i_endIndex, UInt32 i_color)
        {
            const string mname = "CIwDALVINIAEditText.SetTextColor";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->SetTextColor(i_startIndex, i_endIndex, i_color, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the font of a range of characters.
        /// </summary>
        /// <param name="i_StartIndex">First character.</param>
        /// <param name="i_EndIndex">Last character, -1 for the last one.</param>
        /// <param name="i_FontName">The font name.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetFontName(Int32 i_StartIndex, Int32 i_EndIndex, String i_FontName)
        {
            const string mname = "CIwDALVINIAEditText.SetFontName";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->SetFontName(i_StartIndex, i_EndIndex, i_FontName, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the font style of a range of characters.
        /// </summary>
        /// <param name="i_StartIndex">First character.</param>
        /// <param name="i_EndIndex">Last character, -1 for the last one.</param>
        /// <param name="i_FontStyle">The style.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetFontStyle(Int32 i_StartIndex, Int32 i_EndIndex, IwFontStyle i_FontStyle)
        {
            const string mname = "CIwDALVINIAEditText.SetFontStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->SetFontStyle(i_StartIndex, i_EndIndex, (int)i_FontStyle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the transparency and the states of the runs of characters of the text.
        /// </summary>
        /// <param name="i_textStateData">The text state.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetTextState(CIwTextState i_textStateData)
        {
            const string mname = "CIwDALVINIAEditText.SetTextState";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_textStateData == null)
                {
                    throw new ArgumentNullException("i_textStateData");
                }
                IW_TEXT_STATE textState;
                i_textStateData.ToUnmanaged(&textState);
                try
                {
                    uint detailedErrorCode;
                    ushort errorCode = m_dalviniaEditText->SetTextState(&textState, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = true;
                }
                finally
                {
                    CIwTextState.ReleaseUnmanaged(&textState);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the advance width of each character.
        /// </summary>
        /// <returns>The widths.</returns>
        public unsafe IW_DALVINIA_FIXED[] GetCharAdvanceWidth()
        {
            const string mname = "CIwDALVINIAEditText.GetCharAdvanceWidth";
            IW_DALVINIA_FIXED[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] widths;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetCharAdvanceWidth(out widths, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = CIwDALVINIAConvert.ToFixed(widths);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Replaces a range of characters with a text.
        /// </summary>
        /// <param name="i_StartIndex">First character.</param>
        /// <param name="i_EndIndex">Last character, -1 for the last one.</param>
        /// <param name="i_RepStr">The text put in.</param>
        /// <param name="o_ChrNumber">Number of characters of the text.</param>
        /// <param name="i_CharState">State of the new characters; null for the state of the first replaced one.</param>
        /// <returns>True when it was replaced.</returns>
        public unsafe bool ReplaceTxt(int i_StartIndex, int i_EndIndex, string i_RepStr, int o_ChrNumber, CIwCharState i_CharState)
        {
            const string mname = "CIwDALVINIAEditText.ReplaceTxt";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_CHAR_STATE charState;
                IW_CHAR_STATE* charStatePointer = null;
                if (i_CharState != null)
                {
                    i_CharState.ToUnmanaged(&charState);
                    charStatePointer = &charState;
                }
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->ReplaceText(i_StartIndex, i_EndIndex, i_RepStr, o_ChrNumber, charStatePointer, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the number of characters of the text.
        /// </summary>
        /// <param name="o_charNumber">Set to the number.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetCharNum(ref Int32 o_charNumber)
        {
            const string mname = "CIwDALVINIAEditText.GetCharNum";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetCharNum(out count, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_charNumber = count;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <returns>The text.</returns>
        public unsafe string GetString()
        {
            const string mname = "CIwDALVINIAEditText.GetString";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IwGetString status = IwGetString.GetString_Success;
                result = GetString(ref status);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the text and how well it was got.
        /// </summary>
        /// <param name="o_status">Set to the status.</param>
        /// <returns>The text.</returns>
        public unsafe string GetString(ref IwGetString o_status)
        {
            const string mname = "CIwDALVINIAEditText.GetString";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int status;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditText->GetString(out result, out status, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_status = (IwGetString)status;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Text

        #endregion
          

		#region -- property(unsafe) --

		/// <summary>
		/// property:unmanaged value m_dalviniaEditText for internal use
		/// </summary>
        public unsafe DALVINIA.ICNPLEditText* p_m_dalviniaEditText
        {
            get
            {
                // Returns the field without checking it, so this is null before Attach and after
                // Detach. Reading it does not detach.
                DALVINIA.ICNPLEditText* ret = m_dalviniaEditText;
                return ret;
            }
        }

		#endregion

		#region -- private method --

        #region -- Verification control methods --

		/// <summary>
		/// internal unmanaged instance access availability check
		/// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
			try
			{
				if (m_dalviniaEditText == null)
				{
					throw new InvalidOperationException();
				}
			}
			finally
			{
			}
		}

        /// <summary>
        /// handle error code processing
        /// </summary>
        /// <param name="i_errorCode">
        /// Error code for API function
        /// </param>
		/// <param name="i_detailedErrorCode">
		/// Detailed Error code for API function
		/// </param>
		private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            try
            {
                // Any ushort converts to the enum, defined or not. This method never returns
                // normally.
                IwErrorCode tmp = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(tmp, i_detailedErrorCode);
            }
            finally
            {
            }
        }

        #endregion

		#endregion

        #region -- static variable --

        /// <summary>
        /// static reference to logger
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

	}
}
