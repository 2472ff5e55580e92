/*
 * Reads and writes the Feeder's two options, auto-launch and UnRead Only Mode, between an options
 * dictionary and their stores. Auto-launch goes through a CDtLauncherSettingHandlerWrapper kept in
 * a static field. UnRead Only Mode lives in SystemSetting.xml, read through
 * CDtFeederSystemSettingData and written through that type or
 * CDtFeederImportExportSystemSettingData. GetAllSettings is the only place that creates the
 * wrapper, so it must run before SetSettings or SetLaunchSettings applies an auto-launch entry.
 * Setting-data objects are created per call and disposed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// Feeder用のシステム設定値を管理するクラスです
    /// </summary>
    public static class CDtFeederSystemSettingsManager
    {
        /// <summary>iWに対するFeeder内での呼び名</summary>
        private static IDictionary<DtFeederSettingsKind, DtFeederSettingData> s_BrowserSettingsKind
            = new Dictionary<DtFeederSettingsKind, DtFeederSettingData>
        {
            { DtFeederSettingsKind.IsAutoLaunch, DtFeederSettingData.IsAutoLaunchChecked },
            { DtFeederSettingsKind.IsUnReadOnly, DtFeederSettingData.IsUnReadOnlyChecked },
        };

        /// <summary>iW自動起動設定Wrapper</summary>
        private static CDtLauncherSettingHandlerWrapper s_launcherWrapper = null; // iW自動起動設定Wrapper 2013.01.27 

        /// <summary>
        /// <para>Browserが保持する全ての設定を取得する。</para>
        /// </summary>
        /// <returns>Browser設定値の列挙子</returns>
        public static IDictionary<DtFeederSettingsKind, object> GetAllSettings()
        {
            // Returns exactly two entries, IsAutoLaunch and IsUnReadOnly, both boxed bools. An
            // exception from either lookup propagates after the setting data is disposed.
            Dictionary<DtFeederSettingsKind, object> settings = null;
            IDtFeederSystemSettingData settingData = null;
            CDtDefines.Logger.LogLocalFunctionStart("CDtFeederSystemSettingsManager." + CIwLogger.GetMethodName("GetAllSettings"));
            try
            {
                settings = new Dictionary<DtFeederSettingsKind, object>();

                //----------------------------
                //SystemSetting.xmlをロード
                //----------------------------
                settingData = getFeederSystemSettingData();

                //iW自動起動設定取得 2013.01.23
                s_launcherWrapper = new CDtLauncherSettingHandlerWrapper(); // iW自動起動設定Wrapper 2013.01.27 
                // A new wrapper replaces any earlier one on every call, and the setters reuse it.
                bool autoLaunchValue = getIsAutoLaunchChecked();
                settings.Add(DtFeederSettingsKind.IsAutoLaunch, autoLaunchValue);

                //ReadOnly設定を取得する
                bool IsUnReadOnlyChecked = getIsUnReadOnlyChecked(settingData);
                settings.Add(DtFeederSettingsKind.IsUnReadOnly, IsUnReadOnlyChecked);

            }
            finally
            {
                //ロードしたxmlファイルを閉じる
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
                CDtDefines.Logger.LogFunctionEnd("CDtFeederSystemSettingsManager." + CIwLogger.GetMethodName("GetAllSettings"));
            }
            return settings;
        }

        /// <summary>
        /// <para>Feederシステム設定データをxmlに書き込みます。</para>
        /// </summary>
        /// <param name="i_settingsData">書き込む設定データ</param>
        public static void SetSettings(IDictionary<DtFeederSettingsKind, object> i_settingsData)
        {
            IDtFeederSystemSettingData settingData = null;
            // These flags live outside try so the catch can tell whether auto-launch was already
            // changed and the file write did not finish. Example: auto-launch is set to true and
            // the wrapper returns true, then SetNode or Write throws. writFileRet is still false,
            // so the catch calls SetAutoLaunch(false) before rethrowing.
            bool llRet = false; // iW自動起動設定取得時のエラー判定
            bool writFileRet = false; // システム設定格納用ファイルの書き込み結果判定格納
            bool autoStartvalue = false; // iW自動起動設定格納用ファイルの値格納
            try
            {
                if (i_settingsData == null)
                {
                    var e = new ArgumentNullException("i_settingsData");
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }

                //-----------------------
                // Feederのデータをセット
                //-----------------------
                //SystemSetting.xml読み込み
                settingData = getFeederSystemSettingData();

                // Keys missing from s_BrowserSettingsKind are skipped. IsAutoLaunch goes to the
                // wrapper, and each other mapped key is stored as its value's ToString. A boxed
                // true is stored as "True", which getIsUnReadOnlyChecked parses back to true.
                foreach (var kvpair in i_settingsData)
                {
                    var value = DtFeederSettingData.IsAutoLaunchChecked;
                    if (s_BrowserSettingsKind.TryGetValue(kvpair.Key, out value))
                    {
                        //iW自動起動チェック取得 2013.01.27
                        if (DtFeederSettingsKind.IsAutoLaunch == kvpair.Key)
                        {
                            // Convert.ToBoolean accepts a bool or the text true/false in any case.
                            // Other text throws FormatException, and a null value gives false.
                            autoStartvalue = Convert.ToBoolean(kvpair.Value, CultureInfo.InvariantCulture);
                            // s_launcherWrapper is not created here; GetAllSettings must have run
                            // first.
                            llRet = s_launcherWrapper.SetAutoLaunch(autoStartvalue);
                        }
                        else
                        {
                            // システム設定格納用ファイルの更新
                            settingData.SetNode(value, kvpair.Value.ToString(), "SystemSetting.xml");
                        }
                    }
                }

                // SystemSetting.xml書き出し
                writFileRet = settingData.Write("SystemSetting.xml");

            }
            catch (System.Exception)
            {
                //iW自動起動EditFileチェンジ時のエラー判定
                if (llRet == true && writFileRet == false)
                {
                    // iW自動起動設定格納用ファイルの値Editにエラー時に格納用ファイルの変更する値を反転する 2013.01.27
                    s_launcherWrapper.SetAutoLaunch(!autoStartvalue);
                }

                throw;
            }
            finally
            {
                //ロードしたxmlファイルを閉じる
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
            }
        }

        /// <summary>
        /// <para>Feederシステム設定データ(iW自動起動)をxmlに書き込みます。</para>
        /// </summary>
        /// <param name="i_settingsData">書き込む設定データ(iW自動起動)</param>
        public static void SetLaunchSettings(IDictionary<DtFeederSettingsKind, object> i_settingsData)
        {
            //xmlファイル読み込み
            IDtFeederSystemSettingData settingData = null;
            bool autoStartvalue = false; // iW自動起動
            try
            {
                if (i_settingsData == null)
                {
                    var e = new ArgumentNullException("i_settingsData");
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }

                // Feederのデータをセット
                //SystemSetting.xml読み込み
                settingData = getFeederSystemSettingData();
                // Only the first IsAutoLaunch entry is applied, through the wrapper, and its
                // return value is not checked. Nothing is written to SystemSetting.xml in this
                // method.
                foreach (var kvpair in i_settingsData)
                {
                    var value = DtFeederSettingData.IsAutoLaunchChecked;
                    if (s_BrowserSettingsKind.TryGetValue(kvpair.Key, out value))
                    {
                        if (DtFeederSettingsKind.IsAutoLaunch == kvpair.Key)
                        {
                            autoStartvalue = Convert.ToBoolean(kvpair.Value, CultureInfo.InvariantCulture);
                            s_launcherWrapper.SetAutoLaunch(autoStartvalue);
                            break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                //ロードしたxmlファイルを閉じる
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
            }
        }

        /// <summary>
        /// <para>Feederシステム設定データ(Read Only Mode)をxmlに書き込みます。</para>
        /// </summary>
        /// <param name="i_settingsData">書き込む設定データ(Read Only Mode)</param>
        public static void SetSystemSettings(IDictionary<DtFeederSettingsKind, object> i_settingsData)
        {
            //xmlファイル読み込み
            IDtFeederSystemSettingData settingData = null;
            try
            {
                if (i_settingsData == null)
                {
                    var e = new ArgumentNullException("i_settingsData");
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }

                // Feederのデータをセット
                //SystemSetting.xml読み込み
                settingData = getFeederImportExportSystemSettingData();
                // Only the first IsUnReadOnly entry is stored. SetNode loads the user
                // SystemSetting.xml, or its program-data default, on this first call. Write then
                // saves to the user path, creating the user file if needed. Write's result is not
                // checked, but its save path throws on failure.
                foreach (var kvpair in i_settingsData)
                {
                    var value = DtFeederSettingData.IsAutoLaunchChecked;
                    // SystemSetting.xmlのBrouse値をあげる。
                    if (s_BrowserSettingsKind.TryGetValue(kvpair.Key, out value))
                    {
                        //Read Only Modeチェック取得
                        if (DtFeederSettingsKind.IsUnReadOnly == kvpair.Key)
                        {
                            // システム設定格納用ファイルの更新
                            settingData.SetNode(value, kvpair.Value.ToString(), "SystemSetting.xml");
                            break;
                        }
                    }
                }

                // SystemSetting.xml書き出し
                settingData.Write("SystemSetting.xml");
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                //ロードしたxmlファイルを閉じる
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }
            }
        }
        #region [iW自動起動設定取得処理  2013.01.23]
        /// <summary>
        /// iW自動起動設定取得処理
        /// </summary>
        /// <returns>取得した値</returns>
        private static bool getIsAutoLaunchChecked()
        {
            // Depends on GetAllSettings having created s_launcherWrapper first.
            return s_launcherWrapper.GetAutoLaunch();
        }
        #endregion
        /// <summary>
        /// <para>親Windowを検出する。</para>
        /// </summary>
        /// <param name="i_obj">DependencyObject</param>
        /// <returns><para>親Windowクラスのオブジェクト。</para>
        /// </returns>
        public static Window FindOwnerWindow(DependencyObject i_obj)
        {
            // The walk starts from the parent, so a Window passed in is not returned itself, and
            // it ends with null at the tree root. VisualTreeHelper.GetParent throws for objects
            // that are neither Visual nor Visual3D.
            DependencyObject obj = i_obj;
            while (obj != null)
            {
                // Visual要素を持っている場合
                obj = VisualTreeHelper.GetParent(obj);
                Window window = obj as Window;
                if (window != null)
                {
                    return window;
                }
            }
            return null;
        }

        #region メソッド

        /// <summary>Read Only Modeチェック値取得</summary>
        /// <param name="i_settingData">ファイルプレビュー設定データ</param>
        /// <returns>取得した値</returns>
        private static bool getIsUnReadOnlyChecked(IDtFeederSystemSettingData i_settingData)
        {
            // Null, empty or unparsable text gives false. bool.TryParse accepts only true/false
            // text in any case, so "True" gives true and "1" gives false.
            bool ret = false;
            if (i_settingData == null)
            {
                var e = new ArgumentNullException("i_settingData");
                CDtDefines.Logger.LogError("{0}", e.Message);
                throw e;
            }
            string value = i_settingData.Read(DtFeederSettingData.IsUnReadOnlyChecked, "SystemSetting.xml");
            bool bOk = false;
            if (!string.IsNullOrEmpty(value))
            {
                bOk = bool.TryParse(value, out ret);
            }
            if (!bOk)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Feederシステム設定XMLファイル操作クラス取得
        /// </summary>
        /// <returns>取得値</returns>
        private static CDtFeederSystemSettingData getFeederSystemSettingData()
        {
            // Each call returns a new instance. The caller owns it and disposes it in its finally
            // block.
            return new CDtFeederSystemSettingData();
        }

        /// <summary>
        /// Feeder起動設定XMLファイル操作クラス取得
        /// </summary>
        /// <returns>取得値</returns>
        private static CDtFeederImportExportSystemSettingData getFeederImportExportSystemSettingData()
        {
            // Fixed to SystemSettingFileType. SetSystemSettings uses only its SetNode and Write.
            return new CDtFeederImportExportSystemSettingData(DtFeederSettingFileType.SystemSettingFileType);
        }

        #endregion
    }
}
