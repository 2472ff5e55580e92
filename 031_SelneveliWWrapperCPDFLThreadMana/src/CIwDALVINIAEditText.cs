using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Thread-managed wrapper over a managed edit-text object. Each public call runs the managed
    /// method inside CIwThread.Run, logs and stores any exception thrown there, and hands it to
    /// CIwCommon.verifyWrapperException on the calling thread. Results and out values reach the
    /// caller only after that check, so a failed call leaves the caller's ref arguments as they
    /// were.
    /// </summary>
    public class CIwDALVINIAEditText : CIwDALVINIAEditObject
    {
        #region internal properties
        /// <summary>
        /// Attaches neither a managed object nor a worker thread, so both must be supplied before
        /// any editing call is made.
        /// </summary>
        internal CIwDALVINIAEditText() 
        {
        }

        /// <summary>
        /// The as-cast yields null when the attached object is not a managed CIwDALVINIAEditText. Calls
        /// then fail inside the worker delegate, where the exception is caught, logged and passed
        /// back like any other.
        /// </summary>
        internal CPDFL.Managed.CIwDALVINIAEditText ManagedEditText 
        {
            get
            {
                return ManagedEditObject as CPDFL.Managed.CIwDALVINIAEditText;
            }
        }
        #endregion
        #region public method

        /// <summary>
        /// The edit text is checked before the thread, so when both are null the exception names
        /// i_attachEditText. Each failure is logged before it is thrown, and nothing is attached in
        /// that case.
        /// </summary>
        public CIwDALVINIAEditText(CPDFL.Managed.CIwDALVINIAEditText i_attachEditText, CIwSynchronousThread i_attachThread)
        {
            try
            {
                // This local hides the inherited ManagedEditObject member of the same name.
                // Assigning it below changes only the local; the object reaches the base class
                // through Attach.
                CPDFL.Managed.CIwDALVINIAEditObject ManagedEditObject = null;

                if (i_attachEditText == null)
                {
                    ArgumentNullException ae = new
                        ArgumentNullException("i_attachEditText");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ae.Message, ae.InnerException);
                    throw ae;
                }

                if (i_attachThread == null)
                {
                    ArgumentNullException ae = new
                        ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ae.Message, ae.InnerException);
                    throw ae;
                }

                ManagedEditObject = i_attachEditText;
                
                this.Attach(ManagedEditObject);
                // The thread is set after Attach, so if Attach throws, CIwThread is left unset.
                this.CIwThread = i_attachThread;
            }
            finally
            {
                
            }
        }

        //*********************************************************************************
        //    01Jun09  Create
        //*********************************************************************************
        /// <summary>
        /// Return the name of class.
        /// </summary>
        ///  <return>
        /// Indicates the name of class.
        /// </return>
        public override String ToString()
        {
            return this.GetType().FullName;
        }

        //*********************************************************************************
        //    13Jul09  Create
        //*********************************************************************************
        /// <summary>
        /// Gets the character's bounding box in PDF coordinates.
        /// </summary>
        /// <param name="i_startIndex">the start location of specified character</param>
        /// <param name="i_endIndex">the end location of specified character</param>
        /// <param name="o_left">the left coordinate of specified character</param>
        /// <param name="o_top">the top coordinate of specified character</param>
        /// <param name="o_right">the right coordinate of specified character</param>
        /// <param name="o_bottom">the bottom coordinate of specified character</param>
        public void GetCharBBox(
            Int32 i_startIndex,
            Int32 i_endIndex,
            ref IW_DALVINIA_FIXED o_left,
            ref IW_DALVINIA_FIXED o_top,
            ref IW_DALVINIA_FIXED o_right,
            ref IW_DALVINIA_FIXED o_bottom)
        {
            try
            {
                // Lambdas cannot capture ref parameters, so the four outputs are gathered in
                // locals and copied out after the worker call. They start at zero rather than at
                // the caller's values, so the managed call never sees what the caller passed in.
                Exception wrapperException = null;
                IW_DALVINIA_FIXED left = 0;
                IW_DALVINIA_FIXED top = 0;
                IW_DALVINIA_FIXED right = 0;
                IW_DALVINIA_FIXED bottom = 0;

                verifyAccessThreadManaged();
                // The locals are read as soon as Run returns, so this relies on Run having
                // finished the delegate by then.
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        this.ManagedEditText.GetCharBBox(i_startIndex, i_endIndex, ref left, ref top, ref right, ref bottom);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        // Stored instead of thrown, so the exception leaves the worker thread and
                        // is raised on the calling thread by the check below.
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                // Reached only when no exception was captured; on failure o_left, o_top, o_right
                // and o_bottom keep the caller's values.
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {

            }
        }

        /*********************************************************************************
        *    8  Mar2013  Add 
        *********************************************************************************/
        // Gets the character's quad infomation in DEVICE coordinates.
        public CIwDQuad[] GetCharQuad(Int32 i_startIndex,Int32 i_endIndex)
        {
            // Declared outside the try so it can be returned after the worker call; whatever the
            // managed call returns, null included, is passed through.
            CIwDQuad[] returnDQuadList = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
	                {	        
                        returnDQuadList = ManagedEditText.GetCharQuad(i_startIndex,i_endIndex);
	                }
	                catch (Exception ex)
	                {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
	                }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnDQuadList;
            
        }

        /// <summary>
        /// Returns the managed result together with the spacing and count for the range. As in
        /// GetCharBBox, the locals start at zero, not at the caller's values, and are copied back
        /// only after the exception check.
        /// </summary>
        public bool GetCharSpacing(Int32 i_startIndex, Int32 i_endIndex, ref IW_DALVINIA_FIXED o_spacing, ref Int32 o_plCount)
        {
            try
            {
                Exception wrapperException = null;
                bool returnGetCharSpacing = false;
                IW_DALVINIA_FIXED spacing = 0;
                Int32 lCount = 0;
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {

                        returnGetCharSpacing = this.ManagedEditText.GetCharSpacing(i_startIndex, i_endIndex, ref spacing, ref lCount);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_spacing = spacing;
                o_plCount = lCount;
                return returnGetCharSpacing;
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    13Jul09  Create
        //*********************************************************************************
        /// <summary>
        /// Sets the text state.
        /// </summary>
        /// <param name="i_textStateData">the specified text state data</param>
        /// <returns>true when the function is finished normally, otherwise false</returns>
        public bool SetTextState(CIwTextState i_textStateData)
        {
            Exception wrapperException = null;
            bool returnSetTextState = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {

                        returnSetTextState = this.ManagedEditText.SetTextState(i_textStateData);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                return returnSetTextState;
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    13Jul09  Create
        //*********************************************************************************
        /// <summary>
        /// Gets the advance width of back on a text object. 
        /// </summary>  
        /// <return> the IW_DALVINIA_FIXED array of size between 0 and 255</return> 
        public IW_DALVINIA_FIXED[] GetCharAdvanceWidth()
        {
            Exception wrapperException = null;
            // Holds whatever the managed call returns; a null from it reaches the caller
            // unchanged.
            IW_DALVINIA_FIXED[] returnCharAdvanceWidthArray = null;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnCharAdvanceWidthArray = this.ManagedEditText.GetCharAdvanceWidth();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnCharAdvanceWidthArray;
        }

        //*********************************************************************************
        //    14Jul09  Add 
        //*********************************************************************************
        /// <summary>	
        /// Replace text with the specified character state from specified range.
        /// i_StartIndex and i_EndIndex must separately be set to values that are within 
        /// the range -1 (indicates the position immediately before the first character) 
        /// to the total character length.
        /// </summary>	
        /// <param name="i_StartIndex"> 
        /// The start location of the string to be replaced.
        /// </param>
        /// <param name="i_EndIndex"> 
        /// The end location of the string to be replaced.
        /// </param>
        /// <param name="i_RepStr"> 
        /// The string that is to be substituted
        /// </param>
        /// <param name="o_ChrNumber"> 
        /// The total number of written characters
        /// </param>
        /// <param name="i_CharState">
        /// The state of character
        /// </param>
        /// <return>
        /// false when error or no corresponding characters, and true if normal.
        /// </return>
        /// <remarks>
        /// When the character passed to the i_RepStr parameter is in any subset that 
        /// it has not yet been used in this text object (if it is unavailable in the original font), 
        /// the subset is newly created and is then added.
        /// When the input character has the ligature, it might reduce the actual substitution range.
        /// 	
        /// </remarks>
        public bool ReplaceTxt(int i_StartIndex, int i_EndIndex, string i_RepStr, int o_ChrNumber, CIwCharState i_CharState)
        {
            Exception wrapperException = null;
            bool result = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    // A null i_CharState selects the overload without a character state instead of
                    // passing null to the managed method.
                    try
                    {
                        //Invokes the function
                        if (i_CharState != null)
                            result = this.ManagedEditText.ReplaceTxt(i_StartIndex, i_EndIndex, i_RepStr, o_ChrNumber, i_CharState);
                        else
                            result = this.ManagedEditText.ReplaceTxt(i_StartIndex, i_EndIndex, i_RepStr, o_ChrNumber);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>	
        /// Gets text character length.
        /// </summary>	
        /// <param name="o_charNumber"> 
        /// The character length 
        /// </param>
        /// <remarks>      
        /// </remarks>
        public bool GetCharNum(ref Int32 o_charNumber)
        {
            Exception wrapperException = null;
            Boolean returnGetCharNum = false;
            // Seeded from the caller's value, unlike GetCharBBox, so the managed call receives it
            // as input. It is written back only when no exception was captured.
            Int32 charNumber = o_charNumber;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnGetCharNum = ManagedEditText.GetCharNum(ref charNumber);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_charNumber = charNumber;
            }
            finally
            {
            }
            return returnGetCharNum;
        }

        /// <summary>	
        /// Gets the color of the specified text object
        /// Returns the color at the first character of text. When the character color differs in a text, a zero value is returned. 
        /// </summary>	
        /// <param name="i_startIndex"> 
        /// The start location of specified character
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified character 
        /// </param>
        /// <param name="o_textColor"> 
        /// The character color 
        /// </param>
        /// <param name="o_numColors"> 
        /// The number of character color 
        /// </param>
        /// <remarks>      
        /// </remarks>
        [CLSCompliant(false)]
        public bool GetTextColor(Int32 i_startIndex, Int32 i_endIndex, ref UInt32 o_textColor, ref Int32 o_numColors)
        {
            Exception wrapperException = null;
            Boolean returnGetTextColor = false;
            // Both locals start at the caller's values and go to the managed call as inputs. They
            // return to o_numColors and o_textColor only after the exception check.
            Int32 numColors = o_numColors;
            UInt32 textColor = o_textColor;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnGetTextColor = ManagedEditText.GetTextColor(i_startIndex, i_endIndex, ref textColor, ref numColors);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_textColor = textColor;
                o_numColors = numColors;
            }
            finally
            {
            }
            return returnGetTextColor;
        }

        /// <summary>	
        /// Gets the font name of the specified text object
        /// Returns the font name at the first character of text. When the font name differs in a text, an empty string is returned. 
        /// </summary>	
        /// <param name="i_startIndex"> 
        /// The start location of specified character
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified character 
        /// </param>
        /// <param name="o_fontName"> 
        /// The font name of specified character
        /// </param>
        /// <param name="o_numNames"> 
        /// The number of font name
        /// </param>
        /// <remarks>      
        /// </remarks>
        public bool GetFontName(Int32 i_startIndex, Int32 i_endIndex, ref String o_fontName, ref Int32 o_numNames)
        {
            Exception wrapperException = null;
            Boolean returnGetFontName = false;
            // Same pattern as GetTextColor: on failure o_fontName and o_numNames are left as
            // passed.
            Int32 numNames = o_numNames;
            String fontName = o_fontName;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnGetFontName = ManagedEditText.GetFontName(i_startIndex, i_endIndex, ref fontName, ref numNames);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_fontName = fontName;
                o_numNames = numNames;
            }
            finally
            {
            }
            return returnGetFontName;
        }

        /// <summary>	
        /// Gets the font size of the specified text object
        /// Returns the font size at the first character of text. When the font size differs in a text, a zero value is returned. 
        /// </summary>	
        /// <param name="i_startIndex"> 
        /// The start location of specified character
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified character 
        /// </param>
        /// <param name="o_fontSize"> 
        /// The font size of specified character
        /// </param>
        /// <param name="o_numSize"> 
        /// The number of font size
        /// </param>
        /// <remarks>      
        /// </remarks>
        public bool GetFontSize(Int32 i_startIndex, Int32 i_endIndex, ref IW_DALVINIA_FIXED o_fontSize, ref Int32 o_numSize)
        {
            Exception wrapperException = null;
            Boolean returnGetFontSize = false;
            // Same pattern: o_fontSize and o_numSize are seeded from the caller and overwritten
            // only on success.
            Int32 numSize = o_numSize;
            IW_DALVINIA_FIXED fontSize = o_fontSize;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnGetFontSize = ManagedEditText.GetFontSize(i_startIndex, i_endIndex, ref fontSize, ref numSize);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_fontSize = fontSize;
                o_numSize = numSize;
            }
            finally
            {
            }
            return returnGetFontSize;
        }

        /// <summary>	
        /// Gets the font style of the specified text object
        /// Returns the font style at the first character of text. When the font style differs in a text, a zero value is returned. 
        /// </summary>	
        /// <param name="i_startIndex"> 
        /// The start location of specified character
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified character 
        /// </param>
        /// <param name="o_fontStyle"> 
        /// The font style of specified character
        /// </param>
        /// <param name="o_numStyle"> 
        /// The number of font style
        /// </param>
        /// <remarks>      
        /// </remarks>
        public bool GetFontStyle(Int32 i_startIndex, Int32 i_endIndex, ref CPDFL.Common.IwFontStyle o_fontStyle, ref Int32 o_numStyle)
        {
            Exception wrapperException = null;
            Boolean returnGetFontStyle = false;
            // Same pattern: o_fontStyle and o_numStyle are seeded from the caller and overwritten
            // only on success.
            Int32 numStyle = o_numStyle;
            CPDFL.Common.IwFontStyle fontStyle = o_fontStyle;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        returnGetFontStyle = ManagedEditText.GetFontStyle(i_startIndex, i_endIndex, ref fontStyle, ref numStyle);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_fontStyle = fontStyle;
                o_numStyle = numStyle;
            }
            finally
            {
            }
            return returnGetFontStyle;
        }

        /// <summary>	
        /// Gets the edited text strig in the edit text object.
        /// </summary>	
        /// <return>
        /// A edited texsting. If error occur,returns null	
        /// </return>
        /// <remarks>      
        /// </remarks>
        public string GetString()
        {
            Exception wrapperException = null;
            // Starts empty but is overwritten by the managed result, so a null from the managed
            // call reaches the caller as null.
            string returnGetString = string.Empty;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {

                        returnGetString = this.ManagedEditText.GetString();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnGetString;
        }

        /// <summary>	
        /// Sets font size at specified range
        /// </summary>
        /// <param name="i_startIndex"> 
        /// The start location of specified range
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified range 
        /// </param>
        /// <param name="i_fontSize"> 
        /// The font size
        /// </param>
        /// <return>
        /// True if success, False if failed
        /// </return>
        /// <remarks>      
        /// </remarks>
        public bool SetFontSize(Int32 i_startIndex, Int32 i_endIndex,CPDFL.Common.IW_DALVINIA_FIXED i_fontSize)
        {
            Exception wrapperException = null;
            Boolean returnSetFontSize = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnSetFontSize = ManagedEditText.SetFontSize(i_startIndex, i_endIndex, i_fontSize);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            {
            }
            return returnSetFontSize;
        }

        /// <summary>	
        /// Sets color at specified range
        /// </summary>
        /// <param name="i_startIndex"> 
        /// The start location of specified range
        /// </param>
        /// <param name="i_endIndex"> 
        /// The end location of specified range 
        /// </param>
        /// <param name="i_color"> 
        /// The color
        /// </param>
        /// <return>
        /// True if success, False if failed
        /// </return>
        /// <remarks>      
        /// </remarks>
        [CLSCompliant(false)]
        public bool SetTextColor(Int32 i_startIndex, Int32 i_endIndex,UInt32 i_color)
        {
            Exception wrapperException = null;
            Boolean returnSetTextColor = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnSetTextColor = ManagedEditText.SetTextColor(i_startIndex, i_endIndex, i_color);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));
                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            {
            }
            return returnSetTextColor;
        }

        /// <summary>	
        /// Set font name at specified range
        /// </summary>
        /// <param name="i_StartIndex"> 
        /// The start location of specified range
        /// </param>
        /// <param name="i_EndIndex"> 
        /// The end location of specified range 
        /// </param>		
        /// <param name="i_FontName"> 
        /// Specifies a font name of character
        /// </param>
        /// <return>
        /// true if normal and false if error
        /// </return>
        /// <remarks>
        /// The specified font name must have subset of font in i_StartIndex and i_EndIndex
        /// See CIwDALVINIAInformation::GetCanFontName
        /// The specified font name must be valid font name.
        /// See CIwDALVINIASystemInformation::GetFontName	
        /// </remarks>
        public bool SetFontName(Int32 i_StartIndex, Int32 i_EndIndex, String i_FontName)
        {
            Exception wrapperException = null;
            bool result = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        //Invokes the function
                        result = ManagedEditText.SetFontName(i_StartIndex, i_EndIndex, i_FontName);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>	
        /// Set font style at specified range
        /// </summary>
        /// <param name="i_StartIndex"> 
        /// The start location of specified range
        /// </param>
        /// <param name="i_EndIndex"> 
        /// The end location of specified range 
        /// </param>		
        /// <param name="i_FontStyle"> 
        /// Specifies a font style of character
        /// </param>
        /// <return>
        /// true if normal and false if error
        /// </return>	
        public bool SetFontStyle(Int32 i_StartIndex, Int32 i_EndIndex, CPDFL.Common.IwFontStyle i_FontStyle)
        {
            Exception wrapperException = null;
            bool result = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try
                    {
                        //Invokes the function
                        result = ManagedEditText.SetFontStyle(i_StartIndex, i_EndIndex, i_FontStyle);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Overload that also reports a status. The status is seeded from o_status and copied back
        /// only when the worker call raised nothing.
        /// </summary>
        public string GetString(ref CPDFL.Common.IwGetString o_status)
        {
            Exception wrapperException = null;
            String result = string.Empty;
            CPDFL.Common.IwGetString status = o_status;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        result = ManagedEditText.GetString(ref status);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
                o_status = status;
            }
            finally
            {

            }
            return result;
        }
        #endregion
    }
}
