using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// The class to perform editing operations for the page contents.
    /// </summary>
    /// <remarks>
    /// You can get this class by doing either of the especially following opration:
    /// <list type="number">
    /// 
    /// <item>
    /// Call the <see cref="GetContentsEditor"/> method to edit, add, or delete the content
    /// for the existing PDF page. This is because the <see cref="CIwDALVINIADocument"/> class
    /// represents the PDF document itself.
    /// </item>
    /// 
    /// <item>
    /// Call the <see cref="CIwDALVINIAPage.CreateContents"/> method to add new content to 
    /// the new PDF page. This is because the <see cref="CIwDALVINIAPage"/> class represents the
    /// PDF page.
    /// </item>
    /// 
    /// </list>
    /// </remarks>  
    public partial class CIwDALVINIAContentsEditor
    {
        #region private member variable

        /// <summary>
        /// Engine editor pointer. It is zero until Attach and zero again after Detach. It relies on
        /// the default zero when the pointer constructor runs.
        /// </summary>
        private IntPtr m_dalviniaContentsEditor;

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

        #region public constructor and destructor

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAContentsEditor(IntPtr i_dalviniaContentsEditor)
        {
            // No field is reset here. Attach succeeds because the field still holds its default
            // zero.
            String funcName = null;
            
            Exception exception = null;
            ArgumentNullException nullException = null;
            try
            {
                funcName = "CIwDALVINIAContentsEditor.CIwDALVINIAContentsEditor";//(CIwDALVINIAContentsEditor of 'CIwDALVINIAContentsEditor')

                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_dalviniaContentsEditor });
                
                // A zero pointer throws ArgumentNullException from Attach. It is rethrown
                // unchanged, and the end is still logged.
                Attach(i_dalviniaContentsEditor);
            }
            catch (ArgumentNullException e)
            {
                nullException = e;
                throw nullException;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAContentsEditor()
        {

            // Nothing is attached, so verifyAccessUnmanagedInstance throws until Attach is called.
            m_dalviniaContentsEditor = IntPtr.Zero;

            String funcName = null;
            funcName = "CIwDALVINIAContentsEditor.CIwDALVINIAContentsEditor";

            s_logger.LogFunctionStart(funcName, null, null);

            s_logger.LogFunctionEnd(funcName, null, null);
        }

        #endregion

        /// <summary>
        /// Returns only the full type name, never the pointer value.
        /// </summary>
        public override String ToString()
        {
            return GetType().FullName;
        }

        #region public method

        /// <summary>
        /// <para>Acquires an unmanaged instance of the ICNPLContentsEditor interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLContentsEditor already exists in this object.
        /// </exception>
        public void Attach(IntPtr i_attachContentsEditor)
        {
            String funcName = null;

            ArgumentNullException nullException = null;
            InvalidOperationException invalidOperationException = null;
            // There is no catch here. Exceptions leave Attach directly, after the finally block
            // logs the end.
            try
            {
                funcName = "CIwDALVINIAContentsEditor.Attach";//('Attach' of 'CIwDALVINIAContentsEditor')
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_attachContentsEditor });

                // A zero argument throws ArgumentNullException. An occupied field throws
                // InvalidOperationException and keeps the old pointer.
                if (IntPtr.Zero != i_attachContentsEditor)
                {
                    if (IntPtr.Zero == m_dalviniaContentsEditor)
                    {
                        m_dalviniaContentsEditor = i_attachContentsEditor;
                    }
                    else
                    {
                        invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
                else
                {
                    nullException = new ArgumentNullException("i_attachContentsEditor");
                    throw nullException;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return;
        }

        /// <summary>
        /// <para>Releases the unmanaged instance of the ICNPLContentsEditor interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <returns>An unmanaged instance of the ICNPLContentsEditor interface.</returns>  
        public IntPtr Detach()
        {
            IntPtr dalviniaContentsEditor = IntPtr.Zero;
            String funcName = null;

            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            funcName = "CIwDALVINIAContentsEditor.Detach";
            dalviniaContentsEditor = IntPtr.Zero;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                // With nothing attached, Detach throws InvalidOperationException, so it never
                // returns zero.
                if (IntPtr.Zero != m_dalviniaContentsEditor)
                {
                    dalviniaContentsEditor = m_dalviniaContentsEditor;
                    // Clearing the field passes ownership of the pointer to the caller.
                    m_dalviniaContentsEditor = IntPtr.Zero;
                }
                else
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }

            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                // The logged return value is zero when Detach threw.
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { dalviniaContentsEditor });
            }
            return dalviniaContentsEditor;
        }

        /// <summary>
        /// <para>Adds an object stored in the <see cref="CIwDALVINIAClipboard"/> object to the editing target page.</para>
        /// </summary>
        /// <remarks>
        /// <para>Obtain the <see cref="CIwDALVINIAClipboard"/> object from the <see cref="CIwDALVINIAPageShelf.CopyClipboard"/> 
        /// method of the <see cref="CIwDALVINIAPageShelf"/> object. </para> 
        /// <para>Call this method from the shelf that will add an object to the editing target page 
        /// (the shelf obtained by the <see cref="GetEditObjectShelf"/> method). </para> 
        /// <para>Set a vector value to p_Dx and p_Dy to move an object. These added objects become the object  
        /// in <see cref="IwDALVINIAPropertyAttributeInEditing.IW_DALVINIA_ATTRIBUTE_INEDIT"/> property attribute that has not
        /// yet been confirmed by the <see cref="CIwDALVINIAContentsEditor.OnMouseLDown(Int32,Int32,CIwPDLEvents)"/> method.</para>
        /// </remarks>
        /// <param name="i_dx">The X coordinate of a paste point in user space coordinates.</param>
        /// <param name="i_dy">The Y coordinate of a paste point in user space coordinates.</param>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        public CIwDALVINIAEditObject[] PasteObject(IW_DALVINIA_FIXED i_dx, IW_DALVINIA_FIXED i_dy)
        {
            // Passes null as the third argument and returns the overload's array reference as it
            // is.
            CIwDALVINIAEditObject[] CIwDALVINIAEditObjectList =
                    PasteObject(i_dx, i_dy, null);

            return CIwDALVINIAEditObjectList;
        }

        /// <summary>
        /// <para>Imposes another PDF page.</para>
        /// </summary>
        /// <remarks>
        /// <para>Call this method from the shelf that will add an object to the editing target page (the shelf obtained by the 
        /// <see cref="GetEditObjectShelf"/> method). </para> 
        /// This method imposes another PDF page on top of the editing target page.
        /// <para>Specification of page content described in page description language, trim box, 
        /// art box, bleed box, clip planes, and values other than the known object are not added.
        /// The imposed page is imposed on another page by converting into FormXObject. 
        /// The overlaid page and the overlaid page obey to those definitions, 
        /// and the overlaid page and the overlaid page obey to those definitions,
        ///  and the subsequent added object maintains the property to overlay.</para>
        /// <para>The order in which 
        /// attached files are added is the 
        /// page (order in the loaded document) of the imposed page (the imposed side of the attached file are in the end). 
        /// If there is an attached file with the same file name and binary size, it will not be added.</para>
        /// </remarks>
        /// <param name="i_sourcePage">The page information of the page to be pasted. It is necessary 
        /// to create this information in the same PDF document before calling this method.</param>
        /// <param name="io_objectNumber">The property attribute of the word object to be pasted. 
        /// Specify [null] to change all property attributes. Specify [IW_DALVINIA_PROPERTY_ATTRIBUTE_IN_EDITING] 
        /// to set the attribute to <see cref="IwDALVINIAPropertyAttributeInEditing.IW_DALVINIA_ATTRIBUTE_INEDIT"/>. 
        /// Specify [IW_DALVINIA_PROPERTY_ATTRIBUTE_COMPLETED] to leave the ischanged attribute as it is to set 
        /// <see cref="IwDALVINIAPropertyAttributeInEditing.IW_DALVINIA_ATTRIBUTE_COMPLETED"/>. The properties of 
        /// objects other than word objects will not be changed.</param>
        /// <param name="i_x">X coordinate of the imposition position on the current page. Specify [0] for 
        /// the left end of the page.</param>
        /// <param name="i_y">Y coordinate of the imposition position on the current page. Specify [0] for 
        /// the lower end of the page.</param>
        /// <param name="i_zoom">Scaling when drawn on the current page. Specify 1.25 in 25% times zooming 
        /// and 0.8 in 20% times reduction.</param>
        /// <param name="i_rotateAngle">The specified degrees become the degrees when drawn after the rotate on 
        /// the current page. Counterclockwise is positive.</param>
        /// <param name="i_clipLeft">The position of the left end taken in from the left of the page to be pasted. 
        /// Specify [0] for the left end of the page.</param>
        /// <param name="i_clipTop">The position of the upper end taken in from the top of the page to be pasted. 
        /// Specify [0] for the upper end of the page.</param>
        /// <param name="i_clipRight">The position of the right end taken in from the left of the page to be 
        /// pasted. Specify [page size width] for the right end of the page.</param>
        /// <param name="i_clipBottom">The position of the lower end taken in from the top of the page to be 
        /// pasted. Specify [page size height] for the lower end of the page.</param>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        public void ImposePage(Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_sourcePage, ref Int32? io_objectNumber, 
            IW_DALVINIA_FIXED i_x, IW_DALVINIA_FIXED i_y, IW_DALVINIA_FIXED i_zoom,
            Int32 i_rotateAngle, IW_DALVINIA_FIXED i_clipLeft, IW_DALVINIA_FIXED i_clipTop, 
            IW_DALVINIA_FIXED i_clipRight, IW_DALVINIA_FIXED i_clipBottom)
        {
            // Always passes true as the last argument. io_objectNumber travels by ref, so any
            // value the overload writes reaches the caller.
            ImposePage(i_sourcePage, ref io_objectNumber, i_x, i_y, i_zoom, i_rotateAngle, 
            i_clipLeft, i_clipTop, i_clipRight, i_clipBottom, true);
        }

        #region Contents editor

        /// <summary>
        /// Gets the number of objects in the editor.
        /// </summary>
        /// <returns>The number.</returns>
        public unsafe int GetLength()
        {
            const string mname = "CIwDALVINIAContentsEditor.GetLength";
            int result = 0;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->GetLength(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets an object of the editor.
        /// </summary>
        /// <param name="i_objectIndex">Index of the object.</param>
        /// <returns>Its wrapper, of the class of its type.</returns>
        public unsafe CIwDALVINIAEditObject GetObject(uint i_objectIndex)
        {
            const string mname = "CIwDALVINIAContentsEditor.GetObject";
            CIwDALVINIAEditObject result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr editObject;
                int type;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->GetObject(i_objectIndex, out editObject, out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = CIwDALVINIAEditObject.FromUnmanaged(editObject, (IwEditObjectType)type);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Removes an object; the page is written again unless the editor updates by hand.
        /// </summary>
        /// <param name="i_objectIndex">Index of the object.</param>
        /// <returns>True when it was removed.</returns>
        public unsafe bool RemoveObject(int i_objectIndex)
        {
            const string mname = "CIwDALVINIAContentsEditor.RemoveObject";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                result = RemoveObjects(new int[] { i_objectIndex });
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Removes objects; the page is written again unless the editor updates by hand.
        /// </summary>
        /// <param name="i_objectIndexArray">Indexes of the objects.</param>
        /// <returns>True when they were removed.</returns>
        public unsafe bool RemoveObjects(int[] i_objectIndexArray)
        {
            const string mname = "CIwDALVINIAContentsEditor.RemoveObjects";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->RemoveObjects(i_objectIndexArray, out detailedErrorCode);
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
        /// Moves objects by a displacement.
        /// </summary>
        /// <param name="i_TargetObjects">Indexes of the objects.</param>
        /// <param name="i_fxDisplacementX">Horizontal displacement.</param>
        /// <param name="i_fxDisplacementY">Vertical displacement.</param>
        /// <returns>True when they were moved.</returns>
        public unsafe bool MoveObjects(int[] i_TargetObjects, IW_DALVINIA_FIXED i_fxDisplacementX, IW_DALVINIA_FIXED i_fxDisplacementY)
        {
            const string mname = "CIwDALVINIAContentsEditor.MoveObjects";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->MoveObjects(i_TargetObjects, i_fxDisplacementX, i_fxDisplacementY, out detailedErrorCode);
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
        /// Sets whether the page is written only by UpdatePageContents (true) or after each change (false).
        /// </summary>
        /// <param name="bUpdatepageContentsByManual">True to update by hand.</param>
        public unsafe void SetManualUpdate(bool bUpdatepageContentsByManual)
        {
            const string mname = "CIwDALVINIAContentsEditor.SetManualUpdate";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->SetManualUpdate(bUpdatepageContentsByManual ? 1 : 0, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Makes a line object.
        /// </summary>
        /// <param name="i_startX">Start X.</param>
        /// <param name="i_startY">Start Y.</param>
        /// <param name="i_endX">End X.</param>
        /// <param name="i_endY">End Y.</param>
        /// <param name="i_state">Line state; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditLine CreateLine(IW_DALVINIA_FIXED i_startX, IW_DALVINIA_FIXED i_startY, IW_DALVINIA_FIXED i_endX, IW_DALVINIA_FIXED i_endY, CIwPathState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateLine";
            CIwDALVINIAEditLine result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateShape((int)IwEditObjectType.Line, i_startX, i_startY, i_endX, i_endY, pathStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditLine(editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a rectangle object.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <param name="i_state">Drawing state; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditRect CreateRect(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, CIwPathState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateRect";
            CIwDALVINIAEditRect result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateShape((int)IwEditObjectType.Rectangle, i_left, i_bottom, i_right, i_top, pathStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditRect(editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes an ellipse object in a rectangle.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <param name="i_state">Drawing state; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditEllipse CreateEllipse(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, CIwPathState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateEllipse";
            CIwDALVINIAEditEllipse result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateShape((int)IwEditObjectType.Ellipse, i_left, i_bottom, i_right, i_top, pathStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditEllipse((DALVINIA.ICNPLEditEllipse*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a rectangle object with rounded corners.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <param name="i_radiusX">Horizontal corner radius.</param>
        /// <param name="i_radiusY">Vertical corner radius.</param>
        /// <param name="i_state">Drawing state; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditRoundRect CreateRoundRect(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, IW_DALVINIA_FIXED i_radiusX, IW_DALVINIA_FIXED i_radiusY, CIwPathState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateRoundRect";
            CIwDALVINIAEditRoundRect result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateRoundRect(i_left, i_top, i_right, i_bottom, i_radiusX, i_radiusY, pathStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditRoundRect((DALVINIA.ICNPLEditRoundRect*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a polyline or polygon object.
        /// </summary>
        /// <param name="i_dataNumber">Number of points.</param>
        /// <param name="i_pointData">The points, x and y one after another.</param>
        /// <param name="i_closedFigure">True for a closed figure.</param>
        /// <param name="i_state">Drawing state; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditPolyShape CreatePolyShape(int i_dataNumber, IW_DALVINIA_FIXED[] i_pointData, bool i_closedFigure, CIwPathState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreatePolyShape";
            CIwDALVINIAEditPolyShape result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_pointData == null)
                {
                    throw new ArgumentNullException("i_pointData");
                }
                if (i_dataNumber < 0 || i_dataNumber * 2 > i_pointData.Length)
                {
                    throw new ArgumentOutOfRangeException("i_dataNumber");
                }
                int[] points = new int[i_dataNumber * 2];
                for (int index = 0; index < points.Length; index++)
                {
                    points[index] = i_pointData[index];
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreatePolyShape(points, i_closedFigure ? 1 : 0, pathStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditPolyShape((DALVINIA.ICNPLEditPolyShape*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes an image object of an image file, stretched over a rectangle.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <param name="i_filePath">The image file.</param>
        /// <param name="i_imageState">Rotation and transparency; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditImage CreateImage(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, String i_filePath, CIwImageState i_imageState)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateImage";
            CIwDALVINIAEditImage result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_filePath == null)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                IW_IMAGE_STATE imageState;
                IW_IMAGE_STATE* imageStatePointer = null;
                if (i_imageState != null)
                {
                    i_imageState.ToUnmanaged(&imageState);
                    imageStatePointer = &imageState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateImage(i_left, i_top, i_right, i_bottom, i_filePath, null, 0, imageStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditImage((DALVINIA.ICNPLEditImage*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes an image object of image file bytes, stretched over a rectangle.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <param name="i_imageBuffer">The image file bytes.</param>
        /// <param name="i_imageFormat">Their format.</param>
        /// <param name="i_imageState">Rotation and transparency; null for the defaults.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditImage CreateImage(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, ref byte[] i_imageBuffer, IwImageFormat i_imageFormat, CIwImageState i_imageState)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateImage";
            CIwDALVINIAEditImage result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_imageBuffer == null)
                {
                    throw new ArgumentNullException("i_imageBuffer");
                }
                IW_IMAGE_STATE imageState;
                IW_IMAGE_STATE* imageStatePointer = null;
                if (i_imageState != null)
                {
                    i_imageState.ToUnmanaged(&imageState);
                    imageStatePointer = &imageState;
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateImage(i_left, i_top, i_right, i_bottom, null, i_imageBuffer, (int)i_imageFormat, imageStatePointer, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditImage((DALVINIA.ICNPLEditImage*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a text object on a baseline.
        /// </summary>
        /// <param name="i_baselineX">X of the start of the baseline.</param>
        /// <param name="i_baselineY">Y of the baseline.</param>
        /// <param name="i_text">The text.</param>
        /// <param name="i_state">Transparency and states of the runs of characters; null for the defaults.</param>
        /// <param name="i_bFontEmbed">Whether the font is embedded.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditText CreateText(IW_DALVINIA_FIXED i_baselineX, IW_DALVINIA_FIXED i_baselineY, string i_text, CIwTextState i_state, bool i_bFontEmbed)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateText";
            CIwDALVINIAEditText result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_TEXT_STATE textState;
                IW_TEXT_STATE* textStatePointer = null;
                if (i_state != null)
                {
                    i_state.ToUnmanaged(&textState);
                    textStatePointer = &textState;
                }
                try
                {
                    IntPtr editObject;
                    uint detailedErrorCode;
                    ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateText(i_baselineX, i_baselineY, i_text, textStatePointer, i_bFontEmbed ? 1 : 0, out editObject, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = new CIwDALVINIAEditText((DALVINIA.ICNPLEditText*)editObject);
                }
                finally
                {
                    if (textStatePointer != null)
                    {
                        CIwTextState.ReleaseUnmanaged(textStatePointer);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Puts objects into a group, at the place of the first of them.
        /// </summary>
        /// <param name="i_pstTargetObject">Indexes of the objects.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditGroup CreateGroup(int[] i_pstTargetObject)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateGroup";
            CIwDALVINIAEditGroup result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateGroup(i_pstTargetObject, (int)IwEditObjectType.Group, 0, null, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditGroup((DALVINIA.ICNPLEditGroup*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Puts objects into a form group, at the place of the first of them.
        /// </summary>
        /// <param name="i_pstTargetObject">Indexes of the objects.</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditGroup CreateFormGroup(int[] i_pstTargetObject)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateFormGroup";
            CIwDALVINIAEditGroup result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateGroup(i_pstTargetObject, (int)IwEditObjectType.Group, 1, null, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditGroup((DALVINIA.ICNPLEditGroup*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Puts objects into a bates number object with its text.
        /// </summary>
        /// <param name="i_targetObjects">Indexes of the objects.</param>
        /// <param name="i_state">The bates number (its text).</param>
        /// <returns>The object.</returns>
        public unsafe CIwDALVINIAEditBatesNumber CreateBatesNumber(int[] i_targetObjects, CIwBatesNumberState i_state)
        {
            const string mname = "CIwDALVINIAContentsEditor.CreateBatesNumber";
            CIwDALVINIAEditBatesNumber result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_state == null)
                {
                    throw new ArgumentNullException("i_state");
                }
                IntPtr editObject;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CreateGroup(i_targetObjects, (int)IwEditObjectType.BatesNumber, 0, i_state.Contents, out editObject, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditBatesNumber((DALVINIA.ICNPLEditBatesNumber*)editObject);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Takes a group apart: its objects take its place.
        /// </summary>
        /// <param name="i_index">Index of the group.</param>
        /// <returns>True when it was taken apart.</returns>
        public unsafe bool CancelGroup(int i_index)
        {
            const string mname = "CIwDALVINIAContentsEditor.CancelGroup";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CancelGroup(i_index, (int)IwEditObjectType.Group, out detailedErrorCode);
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
        /// Takes a bates number apart: its objects take its place.
        /// </summary>
        /// <param name="i_index">Index of the bates number.</param>
        /// <returns>True when it was taken apart.</returns>
        public unsafe bool CancelBatesNumber(int i_index)
        {
            const string mname = "CIwDALVINIAContentsEditor.CancelBatesNumber";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CancelGroup(i_index, (int)IwEditObjectType.BatesNumber, out detailedErrorCode);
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
        /// Moves an object in the drawing order.
        /// </summary>
        /// <param name="i_index">Index of the object.</param>
        /// <param name="i_OverlapOrder">Where it goes.</param>
        public unsafe void ChangeOverlapOrder(int i_index, IwOverlapOrder i_OverlapOrder)
        {
            const string mname = "CIwDALVINIAContentsEditor.ChangeOverlapOrder";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->ChangeOverlapOrder(i_index, (int)i_OverlapOrder, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Keeps copies of objects for pasting.
        /// </summary>
        /// <param name="i_TargetObjects">Indexes of the objects.</param>
        /// <returns>True when they were kept.</returns>
        public unsafe bool CopyObject(int[] i_TargetObjects)
        {
            const string mname = "CIwDALVINIAContentsEditor.CopyObject";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CopyObject(i_TargetObjects, 0, out detailedErrorCode);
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
        /// Keeps copies of objects for pasting and removes them.
        /// </summary>
        /// <param name="i_TargetObjects">Indexes of the objects.</param>
        /// <returns>True when they were kept.</returns>
        public unsafe bool CutObject(int[] i_TargetObjects)
        {
            const string mname = "CIwDALVINIAContentsEditor.CutObject";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->CopyObject(i_TargetObjects, 1, out detailedErrorCode);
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
        /// Adds copies of the objects last copied in a document (the editor's own when null), moved by a displacement.
        /// </summary>
        /// <param name="i_dx">Horizontal displacement.</param>
        /// <param name="i_dy">Vertical displacement.</param>
        /// <param name="i_sourceDocument">The document they were copied in; null for this one.</param>
        /// <returns>The objects added.</returns>
        public unsafe CIwDALVINIAEditObject[] PasteObject(IW_DALVINIA_FIXED i_dx, IW_DALVINIA_FIXED i_dy, CIwDALVINIADocument i_sourceDocument)
        {
            const string mname = "CIwDALVINIAContentsEditor.PasteObject";
            CIwDALVINIAEditObject[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr[] editObjects;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->PasteObject(i_dx, i_dy, i_sourceDocument == null ? IntPtr.Zero : i_sourceDocument.p_m_dalviniaDocument, out editObjects, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAEditObject[editObjects.Length];
                for (int index = 0; index < editObjects.Length; index++)
                {
                    int type;
                    errorCode = ((DALVINIA.ICNPLEditObject*)editObjects[index])->GetObjectType(out type, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result[index] = CIwDALVINIAEditObject.FromUnmanaged(editObjects[index], (IwEditObjectType)type);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Writes the objects of the editor to the page (or the appearance it edits).
        /// </summary>
        public unsafe void UpdatePageContents()
        {
            const string mname = "CIwDALVINIAContentsEditor.UpdatePageContents";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->UpdatePageContents(out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Draws another page of the document onto the edited page as an object (lower left corner at x, y).
        /// </summary>
        /// <param name="i_sourcePage">The page drawn.</param>
        /// <param name="io_objectNumber">Object number of the imposed page; kept as given.</param>
        /// <param name="i_x">X of the lower left corner.</param>
        /// <param name="i_y">Y of the lower left corner.</param>
        /// <param name="i_zoom">Scale; used when i_valid.</param>
        /// <param name="i_rotateAngle">Rotation in 1/1000 degrees, a multiple of 90000.</param>
        /// <param name="i_clipLeft">Clip left (all zero: no clip).</param>
        /// <param name="i_clipTop">Clip top.</param>
        /// <param name="i_clipRight">Clip right.</param>
        /// <param name="i_clipBottom">Clip bottom.</param>
        /// <param name="i_valid">Whether i_zoom applies (else the page keeps its size).</param>
        public unsafe void ImposePage(Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_sourcePage, ref Int32? io_objectNumber, IW_DALVINIA_FIXED i_x, IW_DALVINIA_FIXED i_y, IW_DALVINIA_FIXED i_zoom, Int32 i_rotateAngle, IW_DALVINIA_FIXED i_clipLeft, IW_DALVINIA_FIXED i_clipTop, IW_DALVINIA_FIXED i_clipRight, IW_DALVINIA_FIXED i_clipBottom, bool i_valid)
        {
            const string mname = "CIwDALVINIAContentsEditor.ImposePage";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_sourcePage == null)
                {
                    throw new ArgumentNullException("i_sourcePage");
                }
                IW_DALVINIA_FIXED zoom = i_valid ? i_zoom : new IW_DALVINIA_FIXED(IW_DALVINIA_FIXED.ONE);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLContentsEditor*)m_dalviniaContentsEditor)->ImposePage(i_sourcePage.p_m_dalviniaPage, i_x, i_y, zoom, i_rotateAngle, i_clipLeft, i_clipTop, i_clipRight, i_clipBottom, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        #endregion Contents editor

        #endregion

        #region private method

        /// <summary>
        /// Throws InvalidOperationException while no editor pointer is attached.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {
                if (IntPtr.Zero == m_dalviniaContentsEditor)
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always throws CIwAPIException and never returns normally. The error code is cast to
        /// IwErrorCode without a range check.
        /// </summary>
        private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            Exception exception = null;
            CIwAPIException e = null;
            try
            {
                IwErrorCode mwErrorCode = (IwErrorCode)i_errorCode;
                e = new CIwAPIException(mwErrorCode, i_detailedErrorCode);
                throw e;
            }
            catch (Exception ex)
            {
                exception = ex;
                throw exception;
            }
            finally
            {
            }
        }


        #endregion
    }
}
