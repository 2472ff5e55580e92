/*
 * Holds the outcome of one document conversion: success, output path, which PDF features were
 * removed, the settings used, extra result data and any caught exception. PDFConvertWorker creates
 * an empty one in SetData and then replaces it with what ConvertDocument returns.
 */
using System;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    public class OutputResult
    {
        private bool m_isRemovedCompliantWithPdfA = false;

        #region Properties

        public bool IsSuccess
        {
            get;
            set;
        }
        
        public bool IsRemovedPdfReaderExtension
        {
            get;
            set;
        }

        public bool IsRemovedCompliantWithPdfA
        {
            get
            {
                return m_isRemovedCompliantWithPdfA;
            }
            set
            {
                m_isRemovedCompliantWithPdfA = value;
            }
        }

        public string OutputFilePath
        {
            get;
            set;
        }

        public Object OutputSettingData
        {
            get;
            set;
        }

        public Object ResultData
        {
            get;
            set;
        }

        public Exception InnerException
        {
            get;
            set;
        }

        #endregion
    }
}
