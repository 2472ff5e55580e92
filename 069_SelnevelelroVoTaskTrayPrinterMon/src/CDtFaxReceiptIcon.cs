/*
 * Shows a fixed fax-receipt icon in the tray. The constructor first wires the double-click
 * handler. It then loads the status caption from the application's WPF resources and loads the
 * image from the common application data Images folder. Last, it puts both on the m_notifyIcon it
 * inherits. This order matters because the tooltip reads the resource object that readResourceFile
 * creates. Left double-clicks are passed on to IconDoubleClickEvent subscribers, single clicks do
 * nothing, and DisposeImpl releases the loaded image.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    internal class CDtFaxReceiptIcon : CDtAbstractIcon
    {
        private CDtFaxReceiptIconResource m_iconResource;
        private System.Drawing.Icon m_iconImageFaxReceipt;

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// Full path of the image, built per instance from the common application data directory
        /// plus a relative Images path.
        /// </summary>
        private String FAXRECEIPTICON_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\faxrec_normal.ico";

        public CDtFaxReceiptIcon() 
        { 
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                m_notifyIcon.MouseDoubleClick += new MouseEventHandler(DoubeClickHandler);
                readResourceFile();
                setIconImage();
                m_notifyIcon.Icon = m_iconImageFaxReceipt;

                // 長さ制限により問題が起きないことを保障する対応
                if (m_iconResource.StatusNameFaxReceive.Length < 64)
                {
                    m_notifyIcon.Text = m_iconResource.StatusNameFaxReceive;
                }
                else
                {
                    // NotifyIcon.Text rejects text of 64 or more characters, so a caption of, say,
                    // 70 characters is cut to its first 63; shorter captions are used whole above.
                    string tooltipString = m_iconResource.StatusNameFaxReceive.Substring(0, 63);
                    m_notifyIcon.Text = tooltipString;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }


        public override void DisposeImpl()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Releases the image handle that setIconImage loaded.
                m_iconImageFaxReceipt.Dispose();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        ~CDtFaxReceiptIcon()
        {
            // Passes false to the inherited Dispose(bool), which marks this as the finalizer path.
            Dispose(false);
        }

        ///<summary>
        ///リソースファイルから設定値を読み込む
        ///</summary>
        private void readResourceFile()
        {
            try
            {
                m_iconResource = new CDtFaxReceiptIconResource();
                // FindResource searches the current WPF Application's resources and throws
                // ResourceReferenceKeyNotFoundException when the key is absent. That exception is
                // logged below and not rethrown, which leaves StatusNameFaxReceive unset.
                m_iconResource.StatusNameFaxReceive = (String)System.Windows.Application.Current.FindResource("GL_TPM_0004_0001");
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                s_logger.LogErrorException(e);
            }
        }

        ///<summary>
        ///アイコン画像の設定
        ///</summary>
        private void setIconImage()
        {
            // The System.Drawing.Icon constructor reads the file at once, so a missing or
            // unreadable file throws here and ends the constructor.
            m_iconImageFaxReceipt = new System.Drawing.Icon(FAXRECEIPTICON_FILENAME);
        }

        public override void ClickHandler(object sender, EventArgs e)
        {
        }

        public override void DoubeClickHandler(object sender, EventArgs e)
        {

            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // The handler is typed with EventArgs, so the cast can yield null. Only
                // MouseEventArgs with the left button lead on to IconDoubleClickEvent; other
                // buttons reach only the start and end log entries.
                MouseEventArgs mouseArgs = e as MouseEventArgs;
                if (mouseArgs != null)
                {
                    if (mouseArgs.Button == MouseButtons.Left)
                    {
                        s_logger.LogCommand("FaxRecieveIcon_Left_Double_Click.");

                        if (IconDoubleClickEvent != null)
                        {
                            // Subscribers receive the original sender and mouse arguments
                            // unchanged.
                            IconDoubleClickEvent(sender, e);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Raised for left-button double-clicks; with no subscribers the click is only logged.
        /// </summary>
        public event EventHandler IconDoubleClickEvent;
    }
}
