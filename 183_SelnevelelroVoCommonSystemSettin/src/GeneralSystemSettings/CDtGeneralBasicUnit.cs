/*
 * Settings unit for the general basic page. It holds one CDtGeneralBasicModel and one panel view,
 * and creates each on first use. initializeGeneralBasicModel copies the current values from the
 * static CDtBasicSystemSettingManager into the model once, guarded by the model's IsInitialized
 * flag. The panel is built around that model, and Write copies five values back to the manager and
 * saves them. The model's NeedSave flag is the shared state: initialization clears it, a completed
 * Write clears it, a failed Write sets it, and NeedWrite and ForceWrite read it. Export, Import,
 * BackUp and RollBack delegate to the manager and report any exception in a message box.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    internal class CDtGeneralBasicUnit : CDtSettingUnitBase
    {
        private const string CLASS_IDENTIFIER_NUMBER = "11";
        /// <summary>
        /// Null until initializeGeneralBasicModel or the setter assigns it; the same instance is
        /// handed to the panel view when the panel is first built.
        /// </summary>
        private CDtGeneralBasicModel m_generalBasicModel = null;
        private UserControl m_panelView = null;
        
        /// <summary>
        /// Replacing the model after GetDetailPanelView has run does not rebind the cached panel,
        /// which keeps the instance it was built with.
        /// </summary>
        internal CDtGeneralBasicModel GeneralBasicModel
        {
            get { return m_generalBasicModel; }
            set { m_generalBasicModel = value; }
        }

        /// <summary>
        /// Read-only from outside; the field is filled once by GetDetailPanelView and reused on
        /// every later call.
        /// </summary>
        internal UserControl PanelView
        {
            get { return m_panelView; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGeneralBasicUnit()
        {
            // Only logs entry and exit; the model and panel stay null until GetDetailPanelView,
            // Cancel, ForceWrite or the setter supplies the model.
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 詳細パネル表示
        /// </summary>
        public override System.Object GetDetailPanelView()
        {
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The model is loaded from the manager before the view is built, because the
                // view's constructor receives the model and builds its view model from it.
                if (null == PanelView)
                {
                    // モデルを初期化する
                    initializeGeneralBasicModel();

                    m_panelView = new CDtGeneralBasicPanelView(GeneralBasicModel);
                }
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // Returned outside the try, so an exception during the first initialization passes to
            // the caller after the end log is written.
            return PanelView;
        }

        /// <summary>
        /// 設定入力値の検証
        /// </summary>
        public override bool IsValidData()
        {
            // No check is made, so this page is reported as valid in every case.
            bool isValid = true;

            return isValid;
        }

        /// <summary>
        /// 設定入力値の書込要否
        /// </summary>
        public override bool NeedWrite()
        {
            bool needWrite = false;

            // Before any model exists nothing can have been edited, so the result stays false.
            if (GeneralBasicModel != null)
            {
                needWrite = GeneralBasicModel.NeedSave;
            }

            return needWrite;
        }

        /// <summary>
        /// 設定入力値の書込
        /// </summary>
        public override void Write()
        {
            // Requires a non-null GeneralBasicModel.
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The five model values are pushed into the manager first, so the Save below
                // writes what the panel currently holds.
                CDtBasicSystemSettingManager.IsImageWareDesktopStandbyChecked = GeneralBasicModel.IsImageWareDesktopStandbyChecked;
                CDtBasicSystemSettingManager.IsAddInToolbarChecked = GeneralBasicModel.IsAddInToolbarChecked;
                CDtBasicSystemSettingManager.CurrentUserLocale = GeneralBasicModel.CurrentUserLocale;
                CDtBasicSystemSettingManager.SelectedBrowserWindowColor = GeneralBasicModel.SelectedBrowserWindowColor;
                CDtBasicSystemSettingManager.SelectedEditorWindowColor = GeneralBasicModel.SelectedEditorWindowColor;

                // 基本設定を保存
                CDtBasicSystemSettingManager.Save();
                // Cleared only after Save returns; if Save throws, the catch below sets the flag
                // instead.
                GeneralBasicModel.NeedSave = false;
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);

                // 汎用エラー文言を表示してエラー処理を行う
                string[] arr = { "SSG11005",
                                 "SystemConfiguration.xml" };

                // The message carries the error code and the file name. Clearing
                // IsWriteSystemConfigFile afterwards records that the config file write failed,
                // and NeedSave is set, so the values stay pending and ForceWrite fails.
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", arr);

                // 書込み処理フラグをOFF
                CDtBasicSystemSettingManager.IsWriteSystemConfigFile = false;
                GeneralBasicModel.NeedSave = true;
                // The exception does not leave this method; callers learn of the failure only
                // through NeedSave and the message already shown.
                return;
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定入力値のキャンセル
        /// </summary>
        public override void Cancel()
        {
            // For a model already marked IsInitialized this does not re-read the manager; it only
            // clears NeedSave, so NeedWrite returns false afterwards while the model keeps its
            // current values.
            initializeGeneralBasicModel();
            GeneralBasicModel.Update();
        }

        /// <summary>
        /// 書込み強制実行
        /// </summary>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            // Stays false if Write or initialization throws before the result is computed.
            bool isSuccess = false;
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"), "Argument1 = {0}", i_ownerWindow);

                // A freshly created model has NeedSave false and holds the manager's own values,
                // so the Write that follows saves those values back unchanged.
                if (GeneralBasicModel == null)
                {
                    initializeGeneralBasicModel();
                }

                Write();
                // Success is read from NeedSave because Write handles its own exceptions. For
                // example, if Save throws, the catch sets NeedSave to true, so ForceWrite returns
                // false; if Save completes, NeedSave is false and ForceWrite returns true.
                isSuccess = !GeneralBasicModel.NeedSave;
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ForceWrite"), "Return = {0}", isSuccess);
            }

            return isSuccess;
        }

        /// <summary>
        /// エクスポート処理
        /// </summary>
        /// <param name="i_exportFolder">エクスポートフォルダ</param>
        /// <param name="i_ownerWindow">ウィンドウ</param>
        /// <returns>成否結果</returns>
        public override bool Export(String i_exportFolder, Window i_ownerWindow)
        {
            bool isSuccess = false;
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Export"), "Argument1 = {0} : Argument2 = {1}", i_exportFolder, i_ownerWindow);

                // The manager's result is returned as is; an exception leaves isSuccess false and
                // shows MG_SSD_0012 with this method's classification.
                isSuccess = CDtBasicSystemSettingManager.ExportBasicSettings(i_exportFolder, i_ownerWindow);

            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);

                // エラー文言を表示してエラー処理を行う
                string errorClassification = "SSG11001";
                // Export, Import, BackUp and RollBack all show message MG_SSD_0012, each with its
                // own classification: SSG11001, SSG11002, SSG11003 and SSG11004 in that order.
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", errorClassification);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Export"), "Return = {0}", isSuccess);
            }

            return isSuccess;
        }

        /// <summary>
        /// インポート処理
        /// </summary>
        /// <param name="i_importFolder">インポートフォルダ</param>
        /// <param name="i_ownerWindow">ウィンドウ</param>
        /// <returns>成否結果</returns>
        public override bool Import(String i_importFolder, Window i_ownerWindow)
        {
            bool isSuccess = false;
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Import"), "Argument1 = {0} : Argument2 = {1}", i_importFolder, i_ownerWindow);

                isSuccess = CDtBasicSystemSettingManager.ImportBasicSettings(i_importFolder, i_ownerWindow);

                // Save runs only when the import reports success. GeneralBasicModel is not touched
                // here, so a model that is already initialized keeps the values it read earlier.
                if (isSuccess)
                {
                    // 基本設定を保存
                    CDtBasicSystemSettingManager.Save();
                }
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);

                // エラー文言を表示してエラー処理を行う
                string errorClassification = "SSG11002";
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", errorClassification);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Import"), "Return = {0}", isSuccess);
            }

            return isSuccess;
        }

        /// <summary>
        /// バックアップ処理
        /// </summary>
        /// <param name="i_backUpFolder">バックアップフォルダ</param>
        /// <param name="i_ownerWindow">ウィンドウ</param>
        /// <returns>成否結果</returns>
        public override bool BackUp(String i_backUpFolder, Window i_ownerWindow)
        {
            bool isSuccess = false;
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("BackUp"), "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);

                // Delegates to the manager with the given folder and owner window; the model is
                // not involved.
                isSuccess = CDtBasicSystemSettingManager.BackupBasicSettings(i_backUpFolder, i_ownerWindow);

            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);

                // エラー文言を表示してエラー処理を行う
                string errorClassification = "SSG11003";
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", errorClassification);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("BackUp"), "Return = {0}", isSuccess);
            }

            return isSuccess;
        }

        /// <summary>
        /// ロールバック処理
        /// </summary>
        /// <param name="i_backUpFolder">バックアップフォルダ</param>
        /// <param name="i_ownerWindow">ウィンドウ</param>
        /// <returns>成否結果</returns>
        public override bool RollBack(String i_backUpFolder, Window i_ownerWindow)
        {
            bool isSuccess = false;
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RollBack"), "Argument1 = {0} : Argument2 = {1}", i_backUpFolder, i_ownerWindow);

                // Unlike Import, no Save follows the rollback, and GeneralBasicModel is left as it
                // was.
                isSuccess = CDtBasicSystemSettingManager.RollbackBasicSettings(i_backUpFolder, i_ownerWindow);

            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);

                // エラー文言を表示してエラー処理を行う
                string errorClassification = "SSG11004";
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_SSD_0012", errorClassification);
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RollBack"), "Return = {0}", isSuccess);
            }

            return isSuccess;
        }

        /// <summary>
        /// モデルの初期化
        /// </summary>
        private void initializeGeneralBasicModel()
        {
            try
            {
                // 関数の開始ログを出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Creates the model only when none exists; later calls reuse the same instance.
                if (null == GeneralBasicModel)
                {
                    GeneralBasicModel = new CDtGeneralBasicModel();
                }

                // Values are read from the manager only on the first pass, and later calls keep
                // whatever the model holds. The toolbar status query runs before the two toolbar
                // values are read. NeedSave is cleared after this block on every call, whether or
                // not values were loaded.
                if (!GeneralBasicModel.IsInitialized)
                {
                    CDtDefines.Logger.LogComment(65535u, "GeneralBasicModel is Initialized.", null);

                    // ImageWareDesktopスタンバイ状態移行チェックボックスの初期表示値を設定
                    GeneralBasicModel.IsImageWareDesktopStandbyChecked = CDtBasicSystemSettingManager.IsImageWareDesktopStandbyChecked;

                    // アドインツールバー初期設定値情報取得  
                    CDtBasicSystemSettingManager.GetOfficeToolbarStatus();

                    // アドインツールバーチェックボックスの有効設定値を設定
                    GeneralBasicModel.IsAddInToolbarEnabled = CDtBasicSystemSettingManager.IsAddInToolbarEnabled;

                    // アドインツールバーチェックボックスの初期表示値を設定
                    GeneralBasicModel.IsAddInToolbarChecked = CDtBasicSystemSettingManager.IsAddInToolbarChecked;

                    // 言語コンボボックスの表示値を設定
                    GeneralBasicModel.SetLanguageComboBoxItems(CDtBasicSystemSettingManager.LanguageComboBoxItems);

                    // 言語コンボボックスの選択値を設定
                    GeneralBasicModel.CurrentUserLocale = CDtBasicSystemSettingManager.CurrentUserLocale;

                    // ブラウザ 色コンボボックスの選択値を設定
                    GeneralBasicModel.SelectedBrowserWindowColor = CDtBasicSystemSettingManager.SelectedBrowserWindowColor;
                    
                    // エディタ 色コンボボックスの選択値を設定
                    GeneralBasicModel.SelectedEditorWindowColor = CDtBasicSystemSettingManager.SelectedEditorWindowColor;

                    // 初期表示が完了したか否かの設定値にtrueを設定
                    GeneralBasicModel.IsInitialized = true;
                }

                // 保存要求設定値にfalseを設定
                GeneralBasicModel.NeedSave = false;

            }
            finally
            {
                // 関数の終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
