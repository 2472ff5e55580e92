/*
 * View model for the stamp management dialog, extending the shared manage dialog with export of
 * stamps the user has registered. The constructor shows the export control only in the standard
 * edition. CanExportSettingData enables export only in that edition while at least one user stamp
 * is listed. ExportSettingData gathers those stamps into a dictionary keyed by stamp ID and hands
 * it to CDtComponentExport together with the dialog window and the control's temporary stamp file
 * name. ChangeDisplayStatus toggles the visibility of the selected stamp.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Annotation管理のViewModel
    /// </summary>
    public class CDtManageStampDialogViewModel : CDtManageDialogViewModel
    {
        #region プロパティ

        /// <summary>
        /// スタンプの一覧
        /// </summary>
        internal System.Collections.ObjectModel.Collection<CDtStampListItem> StampListSource { get; set; }

        /// <summary>
        /// スタンプを取り扱うコントロール
        /// </summary>
        public IDtStampControl StampControl { get; set; }

        /// <summary>
        /// ユーザー登録されているスタンプの情報
        ///    戻り値　キー、ハッシュID、値、スタンプ
        /// </summary>
        private Dictionary<string, CDtStampData> UserStampList
        {
            get
            {
                // Built fresh on every read from StampListSource, which must be non-null here.
                // Dictionary.Add throws ArgumentException when two user stamps have the same
                // StampID.
                Dictionary<string, CDtStampData> list = new Dictionary<string, CDtStampData>();
                foreach (CDtStampListItem listItem in StampListSource)
                {
                    // Only Stamps.User entries go into the export; all other stamp kinds are left
                    // out.
                    if (listItem.StampData.Stamp == Stamps.User)
                   {
                        list.Add(listItem.StampData.StampID, listItem.StampData);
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
        public CDtManageStampDialogViewModel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Visibility is fixed at construction from the edition; Hidden keeps the layout
                // slot while hiding the control.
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
        /// xmlファイル、パイファイルへのスタンプ情報のエクスポート
        /// </summary>
        /// <param name="i_param"></param>
        protected override void ExportSettingData(object i_param)
        {
            // StampControl must be assigned before export, since its temporary stamp file name is
            // passed to the exporter with the user stamps and the dialog window.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtComponentExport.ExportStamp(UserStampList, DialogWindow, StampControl.GetTemporaryStampFileName());
            }
            catch (System.Exception exception)
            {
                // An out-of-memory exception is logged and rethrown. Other exceptions are logged,
                // shown through the import and export message box, and not passed on.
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
        /// スタンプエクスポートボタンの可否判定
        /// </summary>
        /// <param name="i_param"></param>
        /// <returns></returns>
        protected override bool CanExportSettingData(object i_param)
        {
            bool isEnable = false;

            // Export stays disabled when the list is null or the edition is not standard.
            // Otherwise it is enabled as soon as one user stamp is found, the same filter
            // UserStampList applies.
            if (StampListSource != null
                && CDtCommonDefines.IsStandardEdition == true)
            {
                foreach (CDtStampListItem listItem in StampListSource)
                {
                    if (listItem.StampData.Stamp == Stamps.User)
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
            // The parameter must be a ListBox whose SelectedItem is a CDtStampListItem, or the
            // dereference below throws.
            CDtStampListItem listItem = (i_list as ListBox).SelectedItem as CDtStampListItem;
            listItem.IsVisible = !listItem.IsVisible;

        }
        #endregion
    }
}
