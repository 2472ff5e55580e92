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
                        throw new InvalidOperationException();
                    }
                }
            }
            catch (Exception e)
            {
                // The finalizer thread must not end with an exception, so it is logged and not rethrown.
                s_logger.LogErrorException(e);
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
            return GetType().FullName;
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
            return dalviniaDocument;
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
                return m_dalviniaDocument;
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
        #region engine calls

        /// <summary>
        /// Function table of the engine module this instance loaded (load fills it, unload clears the entries).
        /// </summary>
        private IW_CPDFL_EXPORT_API m_dalviniaFunction;

        /// <summary>
        /// <para>Starts the engine library (once for each matching <see cref="CNPLPDFLTerm"/>).</para>
        /// </summary>
        /// <exception cref="ObjectDisposedException">This instance is already disposed.</exception>
        /// <exception cref="InvalidOperationException">The engine module is not loaded.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public void CNPLPDFLInit()
        {
            String funcName = "CIwDALVINIADocument.CNPLPDFLInit";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                verifyAccessBeforeDispose();
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getFunction<PFN_DALVINIA_PDFL_INIT>(m_dalviniaFunction.dalviniaPDFLInit)(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Ends the engine library started by <see cref="CNPLPDFLInit"/>.</para>
        /// </summary>
        /// <exception cref="ObjectDisposedException">This instance is already disposed.</exception>
        /// <exception cref="InvalidOperationException">The engine module is not loaded.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public void CNPLPDFLTerm()
        {
            String funcName = "CIwDALVINIADocument.CNPLPDFLTerm";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                verifyAccessBeforeDispose();
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getFunction<PFN_DALVINIA_PDFL_TERM>(m_dalviniaFunction.dalviniaPDFLTerm)(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Tells whether an image file can be inserted as a page (<see cref="InsertImagePage"/>).</para>
        /// </summary>
        /// <param name="i_filePath">Image file.</param>
        /// <param name="o_supportImage">True when the engine takes the image.</param>
        /// <exception cref="ArgumentNullException">i_filePath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the file does not exist).</exception>
        public void CheckSupportImage(String i_filePath, ref bool o_supportImage)
        {
            String funcName = "CIwDALVINIADocument.CheckSupportImage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_filePath });
                verifyAccessBeforeDispose();
                if (null == i_filePath)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                Int32 supported = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getFunction<PFN_CHECK_SUPPORT_IMAGE>(m_dalviniaFunction.checkSupportImage)(i_filePath, out supported, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_supportImage = (0 != supported);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_supportImage });
            }
        }

        /// <summary>
        /// <para>Creates a new, empty PDF document in the engine document.</para>
        /// </summary>
        /// <param name="i_pageAcquireMode">How pages are loaded.</param>
        /// <exception cref="CIwAPIException">The engine failed (e.g. a document is already open).</exception>
        public unsafe void Create(IwPageAcquireMode i_pageAcquireMode)
        {
            String funcName = "CIwDALVINIADocument.Create";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pageAcquireMode });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->Create((Int32)i_pageAcquireMode, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Opens a PDF file.</para>
        /// </summary>
        /// <param name="i_fileName">PDF file.</param>
        /// <param name="i_pageAcquireMode">How pages are loaded.</param>
        /// <exception cref="ArgumentNullException">i_fileName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed (no file, not a PDF, password needed, ...).</exception>
        public unsafe void Open(String i_fileName, IwPageAcquireMode i_pageAcquireMode)
        {
            String funcName = "CIwDALVINIADocument.Open";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_fileName, i_pageAcquireMode });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_fileName)
                {
                    throw new ArgumentNullException("i_fileName");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->Open(i_fileName, (Int32)i_pageAcquireMode, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Opens an encrypted PDF file with its password.</para>
        /// </summary>
        /// <param name="i_filePath">PDF file.</param>
        /// <param name="i_password">Password.</param>
        /// <param name="i_pageAcquireMode">How pages are loaded.</param>
        /// <exception cref="ArgumentNullException">i_filePath or i_password is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the password is wrong).</exception>
        public unsafe void OpenSecure(String i_filePath, String i_password, IwPageAcquireMode i_pageAcquireMode)
        {
            String funcName = "CIwDALVINIADocument.OpenSecure";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument3 = {1}", new object[] { i_filePath, i_pageAcquireMode });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_filePath)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                if (null == i_password)
                {
                    throw new ArgumentNullException("i_password");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->OpenSecure(i_filePath, i_password, (Int32)i_pageAcquireMode, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Closes the open PDF document; the pages acquired from it are released.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no document is open).</exception>
        public unsafe void Close()
        {
            String funcName = "CIwDALVINIADocument.Close";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->Close(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Saves the document to a file.</para>
        /// </summary>
        /// <param name="i_filePath">File to write.</param>
        /// <param name="i_saveValue">Save flags.</param>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public void Save(String i_filePath, IwSaveFlags i_saveValue)
        {
            Save(i_filePath, i_saveValue, null);
        }

        /// <summary>
        /// <para>Saves the document to a file with image compression settings.</para>
        /// </summary>
        /// <param name="i_filePath">File to write.</param>
        /// <param name="i_saveFlags">Save flags.</param>
        /// <param name="i_imageCompressionSettings">Image compression settings; null for none.</param>
        /// <exception cref="ArgumentNullException">i_filePath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void Save(String i_filePath, IwSaveFlags i_saveFlags, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            String funcName = "CIwDALVINIADocument.Save";
            IW_IMAGE_COMPRESSION_SETTINGS* settings = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_filePath, i_saveFlags, i_imageCompressionSettings });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_filePath)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                if (null != i_imageCompressionSettings)
                {
                    settings = (IW_IMAGE_COMPRESSION_SETTINGS*)Marshal.AllocHGlobal(sizeof(IW_IMAGE_COMPRESSION_SETTINGS));
                    i_imageCompressionSettings.ToUnmanaged(settings);
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->Save(i_filePath, (UInt32)i_saveFlags, (IntPtr)settings, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                if (null != settings)
                {
                    CIwImageCompressionSettings.ReleaseUnmanaged(settings);
                    Marshal.FreeHGlobal((IntPtr)settings);
                }
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Removes the encryption of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the document is not encrypted).</exception>
        public unsafe void RemoveEncryption()
        {
            String funcName = "CIwDALVINIADocument.RemoveEncryption";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->RemoveEncryption(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Number of pages of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no document is open).</exception>
        public unsafe Int32 GetNumPages()
        {
            String funcName = "CIwDALVINIADocument.GetNumPages";
            Int32 numPages = 0;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetNumPages(out numPages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { numPages });
            }
            return numPages;
        }

        /// <summary>
        /// <para>Acquires a page (0-based page number); the page stays valid until it is released.</para>
        /// </summary>
        /// <param name="i_pageNumber">Page number, from 0.</param>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no such page).</exception>
        public unsafe NSCIwDALVINIAPage.CIwDALVINIAPage AcquirePage(Int32 i_pageNumber)
        {
            String funcName = "CIwDALVINIADocument.AcquirePage";
            NSCIwDALVINIAPage.CIwDALVINIAPage page = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pageNumber });
                DALVINIA.ICNPLPage* dalviniaPage = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->AcquirePage(i_pageNumber, out dalviniaPage, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                page = new NSCIwDALVINIAPage.CIwDALVINIAPage(dalviniaPage);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return page;
        }

        /// <summary>
        /// <para>Releases a page acquired with <see cref="AcquirePage"/>.</para>
        /// </summary>
        /// <param name="i_pageNumber">Page number, from 0.</param>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no such page).</exception>
        public unsafe void ReleasePage(Int32 i_pageNumber)
        {
            String funcName = "CIwDALVINIADocument.ReleasePage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pageNumber });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->ReleasePage(i_pageNumber, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Prints the document.</para>
        /// </summary>
        /// <param name="i_printingInfo">Printing settings.</param>
        /// <param name="i_beginPageCallBack">Called before each page; may be null.</param>
        /// <param name="i_endPageCallBack">Called after each page; may be null.</param>
        /// <exception cref="ArgumentNullException">i_printingInfo is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void PrintDocument(CIwPrintingInfo i_printingInfo, BeginPageCallBackHandler i_beginPageCallBack, EndPageCallBackHandler i_endPageCallBack)
        {
            String funcName = "CIwDALVINIADocument.PrintDocument";
            IW_PRINTING_INFO* printingInfo = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_printingInfo });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_printingInfo)
                {
                    throw new ArgumentNullException("i_printingInfo");
                }
                printingInfo = (IW_PRINTING_INFO*)Marshal.AllocHGlobal(sizeof(IW_PRINTING_INFO));
                i_printingInfo.ToUnmanaged(printingInfo);
                IntPtr beginPage = (null == i_beginPageCallBack) ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(i_beginPageCallBack);
                IntPtr endPage = (null == i_endPageCallBack) ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(i_endPageCallBack);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->PrintDocument((IntPtr)printingInfo, beginPage, endPage, out detailedErrorCode);
                // The callbacks must live until the engine is done with their pointers.
                GC.KeepAlive(i_beginPageCallBack);
                GC.KeepAlive(i_endPageCallBack);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                if (null != printingInfo)
                {
                    CIwPrintingInfo.ReleaseUnmanaged(printingInfo);
                    Marshal.FreeHGlobal((IntPtr)printingInfo);
                }
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Inserts pages of another document and tells the insert status.</para>
        /// </summary>
        /// <param name="i_insertPageAfter">Page after which to insert; -1 inserts before the first page.</param>
        /// <param name="io_documentSource">Document whose pages are inserted.</param>
        /// <param name="i_startPage">First source page, from 0.</param>
        /// <param name="i_numPages">Number of pages.</param>
        /// <param name="i_bookmarks">Whether the bookmarks are copied.</param>
        /// <param name="i_insertPagesMode">Insert mode.</param>
        /// <param name="i_externalizePageList">Pages to convert into form XObjects; may be null.</param>
        /// <param name="i_changeToStamp">Whether the pages become stamps that cannot be edited.</param>
        /// <param name="io_status">Insert status.</param>
        /// <exception cref="ArgumentNullException">io_documentSource is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void InsertPages(Int32 i_insertPageAfter, CIwDALVINIADocument io_documentSource,
            Int32 i_startPage, Int32 i_numPages,
            [MarshalAs(UnmanagedType.U1)]bool i_bookmarks, IwInsertPagesMode i_insertPagesMode,
            bool[] i_externalizePageList, [MarshalAs(UnmanagedType.U1)]bool i_changeToStamp, ref IwInsertPagesStatus io_status)
        {
            String funcName = "CIwDALVINIADocument.InsertPages";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument3 = {1} : Argument4 = {2} : Argument6 = {3}",
                    new object[] { i_insertPageAfter, i_startPage, i_numPages, i_insertPagesMode });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == io_documentSource)
                {
                    throw new ArgumentNullException("io_documentSource");
                }
                DALVINIA.ICNPLDocument* source = io_documentSource.getDocument();
                Int32 status = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->InsertPages(i_insertPageAfter, source, i_startPage, i_numPages, i_bookmarks ? 1 : 0,
                    (Int32)i_insertPagesMode, i_externalizePageList, i_changeToStamp ? 1 : 0, out status, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                io_status = (IwInsertPagesStatus)status;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Inserts a blank page of the given size.</para>
        /// </summary>
        /// <param name="i_insertPageAfter">Page after which to insert; -1 inserts before the first page.</param>
        /// <param name="i_width">Width (points).</param>
        /// <param name="i_height">Height (points).</param>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void InsertWhitePage(Int32 i_insertPageAfter, IW_DALVINIA_FIXED i_width, IW_DALVINIA_FIXED i_height)
        {
            String funcName = "CIwDALVINIADocument.InsertWhitePage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_insertPageAfter, i_width, i_height });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->InsertWhitePage(i_insertPageAfter, i_width, i_height, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Replaces pages with pages of another document.</para>
        /// </summary>
        /// <param name="i_pageNumber">First page replaced, from 0.</param>
        /// <param name="io_documentSource">Document whose pages come in.</param>
        /// <param name="i_startSourcePage">First source page, from 0.</param>
        /// <param name="i_numPages">Number of pages.</param>
        /// <exception cref="ArgumentNullException">io_documentSource is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ReplacePages(Int32 i_pageNumber, CIwDALVINIADocument io_documentSource, Int32 i_startSourcePage, Int32 i_numPages)
        {
            String funcName = "CIwDALVINIADocument.ReplacePages";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument3 = {1} : Argument4 = {2}", new object[] { i_pageNumber, i_startSourcePage, i_numPages });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == io_documentSource)
                {
                    throw new ArgumentNullException("io_documentSource");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->ReplacePages(i_pageNumber, io_documentSource.getDocument(), i_startSourcePage, i_numPages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Moves pages to after another page.</para>
        /// </summary>
        /// <param name="i_toPageNumber">Page after which the pages go; -1 puts them before the first page.</param>
        /// <param name="i_fromPageNumber">First page moved, from 0.</param>
        /// <param name="i_numPages">Number of pages.</param>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void MovePages(Int32 i_toPageNumber, Int32 i_fromPageNumber, Int32 i_numPages)
        {
            String funcName = "CIwDALVINIADocument.MovePages";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_toPageNumber, i_fromPageNumber, i_numPages });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->MovePages(i_toPageNumber, i_fromPageNumber, i_numPages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Deletes pages i_startPage to i_endPage (0-based, both included).</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void DeletePages(Int32 i_startPage, Int32 i_endPage)
        {
            String funcName = "CIwDALVINIADocument.DeletePages";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_startPage, i_endPage });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->DeletePages(i_startPage, i_endPage, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>A document information entry ("Title", "Author", ...).</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_infoKey is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe String GetInfo(String i_infoKey)
        {
            String funcName = "CIwDALVINIADocument.GetInfo";
            String infoValue = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_infoKey });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_infoKey)
                {
                    throw new ArgumentNullException("i_infoKey");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->GetInfo(i_infoKey, out infoValue, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { infoValue });
            }
            return infoValue;
        }

        /// <summary>
        /// <para>Sets a document information entry.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_infoKey or i_infoValue is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void SetInfo(String i_infoKey, String i_infoValue, IwEncodingType i_encodingType)
        {
            String funcName = "CIwDALVINIADocument.SetInfo";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_infoKey, i_infoValue, i_encodingType });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_infoKey)
                {
                    throw new ArgumentNullException("i_infoKey");
                }
                if (null == i_infoValue)
                {
                    throw new ArgumentNullException("i_infoValue");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->SetInfo(i_infoKey, i_infoValue, (Int32)i_encodingType, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Size of a page as shown (points).</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetPageSize(Int32 i_pageNumber, ref IW_DALVINIA_FIXED o_width, ref IW_DALVINIA_FIXED o_height)
        {
            String funcName = "CIwDALVINIADocument.GetPageSize";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pageNumber });
                Int32 width = 0;
                Int32 height = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetPageSize(i_pageNumber, out width, out height, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_width = width;
                o_height = height;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}, {1}", new object[] { o_width, o_height });
            }
        }

        /// <summary>
        /// <para>Pages (0-based) of the range that draw in colour.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe Int32[] GetColorPage(IwControlFlags i_controlValue, Int32 i_startPage, Int32 i_endPage)
        {
            String funcName = "CIwDALVINIADocument.GetColorPage";
            Int32[] pages = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_controlValue, i_startPage, i_endPage });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetColorPage((UInt32)i_controlValue, i_startPage, i_endPage, out pages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return pages;
        }

        /// <summary>
        /// <para>Image information of the images drawn on pages i_startPage to i_endPage, at most i_maxLimit (0: all).</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAImageInfo[] GetImageInfo(Int32 i_startPage, Int32 i_endPage, Int32 i_maxLimit)
        {
            String funcName = "CIwDALVINIADocument.GetImageInfo";
            CIwDALVINIAImageInfo[] imageInfos = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_startPage, i_endPage, i_maxLimit });
                IntPtr[] dalviniaImageInfos = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetImageInfo(i_startPage, i_endPage, i_maxLimit, out dalviniaImageInfos, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                imageInfos = new CIwDALVINIAImageInfo[dalviniaImageInfos.Length];
                for (Int32 index = 0; index < dalviniaImageInfos.Length; index++)
                {
                    imageInfos[index] = new CIwDALVINIAImageInfo((DALVINIA.ICNPLImageInfo*)dalviniaImageInfos[index]);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return imageInfos;
        }

        /// <summary>
        /// <para>Releases the image information of pages i_startPage to i_endPage.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ReleaseImageInfo(Int32 i_startPage, Int32 i_endPage)
        {
            String funcName = "CIwDALVINIADocument.ReleaseImageInfo";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_startPage, i_endPage });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->ReleaseImageInfo(i_startPage, i_endPage, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Writes the images of pages to files in a folder, named from a prefix and the page number.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_destinationFolderPath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetImage(String i_destinationFolderPath, String i_prefixValue, Int32 i_startPage, Int32 i_numPages)
        {
            String funcName = "CIwDALVINIADocument.GetImage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { i_destinationFolderPath, i_prefixValue, i_startPage, i_numPages });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_destinationFolderPath)
                {
                    throw new ArgumentNullException("i_destinationFolderPath");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->GetImage(i_destinationFolderPath, i_prefixValue, i_startPage, i_numPages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Reads the data of an image resource of a page.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_resourceName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetImageResource(Int32 i_pageNumber, String i_resourceName, ref IwImageFormat o_imageFormat, ref byte[] o_outputData)
        {
            String funcName = "CIwDALVINIADocument.GetImageResource";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_pageNumber, i_resourceName });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_resourceName)
                {
                    throw new ArgumentNullException("i_resourceName");
                }
                Int32 imageFormat = 0;
                byte[] outputData = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->GetImageResource(i_pageNumber, i_resourceName, out imageFormat, out outputData, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_imageFormat = (IwImageFormat)imageFormat;
                o_outputData = outputData;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Replaces the data of an image resource of a page.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_inputData is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public void ReplaceImage(Int32 i_pageNunmer, String i_resourceName, IwImageFormat i_imageFormat, byte[] i_inputData, bool i_replaceShared)
        {
            if (null == i_inputData)
            {
                throw new ArgumentNullException("i_inputData");
            }
            GCHandle data = GCHandle.Alloc(i_inputData, GCHandleType.Pinned);
            try
            {
                ReplaceImage(i_pageNunmer, i_resourceName, i_imageFormat, data.AddrOfPinnedObject(), i_inputData.Length, i_replaceShared);
            }
            finally
            {
                data.Free();
            }
        }

        /// <summary>
        /// <para>Replaces the data of an image resource of a page with data in memory.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_resourceName is null or i_inputData is zero.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ReplaceImage(Int32 i_pageNunmer, String i_resourceName, IwImageFormat i_imageFormat, IntPtr i_inputData,
            Int32 i_inputDataLength, bool i_replaceShared)
        {
            String funcName = "CIwDALVINIADocument.ReplaceImage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument5 = {3}", new object[] { i_pageNunmer, i_resourceName, i_imageFormat, i_inputDataLength });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_resourceName)
                {
                    throw new ArgumentNullException("i_resourceName");
                }
                if (IntPtr.Zero == i_inputData)
                {
                    throw new ArgumentNullException("i_inputData");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->ReplaceImage(i_pageNunmer, i_resourceName, (Int32)i_imageFormat, i_inputData, i_inputDataLength,
                    i_replaceShared ? 1 : 0, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Moves the data of an image object of a page out to a file.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_externalFilePath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ExternalizeImage(Int32 i_pageNunmer, Int32 i_objectNumber, String i_externalFilePath)
        {
            String funcName = "CIwDALVINIADocument.ExternalizeImage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_pageNunmer, i_objectNumber, i_externalFilePath });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_externalFilePath)
                {
                    throw new ArgumentNullException("i_externalFilePath");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->ExternalizeImage(i_pageNunmer, i_objectNumber, i_externalFilePath, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Brings the data of an externalized image object of a page back into the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void InternalizeImage(Int32 i_pageNunmer, Int32 i_objectNumber)
        {
            String funcName = "CIwDALVINIADocument.InternalizeImage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_pageNunmer, i_objectNumber });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->InternalizeImage(i_pageNunmer, i_objectNumber, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Inserts pages made of an image file and tells how many were added.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_imageFilePath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the image is not supported).</exception>
        public unsafe void InsertImagePage(Int32 i_insertPageAfter, String i_imageFilePath, IwFilterType i_compress, Int32 i_dctQFactor,
            bool i_externalize, ref Int32 o_addedNumPages)
        {
            String funcName = "CIwDALVINIADocument.InsertImagePage";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    new object[] { i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor, i_externalize });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_imageFilePath)
                {
                    throw new ArgumentNullException("i_imageFilePath");
                }
                Int32 addedNumPages = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->InsertImagePage(i_insertPageAfter, i_imageFilePath, (Int32)i_compress, i_dctQFactor,
                    i_externalize ? 1 : 0, out addedNumPages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_addedNumPages = addedNumPages;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_addedNumPages });
            }
        }

        /// <summary>
        /// <para>Pages that consist of one image only, in the range and by the checks of the option.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_option is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe Int32[] GetMonolithicImagePage(CIwMonolithicImageOption i_option)
        {
            String funcName = "CIwDALVINIADocument.GetMonolithicImagePage";
            Int32[] pages = null;
            IW_MONOLITHIC_IMAGE_OPTION* option = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_option });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_option)
                {
                    throw new ArgumentNullException("i_option");
                }
                option = (IW_MONOLITHIC_IMAGE_OPTION*)Marshal.AllocHGlobal(sizeof(IW_MONOLITHIC_IMAGE_OPTION));
                i_option.ToUnmanaged(option);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->GetMonolithicImagePage((IntPtr)option, out pages, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                if (null != option)
                {
                    Marshal.FreeHGlobal((IntPtr)option);
                }
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return pages;
        }

        /// <summary>
        /// <para>Font information of a font.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_fontName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe IwFontInfoFlags GetFontInfoFlags(String i_fontName)
        {
            String funcName = "CIwDALVINIADocument.GetFontInfoFlags";
            IwFontInfoFlags flags = IwFontInfoFlags.FimUnknown;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_fontName });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_fontName)
                {
                    throw new ArgumentNullException("i_fontName");
                }
                Int32 fontInfoFlags = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->GetFontInfoFlags(i_fontName, out fontInfoFlags, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                flags = (IwFontInfoFlags)fontInfoFlags;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { flags });
            }
            return flags;
        }

        /// <summary>
        /// <para>Whether the document was changed since it was opened, saved or the flag was reset.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void IsEdited(ref bool o_edited)
        {
            String funcName = "CIwDALVINIADocument.IsEdited";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 edited = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->IsEdited(out edited, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_edited = (0 != edited);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_edited });
            }
        }

        /// <summary>
        /// <para>Whether a page was changed since the document was opened or saved.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void IsPageEdited(Int32 i_pageNumber, ref bool o_edited)
        {
            String funcName = "CIwDALVINIADocument.IsPageEdited";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pageNumber });
                Int32 edited = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->IsPageEdited(i_pageNumber, out edited, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_edited = (0 != edited);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_edited });
            }
        }

        /// <summary>
        /// <para>Clears the changed state of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ResetEditedFlag()
        {
            String funcName = "CIwDALVINIADocument.ResetEditedFlag";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->ResetEditedFlag(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Sets whether text the engine makes in a font embeds the font.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_fontName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void SetEmbeddedFont(String i_fontName, bool i_embedded)
        {
            String funcName = "CIwDALVINIADocument.SetEmbeddedFont";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_fontName, i_embedded });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_fontName)
                {
                    throw new ArgumentNullException("i_fontName");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->SetEmbeddedFont(i_fontName, i_embedded ? 1 : 0, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Whether the engine can handle the document (its PDF version).</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void CheckPDF(ref IwCheckPDFResult o_checkResult)
        {
            String funcName = "CIwDALVINIADocument.CheckPDF";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 checkResult = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->CheckPDF(out checkResult, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_checkResult = (IwCheckPDFResult)checkResult;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_checkResult });
            }
        }

        /// <summary>
        /// <para>Sets the size above which the engine writes its work to the temporary folder.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void SetAutoSaveThresholdSize(Int32 i_size)
        {
            String funcName = "CIwDALVINIADocument.SetAutoSaveThresholdSize";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_size });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->SetAutoSaveThresholdSize(i_size, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>The default font of a target, horizontal or vertical.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe String GetDefaultFont(bool i_Horizontal, IwFontSetTarget i_GetDefaultFontFlag)
        {
            String funcName = "CIwDALVINIADocument.GetDefaultFont";
            String fontName = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_Horizontal, i_GetDefaultFontFlag });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetDefaultFont(i_Horizontal ? 1 : 0, (Int32)i_GetDefaultFontFlag, out fontName, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { fontName });
            }
            return fontName;
        }

        /// <summary>
        /// <para>Sets the default font of the targets.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_fontName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void SetDefaultFont(String i_fontName, IwFontSetTarget i_SetDefaultFontFlag)
        {
            String funcName = "CIwDALVINIADocument.SetDefaultFont";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_fontName, i_SetDefaultFontFlag });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_fontName)
                {
                    throw new ArgumentNullException("i_fontName");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->SetDefaultFont(i_fontName, (Int32)i_SetDefaultFontFlag, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Sets the folder of the engine's work files.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_filePath is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the folder does not exist).</exception>
        public unsafe void SetTemporaryFileDirectory(String i_filePath)
        {
            String funcName = "CIwDALVINIADocument.SetTemporaryFileDirectory";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_filePath });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_filePath)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->SetTemporaryFileDirectory(i_filePath, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Whether the document is certified, with the permission of its certification.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void IsCertifiedDocument(ref bool o_isCertifiedDocument, ref IwPermissionFlag o_permissionValue)
        {
            String funcName = "CIwDALVINIADocument.IsCertifiedDocument";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 certified = 0;
                Int32 permission = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->IsCertifiedDocument(out certified, out permission, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_isCertifiedDocument = (0 != certified);
                o_permissionValue = (IwPermissionFlag)permission;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}, {1}", new object[] { o_isCertifiedDocument, o_permissionValue });
            }
        }

        /// <summary>
        /// <para>Copies the output intents of another document into this one.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_documentSource is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void CopyOutputIntents(CIwDALVINIADocument i_documentSource)
        {
            String funcName = "CIwDALVINIADocument.CopyOutputIntents";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_documentSource)
                {
                    throw new ArgumentNullException("i_documentSource");
                }
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->CopyOutputIntents(i_documentSource.getDocument(), out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Which of the problems asked for the document has.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe IwKindOfPDFProblem IsPDFWithProblem(IwKindOfPDFProblem i_researchProblem)
        {
            String funcName = "CIwDALVINIADocument.IsPDFWithProblem";
            IwKindOfPDFProblem problem = IwKindOfPDFProblem.PdfErrorNothing;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_researchProblem });
                Int32 found = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->IsPDFWithProblem((Int32)i_researchProblem, out found, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                problem = (IwKindOfPDFProblem)found;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { problem });
            }
            return problem;
        }

        /// <summary>
        /// <para>Restores the writer's private dictionary; true when one was restored.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe bool RestoreWDict()
        {
            String funcName = "CIwDALVINIADocument.RestoreWDict";
            bool isRestored = false;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 restored = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->RestoreWDict(out restored, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                isRestored = (0 != restored);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { isRestored });
            }
            return isRestored;
        }

        /// <summary>
        /// <para>The fonts the engine can use for text it makes.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetSupportFontNames(ref String[] o_fontNames)
        {
            String funcName = "CIwDALVINIADocument.GetSupportFontNames";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                String[] fontNames = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetSupportFontNames(out fontNames, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_fontNames = fontNames;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Starts a run in which the fonts the engine adds are shared between edits.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. a run is already started).</exception>
        public unsafe void StartFontReuse()
        {
            String funcName = "CIwDALVINIADocument.StartFontReuse";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->StartFontReuse(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Ends the font sharing run, keeping what it did.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no run is started).</exception>
        public unsafe void EndFontReuse()
        {
            String funcName = "CIwDALVINIADocument.EndFontReuse";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->EndFontReuse(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Cancels the font sharing run.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. no run is started).</exception>
        public unsafe void CancelFontReuse()
        {
            String funcName = "CIwDALVINIADocument.CancelFontReuse";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->CancelFontReuse(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>The PDF version of the document, as a value and as text ("1.7").</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetPdfVersion(ref IwPdfVersion? io_pdfVersion, ref String io_pdfVersionString)
        {
            String funcName = "CIwDALVINIADocument.GetPdfVersion";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 pdfVersion = 0;
                String pdfVersionString = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetPdfVersion(out pdfVersion, out pdfVersionString, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                io_pdfVersion = (IwPdfVersion)pdfVersion;
                io_pdfVersionString = pdfVersionString;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}, {1}", new object[] { io_pdfVersion, io_pdfVersionString });
            }
        }

        /// <summary>
        /// <para>Sets the PDF version the document is written with.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void SetPdfVersion(IwPdfVersion i_pdfVersion)
        {
            String funcName = "CIwDALVINIADocument.SetPdfVersion";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_pdfVersion });
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->SetPdfVersion((Int32)i_pdfVersion, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Applies the redaction annotations of pages; the pages not applied are returned.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void ApplyRedactions(Int32 i_startPage, Int32 i_endPage, ref Int32[] io_errorApplyReductPages)
        {
            String funcName = "CIwDALVINIADocument.ApplyRedactions";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_startPage, i_endPage });
                Int32[] errorPages = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->ApplyRedactions(i_startPage, i_endPage, out errorPages, out detailedErrorCode);
                io_errorApplyReductPages = errorPages;
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Whether encryption can be created or edited now.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void CanEncryptOperation(ref IwCanEncryptState o_canEncryptionState)
        {
            String funcName = "CIwDALVINIADocument.CanEncryptOperation";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 state = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->CanEncryptOperation(out state, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_canEncryptionState = (IwCanEncryptState)state;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { o_canEncryptionState });
            }
        }

        /// <summary>
        /// <para>Whether redaction annotations can be created and applied.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void CanRedactOperation(ref bool o_canCreate, ref bool o_canApply)
        {
            String funcName = "CIwDALVINIADocument.CanRedactOperation";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 canCreate = 0;
                Int32 canApply = 0;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->CanRedactOperation(out canCreate, out canApply, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_canCreate = (0 != canCreate);
                o_canApply = (0 != canApply);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}, {1}", new object[] { o_canCreate, o_canApply });
            }
        }

        /// <summary>
        /// <para>The text search of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIASearchManager GetSearchManager()
        {
            String funcName = "CIwDALVINIADocument.GetSearchManager";
            CIwDALVINIASearchManager searchManager = null;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                DALVINIA.ICNPLSearchManager* dalviniaSearchManager = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetSearchManager(out dalviniaSearchManager, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                searchManager = new CIwDALVINIASearchManager(dalviniaSearchManager);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return searchManager;
        }

        /// <summary>
        /// <para>Removes the reader extension rights of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the document has none).</exception>
        public unsafe void RemoveReaderExtension()
        {
            String funcName = "CIwDALVINIADocument.RemoveReaderExtension";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->RemoveReaderExtension(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>The PDF/A version the document declares, as a value and as text.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void GetPdfAVersion(ref IwPdfAVersion? o_pdfAVersion, ref String o_versionStirng)
        {
            String funcName = "CIwDALVINIADocument.GetPdfAVersion";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                Int32 pdfAVersion = 0;
                String versionString = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetPdfAVersion(out pdfAVersion, out versionString, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                o_pdfAVersion = (IwPdfAVersion)pdfAVersion;
                o_versionStirng = versionString;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, "Return = {0}, {1}", new object[] { o_pdfAVersion, o_versionStirng });
            }
        }

        /// <summary>
        /// <para>Removes the PDF/A identification of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe void RemovePDFAInfo()
        {
            String funcName = "CIwDALVINIADocument.RemovePDFAInfo";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->RemovePDFAInfo(out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// The engine document behind this instance, after the disposed and attached checks.
        /// </summary>
        internal unsafe DALVINIA.ICNPLDocument* getDocument()
        {
            verifyAccessBeforeDispose();
            verifyAccessUnmanagedInstance();
            return (DALVINIA.ICNPLDocument*)m_dalviniaDocument;
        }

        /// <summary>
        /// Throws the matching CIwAPIException for an engine error code other than success (0).
        /// </summary>
        private static void checkDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            if (0 != i_errorCode)
            {
                throwDalviniaError(i_errorCode, i_detailedErrorCode);
            }
        }

        /// <summary>
        /// A delegate for an export of the loaded engine module; InvalidOperationException while none is loaded.
        /// </summary>
        private static T getFunction<T>(IntPtr i_function) where T : class
        {
            if (IntPtr.Zero == i_function)
            {
                throw new InvalidOperationException();
            }
            return (T)(object)Marshal.GetDelegateForFunctionPointer(i_function, typeof(T));
        }

        /// <summary>
        /// Loads the engine module and takes the addresses of its exports into m_dalviniaFunction. A failure
        /// frees the module again and becomes OutOfMemoryException or CIwInitializationException with the
        /// Win32 error code.
        /// </summary>
        private unsafe void load()
        {
            HINSTANCE__* module = Module1.LoadLibraryW(Module1.ENGINE_MODULE_NAME);
            if (null == module)
            {
                throwLoadError(Module1.GetLastError());
            }
            m_module = (IntPtr)module;
            try
            {
                m_dalviniaFunction.dalviniaPDFLInit = getProcAddress(module, "DalviniaPDFLInit");
                m_dalviniaFunction.dalviniaPDFLTerm = getProcAddress(module, "DalviniaPDFLTerm");
                m_dalviniaFunction.createDocument = getProcAddress(module, "CreateDocument");
                m_dalviniaFunction.deleteDocument = getProcAddress(module, "DeleteDocument");
                m_dalviniaFunction.checkSupportImage = getProcAddress(module, "CheckSupportImage");
            }
            catch (Exception)
            {
                Module1.FreeLibrary(m_module);
                m_module = IntPtr.Zero;
                m_dalviniaFunction = new IW_CPDFL_EXPORT_API();
                throw;
            }
        }

        private static unsafe IntPtr getProcAddress(HINSTANCE__* i_module, String i_procName)
        {
            IntPtr function = Module1.GetProcAddress(i_module, i_procName);
            if (IntPtr.Zero == function)
            {
                throwLoadError(Module1.GetLastError());
            }
            return function;
        }

        private static void throwLoadError(UInt32 i_win32ErrorCode)
        {
            if (CIwWin32ApiUtility.IsOutOfMemoryError(i_win32ErrorCode))
            {
                throw new OutOfMemoryException();
            }
            throw new CIwInitializationException(i_win32ErrorCode);
        }

        /// <summary>
        /// Makes the engine document through the module's CreateDocument export and attaches it.
        /// </summary>
        private void createDALVINIADocument()
        {
            if (IntPtr.Zero != m_dalviniaDocument)
            {
                throw new InvalidOperationException();
            }
            IntPtr document = IntPtr.Zero;
            UInt32 detailedErrorCode = 0;
            UInt16 errorCode = getFunction<PFN_CREATE_DOCUMENT>(m_dalviniaFunction.createDocument)(out document, out detailedErrorCode);
            checkDalviniaError(errorCode, detailedErrorCode);
            Attach(document);
        }

        /// <summary>
        /// Detaches the engine document and frees it through the module's DeleteDocument export.
        /// </summary>
        private void deleteDALVINIADocument()
        {
            verifyAccessUnmanagedInstance();
            PFN_DELETE_DOCUMENT deleteDocument = getFunction<PFN_DELETE_DOCUMENT>(m_dalviniaFunction.deleteDocument);
            IntPtr document = Detach();
            UInt32 detailedErrorCode = 0;
            UInt16 errorCode = deleteDocument(document, out detailedErrorCode);
            checkDalviniaError(errorCode, detailedErrorCode);
        }

        #endregion
        #region engine calls: objects of the document

        /// <summary>
        /// <para>Sets up the encryption of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. the document is encrypted already).</exception>
        public unsafe CIwDALVINIAEncryption CreateEncryption(IwEncryptionLevel i_encryptionLevel, String i_userPassword, String i_ownerPassword,
            IwPermissionFlag i_permissionValue, IwEncryptionContentsFlag i_encryptionContentsValue)
        {
            String funcName = "CIwDALVINIADocument.CreateEncryption";
            CIwDALVINIAEncryption encryption = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument4 = {1} : Argument5 = {2}", new object[] { i_encryptionLevel, i_permissionValue, i_encryptionContentsValue });
                DALVINIA.ICNPLEncryption* dalviniaEncryption = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->CreateEncryption((Int32)i_encryptionLevel, i_userPassword, i_ownerPassword, (Int32)i_permissionValue,
                    (Int32)i_encryptionContentsValue, out dalviniaEncryption, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                encryption = new CIwDALVINIAEncryption(dalviniaEncryption);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return encryption;
        }

        /// <summary>
        /// <para>The encryption of the document; null when it has none.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAEncryption GetEncryption()
        {
            String funcName = "CIwDALVINIADocument.GetEncryption";
            CIwDALVINIAEncryption encryption = null;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                DALVINIA.ICNPLEncryption* dalviniaEncryption = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetEncryption(out dalviniaEncryption, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                if (null != dalviniaEncryption)
                {
                    encryption = new CIwDALVINIAEncryption(dalviniaEncryption);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return encryption;
        }

        /// <summary>
        /// <para>Starts (or restarts) the undo manager of the document, keeping i_numOperations operations.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAUndoManager InitalizeUndoManager(Int32 i_numOperations)
        {
            String funcName = "CIwDALVINIADocument.InitalizeUndoManager";
            CIwDALVINIAUndoManager undoManager = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_numOperations });
                DALVINIA.ICNPLUndoManager* dalviniaUndoManager = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->InitializeUndoManager(i_numOperations, out dalviniaUndoManager, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                undoManager = new CIwDALVINIAUndoManager(dalviniaUndoManager);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return undoManager;
        }

        /// <summary>
        /// <para>The undo manager of the document.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed (e.g. it was not initialized).</exception>
        public unsafe CIwDALVINIAUndoManager GetUndoManager()
        {
            String funcName = "CIwDALVINIADocument.GetUndoManager";
            CIwDALVINIAUndoManager undoManager = null;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                DALVINIA.ICNPLUndoManager* dalviniaUndoManager = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetUndoManager(out dalviniaUndoManager, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                undoManager = new CIwDALVINIAUndoManager(dalviniaUndoManager);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return undoManager;
        }

        /// <summary>
        /// <para>Makes a form field; put it on a page with the page's AddAcroField.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_FieldName is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAAcroField CreateAcroField(IwAcroFieldType i_acroFieldType, IW_DALVINIA_FIXED i_Left, IW_DALVINIA_FIXED i_Top,
            IW_DALVINIA_FIXED i_Right, IW_DALVINIA_FIXED i_Bottom, String i_FieldName)
        {
            String funcName = "CIwDALVINIADocument.CreateAcroField";
            CIwDALVINIAAcroField acroField = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument6 = {1}", new object[] { i_acroFieldType, i_FieldName });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_FieldName)
                {
                    throw new ArgumentNullException("i_FieldName");
                }
                DALVINIA.ICNPLAcroField* dalviniaAcroField = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->CreateAcroField((Int32)i_acroFieldType, i_Left, i_Top, i_Right, i_Bottom, i_FieldName,
                    out dalviniaAcroField, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                acroField = new CIwDALVINIAAcroField(dalviniaAcroField);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return acroField;
        }

        /// <summary>
        /// <para>The reader extension of the document; null when it has none.</para>
        /// </summary>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAReaderExtension GetReaderExtension()
        {
            String funcName = "CIwDALVINIADocument.GetReaderExtension";
            CIwDALVINIAReaderExtension readerExtension = null;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);
                DALVINIA.ICNPLReaderExtension* dalviniaReaderExtension = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = getDocument()->GetReaderExtension(out dalviniaReaderExtension, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                if (null != dalviniaReaderExtension)
                {
                    readerExtension = new CIwDALVINIAReaderExtension(dalviniaReaderExtension);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return readerExtension;
        }

        /// <summary>
        /// <para>Writes the document as PDF/A; the conversion errors are returned (none when it was written).</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_filePath or i_Settings is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwCNPLPDFAConversionInfo[] ExportPDFA(String i_filePath, CIwPDFAConversionSettings i_Settings)
        {
            String funcName = "CIwDALVINIADocument.ExportPDFA";
            CIwCNPLPDFAConversionInfo[] conversionInfos = null;
            IW_PDFA_CONVERSION_SETTINGS* settings = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", new object[] { i_filePath, i_Settings });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_filePath)
                {
                    throw new ArgumentNullException("i_filePath");
                }
                if (null == i_Settings)
                {
                    throw new ArgumentNullException("i_Settings");
                }
                settings = (IW_PDFA_CONVERSION_SETTINGS*)Marshal.AllocHGlobal(sizeof(IW_PDFA_CONVERSION_SETTINGS));
                i_Settings.ToUnmanaged(settings);
                IntPtr[] dalviniaInfos = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->ExportPDFA(i_filePath, (IntPtr)settings, out dalviniaInfos, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                conversionInfos = new CIwCNPLPDFAConversionInfo[dalviniaInfos.Length];
                for (Int32 index = 0; index < dalviniaInfos.Length; index++)
                {
                    conversionInfos[index] = new CIwCNPLPDFAConversionInfo((DALVINIA.ICNPLPDFAConversionInfo*)dalviniaInfos[index]);
                }
            }
            finally
            {
                if (null != settings)
                {
                    Marshal.FreeHGlobal((IntPtr)settings);
                }
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return conversionInfos;
        }

        /// <summary>
        /// <para>Makes an optional content group (layer) of the usage given.</para>
        /// </summary>
        /// <exception cref="ArgumentNullException">i_optionalContentData is null.</exception>
        /// <exception cref="CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAOptionalContent CreateOptionalContent(CIwOptionalContentData i_optionalContentData)
        {
            String funcName = "CIwDALVINIADocument.CreateOptionalContent";
            CIwDALVINIAOptionalContent optionalContent = null;
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_optionalContentData });
                DALVINIA.ICNPLDocument* document = getDocument();
                if (null == i_optionalContentData)
                {
                    throw new ArgumentNullException("i_optionalContentData");
                }
                DALVINIA.ICNPLOptionalContent* dalviniaOptionalContent = null;
                UInt32 detailedErrorCode = 0;
                UInt16 errorCode = document->CreateOptionalContent((Int32)i_optionalContentData.Usage, out dalviniaOptionalContent, out detailedErrorCode);
                checkDalviniaError(errorCode, detailedErrorCode);
                optionalContent = new CIwDALVINIAOptionalContent(dalviniaOptionalContent);
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return optionalContent;
        }

        #endregion
    }
}
