using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage;
using System.Runtime.InteropServices;


namespace Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage
{

    /// <summary>
    /// Manages the ICNPLPage functionality.
    /// Provides methods and properties to implement required Page.
    /// 
    /// ICNPLPage should not be specified at destructor.
    /// ICNPLPage will be releazed by CIwDALVINIADocument method. 
    /// </summary>
	public partial class CIwDALVINIAPage
	{

        /// <summary>
        /// Unmanaged instance pointer <see cref="DALVINIA.ICNPLPage">DALVINIA.ICNPLPage</see>
        /// </summary>
        private unsafe DALVINIA.ICNPLPage* m_poDALVINIAPage;
        /*----------*/
        /* Constant */
        /*----------*/

        /*-----------*/
        /* Variables */
        /*-----------*/
        private static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );  // Logger object
        /*------------------------*/
        /* Function - Constructor */
        /*------------------------*/
        /// <summary>
        /// Constructor. Set the unmanaged instance to member variable.
        /// <para>Use this consutructor if you want to generate this instance using the unmanaged instance created by C# code itself.</para>
        /// </summary>
        /// <param name="_poDALVINIAPage"><see cref="DALVINIA.ICNPLPage">NPL.ICNPLPage</see>  Argument not validated. ( Pointer )</param>
		public unsafe CIwDALVINIAPage(DALVINIA.ICNPLPage* _poDALVINIAPage)
        {
            // The field is cleared before Attach, so Attach always finds an empty wrapper here and
            // fails only for a null argument.
            m_poDALVINIAPage = null;
            // The constructors, Attach and Detach each log under their own name, so each start
            // entry can be paired with its end entry.
            string FUNCTION_NAME = "CIwDALVINIAPage.CIwDALVINIAPage";
            try
            {
                // The pointer is wrapped in an IntPtr so the log shows its address. A null pointer
                // is logged as zero before Attach rejects it.
                object[] log = new object[1];
                log[0] = new IntPtr((void*)_poDALVINIAPage);
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", log);

                // A null argument ends in ArgumentNullException. The end entry is still written by
                // the finally block.
                Attach( _poDALVINIAPage );
            }
            catch (System.ArgumentNullException exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                // This runs on every path, so each start entry logged above is matched by an end
                // entry.
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Constructor. Use this constructor when you use the unmanaged instance inside code created by C/C++.
        /// The unmanaged instance will be created using the method Attach.
        /// </summary>
        public unsafe CIwDALVINIAPage()
        {
            // This leaves the pointer null. Until Attach is called, p_m_dalviniaPage returns null and
            // verifyAccessUnmanagedInstance throws InvalidOperationException.
            m_poDALVINIAPage = null;
            string FUNCTION_NAME = "CIwDALVINIAPage.CIwDALVINIAPage";
            s_logger.LogFunctionStart(FUNCTION_NAME);

            s_logger.LogFunctionEnd(FUNCTION_NAME);
        }
        /// <summary>
        /// Overrides the Object.ToString() method.
        /// <para>Return the character string that indicates the class name.</para>
        /// </summary>
        /// <returns>string - Class name</returns>
        public override string ToString()
        {
			// GetType returns the runtime type, so an instance of a derived class reports its own
			// full name rather than CIwDALVINIAPage.
			return GetType().FullName;
        }

        /*---------*/
        /* Method  */
        /*---------*/
        /// <summary>
        /// Attach the other unmanaged instance to member variable.
        /// Separate the member variable from the unmanaged instance, and attach the other unmanaged instance.
        /// </summary>
        /// <param name="_poDALVINIAPage"> <see cref="DALVINIA.ICNPLPage">DALVINIA.ICNPLPage</see> Argument not validated. ( Pointer )  </param>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
        public unsafe void Attach(DALVINIA.ICNPLPage* _poDALVINIAPage)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.Attach";
            try
            {
                // The argument is logged before it is checked, so a rejected null still appears in
                // the log as zero.
                object[] log = new object[1];
                log[0] = new IntPtr((void*)_poDALVINIAPage);
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", log);

                // Null is tested first, so a null argument gives ArgumentNullException even when a
                // page is already attached.
                if (_poDALVINIAPage != null)
                {
                    // Each wrapper holds one page. A second Attach throws
                    // InvalidOperationException and leaves the held pointer in place, so call
                    // Detach first to attach another page.
                    if (m_poDALVINIAPage == null)
                    {
                        // Only the pointer is stored. The native page stays owned by the document
                        // that releases it, per the class summary.
                        m_poDALVINIAPage = _poDALVINIAPage;
                    }
                    else
                    {
                        // already attatched
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException( "_poDALVINIAPage" );
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                // The end entry is written whether the pointer was stored or an exception was
                // thrown.
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Release the unmanaged instance attached to member variable.
        /// </summary>
        /// <returns>
        /// <para> <see cref="DALVINIA.ICNPLPage">DALVINIA.ICNPLPage</see>.</para>
        /// <para>Returns released unmanaged instance. it returns as pointor.</para>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
        public unsafe DALVINIA.ICNPLPage* Detach()
        {
            // result starts null so that, when Detach throws, the finally block logs zero as the
            // return value.
            DALVINIA.ICNPLPage* result = null;
            string FUNCTION_NAME = "CIwDALVINIAPage.Detach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // An empty wrapper makes Detach throw InvalidOperationException, so a value
                // returned from here is never null.
                if (m_poDALVINIAPage != null)
                {
                    // The pointer is returned and the field cleared, so the wrapper can be
                    // attached again. The native page is not freed here, and the caller now holds
                    // the only reference this wrapper had.
                    result = m_poDALVINIAPage;
                    m_poDALVINIAPage = null;
                }
                else
                {
                    // not attatched
                    throw new InvalidOperationException();
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                // The return value is logged in finally, so it is recorded on both paths; on
                // failure it shows zero.
                object[] log = new object[1];
                log[0] = new IntPtr((void*)result);
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", log);
            }
            return result;
        }

        /// <summary>
        /// This is an adverse effect method.
        /// Is it equal to perform the Managed method called CIwDALVINIAPageImpositionParam_SetZoom after calling it using value TRUE as
        /// the fourth parameter( i_valid )?.                        
        /// </summary>      
        /// <param name="i_sourcePage"> __in. <para>The page to be used as the source for impositioned (CIwDALVINIAPage instance).</para> </param>
        /// <param name="io_objectNumber"> __to_from. <para>The object number of CIwDALVINIAPage object to be imposed.</para> </param>
        /// <param name="i_x"> __in. <para>The ‘x’ coordinate of the top left corner of the imposed page.(IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_y"> __in. <para>The ‘y’ coordinate of the top left corner of the imposed page.(IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_zoom"> __in. <para>The zoom ( expand or reduce ) factor with which to draw the page after imposition.(IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_rotateAngle">  __in. <para>A rotation angle (999/1000 degree units) in multiples of 90000.<br></br>
        /// Specify any of the values 0, 90000, 180000 or 270000.(IW_DALVINIA_UINT32)</para> </param>
        /// <param name="i_clipLeft"> __in. <para>A clipping range (disabled or left). (IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_clipTop"> __in. <para>A clipping range (disabled or top). (IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_clipRight"> __in. <para>A clipping range (disabled or right). (IW_DALVINIA_FIXED structure)</para> </param>
        /// <param name="i_clipBottom"> __in. <para> A clipping range (disabled or bottom). (IW_DALVINIA_FIXED structure)</para> </param>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ObjectNumberDuplicated">IwErrorCode.ObjectNumberDuplicated</see> and there is a duplicate object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Memory">IwErrorCode.Memory</see> and there is insufficient memory.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        /// <exception cref="System.ArgumentNullException">
        /// <see cref="http://msdn.microsoft.com/en-us/library/system.argumentnullexception.aspx">ArgumentNullException</see>
        ///     <para>'i_sourcePage' is attached the unmanaged instance that has not been validated.</para>
        ///     <para><paramref name="io_objectNumber">The argument can not be omitted.</paramref></para>
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// <see cref="http://msdn.microsoft.com/en-us/library/system.invalidoperationexception.aspx">InvalidOperationException</see>
        ///     <para>CIwDALVINIAPage that is Wrapper of the target object is not Attach to Unmanaged instance. </para>
        /// </exception>
        public void ImposePage(CIwDALVINIAPage i_sourcePage, ref Int32? io_objectNumber, IW_DALVINIA_FIXED i_x, IW_DALVINIA_FIXED i_y, IW_DALVINIA_FIXED i_zoom, Int32 i_rotateAngle, IW_DALVINIA_FIXED i_clipLeft, IW_DALVINIA_FIXED i_clipTop, IW_DALVINIA_FIXED i_clipRight, IW_DALVINIA_FIXED i_clipBottom)
        {
            // Every argument is forwarded unchanged, with true added as the last one. Per the
            // summary, this matches calling CIwDALVINIAPageImpositionParam_SetZoom with TRUE as its
            // fourth parameter. io_objectNumber is passed by reference, so whatever the overload
            // writes into it reaches the caller. No check on i_rotateAngle is made here, although
            // only 0, 90000, 180000 and 270000 are listed as valid.
            ImposePage(i_sourcePage, ref io_objectNumber, i_x, i_y, i_zoom, i_rotateAngle, i_clipLeft, i_clipTop, i_clipRight, i_clipBottom, true);
            return;
        }

        /// <summary>
        /// Creates and adds a new HighlightAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// HighlightAnnotation オブジェクトを作成して ICNPLPageContent に追加します。
        /// <br></br>
        ///返されたオブジェクトは、AnnotationDictionaryCreator から、HighlightAnnotation オブジェクトに設定します。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_QuadInfo"> <para lang="ja">__in. QuadInfo 配列のアドレスです。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIAHighlightAnnotation">CIwDALVINIAHighlightAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and the ObjectNumber is exceeding the IwConstantValue  <see cref="IwConstantValue.MaxObjectNumber">IwConstantValue.MaxObjectNumber</see>.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ContentStreamNotFound">IwErrorCode.ContentStreamNotFound</see> and the target object is destroyed by calling the <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream.DestroyContent">DestroyContent</see> method  of <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream">CIwDALVINIAContentStream</see> class.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontNotFound">IwErrorCode.FontNotFound</see> and the target FontInfo object does not exist in NPL component.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PDFObjectProcessing">IwErrorCode.PDFObjectProcessing</see> and there is a parse error in the Pdf Document.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ColorSpaceNotSupported">IwErrorCode.ColorSpaceNotSupported</see> and the target ColorSpace is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontTypeNotSupported">IwErrorCode.FontTypeNotSupported</see> and the FontType of the target font is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIAHighlightAnnotation CreateHighlightAnnotation(CIwQuadInfo[] i_QuadInfo)
        {
            // In i_tPathState, specify NULL.
            CIwPathState pathState = null;
            // The typed null local selects the overload whose second parameter is CIwPathState,
            // and that overload decides what a null path state means. The result is returned
            // unchanged: per the summary it has no appearance stream and is not placed in the
            // page's Annots array, so callers needing either must add them.
            return CreateHighlightAnnotation(i_QuadInfo , pathState);
        }

        /// <summary>
        /// Creates and adds a new UnderlineAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// UnderlineAnnotation オブジェクトを作成して ICNPLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、UnderlineAnnotation オブジェクトに設定します。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_QuadInfo"> <para lang="ja">__in. QuadInfo 配列のアドレスです。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIAUnderlineAnnotation">CIwDALVINIAUnderlineAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ContentStreamNotFound">IwErrorCode.ContentStreamNotFound</see> and the target object is destroyed by calling the <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream.DestroyContent">DestroyContent</see> method  of <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream">CIwDALVINIAContentStream</see> class.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontNotFound">IwErrorCode.FontNotFound</see> and the target FontInfo object does not exist in NPL component.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PDFObjectProcessing">IwErrorCode.PDFObjectProcessing</see> and there is a parse error in the Pdf Document.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ColorSpaceNotSupported">IwErrorCode.ColorSpaceNotSupported</see> and the target ColorSpace is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontTypeNotSupported">IwErrorCode.FontTypeNotSupported</see> and the FontType of the target font is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIAUnderlineAnnotation CreateUnderlineAnnotation(CIwQuadInfo[] i_QuadInfo)
        {
            // In i_tPathState, specify NULL.
            CIwPathState pathState = null;
            // This follows the highlight shortcut: a null path state is passed to the two-argument
            // overload and its result comes back unchanged. The created underline annotation has
            // no appearance stream and is not in the Annots array.
            return CreateUnderlineAnnotation(i_QuadInfo , pathState);
        }

        /// <summary>
        /// Creates and adds a new StrikeOutAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// StrikeOutAnnotation オブジェクトを作成して ICNPLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、StrikeOutAnnotation オブジェクトに設定します。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_QuadInfo"> <para lang="ja">__in. QuadInfo 配列です。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIAStrikeOutAnnotation">CIwDALVINIAStrikeOutAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ContentStreamNotFound">IwErrorCode.ContentStreamNotFound</see> and the target object is destroyed by calling the <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream.DestroyContent">DestroyContent</see> method  of <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream">CIwDALVINIAContentStream</see> class.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontNotFound">IwErrorCode.FontNotFound</see> and the target FontInfo object does not exist in NPL component.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PDFObjectProcessing">IwErrorCode.PDFObjectProcessing</see> and there is a parse error in the Pdf Document.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ColorSpaceNotSupported">IwErrorCode.ColorSpaceNotSupported</see> and the target ColorSpace is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontTypeNotSupported">IwErrorCode.FontTypeNotSupported</see> and the FontType of the target font is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIAStrikeOutAnnotation CreateStrikeOutAnnotation(CIwQuadInfo[] i_QuadInfo)
        {
            // In i_tPathState, specify NULL.
            CIwPathState pathState = null;
            // The strike-out object returned by the two-argument overload is passed through
            // unchanged. It is the same CIwDALVINIAStrikeOutAnnotation wrapper type shown elsewhere,
            // with its pointer already attached by that overload.
            return CreateStrikeOutAnnotation(i_QuadInfo , pathState);
        }

        /// <summary>
        /// Creates and adds a new SquigglyAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// SquigglyAnnotation オブジェクトを作成して ICNPLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、SquigglyAnnotation オブジェクトに設定します。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_QuadInfo"> <para lang="ja">__in. QuadInfo 配列のアドレスです。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIASquigglyAnnotation">CIwDALVINIASquigglyAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ContentStreamNotFound">IwErrorCode.ContentStreamNotFound</see> and the target object is destroyed by calling the <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream.DestroyContent">DestroyContent</see> method  of <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAContentStream.CIwDALVINIAContentStream">CIwDALVINIAContentStream</see> class.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontNotFound">IwErrorCode.FontNotFound</see> and the target FontInfo object does not exist in NPL component.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PDFObjectProcessing">IwErrorCode.PDFObjectProcessing</see> and there is a parse error in the Pdf Document.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.ColorSpaceNotSupported">IwErrorCode.ColorSpaceNotSupported</see> and the target ColorSpace is not supported.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.FontTypeNotSupported">IwErrorCode.FontTypeNotSupported</see> and the FontType of the target font is not supported.</see></para>
        ///<para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIASquigglyAnnotation CreateSquigglyAnnotation(CIwQuadInfo[] i_QuadInfo)
        {
            // In i_tPathState, specify NULL.
            CIwPathState pathState = null;
            // As with the other markup shortcuts, the path state is null and the squiggly
            // annotation is returned without an appearance stream and outside the Annots array.
            return CreateSquigglyAnnotation(i_QuadInfo , pathState);
        }

        /// <summary>
        /// Creates and adds a new TextAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>Refer to Remark for setting the Subtype of the TextAnnotation Object.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// TextAnnotation オブジェクトを作成して ICNLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、TextAnnotation オブジェクトに設定します。
        /// <br></br>TextAnnotation オブジェクトの Subtype 設定については Remark を参照してください。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_Rect"> <para lang="ja">__in. 注釈の外枠を示す長方形です。</para> </param>
        /// <param name="i_Name"> <para lang="ja">__in. アイコン名として使用される文字列へのポインタです。ヌル終末でなければなりません。無視される場合は、NULLを指定します。</para> </param>
        /// <param name="i_PathState"> <para lang="ja">__in. 作成された TextAnnotation の ColorSpace と CTM を指定します。Black の color で Graphic 以外の ColorSpace を指定した場合は、処理は失敗します。<br></br>i_PathState に NULL を指定した場合、ColorSpace は DeviceGray、初期化された CTM が使用されます。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIATextAnnotation">CIwDALVINIATextAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIATextAnnotation CreateTextAnnotation(CIwDALVINIAFixedRect i_Rect, String i_Name, CIwPathState i_PathState)
        {
            // In is_notShareableByWeb, set the value 'true' because it is the default setting at NPL.
            Boolean is_notShareableByWeb = true;
            // Only i_Rect, i_Name and i_PathState come from the caller here; the fourth argument
            // is fixed. Per the i_PathState description, a null path state means DeviceGray and an
            // initialised CTM, and a non-graphic colour space with black colour makes the call
            // fail.
            return CreateTextAnnotation(i_Rect , i_Name , i_PathState , is_notShareableByWeb);
        }

        /// <summary>
        /// Creates and adds a new TextAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>Refer to Remark for setting the Subtype of the TextAnnotation Object and ColorSpace / CTM.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// TextAnnotation オブジェクトを作成して ICNLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、TextAnnotation オブジェクトに設定します。
        /// <br></br>TextAnnotation オブジェクトの Subtype および、ColorSpace / CTM の設定については Remark を参照してください。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_Rect"> <para lang="ja">__in. 注釈の外枠を示す長方形です。</para> </param>
        /// <param name="i_Name"> <para lang="ja">__in. アイコン名として使用される文字列へのポインタです。ヌル終末でなければなりません。無視される場合は、NULLを指定します。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIATextAnnotation">CIwDALVINIATextAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIATextAnnotation CreateTextAnnotation(CIwDALVINIAFixedRect i_Rect, String i_Name)
        {
            // In i_tPathState, specify NULL.
            // In is_notShareableByWeb, set the value TRUE because it is the default setting at NPL.
            CIwPathState pathState = null;
            Boolean is_notShareableByWeb = true;
            // All three TextAnnotation shortcuts call the same four-argument overload with true.
            // If the default at NPL changes, the value must be changed in each of them.
            return CreateTextAnnotation(i_Rect , i_Name, pathState , is_notShareableByWeb);
        }

        /// <summary>
        /// Creates and adds a new TextAnnotation object to ICNLPageContent.
        /// <para>Sets objects returned from the AnnotationDictionaryCreator into the object.</para>
        /// <para>Refer to Remark for setting the Subtype of the TextAnnotation Object and ColorSpace / CTM.</para>
        /// <para>No appearance stream is specified for the object so an appearance stream must be created using the method <see cref="Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAAnnotation.CIwDALVINIAAnnotation.CreateAppearanceStream">CIwDALVINIAAnnotation::CreateAppearanceStream</see> as required.</para>
        /// <para>The created object is not set in the Annots array in the Page dictionary.</para>
        ///<para lang="ja">
        /// TextAnnotation オブジェクトを作成して ICNLPageContent に追加します。
        /// <br></br>返されたオブジェクトは、AnnotationDictionaryCreator から、TextAnnotation オブジェクトに設定します。
        /// <br></br>TextAnnotation オブジェクトの Subtype や、ColorSpace / CTM の設定については Remark を参照してください。
        /// <br></br>出現ストリームは使用されません。必要な場合、メソッド CIwDALVINIAAnnotation::CreateAppearanceStream を使用して、出現ストリームを作成する必要があります。
        /// <br></br>作成されたオブジェクトは、Page Dictionary 内の Annots 配列では設定されません。
        /// </para>
        /// </summary>
        /// <param name="i_Rect"> <para lang="ja">__in. 注釈の外枠を示す長方形です。</para> </param>
        /// <returns>
        ///<para><see cref="CIwDALVINIATextAnnotation">CIwDALVINIATextAnnotation</see></para>
        ///<para lang="ja">The created AnnotationObject.</para>
        /// </returns>
        /// <exception cref="System.OutOfMemoryException"><see cref="System.OutOfMemoryException">OutOfMemoryException</see></exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">
        /// <see cref="CIwAPIException">CIwAPIException</see>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.Parameter">IwErrorCode.Parameter</see> and a logic error has been detected.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.EndOfObjectNumber">IwErrorCode.EndOfObjectNumber</see> and there is no more specifiable object number.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.NotInsertableNewObject">IwErrorCode.NotInsertableNewObject</see> and new objects cannot be added at the place where you tried.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.AnnotationAlreadyExist">IwErrorCode.AnnotationAlreadyExist</see> and the same Annotation Dictionary already exists when NPL tries to register the Annotation Dictionary.</see></para>
        /// <para><see cref="IwErrorCode">The IwErrorCode is set to  <see cref="IwErrorCode.PassedOperationTiming">IwErrorCode.PassedOperationTiming</see> and the processing is not performed at the timing because immediately before that an error has occurred in the processing.</see></para>
        /// </exception>
        /// <exception cref="System.ArgumentException"><see cref="System.ArgumentException">ArgumentException</see></exception>
        public CIwDALVINIATextAnnotation CreateTextAnnotation(CIwDALVINIAFixedRect i_Rect)
        {
            // In i_strName, specify NULL.
            // In i_tPathState, specify NULL.
            // In is_notShareableByWeb, set the value true because it is the default setting at NPL.
            String name = null;
            CIwPathState pathState = null;
            Boolean is_notShareableByWeb = true;
            // Both the name and the path state are null here. Per the i_Name description a null
            // name is ignored, so the annotation gets no icon name from this call, and the colour
            // space falls back to DeviceGray.
            return CreateTextAnnotation(i_Rect , name, pathState , is_notShareableByWeb);
        }

        #region Managed helper function
        #region Verification function
        /// <summary>
        /// An property for getting unmanaged instance <see cref="DALVINIA.ICNPLPage">DALVINIA.ICNPLPage </see>.
        /// <para>Use this Property to access unmanaged instance.
        /// Please use this property for access purpose only.( Do not compare instance ).
        /// </para>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe DALVINIA.ICNPLPage* p_m_dalviniaPage
		{
			get {
                // No check is made here, and null is returned when nothing is attached. Callers
                // that need a live page should call verifyAccessUnmanagedInstance or test for null
                // first.
                DALVINIA.ICNPLPage* m_dalviniaPage = m_poDALVINIAPage;                                                                
                return m_dalviniaPage;
			}
		}

        /// <summary>
        /// Verify that the unmanaged instance can be accessed.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Null means either that the parameterless constructor was used without Attach, or
                // that Detach has run since.
                if ( m_poDALVINIAPage == null )
                {
                    throw new InvalidOperationException();
                }
            }
            catch ( System.Exception exception )
            {
                throw exception;
            }
            finally
            {                
            }
        }            
        #endregion 
        /// <summary>
        /// Change NPLErrorCode to C Sharp exception and throw the exception.
        /// </summary>
        /// <param name="i_errorCode">NPLErrorCode</param>
        /// <param name="i_detailedErrorCode">NPLDetailedError</param>
        private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            try
            {
                // The cast does no range check, so a code with no named IwErrorCode member is
                // passed on as its raw number.
                IwErrorCode errorCode = (IwErrorCode)i_errorCode;
                // This method never returns normally. Every call throws a CIwAPIException that
                // carries both the main and the detailed code.
                throw new CIwAPIException(errorCode, i_detailedErrorCode);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
            }
        }
        #endregion
        #region engine calls

        /// <summary>
        /// Draws the page into the device context the drawing information names.
        /// </summary>
        /// <param name="i_pageDrawingInfo">Drawing information (target DC, zoom, resolution, area).</param>
        /// <param name="i_callBack">Progress callback; may be null.</param>
        /// <exception cref="System.ArgumentNullException">i_pageDrawingInfo is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void DrawToWindow(CIwDrawingInfo i_pageDrawingInfo, CallBackFunctionHandler i_callBack)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.DrawToWindow";
            IW_DRAWING_INFO* drawingInfo = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_pageDrawingInfo });
                verifyAccessUnmanagedInstance();
                if (null == i_pageDrawingInfo)
                {
                    throw new ArgumentNullException("i_pageDrawingInfo");
                }
                drawingInfo = (IW_DRAWING_INFO*)Marshal.AllocHGlobal(sizeof(IW_DRAWING_INFO));
                i_pageDrawingInfo.ToUnmanaged(drawingInfo);
                IntPtr callBack = (null == i_callBack) ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(i_callBack);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->DrawToWindow((IntPtr)drawingInfo, callBack, IntPtr.Zero, out detailedErrorCode);
                GC.KeepAlive(i_callBack);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                if (null != drawingInfo)
                {
                    CIwDrawingInfo.ReleaseUnmanaged(drawingInfo);
                    Marshal.FreeHGlobal((IntPtr)drawingInfo);
                }
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Draws the page into memory; the image (TIFF) replaces io_imageBuffer.
        /// </summary>
        /// <param name="i_pageDrawingInfo">Drawing information (zoom, resolution, rotation, area).</param>
        /// <param name="i_callBack">Progress callback; may be null.</param>
        /// <param name="io_imageBuffer">Receives the image.</param>
        /// <exception cref="System.ArgumentNullException">i_pageDrawingInfo is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void DrawToMemory(CIwDrawingInfo i_pageDrawingInfo, CallBackFunctionHandler i_callBack, ref byte[] io_imageBuffer)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.DrawToMemory";
            IW_DRAWING_INFO* drawingInfo = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_pageDrawingInfo });
                verifyAccessUnmanagedInstance();
                if (null == i_pageDrawingInfo)
                {
                    throw new ArgumentNullException("i_pageDrawingInfo");
                }
                drawingInfo = (IW_DRAWING_INFO*)Marshal.AllocHGlobal(sizeof(IW_DRAWING_INFO));
                i_pageDrawingInfo.ToUnmanaged(drawingInfo);
                IntPtr callBack = (null == i_callBack) ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(i_callBack);
                byte[] imageData = null;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->DrawToMemory((IntPtr)drawingInfo, callBack, IntPtr.Zero, out imageData, out detailedErrorCode);
                GC.KeepAlive(i_callBack);
                if (null != imageData && 0 != imageData.Length)
                {
                    // An image drawn before a failure is still handed out; the callers use it with a warning.
                    io_imageBuffer = imageData;
                }
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                if (null != drawingInfo)
                {
                    CIwDrawingInfo.ReleaseUnmanaged(drawingInfo);
                    Marshal.FreeHGlobal((IntPtr)drawingInfo);
                }
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Size of the page as shown (after its rotation), in points.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void GetSize(ref IW_DALVINIA_FIXED o_width, ref IW_DALVINIA_FIXED o_height)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetSize";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                int width = 0;
                int height = 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetSize(out width, out height, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                o_width = width;
                o_height = height;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}, {1}", new object[] { o_width, o_height });
            }
        }

        /// <summary>
        /// A boundary box of the page in the given coordinates.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void GetBoundaryBox(IwPdfBoxType i_boxType, IwCoordinateType i_boxCoordinate,
            ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetBoundaryBox";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", new object[] { i_boxType, i_boxCoordinate });
                verifyAccessUnmanagedInstance();
                int left = 0;
                int top = 0;
                int right = 0;
                int bottom = 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetBoundaryBox((int)i_boxType, (int)i_boxCoordinate, out left, out top, out right, out bottom, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}, {1}, {2}, {3}", new object[] { o_left, o_top, o_right, o_bottom });
            }
        }

        /// <summary>
        /// Sets a boundary box of the page, given in the given coordinates.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void SetBoundaryBox(IwPdfBoxType i_boxType, IwCoordinateType i_boxCoordinate,
            IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.SetBoundaryBox";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    new object[] { i_boxType, i_boxCoordinate, i_left, i_top, i_right, i_bottom });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->SetBoundaryBox((int)i_boxType, (int)i_boxCoordinate, i_left, i_top, i_right, i_bottom, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Removes a boundary box of the page (not the media box).
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void RemoveBoundaryBox(IwPdfBoxType i_boxType)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.RemoveBoundaryBox";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_boxType });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->RemoveBoundaryBox((int)i_boxType, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Rotation of the page in degrees (0, 90, 180, 270).
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe int GetRotate()
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetRotate";
            int rotateAngle = 0;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetRotate(out rotateAngle, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { rotateAngle });
            }
            return rotateAngle;
        }

        /// <summary>
        /// Turns the page to an angle (i_absoluteAngle) or by an angle, in multiples of 90 degrees.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed (e.g. not a multiple of 90).</exception>
        public unsafe void SetRotate(int i_rotateAngle, bool i_absoluteAngle)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.SetRotate";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0} : Argument2 = {1}", new object[] { i_rotateAngle, i_absoluteAngle });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->SetRotate(i_rotateAngle, i_absoluteAngle ? 1 : 0, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Number of the page in its document (from 0).
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed (e.g. the page was deleted).</exception>
        public unsafe int GetPageNumber()
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetPageNumber";
            int pageNumber = 0;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetPageNumber(out pageNumber, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { pageNumber });
            }
            return pageNumber;
        }

        /// <summary>
        /// Colour class of what the page draws, under the given control flags.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe IwColorType GetColorType(IwControlFlags i_controlValue)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetColorType";
            IwColorType colorType = IwColorType.ColorTypeUndef;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_controlValue });
                verifyAccessUnmanagedInstance();
                int engineColorType = 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetColorType((uint)i_controlValue, out engineColorType, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                colorType = (IwColorType)engineColorType;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { colorType });
            }
            return colorType;
        }

        /// <summary>
        /// Draws another page onto this page (imposition).
        /// </summary>
        /// <param name="i_sourcePage">The page drawn.</param>
        /// <param name="io_objectNumber">Number of the imposed object; null lets the engine choose one, which is returned.</param>
        /// <param name="i_x">x of the placement (user space).</param>
        /// <param name="i_y">y of the placement (user space).</param>
        /// <param name="i_zoom">Zoom factor.</param>
        /// <param name="i_rotateAngle">Rotation in 1/1000 degrees (0, 90000, 180000, 270000).</param>
        /// <param name="i_clipLeft">Clip left (source page).</param>
        /// <param name="i_clipTop">Clip top.</param>
        /// <param name="i_clipRight">Clip right.</param>
        /// <param name="i_clipBottom">Clip bottom.</param>
        /// <param name="i_valid">Whether the zoom setting applies.</param>
        /// <exception cref="System.ArgumentNullException">i_sourcePage has no page attached.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void ImposePage(CIwDALVINIAPage i_sourcePage, ref Int32? io_objectNumber, IW_DALVINIA_FIXED i_x, IW_DALVINIA_FIXED i_y,
            IW_DALVINIA_FIXED i_zoom, Int32 i_rotateAngle, IW_DALVINIA_FIXED i_clipLeft, IW_DALVINIA_FIXED i_clipTop,
            IW_DALVINIA_FIXED i_clipRight, IW_DALVINIA_FIXED i_clipBottom, bool i_valid)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.ImposePage";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument2 = {0} : Argument3 = {1} : Argument4 = {2} : Argument5 = {3} : Argument6 = {4}",
                    new object[] { io_objectNumber, i_x, i_y, i_zoom, i_rotateAngle });
                verifyAccessUnmanagedInstance();
                if (null == i_sourcePage || null == i_sourcePage.p_m_dalviniaPage)
                {
                    throw new ArgumentNullException("i_sourcePage");
                }
                int objectNumber = io_objectNumber.HasValue ? io_objectNumber.Value : 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->ImposePage(i_sourcePage.p_m_dalviniaPage, ref objectNumber, i_x, i_y, i_zoom, i_rotateAngle,
                    i_clipLeft, i_clipTop, i_clipRight, i_clipBottom, i_valid ? 1 : 0, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                io_objectNumber = objectNumber;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Throws the matching CIwAPIException for an engine error code other than success (0).
        /// </summary>
        private static void checkPageError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            if (0 != i_errorCode)
            {
                throwDalviniaError(i_errorCode, i_detailedErrorCode);
            }
        }

        #endregion
        #region engine calls: annotation list

        /// <summary>
        /// Number of annotations on the page.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe uint GetNumAnnotations()
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetNumAnnotations";
            uint numAnnotations = 0;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetNumAnnotations(out numAnnotations, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { numAnnotations });
            }
            return numAnnotations;
        }

        /// <summary>
        /// Removes annotations (by index) from the page; true when they were removed.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe bool RemoveAnnotation(uint[] i_targetIndex)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.RemoveAnnotation";
            bool isRemoved = false;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAnnotationIndexes(i_targetIndex);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->RemoveAnnotation(i_targetIndex, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                isRemoved = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { isRemoved });
            }
            return isRemoved;
        }

        /// <summary>
        /// Moves annotations (by index) by a displacement.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void MoveAnnotation(uint[] i_targetIndex, IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.MoveAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument2 = {0} : Argument3 = {1}", new object[] { i_displacementX, i_displacementY });
                verifyAnnotationIndexes(i_targetIndex);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->MoveAnnotation(i_targetIndex, i_displacementX, i_displacementY, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Resizes annotations (by index): the given corner of each goes to the point.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex or i_point is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void MoveAnnotation(uint[] i_targetIndex, CIwDALVINIAFixedPoint i_point, IwCorner i_corner)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.MoveAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument2 = {0} : Argument3 = {1}", new object[] { i_point, i_corner });
                verifyAnnotationIndexes(i_targetIndex);
                if (null == i_point)
                {
                    throw new ArgumentNullException("i_point");
                }
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->ResizeAnnotation(i_targetIndex, i_point.X, i_point.Y, (int)i_corner, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Moves annotations (by index) in the drawing order.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void ChangeAnnotationOrder(uint[] i_targetIndex, IwOverlapOrder i_overlapOrder)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.ChangeAnnotationOrder";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument2 = {0}", new object[] { i_overlapOrder });
                verifyAnnotationIndexes(i_targetIndex);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->ChangeAnnotationOrder(i_targetIndex, (int)i_overlapOrder, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Copies annotations (by index) to the engine clipboard.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void CopyAnnotation(uint[] i_targetIndex)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.CopyAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAnnotationIndexes(i_targetIndex);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->CopyAnnotation(i_targetIndex, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Copies annotations (by index) to the engine clipboard and removes them from the page.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_targetIndex is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void CutAnnotation(uint[] i_targetIndex)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.CutAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAnnotationIndexes(i_targetIndex);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->CutAnnotation(i_targetIndex, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Groups annotations (by index); the first becomes the group's parent.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_groupIndexList is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void CreateAnnotationGroup(uint[] i_groupIndexList)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.CreateAnnotationGroup";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAnnotationIndexes(i_groupIndexList);
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->CreateAnnotationGroup(i_groupIndexList, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Dissolves the group whose parent annotation has the given index.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe void CancelAnnotationGroup(uint i_parentIndex)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.CancelAnnotationGroup";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_parentIndex });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->CancelAnnotationGroup(i_parentIndex, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Checks that a page is attached and an index list is given.
        /// </summary>
        private void verifyAnnotationIndexes(uint[] i_indexes)
        {
            verifyAccessUnmanagedInstance();
            if (null == i_indexes)
            {
                throw new ArgumentNullException("i_targetIndex");
            }
        }

        #endregion
        #region engine calls: form fields and piece info

        /// <summary>
        /// Puts a form field on the page, sharing the value of another field (may be null); false when the field
        /// is on a page already.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_acroField is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe bool AddAcroField(CIwDALVINIAAcroField i_acroField, CIwDALVINIAAcroField i_shareAcroField)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.AddAcroField";
            bool isAdded = false;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                if (null == i_acroField || null == i_acroField.ToUnmanaged())
                {
                    throw new ArgumentNullException("i_acroField");
                }
                int added = 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->AddAcroField(i_acroField.ToUnmanaged(), (null == i_shareAcroField) ? null : i_shareAcroField.ToUnmanaged(),
                    out added, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                isAdded = (0 != added);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { isAdded });
            }
            return isAdded;
        }

        /// <summary>
        /// Takes the form field with a PDF object number off the page.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed (e.g. no such field).</exception>
        public unsafe void RemoveAcroField(int i_objectNumber)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.RemoveAcroField";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_objectNumber });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->RemoveAcroField(i_objectNumber, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// The form field of the page with a PDF object number.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed (e.g. no such field).</exception>
        public unsafe CIwDALVINIAAcroField GetAcroField(int i_objectNumber)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetAcroField";
            CIwDALVINIAAcroField acroField = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_objectNumber });
                verifyAccessUnmanagedInstance();
                DALVINIA.ICNPLAcroField* dalviniaAcroField = null;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetAcroField(i_objectNumber, out dalviniaAcroField, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                acroField = new CIwDALVINIAAcroField(dalviniaAcroField);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return acroField;
        }

        /// <summary>
        /// PDF object numbers of the page's form fields of a type.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe int[] GetAcroFieldObjectNumber(IwAcroFieldType i_acroFieldType)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetAcroFieldObjectNumber";
            int[] objectNumbers = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_acroFieldType });
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetAcroFieldObjectNumber((int)i_acroFieldType, out objectNumbers, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return objectNumbers;
        }

        /// <summary>
        /// Makes (or adds to) the page's private data with a key and a value.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">i_key is null.</exception>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAPieceInfo CreatePieceInfo(string i_key, byte[] i_inputData)
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.CreatePieceInfo";
            CIwDALVINIAPieceInfo pieceInfo = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", new object[] { i_key });
                verifyAccessUnmanagedInstance();
                if (null == i_key)
                {
                    throw new ArgumentNullException("i_key");
                }
                DALVINIA.ICNPLPieceInfo* dalviniaPieceInfo = null;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->CreatePieceInfo(i_key, i_inputData, out dalviniaPieceInfo, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                pieceInfo = new CIwDALVINIAPieceInfo(dalviniaPieceInfo);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return pieceInfo;
        }

        /// <summary>
        /// The page's private data; null when it has none.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe CIwDALVINIAPieceInfo GetPieceInfo()
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.GetPieceInfo";
            CIwDALVINIAPieceInfo pieceInfo = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                DALVINIA.ICNPLPieceInfo* dalviniaPieceInfo = null;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->GetPieceInfo(out dalviniaPieceInfo, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                if (null != dalviniaPieceInfo)
                {
                    pieceInfo = new CIwDALVINIAPieceInfo(dalviniaPieceInfo);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return pieceInfo;
        }

        /// <summary>
        /// Removes the page's private data; false when it had none.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No page is attached.</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException">The engine failed.</exception>
        public unsafe bool RemovePieceInfo()
        {
            string FUNCTION_NAME = "CIwDALVINIAPage.RemovePieceInfo";
            bool isRemoved = false;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);
                verifyAccessUnmanagedInstance();
                int removed = 0;
                uint detailedErrorCode = 0;
                ushort errorCode = m_poDALVINIAPage->RemovePieceInfo(out removed, out detailedErrorCode);
                checkPageError(errorCode, detailedErrorCode);
                isRemoved = (0 != removed);
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", new object[] { isRemoved });
            }
            return isRemoved;
        }

        #endregion
    }
}
