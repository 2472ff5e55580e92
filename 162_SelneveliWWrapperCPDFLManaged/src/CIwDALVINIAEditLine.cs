using System;
using System.Text;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// An object class to edit the line object in the document content.
    /// </summary>
    /// <remarks>
    /// <para>You cannot create a new object of this class. To create, obtain, and remove an existing line object, operate the <see cref="CIwDALVINIAEditObjectShelf"/> object tied to the <see cref="CIwDALVINIAPage"/> as a <see cref="CIwDALVINIAContentsEditor"/> object.</para> 
    /// <para>You can obtain a <see cref="CIwDALVINIAEditLine"/> object as follows.</para>
    /// <para>1. Call the <see cref="CIwDALVINIADocument.GetContentsEditor"/> method of the <see cref="CIwDALVINIADocument"/> object to obtain one of the pages in the PDF document as a <see cref="CIwDALVINIAContentsEditor"/> object.</para>
    /// <para>2. Call the <see cref="CIwDALVINIAContentsEditor.p_EditObjectShelf"/> property to obtain a shelf for the line object that has already been placed on the page. </para>
    /// <para>3. Call the <see cref="CIwDALVINIAEditObjectShelf.Get"/> method to obtain the <see cref="CIwDALVINIAEditLine"/> object from the shelf.</para>
    /// <example>
    /// <para>The following sample code outputs all the line objects in a specified document, SampleIn.pdf, as a CSV file. 
    /// The line object information is output in the order 'X1,Y1,X2,Y2,StrokeColor,AnnotationNumber'.</para><para />
    /// <para>Unless otherwise specified, output is by page. The PDF file is assumed to be located in Drive 'C' and the global directory 'TestFiles'.
    /// Displaying and changing code is also included.
    /// </para>
    /// <para />
    /// <code lang="C#">
    /// using (CIwDALVINIADocument dalviniaDocument = CIwDALVINIAFactory.p_Instance.LoadDocument("C:\\TestFiles\\SampleIn.pdf"))
    /// {
    ///    // Create the CIwDALVINIAEditLine instance.
    ///    CIwDALVINIAEditObject dalviniaEditObject;
    ///    Int32 lineCount = 0;
    ///
    ///    Int32 pageCount = dalviniaDocument.p_PageShelf.Count;//number of pages
    ///    for(int pageIdx = 0; pageCount > pageIdx; pageIdx ++)
    ///    {
    ///       // Create the CIwDALVINIAContentsEditor instance.
    ///       CIwDALVINIAContentsEditor dalviniaContentsEditor = dalviniaDocument.GetContentsEditor(pageIdx);
    ///
    ///       // Create the CIwDALVINIAEditObjectShelf instance.
    ///       CIwDALVINIAEditObjectShelf dalviniaEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf;
    ///
    ///       Int32 lineCount = 0; 
    ///       // Aquire annotation line count.
    ///       Int32 count = dalviniaEditObjectShelf.p_Count;
    ///       for(int lineIdx = 0; count > lineIdx; lineIdx ++)
    ///       {
    ///          //Confirm whether object type is line.
    ///          IwDALVINIAEditObjectType type = dalviniaEditObjectShelf.GetObjectType(lineIdx);
    ///          if( IwDALVINIAEditObjectType.IW_DALVINIA_EDIT_LINE == type )
    ///          {
    ///             lineCount ++;
    ///
    ///             // Aquire line object.
    ///             CIwDALVINIAEditLine dalviniaEditLine = dalviniaEditObjectShelf.Get(lineIdx);
    ///             IW_DALVINIA_LINE_DRAW_INFO drawInfo = new IW_DALVINIA_LINE_DRAW_INFO();
    ///             IW_DALVINIA_LINE_COLOR_INFO colorInfo = new IW_DALVINIA_LINE_COLOR_INFO();
    ///             dalviniaEditLine.GetDrawInfo(ref drawInfo, ref colorInfo);
    ///             IW_DALVINIA_FIXED fX1, fY1, fX2, fY2;
    ///             dalviniaEditLine.GetLineCoordinate(out fX1, out fY1, out fX2, out fY2);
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
    ///                CIwPDLDictionaryObject lineAnnotation = 
    ///                   dalviniaDocument.GetDictionarObject(annotationNumber).p_AsDictionary;
    ///                labelName = lineAnnotation.Get("T").p_AsString;
    ///                if(labelName != null && 0 < labelName.Length)
    ///                {
    ///                   labelNameString = labelName.ToString();
    ///                }
    ///             }
    ///
    ///             // Create the output results.
    ///             String line = "X1="+fX1.m_rFX+","+
    ///                           "Y2="+fY2.m_rFX+","+
    ///                           "X2="+fX2.m_rFX+","+
    ///                           "Y1="+fY1.m_rFX+"," +
    ///                           colorInfo.componentValue.ToString()+","+
    ///                           annotationNumber + "," + labelNameString；
    ///             Console.WriteLine(line);
    ///             }
    ///             // Dispose the COM object.
    ///             dalviniaEditLine.Dispose();
    ///             dalviniaEditLine = null;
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
    ///   ' Create the CIwDALVINIAEditLine instance.
    ///   Dim dalviniaEditObject As CIwDALVINIAEditObject
    ///   Dim lineCount As Int32 = 0
    ///   Dim pageCount As Int32 = dalviniaDocument.p_PageShelf.Count
    /// 
    ///   ' number of pages
    ///   Dim pageIdx As Integer = 0
    ///   Do While pageIdx < pageCount
    ///     ' Create the CIwDALVINIAContentsEditor instance.
    ///     Dim dalviniaContentsEditor As CIwDALVINIAContentsEditor = dalviniaDocument.GetContentsEditor(pageIdx)
    ///     ' Create the CIwDALVINIAEditObjectShelf instance.
    ///     Dim dalviniaEditObjectShelf As CIwDALVINIAEditObjectShelf = dalviniaContentsEditor.p_EditObjectShelf
    ///     Dim lineCount As Int32 = 0
    ///     ' Aquire annotation line count.
    ///     Dim count As Int32 = dalviniaEditObjectShelf.p_Count
    ///     Dim lineIdx As Integer = 0
    ///     Do While lineIdx < count
    ///       ' Confirm whether object type is line.
    ///       Dim type As IwDALVINIAEditObjectType = dalviniaEditObjectShelf.GetObjectType(lineIdx)
    ///       If IwDALVINIAEditObjectType.IW_DALVINIA_EDIT_LINE = type Then
    ///         lineCount += 1
    ///         ' Aquire line object.
    ///         Dim dalviniaEditLine As CIwDALVINIAEditLine = dalviniaEditObjectShelf.[Get](lineIdx)
    ///         Dim drawInfo As New IW_DALVINIA_LINE_DRAW_INFO()
    ///         Dim colorInfo As New IW_DALVINIA_LINE_COLOR_INFO()
    ///         dalviniaEditLine.GetDrawInfo(drawInfo, colorInfo)
    ///         Dim fX1, fY1, fX2, fY2 As IW_DALVINIA_FIXED
    ///         dalviniaEditLine.GetLineCoordinate(fX1, fY1, fX2, fY2)
    ///         ' Get label name from annotation dictionary.
    ///         Dim annotationNumber As Integer = 0
    ///         Dim labelName As StringBuilder = Nothing
    ///         Dim labelNameString As [String] = ""
    ///         Dim annotationObjectNumber As Int32? = dalviniaEditLine.p_ObjectNumber
    ///         If annotationObjectNumber IsNot Nothing Then
    ///           Dim dalviNiaDocumentAttribute As CIwPDLObjectArray = dalviniaDocument.p_NPLDocumentAttribute
    ///           Dim dalviNiaIndirectDescriptor As CIwPDLObjectArray = dalviNiaDocumentAttribute.GetIndirectDescriptor( _
    ///               CIwDALVINIADocument.IwPDLNplObjectArrayKeyList.IW_PDL_NPLOBJECTARYKEY_ARRAYINFO, False)
    ///           Dim dalviNiaDirectDesc As CIwPDLObjectArray = dalviNiaIndirectDescriptor.p_Item(0).GetObjects()
    ///           annotationNumber = dalviNiaDirectDesc.p_Item(CInt(Fix(annotationObjectNumber))).GetObjectNumber()
    ///           Dim lineAnnotation As CIwPDLDictionaryObject = dalviniaDocument.GetDictionarObject(annotationNumber).p_AsDictionary
    ///           labelName = lineAnnotation.[Get]("T").p_AsString
    ///           If labelName IsNot Nothing AndAlso 0 < labelName.Length Then
    ///             labelNameString = labelName.ToString()
    ///           End If
    ///         End If
    ///         ' Create the output results.
    ///         Dim line As [String] = "X1="Or fX1.m_rFX & ","Or "Y2="Or fY2.m_rFX & ","Or "X2="Or fX2.m_rFX & ","Or "Y1="Or fY1.m_rFX & ","Or colorInfo.componentValue.ToString() & ","Or annotationNumber & "," Or labelNameString
    ///         Console.WriteLine(line)
    ///       End If
    ///       ' Dispose the COM object.
    ///       dalviniaEditLine.Dispose()
    ///       dalviniaEditLine = Nothing
    ///       lineIdx += 1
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
    public class CIwDALVINIAEditLine : CIwDALVINIAEditObject
    {
        #region private member variable

        /// <summary>
        /// Line pointer, kept apart from the base field m_dalviniaEditObject. The pointer constructor
        /// stores the same value in both. Attach and Detach here touch only this field.
        /// </summary>
        private IntPtr m_dalviniaEditLine;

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
        public CIwDALVINIAEditLine(IntPtr i_attachEditLine):base(i_attachEditLine)
        {
            // The base constructor runs first. It stores the pointer in m_dalviniaEditObject and
            // throws ArgumentNullException for zero before this body is reached.
            String funcName = null;
            Exception exception= null;
            ArgumentNullException argumentException = null;
            try
            {
                funcName = "CIwDALVINIAEditLine.CIwDALVINIAEditLine";//(CIwDALVINIAEditLine of 'CIwDALVINIAEditLine')

                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new object[]{ i_attachEditLine });

                // Calls this class's Attach, not the base one. Afterwards both fields hold the
                // same pointer.
                Attach(i_attachEditLine);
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
        public CIwDALVINIAEditLine():base()
        {
            // Both the base field and this field are zero after this constructor.
            m_dalviniaEditLine = IntPtr.Zero;

            String funcName = null;

            funcName = "CIwDALVINIAEditLine.CIwDALVINIAEditLine";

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
        /// <para>Acquires an unmanaged instance of the ICNPLEditLine interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLEditLine already exists in this object.
        /// </exception>
        public void Attach(IntPtr i_attachEditLine)
        {
            // This hides the base Attach. Calling through a CIwDALVINIAEditObject reference reaches
            // the base version instead, because neither is virtual.
            String funcName = null;
            InvalidOperationException invalidOperationException = null;
            ArgumentNullException argumentNullException = null;
            try
            {
                funcName = "CIwDALVINIAEditLine.Attach";

                s_logger.LogFunctionStart(funcName, null, null);

                // The zero check comes first, so a zero argument always reports
                // ArgumentNullException, even when a line is already attached.
                if (IntPtr.Zero == i_attachEditLine)
                {
                    argumentNullException = new ArgumentNullException("i_attachEditLine");
                    throw argumentNullException;
                }

                if (IntPtr.Zero != m_dalviniaEditLine)
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }

                // Only this field is set. On an instance built without a pointer, the base field
                // stays zero.
                m_dalviniaEditLine = i_attachEditLine;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Releases the unmanaged instance of the ICNPLEditLine interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <returns>An unmanaged instance of the ICNPLEditLine interface.</returns>  
        public IntPtr Detach()
        {
            // This hides the base Detach and clears only m_dalviniaEditLine. The base field keeps the
            // same pointer afterwards.
            IntPtr dalviniaEditLine = IntPtr.Zero;
            String funcName = null;
            funcName = "CIwDALVINIAEditLine.Detach";
            dalviniaEditLine = IntPtr.Zero;
            try
            {
                s_logger.LogFunctionStart(funcName, null, null);

                // With nothing attached, this throws InvalidOperationException, so Detach never
                // returns zero.
                verifyAccessUnmanagedInstance();

                dalviniaEditLine = m_dalviniaEditLine;

                this.m_dalviniaEditLine = IntPtr.Zero;
            }
            finally
            {
                // The logged return value is zero when the check threw.
                s_logger.LogFunctionEnd(funcName, "Return = {0}", new object[] { dalviniaEditLine });
            }
            return dalviniaEditLine;
        }

        #region Line

        /// <summary>
        /// Gets the start point of the line.
        /// </summary>
        /// <param name="o_startPositionX">Set to X.</param>
        /// <param name="o_startPositionY">Set to Y.</param>
        public unsafe void GetStartPosition(ref IW_DALVINIA_FIXED o_startPositionX, ref IW_DALVINIA_FIXED o_startPositionY)
        {
            const string mname = "CIwDALVINIAEditLine.GetStartPosition";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int x, y;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditLine*)m_dalviniaEditLine)->GetPosition(0, out x, out y, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_startPositionX = x;
                o_startPositionY = y;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the end point of the line.
        /// </summary>
        /// <param name="o_endPositionX">Set to X.</param>
        /// <param name="o_endPositionY">Set to Y.</param>
        public unsafe void GetEndPosition(ref IW_DALVINIA_FIXED o_endPositionX, ref IW_DALVINIA_FIXED o_endPositionY)
        {
            const string mname = "CIwDALVINIAEditLine.GetEndPosition";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int x, y;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditLine*)m_dalviniaEditLine)->GetPosition(1, out x, out y, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_endPositionX = x;
                o_endPositionY = y;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        #endregion Line

        #endregion

        #region private method

        /// <summary>
        /// Throws InvalidOperationException while m_dalviniaEditLine is zero. The base field is not
        /// checked.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            InvalidOperationException exception = null;
            try
            {
                if (IntPtr.Zero == m_dalviniaEditLine)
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
        /// Always throws CIwAPIException. The error code is cast to IwErrorCode without a range
        /// check.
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
