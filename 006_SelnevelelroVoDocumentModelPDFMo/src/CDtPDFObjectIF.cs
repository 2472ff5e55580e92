/*
 * Exposes object editing for pages of a PDF held by a CDtAccessPDF: listing objects and their
 * bounds, deleting, moving, aligning, reordering, grouping, editing text and fonts, creating text,
 * and cut, copy and paste. Most page-changing methods validate the page index, turn on manual
 * update, wrap the library call in BeginEditObject and EndEditObject, then refresh the page. On
 * failure they cancel the edit, end manual update without a refresh, and rethrow CIwException as
 * CDtPdfModelException. Grouped content is edited by ungrouping without undo, working on the child
 * indices and regrouping. The font-edit fields are shared by the recursive font helpers, and
 * pasteCount carries the cascade offset from one paste to the next.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
#endregion //Namespaces

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Interface class
    /// </summary>
    public class CDtPdfObjectIF : IDisposable
    {
        #region "Consts"
        /// <summary>
        /// Name of the log class
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfObjectIF";

        /// <summary>
        /// Gets the paste X offset.
        /// </summary>
        /// <value>The paste X offset.</value>
        private const double PASTE_X_OFFSET = 15d;

        /// <summary>
        /// Gets the paste Y offset.
        /// </summary>
        /// <value>The paste Y offset.</value>
        private const double PASTE_Y_OFFSET = 15d;

        /// <summary>
        /// Margin of error Epsilon
        /// </summary>
        private const double MARGIN_OF_ERROR = 0.01;

        /// <summary>
        /// Invalid value constant
        /// </summary>
        private const int INVALID_VALUE = -1;

        /// <summary>
        /// The max size for the font
        /// </summary>
        private const int MAX_FONTSIZE = 72;

        /// <summary>
        /// The min size for the font
        /// </summary>
        private const int MIN_FONTSIZE = 3;
        #endregion "Consts"

        #region "Members"

        /// <summary>
        /// Private member for preserver the setting font exception
        /// </summary>
        private Exception setTextFontException;

        //<summary>
        // Member of Pdf Access class
        // </summary>
        private CDtAccessPDF m_originalPdf;

        /// <summary>
        /// Member to hold disposed value
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Hold the paste count
        /// </summary>
        private int pasteCount;
        #endregion //Members

        #region "PDF Edit Font Changes"
        /// <summary>
        /// Private member variable that indicates whether the currently selected
        /// operation is Font bold or not.
        /// </summary>
        private bool isFontBoldClicked = false;

        /// <summary>
        /// Private member variable that indicates whether any processed text
        /// setting was successful or not.
        /// </summary>
        private bool hasSuccessfulEditFontSetting = false;

        /// <summary>
        /// Private member variable that holds the CPDFL exception.
        /// </summary>
        private CDtPdfModelException cpdflException;

        /// <summary>
        /// Private member variable that holds any general exceptions.
        /// </summary>
        private Exception generalException;

        /// <summary>
        /// Private member variable that indicates whether or not a change is going
        /// to be performed by the text editing operations.
        /// </summary>
        private bool isValidFontChange = false;
        #endregion

        #region "Constructor And Destructor"

        /// <summary>
        /// Initializes a new instance of the CDTPDFObjectIF class.
        /// </summary>
        /// <param name="i_orignalPdf">The current pdf instance.</param>
        internal CDtPdfObjectIF(CDtAccessPDF i_orignalPdf)
        {
            // The access object is checked once here. Every other method dereferences
            // m_originalPdf without its own null check, so this constructor is the only guard. The
            // ArgumentNullException is logged and then rethrown unchanged.
            try
            {
                if (null == i_orignalPdf)
                {
                    throw new ArgumentNullException("i_orignalPdf");
                }

                m_originalPdf = i_orignalPdf;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Dispose the class members
        /// </summary>
        ~CDtPdfObjectIF()
        {
            // When the object is finalized rather than disposed, Dispose(false) only sets the
            // disposed flag. The access-object reference is cleared only by an explicit Dispose
            // call.
            Dispose(false);
        }
        #endregion //Constructor And Destructor

        /// <summary>
        /// Start the manual PDF update.
        /// </summary>
        /// <param name="pageIdx">The page index.</param>
        private void StartManualPDFUpdate(int pageIdx)
        {
            // Puts the page into manual update before any change. EndManualPDFUpdate is its
            // partner, and every page-changing method in this class calls it on both the success
            // path and the failure path.
            m_originalPdf.SetManualUpdate(pageIdx, true);
        }

        /// <summary>
        ///  Ends the manual PDF update.
        /// </summary>
        /// <param name="pageIdx">The page index.</param>
        /// <param name="isOperationSuccessful">if set to <c>true</c> [is operation successful].</param>
        private void EndManualPDFUpdate(int pageIdx, bool isOperationSuccessful)
        {
            // On failure the page contents are not refreshed through UpdatePageContents. Manual
            // update is still switched off, so a failed operation does not leave the page in
            // manual mode.
            if (isOperationSuccessful)
            {
                m_originalPdf.UpdatePageContents(pageIdx);
            }
            m_originalPdf.SetManualUpdate(pageIdx, false);
        }

        /// <summary>
        ///  Converts the object info into an elroVo based object info with the correct int values.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>
        /// An info object containing a PDF Object type along with its Rect boundaries.
        /// </returns>
        private static IList<Tuple<PdfElementType, Rect>> WrapResult(IList<Tuple<EditObjectType, Rect>> result)
        {
            // Maps the library's object types onto PdfElementType and keeps each Rect as it is.
            // Because items are added in input order, the i-th output describes the i-th input
            // object.
            IList<Tuple<PdfElementType, Rect>> objectList = null;
            try
            {
                objectList = new List<Tuple<PdfElementType, Rect>>();

                // Null input yields null rather than an empty list. GetObjectInfos and
                // GetEditGroupObjectInfos call this only after their index lookup returned a
                // non-null list.
                if (null == result)
                {
                    return null;
                }

                for (int index = 0; index < result.Count; index++)
                {
                    // Only Text, Group and BatesNumber have their own mapping; every other library
                    // type is reported as PdfElementType.Object.
                    PdfElementType type = PdfElementType.Object;
                    switch (result[index].Item1)
                    {
                        case EditObjectType.Text:
                            type = PdfElementType.Text;
                            break;
                        case EditObjectType.Group:
                            type = PdfElementType.Group;
                            break;
                        case EditObjectType.BatesNumber:
                            type = PdfElementType.Bates;
                            break;
                        default:
                            break;
                    }

                    Rect rect = result[index].Item2;
                    objectList.Add(new Tuple<PdfElementType, Rect>(type, rect));
                }

                return objectList;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Changes the objects Z order to their new index based on the order type
        /// </summary>
        /// <param name="i_index">The object to be moved index.</param>
        /// <param name="pageObjCount">The page object count.</param>
        /// <param name="orderType">Type of the order.</param>
        /// <returns>Returns the array of changed objects new index</returns>
        private static int[] ChangeZOrderNewObjectIndex(int[] i_index, int pageObjCount, OrderType orderType)
        {
            int[] outValue = null;
            try
            {
                // Predicts the indices the moved objects hold after a z-order change, working from
                // the page object count taken before the edit. An empty array and a count of zero
                // or less are both rejected with ArgumentNullException.
                if (null == i_index || i_index.Length.Equals(0))
                {
                    throw new ArgumentNullException("i_index");
                }

                if (pageObjCount <= 0)
                {
                    throw new ArgumentNullException("pageObjCount");
                }

                outValue = new int[i_index.Length];

                // Sorts the array in place. ChangeZOrder passes a copy for this reason, and the
                // returned indices follow the sorted order, not the caller's order.
                Array.Sort(i_index);
                int i = 0;
                int index = 0;
                // MostBack assigns the highest indices, counting down. With 10 objects on the page
                // and three selected, the result is 9, 8, 7 whatever indices were selected.
                if (orderType == OrderType.MostBack)
                {
                    for (i = 0; i < i_index.Length; i++)
                    {
                        outValue[i] = (pageObjCount - 1) - i;
                    }
                }
                else if(orderType == OrderType.MostFront)
                { 
                    // MostFront assigns the lowest indices, counting up. Three selected objects
                    // get 0, 1 and 2.
                    for (i = 0; i < i_index.Length; i++)
                    {
                        outValue[i] = i;
                    }
                }
                else if (orderType == OrderType.Front)
                {
                    // Front walks the sorted indices from the highest down. The highest one, and
                    // any index not already packed against the top end, moves up by one unless it
                    // is already at pageObjCount - 1. With 10 objects and [3, 8, 9]: 9 stays at
                    // the top, 8 stays because it sits directly below it, and 3 becomes 4, giving
                    // [4, 8, 9].
                    i = i_index.Length - 1;
                    index = 0;
                    while (i >= 0)
                    {
                        if (i == i_index.Length - 1 || i_index[i] != (pageObjCount - 1) - index)
                        {
                            if (i_index[i] != pageObjCount - 1)
                            {
                                outValue[i] = i_index[i] + 1;
                            }
                            else
                            {
                                outValue[i] = i_index[i];
                            }
                        }
                        else
                        {
                            outValue[i] = i_index[i];
                        }

                        i--;
                        index++;
                    }
                }
                else if (orderType == OrderType.Back)
                {
                    // Back moves each index down by one, except an index equal to its own position
                    // in the sorted array (other than position 0), which is already packed at the
                    // bottom. Index 0 keeps the array's default of 0. With [0, 1, 5] the result is
                    // [0, 1, 4].
                    for (i = 0; i < i_index.Length; i++)
                    {
                        if (i_index[i] == i && i != 0)
                        {
                            outValue[i] = i_index[i];
                        }
                        else if (i_index[i] != 0)
                        {
                            outValue[i] = i_index[i] - 1;
                        }
                    }
                }
                
                return outValue;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        #region "Public Methods"

        /// <summary>
        /// Dispose the CDtPdfObjectIF class.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization after Dispose(true) stops the finalizer from running
            // Dispose(false) a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dump the managed / unmanaged memories
        /// </summary>
        /// <param name="bDispose">If parameter is true, dump both managed/ unmanaged memories else dump unmanaged memory.</param>
        protected virtual void Dispose(bool bDispose)
        {
            // The disposed flag makes repeated calls harmless: the release step runs once,
            // whichever path reaches it first.
            if (false == m_disposed)
            {
                if (bDispose)
                {
                    //Only dispose by the class which is holding these references
                    m_originalPdf = null;
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// Delete the objects. If one or more objects in the set is a group, the
        /// full object hierarchy is deleted.
        /// </summary>
        /// <param name="pageIdx">Page that contains the objects to be deleted.</param>
        /// <param name="selectedObjects">Indices of the objects to be deleted.</param>
        public void DeleteObjects(int pageIdx, int[] selectedObjects)
        {
            try
            {
                // Follows the usual edit sequence: validate, enter manual update, open an edit
                // session, delete, close the session, then refresh the page. Only negative page
                // indices are rejected here; an upper bound is left to the library.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, selectedObjects);

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                // A null array and an empty array are both rejected with ArgumentNullException, so
                // the library is never asked to delete nothing.
                if (null == selectedObjects || 0 == selectedObjects.Length)
                {
                    throw new ArgumentNullException("selectedObjects");
                }

                StartManualPDFUpdate(pageIdx);
                m_originalPdf.BeginEditObject();
                m_originalPdf.DeleteObjects(pageIdx, selectedObjects);

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(pageIdx, true);
            }
            catch (CIwException ciwEx)
            {
                // A library failure cancels the open edit session and ends manual update without a
                // refresh. It then surfaces as CDtPdfModelException, so callers handle a single
                // exception type for library errors.
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIdx, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                // Other exceptions get the same cancellation and manual-update reset, but are
                // rethrown with their original type.
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIdx, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                // The end log records null because this method returns nothing.
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Gets the all top level objects in the page orderd by the Z-Order
        /// </summary>
        /// <param name="pageIdx">The page index.</param>
        /// <returns>
        /// Array of object types and boundaries.
        /// </returns>
        public Tuple<PdfElementType, Rect>[] GetObjectInfos(int pageIdx)
        {
            // Collects the page's top-level objects in two steps. First the library returns the
            // object indexes, then it returns the type and bounds for those indexes, which
            // WrapResult converts.
            IList<Tuple<PdfElementType, Rect>> outValue = null;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx);

                // Starting from an empty list means a null index lookup produces an empty array
                // rather than null.
                outValue = new List<Tuple<PdfElementType, Rect>>();

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                var objectIndexes = m_originalPdf.GetObjectInfos(pageIdx);

                if (null != objectIndexes)
                {
                    // GetObjectInfos is called a second time with the indexes from the first call,
                    // so the returned bounds belong to exactly the objects just listed.
                    outValue = WrapResult(m_originalPdf.GetObjectInfos(pageIdx, objectIndexes));
                }

                return outValue.ToArray();
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the object infos.
        /// </summary>
        /// <param name="pageIdx">The page index.</param>
        /// <param name="groupObjectID">The group object ID.</param>
        /// <returns>Contains the tuple of EditObjectType and Rect</returns>
        public Tuple<PdfElementType, Rect>[] GetEditGroupObjectInfos(int pageIdx, int groupObjectID)
        {
            // Does the same two-step lookup as GetObjectInfos, but for the members of one group
            // object. A null member list again yields an empty array.
            IList<Tuple<PdfElementType, Rect>> outValue = null;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, groupObjectID);

                outValue = new List<Tuple<PdfElementType, Rect>>();
                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                // Group object IDs follow the same rule as page indices: -1 and below are
                // rejected, and anything higher is passed on.
                if (groupObjectID <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("groupObjectID");
                }

                IList<int> objindexes = m_originalPdf.GetEditGroupObjectInfos(pageIdx, groupObjectID);
                if (null != objindexes)
                {
                    outValue = WrapResult(m_originalPdf.GetEditGroupObjectInfos(pageIdx, groupObjectID, objindexes));
                }

                return outValue.ToArray();
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the Bates edit object infos.
        /// </summary>
        /// <param name="i_pageIdx">The page index.</param>
        /// <param name="i_groupObjectID">The group object ID.</param>
        /// <returns>Contains the tuple of EditObjectType and Rect</returns>
        public Tuple<PdfElementType, Rect>[] GetBatesEditObjectInfos(int i_pageIdx, int i_groupObjectID)
        {
            // Unlike the other two listing methods, this one passes the library's Bates info
            // straight to WrapResult without a separate index lookup.
            IList<Tuple<PdfElementType, Rect>> outValue = null;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIdx, i_groupObjectID);

                if (i_pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIdx");
                }

                if (i_groupObjectID <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_groupObjectID");
                }

                // The empty list made here is replaced at once by the result of WrapResult on the
                // next line.
                outValue = new List<Tuple<PdfElementType, Rect>>();
                outValue = WrapResult(m_originalPdf.GetEditBatesObjectInfos(i_pageIdx, i_groupObjectID));

                return outValue.ToArray();
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the text string that is associated with particular text object.
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the object, whose text string is requested</param>
        /// <returns>Contains the text string corresponding to the indexed text object</returns>
        public string GetEditTextString(int pageIdx, int textIdx)
        {
            // outValue is set to an empty string before validation, so the end log shows an empty
            // string when an argument check fails.
            string outValue = null;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);

                outValue = string.Empty;

                if(pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                // The text is read straight from the library, with no trimming or conversion.
                outValue = m_originalPdf.GetEditTextString(pageIdx, textIdx);
                return outValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the font name of the associated text object.
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose font name is requested</param>
        /// <returns>Contains the font name of the indexed text object</returns>
        public string GetEditTextFontName(int pageIdx, int textIdx)
        {
            string outValue = null;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);

                // Like GetEditTextString, this presets an empty string so the end log has a value
                // when validation throws.
                outValue = string.Empty;

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                outValue = m_originalPdf.GetEditTextFontName(pageIdx, textIdx);
                return outValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the font size of the associated text object.
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose font size is requested</param>
        /// <returns>Contains the font size of the indexed text object</returns>
        public double GetEditTextFontSize(int pageIdx, int textIdx)
        {
            double outValue = 0;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);

                // Presetting MIN_FONTSIZE means the end log reports 3 if validation fails. The
                // value returned on success comes from the library and is not clamped to the 3 to
                // 72 range.
                outValue = MIN_FONTSIZE;

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                outValue = m_originalPdf.GetEditTextFontSize(pageIdx, textIdx);
                return outValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the font style of the associated text object. The font style details can be either Regular, Bold or Italic
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose font style is requested</param>
        /// <returns>Contains the font style of the indexed text object</returns>
        public PdfFontStyle GetEditTextFontStyle(int pageIdx, int textIdx)
        {
            int outValue = 0;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);

                outValue = 0;
                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                // The library style is converted to int and then to PdfFontStyle, so the mapping
                // is purely by numeric value. EditFonts relies on the same numeric match when it
                // casts the result to DtPdfFontStyle.
                outValue = (int)m_originalPdf.GetEditTextFontStyle(pageIdx, textIdx);
                return (PdfFontStyle)outValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the rotation angle for the associated text object
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose rotation angle is requested</param>
        /// <returns>Returns the value of rotation angle of the indexed text object</returns>
        public double GetEditTextRotate(int pageIdx, int textIdx)
        {
            double outValue = 0;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);
                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                // The angle comes from the general object-rotation call, so it does not depend on
                // the object being text.
                outValue = m_originalPdf.GetEditObjectRotate(pageIdx, textIdx);
                return outValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Gets the font color of the associated text object.
        /// </summary>
        /// <param name="pageIdx">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose font size is requested</param>
        /// <returns>Contains the font color of the indexed text object</returns>
        public PdfColor GetEditTextFontColor(int pageIdx, int textIdx)
        {
            // The nullable outValue stays null until a color is read, so the end log records null
            // when validation or the library call fails.
            PdfColor? outValue = null;
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, textIdx);

                PdfColor retValue = new PdfColor();
                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                uint textColor = m_originalPdf.GetEditTextFontColor(pageIdx, textIdx);
                // The library packs red in the lowest byte, green in the next byte and blue in the
                // third. For example, 65280 unpacks to red 0, green 255, blue 0.
                // ApplyEditTextModifications and SetEditTextFontColor pack colors with the same
                // layout.
                retValue = new PdfColor((byte)textColor, (byte)(textColor >> 8), (byte)(textColor >> 16));
                outValue = retValue;

                return retValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        /// <summary>
        /// Align given set of objects to target
        /// </summary>
        /// <param name="pageIdx">Page to be edited</param>
        /// <param name="objectIdxs">Set of objects that need to be aligned</param>
        /// <param name="objAlignType">Align type</param>
        public void AlignObjects(int pageIdx, IList<int> objectIdxs, ObjectAlignmentType objAlignType)
        {
            try
            {
                // Computes one displacement per object from the group's shared bounds, then
                // applies all of them in one edit. A null list is rejected, but an empty list
                // reaches the helpers, which throw when they read the first item.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIdx, objectIdxs, objAlignType);

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                StartManualPDFUpdate(pageIdx);
                // The helpers pair objectInfos[i] with objectIdxs[i], so this lookup must return
                // the bounds in the same order as the indices passed in.
                var objectInfos = m_originalPdf.GetObjectInfos(pageIdx, objectIdxs);

                IList<Tuple<int, double, double>> objMoveDetails = new List<Tuple<int, double, double>>();
                // Five alignment types are tested explicitly. Any other value, including
                // LeftRightCenter itself, falls through to horizontal centering.
                if (objAlignType == ObjectAlignmentType.Top)
                {
                    objMoveDetails = GetTopAlignmentDetails(objectInfos, objectIdxs);
                }
                else if (objAlignType == ObjectAlignmentType.Bottom)
                {
                    objMoveDetails = GetBottomAlignmentDetails(objectInfos, objectIdxs);
                }
                else if (objAlignType == ObjectAlignmentType.Left)
                {
                    objMoveDetails = GetLeftAlignmentDetails(objectInfos, objectIdxs);
                }
                else if (objAlignType == ObjectAlignmentType.Right)
                {
                    objMoveDetails = GetRightAlignmentDetails(objectInfos, objectIdxs);
                }
                else if (objAlignType == ObjectAlignmentType.TopBottomCenter)
                {
                    objMoveDetails = GetTopBottomCenterAlignmentDetails(objectInfos, objectIdxs);
                }
                else
                {
                    objMoveDetails = GetLeftRightCenterAlignmentDetails(objectInfos, objectIdxs);
                }

                // The cast succeeds because every alignment helper builds a List; a helper
                // returning another IList type would make param null here.
                var param = (objMoveDetails as List<Tuple<int, double, double>>);

                // The public MoveObjects opens and closes its own edit session inside this one. On
                // failure it cancels its session and rethrows, and this method's catch then
                // cancels as well.
                m_originalPdf.BeginEditObject();
                this.MoveObjects(pageIdx, param.ToArray());
                m_originalPdf.EndEditObject();

                EndManualPDFUpdate(pageIdx, true);
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIdx, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIdx, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Gets the top alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Top Position</returns>
        private static IList<Tuple<int, double, double>> GetTopAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            // Aligns the objects to the smallest Top in the set, moving only vertically.
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double topPosOfObjects = 0;
                // Starting from the first item's Top means an empty list throws
                // ArgumentOutOfRangeException here.
                topPosOfObjects = objectInfos[0].Item2.Top;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (topPosOfObjects > objectInfos[index].Item2.Top)
                    {
                        topPosOfObjects = objectInfos[index].Item2.Top;
                    }
                }

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    double deltaX = 0;
                    // The vertical delta has the opposite sign to the change in Top. With tops 10,
                    // 40 and 25, the minimum is 10 and the deltas are 0, 30 and 15.
                    double deltaY = objectInfos[index].Item2.Top - topPosOfObjects;
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the bottom alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Bottom Position</returns>
        private static IList<Tuple<int, double, double>> GetBottomAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double bottomPosOfObjects = 0;
                // Aligns to the largest Bottom in the set, moving only vertically.
                bottomPosOfObjects = objectInfos[0].Item2.Bottom;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (bottomPosOfObjects < objectInfos[index].Item2.Bottom)
                    {
                        bottomPosOfObjects = objectInfos[index].Item2.Bottom;
                    }
                }

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    double deltaX = 0;
                    // With bottoms 50 and 80, the maximum is 80 and the deltas are -30 and 0.
                    // Objects move by the gap to the lowest edge, with the opposite sign to the
                    // change in Bottom.
                    double deltaY = -(bottomPosOfObjects - objectInfos[index].Item2.Bottom);
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the left alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Left Position</returns>
        private static IList<Tuple<int, double, double>> GetLeftAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double leftPosOfObjects = 0;
                // Aligns to the smallest Left in the set, moving only horizontally.
                leftPosOfObjects = objectInfos[0].Item2.Left;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (leftPosOfObjects > objectInfos[index].Item2.Left)
                    {
                        leftPosOfObjects = objectInfos[index].Item2.Left;
                    }
                }

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    // The horizontal delta has the same sign as the change in Left. With lefts 5
                    // and 20, the deltas are 0 and -15.
                    double deltaX = -(objectInfos[index].Item2.Left - leftPosOfObjects);
                    double deltaY = 0;
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the right alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Right Position</returns>
        private static IList<Tuple<int, double, double>> GetRightAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double rightPosOfObjects = 0;
                // Aligns to the largest Right in the set, moving only horizontally.
                rightPosOfObjects = objectInfos[0].Item2.Right;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (rightPosOfObjects < objectInfos[index].Item2.Right)
                    {
                        rightPosOfObjects = objectInfos[index].Item2.Right;
                    }
                }

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    // With rights 100 and 70, the deltas are 0 and 30.
                    double deltaX = rightPosOfObjects - objectInfos[index].Item2.Right;
                    double deltaY = 0;
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the top bottom center alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Top Bottom Center Position</returns>
        private static IList<Tuple<int, double, double>> GetTopBottomCenterAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double topPosOfObjects = 0;
                double bottomPosOfObjects = 0;
                topPosOfObjects = objectInfos[0].Item2.Top;
                bottomPosOfObjects = objectInfos[0].Item2.Bottom;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (topPosOfObjects > objectInfos[index].Item2.Top)
                    {
                        topPosOfObjects = objectInfos[index].Item2.Top;
                    }

                    if (bottomPosOfObjects < objectInfos[index].Item2.Bottom)
                    {
                        bottomPosOfObjects = objectInfos[index].Item2.Bottom;
                    }
                }

                // The middle is halfway between the topmost Top and the lowest Bottom across all
                // objects. For a span from 10 to 90 it is 50.
                double middle = topPosOfObjects + ((bottomPosOfObjects - topPosOfObjects) / 2);

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    double deltaX = 0;
                    // Each object's own center is moved onto that middle, with the opposite sign
                    // to the change in Top. An object spanning 20 to 40 has its center at 30,
                    // needs to reach 50, and gets a deltaY of -((50 - 20) - 10) = -20.
                    double deltaY = -((middle - objectInfos[index].Item2.Top) -
                        ((objectInfos[index].Item2.Bottom - objectInfos[index].Item2.Top) / 2));
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the left right center alignment details.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <param name="objectIdxs">The object indices.</param>
        /// <returns>Returns the object details for aligning in Left Right Center Position</returns>
        private static IList<Tuple<int, double, double>> GetLeftRightCenterAlignmentDetails(IList<Tuple<EditObjectType, Rect>> objectInfos, IList<int> objectIdxs)
        {
            IList<Tuple<int, double, double>> objectDetails = null;
            try
            {
                if (null == objectInfos)
                {
                    throw new ArgumentNullException("objectInfos");
                }

                if (null == objectIdxs)
                {
                    throw new ArgumentNullException("objectIdxs");
                }

                int index = 0;
                double leftPosOfObjects = 0;
                double rightPosOfObjects = 0;
                leftPosOfObjects = objectInfos[0].Item2.Left;
                rightPosOfObjects = objectInfos[0].Item2.Right;

                for (index = 1; index < objectInfos.Count; index++)
                {
                    if (leftPosOfObjects > objectInfos[index].Item2.Left)
                    {
                        leftPosOfObjects = objectInfos[index].Item2.Left;
                    }

                    if (rightPosOfObjects < objectInfos[index].Item2.Right)
                    {
                        rightPosOfObjects = objectInfos[index].Item2.Right;
                    }
                }

                // The middle is halfway between the leftmost Left and the rightmost Right. For a
                // span from 0 to 100 it is 50.
                double middle = leftPosOfObjects + ((rightPosOfObjects - leftPosOfObjects) / 2);

                objectDetails = new List<Tuple<int, double, double>>();
                for (index = 0; index < objectInfos.Count; index++)
                {
                    // An object spanning 10 to 30 has its center at 20 and gets 50 - 10 - 10 = 30,
                    // which moves its center onto 50.
                    double deltaX = middle - objectInfos[index].Item2.Left - 
                        ((objectInfos[index].Item2.Right - objectInfos[index].Item2.Left) / 2);
                    double deltaY = 0;
                    objectDetails.Add(new Tuple<int, double, double>(objectIdxs[index], deltaX, deltaY));
                }

                return objectDetails;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Change the Z Order of the object
        /// </summary>
        /// <param name="pageIndex">Page to be edited</param>
        /// <param name="i_index">Index of the object to be re-ordered</param>
        /// <param name="orderType">Specifies the order type and allowed values are
        /// SendToBack, BringFoward, SendBackground and BringToFront.</param>
        public int[] ChangeZOrder(int pageIndex, int[] i_index, OrderType orderType)
        {
            int[] i_retValue = null;
            try
            {
                // Builds a filtered, adjusted index list for the library call, then predicts the
                // moved objects' new indices with ChangeZOrderNewObjectIndex. The return value is
                // predicted, not read back from the page.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIndex, i_index, orderType);

                if (pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }

                if (null == i_index || 0 == i_index.Length)
                {
                    throw new ArgumentNullException("i_index");
                }

                StartManualPDFUpdate(pageIndex);

                List<int> IndexList = new List<int>();

                int[] newIndex = new int[i_index.Length];
                // The object count is read before any change. It is used both for filtering the
                // Front case and for the prediction after the edit.
                int pageObjCount = m_originalPdf.GetObjectInfos(pageIndex).Count;
                // The unsorted copy is made before the caller's array is sorted in place on the
                // next line. As a result, the caller's array is left sorted after this call.
                Array.Copy(i_index, 0, newIndex, 0, i_index.Length);

                Array.Sort(i_index);

                if(orderType == OrderType.MostBack)
                {
                    // Each index is reduced by how many selected indices come before it. [2, 5, 7]
                    // becomes 2, 4, 5.
                    for(int index = 0; index < i_index.Length; index++)
                    {
                        IndexList.Add(i_index[index] - index);
                    }
                }
                else if(orderType == OrderType.Front)
                {
                    // Works from the highest index down. The highest is always sent, and lower
                    // ones are sent unless they are already packed just below it at the top. With
                    // 10 objects and [3, 8, 9], the list sent is [9, 3].
                    int startIndex = i_index.Length - 1;
                    int index = 0;
                    while(startIndex >= 0)
                    {
                        if (startIndex == i_index.Length - 1 || i_index[startIndex] != (pageObjCount - 1) - index)
                        {
                            IndexList.Add(i_index[startIndex]);
                        }

                        startIndex--;
                        index++;
                    }
                }
                else if (orderType == OrderType.MostFront)
                {
                    // Walks from the highest index down, adding to each the number of selected
                    // indices above it. [2, 5, 7] becomes 7, 6, 4.
                    for (int index = i_index.Length - 1; index >= 0; index--)
                    {
                        IndexList.Add(i_index[index] + (i_index.Length - 1 - index));
                    }
                }
                else if (orderType == OrderType.Back)
                {
                    for (int index = 0; index < i_index.Length; index++)
                    {
                        // Indices already packed at the bottom are left out, except position 0.
                        // [0, 1, 5] sends [0, 5].
                        if (i_index[index] != index || 0 == index)
                        {
                           IndexList.Add(i_index[index]);
                        }
                    }
                }

                // begin edit
                m_originalPdf.BeginEditObject();
                // The order type is sent along with the adjusted indices; an empty list is passed
                // through unchanged.
                m_originalPdf.SetEditObjectZOrder(pageIndex, IndexList.ToArray(), orderType);
                m_originalPdf.EndEditObject();

                EndManualPDFUpdate(pageIndex, true);

                // The prediction uses the unsorted copy and the pre-edit count, and is computed
                // only after the page has been refreshed.
                i_retValue = ChangeZOrderNewObjectIndex(newIndex, pageObjCount, orderType);
                return i_retValue;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), i_retValue);
            }
        }

        /// <summary>
        /// Move the objects by providing proper displacements.
        /// </summary>
        /// <param name="pageIndex">Page to be edited.</param>
        /// <param name="objectDisplacement">Object number and displacement vector.</param>
        public void MoveObjects(int pageIndex, Tuple<int, double, double>[] objectDisplacement)
        {
            try
            {
                // This overload neither enters nor leaves manual update, so a caller that needs
                // the page refreshed must wrap it, as AlignObjects does.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIndex, objectDisplacement);

                if (pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }

                if (null == objectDisplacement)
                {
                    throw new ArgumentNullException("objectDisplacement");
                }

                m_originalPdf.BeginEditObject();
                // The tuples become a dictionary keyed by object index. A duplicate index makes
                // ToDictionary throw ArgumentException, which the general catch handles by
                // cancelling the edit.
                m_originalPdf.MoveObjects(pageIndex, objectDisplacement.ToDictionary(t => t.Item1, t => new Vector(t.Item2, t.Item3)));
                m_originalPdf.EndEditObject();
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Group the objects specified in the object index set.
        /// </summary>
        /// <param name="i_pageIndex">Page to be edited.</param>
        /// <param name="parameElementIndexes">Indices of the objects to be grouped.</param>
        /// <param name="isUndoable">Specifies whether to perform edit operations with undo enabled or not.</param>
        public void GroupObjects(int i_pageIndex, int[] parameElementIndexes, bool isUndoable)
        {
            try
            {
                // Groups the given objects. When isUndoable is false, no edit session is opened
                // here, so the grouping becomes part of whatever session the caller already has
                // open; SetEditTextString, the font helpers and the Bates preparation all call it
                // that way.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, parameElementIndexes, isUndoable);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == parameElementIndexes || 0 == parameElementIndexes.Length)
                {
                    throw new ArgumentNullException("parameElementIndexes");
                }

                StartManualPDFUpdate(i_pageIndex);
                if (true == isUndoable)
                {
                    m_originalPdf.BeginEditObject();
                    m_originalPdf.GroupObjects(i_pageIndex, parameElementIndexes);
                    m_originalPdf.EndEditObject();
                }
                else
                {
                    m_originalPdf.GroupObjects(i_pageIndex, parameElementIndexes);
                }

                EndManualPDFUpdate(i_pageIndex, true);
            }
            catch (CIwException ciwEx)
            {
                // CancelEditObject is called only when this method opened its own session, so a
                // non-undoable failure leaves the caller's session for the caller to cancel.
                if (true == isUndoable)
                {
                    m_originalPdf.CancelEditObject();
                }

                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                if (true == isUndoable)
                {
                    m_originalPdf.CancelEditObject();
                }

                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Group the objects specified in the object index set.
        /// </summary>
        /// <param name="i_pageIndex">Page to be edited</param>
        /// <param name="paramElementIndexes">Indices of the objects to be ungrouped.</param>
        /// <param name="isUndoable">Specifies whether to perform edit operations with undo enabled or not.</param>
        /// <returns>Indices of new objects after the given objects has been ungrouped</returns>
        public int[] UngroupObjects(int i_pageIndex, int[] paramElementIndexes, bool isUndoable)
        {
            List<int> i_retValue = null;

            try
            {
                // Ungroups each selected group and returns the group's own index followed by the
                // indices that appeared after it. When isUndoable is true, all ungroups share one
                // edit session.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, paramElementIndexes, isUndoable);

                i_retValue = new List<int>();
                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == paramElementIndexes || 0 == paramElementIndexes.Length)
                {
                    throw new ArgumentNullException("paramElementIndexes");
                }

                // sort objects, to avoid unordered case
                Array.Sort(paramElementIndexes);

                StartManualPDFUpdate(i_pageIndex);

                // The object count before any ungroup is the baseline for measuring how many
                // objects each ungroup adds.
                int objCount = m_originalPdf.GetObjectInfos(i_pageIndex).Count;
                int diff = 0;
                int finalDiff = 0;

                if (true == isUndoable)
                {
                    m_originalPdf.BeginEditObject();
                }

                // Example: 5 objects, ungroup [1, 3]. Group 1 with three children raises the count
                // to 7, so diff is 2 and 1, 2, 3 are returned. Index 3 has shifted to 5; a
                // two-child group there adds 5 and 6, giving [1, 2, 3, 5, 6].
                for (int i = 0; i < paramElementIndexes.Length; i++)
                {
                    // finalDiff is the total number of objects added by earlier ungroups. Because
                    // the indices are sorted, every later index has shifted by that amount.
                    int elementIndex = paramElementIndexes[i] + finalDiff;
                    var info = m_originalPdf.GetEditGroupObjectInfos(i_pageIndex, elementIndex);
                    // A null group lookup means the index is not treated as a group; it is skipped
                    // and adds nothing to the result.
                    if (null != info)
                    {
                        m_originalPdf.UngroupObjects(i_pageIndex, elementIndex);

                        i_retValue.Add(elementIndex);
                        // The children are assumed to fill the positions right after the group's
                        // index. A group that ungroups into a single object gives a diff of 0 and
                        // returns only its own index.
                        diff = m_originalPdf.GetObjectInfos(i_pageIndex).Count - objCount;
                        for (int j = 1; j <= diff; j++)
                        {
                            i_retValue.Add((elementIndex + j));
                            finalDiff++;
                        }

                        // The baseline is refreshed so that the next ungroup measures only its own
                        // growth.
                        objCount = m_originalPdf.GetObjectInfos(i_pageIndex).Count;
                    }
                }

                if (true == isUndoable)
                {
                    m_originalPdf.EndEditObject();
                }

                EndManualPDFUpdate(i_pageIndex, true);

                return i_retValue.ToArray();
            }
            catch (CIwException ciwEx)
            {
                if (true == isUndoable)
                {
                    m_originalPdf.CancelEditObject();
                }

                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                if (true == isUndoable)
                {
                    m_originalPdf.CancelEditObject();
                }

                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), i_retValue);
            }
        }

        /// <summary>
        /// Cancels the bates number for the object number indexed on the given page. If the indexed
        /// object is group, it  will not cancel the Bates number.
        /// </summary>
        /// <param name="i_pageIndex">The page to be edited.</param>
        /// <param name="i_elementID">Index of the object whose bates number has to be cancelled.</param>
        public void CancelBatesNumber(int i_pageIndex, int i_elementID)
        {
            try
            {
                // Changes the page without opening an edit session. Only manual update brackets
                // the call, so a failure has no session to cancel.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, i_elementID);
                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (i_elementID <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_elementID");
                }
                
                StartManualPDFUpdate(i_pageIndex);
                m_originalPdf.CancelBatesNumber(i_pageIndex, i_elementID);
                EndManualPDFUpdate(i_pageIndex, true);
            }
            catch (CIwException ciwEx)
            {
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(ciwEx);
                throw exMessage;
            }
            catch (Exception ex)
            {
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Move the objects by providing proper displacements
        /// </summary>
        /// <param name="pageIndex">page to be edited</param>
        /// <param name="objIdxs">Object numbers to be moved</param>
        /// <param name="x_Displacement">Horizontal movement value for the object(s)</param>
        /// <param name="y_Displacement">Vertical movement value for the object(s)</param>
        public void MoveObjects(int pageIndex, int[] objIdxs, double x_Displacement, double y_Displacement)
        {
            try
            {
                // Moves every listed object by the same displacement, which is passed to the
                // library as given.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIndex, objIdxs, x_Displacement, y_Displacement);
                if (pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }

                StartManualPDFUpdate(pageIndex);

                m_originalPdf.BeginEditObject();
                m_originalPdf.MoveObjects(pageIndex, objIdxs, x_Displacement, y_Displacement);
                m_originalPdf.EndEditObject();

                EndManualPDFUpdate(pageIndex, true);
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Move the objects by providing proper displacements
        /// </summary>
        /// <param name="pageIndex">page to be edited</param>
        /// <param name="objIdxs">Object numbers to be moved</param>
        /// <param name="x_Displacement">Horizontal movement value for the object(s)</param>
        /// <param name="y_Displacement">Vertical movement value for the object(s)</param>
        public int[] MoveCopyObjects(int pageIndex, int[] objIdxs, double x_Displacement, double y_Displacement)
        {
            List<int> retObjIdxs = null;
            try
            {
                // Duplicates the objects through a copy and paste within the same page, then moves
                // the new copies. It returns their indices.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), pageIndex, objIdxs, x_Displacement, y_Displacement);
                retObjIdxs = new List<int>();
                if (pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }

                if (null == objIdxs)
                {
                    throw new ArgumentNullException("objIdxs");
                }

                StartManualPDFUpdate(pageIndex);

                // The copy uses a null file path, and the paste below takes its content from this
                // copy.
                m_originalPdf.CopyObjects(pageIndex, objIdxs, null);
                // The count is taken after the copy but before the paste, through the public
                // GetObjectInfos.
                var pageObjectsBeforePaste = GetObjectInfos(pageIndex).Count();
   
                m_originalPdf.BeginEditObject();
                m_originalPdf.PasteObjects(pageIndex, 0, 0);
                var pageObjectsAfterPaste = GetObjectInfos(pageIndex).Count();

                retObjIdxs = new List<int>();
                // The pasted objects are taken to be appended at the end of the page. With 6
                // objects before and 8 after, the copies are [6, 7].
                for (int i = pageObjectsBeforePaste; i < pageObjectsAfterPaste; i++)
                {
                    retObjIdxs.Add(i);
                }

                // The move runs inside the same session as the paste, so a failure cancels both
                // together.
                m_originalPdf.MoveObjects(pageIndex, retObjIdxs.ToArray(), x_Displacement, y_Displacement);

                m_originalPdf.EndEditObject();

                EndManualPDFUpdate(pageIndex, true);

                return retObjIdxs.ToArray();
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                // retObjIdxs is created before validation, so ToArray in the end log has a list to
                // work on even when an argument check throws.
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), retObjIdxs.ToArray());
            }
        }

        /// <summary>
        /// Sets the given text as the text content of the indexed EditText.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page, in which the text object exists</param>
        /// <param name="textIdx">Index of the text object, whose text string is to be set</param>
        /// <param name="text">Text string that is to be set for the indexed text object</param>
        /// <param name="fontName">The current font name of the text object</param>
        /// <param name="fontSize">The font size of the text object</param>
        /// <param name="fontColor">The font color of the text object</param>
        /// <param name="isFontBold">If true, the text object is bold otherwise not</param>
        /// <param name="isFontItalic">If true, the text object is italic otherwise not</param>
        /// <param name="targetGroupObjects">Array of integers that hold the total count of elements until the index of target group containing the text object</param>
        /// <returns>Font name after setting the given text string to the indexed text object</returns>
        public string SetEditTextString(int i_pageIndex, int textIdx, string text, string fontName, double fontSize, PdfColor fontColor, bool isFontBold, bool isFontItalic, int[] targetGroupObjects)
        {
            Exception innerException = null;
            string outValue = string.Empty;

            try
            {
                // Opens one edit session, ungroups down to the target text object, sets or deletes
                // the text, then regroups in reverse order before closing the session. An empty or
                // null text deletes the object, and any other text replaces it together with the
                // given font settings.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, textIdx, text, targetGroupObjects);

                // A null array is rejected, while an empty array means the text object is not
                // inside any group.
                if (null == targetGroupObjects)
                {
                    throw new ArgumentOutOfRangeException("targetGroupObjects");
                }

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                StartManualPDFUpdate(i_pageIndex);
                m_originalPdf.BeginEditObject();

                List<int[]> ungroupedArray = new List<int[]>();
                int bstObjectCount = 0;

                if (null != targetGroupObjects && targetGroupObjects.Length > 0)
                {
                    for (int i = 0; i < targetGroupObjects.Length; i++)
                    {
                        // Each entry is added to a running total, and the object at that total is
                        // ungrouped without undo. With [2, 1], index 2 is ungrouped first and then
                        // index 3. Each result is pushed so that the levels can be regrouped
                        // later.
                        bstObjectCount += targetGroupObjects[i];
                        ungroupedArray.Add(UngroupObjects(i_pageIndex, new int[] { bstObjectCount }, false));
                    }
                }

                // Errors from the edit are held back rather than thrown at once, so the groups
                // opened above are still restored before the exception leaves.
                try
                {
                    if (string.IsNullOrEmpty(text))
                    {
                        DeleteEmptyTextObject(i_pageIndex, textIdx, targetGroupObjects, ungroupedArray);
                    }
                    else
                    {
                        outValue = ApplyEditTextModifications(i_pageIndex, textIdx, text, fontName, fontSize, fontColor, isFontBold, isFontItalic);
                    }
                }
                catch (Exception ex)
                {
                    innerException = ex;
                }

                while (0 < ungroupedArray.Count)
                {
                    // Levels are regrouped from the innermost outward. A level holding one index
                    // is dropped without a GroupObjects call.
                    if (1 < ungroupedArray[ungroupedArray.Count - 1].Length)
                    {
                        GroupObjects(i_pageIndex, ungroupedArray[ungroupedArray.Count - 1], false);
                    }

                    ungroupedArray.Remove(ungroupedArray[ungroupedArray.Count - 1]);
                }

                // EndEditObject runs only on success. A held exception is rethrown here, and the
                // outer catch then cancels the session.
                if (null == innerException)
                {
                    m_originalPdf.EndEditObject();
                }
                else
                {
                    throw innerException;
                }

                EndManualPDFUpdate(i_pageIndex, true);

                return outValue;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Deletes the empty text object.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="targetGroupObjects">The target group objects.</param>
        /// <param name="ungroupedObjects">The ungrouped objects.</param>
        private void DeleteEmptyTextObject(int i_pageIndex, int textIdx, int[] targetGroupObjects, List<int[]> ungroupedObjects)
        {
            try
            {
                // Deletes the text object and then adjusts the recorded ungroup levels, so that
                // the regroup loop in SetEditTextString works on indices that still exist.
                if (null == targetGroupObjects)
                {
                    throw new ArgumentOutOfRangeException("targetGroupObjects");
                }

                if (null == ungroupedObjects)
                {
                    throw new ArgumentOutOfRangeException("ungroupedObjects");
                }

                // The deletion joins the caller's edit session; no session is opened here.
                m_originalPdf.DeleteObjects(i_pageIndex, new int[] { textIdx });

                if (targetGroupObjects.Length > 0)
                {
                    // The innermost level is copied and the deleted index removed from the copy,
                    // only to test whether that level is now empty.
                    IList<int> resetArray = ungroupedObjects[ungroupedObjects.Count - 1].ToList();
                    resetArray.Remove(textIdx);

                    // When the text was the only member of the only level, nothing is left to
                    // regroup, so all levels are cleared.
                    if (null != ungroupedObjects && ungroupedObjects.Count == 1 && resetArray.Count == 0)
                    {
                        ungroupedObjects.Clear();
                    }
                    else
                    {
                        if (resetArray.Count <= 0)
                        {
                            // When the innermost level is emptied, it is dropped, along with any
                            // level that then sits last with a single index, since those no longer
                            // hold a group to rebuild.
                            do
                            {
                                ungroupedObjects.RemoveRange(ungroupedObjects.Count - 1, 1);
                            }
                            while (ungroupedObjects[ungroupedObjects.Count - 1].Length == 1);
                        }

                        // Deleting one object shifts later indices down by one, so the level's
                        // highest index is dropped. For example, [4, 5, 6] with 5 deleted becomes
                        // [4, 5], matching where the two remaining members now sit.
                        List<int> lastArray = ungroupedObjects[ungroupedObjects.Count - 1].ToList<int>();
                        lastArray.Sort();
                        lastArray.RemoveAt(lastArray.Count - 1);
                        ungroupedObjects[ungroupedObjects.Count - 1] = lastArray.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Applies the edit text modifications.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="text">The text.</param>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontColor">The font color.</param>
        /// <param name="isFontBold">if set to <c>true</c> [is font bold].</param>
        /// <param name="isFontItalic">if set to <c>true</c> [is font italic].</param>
        /// <returns>Returns the font name of the edited text</returns>
        private string ApplyEditTextModifications(int i_pageIndex, int textIdx, string text, string fontName, double fontSize, PdfColor fontColor, bool isFontBold, bool isFontItalic)
        {
            try
            {
                // Packs the color with red in the low byte, green shifted by 8 and blue shifted by
                // 16. Red 255, green 0, blue 0 gives 255, and green 255 alone gives 65280.
                int convertedColor = fontColor.Red | (fontColor.Green << 8) | (fontColor.Blue << 16);
                // The text info is built with a position of 0, 0; only the text, font and color
                // fields come from the arguments.
                CDtPDFTextInfo txtInfo = CDtAccessPDF.ConvertToPdfTextInfo(0, 0, text, fontName, fontSize, isFontBold, isFontItalic, convertedColor, true);
                m_originalPdf.SetEditTextString(i_pageIndex, textIdx, text, txtInfo);

                // The font name is read back after the change rather than echoing the requested
                // fontName, so the caller sees the name the object actually reports.
                return m_originalPdf.GetEditTextFontName(i_pageIndex, textIdx);
            }
            finally
            {
            }
        }
        #endregion //Public Methods

        #region "Batch Edit Font Properties"
        /// <summary>
        /// Sets or updates the edit text font name.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="fontName">Name of the font.</param>
        public bool SetEditTextFontName(int i_pageIndex, int[] textIdx, string fontName)
        {
            try
            {
                // Applies one font name to every selected text object, including text inside
                // groups. It returns true only if at least one object's name actually differed.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, textIdx, fontName);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == textIdx || 0 == textIdx.Length)
                {
                    throw new ArgumentNullException("textIdx");
                }

                if (string.IsNullOrEmpty(fontName))
                {
                    throw new ArgumentNullException("fontName");
                }

                // The Bates preparation runs before BeginEditObject, so its ungroup, regroup and
                // Bates cancellation are not part of the edit session that follows.
                StartManualPDFUpdate(i_pageIndex);
                
                // Unlink bates object before edit
                prepareEditBatesObject(i_pageIndex, textIdx);

                m_originalPdf.BeginEditObject();
                // isValidFontChange is reset before each batch; EditFonts sets it whenever a value
                // really changes.
                isValidFontChange = false;

                HandleApplyEditFontOperation(CDtEditFontOperation.FontName, i_pageIndex, textIdx, fontName);

                // When nothing changed, the session is cancelled, but EndEditObject and the page
                // refresh still run.
                if (!isValidFontChange)
                {
                    m_originalPdf.CancelEditObject();
                }

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_pageIndex, true);

                return isValidFontChange;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Sets or updates the edit text font size.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="fontSize">Size of the font.</param>
        public bool SetEditTextFontSize(int i_pageIndex, int[] textIdx, double fontSize)
        {
            try
            {
                // Sets one font size on all selected text objects, clamped to the supported range,
                // and returns whether any size changed.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, textIdx, fontSize);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // The size is clamped before the index check: 1.5 becomes 3 and 100 becomes 72.
                if (fontSize < MIN_FONTSIZE)
                {
                    fontSize = MIN_FONTSIZE;
                }
                else if (fontSize > MAX_FONTSIZE)
                {
                    fontSize = MAX_FONTSIZE;
                }

                if (null == textIdx || 0 == textIdx.Length)
                {
                    throw new ArgumentNullException("textIdx");
                }

                StartManualPDFUpdate(i_pageIndex);

                // Unlink bates object before edit
                prepareEditBatesObject(i_pageIndex, textIdx);

                m_originalPdf.BeginEditObject();
                isValidFontChange = false;

                HandleApplyEditFontOperation(CDtEditFontOperation.Size, i_pageIndex, textIdx, fontSize);

                if (!isValidFontChange)
                {
                    m_originalPdf.CancelEditObject();
                }

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_pageIndex, true);

                return isValidFontChange;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Sets or updates the edit text font style.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="i_textIdx">The i text index.</param>
        /// <param name="i_isFontBoldClicked">if set to <c>true</c> [is font bold clicked].</param>
        /// <param name="i_toggleButtonState">if set to <c>true</c> [toggle button state].</param>
        public bool SetEditTextFontStyle(int i_pageIndex, int[] i_textIdx, bool i_isFontBoldClicked, bool i_toggleButtonState)
        {
            try
            {
                // Turns either bold or italic on or off for the selected text, keeping the other
                // attribute as it is.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, i_textIdx, i_isFontBoldClicked, i_toggleButtonState);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == i_textIdx || 0 == i_textIdx.Length)
                {
                    throw new ArgumentNullException("i_textIdx");
                }

                StartManualPDFUpdate(i_pageIndex);

                // Unlink bates object before edit
                prepareEditBatesObject(i_pageIndex, i_textIdx);

                m_originalPdf.BeginEditObject();
                // Stored in a field because EditFonts reads it to decide which existing style bit
                // to keep.
                isFontBoldClicked = i_isFontBoldClicked;

                DtPdfFontStyle outValue = DtPdfFontStyle.None;
                // Bold clicked with the toggle on gives Bold; the italic button with the toggle on
                // gives Italic; either button with the toggle off gives None, which EditFonts
                // combines with the kept bit to clear the clicked one.
                if (i_isFontBoldClicked & i_toggleButtonState)
                {
                    outValue = DtPdfFontStyle.Bold;
                }
                else if (!i_isFontBoldClicked & i_toggleButtonState)
                {
                    outValue = DtPdfFontStyle.Italic;
                }
                else
                {
                    outValue = DtPdfFontStyle.None;
                }

                isValidFontChange = false;

                HandleApplyEditFontOperation(CDtEditFontOperation.Style, i_pageIndex, i_textIdx, outValue);

                if (!isValidFontChange)
                {
                    m_originalPdf.CancelEditObject();
                }

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_pageIndex, true);

                return isValidFontChange;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Sets or updates the edit text font color.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="fontColor">Color of the font.</param>
        public bool SetEditTextFontColor(int i_pageIndex, int[] textIdx, PdfColor fontColor)
        {
            try
            {
                // Sets one color on all selected text objects and returns whether any color
                // changed.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, textIdx, fontColor);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == textIdx || 0 == textIdx.Length)
                {
                    throw new ArgumentNullException("textIdx");
                }

                StartManualPDFUpdate(i_pageIndex);

                // Unlink bates object before edit
                prepareEditBatesObject(i_pageIndex, textIdx);

                m_originalPdf.BeginEditObject();

                // Uses the same byte layout as the color getter: red low, green shifted by 8, blue
                // shifted by 16. EditFonts receives it boxed and parses it back.
                uint outValue = fontColor.Red | ((uint)fontColor.Green << 8) | ((uint)fontColor.Blue << 16);
                this.isValidFontChange = false;

                HandleApplyEditFontOperation(CDtEditFontOperation.Color, i_pageIndex, textIdx, outValue);

                if (!isValidFontChange)
                {
                    m_originalPdf.CancelEditObject();
                }

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_pageIndex, true);

                return isValidFontChange;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }
        #endregion //Batch Edit Font Properties

        #region "Create New Object"

        /// <summary>
        /// Creates the text.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="text">The text.</param>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        /// <param name="isItalic">if set to <c>true</c> [is italic].</param>
        /// <param name="textColor">The text color.</param>
        /// <param name="textPos">Holds the X and Y position</param>
        /// <returns>Holds the created text object index</returns>
        public int CreateText(int i_pageIndex, string text, string fontName, double fontSize, bool isBold, bool isItalic, int textColor, Point textPos)
        {
            int outValue = 0;
            try
            {
                // Creates a text object at the given point. The return value is the new object's
                // index, or -1 if validation fails.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, text, fontName, fontSize, isBold, isItalic, textPos);
                outValue = INVALID_VALUE;
                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                StartManualPDFUpdate(i_pageIndex);

                // The same 3 to 72 clamp as SetEditTextFontSize; a size of 2 becomes 3.
                if (fontSize < MIN_FONTSIZE)
                {
                    fontSize = MIN_FONTSIZE;
                }
                else if (fontSize > MAX_FONTSIZE)
                {
                    fontSize = MAX_FONTSIZE;
                }

                CDtPDFTextInfo txtInfo = new CDtPDFTextInfo();
                // textColor is passed as an already-packed integer; unlike the other color paths,
                // no PdfColor conversion happens here.
                txtInfo = CDtAccessPDF.ConvertToPdfTextInfo(textPos.X, textPos.Y, text, fontName, fontSize, isBold, isItalic, textColor, true);
                m_originalPdf.BeginEditObject();

                m_originalPdf.CreateEditText(i_pageIndex, txtInfo);
                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_pageIndex, true);
                // The new text is taken to be the last object on the page, with the count read
                // after the refresh. With 4 objects before, the count becomes 5 and the method
                // returns 4.
                outValue = m_originalPdf.GetObjectInfos(i_pageIndex).Count - 1;

                return outValue;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }
        #endregion //Create New Object

        /// <summary>
        /// Cut the objects from the page and create backup file.
        /// </summary>
        /// <param name="i_pageIndex">Page that contains the objects to be cut.</param>
        /// <param name="i_selectedObjects">Indices of the objects to be cut.</param>
        /// <param name="filePath">Location of the temporary file which will contain the cut content.</param>
        public void CutSelectedObjects(int i_pageIndex, int[] i_selectedObjects, string filePath)
        {
            try
            {
                // Cuts the selection into the file at filePath within one edit session. The
                // selection array is not checked before it reaches the library.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, i_selectedObjects, filePath);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                StartManualPDFUpdate(i_pageIndex);

                m_originalPdf.BeginEditObject();
                m_originalPdf.CutObjects(i_pageIndex, i_selectedObjects, filePath);
                m_originalPdf.EndEditObject();

                EndManualPDFUpdate(i_pageIndex, true);
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_pageIndex, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Copy the object to a temporary file.
        /// </summary>
        /// <param name="i_pageIndex">Page that contains the objects to be copied.</param>
        /// <param name="i_selectedObjects">Indices of the objects to be copied. Objects are indexed in the rendering order</param>
        /// <param name="filePath">Location of the temporary file which will contain the copied content.</param>
        public void CopySelectedObjects(int i_pageIndex, int[] i_selectedObjects, string filePath)
        {
            try
            {
                // Copies the selection to filePath. Because the page itself does not change, there
                // is no manual update and no edit session.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageIndex, i_selectedObjects, filePath);

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                if (null == i_selectedObjects || 0 == i_selectedObjects.Length)
                {
                    throw new ArgumentNullException("i_selectedObjects");
                }

                // The caller's array is sorted in place, so the objects are copied in ascending
                // index order.
                Array.Sort(i_selectedObjects);
                m_originalPdf.CopyObjects(i_pageIndex, i_selectedObjects, filePath);
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Paste the object from a temporary file to the Page.
        /// </summary>
        /// <param name="i_curPage">Page to which the objects are to be pasted</param>
        /// <param name="filePath">Location of the temporary file containing the copied or cut content</param>
        /// <param name="pixelBounds">Boundaries of the selected object</param>
        /// <returns>The index of the object pasted into the page</returns>
        public int[] PasteObjects(int i_curPage, string filePath, Rect pixelBounds)
        {
            int[] outValue = null;
            try
            {
                // Pastes the clipboard file's objects and places them: the first object's top-left
                // goes to the given bounds, objects that are fully on the page are then cascaded
                // by GetCascadeInfo, and any object that sticks off the page is centered. It
                // returns the new indices.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_curPage, filePath, pixelBounds);

                if (i_curPage <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_curPage");
                }

                StartManualPDFUpdate(i_curPage);

                // The count before the paste marks where the pasted objects begin.
                int pageObjCount = GetObjectInfos(i_curPage).Length;
                int pasteObjectCount = 0;
                // pixelBounds is in device pixels and is converted to points so that it can be
                // compared with the library's object boxes.
                Rect rect = new Rect(
                    CDtPDFModelCommon.DevPixelToPoint(pixelBounds.X),
                            CDtPDFModelCommon.DevPixelToPoint(pixelBounds.Y),
                            CDtPDFModelCommon.DevPixelToPoint(pixelBounds.Width),
                            CDtPDFModelCommon.DevPixelToPoint(pixelBounds.Height));

                m_originalPdf.BeginEditObject();
                pasteObjectCount = m_originalPdf.PasteObjects(i_curPage, 0, 0);

                outValue = new int[pasteObjectCount];

                // Pasted objects are numbered from the old count: with 7 objects before and 3
                // pasted, the new indices are 7, 8 and 9.
                for (int i = 0; i < pasteObjectCount; i++)
                {
                    outValue[i] = pageObjCount + i;
                }

                Size pageSize = m_originalPdf.GetPageSize(i_curPage);

                if (pasteObjectCount > 0)
                {
                    // The offset between the first pasted box and the target corner is measured in
                    // points, converted to device pixels for MoveObjects, and applied to every
                    // pasted object, which keeps their layout.
                    Rect pasteRect = m_originalPdf.GetEditObjectDBox(i_curPage, outValue[0]);

                    double x = CDtPDFModelCommon.PointToDevPixel(rect.Left - pasteRect.Left);
                    double y = CDtPDFModelCommon.PointToDevPixel(rect.Top - pasteRect.Top);

                    if (0 != x || 0 != y)
                    {
                        m_originalPdf.MoveObjects(i_curPage, outValue, x, y);
                    }
                }

                bool isOverlap = false;
                List<int> outsideContentArea = new List<int>();
                List<int> insideContentArea = new List<int>();
                for (int i = 0; i < outValue.Length; i++)
                {
                    var rectValue = m_originalPdf.GetEditObjectDBox(i_curPage, outValue[i]);

                    // The previous cascade offset is 15 device pixels per step: with pasteCount 2
                    // it is 30 on each axis, converted to points before being compared with the
                    // page size.
                    double offsetX = pasteCount * PASTE_X_OFFSET;
                    double offsetY = pasteCount * PASTE_Y_OFFSET;

                    if (rectValue.Right + CDtPDFModelCommon.DevPixelToPoint(offsetX) > pageSize.Width ||
                        rectValue.Bottom + CDtPDFModelCommon.DevPixelToPoint(offsetY) > pageSize.Height)
                    {
                        isOverlap = true;
                    }

                    // Any edge outside the page puts the object in the centering list; objects
                    // fully on the page are cascaded.
                    if (rectValue.Top < 0 || rectValue.Bottom > pageSize.Height || rectValue.Left < 0 || rectValue.Right > pageSize.Width)
                    {
                        outsideContentArea.Add(outValue[i]);
                    }
                    else
                    {
                        insideContentArea.Add(outValue[i]);
                    }
                }

                if (true == isOverlap)
                {
                    // MoveInPlace assigns pasteCount a new value whenever any object is on the
                    // page, so this decrement is kept only when every pasted object was centered.
                    --pasteCount;
                }

                // Both moves run inside the paste's edit session, so a failure undoes the paste
                // and the placement together.
                MoveToCenter(outsideContentArea.ToArray(), i_curPage);
                MoveInPlace(insideContentArea.ToArray(), i_curPage);

                m_originalPdf.EndEditObject();
                EndManualPDFUpdate(i_curPage, true);

                return outValue;
            }
            catch (CIwException ciwEx)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_curPage, false);

                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                EndManualPDFUpdate(i_curPage, false);

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), outValue);
            }
        }

        #region "Private Methods"

        #region Batch Edit Font Properties

        /// <summary>
        /// Edits the fonts.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="i_pageIdx">The page index.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="maxTextValue">The max text value.</param>
        private void EditFonts(CDtEditFontOperation operation, int i_pageIdx, int textIdx, object args, int maxTextValue)
        {
            // Applies one font change to one text object. The current value is read first, and the
            // library setter is called only when the new value differs.
            try
            {
                if (i_pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIdx");
                }

                if (textIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("textIdx");
                }

                switch (operation)
                {
                    case CDtEditFontOperation.Size:
                        // Both the read and the comparison are exact on doubles: a size of 12
                        // against 12.0001 counts as a change.
                        double prevSizeValue = GetEditTextFontSize(i_pageIdx, textIdx);
                        double newSizeValue = (double)args;
                        if (prevSizeValue != newSizeValue)
                        {
                            isValidFontChange = true;
                            m_originalPdf.SetEditTextFontSize(i_pageIdx, textIdx, newSizeValue);
                        }

                        // Set after any successful read, whether or not a change was made. It
                        // tells the caller that at least one object was processed.
                        hasSuccessfulEditFontSetting = true;
                        break;
                    case CDtEditFontOperation.Style:
                        PdfFontStyle currentStyleValue = GetEditTextFontStyle(i_pageIdx, textIdx);
                        // The public style value is cast by number to the library's style type
                        // before its bits are combined.
                        DtPdfFontStyle styleValue = (DtPdfFontStyle)(currentStyleValue);
                        DtPdfFontStyle outValue = DtPdfFontStyle.None;
                        if (isFontBoldClicked == true)
                        {
                            // Because & binds tighter than |, this keeps only the current Italic
                            // bit and then adds the requested style. Bold plus Italic with bold
                            // switched off becomes Italic.
                            outValue = styleValue & DtPdfFontStyle.Italic | (DtPdfFontStyle)args;
                        }
                        else
                        {
                            // When italic is the clicked button, the current Bold bit is kept
                            // instead and combined with the requested style.
                            outValue = styleValue & DtPdfFontStyle.Bold | (DtPdfFontStyle)args;
                        }

                        if ((int)currentStyleValue != (int)outValue)
                        {
                            isValidFontChange = true;
                            m_originalPdf.SetEditTextFontStyle(i_pageIdx, textIdx, outValue);
                        }

                        hasSuccessfulEditFontSetting = true;
                        break;
                    case CDtEditFontOperation.FontName:
                        string prevFontNameValue = GetEditTextFontName(i_pageIdx, textIdx);
                        // Font names are compared with exact, case-sensitive string equality.
                        string newFontNameValue = args.ToString();
                        if (prevFontNameValue != newFontNameValue)
                        {
                            isValidFontChange = true;
                            m_originalPdf.SetEditTextFontName(i_pageIdx, textIdx, newFontNameValue);
                        }

                        hasSuccessfulEditFontSetting = true;
                        break;
                    case CDtEditFontOperation.Color:
                        PdfColor colorValue = GetEditTextFontColor(i_pageIdx, textIdx);
                        // The boxed uint is turned back into a number through its
                        // invariant-culture text, then unpacked into a PdfColor for comparison
                        // with the current color.
                        uint outColor = uint.Parse(args.ToString(), CultureInfo.InvariantCulture);
                        PdfColor retValue = new PdfColor((byte)outColor, (byte)(outColor >> 8), (byte)(outColor >> 16));
                        if (colorValue != retValue)
                        {
                            isValidFontChange = true;
                            m_originalPdf.SetEditTextFontColor(i_pageIdx, textIdx, outColor);
                        }

                        hasSuccessfulEditFontSetting = true;
                        break;
                }
            }
            catch (CIwException ciwEx)
            {
                // The getters above already convert library CIwException into
                // CDtPdfModelException, so only the direct setter calls arrive here. The error is
                // thrown only if this is the highest index in the batch and nothing has succeeded
                // yet; otherwise it is skipped.
                if (textIdx == maxTextValue && !hasSuccessfulEditFontSetting)
                {
                    CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                    CDtDefines.LogError(exMessage);
                    throw exMessage;
                }

                return;

            }
            catch (Exception ex)
            {
                // Kept so that HandleApplyEditFontOperation can rethrow it for a single selected
                // text object once the batch is finished.
                setTextFontException = ex;
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Performs the edit font operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="isInitial">if set to <c>true</c> [is initial].</param>
        private void PerformEditFontOperation(CDtEditFontOperation operation, int i_pageIndex, int[] textIdx, object args, bool isInitial)
        {
            try
            {
                // The outermost call clears the shared success flag and stored errors. Recursive
                // calls on group members pass false, so the results of one batch build up across
                // the whole group tree.
                if (isInitial == true)
                {
                    hasSuccessfulEditFontSetting = false;
                    cpdflException = null;
                    generalException = null;
                }

                if (null == textIdx || 0 == textIdx.Length)
                {
                    throw new ArgumentNullException("textIdx");
                }

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // Sorts the caller's array in place, so that textIdx.Max() below is the last index
                // in the loop.
                Array.Sort(textIdx);
                for (int i = 0; i < textIdx.Length; i++)
                {
                    // Group members are handled by ungrouping without undo, recursing on the child
                    // indices and regrouping before the loop goes on to the next index.
                    if (m_originalPdf.GetEditObjectType(i_pageIndex, textIdx[i]) == EditObjectType.Group)
                    {
                        var ungroupedIndexes = UngroupObjects(i_pageIndex, new int[] { textIdx[i] }, false);
                        PerformEditFontOperation(operation, i_pageIndex, ungroupedIndexes, args, false);
                        GroupObjects(i_pageIndex, ungroupedIndexes, false);
                    }
                    else if (m_originalPdf.GetEditObjectType(i_pageIndex, textIdx[i]) == EditObjectType.Text)
                    {
                        // Objects that are neither groups nor text are skipped. The highest index
                        // in the current array is passed so that EditFonts can tell when it is on
                        // the last item.
                        EditFonts(operation, i_pageIndex, textIdx[i], args, textIdx.Max());
                    }
                }

                // If nothing in the whole batch succeeded, the outermost call throws the stored
                // error, preferring a CDtPdfModelException over a general one.
                if (isInitial == true && hasSuccessfulEditFontSetting == false)
                {
                    if (null != cpdflException)
                    {
                        throw cpdflException;
                    }
                    else if (null != generalException)
                    {
                        throw generalException;
                    }
                }
            }
            catch (CDtPdfModelException ex)
            {
                // In the outermost call, when nothing has succeeded, the error is thrown, using an
                // earlier stored error of this kind if one exists. Otherwise it is stored and the
                // batch continues.
                CDtDefines.LogError(ex);
                if (isInitial == true && hasSuccessfulEditFontSetting == false)
                {
                    if (null != cpdflException)
                    {
                        throw cpdflException;
                    }
                    else
                    {
                        throw;
                    }
                }

                // Stored errors are swallowed in recursive calls and in partly successful batches,
                // so one bad object does not stop the rest.
                cpdflException = ex;
            }
            catch (Exception ex)
            {
                // General exceptions follow the same rule as CDtPdfModelException, but are stored
                // in generalException.
                CDtDefines.LogError(ex);
                if (isInitial == true && hasSuccessfulEditFontSetting == false)
                {
                    if (null != generalException)
                    {
                        throw generalException;
                    }
                    else
                    {
                        throw;
                    }
                }

                generalException = ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handle Edit Font Operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="textIdx">The text index.</param>
        /// <param name="args">The arguments.</param>
        private void HandleApplyEditFontOperation(CDtEditFontOperation operation, int i_pageIndex, int[] textIdx, object args)
        {
            try
            {
                if (null == textIdx || 0 == textIdx.Length)
                {
                    throw new ArgumentNullException("textIdx");
                }

                if (i_pageIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // Runs the whole batch as the outermost call, which resets the shared success and
                // error fields first.
                this.PerformEditFontOperation(operation, i_pageIndex, textIdx, args, true);

                // An error recorded by EditFonts is thrown only when the selection is one text
                // object. With several objects, or a group, a partly successful batch returns
                // normally.
                if (this.setTextFontException != null && textIdx.Length == 1 && m_originalPdf.GetEditObjectType(i_pageIndex, textIdx[0]) == EditObjectType.Text)
                {
                    throw this.setTextFontException;
                }
            }
            catch (CIwException ex)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ex);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (CDtPdfModelException ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            catch
            {
                // Every other exception type is replaced by the error EditFonts recorded.
                CDtDefines.LogError(setTextFontException);
                throw this.setTextFontException;
            }
            finally
            {
                // Clearing the field here keeps an error from one batch from being thrown by the
                // next one.
                this.setTextFontException = null;
            }
        }
        #endregion //Batch Edit Font Properties

        /// <summary>
        /// Get the cascade info.
        /// </summary>
        /// <param name="targetIdx">Object number of the object which has to be moved.</param>
        /// <param name="pageIdx">Index of the page, in which the text object exists.</param>
        /// <returns>Holds the number of cascading objects.</returns>
        private int GetCascadeInfo(int targetIdx, int pageIdx)
        {
            int i_retValue = 0;
            try
            {
                // Counts how many paste offset steps are needed before the target's box stops
                // matching another object's box of the same type. A step that would leave the page
                // ends the count one lower.
                i_retValue = INVALID_VALUE;
                if (targetIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("targetIdx");
                }

                if (pageIdx <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                bool isFinished = true;
                bool isOutOfCanvas = false;

                // The target is compared against every other object on the page, pasted ones
                // included.
                IList<Tuple<PdfElementType, Rect>> objectList = GetObjectInfos(pageIdx).ToList();
                Tuple<PdfElementType, Rect> targetObject = objectList[targetIdx];
                double offset = 0.0f;

                // The target is removed from the comparison list so that it never matches itself.
                objectList.RemoveAt(targetIdx);

                do
                {
                    i_retValue++;
                    // The first pass uses an offset of 0. Each later pass shifts the previous box
                    // again by 15 device pixels converted to points, so the shifts add up.
                    targetObject = new Tuple<PdfElementType, Rect>(targetObject.Item1, new Rect(new Point(targetObject.Item2.Left + offset, targetObject.Item2.Top + offset), new Point(targetObject.Item2.Right + offset, targetObject.Item2.Bottom + offset)));
                    // If a copy lies exactly over the original, the first pass matches and the
                    // second, shifted pass is free: the loop returns 2, which MoveInPlace turns
                    // into a 30-pixel move. A target that matches nothing returns 1.
                    isFinished = !ContainsObjectInfo(objectList, targetObject);
                    Size pageSize = m_originalPdf.GetPageSize(pageIdx);

                    // if there is not enough space, exit as well and adjust cascade number accordingly
                    if (targetObject.Item2.Top < 0 || targetObject.Item2.Bottom > pageSize.Height ||
                        targetObject.Item2.Left < 0 || targetObject.Item2.Right > pageSize.Width)
                    {
                        // A step that falls off the page is not counted; a target already off the
                        // page on the first pass returns 0.
                        --i_retValue;
                        isOutOfCanvas = true;
                    }

                    offset = CDtPDFModelCommon.DevPixelToPoint(PASTE_X_OFFSET);
                }
                while (false == isFinished && false == isOutOfCanvas);

                return i_retValue;
            }
            catch (CIwException ex)
            {
                // Cancels the edit session that PasteObjects opened before rethrowing.
                m_originalPdf.CancelEditObject();
                CDtPdfModelException exMessage = new CDtPdfModelException(ex);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                m_originalPdf.CancelEditObject();
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Move the objects in a page to the center.
        /// </summary>
        /// <param name="objectIndexes">Object indexes to move.</param>
        /// <param name="i_curPage">The i_current page.</param>
        private void MoveToCenter(int[] objectIndexes, int i_curPage)
        {
            try
            {
                // Moves each object separately so that its center lands on the page center.
                if (i_curPage <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_curPage");
                }

                // A null or empty list is a no-op, so PasteObjects can always call this.
                if (null == objectIndexes || 0 == objectIndexes.Length)
                {
                    return;
                }

                Size pageSize = m_originalPdf.GetPageSize(i_curPage);

                double vectorX = double.NaN;
                double vectorY = double.NaN;
                for (int i = 0; i < objectIndexes.Length; i++)
                {
                    Rect objrect = m_originalPdf.GetEditObjectDBox(i_curPage, objectIndexes[i]);
                    // The vector is page center minus object center, in points. On a 600-wide
                    // page, an object with left 700 and width 100 has its center at 750, so it
                    // gets -450.
                    vectorX = (pageSize.Width / 2) - (objrect.Left + objrect.Width / 2);
                    vectorY = (pageSize.Height / 2) - (objrect.Top + objrect.Height / 2);
                    // Converted to device pixels because MoveObjects takes pixel displacements
                    // here, as in PasteObjects.
                    vectorX = CDtPDFModelCommon.PointToDevPixel(vectorX);
                    vectorY = CDtPDFModelCommon.PointToDevPixel(vectorY);
                    m_originalPdf.MoveObjects(i_curPage, new int[] { objectIndexes[i] }, vectorX, vectorY);
                }
            }
            catch (CIwException ex)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ex);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether [contains object info] [the specified obj list].
        /// </summary>
        /// <param name="objList">The object list.</param>
        /// <param name="targetObject">The target object.</param>
        /// <returns></returns>
        private static bool ContainsObjectInfo(IList<Tuple<PdfElementType, Rect>> objList, Tuple<PdfElementType, Rect> targetObject)
        {
            bool? i_retValue = null;
            try
            {
                // A linear search that returns true at the first object CompareObjectInfo accepts.
                bool result = false;
                if (null == objList || null == targetObject)
                {
                    result = false;
                }

                for (int i = 0; i < objList.Count; i++)
                {
                    if (CompareObjectInfo(objList[i], targetObject))
                    {
                        result = true;
                        break;
                    }
                }

                i_retValue = result;
                return i_retValue.Value;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Compare the two object info
        /// </summary>
        /// <param name="obj1">The obj1. Object Class info</param>
        /// <param name="obj2">The obj2. Object Class info</param>
        /// <returns><c>true</c> if compared item is equal; otherwise, <c>false</c>.</returns>
        private static bool CompareObjectInfo(Tuple<PdfElementType, Rect> obj1, Tuple<PdfElementType, Rect> obj2)
        {
            bool? i_retValue = null;
            try
            {
                // Two entries match when their types are equal and all four edges differ by less
                // than 0.01.
                bool result = false;
                if ((null == obj1) || (null == obj2))
                {
                    result = false;
                }

                // A Left of 10.005 against 10.0 differs by 0.005 and passes; a difference of
                // exactly 0.01 fails.
                if (obj1.Item1 == obj2.Item1)
                {
                    // Compare the if all rect values are same
                    if (Math.Abs(obj1.Item2.Left - obj2.Item2.Left) < MARGIN_OF_ERROR)
                    {
                        if (Math.Abs(obj1.Item2.Top - obj2.Item2.Top) < MARGIN_OF_ERROR)
                        {
                            if (Math.Abs(obj1.Item2.Right - obj2.Item2.Right) < MARGIN_OF_ERROR)
                            {
                                if (Math.Abs(obj1.Item2.Bottom - obj2.Item2.Bottom) < MARGIN_OF_ERROR)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }

                i_retValue = result;
                return i_retValue.Value;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Move the objects in a page in place.
        /// </summary>
        /// <param name="objectIndexes">Object indexes to move.</param>
        /// <param name="i_curPage">The i_current page.</param>
        private void MoveInPlace(int[] objectIndexes, int i_curPage)
        {
            try
            {
                // An empty list ends the method before any page lookup.
                if (objectIndexes.Length <= 0)
                {
                    return;
                }

                if (i_curPage <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_curPage");
                }

                // The object nearest the right or bottom edge is the one tested for cascading, and
                // its result decides the offset for the whole set.
                int targetObject = this.GetTargetObject(objectIndexes, i_curPage);

                // Stores the step count in the shared pasteCount, so the next paste's overlap
                // check begins from this offset.
                pasteCount = GetCascadeInfo(targetObject, i_curPage);
                // All in-place objects get the same shift, pasteCount times 15 device pixels on
                // each axis, which keeps their relative layout.
                double x = pasteCount * PASTE_X_OFFSET;
                double y = pasteCount * PASTE_Y_OFFSET;
                m_originalPdf.MoveObjects(i_curPage, objectIndexes, x, y);
            }
            catch (CIwException ex)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ex);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get the extreme target object among objects
        /// </summary>
        /// <param name="objectIndex">target movement object index</param>
        /// <param name="i_curPage">working page</param>
        /// <returns>object number</returns>
        private int GetTargetObject(int[] objectIndex, int i_curPage)
        {
            int i_retValue = 0;
            try
            {
                // Returns -1 for an empty list.
                i_retValue = INVALID_VALUE;
                if (0 == objectIndex.Length)
                {
                    return i_retValue;
                }

                if (i_curPage <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_curPage");
                }

                // The library returns the boxes in the order of the given indices, so
                // targetRects[i] belongs to objectIndex[i].
                IList<Rect> targetRects = m_originalPdf.GetObjectInfos(i_curPage, objectIndex).Select(x => x.Item2).ToList();

                Size pageSize = m_originalPdf.GetPageSize(i_curPage);
                // The starting value is the larger page side, so any box lying within the page is
                // below it.
                double minRight = Math.Max(pageSize.Width, pageSize.Height);
                for (int i = 0; i < targetRects.Count; i++)
                {
                    double rightMargin = pageSize.Width - targetRects[i].Right;
                    double bottomMargin = pageSize.Height - targetRects[i].Bottom;
                    // Each box is scored by its smaller gap to the right or bottom edge. On a 600
                    // by 800 page, a box with right 580 and bottom 300 scores 20 and beats one
                    // with right 550 and bottom 700, which scores 50.
                    double objRight = Math.Min(rightMargin, bottomMargin);
                    if (minRight > objRight)
                    {
                        minRight = objRight;
                        // The index returned is objectIndex[0] + i, which equals objectIndex[i]
                        // only when the indices run consecutively from the first one.
                        i_retValue = objectIndex[0] + i;
                    }
                }

                return i_retValue;
            }
            catch (CIwException ex)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ex);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Check whether the position is inside the object or on object's edges.
        /// </summary>
        /// <param name="i_pageNumber">Number of page to be edited.</param>
        /// <param name="i_objectIndex">Object whose boundaries are to be determined.</param>
        /// <param name="i_Position">Point that is to be checked whether it is inside the object or not.</param>
        /// <returns>Returns true if the object is hit or false otherwise</returns>
        public bool IsHit(int i_pageNumber, int i_objectIndex, Point i_Position)
        {
            bool? i_retValue = null;
            try
            {
                // The hit test is left to the library. Only negative indices are rejected here.
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), i_pageNumber, i_objectIndex, i_Position);

                bool returnValue = false;
                if (i_pageNumber <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageNumber");
                }

                if (i_objectIndex <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_objectIndex");
                }

                returnValue = m_originalPdf.IsEditObjectHit(i_pageNumber, i_objectIndex, i_Position);
                i_retValue = returnValue;
                return returnValue;
            }
            catch (CIwException ciwEx)
            {
                CDtPdfModelException exMessage = new CDtPdfModelException(ciwEx);
                CDtDefines.LogError(exMessage);
                throw exMessage;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), i_retValue);
            }
        }

        /// <summary>
        /// Gets the serialized contents text.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="i_elementIndexList">The element index list.</param>
        /// <returns>Serialized string</returns>
        public string GetSerializedContentsText(int i_pageIndex, IList<int> i_elementIndexList)
        {
            string outValue = string.Empty;
            try
            {
                // Logs through the logger directly. With no catch block, library exceptions reach
                // the caller without being converted or logged as errors.
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfObjectIF.GetSerializedContentsText", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_elementIndexList);

                if (i_elementIndexList == null)
                {
                    throw new ArgumentNullException("i_elementIndexList");
                }

                // The page index is not validated here and is passed through as given.
                outValue = m_originalPdf.GetSerializedContentsText(i_pageIndex, i_elementIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfObjectIF.GetSerializedContentsText", "Return = {0}", outValue);
            }

            return outValue;
        }

        /// <summary>
        /// Preparing the edit for Bates.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        /// <param name="i_objectIndexs">The object indexs.</param>
        private void prepareEditBatesObject(int i_pageIndex, int[] i_objectIndexs)
        {
            // Recursively visits the selected objects and cancels the Bates number on any Bates
            // object that contains text. Groups are ungrouped without undo, searched and then
            // regrouped.
            foreach (var objectIndex in i_objectIndexs)
            {
                // The type is read before any ungroup. A group therefore takes only the recursive
                // branch, because the Bates check below compares the same saved type.
                var objType = m_originalPdf.GetEditObjectType(i_pageIndex, objectIndex);
                if (objType == EditObjectType.Group)
                {
                    // Ungroup for bate stamp checking
                    int[] ungroupedOjbect = this.UngroupObjects(i_pageIndex, new int[] { objectIndex }, false);
                    this.prepareEditBatesObject(i_pageIndex, ungroupedOjbect);
                    this.GroupObjects(i_pageIndex, ungroupedOjbect, false);
                }

                if (objType == EditObjectType.BatesNumber)
                {
                    bool hasText = false;
                    // Only the direct members of the Bates object are checked; the first Text
                    // member is enough to cancel its number.
                    var batesObjs = m_originalPdf.GetEditBatesObjectInfos(i_pageIndex, objectIndex);
                    foreach (var batesObj in batesObjs)
                    {
                        if (batesObj.Item1 == EditObjectType.Text)
                        {
                            hasText = true;
                            break;
                        }
                    }

                    // Cancel Bates Number for valid Text in Edit Bates object
                    if (hasText) this.m_originalPdf.CancelBatesNumber(i_pageIndex, objectIndex);
                }
            }
        }
        #endregion "Private Methods"

        #region "Enum"
        /// <summary>
        /// Enumeration holds edit font operations.
        /// </summary>
        private enum CDtEditFontOperation
        {
            /// <summary>
            /// Gets or sets the font size value.
            /// </summary>
            Size,

            /// <summary>
            /// Gets or sets the font style value.
            /// </summary>
            Style,

            /// <summary>
            /// Gets or sets the font name value.
            /// </summary>
            FontName,

            /// <summary>
            /// Gets or sets the font color value.
            /// </summary>
            Color
        }
        #endregion //Enum
    }
}
