using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// A class which give access to CPDFL content editor.
    /// </summary>
    internal class CDtDALVINIAContentsEditorAccess : CDtPDFError
    {
        /// <summary>
        /// An object host CPDFL Content Editor.
        /// </summary>
        private CIwDALVINIAContentsEditor m_contentsEditor;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_dalviniaContentsEditor">An object host CPDFL Content Editor.</param>
        /// <param name="i_pdfError">An object host thread.</param>
        internal CDtDALVINIAContentsEditorAccess(CIwDALVINIAContentsEditor i_dalviniaContentsEditor, CDtPDFError i_pdfError)
            : base(i_pdfError)
        {
            // The editor is held, not created, here, and nothing in this class releases it. Error
            // reporting goes through the base built from i_pdfError.
            m_contentsEditor = i_dalviniaContentsEditor;
        }

        /// <summary>
        /// Gets the numbers of edit objects in the editor.
        /// </summary>
        /// <returns>Return the numbers of edit objects.</returns>
        internal int GetEditObjectNumber()
        {
            // initialize a returned variable.
            int ret = 0;

            try
            {
                // Calls CPDFL API to get the lists of edit objects.
                ret = m_contentsEditor.GetLength();
            }
            catch (CIwAPIException exp)
            {
                // Calls error display.
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                // Puts Log
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            // This is 0 when a library error is handled without throwing.
            return ret;
        }

        /// <summary>
        /// Gets a list of edit objects in the editor.
        /// </summary>
        /// <returns>Return a list of edit objects.</returns>
        internal IList<CDtDALVINIAEditObjectAccess> GetEditObjects()
        {
            // initialize a returned variable.
            IList<CDtDALVINIAEditObjectAccess> returnList = new List<CDtDALVINIAEditObjectAccess>();

            // This method has no try/catch, so a library error from GetLength propagates as it is.
            // If GetEditObject handles an error it returns null, and that null is added to the
            // list.
            int nCount = m_contentsEditor.GetLength();
            for (int i = 0; i <= nCount - 1; i++)
            {
                CDtDALVINIAEditObjectAccess editObj = GetEditObject(i);
                returnList.Add(editObj);
            }
            return returnList;
        }

        /// <summary>
        /// Gets an edit objects in the editor by the index.
        /// </summary>
        /// <param name="i_objectIndex">An index of thedit object.</param>
        /// <returns>Return an edit objects.</returns>
        internal CDtDALVINIAEditObjectAccess GetEditObject(int i_objectIndex)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess getEditObject = null;

            try
            {
                // The index is cast to uint for the library. With C#'s default unchecked casting,
                // a negative index becomes a large value instead of being rejected here.
                getEditObject = new CDtDALVINIAEditObjectAccess(m_contentsEditor.GetObject((uint)i_objectIndex), i_objectIndex, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }

            return getEditObject;
        }

        /// <summary>
        /// sets z-order settings of the edit object.
        /// </summary>
        /// <param name="i_objectIDx">An index of edit object</param>
        /// <param name="i_overlapOrder">An newer overlaps order.</param>
        internal void SetZOrder(int i_objectIDx, OrderType i_overlapOrder)
        {
            try
            {
                m_contentsEditor.ChangeOverlapOrder(i_objectIDx, CDtDALVINIAAccessCommon.ConvertToCPDFLOverlapOrder(i_overlapOrder));
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// Removes edit objects from content editor.
        /// </summary>
        /// <param name="i_editObjectIDs">An indexes of edit objects.</param>
        internal void RemoveEditObjects(int[] i_editObjectIDs)
        {
            try
            {
                // Wrappers handed out earlier keep the index they were built with. Removing
                // objects here does not update them.
                m_contentsEditor.RemoveObjects(i_editObjectIDs);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// Creates edit text object.
        /// </summary>
        /// <param name="i_textInfo">Database passed by caller.</param>
        /// <param name="i_pageSize">A page size of target page.</param>
        /// <returns>Returns edit text.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditText(CDtPDFTextInfo i_textInfo, Size i_pageSize)
        {
            // This overload always applies the character spacing adjustment.
            return this.CreateEditText(i_textInfo, i_pageSize, true);
        }

        /// <summary>
        /// Creates edit text object.
        /// </summary>
        /// <param name="i_textInfo">Database passed by caller.</param>
        /// <param name="i_pageSize">A page size of target page.</param>
        /// <param name="i_isArrangeCharSpacing">set true, text-line spacing adjustment is performed when CPDFL.dll is created a text. false, when CPDFL.dll is created a text, does not adjust the character line spacing.</param>
        /// <returns>Returns edit text.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditText(CDtPDFTextInfo i_textInfo, Size i_pageSize, bool i_isArrangeCharSpacing)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                // The text is placed at the baseline of the first char state built by
                // MakeTextState, so that state must hold at least one entry.
                string strText = i_textInfo.Text;
                bool blnFontEmbed = i_textInfo.FontEmbed;

                // Create text state
                CIwTextState textState = CDtDALVINIAAnnotationAccessEdit.MakeTextState(i_textInfo, i_pageSize);

                // Create Text object by CPDFL
                CIwDALVINIAEditText createdText = m_contentsEditor.CreateText(textState.pastCharStates[0].Baseline.X,
                                                                          textState.pastCharStates[0].Baseline.Y,
                                                                          strText,
                                                                          textState,
                                                                          blnFontEmbed);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                // The new object is taken to be appended last, so its index is the count minus
                // one. With 5 objects before the call the count is 6 and the index is 5. If the
                // count call handles an error and returns 0, the index becomes -1.
                ret = new CDtDALVINIAEditObjectAccess(createdText, nEditObjectNum - 1, this);

                if (i_isArrangeCharSpacing)
                {
                    //Calc made character line spacing
                    CDtDALVINIAEditObjectAccess.Dt_CharSpacingStatus charSpacingStatus = ret.GetCharState(i_textInfo.TextWriteOffset, i_textInfo.FontSize);

                    // In case of beyond the threshold value
                    if (charSpacingStatus.isOverThresholds)
                    {
                        // Null means no per-character values were produced. The text is then left
                        // as created, even though the threshold was exceeded.
                        CIwCharState[] pstCharSpacings = charSpacingStatus.CharSpacingValue;
                        if (pstCharSpacings != null)
                        {
                            //Correct the character line spacing in the created text
                            CIwTextState textNewState = new CIwTextState();

                            //Flag specifying the valid CIwTextState member.If flag is not set, the function does not make changes.
                            IwValidTextStateFlag chk = IwValidTextStateFlag.ValidTextState_CHAR; //2.2

                            for (int i = 0; i <= pstCharSpacings.Length - 1; i++)
                            {
                                textNewState.pastCharStates.Add(pstCharSpacings[i]);
                            }
                            textNewState.ValidStateFlag = (uint)chk; // 2.3
                            // This is set from the collection after the copy, so the count always
                            // matches the entries.
                            textNewState.ulNumCharStates = (uint)textNewState.pastCharStates.Count;   // 2.4

                            ret.SetTextState(textNewState);
                        }
                    }
                }
            }
            catch (CIwAPIException exp)
            {
                bool blnSupported = true;
                IwErrorCode cpdflErrCode = 0;
                if (CDtPDFError.GetCPDFLErrorCode(exp, ref cpdflErrCode))
                {
                    if (cpdflErrCode == IwErrorCode.DalviniaErrorFontNotFound        //E2521 1.2
                    || cpdflErrCode == IwErrorCode.DalviniaErrorUnsupportedObject    //E1030 1.3
                    || cpdflErrCode == IwErrorCode.DalviniaErrorContainsInvalidFont              //E2500 1.4
                    || cpdflErrCode == IwErrorCode.DalviniaErrorContainsInvalidFont             //E2552 1.5
                    || cpdflErrCode == IwErrorCode.DalviniaErrorContainsInvalidFont)    //E2621 1.6
                    {
                        // With no callback, the listed font errors are swallowed and null is
                        // returned. If a callback returns false, a Common.CIwAPIException is
                        // thrown. That is a different type from the ThreadManaged one caught here,
                        // and because it is thrown inside a catch block the sibling handlers do
                        // not catch it, so it reaches the caller. It always carries
                        // INCOMPATIBLE_EMBEDDED_OBJ, whatever the original code was.
                        if (this.CallbackCreateTextException != null)
                        {
                            // callback
                            if (!this.CallbackCreateTextException(exp))
                            {
                                // continue NO
                                throw new Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException(IwErrorCode.DalviniaErrorUnsupportedObject);
                            }
                        }
                        // throw away the error
                        blnSupported = false;
                    }
                }

                // Errors outside the list, or errors whose code GetCPDFLErrorCode cannot read,
                // still go to SupportCPDFLAPIException.
                if (blnSupported)
                {
                    SupportCPDFLAPIException(exp);
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Create edit line object.
        /// </summary>
        /// <param name="i_lineInfo">line shape database.</param>
        /// <param name="i_pageSize">A page size of target page.</param>
        /// <returns>Returns edit line object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditLine(CDtPDFLineInfo i_lineInfo, Size i_pageSize)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                CIwDALVINIAFixedPoint startPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_lineInfo.StartPoint, i_pageSize);
                CIwDALVINIAFixedPoint endPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_lineInfo.EndPoint, i_pageSize);

                IW_DALVINIA_FIXED fxStartX = startPoint.X;
                IW_DALVINIA_FIXED fxStartY = startPoint.Y;
                IW_DALVINIA_FIXED fxEndX = endPoint.X;
                IW_DALVINIA_FIXED fxEndY = endPoint.Y;

                // The line width goes through DevPixelToPt, while the shape methods pass widths
                // straight to DoubleToFixed, so CDtPDFLineInfo.LineWidth is taken in device
                // pixels.
                IW_DALVINIA_FIXED lineWidth = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_lineInfo.LineWidth);
                IW_DALVINIA_FIXED transStroke = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_lineInfo.TransLineStroke);
                IwValidPathStateFlag pathStateFlag = IwValidPathStateFlag.ValidPathState_DrawingMode
                                                       | IwValidPathStateFlag.ValidPathState_LineWidth
                                                       | IwValidPathStateFlag.ValidPathState_LineColor;
                // A zero stroke transparency is not flagged, so the library's setting applies. The
                // same rule holds in the other create methods.
                if (transStroke != 0)
                {
                    pathStateFlag |= IwValidPathStateFlag.ValidPathState_TransParency;
                }

                IwLineStyle lineStyle = convertLineTypesToIwLineStyle(i_lineInfo.LineStyle);

                CIwPathState pathState = new CIwPathState();
                // A line is stroked only. No FillColor is set.
                pathState.DrawingMode = (int)IwDrawingMode.DrawMode_Stroke;
                pathState.ValidStateFlag = (int)pathStateFlag;
                pathState.LineWidth = lineWidth;
                pathState.LineColor = i_lineInfo.LineStrokeColor24Bit;
                pathState.fxTransStroke = transStroke;
                pathState.fxTransFill = transStroke;
                pathState.TransBlendMode = 0;
                pathState.LineStyle = lineStyle;

                // Create a Line object by CPDFL
                CIwDALVINIAEditLine createdLine = m_contentsEditor.CreateLine(fxStartX, fxStartY, fxEndX, fxEndY, pathState);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdLine, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Create edit PolyShape object.
        /// </summary>
        /// <param name="i_polyShapeInfo">A PolyShape property passed by caller.</param>
        /// <param name="i_pageSize">A page size of target page.</param>
        /// <returns>Returns edit PolyShape object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditPolyShape(CDtPDFPolyShapeInfo i_polyShapeInfo, Size i_pageSize)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                IW_DALVINIA_FIXED lineWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_polyShapeInfo.LineWidth);
                IW_DALVINIA_FIXED transStroke = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_polyShapeInfo.TransStroke);

                IwValidPathStateFlag pathStateFlag;
                // An open shape gets stroke-only flags. A closed shape lets SetPathStateFlag
                // derive the flags from the width, transparencies and fill colour.
                if (i_polyShapeInfo.IsClosedFigure == false)
                {
                    pathStateFlag = IwValidPathStateFlag.ValidPathState_DrawingMode
                                    | IwValidPathStateFlag.ValidPathState_LineWidth
                                    | IwValidPathStateFlag.ValidPathState_LineColor;
                }
                else
                {
                    pathStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(
                                                IwValidPathStateFlag.ValidPathState_DrawingMode,
                                                i_polyShapeInfo.LineWidth,
                                                i_polyShapeInfo.TransStroke,
                                                i_polyShapeInfo.TransFill,
                                                i_polyShapeInfo.FillColor24Bit);
                }
                if (transStroke != 0)
                {
                    pathStateFlag |= IwValidPathStateFlag.ValidPathState_TransParency;
                }

                IwLineStyle lineStyle = convertLineTypesToIwLineStyle(i_polyShapeInfo.LineStyle);

                CIwPathState pathState = new CIwPathState();
                pathState.DrawingMode = (uint)IwDrawingMode.DrawMode_Stroke;
                pathState.ValidStateFlag = (int)pathStateFlag;
                pathState.LineWidth = lineWidth;
                pathState.LineColor = i_polyShapeInfo.LineStrokeColor24Bit;
                pathState.fxTransStroke = transStroke;
                pathState.fxTransFill = transStroke;
                pathState.TransBlendMode = 0;
                pathState.LineStyle = lineStyle;

                // Create a value of pos
                int nPosition = i_polyShapeInfo.VerticesPositions.Count * 2;
                IW_DALVINIA_FIXED[] p_fxPosArray = new IW_DALVINIA_FIXED[nPosition];
                int nCounter = 0;
                foreach (Point ptVertex in i_polyShapeInfo.VerticesPositions)
                {
                    CIwDALVINIAFixedPoint point = CDtPDFModelCommon.ConvertToCPDFLPoint(ptVertex, i_pageSize);
                    p_fxPosArray[nCounter] = point.X;
                    p_fxPosArray[nCounter + 1] = point.Y;
                    nCounter += 2;
                }

                // Create a PolyShape object by CPDFL
                CIwDALVINIAEditPolyShape createdPolyShape = m_contentsEditor.CreatePolyShape(nPosition, p_fxPosArray, i_polyShapeInfo.IsClosedFigure, pathState);
                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdPolyShape, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        #region Create Image for PDFL
        /// <summary>
        /// Create edit image object.
        /// </summary>
        /// <param name="i_editImageRect">Coordinate of rectangle by fixed point which arranges Image.</param>
        /// <param name="i_transparency">Transparency.</param>
        /// <param name="i_rotate">The rotate angle.</param>
        /// <param name="i_filePath">path of image file.</param>
        /// <returns>  It returns edit image object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditImage(CIwDALVINIAFixedRect i_editImageRect, IW_DALVINIA_FIXED i_transparency, IW_DALVINIA_FIXED i_rotate, string i_filePath)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                // The corners are normalised so that left ≤ right and top ≥ bottom. For example,
                // Left 200, Right 100, Top 50, Bottom 300 become left 100, top 300, right 200,
                // bottom 50. Comparison uses the raw int form of the fixed values.
                IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)Math.Min((int)i_editImageRect.Left, (int)i_editImageRect.Right);
                IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)Math.Max((int)i_editImageRect.Top, (int)i_editImageRect.Bottom);
                IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)Math.Max((int)i_editImageRect.Left, (int)i_editImageRect.Right);
                IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)Math.Min((int)i_editImageRect.Top, (int)i_editImageRect.Bottom);
                IW_DALVINIA_FIXED transparency = i_transparency;
                IW_DALVINIA_FIXED rotate = i_rotate;

                CIwImageState createImageState = new CIwImageState();

                // Flag specifying the valid CIwImageState member.If flag is not set, the function does not make changes.
                IwValidImageStateFlag chk = IwValidImageStateFlag.ValidImageState_Rotate;
                // Transparency is flagged valid only when it is nonzero, so a zero value leaves
                // the library's setting in place. The rotate angle is always flagged and applied,
                // including zero.
                if (i_transparency != 0)
                {
                    chk |= IwValidImageStateFlag.ValidImageState_TransParency;
                }

                createImageState.ValidStateFlag = (uint)chk;
                createImageState.Transparency = transparency;
                createImageState.TransBlendMode = 0;
                createImageState.RotateAngle = rotate;

                // Create an Image object 
                CIwDALVINIAEditImage createdImage = m_contentsEditor.CreateImage(
                                                                left,
                                                                top,
                                                                right,
                                                                bottom,
                                                                i_filePath,
                                                                createImageState);

                //Get the number of the object of the single page
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdImage, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                bool blnSupported = true;
                IwErrorCode cpdflErrCode = 0;
                if (CDtPDFError.GetCPDFLErrorCode(exp, ref cpdflErrCode))
                {
                    if (cpdflErrCode == IwErrorCode.DalviniaErrorNoImageResource            // E0800
                    || cpdflErrCode == IwErrorCode.DalviniaErrorUnsupportedImage                        // E1001
                    || cpdflErrCode == IwErrorCode.DalviniaErrorNoImageResource)              // E1102
                    {
                        // In this overload the error is swallowed only when a callback is
                        // registered and returns true. With no callback it falls through to
                        // SupportCPDFLAPIException. The callback receives the inner exception, not
                        // exp itself. Returning false throws a Common.CIwAPIException carrying
                        // DalviniaErrorUnsupportedImage, which skips the handlers below and reaches the caller.
                        if (this.CallbackImageException != null)
                        {
                            // callback
                            if (!this.CallbackImageException(exp.InnerException))
                            {
                                // continue NO
                                throw new Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException(IwErrorCode.DalviniaErrorUnsupportedImage);
                            }
                            // throw away the error
                            blnSupported = false;
                        }
                    }
                }

                if (blnSupported)
                {
                    // Calls error display.
                    SupportCPDFLAPIException(exp);
                }
            }
            catch (Exception exp)
            {
                // Puts log.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// Create edit image object.
        /// </summary>
        /// <param name="i_editImageRect">Coordinate of rectangle by fixed point which arranges Image.</param>
        /// <param name="i_transparency">Transparency.</param>
        /// <param name="i_rotate">The rotate angle.</param>
        /// <param name="i_ImageMemory">Pointer to image data.</param>
        /// <param name="i_ImageFormat">Image's format.</param>
        /// <returns>  It returns edit image object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditImage(CIwDALVINIAFixedRect i_editImageRect, IW_DALVINIA_FIXED i_transparency, IW_DALVINIA_FIXED i_rotate, ref byte[] i_ImageMemory, IwImageFormat i_ImageFormat)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                // The corners are normalised the same way as in the file-path overload: left ≤
                // right and top ≥ bottom.
                IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)Math.Min((int)i_editImageRect.Left, (int)i_editImageRect.Right);
                IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)Math.Max((int)i_editImageRect.Top, (int)i_editImageRect.Bottom);
                IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)Math.Max((int)i_editImageRect.Left, (int)i_editImageRect.Right);
                IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)Math.Min((int)i_editImageRect.Top, (int)i_editImageRect.Bottom);
                IW_DALVINIA_FIXED transparency = i_transparency;
                IW_DALVINIA_FIXED rotate = i_rotate;

                CIwImageState createImageState = new CIwImageState();

                // Flag specifying the valid CIwImageState member.If flag is not set, the function does not make changes.
                IwValidImageStateFlag chk = IwValidImageStateFlag.ValidImageState_Rotate;
                if (i_transparency != 0)
                {
                    chk |= IwValidImageStateFlag.ValidImageState_TransParency;
                }

                createImageState.ValidStateFlag = (uint)chk;
                createImageState.Transparency = transparency;
                createImageState.TransBlendMode = 0;
                createImageState.RotateAngle = rotate;

                // Create an Image object 
                CIwDALVINIAEditImage createdImage = m_contentsEditor.CreateImage(
                                                                left,
                                                                top,
                                                                right,
                                                                bottom,
                                                                ref i_ImageMemory,
                                                                i_ImageFormat,
                                                                createImageState);

                //Get the number of the objectof the single page
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdImage, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                bool blnSupported = true;
                IwErrorCode cpdflErrCode = 0;
                if (CDtPDFError.GetCPDFLErrorCode(exp, ref cpdflErrCode))
                {
                    if (cpdflErrCode == IwErrorCode.DalviniaErrorNoImageResource            // E0800
                    || cpdflErrCode == IwErrorCode.DalviniaErrorUnsupportedImage                        // E1001
                    || cpdflErrCode == IwErrorCode.DalviniaErrorNoImageResource)              // E1102
                    {
                        // In this overload the listed errors are swallowed even when no callback
                        // is registered, and null is returned.
                        if (this.CallbackImageException != null)
                        {
                            // callback
                            if (!this.CallbackImageException(exp.InnerException))
                            {
                                // continue NO
                                throw new Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException(IwErrorCode.DalviniaErrorUnsupportedImage);
                            }
                        }
                        // throw away the error
                        blnSupported = false;
                    }
                }

                if (blnSupported)
                {
                    // Calls error display.
                    SupportCPDFLAPIException(exp);
                }
            }
            catch (Exception exp)
            {
                // Puts log.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Create Edit Group object.
        /// </summary>
        /// <param name="i_pstTargetObjects">Objects index.</param>
        /// <returns>Edit Group Object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateGroup(int[] i_pstTargetObjects)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                CIwDALVINIAEditGroup createdGroup = m_contentsEditor.CreateGroup(i_pstTargetObjects);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                // This uses the same append-last rule as the shape methods: the group's index is
                // the count after creation minus one.
                ret = new CDtDALVINIAEditObjectAccess(createdGroup, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// Cancel the grouping.
        /// </summary>
        /// <param name="elementIndex">Element index.</param>
        internal void CancelGroup(int elementIndex)
        {
            try
            {
                m_contentsEditor.CancelGroup(elementIndex);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary>
        /// Cancel the batesNumber of the PDF.
        /// </summary>
        /// <param name="elementIndex">Element index.</param>
        internal void CancelBatesNumber(int elementIndex)
        {
            try
            {
                m_contentsEditor.CancelBatesNumber(elementIndex);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary>
        /// Create Edit Ellipse object in editor with path state.
        /// </summary>
        /// <param name="i_editEllipseRect">Coordinate of rectangle by fixed point which arranges Ellipse.</param>
        /// <param name="i_lineTypes">Ellipse setting of Line types.</param>
        /// <param name="i_lineWidth">Line width.</param>
        /// <param name="i_lineColor">Line colour.</param>
        /// <param name="i_drawColor">Fill in colour.</param>
        /// <param name="i_transStroke">Stroke transparent.</param>
        /// <param name="i_transFill">Fiil in transparent.</param>
        /// <returns>Edit Ellipse object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditEllipse(CIwDALVINIAFixedRect i_editEllipseRect, LineTypes i_lineTypes, double i_lineWidth, int i_lineColor, int i_drawColor, double i_transStroke, double i_transFill)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                // The corners are normalised the same way as the image rectangle: left ≤ right and
                // top ≥ bottom.
                IW_DALVINIA_FIXED fxLeft = (IW_DALVINIA_FIXED)Math.Min((int)i_editEllipseRect.Left, (int)i_editEllipseRect.Right);
                IW_DALVINIA_FIXED fxTop = (IW_DALVINIA_FIXED)Math.Max((int)i_editEllipseRect.Top, (int)i_editEllipseRect.Bottom);
                IW_DALVINIA_FIXED fxRight = (IW_DALVINIA_FIXED)Math.Max((int)i_editEllipseRect.Left, (int)i_editEllipseRect.Right);
                IW_DALVINIA_FIXED fxBottom = (IW_DALVINIA_FIXED)Math.Min((int)i_editEllipseRect.Top, (int)i_editEllipseRect.Bottom);

                IW_DALVINIA_FIXED transStroke = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transStroke);
                IW_DALVINIA_FIXED transFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transFill);

                IwValidPathStateFlag pathStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(
                                                        IwValidPathStateFlag.ValidPathState_DrawingMode,
                                                        i_lineWidth,
                                                        i_transStroke,
                                                        i_transFill,
                                                        i_drawColor);

                IW_DALVINIA_FIXED lineWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_lineWidth);

                IwLineStyle       lineStyle = CDtDALVINIAAccessCommon.ConvertToCPDFLLineType(i_lineTypes);

                CIwPathState pathState = new CIwPathState();
                // DrawingMode and ValidStateFlag are derived separately from the same inputs, so a
                // change to one rule needs the other checked too.
                pathState.DrawingMode = (uint)CDtDALVINIAAccessCommon.SetDrawingMode(i_lineWidth, i_transFill, i_drawColor);
                pathState.ValidStateFlag = (int)pathStateFlag;
                pathState.LineWidth = lineWidth;
                pathState.LineColor = i_lineColor;
                pathState.FillColor = i_drawColor;
                pathState.fxTransStroke = transStroke;
                pathState.fxTransFill = transFill;
                pathState.TransBlendMode = 0;
                pathState.LineStyle = lineStyle;

                // Create an Ellipse object by CPDFL
                CIwDALVINIAEditEllipse createdEllipse = m_contentsEditor.CreateEllipse(fxLeft, fxTop, fxRight, fxBottom, pathState);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdEllipse, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// Create Edit Rectangle object in editor with path state.
        /// </summary>
        /// <param name="i_editRectArea">Coordinate of rectangle by fixed point which arranges Rect.</param>
        /// <param name="i_lineTypes">Rect setting of Line type.</param>
        /// <param name="i_lineWidth">Line width.</param>
        /// <param name="i_lineColor">Line colour.</param>
        /// <param name="i_drawColor">Fill in colour.</param>
        /// <param name="i_transStroke">Stroke transparent.</param>
        /// <param name="i_transFill">Fiil in transparent.</param>
        /// <returns>Edit rectangle object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditRect(CIwDALVINIAFixedRect i_editRectArea, LineTypes i_lineTypes, double i_lineWidth, int i_lineColor, int i_drawColor, double i_transStroke, double i_transFill)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                IW_DALVINIA_FIXED fxLeft = (IW_DALVINIA_FIXED)Math.Min((int)i_editRectArea.Left, (int)i_editRectArea.Right);
                IW_DALVINIA_FIXED fxTop = (IW_DALVINIA_FIXED)Math.Max((int)i_editRectArea.Top, (int)i_editRectArea.Bottom);
                IW_DALVINIA_FIXED fxRight = (IW_DALVINIA_FIXED)Math.Max((int)i_editRectArea.Left, (int)i_editRectArea.Right);
                IW_DALVINIA_FIXED fxBottom = (IW_DALVINIA_FIXED)Math.Min((int)i_editRectArea.Top, (int)i_editRectArea.Bottom);

                IW_DALVINIA_FIXED transStroke = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transStroke);
                IW_DALVINIA_FIXED transFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transFill);

                IwValidPathStateFlag pathStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(
                                                        IwValidPathStateFlag.ValidPathState_DrawingMode,
                                                        i_lineWidth,
                                                        i_transStroke,
                                                        i_transFill,
                                                        i_drawColor);

                IW_DALVINIA_FIXED lineWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_lineWidth);

                IwLineStyle       lineStyle = CDtDALVINIAAccessCommon.ConvertToCPDFLLineType(i_lineTypes);

                CIwPathState pathState = new CIwPathState();
                pathState.DrawingMode = (uint)CDtDALVINIAAccessCommon.SetDrawingMode(i_lineWidth, i_transFill, i_drawColor);
                pathState.ValidStateFlag = (int)pathStateFlag;
                pathState.LineWidth = lineWidth;
                pathState.LineColor = i_lineColor;
                pathState.FillColor = i_drawColor;
                pathState.fxTransStroke = transStroke;
                pathState.fxTransFill = transFill;
                pathState.TransBlendMode = 0;
                pathState.LineStyle = lineStyle;

                // Create a Rect object by CPDFL
                CIwDALVINIAEditRect createdRect = m_contentsEditor.CreateRect(fxLeft, fxTop, fxRight, fxBottom, pathState);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdRect, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// Create Edit RoundRectangle object in editor with path state.
        /// </summary>
        /// <param name="i_editRectArea">Coordinate of rectangle by fixed point which arranges RoundRect.</param>
        /// <param name="i_lineTypes">RoundRect setting of Line type.</param>
        /// <param name="i_lineWidth">Line width.</param>
        /// <param name="i_lineColor">Line colour.</param>
        /// <param name="i_drawColor">Fill in colour.</param>
        /// <param name="i_transStroke">Stroke transparent.</param>
        /// <param name="i_transFill">Fiil in transparent.</param>
        /// <param name="i_radius">Ellips radius(upper limit) passed by caller.--
        /// Creo.X: Ellips radius in X form direction
        /// Creo.Y: Ellips radius in Y from direction.</param>
        /// <returns>Edit round rectangle object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateEditRoundRect(CIwDALVINIAFixedRect i_editRectArea, LineTypes i_lineTypes, double i_lineWidth, int i_lineColor, int i_drawColor, double i_transStroke, double i_transFill, CDtSquareRadius i_radius)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                IW_DALVINIA_FIXED fxLeft = (IW_DALVINIA_FIXED)Math.Min((int)i_editRectArea.Left, (int)i_editRectArea.Right);
                IW_DALVINIA_FIXED fxTop = (IW_DALVINIA_FIXED)Math.Max((int)i_editRectArea.Top, (int)i_editRectArea.Bottom);
                IW_DALVINIA_FIXED fxRight = (IW_DALVINIA_FIXED)Math.Max((int)i_editRectArea.Left, (int)i_editRectArea.Right);
                IW_DALVINIA_FIXED fxBottom = (IW_DALVINIA_FIXED)Math.Min((int)i_editRectArea.Top, (int)i_editRectArea.Bottom);

                IW_DALVINIA_FIXED transStroke = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transStroke);
                IW_DALVINIA_FIXED transFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transFill);

                IwValidPathStateFlag pathStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(
                                                        IwValidPathStateFlag.ValidPathState_DrawingMode,
                                                        i_lineWidth,
                                                        i_transStroke,
                                                        i_transFill,
                                                        i_drawColor);

                IW_DALVINIA_FIXED lineWidth = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_lineWidth);

                IwLineStyle       lineStyle = CDtDALVINIAAccessCommon.ConvertToCPDFLLineType(i_lineTypes);

                CIwPathState pathState = new CIwPathState();
                pathState.DrawingMode = (uint)CDtDALVINIAAccessCommon.SetDrawingMode(i_lineWidth, i_transFill, i_drawColor);
                pathState.ValidStateFlag = (int)pathStateFlag;
                pathState.LineWidth = lineWidth;
                pathState.LineColor = i_lineColor;
                pathState.FillColor = i_drawColor;
                pathState.fxTransStroke = transStroke;
                pathState.fxTransFill = transFill;
                pathState.TransBlendMode = 0;
                pathState.LineStyle = lineStyle;

                // The radii are converted to fixed as plain values, not as page points, and they
                // are not limited here against the rectangle size.
                IW_DALVINIA_FIXED fx_radiusX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_radius.X);
                IW_DALVINIA_FIXED fx_radiusY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_radius.Y);
                // Create a RoundRect object by CPDFL
                CIwDALVINIAEditRoundRect createdRoundRect = m_contentsEditor.CreateRoundRect(fxLeft, fxTop, fxRight, fxBottom, fx_radiusX, fx_radiusY, pathState);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                ret = new CDtDALVINIAEditObjectAccess(createdRoundRect, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// The form object creates the group.
        /// </summary>
        /// <param name="i_pstTargetObjects">The object ID containing the form object in the content.</param>
        /// <returns>Edit Group Object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateFormGroup(int[] i_pstTargetObjects)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                // Create an new Group Form object from exist Form objects
                CIwDALVINIAEditGroup createdGroup = m_contentsEditor.CreateFormGroup(i_pstTargetObjects);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                // The index follows the same append-last rule: count after creation minus one.
                ret = new CDtDALVINIAEditObjectAccess(createdGroup, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        /// <summary>
        /// Moves an edit object.
        /// The arguments use Pixel unit.
        /// </summary>
        /// <param name="i_editObjectIDs">The target edit object ID.</param>
        /// <param name="i_xPixel">The distance to move the edit object horizontally.</param>
        /// <param name="i_yPixel">The distance to move the edit object vertically.</param>
        internal void MoveObjects(int[] i_editObjectIDs, double i_xPixel, double i_yPixel)
        {
            try
            {
                IW_DALVINIA_FIXED fxDiffX = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_xPixel);
                IW_DALVINIA_FIXED fxDiffY = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_yPixel);
                // The Y distance is negated because PDF page space grows upward while device
                // pixels grow downward. Moving 10 pixels down therefore gives a negative Y
                // distance in points. The negation is applied to the int form of the fixed value.
                m_contentsEditor.MoveObjects(i_editObjectIDs, fxDiffX, (IW_DALVINIA_FIXED)(-(int)fxDiffY));
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }
        /// <summary>
        /// Copies an edit object.
        /// </summary>
        /// <param name="i_targetObjects">Copy the target to an edit object ID.</param>
        internal void CopyObjects(int[] i_targetObjects)
        {
            try
            {
                m_contentsEditor.CopyObject(i_targetObjects);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }
        /// <summary>
        /// Copies and deletes an edit object.
        /// </summary>
        /// <param name="i_targetObjects">Cut the target to an edit object ID.</param>
        internal void CutObjects(int[] i_targetObjects)
        {
            try
            {
                m_contentsEditor.CutObject(i_targetObjects);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary>
        /// Returns the paste number of the edit object.
        /// </summary>
        /// <param name="i_dislocate">The paste position(CPDFL coordinates).</param>
        /// <param name="i_sourceDocument">Pointer to the source document.</param>
        /// <returns>The paste number of the edit object.</returns>
        internal int PasteObjects(Point i_dislocate, CIwDALVINIADocument i_sourceDocument)
        {
            // initialize a returned variable.
            int ret = 0;
            try
            {
                IW_DALVINIA_FIXED moveToX = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_dislocate.X);
                IW_DALVINIA_FIXED moveToY = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_dislocate.Y);
                CIwDALVINIAEditObject[] pattern = m_contentsEditor.PasteObject(
                                                    moveToX,
                                                    moveToY,
                                                    i_sourceDocument);
                // Only the count is returned, and the pasted objects are not wrapped. After a
                // handled library error the result stays 0.
                ret = pattern.Length;
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
            return ret;
        }

        /// <summary>
        /// Returns the pasted edit object list.
        /// </summary>
        /// <param name="i_dislocate">The paste position(CPDFL coordinates).</param>
        /// <param name="i_requestResultData">A flag to determine whether result data is needed or not.</param>
        /// <param name="i_sourceDocument">Pointer to the source document.</param>
        /// <returns>The edit object list.</returns>
        internal IList<CDtDALVINIAEditObjectAccess> PasteObjects(Point i_dislocate, bool i_requestResultData, CIwDALVINIADocument i_sourceDocument)
        {
            // initialize a returned variable.
            IList<CDtDALVINIAEditObjectAccess> ret = new List<CDtDALVINIAEditObjectAccess>();
            try
            {
                IW_DALVINIA_FIXED moveToX = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_dislocate.X);
                IW_DALVINIA_FIXED moveToY = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_dislocate.Y);
                CIwDALVINIAEditObject[] cEditObjectArray = m_contentsEditor.PasteObject(
                                                            moveToX,
                                                            moveToY,
                                                            i_sourceDocument);
                // When i_requestResultData is false the paste still happens. Only the wrapping is
                // skipped, and an empty list is returned.
                if (i_requestResultData && cEditObjectArray != null && cEditObjectArray.Length > 0)
                {
                    for (int i = 0; i < cEditObjectArray.Length; i++)
                    {
                        // The index is the position in the pasted array, not in the editor list.
                        // The first pasted object gets 0, whatever the page already holds.
                        ret.Add(new CDtDALVINIAEditObjectAccess(cEditObjectArray[i], i, this));
                    }
                }
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
            return ret;
        }

        /// <summary>
        /// Draws the texts into the contents.
        /// </summary>
        /// <param name="i_textList">The StringTextControl array.</param>
        /// <returns>Returns false if typeface does not exist.(E2521)</returns>
        internal bool DrawContentsTexts(IList<CDtDrawContentsTextInfo> i_textList)
        {
            // This starts true and is never set back to true. Once one text fails with a listed
            // font error, every later text is still passed to CreateText and processed as usual,
            // and the method returns false.
            bool isCompleteSuccess = true;

            // Initialize the TextState
            CIwTextState textState = new CIwTextState();
            textState.ValidStateFlag = (uint)IwValidTextStateFlag.ValidTextState_CHAR;  //2.2

            textState.ulNumCharStates = 1;       // 2.4
            CIwCharState charState = new CIwCharState();
            // The one CIwCharState added here is reused for every text. changeCharState rewrites
            // it in place, so the current text's font, size, colour and style reach CreateText
            // through textState.
            textState.pastCharStates.Add(charState);

            // Null means no start position yet. A left-justified text starts where the previous
            // text ended, or at its own X when no position is set. Any other text starts at its
            // own X and becomes the new start of the chain.
            int? nPostCharPosition = null;

            int nTextLength = i_textList.Count;
            for (int i = 0; i < nTextLength; i++)
            {
                CDtDrawContentsTextInfo text = i_textList[i];

                if (text.IsLeftJustify)
                {
                    if (nPostCharPosition == null)
                    {
                        nPostCharPosition = text.Point.X;
                    }
                }
                else
                {
                    nPostCharPosition = text.Point.X;
                }
                // Gets a font style
                IwFontStyle fontStyle = IwFontStyle.FontType_Unknown;

                if (text.IsBold)
                {
                    fontStyle = IwFontStyle.FontType_Bold;
                }
                else
                {
                    fontStyle = IwFontStyle.FontType_Regular;
                }

                // Change CharState information
                changeCharState(charState, text.FontName, text.FontSize, text.FontColor, fontStyle);

                // Create edit text object by CPDFL
                CIwDALVINIAEditText createdText = null;

                try
                {
                    // Both coordinates are ints cast directly to IW_DALVINIA_FIXED with no page-size
                    // conversion. text.Point must therefore already be in the units CreateText
                    // takes.
                    createdText = m_contentsEditor.CreateText(
                                                   (IW_DALVINIA_FIXED)nPostCharPosition.Value,
                                                   (IW_DALVINIA_FIXED)text.Point.Y,
                                                   text.Text,
                                                   textState,
                                                   true); // page system font embed.
                }
                catch (CIwAPIException exp)
                {
                    // Only these four codes count as a partial failure. Any other library error,
                    // including E2552, is rethrown to the caller without passing through
                    // SupportCPDFLAPIException. The code is read from _ReturnCode directly, not
                    // through GetCPDFLErrorCode.
                    if (exp._ReturnCode == (uint)IwErrorCode.DalviniaErrorFontNotFound          // E2521
                    || exp._ReturnCode == (uint)IwErrorCode.DalviniaErrorUnsupportedObject      // E1030
                    || exp._ReturnCode == (uint)IwErrorCode.DalviniaErrorContainsInvalidFont                // E2500
                    || exp._ReturnCode == (uint)IwErrorCode.DalviniaErrorContainsInvalidFont)      // E2621
                    {
                        isCompleteSuccess = false;
                    }
                    else
                    {
                        throw;
                    }
                }

                // After a handled failure createdText is null, so this guard keeps that null
                // away from setCharacterPitches and GetBBox.
                if (createdText != null)
                {
                    // Determines whether it is a vertically written font
                    bool isVerticalFont = text.FontName.StartsWith("@", StringComparison.Ordinal);

                    // Set character pitches
                    setCharacterPitches(createdText, 0, text.CharacterPitches.Count - 1, text.CharacterPitches, isVerticalFont, text.FontSize);

                    // Determines the specified position of the next text
                    if (text.IsLeftJustify)
                    {
                        CIwDQuad bbox = new CIwDQuad();
                        createdText.GetBBox(ref bbox);

                        // The larger of the two right-hand X values is used, so a slanted or
                        // rotated box still continues after its rightmost edge. Both values are
                        // truncated to int. For example, top-right 120.7 and bottom-right 118.2
                        // give 120.
                        if ((int)bbox.TopRightX > (int)bbox.BottomRightX)
                        {
                            nPostCharPosition = (int)bbox.TopRightX;
                        }
                        else
                        {
                            nPostCharPosition = (int)bbox.BottomRightX;
                        }
                    }
                }
            }

            return isCompleteSuccess;
        }

        /// <summary>
        /// Sets the flag whether to update by a SaveAs function by manual.
        /// </summary>
        /// <param name="i_updatePageContentsByManual">A flag whether to update by a SaveAs function by manual.</param>
        internal void SetManualUpdate(bool i_updatePageContentsByManual)
        {
            try
            {
                m_contentsEditor.SetManualUpdate(i_updatePageContentsByManual);
            }
            catch (CIwAPIException exp)
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary>
        /// It is updated by storage function.
        /// </summary>
        internal void UpdatePageContents()
        {
            try
            {
                m_contentsEditor.UpdatePageContents();
            }
            catch (CIwAPIException exp)
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary> 
        /// creates a batesNumber object.
        /// </summary> 
        /// <param name="i_targetObjects">Objects index.</param>
        /// <param name="i_state">Bates Number State.</param>
        /// <returns>batesNumber Object.</returns>
        internal CDtDALVINIAEditObjectAccess CreateBatesNumber(int[] i_targetObjects, CIwBatesNumberState i_state)
        {
            // initialize a returned variable.
            CDtDALVINIAEditObjectAccess ret = null;

            try
            {
                CIwDALVINIAEditBatesNumber createdBatesNumber = m_contentsEditor.CreateBatesNumber(i_targetObjects, i_state);

                // Get added object count
                int nEditObjectNum = this.GetEditObjectNumber();
                // The index follows the same append-last rule: count after creation minus one.
                ret = new CDtDALVINIAEditObjectAccess(createdBatesNumber, nEditObjectNum - 1, this);
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }

            return ret;
        }

        #region private methods
        /// <summary>
        /// This overwrites the shared CIwCharState in place. A null state or font name is logged
        /// and then thrown as ArgumentNullException.
        /// </summary>
        private static void changeCharState(CIwCharState io_state, string i_font, double i_size, int i_color, IwFontStyle i_style)
        {
            // Parameter check
            if (io_state == null)
            {
                ArgumentNullException ex = new ArgumentNullException("io_state");
                CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                throw ex;
            }
            if (i_font == null)
            {
                ArgumentNullException ex = new ArgumentNullException("i_font");
                CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                throw ex;
            }

            // All four members are flagged valid, so each CreateText uses this text's font, style,
            // size and colour rather than values from the previous text.
            io_state.ValidStateFlag = (uint)(IwValidCharStateFlag.ValidCharState_FontName
                                           | IwValidCharStateFlag.ValidCharState_FontStyle
                                           | IwValidCharStateFlag.ValidCharState_FontSize
                                           | IwValidCharStateFlag.ValidCharState_Color);
            io_state.lStartIndex = 0;
            io_state.lEndIndex = -1;

            io_state.FontName = i_font;
            io_state.fxFontSize = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_size);
            io_state.ulColor = (uint)i_color;
            io_state.FontStyle = i_style;
        }

        /// <summary>
        /// This adjusts character spacing so that each character i from i_startIndex to i_endIndex
        /// advances by i_pitches[i]. The pitches are in fixed units.
        /// </summary>
        private static void setCharacterPitches(CIwDALVINIAEditText i_text, int i_startIndex, int i_endIndex, IList<int> i_pitches, bool i_isVerticalFont, double i_fontSize)
        {
            try
            {
                // Parameter check
                if (i_text == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_text");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }
                if (i_pitches == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_pitches");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // When the pitch list is empty the range check is skipped. The caller then passes
                // an end index of -1, and both loops below run zero times.
                if (i_pitches.Count != 0)
                {
                    if (i_startIndex < 0
                    || i_startIndex > i_endIndex
                    || i_endIndex >= i_pitches.Count)
                    {
                        ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("i_pitches");
                        CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                        throw ex;
                    }
                }
                // The spacing below divides by the font size. A zero size would give an infinite
                // or NaN spacing rather than an exception, so it is rejected here.
                if (i_fontSize == 0)
                {
                    ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("i_fontSize");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                bool needSetting = false;

                //Creates character pitch adjustment data
                List<double> charDiffPitch = new List<double>();
                if (i_pitches.Count != 0)
                {
                    IW_DALVINIA_FIXED[] charAdvWidths = i_text.GetCharAdvanceWidth();
                    double leftCharDiff = 0;
                    for (int i = i_startIndex; i <= i_endIndex; i++)
                    {
                        //Calculates character pitch shortage by subtracting the character width in CPDFL from the character width including the specified character pitch
                        double diffValue = CIwTypeConverter.FixedToDouble(i_pitches[i] - (int)charAdvWidths[i]);
                        leftCharDiff += diffValue;
                        //Performs adjustment only when one or more characters have their pitch specified since this will otherwise be unnecessary
                        if (!needSetting && Math.Abs(leftCharDiff) > 0)
                        {
                            needSetting = true;
                        }
                        charDiffPitch.Add(diffValue);
                    }
                }

                //Performs character adjustment only when necessary
                if (needSetting)
                {
                    //Text State settings
                    CIwCharState currentCharState = null;
                    Collection<CIwCharState> charStates = new Collection<CIwCharState>();
                    for (int i = i_startIndex; i <= i_endIndex; i++)
                    {
                        // Spacing is the pitch shortage divided by the font size, then converted
                        // to fixed. For example, a shortage of 2.0 at font size 10 gives a spacing
                        // of 0.2. The zero-size check above keeps this division finite.
                        int shortage = CIwTypeConverter.DoubleToFixed(charDiffPitch[i - i_startIndex] / i_fontSize);
                        // Character pitch adjustment only if there is a character pitch shortage or character pitch excess
                        if (shortage != 0)
                        {
                            //Determines whether a new CharState needs to be created individually instead of being combined since concatenating CharStates makes it difficult to display in a desired font.
                            if (currentCharState != null)
                            {
                                // Consecutive characters with the same nonzero spacing share one
                                // CharState that covers an index range, and a different spacing
                                // closes the run. For shortages s, s, 0, t the result is two
                                // states: indexes 0–1 at s and index 3 at t.
                                if (currentCharState.fxSpacing != (IW_DALVINIA_FIXED)shortage)
                                {
                                    currentCharState = null;
                                }
                            }

                            //Creates CharState and sets it since no changeable CharState exists
                            if (currentCharState == null)
                            {
                                currentCharState = new CIwCharState();
                                //Registers CharState
                                charStates.Add(currentCharState);

                                //Sets CharState
                                currentCharState.ValidStateFlag = (uint)IwValidCharStateFlag.ValidCharState_Spacing;
                                // Indexes are character positions in the whole text, not offsets
                                // from i_startIndex. Only charDiffPitch is indexed from zero,
                                // which is why it is read with i - i_startIndex.
                                currentCharState.lStartIndex = i;
                                currentCharState.lEndIndex = i;
                                currentCharState.fxSpacing = (IW_DALVINIA_FIXED)shortage;
                            }
                            //Adds character pitch to CharState adding to currently changing CharState since it is a series of the same CharState
                            else
                            {
                                currentCharState.lEndIndex = i;
                            }
                        }
                        else
                        {
                            // A zero shortage ends the current run. A later character with the
                            // same spacing then starts a new CharState instead of stretching one
                            // over the unadjusted character.
                            currentCharState = null;
                        }
                    }

                    // This can be empty even when needSetting is true: every raw difference may be
                    // nonzero yet round to zero once divided by the font size and converted to
                    // fixed. SetTextState is then not called.
                    if (charStates.Count > 0)
                    {
                        //Performs character adjustment
                        CIwTextState textState = new CIwTextState();
                        textState.ValidStateFlag = (uint)IwValidTextStateFlag.ValidTextState_CHAR;
                        textState.pastCharStates = charStates;
                        textState.ulNumCharStates = (uint)charStates.Count;
                        i_text.SetTextState(textState);
                    }
                }
            }
            catch (CIwAPIException exp)
            {
                SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;              // Forward to upper class
            }
        }

        /// <summary>
        /// Convert LineTypes to CPDFL IwLineStyle.
        /// </summary>
        /// <param name="i_type">The LineTypes that use now.</param>
        /// <returns>IwLineStyle of CPDFL.</returns>
        private static IwLineStyle convertLineTypesToIwLineStyle(LineTypes i_type)
        {
            // Any value other than the four listed below maps to solid.
            IwLineStyle ret = IwLineStyle.LineStyle_Solid;
            if (i_type == LineTypes.Dash)
            {
                ret = IwLineStyle.LineStyle_LDash;
            }
            else if (i_type == LineTypes.Dot)
            {
                ret = IwLineStyle.LineStyle_Dotted;
            }
            else if (i_type == LineTypes.DashDot)
            {
                ret = IwLineStyle.LineStyle_1P_Chain;
            }
            else if (i_type == LineTypes.DashDotDot)
            {
                ret = IwLineStyle.LineStyle_2P_Chain;
            }
            return ret;
        }
        #endregion
    }
}
