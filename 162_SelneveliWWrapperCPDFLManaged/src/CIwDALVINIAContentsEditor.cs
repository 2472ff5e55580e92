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
            String findDetails = GetType().FullName;
            return findDetails;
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
            IntPtr _retValue = dalviniaContentsEditor;
            return _retValue;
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
