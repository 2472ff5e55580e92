/*
 * Loads the OutputBar localized string file once, into a lazily created single instance, and
 * returns localized text for string IDs. The public constants are string IDs meant to be passed as
 * GetProperty keys. The private constructor performs the load, so the file is read on the first
 * GetInstance call.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBarローカライズ情報取得クラス。
    /// </summary>
    public sealed class CDtOutputBarLocalizeData
    {
        /// <summary>
        /// イメージファイル選択ダイアログのタイトル名を表す文字列ID。
        /// </summary>
        public const string IMAGE_DIALOG_TITLE_ID = "GL_OTB_0016_0001";

        /// <summary>
        /// イメージファイル選択ダイアログのファイル表示ファイル名を表す文字列ID。
        /// </summary>
        public const string IMAGE_DIALOG_FILTER_ID = "GL_OTB_0016_0002";

        /// <summary>
        /// アプリケーションファイル選択ダイアログのタイトル名を表す文字列ID。
        /// </summary>
        public const string APPLICATION_DIALOG_TITLE_ID = "GL_OTB_0018_0001";

        /// <summary>
        /// アプリケーションファイル選択ダイアログのファイル表示ファイル名を表す文字列ID。
        /// </summary>
        public const string APPLICATION_DIALOG_FILTER_ID = "GL_OTB_0018_0002";

        /// <summary>
        /// 機器監視機能の監視時間0秒のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_NOMONITOR_TOOLTIP_ID = "GL_OTB_0003_0008";

        /// <summary>
        /// 機器監視機能の正常状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_NORMAL_TOOLTIP_ID = "GL_OTB_0003_0009";

        /// <summary>
        /// 機器監視機能のエラー状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_ERROR_TOOLTIP_ID = "GL_OTB_0003_0010";

        /// <summary>
        /// 機器監視機能の警告状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_WARNING_TOOLTIP_ID = "GL_OTB_0003_0011";

        /// <summary>
        /// 機器監視機能のオフライン状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_OFFLINE_TOOLTIP_ID = "GL_OTB_0003_0012";

        /// <summary>
        /// 機器監視機能の処理中状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_PROCESS_TOOLTIP_ID = "GL_OTB_0003_0013";

        /// <summary>
        /// 機器監視機能の無効状態のツールチップ表示文字列ID。
        /// </summary>
        public const string DEVICE_DISABLE_TOOLTIP_ID = "GL_OTB_0003_0014";

        #region Singleton

        /// <summary>
        /// OutputBarローカライズ情報クラスのインスタンス。
        /// </summary>
        private static CDtOutputBarLocalizeData s_instance;
        
        /// <summary>
        /// ローカライズ情報インスタンス。
        /// </summary>
        private CDtProperties m_outputBarLocalizeData;

        /// <summary>
        /// OutputBarローカライズ情報クラスの新しいインスタンスを初期化する。
        /// </summary>
        private CDtOutputBarLocalizeData()
        {
            // ローカライズ情報を取得する。
            initialize();
        }

        /// <summary>
        /// OutputBarローカライズ情報クラスのインスタンスを取得する。
        /// </summary>
        /// <returns>OutputBarローカライズ情報クラスのインスタンス。</returns>
        public static CDtOutputBarLocalizeData GetInstance()
        {
            // The instance is created on first use. If the constructor throws, s_instance stays
            // null and the next call tries again.
            if (s_instance == null)
            {
                s_instance = new CDtOutputBarLocalizeData();
            }

            return s_instance;
        }

        #endregion

        /// <summary>
        /// 指定された文字列IDからローカライズ文字列を返す。
        /// </summary>
        /// <param name="i_key">文字列ID</param>
        /// <returns>ローカライズ文字列</returns>
        public string GetProperty(string i_key)
        {
            // A null key returns null without a lookup or a log entry.
            if (i_key != null)
            {
                string localize = m_outputBarLocalizeData.GetProperty(i_key);
                // A missing ID is logged with the key and the method name, and null is still
                // returned to the caller.
                if (localize == null)
                {
                    CDtDefines.Logger.LogError(
                        "Localize Data(Key={0}) not found at {1}.",
                        i_key,
                        GetType().Name + "." + CIwLogger.GetMethodName("GetProperty"));
                }

                return localize;
            }

            return null;
        }
        
        /// <summary>
        /// OutputBarのローカライズ情報を初期化する。
        /// </summary>
        private void initialize()
        {
            try
            {
                // The properties object is created before load. When load throws
                // CDtBrowserXmlLoadException, the field still holds that object and GetProperty
                // keeps calling into it.
                m_outputBarLocalizeData = new CDtProperties();
                string file = CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "OutputBarLocalizeData.xml";
                m_outputBarLocalizeData.load(file);
            }
            catch(CDtBrowserXmlLoadException e)
            {
                // Only this exception type is caught here. Any other exception leaves the
                // constructor, and through it GetInstance.
                CDtDefines.Logger.LogErrorException(e);   
            }
        }
    }
}
