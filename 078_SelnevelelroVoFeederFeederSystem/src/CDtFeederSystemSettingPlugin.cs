/*
 * Connects the feeder settings to the system settings host. The constructor loads every setting
 * into one dictionary and wraps that same dictionary in a CDtFeederSystemSettingsModel. UI edits
 * therefore write straight into the dictionary that SaveSystemSetting and ForceSaveSystemSetting
 * pass to the settings manager. GetRootSettingUnit builds the tree lazily, and it must run before
 * GetFirstFocusSettingUnit returns anything but null. Export, import, backup and rollback each
 * delegate to a file helper and first set the shared message box owner. Failures are logged and
 * reported through an error code built from CLASS_ID and a per-method FUNCTION_ID, and the boolean
 * methods return false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;
using Selnevel.elroVo.Common.SystemSettings.Plugin;


namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーシステム設定プラグインクラスです。
    /// </summary>
    [CDtFeederSystemSettingPluginExportAttribute()]
    class CDtFeederSystemSettingPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Forms the middle of every error code reported here. For example, "FED" + "25" + "01" +
        /// "001" gives "FED2501001".
        /// </summary>
        private static string CLASS_ID = "25";
        
        private CDtSettingUnitBase m_RootUnit;
        private CDtSettingUnitBase m_FirstFocusUnit;

        /// <summary>
        /// This is the same dictionary instance the model holds. The model's setters change it in
        /// place, and Cancel refills it in place.
        /// </summary>
        private IDictionary<DtFeederSettingsKind, object> m_settingsDictionary;
        /// <summary>
        /// Shared by both setting units and, through them, by every panel view and view model.
        /// </summary>
        private CDtFeederSystemSettingsModel m_feederSystemSettingsModel;
        #region   プロパティ

        /// <summary> 
        /// ルートItemに表示する内容を取得
        /// </summary>
        public CDtSettingUnitBase RootUnit
        {
            get { return m_RootUnit; }
            set { m_RootUnit = value; }
        }

        /// <summary>
        /// 初期表示位置を取得
        /// </summary>
        public CDtSettingUnitBase FirstFocusUnit
        {
            get { return m_FirstFocusUnit; }
            set { m_FirstFocusUnit = value; }
        }
        #endregion
        #region   コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtFeederSystemSettingPlugin()
        {
            // The settings are read once per plugin instance. Later reloads happen only in Cancel.
            m_settingsDictionary = CDtFeederSystemSettingsManager.GetAllSettings();
            // The model keeps the dictionary reference instead of copying it; saving relies on
            // this.
            m_feederSystemSettingsModel = new CDtFeederSystemSettingsModel(m_settingsDictionary);
        }

        #endregion

        #region   インポートイベント

        /// <summary>
        ///  プロパティがセットされた時に呼ばれるメソッドです。
        /// </summary>
        public void OnImportsSatisfied()
        {
            // 処理なし
        }

        #endregion

        #region   公開メソッド
        /// <summary>
        /// システム設定プラグインのルート領域の情報を返します。
        /// </summary>
        /// <returns>システム設定プラグインのルート領域の情報</returns>
        public CDtSettingUnitBase GetRootSettingUnit()
        {
            // Becomes "01" in error code FED2501001.
            const string FUNCTION_ID = "01";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);
                // The tree is built only on the first call. Later calls skip building and return
                // the stored root.
                if (this.RootUnit == null)
                {
                    // Header texts come from application resources. The "as string" cast gives a
                    // null header if a key is missing or holds something other than a string.
                    ResourceDictionary resources = Application.Current.Resources;
                    // フィーダーモデル名
                    CDtFeederDisplayUnit feederUnit = new CDtFeederDisplayUnit(m_feederSystemSettingsModel);
                    // RootUnit is assigned before its SubCategory collection is created, so the
                    // collection must be set right after it, before Add is used.
                    this.RootUnit = feederUnit;
                    this.RootUnit.SubCategory = new System.Collections.ObjectModel.ObservableCollection<CDtSettingUnitBase>();
                    this.RootUnit.Header = resources["GL_SSD_0011_0001"] as string;

                    // フィーダーモデル設定
                    CDtFeederManageUnit feederManageUnit = new CDtFeederManageUnit(m_feederSystemSettingsModel);
                    feederManageUnit.Header = resources["GL_SSD_0011_0002"] as string;
                    this.RootUnit.SubCategory.Add(feederManageUnit);

                    // Setting this here is what makes GetFirstFocusSettingUnit return the child
                    // unit.
                    this.FirstFocusUnit = feederManageUnit;

                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The exception is not rethrown, so the host still gets whatever RootUnit holds.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "001");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
            return this.RootUnit;

        }

        /// <summary>
        /// システム設定プラグインの初期表示領域の情報を返します。
        /// </summary>
        /// <returns>システム設定プラグインの初期表示領域の情報</returns>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            // Returns null until GetRootSettingUnit has reached the assignment of FirstFocusUnit.
            return FirstFocusUnit;
        }

        /// <summary>
        /// プラグインで保持しているシステム設定値を保存します。
        /// </summary>
        /// <returns>設定値が保存された場合はtrue</returns>
        public bool SaveSystemSetting()
        {
            const string FUNCTION_ID = "02";
            bool needWrite = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);

                // NeedSave belongs to the model's base class. When it is false, nothing is written
                // and false is returned.
                needWrite = m_feederSystemSettingsModel.NeedSave;
                if (needWrite)
                {

                    // 設定値を保存します。
                    CDtFeederSystemSettingsManager.SetSettings(m_settingsDictionary);

                    // The flag is cleared only after SetSettings returns without throwing, so a
                    // failed write leaves the save pending.
                    m_feederSystemSettingsModel.NeedSave = false;

                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "001");
                // An error is reported as "nothing saved", so the caller sees false even though a
                // save was attempted.
                needWrite = false;
            }
            finally
            {
                // The final needWrite value is logged, so the log shows whether a write took
                // place.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "needWrite={0}", needWrite);
            }
            return needWrite;
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        public void Cancel()
        {
            const string FUNCTION_ID = "03";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), string.Empty);
                // This reloads settings and copies them into the instance the model was given in
                // the constructor.
                m_feederSystemSettingsModel.SetSettingsDictionary(CDtFeederSystemSettingsManager.GetAllSettings());
                // Raises change notifications for both properties, which the view model forwards
                // so the checkboxes show the reloaded values.
                m_feederSystemSettingsModel.Update();
                // Cleared after the reload, so a following SaveSystemSetting does not write the
                // reloaded values back.
                m_feederSystemSettingsModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // On failure the model may already have been refilled, but NeedSave keeps its
                // earlier value.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "001");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// システム設定情報エクスポート処理
        /// </summary>
        /// <returns>true:正常　false:異常</returns>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            const string FUNCTION_ID = "04";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                // A shared static setting. It stays pointed at this window after the method
                // returns, until another call changes it.
                CDtShowMessageBox.MessageBoxOwner = i_ownerWindow;

                // フィーダーシステム設定ファイルエクスポート開始
                CDtExportSettingFiles.ExportFeederSetting(i_workFolderPath);

            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessExceptionの時はファイル操作失敗のエラーメッセージが出ているので何もしない
                return false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Error code FED2504002. Backup, rollback and forced save also end in "002", while
                // import ends in "003".
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "002");
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

            // True only when the export helper returned without throwing.
            return true;
        }

        /// <summary>
        /// システム設定情報インポート処理
        /// </summary>
        /// <returns>true:正常　false:異常</returns>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            const string FUNCTION_ID = "05";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                CDtShowMessageBox.MessageBoxOwner = i_ownerWindow;

                // フィーダーシステム設定ファイルインポート開始
                CDtImportSettingFiles.ImportFeederSetting(i_workFolderPath);

            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessExceptionの時はファイル操作失敗のエラーメッセージが出ているので何もしない
                return false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Gives FED2505003.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "003");
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

            return true;
        }

        /// <summary>
        /// システム設定情報バックアップ処理
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップ先のフォルダパス</param>
        /// <param name="i_ownerWindow">メッセージボックスの親ウインドウ</param>
        /// <returns>true:正常　false:異常</returns>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            const string FUNCTION_ID = "06";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                // Set before the backup helper runs, so any message box it shows is owned by the
                // given window.
                CDtShowMessageBox.MessageBoxOwner = i_ownerWindow;

                // フィーダーシステム設定ファイルバックアップ開始
                CDtBackUpSettingFiles.BackUpFeederSetting(i_backUpFolderPath);

            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessExceptionの時はファイル操作失敗のエラーメッセージが出ているので何もしない
                return false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "002");
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

            return true;
        }

        /// <summary>
        /// システム設定ロールバック処理
        /// </summary>
        /// <param name="i_backUpFolderPath">ロールバック元のフォルダパス</param>
        /// <param name="i_ownerWindow">メッセージボックスの親ウインドウ</param>
        /// <returns>true:正常　false:異常</returns>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            const string FUNCTION_ID = "07";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                CDtShowMessageBox.MessageBoxOwner = i_ownerWindow;

                // フィーダーシステム設定ファイルロールバック開始
                CDtRollBackSettingFiles.RollBackFeederSetting(i_backUpFolderPath);
            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessExceptionの時はファイル操作失敗のエラーメッセージが出ているので何もしない
                return false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "002");
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

            return true;
        }

        /// <summary>
        /// プラグインで保持しているシステム設定値を保存します。
        /// </summary>
        /// <returns>設定値が保存された場合はtrue</returns>
        public bool ForceSaveSystemSetting(Window i_ownerWindow)
        {
            // Unlike SaveSystemSetting, this ignores NeedSave and leaves it unchanged.
            const string FUNCTION_ID = "08";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                CDtShowMessageBox.MessageBoxOwner = i_ownerWindow;

                // 設定値を保存します。
                CDtFeederSystemSettingsManager.SetSettings(m_settingsDictionary);

            }
            catch (UnauthorizedAccessException)
            {
                // UnauthorizedAccessExceptionの時はファイル操作失敗のエラーメッセージが出ているので何もしない
                return false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0012", "FED" + CLASS_ID + FUNCTION_ID + "002");
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }

            // True means the write call returned without throwing, even if nothing had changed.
            return true;
        }
        #endregion
    }
}
