/*
 * Runs one document conversion on a BackgroundWorker thread. A caller first calls SetData, which
 * stores the owner window, the drop data and the output location and resets Result to an empty
 * OutputResult, and then starts the worker. onDoWork builds a CDtPDFUtilities for the owner window
 * and stores what ConvertDocument returns in Result. During conversion, the converter can ask the
 * user whether to cancel through showMessageCancel.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using System.Windows.Interop;
using Selnevel.iW.Wrapper.CCDSDK.Managed;


namespace Selnevel.elroVo.TaskTray.Gadget
{
    class PDFConvertWorker : BackgroundWorker
    {
        private OutputResult m_result;
        private CDtDropData m_dropData;
        private Window m_ownerWindow;
        private string m_outputLocation;

        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("GDT");

        private const String s_moduleId = "GDT";

        public OutputResult Result
        {
            get
            {
                return m_result;
            }
            set
            {
                m_result = value;
            }
        }

        public CDtDropData DropData
        {
            get
            {
                return m_dropData;
            }
            set
            {
                m_dropData = value;
            }
        }

        public PDFConvertWorker()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Only DoWork is wired here; completion handling belongs to whoever subscribes to
            // RunWorkerCompleted.
            this.DoWork += new DoWorkEventHandler(onDoWork);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Must be called before the worker starts, since onDoWork reads every field set here.
        /// </summary>
        public void SetData(Window i_owner, CDtDropData i_dropData, string i_outputLocation)
        {
            m_ownerWindow = i_owner;
            m_result = new OutputResult();
            m_dropData = i_dropData;
            m_outputLocation = i_outputLocation;
        }

        private void onDoWork(object sender, DoWorkEventArgs e)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            CDtPDFUtilities utility = new CDtPDFUtilities(m_ownerWindow);
            utility.SetMessageDelegate(new CancelConvertDelegate(showMessageCancel));
            // Result is replaced on the worker thread, so it should be read only after the work
            // completes.
            m_result = utility.ConvertDocument(m_dropData.Output, m_dropData.SortItems, m_outputLocation, m_dropData.OutputSettingData, m_dropData.IsDialogShown);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Shows message MG_GDT_0030 over the owner window and hands the box's bool result back to
        /// the converter as its cancel decision.
        /// </summary>
        private bool showMessageCancel()
        {
            return Utilities.ShowMessageBox(m_ownerWindow, "MG_GDT_0030", null);
        }
    }
}
