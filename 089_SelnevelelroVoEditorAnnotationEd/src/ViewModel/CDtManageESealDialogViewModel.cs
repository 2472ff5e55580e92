/*
 * View model for the electronic seal management dialog, extending the shared manage dialog with
 * export of seals the user has registered. The constructor shows the export control only in the
 * standard edition. CanExportSettingData enables export only in that edition and only while the
 * list holds at least one user seal. ExportSettingData turns those user items into a dictionary
 * keyed by seal ID and passes it, the dialog window and the control's temporary file name to
 * CDtComponentExport. ChangeDisplayStatus flips the visibility flag of the item selected in the
 * list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Annotation管理のViewModel
    /// </summary>
    public class CDtManageESealDialogViewModel : CDtManageDialogViewModel
    {
        #region プロパティ
        /// <summary>
        /// 印の一覧
        /// </summary>
        internal System.Collections.ObjectModel.Collection<CDtSignatureListItem> ESealListSource { get; set; }

        /// <summary>
        /// 印を取り扱うコントロール
        /// </summary>
        public IDtESealControl ESealControl { get; set; }

        /// <summary>
        /// ユーザー登録されている印の情報
        ///    戻り値　キー、ハッシュID、値、署名
        /// </summary>
        private Dictionary<string, CDtESealData> UserESealList
        {
            get
            {
                // Rebuilt on every read from ESealListSource, which must already be set, since the
                // loop has no null check. Dictionary.Add throws ArgumentException if two user
                // items share an ESealID.
                Dictionary<string, CDtESealData> list=new Dictionary<string, CDtESealData>();
                foreach (CDtSignatureListItem listItem in ESealListSource)
                {
                    // Only items whose ESeal is ESeals.User are exported; every other seal kind is
                    // skipped.
                    if(listItem.ESealData.ESeal == ESeals.User)
                    {
                        list.Add(listItem.ESealData.ESealID, listItem.ESealData);
                    }
                }
                return list;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// Expressのデザイナ上でデータコンテキストとして扱うために必要。
        /// </summary>
        public CDtManageESealDialogViewModel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The edition decides visibility once at construction; Hidden still reserves the
                // control's layout space, unlike Collapsed.
                if (CDtCommonDefines.IsStandardEdition)
                {
                    ExportVisibility = Visibility.Visible;
                }
                else
                {
                    ExportVisibility = Visibility.Hidden;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }

        }
        #endregion

        #region メソッド
        /// <summary>
        /// xmlファイル、パイファイルへの印情報のエクスポート
        /// </summary>
        /// <param name="i_param"></param>
        protected override void ExportSettingData(object i_param)
        {
            // ESealControl must be set before export runs, because its temporary seal file name is
            // passed along with the user seals and the dialog window.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                //Exportのみ
                CDtComponentExport.ExportESeal(UserESealList, DialogWindow, ESealControl.GetTemporaryESealFileName());
            }
            catch (System.Exception exception)
            {
                // Out-of-memory failures are logged and rethrown to the caller. Any other
                // exception is logged, reported through the import and export message box, and
                // then swallowed.
                if (CDtEAnalysis.IsNotEnoughMemoryException(exception) == true)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                CDtDefines.LOGGER.LogErrorException(exception);
                CDtMessageBox.ShowImportExportMessageBox(DialogWindow, "MG_SIE_0016", new string[] { "EASI10001" });

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        /// <summary>
        /// 印エクスポートボタンの可否判定
        /// </summary>
        /// <param name="i_param"></param>
        /// <returns></returns>
        protected override bool CanExportSettingData(object i_param)
        {

            bool isEnable = false;

            // A null list or a non-standard edition leaves export disabled. Otherwise the loop
            // stops at the first user seal, using the same filter as UserESealList. An enabled
            // button therefore means the export dictionary would have at least one entry at that
            // moment.
            if (ESealListSource != null
                && CDtCommonDefines.IsStandardEdition == true)
            {
                foreach (CDtSignatureListItem listItem in ESealListSource)
                {
                    if (listItem.ESealData.ESeal == ESeals.User)
                    {
                        isEnable = true;
                        break;
                    }
                }
            }

            return isEnable;
        }
        /// <summary>
        /// 表示状態変更
        /// </summary>
        /// <param name="i_list"></param>
        protected override void ChangeDisplayStatus(object i_list)
        {
            // Expects a ListBox whose SelectedItem is a CDtSignatureListItem; a null result from
            // either cast throws NullReferenceException on the next line.
            CDtSignatureListItem listItem = (i_list as ListBox).SelectedItem as CDtSignatureListItem;
            listItem.IsVisible = !listItem.IsVisible;
        }
        #endregion
    }
}
