using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// The class to edit a PDF document.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Class to perform the following operations for PDF files:
    /// <list type="bullet">
    /// <item>Splitting PDF files on a per page basis</item>
    /// <item>Combining PDF files to a single PDF file.</item>
    /// <item>Extracting, inserting, and deleting pages</item>
    /// <item>Extracting, inserting, and deleting attached files</item>
    /// </list>
    /// </para>
    /// <para>
    /// It is able to edit the following information of the document:
    /// <list type="bullet">
    /// <item>form fields information</item>
    /// <item>annotation object information</item>
    /// <item>annotation ComboBox information</item>
    /// <item>annotation button information</item>
    /// <item>annotation text information</item>
    /// <item>digital signature information</item>
    /// <item>bookmark information</item>
    /// <item>reasonably digital ID information of the document</item>
    /// <item>outlines information</item>
    /// <item>metadata information of the document</item>
    /// <item>dictionaryial data information</item>
    /// </list>
    /// </para>
    /// <para>
    /// You can get an instance of this class from various methods on the <see cref="CIwDALVINIAFactory"/> class.
    /// To create a new PDF document, you must do the following:
    /// </para>
    /// <para>
    /// 1. Call the <see cref="CIwDALVINIAFactory.CreateDocument"/> method to create a new PDF document object.
    /// </para>
    /// <para>
    /// 2. Obtain the <see cref="CIwDALVINIAPage"/> object from the <see cref="CIwDALVINIAPageShelf"/> object included in the 
    ///    document object you created in Step 1
    /// </para>
    /// <para>
    /// 3. Call the <see cref="CIwDALVINIAPage.CreateContents"/> method to create a new PDF page to the page object obtained
    ///    in Step 2.
    /// </para>
    /// <para>
    /// This method returns a <see cref="CIwDALVINIAContentsEditor"/> object. To draw a picture or text on the PDF page, add a
    /// drawing object (line, rectangle, ellipse, image, text) to the
    /// <see cref="CIwDALVINIAContentsEditor.CIwDALVINIAEditObjectShelf"/> included in the returned <see cref="CIwDALVINIAContentsEditor"/>
    /// object.
    /// </para>
    /// <para>
    /// 4. Repeat the steps 2 and 3 for the number of pages you want to create.
    /// </para>
    /// <para>
    /// 5. Call the <see cref="Save(string)"/> method to save the PDF document.
    /// </para>
    /// <para>
    /// 6. Call the <see cref="Dispose()"/> method to delete the PDF document.
    /// </para>
    /// <example>
    /// <para>The following sample code creates a PDF document containing one page. 
    /// This document contains one line and one 'A' text string on the PDF page.</para>
    /// <code lang="C#">
    /// // Initialize the Middleware.
    /// using(CIwDALVINIAInitializeManager dalviniaInitializeManager = new CIwDALVINIAInitializeManager())
    /// {
    ///
    ///    // Create the PDF document.
    ///    CIwDALVINIADocument dalviniaDocument = CIwDALVINIAFactory.p_Instance.CreateDocument();
    ///
    ///    // Get the PDF page shelf.
    ///    CIwDALVINIAPageShelf dalviniaPageShelf = dalviniaDocument.p_PageShelf;
    ///    if(0 < dalviniaPageShelf.Count)
    ///    {
    ///       MessageBox.Show("This document has no page", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    ///       return;
    ///    }
    ///
    ///
    ///    // The number of pages, X / Y into which the center point is delicately turned, graphics setting of pages
    ///    IwDALVINIAStandardPageSize defType = IwDALVINIAStandardPageSize.IW_DALVINIA_STANDARD_PAGE_SIZE_A4;
    ///    int portFlg = CIwDALVINIAPage.IW_DALVINIA_PAGE_PORTRAIT;
    ///    IW_DALVINIA_FFIXED zoomRateX = new IW_DALVINIA_FFIXED(1.0f);
    ///    IW_DALVINIA_FFIXED zoomRateY = new IW_DALVINIA_FFIXED(1.0f);
    ///    IW_DALVINIA_FFIXED zoomRateDecPointX = new IW_DALVINIA_FFIXED(0.0f);
    ///    IW_DALVINIA_FFIXED zoomRateDecPointY = new IW_DALVINIA_FFIXED(0.0f);
    ///
    ///    // Add the page to the document.
    ///    CIwDALVINIAPage dalviniaPage = dalviniaPageShelf.AddAsCreatePageInfo(
    ///       defType, portFlg, zoomRateX, zoomRateY, zoomRateDecPointX, zoomRateDecPointY);
    ///
    ///    // Create a PDF page.
    ///    CIwDALVINIAContentsEditor dalviniaContentsEditor = dalviniaPage.CreateContents();
    ///
    ///    // Get the shelf that contains drawing objects.
    ///    CIwDALVINIAEditObjectShelf dalviniaEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf;
    ///
    ///    // Create an instance to set to the CIwDALVINIAAffineMatrix.
    ///    IW_DALVINIA_AFFINE_MATRIX affineMatrix = new IW_DALVINIA_AFFINE_MATRIX();
    ///    affineMatrix.unit = (uint)
    ///       (CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALSCALINGFACTOR |
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALSCALINGFACTOR |
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALSKEWCOEFFICIENT |
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALSKEWCOEFFICIENT |
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALTRANSFERCOEFFICIENT |
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALTRANSFERCOEFFICIENT);
    ///    affineMatrix.m[0] = 1.0f;
    ///    affineMatrix.m[1] = 0.0f;
    ///    affineMatrix.m[2] = 0.0f;
    ///    affineMatrix.m[3] = 1.0f;
    ///    affineMatrix.m[4] = 0.0f;
    ///    affineMatrix.m[5] = 0.0f;
      ///
    ///    // Draw a line.
    ///    IW_DALVINIA_LINE_DRAW_INFO lineDrawInfo = new IW_DALVINIA_LINE_DRAW_INFO();
    ///    lineDrawInfo.eventId = "";
    ///    lineDrawInfo.unit = (uint)
    ///       (CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINEWIDTH |
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINECAP |
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINEJOIN |
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_DASHINFO_UNIT);
    ///    lineDrawInfo.lineWidth = new IW_DALVINIA_FIXED(5.0f);
    ///    lineDrawInfo.lineCap = CIwDALVINIALine.IW_DALVINIA_LINE_CAP_BUTT_END;
    ///    lineDrawInfo.lineJoin = CIwDALVINIALine.IW_DALVINIA_LINE_JOIN_MITER_JOIN;
    ///    lineDrawInfo.dashInfo = new IW_DALVINIA_LINE_DASH_INFO();
    ///    lineDrawInfo.dashInfo.unit = 0;
    ///    lineDrawInfo.dashInfo.dashArray = IntPtr.Zero;
    ///    lineDrawInfo.dashInfo.dashArraySize = 0;
    ///    lineDrawInfo.dashInfo.dashPhase = new IW_DALVINIA_FIXED(0.0f);
    ///    lineDrawInfo.routeLineInfo = IntPtr.Zero;
    ///    lineDrawInfo.routeLineInfoSize = 0;
    ///    lineDrawInfo.controlPointInfo = IntPtr.Zero;
    ///    lineDrawInfo.controlPointInfoSize = 0;
    ///    IW_DALVINIA_LINE_COLOR_INFO lineColor = new IW_DALVINIA_LINE_COLOR_INFO();
    ///    lineColor.colorSpaceId = "";
    ///    lineColor.componentNum = 3;
    ///    lineColor.componentValue = Marshal.AllocHGlobal(12); // size of float * 3 components = 12
    ///    Marshal.Copy(new float[3] { 1.0f, 0.0f, 0.0f }, 0, lineColor.componentValue, 3);
    ///
    ///    // Dispose the COM object.
    ///    Marshal.FreeHGlobal(lineColor.componentValue);
    ///
    ///    // Dispose the COM object.
    ///    dalviniaEditObjectShelf.Dispose();
    ///
    ///    // Dispose the COM object.
    ///    dalviniaContentsEditor.Dispose();
    ///
    ///    // Save the PDF document.
    ///    dalviniaDocument.Save("Output.pdf");
    ///
    ///    // Dispose the COM object.
    ///    dalviniaDocument.Dispose();
    /// }
    /// <para /><para /><para />
    /// </code>
    /// <code lang="VBNET">
    /// ' Initialize the Middleware.
    /// Using dalviniaInitializeManager As New CIwDALVINIAInitializeManager()
    /// 
    ///   ' Create the PDF document.
    ///   Dim dalviniaDocument As CIwDALVINIADocument = CIwDALVINIAFactory.p_Instance.CreateDocument()
    /// 
    ///   ' Get the PDF page shelf.
    ///   Dim dalviniaPageShelf As CIwDALVINIAPageShelf = dalviniaDocument.p_PageShelf
    ///   If 0 < dalviniaPageShelf.Count Then
    ///     MessageBox.Show("This document has no page", "Error", MessageBoxButtons.OK, MessageBoxIcon.[Error])
    ///     Return
    ///   End If
    /// 
    ///   ' The number of pages, X / Y into which the center point is delicately turned, graphics setting of pages
    ///   Dim defType As IwDALVINIAStandardPageSize = IwDALVINIAStandardPageSize.IW_DALVINIA_STANDARD_PAGE_SIZE_A4
    ///   Dim portFlg As Integer = CIwDALVINIAPage.IW_DALVINIA_PAGE_PORTRAIT
    ///   Dim zoomRateX As New IW_DALVINIA_FFIXED(1.0F)
    ///   Dim zoomRateY As New IW_DALVINIA_FFIXED(1.0F)
    ///   Dim zoomRateDecPointX As New IW_DALVINIA_FFIXED(0.0F)
    ///   Dim zoomRateDecPointY As New IW_DALVINIA_FFIXED(0.0F)
    /// 
    ///   ' Add the page to the document.
    ///   Dim dalviniaPage As CIwDALVINIAPage = dalviniaPageShelf.AddAsCreatePageInfo(defType, portFlg, zoomRateX, zoomRateY, _
    ///       zoomRateDecPointX, zoomRateDecPointY)
    /// 
    ///   ' Create a PDF page.
    ///   Dim dalviniaContentsEditor As CIwDALVINIAContentsEditor = dalviniaPage.CreateContents()
    /// 
    ///   ' Get the shelf that contains drawing objects.
    ///   Dim dalviniaEditObjectShelf As CIwDALVINIAEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf
    /// 
    ///   ' Create an instance to set to the CIwDALVINIAAffineMatrix.
    ///   Dim affineMatrix As New IW_DALVINIA_AFFINE_MATRIX()
    ///   affineMatrix.unit = CUInt((CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALSCALINGFACTOR Or _
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALSCALINGFACTOR Or _
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALSKEWCOEFFICIENT Or _
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALSKEWCOEFFICIENT Or _
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_HORIZONTALTRANSFERCOEFFICIENT Or _
    ///       CIwDALVINIAAffineMatrix.IW_DALVINIA_AFFINE_UNIT.IW_DALVINIA_AFFINE_UNIT_VERTICALTRANSFERCOEFFICIENT))
    ///   affineMatrix.m(0) = 1.0F
    ///   affineMatrix.m(1) = 0.0F
    ///   affineMatrix.m(2) = 0.0F
    ///   affineMatrix.m(3) = 1.0F
    ///   affineMatrix.m(4) = 0.0F
    ///   affineMatrix.m(5) = 0.0F
    /// 
    ///   ' Draw a line.
    ///   Dim lineDrawInfo As New IW_DALVINIA_LINE_DRAW_INFO()
    ///   lineDrawInfo.eventId = ""
    ///   lineDrawInfo.unit = CUInt((CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINEWIDTH Or _
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINECAP Or _
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_LINEJOIN Or _
    ///       CIwDALVINIALine.IW_DALVINIA_LINE_UNIT.IW_DALVINIA_LINE_UNIT_DASHINFO_UNIT))
    ///   lineDrawInfo.lineWidth = New IW_DALVINIA_FIXED(5.0F)
    ///   lineDrawInfo.lineCap = CIwDALVINIALine.IW_DALVINIA_LINE_CAP_BUTT_END
    ///   lineDrawInfo.lineJoin = CIwDALVINIALine.IW_DALVINIA_LINE_JOIN_MITER_JOIN
    ///   lineDrawInfo.dashInfo = New IW_DALVINIA_LINE_DASH_INFO()
    ///   lineDrawInfo.dashInfo.unit = 0
    ///   lineDrawInfo.dashInfo.dashArray = IntPtr.Zero
    ///   lineDrawInfo.dashInfo.dashArraySize = 0
    ///   lineDrawInfo.dashInfo.dashPhase = New IW_DALVINIA_FIXED(0.0F)
    ///   lineDrawInfo.routeLineInfo = IntPtr.Zero
    ///   lineDrawInfo.routeLineInfoSize = 0
    ///   lineDrawInfo.controlPointInfo = IntPtr.Zero
    ///   lineDrawInfo.controlPointInfoSize = 0
    ///   Dim lineColor As New IW_DALVINIA_LINE_COLOR_INFO()
    ///   lineColor.colorSpaceId = ""
    ///   lineColor.componentNum = 3
    ///   lineColor.componentValue = Marshal.AllocHGlobal(12)
    ///   ' size of float * 3 components = 12
    ///   Marshal.Copy(New Single() {1.0F, 0.0F, 0.0F}, 0, lineColor.componentValue, 3)
    /// 
    ///   ' Dispose the COM object.
    ///   Marshal.FreeHGlobal(lineColor.componentValue)
    /// 
    ///   ' Dispose the COM object.
    ///   dalviniaEditObjectShelf.Dispose()
    /// 
    ///   ' Dispose the COM object.
    ///   dalviniaContentsEditor.Dispose()
    /// 
    ///   ' Save the PDF document.
    ///   dalviniaDocument.Save("Output.pdf")
    /// 
    ///   ' Dispose the COM object.
    ///   dalviniaDocument.Dispose()
    /// End Using
    /// <para /> /
    /// </code>
    /// </example>
    /// </para>
    /// </remarks>   
    public partial class CIwDALVINIADocument : IDisposable
    {
        #region private member variable

        /// <summary>
        /// Set once the explicit dispose path has run. verifyAccessBeforeDispose reads it, so every
        /// public call made after Dispose throws ObjectDisposedException instead of reaching the
        /// engine.
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// Handle of the loaded library. Zero means nothing is loaded, and unload then does
        /// nothing. It is cleared only after FreeLibrary succeeds.
        /// </summary>
        private IntPtr m_module;

        /// <summary>
        /// Engine document pointer. Zero means no document is attached. Attach fills it only while
        /// it is zero, and Detach hands it back and resets it to zero.
        /// </summary>
        private IntPtr m_dalviniaDocument;

        /// <summary>
        /// Stays null until a shelf is assigned. The constructors reset it before anything else
        /// runs.
        /// </summary>
        private CIwDALVINIAAttachedFileShelf m_AttachedFileShelf;

        /// <summary>
        /// One logger shared by every instance, under the "PDM" category.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

        #region constructor and destructor

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// <para>This constructor is used internally. To create a new class instance use
        /// the method of <see cref="CIwDALVINIAFactory"/> class.</para>
        /// </remarks> 
        internal CIwDALVINIADocument(IntPtr i_DALVINIADocument)
        {
            // The fields are reset before Attach because Attach reads m_isDisposed and refuses a
            // non-zero m_dalviniaDocument.
            m_isDisposed = false;
            m_module = IntPtr.Zero;
            m_dalviniaDocument = IntPtr.Zero;
            m_AttachedFileShelf = null;

            // Attach throws ArgumentNullException for a zero pointer, so this constructor never
            // yields an instance without an engine document.
            Attach(i_DALVINIADocument);
        }

        
        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIADocument()
        {
            // This constructor starts with no document attached. Any later call that needs the
            // engine document fails until one is attached or created.
            m_isDisposed = false;
            m_module = IntPtr.Zero;
            m_dalviniaDocument = IntPtr.Zero;
            m_AttachedFileShelf = null;
            String funcName = null;
            try
            {
                funcName = "CIwDALVINIADocument.CIwDALVINIADocument";
                s_logger.LogFunctionStart(funcName, null, null);

                // Whatever load raises leaves the constructor. The end of the call is still logged
                // by the finally block.
                load();
            }
            catch (CIwInitializationException e)
            {
                throw e;
            }
            catch (InvalidOperationException e)
            {
                throw e;
            }
            catch	(Exception e)
			{
		        throw e;
			}
			finally
			{
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        
        /// <summary>
        /// <para>Destructor</para>
        /// </summary>   
        ~CIwDALVINIADocument()
        {
            // The finalizer passes false, so finalize runs instead of destruct.
            Dispose(false);
        }


        /// <summary>
        /// <para>Destructor</para>
        /// </summary>   
        private void destruct()
        {
            String funcName = null;
            try
            {
                // The explicit dispose path logs under the "~" name. The finalizer path logs under
                // the "!" name.
                funcName = "CIwDALVINIADocument.~CIwDALVINIADocument";
                s_logger.LogFunctionStart(funcName, null, null);
            }
            catch (CIwTerminationException e)
            {
                throw e;
            }
            catch (InvalidOperationException e)
            {
                throw e;
            }
            catch	(Exception e)
			{
		        throw e;
			}
			finally
			{
                // unload sits in finally so the library is freed even if logging throws. The flag
                // is set before unload, so a second Dispose skips it, and the object counts as
                // disposed even if unload throws.
                if(!m_isDisposed)
                {
                    m_isDisposed = true;

                    unload();
                }
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }


        /// <summary>
        /// <para>Destructor</para>
        /// </summary>
        /// <remarks>
        ///  It clears the engine resource. This method is called, when this object is discarded
        /// discretionarily by the user.
        /// </remarks>   
        [HandleProcessCorruptedStateExceptions]   
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // True only from the public Dispose. False only from the finalizer.
            if (disposing)
			{
                destruct();
            }
			else
			{
                finalize();
			}
        }
        

        /// <summary>
        /// <para>Destructor</para>
        /// </summary>
        /// <remarks>
        ///  It clears the engine resource. This method is called, when this object is discarded
        /// discretionarily by the user.
        /// </remarks>   
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization keeps the finalizer from running finalize and unload a
            // second time after a successful Dispose.
            GC.SuppressFinalize(this); 
        }


        /// <summary>
        /// <para>Destructor</para>
        /// </summary>
        private void finalize()
        {
            String funcName = null;
            try
            {
                funcName = "CIwDALVINIADocument.!CIwDALVINIADocument";
                s_logger.LogFunctionStart(funcName, null, null);
                
                // Reaching the finalizer undisposed while still holding an engine document raises
                // InvalidOperationException. A document that was detached first does not raise it.
                if (!m_isDisposed)
                {
                    if (IntPtr.Zero != m_dalviniaDocument)
                    {
                        InvalidOperationException invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // unload runs whichever way the try block ends. It does nothing when m_module is
                // already zero.
                unload();
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }
        

        #endregion

        #region public method

        /// <summary>
        /// Returns only the full type name, never the pointer value.
        /// </summary>
        public override String ToString()
        {
            String findDetails = GetType().FullName;
            return findDetails;
        }



        /// <summary>
        /// <para>Creates a new PDF document.</para>
        /// </summary>
        /// <remarks>
        /// <para>Call the <see cref="CIwDALVINIAFactory.CreateDocument"/> method to create a new PDF document. </para> 
        /// </remarks>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        public void CreateDALVINIADocument()
        {
            String funcName = null;
            Exception exception = null;
            try
            {
                funcName = "CIwDALVINIADocument.CreateDALVINIADocument";
                s_logger.LogFunctionStart(funcName, null, null);

                // The disposed check comes first, so a disposed instance throws
                // ObjectDisposedException before any engine call.
                verifyAccessBeforeDispose();
                createDALVINIADocument();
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
        /// <para>Delete an existing PDF document.</para>
        /// </summary>
        /// <remarks>
        /// <para>Call the <see cref="CIwDALVINIAFactory.DeleteDocument"/> method to delete a PDF document. </para> 
        /// </remarks>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        public void DeleteDALVINIADocument()
        {
            String funcName = null;
            Exception exception = null;
            try
            {
                funcName = "CIwDALVINIADocument.DeleteDALVINIADocument";
                s_logger.LogFunctionStart(funcName, null, null);

                // The disposed check comes first, so a disposed instance throws
                // ObjectDisposedException before any engine call.
                verifyAccessBeforeDispose();
                deleteDALVINIADocument();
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
        /// <para>Insert pages from a specified PDF file.</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// Only input file with simple structure can be assumed as available 
        /// as input file.
        /// </para>
        /// <para>
        /// Simple structure means the following condition.
        ///  1. The input file has no indirect object.
        ///  2. There is no input file item A whose object in the form
        /// dictionary is recorded as/uses object in	other form dictionary.
        /// </para>
        /// <para>
        /// The page of the input file where color space dictionary is written is O.K.
        /// <seealso cref="CIwDALVINIADocument.InsertPages"/> method does not support
        /// the operation to edit the message part.
        /// </para>
        /// </remarks>
        /// <param name="i_startPage">Import starting page number.</param>
        /// <param name="io_documentSource">Original document having pages to import.</param>
        /// <param name="i_insertPageAfter">The page number of the output file after which pages are inserted. To 
        /// insert at the beginning of the input file page, it is specified at 0.</param>
        /// <param name="i_numPages">Number of import pages.</param>
        /// <param name="i_insertPagesMode">Insert mode. Designate IW_DALVINIA_DOC_INSERT_1STBOOKMARK, IW_DALVINIA_DOC_INSERT_INTERMEDIATEBOOKMARK.</param>
        /// <param name="i_bookmarks">Set outline. set [TRUE] if copy outline, and set [FALSE] if does not copy outline.</param>
        /// <param name="i_externalizePageList">The setting whether or not to convert into FormXObject.</param>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        /// <seealso cref="CIwDALVINIADocument.InsertPages"/>
        public void InsertPages(Int32 i_insertPageAfter, CIwDALVINIADocument io_documentSource, 
            Int32 i_startPage, Int32 i_numPages, 
            [MarshalAs(UnmanagedType.U1)]bool i_bookmarks, IwInsertPagesMode i_insertPagesMode,
            bool[] i_externalizePageList)
        {
            // This overload always passes true for i_changeToStamp.
            InsertPages(i_insertPageAfter, io_documentSource, i_startPage, i_numPages, 
                        i_bookmarks, i_insertPagesMode, i_externalizePageList, true);
        }



        /// <summary>
        /// <para>Insert pages from a specified PDF file.</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// Only input file with simple structure can be assumed as available 
        /// as input file.
        /// </para>
        /// <para>
        /// Simple structure means the following condition.
        ///  1. The input file has no indirect object.
        ///  2. There is no input file item A whose object in the form
        /// dictionary is recorded as/uses object in	other form dictionary.
        /// </para>
        /// The page of the input file where color space dictionary is written is O.K.
        /// <para>
        /// <seealso cref="CIwDALVINIADocument.InsertPages"/> method does not support
        /// the operation to edit the message part.
        /// </para>
        /// </remarks>
        /// <param name="i_startPage">Import starting page number.</param>
        /// <param name="i_changeToStamp">Indicates whether to convert the page to stamp type which can not be edited.</param>
        /// <param name="io_documentSource">Original document having pages to import.</param>
        /// <param name="i_insertPageAfter">The page number of the output file after which pages are inserted. To 
        /// insert at the beginning of the input file page, it is specified at 0.</param>
        /// <param name="i_numPages">Number of import pages.</param>
        /// <param name="i_insertPagesMode">Insert mode. Designate IW_DALVINIA_DOC_INSERT_1STBOOKMARK, IW_DALVINIA_DOC_INSERT_INTERMEDIATEBOOKMARK.</param>
        /// <param name="i_bookmarks">Set outline. set [TRUE] if copy outline, and set [FALSE] if does not copy outline.</param>
        /// <param name="i_externalizePageList">The setting whether or not to convert into FormXObject.</param>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="CIwAPIException">
        /// This exception occurs if this API fails. See <see cref="CIwAPIException"/> for more detail.
        /// </exception>
        /// <seealso cref="CIwDALVINIADocument.InsertPages"/>
        public void InsertPages(Int32 i_insertPageAfter, CIwDALVINIADocument io_documentSource,
            Int32 i_startPage, Int32 i_numPages,
            [MarshalAs(UnmanagedType.U1)]bool i_bookmarks, IwInsertPagesMode i_insertPagesMode,
            bool[] i_externalizePageList, [MarshalAs(UnmanagedType.U1)]bool i_changeToStamp)
        {
            // The status that the full overload writes through ref stays in this local and is not
            // returned to the caller.
            IwInsertPagesStatus statusCode = new IwInsertPagesStatus();
            InsertPages(i_insertPageAfter, io_documentSource, i_startPage, i_numPages,
                        i_bookmarks, i_insertPagesMode, i_externalizePageList, i_changeToStamp, ref statusCode);
        }


        /// <summary>
        /// <para>Acquires an unmanaged instance of the ICNPLDocument interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLDocument already exists in this object.
        /// </exception>
        internal void Attach(IntPtr i_attachDocument)
        {
            String funcName = null;
            Exception exception = null;
            ArgumentNullException argumentNullException = null;
            InvalidOperationException invalidOperationException = null;
            try
            {
                funcName = "CIwDALVINIADocument.Attach";//('Attach' of 'CIwDALVINIADocument')
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[]{i_attachDocument});
               
                // A disposed instance throws ObjectDisposedException before the pointer is
                // examined.
                verifyAccessBeforeDispose();

                // A zero argument throws ArgumentNullException. A second Attach while a document
                // is held throws InvalidOperationException and keeps the first pointer, so the
                // held pointer is never overwritten.
                if(IntPtr.Zero != i_attachDocument)
                {
                    if(IntPtr.Zero == m_dalviniaDocument )
                    {
                        m_dalviniaDocument = i_attachDocument;
                    }
                    else
                    {
                        invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
                else
                {
                    argumentNullException = new ArgumentNullException("i_attachDocument");
                    throw argumentNullException;
                }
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
        /// <para>Releases the unmanaged instance of the ICNPLDocument interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="ObjectDisposedException">
        /// This exception occurs if this instance is already disposed.
        /// </exception>
        /// <returns>An unmanaged instance of the ICNPLDocument interface.</returns>  
        internal IntPtr Detach()
        {
            IntPtr dalviniaDocument = IntPtr.Zero;
            String funcName = null;
            Exception exception = null;
            // funcName is assigned before the try block so the finally block always logs under a
            // name.
            funcName = "CIwDALVINIADocument.Detach";//('Detach' of 'CIwDALVINIADocument')
            dalviniaDocument = IntPtr.Zero;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);

                // Detaching a disposed instance throws ObjectDisposedException.
                verifyAccessBeforeDispose();


                // With nothing attached, Detach returns IntPtr.Zero instead of throwing. This
                // differs from the editor and edit object classes.
                if (IntPtr.Zero != m_dalviniaDocument)
                {
                    dalviniaDocument = m_dalviniaDocument;
                    // Clearing the field passes ownership of the pointer to the caller. The
                    // finalizer then sees zero and does not raise InvalidOperationException.
                    m_dalviniaDocument = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                // The logged return value is zero when the disposed check threw.
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { dalviniaDocument });
            }
            IntPtr _retValue = dalviniaDocument;
            return _retValue;
        }

        #endregion

        #region internal property

        /// <summary>
        /// <para>An unmanaged instance of ICNPLDocument interface.</para>
        /// </summary>
        /// <remarks>
        /// This is an internal implementation property. This property might also 
        /// be declared as protected internal to enable inheritance from other classes.
        /// </remarks>
        internal IntPtr p_m_dalviniaDocument
        {
            // Can be zero before Attach or after Detach. Callers that need a document use
            // verifyAccessUnmanagedInstance first.
            get
            {
                IntPtr _retValue = m_dalviniaDocument;
                return _retValue;
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// Throws ObjectDisposedException, named after the runtime type, once m_isDisposed is set.
        /// Otherwise it returns without effect.
        /// </summary>
        private void verifyAccessBeforeDispose()
        {
            Exception exception = null;
            ObjectDisposedException objectDisposedException = null;
            String objectName = null;

            try
            {
                if (m_isDisposed)
                {
                    objectName = GetType().FullName;
                    objectDisposedException = new ObjectDisposedException(objectName);
                    throw objectDisposedException;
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
        /// Throws InvalidOperationException while no engine document is attached.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {
                if (IntPtr.Zero == m_dalviniaDocument)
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
        /// Always throws and never returns normally. The 16-bit code is cast to IwErrorCode without
        /// a range check, so an unlisted code becomes an undefined enum value. The detailed code is
        /// passed through unchanged.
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

        private void unload()
        {
            Exception exception = null;
            try
            {
                Int32 result = 0;
                // A zero handle means there is nothing to free. This makes repeated unload calls
                // harmless.
                if (IntPtr.Zero != m_module)
                {
                    result = Module1.FreeLibrary(m_module);
                    // A zero result is treated as failure. The error code is read right away,
                    // before any other call can overwrite it.
                    if (0 == result)
                    {
                        UInt32 errorCode = Module1.GetLastError();
                        exception = null;
                        // Out-of-memory codes become OutOfMemoryException. All other codes become
                        // CIwTerminationException carrying the raw code.
                        if (CIwWin32ApiUtility.IsOutOfMemoryError(errorCode))
                        {
                            exception = new OutOfMemoryException();
                        }
                        else
                        {
                            exception = new CIwTerminationException(errorCode);
                        }
                        // On failure m_module is kept, so a later unload tries the same handle
                        // again.
                        throw exception;
                    }

                    // The cached function pointers are cleared together with the handle, so none
                    // keeps pointing into a freed library.
                    m_module = IntPtr.Zero;

                    m_dalviniaFunction.createDocument = IntPtr.Zero;
                    m_dalviniaFunction.deleteDocument = IntPtr.Zero;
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
        #endregion
    }
}
