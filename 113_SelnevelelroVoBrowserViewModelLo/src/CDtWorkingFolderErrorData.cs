using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    /// <summary>
    /// The data of error on the Working Folder.
    /// </summary>
    /// <since>elroVo1.0</since>
    /// <version>elroVo4.0</version>
    public class CDtWorkingFolderErrorData {
        /// <summary>
        /// The class name for logging.
        /// </summary>
        private const string CLASS_NAME = "CDtWorkingFolderErrorData";

        /// <summary>
        /// The path of the metadata.
        /// </summary>
        private string m_metaDataPath;

        /// <summary>
        /// The path of document.
        /// </summary>
        private string m_documentPath;

        /// <summary>
        /// The relative path of document.
        /// </summary>
        private string m_documentRelativePath;

        /// <summary>
        /// The transfer type.
        /// </summary>
        private DtTransferType   m_transferType;

        /// <summary>
        /// The list of error information.
        /// </summary>
        private CDtErrorInfoList m_errorInfoList = new CDtErrorInfoList();

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the 
        /// Selnevel.elroVo.Browser.ViewModel.Logic.CDtWorkingFolderErrorData class.
        /// </summary>
        /// <param name="i_metaDataPath">Path of metadata.</param>
        /// <param name="i_documentId">Document ID on metadata.</param>
        /// <param name="i_documentRelativePath">Relative path of document.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <param name="i_errorMessage">Error message.</param>
        /// <param name="i_transferTyep">Transfer type.</param>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public CDtWorkingFolderErrorData(
            string              i_metaDataPath     ,
            Guid                i_documentId       ,
            string              i_documentRelativePath  ,
            int                 i_errorCode        ,
            string              i_errorMessage     ,
//--------ECOサーバ化 start--------		
            DtTransferType      i_transferTyep     
//--------ECOサーバ化 end--------
        ) {
            this.m_metaDataPath = i_metaDataPath;

            // Only the file-name part goes into the error list. With a null or empty path,
            // MetaDataName is left unset.
            if (!string.IsNullOrEmpty(i_metaDataPath)) {
                this.m_errorInfoList.MetaDataName = Path.GetFileName(i_metaDataPath);
            }

            if (!string.IsNullOrEmpty(i_documentRelativePath)) {
                // DocumentPath is resolved against the working folder once, here. It stays null
                // when the relative path is empty, when no working folder path is available, or
                // when the conversion throws one of the three path exceptions below. Those
                // exceptions are logged, not thrown, so that recording an error does not fail
                // itself.
                try {
                    string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (!string.IsNullOrEmpty(workingFolderPath)) {
                        this.m_documentPath = CDtMetaDataUtility.ConvertRelativePathToFullPath(workingFolderPath, i_documentRelativePath);
                    } else {
                        this.m_documentPath = null;
                    }
                    
                } catch (ArgumentException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    this.m_documentPath = null;
                } catch (NotSupportedException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    this.m_documentPath = null;
                } catch (PathTooLongException ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    this.m_documentPath = null;
                }
            }

            CDtErrorInfo errorInfo;

            // The document id is stored as the string form of the Guid.
            this.m_errorInfoList.DocumentID = i_documentId.ToString();
            errorInfo = new CDtErrorInfo();
            errorInfo.Code = convertIntToErrorCode(i_errorCode);
            // The timestamp is local time.
            errorInfo.TimeStamp = DateTime.Now;
            errorInfo.ErrorString = i_errorMessage;
            // The error type is the name of the transfer-type enum value. This is the same text
            // that AddErrorInfo(int, string) uses later.
            errorInfo.ErrorType = i_transferTyep.ToString();
            this.AddErrorInfo(errorInfo);
//--------接続トレイ対応 start--------
            this.m_transferType = i_transferTyep;
            this.m_documentRelativePath = i_documentRelativePath;
//--------接続トレイ対応 end--------
        }
        #endregion

        #region Public Property
        /// <summary>
        /// The path of the metadata file.
        /// </summary>
        /// <version>elroVo1.0</version>
        public string MetaDataPath {
            get {
                return this.m_metaDataPath;
            }
        }

        /// <summary>
        /// The path of document.
        /// </summary>
        /// <version>elroVo1.0</version>
        public string DocumentPath {
            get {
                return this.m_documentPath;
            }
        }

        /// <summary>
        /// The relative path of document.
        /// </summary>
        /// <version>elroVo1.0</version>
        public string DocumentRelativePath {
            get {
                return this.m_documentRelativePath;
            }
        }

        /// <summary>
        /// The list of error information.
        /// </summary>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public CDtErrorInfoList ErrorInfoList {
            get {
                return this.m_errorInfoList;
            }
        }

        /// <summary>
        /// Gets the type of the transfer.
        /// </summary>
        /// <value>The type of the transfer.</value>
        /// <version>elroVo1.3</version>
        [CLSCompliant(false)]
        public DtTransferType TransferType{
            get{
				return this.m_transferType;
			}
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Add error information.
        /// </summary>
        /// <param name="i_errorInfo">Error information.</param>
        /// <version>elroVo1.0</version>
        [CLSCompliant(false)]
        public void AddErrorInfo(CDtErrorInfo i_errorInfo) {
            this.m_errorInfoList.AddErrorInfoCollection(i_errorInfo);
        }

        /// <summary>
        /// Add error information.
        /// </summary>
        /// <param name="i_code">Error code.</param>
        /// <param name="i_errorMessage">Error message.</param>
        /// <version>elroVo2.1</version>
		public void AddErrorInfo(int i_code, string i_errorMessage){
			// Reuses the transfer type given at construction as the error type.
			this.AddErrorInfo(i_code, this.m_transferType.ToString(), i_errorMessage);
		}
		
        /// <summary>
        /// Add error information.
        /// </summary>
        /// <param name="i_code">Error code.</param>
        /// <param name="i_type">Error type.</param>
        /// <param name="i_errorMessage">Error message.</param>
        /// <version>elroVo4.0</version>
		public void AddErrorInfo(int i_code, string i_type, string i_errorMessage){
			CDtErrorInfo info = new CDtErrorInfo();
			info.TimeStamp	= DateTime.Now;
			info.Code 		= convertIntToErrorCode(i_code);;
			info.ErrorType 	= i_type;
			info.ErrorString= i_errorMessage;
			this.AddErrorInfo(info);
        }
        #endregion
		
        #region Private Method
        /// <summary>
        /// Convert from int to string error code.
        /// </summary>
        /// <param name="i_errorCode">Error code.</param>
        /// <returns>Error code.</returns>
        /// <version>elroVo4.0</version>
        private static string convertIntToErrorCode(int i_errorCode) {
            string errorCode = string.Empty;
            try {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName("convertIntToErrorCode"));

                // Formats the code as 0x followed by eight uppercase hex digits, independent of
                // culture. For example, 5 gives "0x00000005" and 255 gives "0x000000FF". -1 gives
                // "0xFFFFFFFF", because a negative int prints as its 32-bit two's complement.
                errorCode = string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", i_errorCode);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName("convertIntToErrorCode"));
            }
            return errorCode;
        }
        #endregion
    }
}
