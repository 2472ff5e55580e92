namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    using System;
    using System.Globalization;

    using ManagedCommon        = Selnevel.iW.Wrapper.CPDFL.Common;
    using ManagedWrapper       = Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>Class of the free text annotation.[ThreadManaged]</summary>
    public class CIwDALVINIAFreeTextAnnotation : CIwDALVINIAAnnotation
    {
        #region property privates

        /// <summary>
        /// Resolves the attached annotation as a free-text one. If a different kind is attached,
        /// this yields null, and every call below then fails with a NullReferenceException inside
        /// the delegate, which is logged and passed back like any other failure.
        /// </summary>
        private ManagedWrapper.CIwDALVINIAFreeTextAnnotation ManagedFreeTextAnnotation
        {
            get { return this.ManagedAnnotation as ManagedWrapper.CIwDALVINIAFreeTextAnnotation; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Does not call Attach or set CIwThread, so an instance made this way has no annotation or
        /// worker thread bound by this constructor.
        /// </summary>
        internal CIwDALVINIAFreeTextAnnotation()
        {
        }

        /// <summary>Standard constructor</summary>
        ///  <param name = "i_attachFreeTextAnnotation">Inherent object</param>
        /// <param name = "i_attachThread">Thread object for execution Wrapper CPDFL functions</param>
        public CIwDALVINIAFreeTextAnnotation(ManagedWrapper.CIwDALVINIAFreeTextAnnotation i_attachFreeTextAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                ManagedWrapper.CIwDALVINIAAnnotation annotation = null;
                // Both arguments are checked before anything is attached, so a null argument
                // leaves nothing bound. The logged InnerException is always empty here, because
                // the exception is created without one.
                if (i_attachFreeTextAnnotation == null)
                {
                    var exception = new ArgumentNullException("i_attachFreeTextAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    var exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }

                annotation = i_attachFreeTextAnnotation;
                base.Attach(annotation);
                this.CIwThread = i_attachThread;
            }
            finally
            {
            }
        }

        #endregion

        #region toString

        /// <summary>Returns the content as a character string</summary> 
        /// <returns>String containing the contents of the object</returns>
        public override string ToString()
        {
            // Only a string is inserted, so the culture argument does not change the output: the
            // result is the base text prefixed with "Base : ".
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}",
                base.ToString());
        }

        #endregion        

        #region Function call

        /// <summary>Sets the character spacing of free-text annotation.</summary>
        /// <param name = "i_charStateArray">Character spacing array</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        /// <exception cref="System.ArgumentNullException">i_charStateArray is null</exception>
        /// <exception cref="CIwException.CIwOutOfRangeException">ScaleLength is invalid value</exception>
        public void SetCharSpacing(ManagedCommon.CIwCharState[] i_charStateArray)
        {
            // Every call in this class follows the same pattern. The access check runs on the
            // caller's thread, and the work runs as a delegate on CIwThread. Any exception thrown
            // there is caught, logged and kept in wrapperException rather than escaping on the
            // worker thread. The captured variables are read after Run returns, so this relies on
            // Run having finished the delegate by then.
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        // Argument errors, such as a null array or an out-of-range ScaleLength,
                        // are raised by the managed call on the worker thread. They reach the
                        // caller through wrapperException after being logged, not directly from
                        // this method.
                        this.ManagedFreeTextAnnotation.SetCharSpacing(i_charStateArray);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                // Passes any failure recorded on the worker thread back to the caller, after Run
                // has returned.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Gets the character spacing setting in free-text annotation.</summary>
        /// <returns>Character spacing array</returns>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public ManagedCommon.IW_DALVINIA_FIXED[] GetCharAdvanceWidth()
        {
            Exception wrapperException = null;
            // Stays null unless the worker call returns a value; a failure is reported by the
            // check below, not through this result.
            ManagedCommon.IW_DALVINIA_FIXED[] resultGetCharAdvanceWidth = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        resultGetCharAdvanceWidth = this.ManagedFreeTextAnnotation.GetCharAdvanceWidth();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return resultGetCharAdvanceWidth;
        }

        /// <summary>Removes the content of free-text annotation.</summary>
        /// <returns>Return whether removing content is succeed.</returns>
        public bool RemoveText()
        {
            // Assigned only on the worker thread; the caller learns of a failure through the check
            // below, not through this flag staying false.
            bool returnRemoveText = false;
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        returnRemoveText = this.ManagedFreeTextAnnotation.RemoveText();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnRemoveText;
        }

        /// <summary>Sets free-text annotation.</summary>
        /// <param name = "i_textArray">The text array to set</param>
        /// <param name = "i_charStateArray">The array of the character space to set</param>
        /// <param name = "i_fontEmbed">Setting whether to embed fonts</param>
        /// <returns>Return whether adding content is succeed.</returns>
        public bool AddText(string[] i_textArray, ManagedCommon.CIwCharState[] i_charStateArray, bool i_fontEmbed)
        {
            bool returnRemoveText = false;
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                // Text, character states and the embed flag are passed through unchanged; any
                // checks on them happen in the managed call on the worker thread.
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        returnRemoveText = this.ManagedFreeTextAnnotation.AddText(i_textArray, i_charStateArray, i_fontEmbed);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnRemoveText;
        }

        /// <summary>Gets text editing instance in free-text annotation.</summary>
        /// <param name = "io_patternMatchingOption">The pattern matching option for setting</param>
        /// <returns>The text editing instance</returns>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public CIwDALVINIAContentsEditor GetContentsEditor(ref ManagedCommon.IwPatternMatchingOption io_patternMatchingOption)
        {
            Exception wrapperException = null;
            var returnContentsEditor = default(CIwDALVINIAContentsEditor);
            // A ref parameter cannot be used inside an anonymous method, so the option is copied
            // into a local for the worker call and copied back afterwards.
            var patternMatchingOption = io_patternMatchingOption;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        var contentsEditor = default(ManagedWrapper.CIwDALVINIAContentsEditor);
                        // The local option is passed by ref, so any change the managed call makes
                        // to it is what gets copied back to the caller.
                        contentsEditor = this.ManagedFreeTextAnnotation.GetContentsEditor(ref patternMatchingOption);
                        // The returned editor is wrapped with this same CIwThread, so calls made
                        // through it run on the same worker as this annotation. Because the
                        // wrapping happens inside the delegate, a failure while wrapping is also
                        // captured and reported.
                        returnContentsEditor = new CIwDALVINIAContentsEditor(contentsEditor, this.CIwThread);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Copied back only after the check, so if the check throws, the caller's option
                // keeps the value it had on entry.
                io_patternMatchingOption = patternMatchingOption;
            }
            finally
            {
            }
            return returnContentsEditor;
        }

        /// <summary>Update of free-text annotation.</summary>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public void UpdateAppearance()
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.UpdateAppearance();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Cancels the update is free-text annotation.</summary>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public void CancelUpdateAppearance()
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.CancelUpdateAppearance();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Pre-reading processing of update of free-text annotation.</summary>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public void WillUpdateAppearance()
        {
            // WillUpdateAppearance, UpdateAppearance and CancelUpdateAppearance are each sent as a
            // separate Run, so nothing here holds the worker between them. Other calls can run in
            // between, and any ordering among them is left to the caller.
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.WillUpdateAppearance();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Gets the coordinates of callout annotation.</summary>
        /// <returns>The coordinates of callout annotation</returns>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public ManagedCommon.CIwDALVINIAFixedPoint[] GetCalloutPosition()
        {
            Exception wrapperException = null;
            ManagedCommon.CIwDALVINIAFixedPoint[] calloutPosition = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        calloutPosition = this.ManagedFreeTextAnnotation.GetCalloutPosition();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return calloutPosition;
        }

        /// <summary>Sets the coordinates of callout annotation.</summary>
        /// <param name = "i_pointArray">The coordinates of callout annotation to set : The number of coordinates is three or four.
        /// (The first coordinates (coordinates of the callout starting point) and the last coordinates (the coordinates of the origin))</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        /// <exception cref="CIwException.CIwOutOfRangeException">One or more coordinate value exceeds a range (-200000.0 to 200000.0)</exception>
        /// <exception cref="System.ArgumentNullException">i_pointArray is null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The number of elements in i_pointArray is not 3 or 4.</exception>
        public void SetCalloutPosition(ManagedCommon.CIwDALVINIAFixedPoint[] i_pointArray)
        {
            Exception wrapperException = null;
            try
            {
                // Range and element-count checks on the points are done by the managed call on the
                // worker thread, so they surface through wrapperException rather than being thrown
                // here directly.
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.SetCalloutPosition(i_pointArray);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>The gets of coordinates type of the callout starting point of the callout annotation</summary>
        /// <param name = "o_endPointStyle">The coordinates type of the starting point of the callout to receive</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public void GetCalloutEndStyle(ref ManagedCommon.IwEndPointStyle o_endPointStyle)
        {
            Exception wrapperException = null;
            // Same ref-capture copy as in GetContentsEditor. Here the caller's current value is
            // passed in as the starting value.
            var endPointStyle = o_endPointStyle;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.GetCalloutEndStyle(ref endPointStyle);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // If the check throws, o_endPointStyle keeps its value from entry.
                o_endPointStyle = endPointStyle;
            }
            finally
            {
            }
        }

        /// <summary>The sets of the coordinates type of the callout starting point of the callout annotation</summary>
        /// <param name = "i_endStyle">Coordinates type of the starting point of the callout to set</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        /// <exception cref="System.ArgumentEnumInvalidCountException">Value of i_endStyle is invalid enum.</exception>
        /// <exception cref="System.ArgumentEnumUndefinedException">Value of i_endStyle is undefined in enum IwEndPointStyle.</exception>
        public void SetCalloutEndStyle(ManagedCommon.IwEndPointStyle i_endStyle)
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                // An undefined or invalid enum value is rejected by the managed call on the worker
                // thread and reported through the captured-exception path.
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.SetCalloutEndStyle(i_endStyle);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Sets the default endpoint setting of line drawing annotation.
        /// When RotateAngle of an i_defaultSetting is not a multiple of 15,
        /// RotateAngle of an i_defaultSetting is considered as 0 degree setting.</summary>
        /// <param name = "i_defaultSetting">Default setting of the endpoint</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        /// <exception cref="System.ArgumentNullException">i_defaultSetting is null.</exception>
        public void SetDefaultEndPoint(ManagedCommon.CIwEndPointSetting i_defaultSetting)
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.SetDefaultEndPoint(i_defaultSetting);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>Determines whether the specified position is hit by a character.</summary>
        /// <param name = "i_positionX">X-coordinate of the specified position</param>
        /// <param name = "i_positionY">Y-coordinate of the specified position</param>
        /// <returns>0 or more: Index value of an object character array, -1: Not a hit</returns>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public int IsHitChar(ManagedCommon.IW_DALVINIA_FIXED i_positionX, ManagedCommon.IW_DALVINIA_FIXED i_positionY)
        {
            Exception wrapperException = null;
            // -1 is the documented "not a hit" value, so an unassigned result reads as a miss.
            int isHit = -1;
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        isHit = this.ManagedFreeTextAnnotation.IsHitChar(i_positionX, i_positionY);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return isHit;
        }

        /// <summary>Gets the internal rectangle in the Annotation.</summary>
        /// <param name = "o_innerRect">Receive target structure of an internal rectangle</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public void GetInnerRect(ref ManagedCommon.CIwDALVINIAFixedRect o_innerRect)
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                // Built on the caller's thread before Run. Unlike GetCalloutEndStyle, the worker
                // starts from a new rectangle, so whatever o_innerRect held on entry is never
                // passed in.
                var innerRect = new ManagedCommon.CIwDALVINIAFixedRect();
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.GetInnerRect(ref innerRect);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // The caller's rectangle is overwritten only when the check passes.
                o_innerRect = innerRect;
            }
            finally
            {
            }
        }

        /// <summary>Sets a rectangular inside the Annotation.</summary>
        /// <param name = "i_innerRect">Internal rectangle</param>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        /// <exception cref="System.ArgumentNullException">i_innerRect is null</exception>
        public void SetInnerRect(ManagedCommon.CIwDALVINIAFixedRect i_innerRect)
        {
            Exception wrapperException = null;
            try
            {
                this.verifyAccessThreadManaged();
                // A null rectangle is rejected by the managed call on the worker thread, not here,
                // so the error arrives logged and through wrapperException.
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        this.ManagedFreeTextAnnotation.SetInnerRect(i_innerRect);
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion        
    }
}
