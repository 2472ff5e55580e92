/*
 * Finishes in-progress annotation edits and decides whether editing actions are allowed, using
 * only the view models passed in, a static resize call and a message box; the class holds no
 * fields. FixEditing validates its inputs and may focus the work pane while saving. Unless
 * undo/redo is running, it then commits pending text, cursor-key and drag edits. It then resolves
 * a temporary signature, prompting when the document is ending, and turns the outcome into
 * DtFixEditingResult flags. The two signature-mode checks refuse only while the edit mode is
 * SelectTemporarySignature, and ShouldExecuteOnCanEdit inspects the pane, the ribbon state and the
 * visible ribbon items to decide whether edit handling should run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 注釈エディタ Editorクラスのprivateメソッド群クラスです。
    /// </summary>
    internal static class CDtAnnotationEditorPrivate
    {
        #region internalメソッド
        /// <summary>
        /// 編集を確定させます。
        /// </summary>
        /// <param name="i_commonStatusViewModel">文書状態ViewModel</param>
        /// <param name="i_annotationStatusViewModel">注釈ステータスViewModel</param>
        /// <param name="i_workPaneViewModel">ワークスペースViewModel</param>
        /// <returns>確定処理結果</returns>
        internal static DtFixEditingResult FixEditing(CDtCommonStatusViewModel i_commonStatusViewModel, CDtAnnotationStatusViewModel i_annotationStatusViewModel, CDtWorkPaneViewModel i_workPaneViewModel)
        {
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel");
            }
            if (i_annotationStatusViewModel == null)
            {
                throw new ArgumentNullException("i_annotationStatusViewModel");
            }
            //保存時に注釈選択モードでないならフォーカスを発生させる
            if (i_commonStatusViewModel.IsSaving && i_annotationStatusViewModel.CurrentEditMode != DtEditMode.SelectTemporarySignature && i_commonStatusViewModel.CurrentFocusedPane != DtPane.TextNotePane)
            {
                i_annotationStatusViewModel.UI.FocusToWorkPane();//コメント入力ワークスペースにはフォーカスしない
            }
            // Undo/Redo中はFixEditingからここまでの処理を行わずスキップ
            if (!i_commonStatusViewModel.UndoingRedoing)
            {
                // The work pane view model is checked only here, so during undo/redo a null value
                // is accepted and never touched.
                if (i_workPaneViewModel == null)
                {
                    throw new ArgumentNullException("i_workPaneViewModel");
                }
                //スタンプ問題対応 文字列編集の確定
                i_annotationStatusViewModel.AnnotationEdit.DecideEditingText();
                //カーソル移動中のキーを知らせる
                i_workPaneViewModel.FixCursorKeyMove(true);
                //スタンプ・文字列移動・リサイズ更新
                if (i_workPaneViewModel.IsDraggingAnnotation())
                {
                    // This is a static call, so the resize it fixes is not reached through
                    // i_workPaneViewModel; it runs only while a drag is reported.
                    CDtWorkPaneObjectManagingViewModel.FixResizingAnnotation();
                }
            }
            else
            {
                // Undo/Redo中はグレー状態になった枠を
                // 選択枠に戻すため全Unselect
                i_annotationStatusViewModel.Selection.UnSelectAll(true);
            }

            //仮押印の確定または破棄 保存時のみ実施 ツールバーの保存ボタン表示時は実行しない
            DtSettledSignatureResult result = DtSettledSignatureResult.None;
            // Signature handling runs in both branches above, so it also runs during undo/redo,
            // but only the ending case below can settle a signature then.
            if (i_annotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                if (i_commonStatusViewModel.IsEnding)
                {
                    // CanUpdateView is set before the prompt and stays true whatever the user
                    // answers.
                    i_commonStatusViewModel.CanUpdateView = true;
                    // メッセージ変更　[No, Displayed]:印影として登録しますか？
                    Selnevel.elroVo.Library.UI.DtMessageResult showMessageResult = CDtShowMessageBox.ShowMessageBox("MG_ANO_0139", string.Empty);
                    // Yes returns the settle result, No discards the temporary seal and leaves
                    // result at None so no Edited flag is raised, Cancel stops the save, and any
                    // other answer also leaves None.
                    switch (showMessageResult)
                    {
                        //「はい」なら全ページに印影画像を押印する                              
                        case DtMessageResult.Yes:
                            result = i_annotationStatusViewModel.SignatureEdit.SettledTemporarySignature();//仮押印の確定
                            break;
                        //「いいえ」なら仮押印を破棄する
                        case DtMessageResult.No:
                            i_annotationStatusViewModel.SignatureEdit.DeleteTemporaryESeal();//印影の仮生成の破棄
                            i_annotationStatusViewModel.CancelAddAnnotation();//仮押印の破棄
                            break;
                        case DtMessageResult.Cancel:
                            result = DtSettledSignatureResult.Cancel; //保存をキャンセル
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // When the document is not ending, the temporary signature is settled without
                    // asking; during undo/redo it is left untouched and result stays None.
                    if (!i_commonStatusViewModel.UndoingRedoing)
                    {
                        result = i_annotationStatusViewModel.SignatureEdit.SettledTemporarySignature();//仮押印の確定
                    }
                }
            }
            else
            {
                //仮押印モードでない時は印影仮生成処理および情報削除を行わない。
                if (i_annotationStatusViewModel.AnnotationEdit.IsInsertTracking)
                {
                    // Outside signature mode, an annotation insertion that is still being tracked
                    // is cancelled so it does not survive the fix.
                    i_annotationStatusViewModel.CancelAddAnnotation();
                }
            }

            // The flags follow the signature result. Success gives Edited (the save goes on), Cancel
            // gives Cancel only, and None or any other value gives None, so saving is not flagged.
            DtFixEditingResult returnFlags = DtFixEditingResult.None;
            switch (result)
            {
                case DtSettledSignatureResult.Success:
                    returnFlags |= DtFixEditingResult.Edited;
                    break;
                case DtSettledSignatureResult.Cancel:
                    // This assigns rather than ORs, so a cancelled prompt returns Cancel alone.
                    returnFlags = DtFixEditingResult.Cancel;
                    break;
                default:
                    break;
            }

            return returnFlags;
        }
        #endregion

        #region internalメソッド
        /// <summary>
        /// 印影モードでの編集可否を取得します。
        /// </summary>
        /// <param name="i_annotationStatusViewModel">注釈ステータスViewModel</param>
        /// <returns>編集可能ならtrue</returns>
        internal static bool CanSignatureModeEdit(CDtAnnotationStatusViewModel i_annotationStatusViewModel)
        {
            // A null view model counts as editable, so the method returns true; only the
            // temporary-signature mode returns false.
            if (i_annotationStatusViewModel != null && i_annotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 印影モードでの表示ページIndexの編集可否を取得します。
        /// </summary>
        /// <param name="i_annotationStatusViewModel">注釈ステータスViewModel</param>
        /// <returns>編集可能ならtrue</returns>
        internal static bool CanChangeSignatureModeCurrentPageIndex(CDtAnnotationStatusViewModel i_annotationStatusViewModel)
        {
            // Same rule as CanSignatureModeEdit: null or any mode other than
            // SelectTemporarySignature gives true.
            if (i_annotationStatusViewModel != null && i_annotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order: the property-pane check (false) comes before the
        /// minimized-ribbon check (true), and the first visible tab in list order that triggers a
        /// rule decides the result. For example, with the pane hidden, the ribbon shown and one
        /// visible tab whose checked toggle button holds i_prepareAddAnnotationCommand, the result
        /// is false.
        /// </summary>
        internal static bool ShouldExecuteOnCanEdit(
            CDtAnnotationStatusViewModel i_annotationStatusViewModel,
            IList<CDtRibbonTabInfo> i_ribbonTabInfoList,
            ICommand i_prepareAddAnnotationCommand)
        {
            if(i_annotationStatusViewModel == null)
            {
                throw new ArgumentNullException("i_annotationStatusViewModel");
            }
            if(i_ribbonTabInfoList == null)
            {
                throw new ArgumentNullException("i_ribbonTabInfoList");
            }
            if(i_prepareAddAnnotationCommand == null)
            {
                throw new ArgumentNullException("i_prepareAddAnnotationCommand");
            }

            //プロパティパネルが表示されている場合、注釈描画編集モードが判断不可のためfalse
            if(i_annotationStatusViewModel.Common.IsPropertyPaneVisible)
            {
                return false;
            }
            //リボンが最小化されている場合、注釈描画編集モードが判断不可のためtrue
            if(i_annotationStatusViewModel.Common.IsRibbonMinimized)
            {
                return true;
            }
            //リボンが表示されている場合
            foreach(CDtRibbonTabInfo ribbonTabInfo in i_ribbonTabInfoList)
            {
                // Tabs whose DataContext is not an IDtRibbonTabViewModel become null here and are
                // skipped, as are hidden tabs.
                IDtRibbonTabViewModel tabViewModel = ribbonTabInfo.GetRibbonTab().DataContext as IDtRibbonTabViewModel;
                if(tabViewModel != null && tabViewModel.IsVisible)
                {
                    //注釈タブが選択されていた場合、注釈描画編集モードが手動で選択されているためfalse。
                    if(tabViewModel is CDtAnnotationRibbonTabViewModel)
                    {
                        return false;
                    }

                    //表示されているタブのグループからスタンプか注釈追加ボタンが押下されている場合、注釈描画編集モードが判断不可のためfalse
                    foreach(RibbonGroup ribbonGroup in tabViewModel.RibbonGroupList)
                    {
                        // Hidden groups are skipped, so buttons inside them never affect the
                        // result.
                        if(ribbonGroup.IsVisible)
                        {
                            foreach(object item in ribbonGroup.Items)
                            {
                                // A gallery counts only inside a group named "GROUP_OBJECT";
                                // galleries in any other group are ignored.
                                if(item is CDtRibbonGallery && ribbonGroup.Name == "GROUP_OBJECT")
                                {
                                    return false;
                                }

                                // Items that are not toggle buttons give a null command here and
                                // are passed over.
                                ICommand command = (item as RibbonToggleButton)?.Command;
                                // A toggle button matches only when IsChecked is exactly true
                                // (null or false is ignored) and its command equals the given
                                // prepare command.
                                if(command != null && (item as RibbonToggleButton).IsChecked == true && command.Equals(i_prepareAddAnnotationCommand))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Reached when no visible tab, group or item met any rule, which includes an empty tab
            // list.
            return true;
        }

        #endregion
    }
}
