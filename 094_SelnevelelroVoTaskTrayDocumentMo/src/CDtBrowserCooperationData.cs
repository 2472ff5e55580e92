/*
 * Keeps one shared copy of the browser's extension-display setting and reloads it from the system
 * configuration document when asked. A caller runs one of the two Update methods just before
 * showing the new-arrival list or the history screen, then reads IsExtensionForNewArrival while
 * that screen is shown. Both Update methods go through readIsExtension, which refreshes the
 * configuration and falls back to the last known value when the read fails.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// ブラウザと共有する設定(ブラウザのシステム構成設定)のうち、タスクトレイの画面が使う値を保持する
    /// </summary>
    /// <remarks>
    /// 値は画面を表示する時に読み直す。表示中の項目はここで保持した値を参照する。
    /// </remarks>
    internal sealed class CDtBrowserCooperationData
    {
        #region メンバ変数

        /// <summary>
        /// システム構成設定の拡張子表示のキー
        /// </summary>
        private const string SYSTEM_CONFIGURATION_KEY_IS_EXTENSION = "isExtension";

        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        private static readonly CDtBrowserCooperationData s_instance = new CDtBrowserCooperationData();

        /// <summary>
        /// 新着一覧で拡張子を表示するか
        /// </summary>
        private bool m_isExtensionForNewArrival = true;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBrowserCooperationData()
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static CDtBrowserCooperationData Instance
        {
            // The static field initializer builds the instance once, so every caller reads and
            // updates the same stored value.
            get { return s_instance; }
        }

        /// <summary>
        /// 新着一覧で拡張子を表示するか(true:表示する)
        /// </summary>
        public bool IsExtensionForNewArrival
        {
            // Starts as true and stays true until an Update method reads the configuration
            // successfully.
            get { return m_isExtensionForNewArrival; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 新着一覧を表示する前に、ブラウザの設定を読み直す
        /// </summary>
        public void UpdateForNewArrival()
        {
            // The current value is passed in as the fallback, so a failed read leaves the setting
            // unchanged: a stored false stays false instead of returning to the default true.
            m_isExtensionForNewArrival = readIsExtension(m_isExtensionForNewArrival);
        }

        /// <summary>
        /// 履歴画面を表示する前に、ブラウザの設定を読み直す
        /// </summary>
        public void UpdateForHistoryLog()
        {
            // Refreshes the same field as the new-arrival list, so the history screen and the list
            // share one extension setting.
            m_isExtensionForNewArrival = readIsExtension(m_isExtensionForNewArrival);
        }

        /// <summary>
        /// ブラウザのシステム構成設定を読み直して、拡張子表示の設定を取得する
        /// </summary>
        /// <param name="i_currentValue">読めなかった時に返す値</param>
        /// <returns>拡張子を表示する場合はtrue</returns>
        private static bool readIsExtension(bool i_currentValue)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Preset to true, so the result is true whenever GetValue does not assign the ref
                // argument.
                bool isExtension = true;
                // Reloads the document first, so a change made in the browser since the last read
                // is seen.
                CDtUserSettings.SystemConfigurationXmlDocument.Refresh(false);
                CDtUserSettings.SystemConfigurationXmlDocument.GetValue(SYSTEM_CONFIGURATION_KEY_IS_EXTENSION, ref isExtension);
                return isExtension;
            }
            catch (CDtSystemConfigurationException ex)
            {
                // Configuration errors are logged and not rethrown; the caller's current value is
                // returned, so the screen keeps its previous setting.
                CDtDefines.Logger.LogErrorException(ex);
                return i_currentValue;
            }
            catch (ArgumentException ex)
            {
                // An invalid argument is handled the same way: it is logged and the current value
                // is kept.
                CDtDefines.Logger.LogErrorException(ex);
                return i_currentValue;
            }
            finally
            {
                // Runs on every exit, including the returns from the catch blocks, so each start
                // log line has a matching end line.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
