using System;
using System.Text;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// An object class to edit the rectangular object in the document content.
    /// </summary>
    /// <remarks>
    /// <para>You cannot create a new object of this class. To create, obtain, and remove an existing rectangle object, operate the <see cref="CIwDALVINIAEditObjectShelf"/> object tied to a <see cref="CIwDALVINIAPage"/> as a <see cref="CIwDALVINIAContentsEditor"/> object.</para> 
    /// <para>You can obtain a <see cref="CIwDALVINIAEditRect"/> object as follows.</para>
    /// <para>1. Call the <see cref="CIwDALVINIADocument.GetContentsEditor"/> method of a <see cref="CIwDALVINIADocument"/> object to obtain one of the pages in a PDF document as a <see cref="CIwDALVINIAContentsEditor"/> object.</para>
    /// <para>2. Call the <see cref="CIwDALVINIAContentsEditor.p_EditObjectShelf"/> property to obtain a shelf for rectangle objects that has already been placed on the page.</para> 
    /// <para>3. Call the <see cref="CIwDALVINIAEditObjectShelf.Get"/> method to obtain a <see cref="CIwDALVINIAEditRect"/> object from the shelf.</para>
    /// <example>
    /// <para>The following sample code outputs all the rectangle objects in a specified document, SampleIn.pdf, as a CSV file. 
    /// The rectangle object information is output in the order 'X1,Y1,X2,Y2,StrokeColor,FillColor,AnnotationNumber'.</para><para />
    /// <para>Unless otherwise specified, output is by page. The PDF file is assumed to be located in Drive 'C' and the global directory 'TestFiles'.
    /// Displaying and changing code is also included.
    /// </para>
    /// <para />
    /// <code lang="C#">
    /// using (CIwDALVINIADocument dalviniaDocument = CIwDALVINIAFactory.p_Instance.LoadDocument("C:\\TestFiles\\SampleIn.pdf")
    /// {
    ///    // Create the CIwDALVINIAEditRect instance.
    ///    CIwDALVINIAEditRect dalviniaEditRect = null;
    ///    Int32 rectCount = 0;
    /// 
    ///    Int32 pageCount = dalviniaDocument.p_PageShelf.Count;// number of pages
    ///    for(int pageIdx = 0; pageCount > pageIdx; pageIdx ++)
    ///    {
    ///       // Create the CIwDALVINIAContentsEditor instance.
    ///       CIwDALVINIAContentsEditor dalviniaContentsEditor = dalviniaDocument.GetContentsEditor(pageIdx);
    ///
    ///       // Create the CIwDALVINIAEditObjectShelf instance.
    ///       CIwDALVINIAEditObjectShelf dalviniaEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf;
    ///
    ///       Int32 rectCount = 0;
    ///       // Aquire annotation rectangle count.
    ///       Int32 count = dalviniaEditObjectShelf.p_Count;
    ///       for(int rectIdx = 0; count > rectIdx; rectIdx ++)
    ///       {
    ///          // Confirm whether object type is rectangle.
    ///          IwDALVINIAEditObjectType type = dalviniaEditObjectShelf.GetObjectType(rectIdx);
    ///          if( IwDALVINIAEditObjectType.IW_DALVINIA_EDIT_OBJECT_RECT == type )
    ///          {
    ///             rectCount ++;
    ///
    ///             // Aquire rectangle object.
    ///             CIwDALVINIAEditRect dalviniaEditRect = dalviniaEditObjectShelf.Get(rectIdx);
    ///             IW_DALVINIA_RECT_DRAW_INFO drawInfo = new IW_DALVINIA_RECT_DRAW_INFO();
    ///             IW_DALVINIA_RECT_COLOR_INFO colorInfo = new IW_DALVINIA_RECT_COLOR_INFO();
    ///             dalviniaEditRect.GetDrawInfo(ref drawInfo, ref colorInfo);
    ///             IW_DALVINIA_FIXED fX1, fY1, fX2, fY2;
    ///             dalviniaEditRect.GetRectCoordinate(out fX1, out fY1, out fX2, out fY2);
    ///
    ///             // Get label name from annotation dictionary.
    ///             int annotationNumber = 0;
    ///             StringBuilder labelName = null;
    ///             String labelNameString = "";
    ///
    ///             Int32? annotationObjectNumber = dalviniaEditLine.p_ObjectNumber;
    ///             if(annotationObjectNumber != null)
    ///             {
    ///                CIwPDLObjectArray dalviNiaDocumentAttribute = dalviniaDocument.p_NPLDocumentAttribute;
    ///                CIwPDLObjectArray dalviNiaIndirectDescriptor = dalviNiaDocumentAttribute.GetIndirectDescriptor(
    ///                   CIwDALVINIADocument.IwPDLNplObjectArrayKeyList.IW_PDL_NPLOBJECTARYKEY_ARRAYINFO, false);
    ///                CIwPDLObjectArray dalviNiaDirectDesc = dalviNiaIndirectDescriptor.p_Item[0].GetObjects();
    ///                annotationNumber = dalviNiaDirectDesc.p_Item[(Int32)annotationObjectNumber].GetObjectNumber();
    ///                CIwPDLDictionaryObject rectAnnotation = 
    ///                   dalviniaDocument.GetDictionarObject(annotationNumber).p_AsDictionary;
    ///                labelName = rectAnnotation.Get("T").p_AsString;
    ///                if(labelName != null && 0 < labelName.Length)
    ///                {
    ///                   labelNameString = labelName.ToString();
    ///                }
    ///             }
    ///
    ///             // Create the output results.
    ///             String line =  "X1="+fX1.m_rFX+","+
    ///                            "Y2="+fY2.m_rFX+","+
    ///                            "X2="+fX2.m_rFX+","+
    ///                            "Y1="+fY1.m_rFX+"," +
    ///                            colorInfo.strokingColorInfo.componentValue.ToString()+","+
    ///                            colorInfo.fillColorInfo.componentValue.ToString()+","+
    ///                            annotationNumber + "," + labelNameString；
    ///             Console.WriteLine(line);
    ///             }
    ///             // Dispose the COM object.
    ///             dalviniaEditRect.Dispose();
    ///             dalviniaEditRect = null;
    ///             
    ///       }
    ///       // Dispose the COM object.
    ///       dalviniaEditObjectShelf.Dispose();
    ///       dalviniaEditObjectShelf = null;
    ///  
    ///       // Dispose the COM object.
    ///       dalviniaContentsEditor.Dispose();
    ///       dalviniaContentsEditor = null;
    ///    }
    /// 
    ///    // Dispose the COM object.
    ///    dalviniaDocument.Save("Output.pdf");
    ///    dalviniaDocument.Dispose();
    /// }
    /// </code>
    /// <code lang="VBNET">
    /// Using dalviniaDocument As CIwDALVINIADocument = CIwDALVINIAFactory.p_Instance.LoadDocument("C:\TestFiles\SampleIn.pdf")
    ///   ' Create the CIwDALVINIAEditRect instance.
    ///   Dim dalviniaEditRect As CIwDALVINIAEditRect = Nothing
    ///   Dim rectCount As Int32 = 0
    /// 
    ///   ' number of pages
    ///   Dim pageCount As Int32 = dalviniaDocument.p_PageShelf.Count
    ///   Dim pageIdx As Integer = 0
    ///   Do While pageIdx < pageCount
    ///     ' Create the CIwDALVINIAContentsEditor instance.
    ///     Dim dalviniaContentsEditor As CIwDALVINIAContentsEditor = dalviniaDocument.GetContentsEditor(pageIdx)
    ///     ' Create the CIwDALVINIAEditObjectShelf instance.
    ///     Dim dalviniaEditObjectShelf As CIwDALVINIAEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf
    ///     Dim rectCount As Int32 = 0
    ///     ' Aquire rectangle count of annotation.
    ///     Dim count As Int32 = dalviniaEditObjectShelf.p_Count
    ///     Dim rectIdx As Integer = 0
    ///     Do While rectIdx < count
    ///       ' Confirm whether object type is rectangle.
    ///       Dim type As IwDALVINIAEditObjectType = dalviniaEditObjectShelf.GetObjectType(rectIdx)
    ///       If IwDALVINIAEditObjectType.IW_DALVINIA_EDIT_OBJECT_RECT = type Then
    ///         rectCount += 1
    ///         ' Aquire rectangle object.
    ///         Dim dalviniaEditRect As CIwDALVINIAEditRect = dalviniaEditObjectShelf.[Get](rectIdx)
    ///         Dim drawInfo As New IW_DALVINIA_RECT_DRAW_INFO()
    ///         Dim colorInfo As New IW_DALVINIA_RECT_COLOR_INFO()
    ///         dalviniaEditRect.GetDrawInfo(drawInfo, colorInfo)
    ///         Dim fX1, fY1, fX2, fY2 As IW_DALVINIA_FIXED
    ///         dalviniaEditRect.GetRectCoordinate(fX1, fY1, fX2, fY2)
    ///         ' Get label name from annotation dictionary.
    ///         Dim annotationNumber As Integer = 0
    ///         Dim labelName As StringBuilder = Nothing
    ///         Dim labelNameString As [String] = ""
    ///         Dim annotationObjectNumber As Int32? = dalviniaEditRect.p_ObjectNumber
    ///         If annotationObjectNumber IsNot Nothing Then
    ///           Dim dalviNiaDocumentAttribute As CIwPDLObjectArray = dalviniaDocument.p_NPLDocumentAttribute
    ///           Dim dalviNiaIndirectDescriptor As CIwPDLObjectArray = dalviNiaDocumentAttribute.GetIndirectDescriptor( _
    ///               CIwDALVINIADocument.IwPDLNplObjectArrayKeyList.IW_PDL_NPLOBJECTARYKEY_ARRAYINFO, False)
    ///           Dim dalviNiaDirectDesc As CIwPDLObjectArray = dalviNiaIndirectDescriptor.p_Item(0).GetObjects()
    ///           annotationNumber = dalviNiaDirectDesc.p_Item(CInt(Fix(annotationObjectNumber))).GetObjectNumber()
    ///           Dim rectAnnotation As CIwPDLDictionaryObject = dalviniaDocument.GetDictionarObject(annotationNumber).p_AsDictionary
    ///           labelName = rectAnnotation.[Get]("T").p_AsString
    ///           If labelName IsNot Nothing AndAlso 0 < labelName.Length Then
    ///             labelNameString = labelName.ToString()
    ///           End If
    ///         End If
    ///         ' Create the output results.
    ///         Dim line As [String] = "X1="Or fX1.m_rFX & ","Or "Y2="Or fY2.m_rFX & ","Or "X2="Or fX2.m_rFX & ","Or "Y1="Or fY1.m_rFX & ","Or colorInfo.strokingColorInfo.componentValue.ToString() & ","Or colorInfo.fillColorInfo.componentValue.ToString() & ","Or annotationNumber & "," Or labelNameString
    ///         Console.WriteLine(line)
    ///       End If
    ///       ' Dispose the COM object.
    ///       dalviniaEditRect.Dispose()
    ///       dalviniaEditRect = Nothing
    ///       rectIdx += 1
    ///       Loop
    ///       ' Dispose the COM object.
    ///       dalviniaEditObjectShelf.Dispose()
    ///       dalviniaEditObjectShelf = Nothing
    ///       ' Dispose the COM object.
    ///       dalviniaContentsEditor.Dispose()
    ///       dalviniaContentsEditor = Nothing
    ///   pageIdx += 1
    ///   Loop
    ///   ' Dispose the COM object.
    ///   dalviniaDocument.Save("Output.pdf")
    ///   dalviniaDocument.Dispose()
    /// End Using
    /// </code>
    /// </example>
    /// </para>
    /// </remarks>    
    public class CIwDALVINIAEditRect : CIwDALVINIAEditObject
    {
        #region private member variable

        /// <summary>
        /// Rectangle pointer, kept apart from the base field m_dalviniaEditObject. The pointer
        /// constructor stores the same value in both. Attach and Detach here touch only this field.
        /// </summary>
        private IntPtr m_dalviniaEditRect;

        /// <summary>
        /// Hides the base logger. It uses the same category, so entries from both classes share it.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

        #region public constructors and destructor

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use the method from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditRect(IntPtr i_dalviniaEditRect):base(i_dalviniaEditRect)
        {
            // The base constructor runs first. It stores the pointer in m_dalviniaEditObject and
            // throws ArgumentNullException for zero before this body is reached.
            String funcName = null;

            Exception exception = null;
            ArgumentNullException argumentException = null;
            try
            {
                funcName = "CIwDALVINIAEditRect.CIwDALVINIAEditRect";//(CIwDALVINIAEditRect of 'CIwDALVINIAEditRect')

                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[] { i_dalviniaEditRect });

                // Calls this class's Attach, not the base one. This field is still zero at this
                // point, so the attach succeeds and both fields end up holding the same pointer.
                Attach(i_dalviniaEditRect);
            }
            catch (ArgumentNullException e)
            {
                argumentException = e;
                throw argumentException;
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
        /// You cannot use the method from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditRect():base()
        {
            // Both the base field and this field are zero after this constructor.
            m_dalviniaEditRect = IntPtr.Zero;

            String funcName = null;
            funcName = "CIwDALVINIAEditRect.CIwDALVINIAEditRect";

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
        /// <para>Acquires an unmanaged instance of the ICNPLEditRect interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLEditRect already exists in this object.
        /// </exception>
        public void Attach(IntPtr i_attachEditRect)
        {
            // This hides the base Attach. Calling through a CIwDALVINIAEditObject reference reaches
            // the base version instead, because neither is virtual.
            String funcName = null;

            Exception exception = null;
            ArgumentNullException argumentException = null;
            InvalidOperationException invalidOperationException = null;
            try
            {
                funcName = "CIwDALVINIAEditRect.Attach";
                
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[]{i_attachEditRect });

                // A zero argument throws ArgumentNullException. An occupied field throws
                // InvalidOperationException and keeps the existing pointer.
                if (IntPtr.Zero != i_attachEditRect)
                {
                    if (IntPtr.Zero == m_dalviniaEditRect)
                    {
                        // Only this field is set. On an instance built without a pointer, the base
                        // field stays zero.
                        m_dalviniaEditRect = i_attachEditRect;
                    }
                    else
                    {
                        invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
                else
                {
                    argumentException = new ArgumentNullException("i_attachEditRect");
                    throw argumentException;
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
        /// <para>Releases the unmanaged instance of the ICNPLEditRect interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <returns>An unmanaged instance of the ICNPLEditRect interface.</returns>  
        public IntPtr Detach()
        {
            // This hides the base Detach and clears only m_dalviniaEditRect. The base field keeps the
            // same pointer afterwards.
            IntPtr dalviniaEditRect = IntPtr.Zero;
            String funcName = null;
            Exception exception = null;
            dalviniaEditRect = IntPtr.Zero;
            funcName = "CIwDALVINIAEditRect.Detach";
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);

                // With nothing attached, this throws InvalidOperationException, so Detach never
                // returns zero.
                verifyAccessUnmanagedInstance();

                dalviniaEditRect = m_dalviniaEditRect;

                // Clearing the field passes ownership of the pointer to the caller.
                m_dalviniaEditRect = IntPtr.Zero;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                // The logged return value is zero when the check threw.
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { dalviniaEditRect });
            }
            return dalviniaEditRect;
        }

        #endregion

        #region private method

        /// <summary>
        /// Throws InvalidOperationException while m_dalviniaEditRect is zero. The base field is not
        /// checked.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            InvalidOperationException exception = null;
            try
            {
                if (IntPtr.Zero == m_dalviniaEditRect)
                {
                    exception = new InvalidOperationException();
                    throw exception;
                }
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
            CIwAPIException e = null;
            try
            {
                IwErrorCode mwErrorCode = (IwErrorCode)i_errorCode;
                e = new CIwAPIException(mwErrorCode, i_detailedErrorCode);
                throw e;
            }
            finally
            {
            }
        }


        #endregion


 


    }
}
