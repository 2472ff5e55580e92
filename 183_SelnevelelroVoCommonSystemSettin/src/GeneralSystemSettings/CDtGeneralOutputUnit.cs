/*
 * Keeps a general output settings model in step with two static stores:
 * CDtOutputSystemSettingsManager, which holds the print dialog, fax number confirmation, custom
 * paper, print-as-image and resolution values and saves them with Save, and
 * CDtOutputPaperMatchingManager, which holds the output paper items. Write and ForceWrite copy
 * model values into these managers, and initializeGeneralOutputModel copies them back into the
 * model. Export, Import, BackUp and RollBack each call the system settings manager first and the
 * paper manager second, and reach the paper manager only when the first step did not fail. The
 * model's NeedSave flag marks unsaved edits and is cleared after a successful write or a reload.
 */
using System;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.View;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.iW.Common.Library.Log;
using System.Windows.Controls;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common.Library.Exception;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// プラグイン描画単位クラス
    /// </summary>
    public class CDtGeneralOutputUnit : CDtSettingUnitBase
    {
        /// <summary>
        /// クラス識別用番号
        /// </summary>
        private const string CLASS_IDENTIFIER_NUMBER = "14";

        private const string ERROR_WRITE_FAILURE = "001";
        private const string ERROR_EXPORT_FAILURE = "002";
        private const string ERROR_IMPOER_FAILURE = "003";

        // プラグイン描画単位モデル
        private CDtGeneralOutputModel m_generalOutputModel;

        /// <summary>
        /// プラグイン描画単位モデル
        /// </summary>
        internal CDtGeneralOutputModel GeneralOutputModel
        {
            get { return m_generalOutputModel; }
            // Replaces the model reference only; a panel view already built by GetDetailPanelView
            // was created from the previous model and is not rebuilt here.
            set { m_generalOutputModel = value; }
        }


        // パネルビュー
        private System.Windows.Controls.UserControl m_panelView;

        /// <summary>
        /// パネルビュー
        /// </summary>
        internal System.Windows.Controls.UserControl PanelView
        {
            // Stays null until GetDetailPanelView first runs; ToString prints it as it stands, so
            // a null view gives an empty field.
            get { return m_panelView; }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">モデル</param>
        public CDtGeneralOutputUnit(CDtGeneralOutputModel i_model)
        {
            // The start and end log calls sit in try and finally, so the end entry is written even
            // when the body throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The model may be null here; NeedWrite then reports false, and ForceWrite and
                // Cancel build a model from the stored settings through
                // initializeGeneralOutputModel.
                this.m_generalOutputModel = i_model;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 文字列へ変換
        /// </summary>
        /// <returns>この型について表す文字列</returns>
        public override string ToString()
        {
            // 戻り値
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, GeneralOutputModel: {1}, PanelView: {2}",
                 base.ToString(), GeneralOutputModel.ToString(), PanelView);
        }


        /// <summary>
        /// 詳細画面のAddin描画部分を取得します
        /// </summary>
        /// <returns>詳細画面のAddin描画部分が格納されたオブジェクト</returns>
        public override object GetDetailPanelView()
        {
            // The view is built once, from whatever model is set at the time, and every later call
            // returns that same instance.
            if (this.PanelView == null)
            {
                // パネルビューを生成
                this.m_panelView = new CDtGeneralOutputPanelView(GeneralOutputModel);
            }
            return this.PanelView;
        }


        /// <summary>
        /// 正当性チェックを行います
        /// </summary>
        /// <returns>OK:true、NG：false</returns>
        public override bool IsValidData()
        {
            // No checks are made, so this unit never blocks a save on validation grounds.
            return true;

        }


        /// <summary>
        /// 書き込みが必要かどうかを判定
        /// </summary>
        /// <returns>書き込みが必要ならばtrue、不要ならばfalse</returns>
        public override bool NeedWrite()
        {
            bool result = false;

            // With no model there is nothing to save, so the result stays false rather than
            // throwing.
            if (this.GeneralOutputModel != null)
            {
                result = this.GeneralOutputModel.NeedSave;
            }
            return result;
        }


        /// <summary>
        /// 値を書き込みます
        /// </summary>
        public override void Write()
        {
            // Write never lets an exception escape: each stage shows its message and rethrows, and
            // the outer catch only logs, so callers cannot tell success from failure except
            // through NeedSave staying true.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 印刷ダイアログの常に表示の設定を書き込みます
                try
                {
                    // All five values are assigned to the manager before the single Save call, so
                    // if Save fails the manager still holds the new values in memory while the
                    // file does not.
                    CDtOutputSystemSettingsManager.AlwaysShowPrintDialog = this.GeneralOutputModel.AlwaysShowPrintDialog;

                    // FAX番号確認の設定を書き込みます
                    CDtOutputSystemSettingsManager.FaxNumberConfirmEnabled = this.GeneralOutputModel.FaxNumberConfirmEnabled;

                    // カスタム用紙のを決める設定を書き込みます
                    CDtOutputSystemSettingsManager.CustomPaperSetting = this.GeneralOutputModel.CustomPaperSetting;

                    // 印刷時に画像化を行うかの設定を書き込みます
                    CDtOutputSystemSettingsManager.PrintingAsImage = this.GeneralOutputModel.PrintingAsImage;

                    // 解像度の設定を書き込みます
                    CDtOutputSystemSettingsManager.ResolutionOfPrintingAsImage = this.GeneralOutputModel.ResolutionOfPrintingAsImage;

                    // 保存する
                    CDtOutputSystemSettingsManager.Save();
                }
                catch (Exception)
                {
                    // The message names the system configuration file; the rethrow that follows
                    // ends the method, so a failure here means the paper items are not written and
                    // NeedSave is not reset.
                    string[] parameters = new string[] { "SSG14001", CDtOutputSystemSettingsManager.SystemConfigurationFileName };
                    CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", parameters);
                    throw;
                }

                // 出力用紙設定にて選択した下表記は一致しているかどうかを
                // 設定内容を書き込む直前に判定処理しているため、ユーザが何もしない限り、
                // ここで判定した場合でも同様の結果になるので、再度、判定を行いません
                try
                {
                    // Runs only when the system settings were saved without an exception, because
                    // a failure in the previous block rethrows past this point.
                    CDtOutputPaperMatchingManager.SetPaperItems(GeneralOutputModel.OutputPaperItems);
                }
                catch(Exception)
                {
                    // Same message as the system settings failure, but naming the paper settings
                    // file; the rethrow again skips the NeedSave reset.
                    string[] parameters = new string[] { "SSG14001", "UserOutputPaperSet.xml" };
                    CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", parameters);
                    throw;
                }

                // モデルの保存フラグをリセットする
                this.GeneralOutputModel.NeedSave = false;

            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Logged whether the write succeeded or its exception was swallowed by the catch
                // above.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 取り消し時の処理を行います
        /// </summary>
        public override void Cancel()
        {
            // モデルを上書きする
            this.initializeGeneralOutputModel();

            // モデルを使用してコントロールの表示を変更する
            this.GeneralOutputModel.Update();
        }


        /// <summary>
        /// 値を強制的に書き込みます
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>成功:true、失敗:false</returns>
        public override bool ForceWrite(Window i_ownerWindow)
        {
            // Unlike Write, this method reports failure through its return value and never
            // rethrows, and it shows messages against the given owner window.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("ForceWrite"), "Argument1 = {0}", new object[] { i_ownerWindow });

                if (this.GeneralOutputModel == null)
                {
                    // With no model, the model is filled from the stored settings, so the write
                    // that follows puts back the values the managers already hold.
                    this.initializeGeneralOutputModel();
                }

                // システム設定を書き込みます
                try
                {
                    // Same five values and order as Write, followed by one Save.
                    CDtOutputSystemSettingsManager.AlwaysShowPrintDialog = this.GeneralOutputModel.AlwaysShowPrintDialog;
                    CDtOutputSystemSettingsManager.FaxNumberConfirmEnabled = this.GeneralOutputModel.FaxNumberConfirmEnabled;
                    CDtOutputSystemSettingsManager.CustomPaperSetting = this.GeneralOutputModel.CustomPaperSetting;
                    CDtOutputSystemSettingsManager.PrintingAsImage = this.GeneralOutputModel.PrintingAsImage;
                    CDtOutputSystemSettingsManager.ResolutionOfPrintingAsImage = this.GeneralOutputModel.ResolutionOfPrintingAsImage;
                    CDtOutputSystemSettingsManager.Save();
                }
                catch (Exception)
                {
                    string[] parameters = new string[] { "SSG14001", CDtOutputSystemSettingsManager.SystemConfigurationFileName };
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", parameters);
                    // Clearing the flag here makes the paper step and the NeedSave reset below
                    // both skip.
                    result = false;
                }

                // 出力用紙設定を書き込みます
                if (result)
                {
                    // Paper items are only written after the system settings were saved, mirroring
                    // the stage order in Write.
                    try
                    {
                        CDtOutputPaperMatchingManager.SetPaperItems(GeneralOutputModel.OutputPaperItems);
                    }
                    catch (Exception)
                    {
                        string[] parameters = new string[] { "SSG14001", "UserOutputPaperSet.xml" };
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", parameters);
                        result = false;
                    }
                }

                // モデルの保存フラグをリセットする
                if (result)
                {
                    // Only a fully successful write clears NeedSave, so after any failure
                    // NeedWrite still reports pending changes.
                    this.GeneralOutputModel.NeedSave = false;
                }
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
                // Reached only for exceptions outside the two inner blocks, such as one from
                // initializeGeneralOutputModel or the logging calls; it uses the generic
                // MG_SSD_0012 message instead of the file-specific one.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0012", "SSG14001");
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("ForceWrite"), "Return = {0}", new object[] { result });
            }
            return result;
        }


        /// <summary>
        /// 設定をエクスポートします
        /// </summary>
        /// <param name="i_exportFolder">エクスポート先フォルダ</param>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>成功:true、失敗:false</returns>
        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            // The system settings manager's Export takes the owner window and returns its own
            // success flag; a false result from it skips the paper export.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("Export"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_exportFolder, i_ownerWindow });

                // システム設定をエクスポートする
                result = CDtOutputSystemSettingsManager.Export(i_ownerWindow, i_exportFolder);

                // 出力用紙設定をエクスポートする
                if (result)
                {
                    try
                    {
                        // Only UnauthorizedAccessException is handled here with a file-specific
                        // message; any other exception from the paper export goes to the outer
                        // catch and shows MG_SSD_0012 instead.
                        CDtOutputPaperMatchingManager.Export(i_exportFolder);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        string[] parameters = new string[] { "SSG14002", "UserOutputPaperSet.xml" };
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", parameters);
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
                // The outer catch logs the exception, shows the generic message against the owner
                // window and returns false, with no rethrow.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0012", "SSG14002");
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("Export"), "Return = {0}", new object[] { result });
            }
            return result;
        }


        /// <summary>
        /// 設定をインポートします
        /// </summary>
        /// <param name="i_importFolder">インポート元フォルダ</param>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>成功:true、失敗:false</returns>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            // Import runs in three steps: the system settings manager imports from the folder, the
            // model is reloaded from the manager and written, and then the paper settings are
            // imported.
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("Import"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_importFolder, i_ownerWindow });

                // システム設定をインポートする
                result = CDtOutputSystemSettingsManager.Import(i_ownerWindow, i_importFolder);
                // A false result from the system settings import leaves the model and paper
                // settings untouched and returns false.
                if (result)
                {
                    // モデルを上書きして書き込む
                    this.initializeGeneralOutputModel();
                    // Write swallows its own exceptions, so a failure while saving the reloaded
                    // model shows its message but leaves result true and does not stop the paper
                    // import.
                    this.Write();

                    // 出力用紙設定をインポートする
                    if (result)
                    {
                        // The model's paper items were loaded before this import, so they show the
                        // paper settings as they were before it until the model is next reloaded.
                        try
                        {
                            CDtOutputPaperMatchingManager.Import(i_importFolder);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            string[] parameters = new string[] { "SSG14003", "UserOutputPaperSet.xml" };
                            CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", parameters);
                            result = false;
                        }
                        catch (Exception ex) when (ex.GetType() != typeof(IOException)
                                                && ex.GetType() != typeof(OutOfMemoryException)
                                                && ex.GetType() != typeof(CIwDiskfullException))
                        {
                            // The filter compares exact types, so IOException,
                            // OutOfMemoryException and CIwDiskfullException themselves skip this
                            // handler and reach the outer catch with MG_SSD_0012, while subclasses
                            // of IOException such as FileNotFoundException are still caught here
                            // with MG_SSD_0008.
                            CDtDefines.Logger.LogErrorException(ex);
                            CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0008", "SSG14003");
                            result = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
                // Also catches failures from the system settings import itself and from the model
                // reload, all reported with the same generic message.
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0012", "SSG14003");
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("Import"), "Return = {0}", new object[] { result });
            }
            return result;
        }


        /// <summary>
        /// 設定をバックアップします
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先フォルダ</param>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>成功:true、失敗:false</returns>
        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("BackUp"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_backUpFolder, i_ownerWindow });

                // Backs up the system settings first; if this throws, the paper backup below is
                // not attempted.
                CDtOutputSystemSettingsManager.BackUp(i_backUpFolder);
                // Reached only after the system settings backup returned without an exception.
                CDtOutputPaperMatchingManager.BackUp(i_backUpFolder);
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
                // No message box is shown here, unlike Export and Import; the failure is logged
                // and only reported to the caller through the return value.
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("BackUp"), "Return = {0}", new object[] { result });
            }
            return result;
        }


        /// <summary>
        /// バックアップから設定を戻します
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ元フォルダ</param>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>成功:true、失敗:false</returns>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            bool result = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("RollBack"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_backUpFolder, i_ownerWindow });

                // Restores the system settings first; an exception here skips the paper rollback,
                // leaving the paper settings as they were.
                CDtOutputSystemSettingsManager.RollBack(i_backUpFolder);
                // Reached only after the system settings rollback returned without an exception.
                CDtOutputPaperMatchingManager.RollBack(i_backUpFolder);
            }
            catch (Exception ex)
            {
                // エラーログを出力
                CDtDefines.Logger.LogErrorException(ex);
                // As with BackUp, the failure is logged and returned as false with no message
                // shown, and the model is not reloaded in either case.
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtGeneralOutputUnit." + CIwLogger.GetMethodName("RollBack"), "Return = {0}", new object[] { result });
            }
            return result;
        }


        /// <summary>
        /// Overwrites every model value with what the managers hold now, discarding any unsaved
        /// edits, and creates the model when there is none. Cancel, Import and ForceWrite rely on
        /// this to bring the model back in line with the stored settings.
        /// </summary>
        private void initializeGeneralOutputModel()
        {
            // The existing model is filled in place instead of being replaced, so the instance
            // already given to the panel view keeps receiving the values.
            if (GeneralOutputModel == null)
            {
                // A new model is only created when none exists, for example when the unit was
                // constructed with null.
                GeneralOutputModel = new CDtGeneralOutputModel();
            }

            // 印刷ダイアログの常に表示の設定値をセット
            GeneralOutputModel.AlwaysShowPrintDialog = CDtOutputSystemSettingsManager.AlwaysShowPrintDialog;

            // FAX番号確認のチェック値をセット
            GeneralOutputModel.FaxNumberConfirmEnabled = CDtOutputSystemSettingsManager.FaxNumberConfirmEnabled;

            // システム設定情報：カスタム用紙の設定情報を取得する
            GeneralOutputModel.CustomPaperSetting = CDtOutputSystemSettingsManager.CustomPaperSetting;

            // 出力用紙設定情報を取得する
            GeneralOutputModel.SetOutputPaperItems(CDtOutputPaperMatchingManager.GetPaperItems());

            // 印刷時に画像化を行うかのチェック値をセット
            GeneralOutputModel.PrintingAsImage = CDtOutputSystemSettingsManager.PrintingAsImage;

            // 解像度のチェック値をセット
            GeneralOutputModel.ResolutionOfPrintingAsImage = CDtOutputSystemSettingsManager.ResolutionOfPrintingAsImage;

            // モデルの保存フラグをリセットする
            GeneralOutputModel.NeedSave = false;
        }
    }
}
