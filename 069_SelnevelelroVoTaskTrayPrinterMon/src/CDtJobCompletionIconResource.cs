/*
 * Holds the four localized strings a job-completion tray entry uses. Two are tooltip captions, for
 * the completed and unknown-error states, and two are the captions of the show-log and clear-icon
 * menu items. CDtJobCompletionIcon fills them from WPF resources one after another, so a failed
 * lookup leaves that string and all later ones null. The constructor writes only start and end log
 * entries and sets no values.
 */
using System;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ完了(ｴﾗｰ不明)アイコンの設定
    /// </summary>
    class CDtJobCompletionIconResource
    {
        /// <summary>
        /// Tooltip caption for the normal completion display; DisplaySuccessMode reads its Length
        /// and cuts it to 63 characters when longer.
        /// </summary>
        private String m_statusNameJobCompletion;
        /// <summary>
        /// Caption for the unknown-error display, shortened the same way by DisplayErrorUnkownMode.
        /// </summary>
        private String m_statusNameErrorUnknown;
        /// <summary>
        /// Caption of the first context menu item; it passes through ConvertAccesTextForForm before
        /// it is shown.
        /// </summary>
        private String m_contextNameShowLog;
        /// <summary>
        /// Caption of the second context menu item, converted the same way.
        /// </summary>
        private String m_contextNameClearIcon;

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        ///<summary>
        ///コンストラクタ
        ///</summary>
        public CDtJobCompletionIconResource() 
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        ///<summary>
        ///ステータス名（ジョブ完了）のアクセサ
        ///</summary>
        public String StatusNameJobCompletion
        {
            get
            {
                return m_statusNameJobCompletion;
            }
            set
            {
                m_statusNameJobCompletion = value;
            }
        }

        ///<summary>
        ///ステータス名（エラー不明）のアクセサ
        ///</summary>
        public String StatusNameErrorUnknown
        {
            get
            {
                return m_statusNameErrorUnknown;
            }
            set
            {
                m_statusNameErrorUnknown = value;
            }
        }

        ///<summary>
        ///コンテキスト名（ログ表示）のアクセサ
        ///</summary>
        public String ContextNameShowLog
        {
            get
            {
                return m_contextNameShowLog;
            }
            set
            {
                m_contextNameShowLog = value;
            }
        }

        ///<summary>
        ///コンテキスト名（アイコンを消去）のアクセサ
        ///</summary>
        public String ContextNameClearIcon
        {
            get
            {
                return m_contextNameClearIcon;
            }
            set
            {
                m_contextNameClearIcon = value;
            }
        }
    }
}
