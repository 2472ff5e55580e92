using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    /// <summary>
    /// This class is used to distinguish app specific exception from system app generated exception.
    /// </summary>
    [Serializable()]
    public class LE_Exception : Exception
    {
        #region Enums

        /// <summary>
        /// Error Codes define in the interface spec
        /// </summary>
        internal enum LE_ErrorCode
        {
            NoError = 0,
            DataDestroyed = 1
        }

        #endregion

        /// <summary>
        /// This Memeber records the DeclayingType info 
        /// </summary>
        private static readonly
            string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name + ".";

        /// <summary>
        /// 4 digits should be displayed for error code
        /// </summary>
        public const string ERROR_CODE_FORMAT = "0000";
        /// <summary>
        /// The delimiter between app generated error code and pdfmodelexception code
        /// </summary>
        public const string ERROR_DELIMITER = "x";

        #region Private members

        /// <summary>
        /// Error code, which s/b defined in LE_ErrorCode
        /// </summary>
        private int errorCode;
        /// <summary>
        /// Warning flag
        /// </summary>
        private bool isWarning;

        /// <summary>
        /// Class Id where the exception is thrown.
        /// </summary>
        private int class_Id;

        /// <summary>
        /// Method Id where the exception is thrown.
        /// </summary>
        private int method_Id;
        /// <summary>
        /// Exception message e.g no loacation
        /// </summary>
        private string exceptionMessage;

        #endregion
        #region Properties
        /// <summary>
        /// Error code getter and setter
        /// </summary>
        public int ErrorCode
        {
            // The constructor leaves ErrorCode, IsWarning and ExceptionMessage at their defaults
            // of 0, false and null.
            get { return errorCode; }
            set { errorCode = value; }
        }
        /// <summary>
        /// Warning flag getter and setter
        /// </summary>
        public bool IsWarning
        {
            get { return isWarning; }
            set { isWarning = value; }
        }

        /// <summary>
        /// getter and setter exception message
        /// </summary>
        public string ExceptionMessage
        {
            get { return exceptionMessage; }
            set { exceptionMessage = value; }
        }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="class_Id">class id</param>
        /// <param name="method_Id">method id</param>
        /// <param name="ex">inner exception</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public LE_Exception(int class_Id, int method_Id, Exception ex, bool isOLEOpen)
            : base(ex.Message, ex)
        {
            // The base call reads ex.Message before this body runs, so a null ex throws
            // NullReferenceException. isOLEOpen is only logged, not stored.
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name,
                new object[] { class_Id, method_Id, ex, isOLEOpen });
                this.class_Id = class_Id;
                this.method_Id = method_Id;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Constructor for the callers that do not pass whether a layout mode is open (that flag is only logged;
        /// true is logged, as by the other callers that cannot read it)
        /// </summary>
        /// <param name="class_Id">class id</param>
        /// <param name="method_Id">method id</param>
        /// <param name="ex">inner exception</param>
        public LE_Exception(int class_Id, int method_Id, Exception ex)
            : this(class_Id, method_Id, ex, true)
        {
        }
        /// <summary>
        /// Get object data
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">StreamingContext</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name,
                new object[] { info, context });
                base.GetObjectData(info, context);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Methods
        /// <summary>
        /// Display error message window first, and then change the operation mode to the consumption start mode
        /// </summary>
        public void HandleException()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
                // Get pdf model exception from inner exception and set it to error code

                string messageId = "GL_DON_0100_0111";
                // Stays empty unless the inner exception carries a PDF model error code. Empty
                // means no suffix is appended to the error code.
                string pdfModelExceptionErrorCode = string.Empty;

                // Only a CDtPdfModelException inner exception contributes a code. Other inner
                // exceptions produce the plain "OLE" + class + method form.
                if (InnerException is Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPdfModelException)
                {
                    pdfModelExceptionErrorCode = ((Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPdfModelException)InnerException).CpdflErrorCode;
                }

                // Generate error code
                string errorCode = GenerateErrorCode(class_Id, method_Id, pdfModelExceptionErrorCode);

                // Show message box
                LE_MessageBox.ShowMessage(messageId, errorCode);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Function collects cpdflerror code and generate elroVo error code.
        /// </summary>
        /// <param name="class_Id">class which has error</param>
        /// <param name="method_Id">method which has error</param>
        /// <param name="pdfModelException">PdfModelexception error code</param>
        /// <returns>error code</returns>
        internal static string GenerateErrorCode(int class_Id, int method_Id, string pdfModelException)
        {
            string generateErrorCode = string.Empty;
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name,
                    new object[] { class_Id, method_Id, pdfModelException });
                // Generate error code. See spec
                generateErrorCode = "OLE" + class_Id.ToString(ERROR_CODE_FORMAT, CultureInfo.CurrentCulture)
                    + method_Id.ToString(ERROR_CODE_FORMAT, CultureInfo.CurrentCulture);

                // Both null and empty skip the delimiter, so no trailing "x" appears.
                if (!string.IsNullOrEmpty(pdfModelException))
                {
                    // Append error including PDFlib
                    generateErrorCode = generateErrorCode + ERROR_DELIMITER + pdfModelException;
                }
                return generateErrorCode;
            }
            finally
            {
                // Logs an empty string if formatting threw before assignment.
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, new object[] { generateErrorCode });
            }
        }
        #endregion Methods
    }
}
