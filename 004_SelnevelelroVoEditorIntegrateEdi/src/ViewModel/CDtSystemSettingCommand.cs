/*
 * Shows the editor's system settings dialog and applies whichever sections were committed. The
 * handler records the current preview scaling mode and window color, then shows the modal dialog.
 * If any section changed, it reloads the settings, notifies each edit mode and refreshes the
 * document model settings. For the General section it also applies scaling and color changes, and
 * at the end the current editing mode reapplies its settings. The can-execute handler returns true
 * on every call.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.View;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.CommonUI.Style;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    internal class CDtSystemSettingCommand
    {
        #region メンバ
        /// <summary>
        /// Set only by the constructor, and left null if null was passed. In that case the handler
        /// throws on first use, which happens only after at least one section was committed.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel = null;

        #endregion

        #region インスタンス

        /// <summary>
        /// システム設定共通のコマンドを作成する
        /// </summary>
        internal CDtSystemSettingCommand(CDtCommonStatusViewModel commonStatusVM)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == commonStatusVM)
                {//nullは困るのだ
                    // Returning early still runs the finally block, so the end of the function is
                    // logged.
                    return;
                }

                m_commonStatusViewModel = commonStatusVM;
            }
            finally
            {
                //プロセスの終了
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region コマンドの実処理
        /// <summary>
        /// システム設定コマンドを実行するのだ
        /// </summary>
        internal void SystemSetingCmdExeHandler(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //現在値を保持
                BitmapScalingMode revPrevScaleMode = CDtSystemSettingsManager.PreviewImageScalingMode;
                // Both values are recorded before the dialog opens because Reload below can change
                // what CDtSystemSettingsManager returns. Comparing against these recorded values
                // is how a change is detected.
                DtThemeColor lastWindowColor = CDtSystemSettingsManager.WindowColor;

                //エディタ名を取得
                string editorName = System.Windows.Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

                // The dialog is disposed when the using block ends, after GetUpdatedList has been
                // read. Its owner is the current thread's window, and ShowDialog blocks until it
                // closes.
                using (var dialog = new CDtSystemSettingsDialog(DtApplicationType.EditorOption, editorName))
                {

                    //システム設定画面に渡す親
                    dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

                    //ダイアログ出力
                    dialog.ShowDialog();

                    // An empty list skips every step below, so no setting is reloaded or
                    // reapplied.
                    var committedSectionList = dialog.GetUpdatedList();
                    //カテゴリに変更があれば、変更点のみ反映
                    if (committedSectionList.Count != 0)
                    {
                        //設定ファイルを再読み込み
                        CDtSystemSettingsManager.Reload(committedSectionList);

                        //システム設定更新イベントを通知する
                        foreach (var mode in m_commonStatusViewModel.ModeManager.EditModeList)
                        {
                            // Reload has already run at this point, so settings read during these
                            // updates come from the reloaded values. Every edit mode receives the
                            // same list of changed sections.
                            mode.UpdateSystemSetting(committedSectionList);
                        }

                        //uiConfigから必要な値を取得して反映する
                        CDtModelUtility.SetDocumentModelsetting(m_commonStatusViewModel.DocumentViewModel.DocumentModel);

                        //共通の項目を反映させる
                        if (committedSectionList.Contains(DtApplicationType.General))
                        {
                            //表示単位変更を通知するための情報をここに作る。ここしかない。
                            if (revPrevScaleMode != CDtSystemSettingsManager.PreviewImageScalingMode)
                            {//画像表示倍率の単位　が変更された
                                // The status view model is assigned only when the scaling mode
                                // differs from the value recorded before the dialog.
                                m_commonStatusViewModel.PreviewImageScalingMode = CDtSystemSettingsManager.PreviewImageScalingMode;
                            }

                            //ウィンドウｶﾗｰ適用
                            if (lastWindowColor != CDtSystemSettingsManager.WindowColor)
                            {
                                // StyleColor is set before each read of SharedColorDictionary. The
                                // old color is set first, and the dictionary returned for it is
                                // removed if merged. The new color is set next; its dictionary is
                                // removed if already present and then added, so it appears exactly
                                // once, at the end of MergedDictionaries. The lock keeps this
                                // sequence from interleaving with other code that holds the same
                                // UI lock object.
                                lock (CDtDefines.GetUILockObject())
                                {
                                    //以前のカラー設定を反映するためにカラー解除処理を行う
                                    CDtSharedColorDictionaryManager.StyleColor = lastWindowColor;
                                    var currentSharedColorDictionary = CDtSharedColorDictionaryManager.SharedColorDictionary;
                                    if (System.Windows.Application.Current.Resources.MergedDictionaries.Contains(currentSharedColorDictionary))
                                    {
                                        System.Windows.Application.Current.Resources.MergedDictionaries.Remove(currentSharedColorDictionary);
                                    }
                                    //共有リソースを変更してカラー切り替え
                                    CDtSharedColorDictionaryManager.StyleColor = CDtSystemSettingsManager.WindowColor;
                                    currentSharedColorDictionary = CDtSharedColorDictionaryManager.SharedColorDictionary;
                                    if (System.Windows.Application.Current.Resources.MergedDictionaries.Contains(currentSharedColorDictionary))
                                    {
                                        System.Windows.Application.Current.Resources.MergedDictionaries.Remove(currentSharedColorDictionary);
                                    }
                                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(currentSharedColorDictionary);
                                }
                                // This check runs after the lock is released. Bitmap sources
                                // switch to the light set only for the BLACK theme, and every
                                // other color uses the base set.
                                if (CDtSharedColorDictionaryManager.StyleColor == DtThemeColor.BLACK)
                                {
                                    CDtBitmapUriSourcesWithColor.SetLightColor();
                                }else
                                {
                                    CDtBitmapUriSourcesWithColor.SetBaseColor();
                                }
                            }
                        }
                        //各編集モードの設定再チェック及び反映
                        m_commonStatusViewModel.ModeManager.CurrentEditingMode.ApplySystemSetting();
                    }
                }
            }
            catch (Exception ex)
            {
                //エラーの表示
                CDtDefines.Logger.LogErrorException(ex);

                //外にエラーを投げる
                throw;
            }
            finally
            {
                //プロセスの終了
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// システム設定コマンドが実行可能かのチェックを行うのだ
        /// </summary>
        internal bool SystemSettingCmdCanExeHandler(object parameter)
        {
            // The command is always enabled, and the parameter is ignored.
            return true;
        }
        #endregion

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>変数情報を出力した文字列</returns>
        public override string ToString()
        {
            // 基底クラスの ToString() の結果を含んだ形で文字列を返すオーバーライド
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString()
            );
        }
    }
}
