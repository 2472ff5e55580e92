/*
 * Shows a modal dialog that lists export or import items with thumbnails and keeps the IDs the
 * user confirms. Execute checks its arguments and copies each CDtExportSelectItem into a
 * CDtThumbnailItemData inside a new CDtThumbnailExportSelectViewModel. It then checks every item,
 * makes the first one current and shows CDtThumbnailExportSelectView owned by the caller's window.
 * The IDs of the checked items are stored only when the dialog returns true, and callers read them
 * afterwards through GetSelectedIdList. The optional delegate goes to the view model, which uses
 * it to build a preview for a current item that has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// プレビュー化リクエスト要求デリゲート。
    /// </summary>
    /// <param name="i_id">ID。</param>
    /// <param name="i_imageSize">画像サイズ。</param>
    public delegate ImageSource CreatePreviewImageDelegate(string i_id, Size i_imageSize);

    /// <summary>
    /// サムネイル付きインポート/エクスポート選択画面ビュー制御クラス。
    /// </summary>
    public class CDtThumbnailExportSelect
    {
        /// <summary>選択済み一覧。</summary>
        private IList<string> m_selectedIdList;

        #region コンストラクタ

        /// <summary>
        /// <see cref="CDtThumbnailExportSelect" />を初期化する。
        /// </summary>
        public CDtThumbnailExportSelect()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtThumbnailExportSelect." + CIwLogger.GetMethodName(), null);
                // The list is created once per instance and reused; each Execute call clears it
                // and may refill it.
                m_selectedIdList = new List<string>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtThumbnailExportSelect." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region パブリック領域

        /// <summary>
        /// 文字列へ変換する。
        /// </summary>
        /// <returns>文字列。</returns>
        public override String ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// 処理実行。
        /// </summary>
        /// <param name="i_owner">親ウィンドウハンドル。</param>
        /// <param name="i_title">タイトル。</param>
        /// <param name="i_description">説明。</param>
        /// <param name="i_targetList">対象リスト。</param>
        /// <returns>処理結果。</returns>
        public bool Execute(Window i_owner, string i_title, string i_description, IList<CDtExportSelectItem> i_targetList)
        {
            // With no delegate, no preview is built on demand, so only the PreviewImage supplied
            // with each item can appear.
            return Execute(i_owner, i_title, i_description, i_targetList, null);
        }

        /// <summary>
        /// 処理実行。
        /// </summary>
        /// <param name="i_owner">親ウィンドウハンドル。</param>
        /// <param name="i_title">タイトル。</param>
        /// <param name="i_description">説明。</param>
        /// <param name="i_targetList">対象リスト。</param>
        /// <param name="i_createImage">プレビュー生成要求。</param>
        /// <returns>処理結果。</returns>
        public bool Execute(Window i_owner, string i_title, string i_description, IList<CDtExportSelectItem> i_targetList, CreatePreviewImageDelegate i_createImage)
        {
            bool result = false;
            CDtThumbnailExportSelectViewModel model = null;
            Window dialog = null;

            try
            {
                // Every argument is checked before the selection list is touched, so a call that
                // throws ArgumentNullException keeps the previous result.
                CDtDefines.LOGGER.LogFunctionStart("CDtThumbnailExportSelect." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_owner, i_title, i_description, i_targetList, i_createImage);

                // 引数チェック
                if (null == i_owner)
                {
                    Exception e = new ArgumentNullException("i_owner");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                if (null == i_title)
                {
                    Exception e = new ArgumentNullException("i_title");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                if (null == i_description)
                {
                    Exception e = new ArgumentNullException("i_description");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                if (null == i_targetList)
                {
                    Exception e = new ArgumentNullException("i_targetList");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // Because the list is cleared here, a cancelled or failing call leaves it empty
                // rather than holding the previous selection.
                m_selectedIdList.Clear();

                // ViewModelの作成
                model = new CDtThumbnailExportSelectViewModel(i_createImage);
                // Initialize must come first because it resets Title and Description to empty and
                // creates Items; values set before it would be lost, and Items would be null.
                model.Initialize();
                model.Title = i_title;
                model.Description = i_description;

                // An empty target list gives an empty dialog with a null CurrentItem, and the OK
                // command stays disabled because nothing is selected.
                foreach (CDtExportSelectItem item in i_targetList)
                {
                    CDtThumbnailItemData tempItem = new CDtThumbnailItemData();
                    tempItem.Id = item.ID;
                    tempItem.Name = item.Name;
                    tempItem.Image = item.Thumbnail;
                    tempItem.Preview = item.PreviewImage;
                    model.Items.Add(tempItem);
                }

                // 全て選択
                model.AllSelect = true;

                // 先頭のアイテムをカレントにセット
                model.CurrentItem = model.Items.FirstOrDefault();

                // ビュー生成
                dialog = new CDtThumbnailExportSelectView();
                dialog.Owner = i_owner;
                dialog.DataContext = model;

                // 画面表示
                bool? returnModal = dialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", returnModal);
                // A null result (closed without a value) and false are both treated as cancel, so
                // the method returns false with an empty list.
                if (returnModal.HasValue && returnModal.Value)
                {
                    // OKの場合
                    // 選択済みアイテムをハンドルへ格納
                    foreach (CDtThumbnailItemData item in model.SelectedItems)
                    {
                        // IDs are added in Items order, and only for items still checked; with
                        // three items and the second unchecked, the list holds the first and third
                        // IDs.
                        m_selectedIdList.Add(item.Id);
                    }
                    result = true;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                // The exception is logged and rethrown unchanged, and the finally block still
                // tears down the view model.
                throw;
            }
            finally
            {
                if (null != dialog)
                {
                    // The view is detached first so that it no longer binds to the model while
                    // Terminate clears Items and sets it to null.
                    dialog.DataContext = null;
                }
                if (null != model)
                {
                    // Terminate unhooks the collection handler after clearing Items, which also
                    // removes the per-item handlers.
                    model.Terminate();
                    model = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtThumbnailExportSelect." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 選択済みIDリストを返す。
        /// </summary>
        /// <returns>選択済みIDリスト。</returns>
        public IList<string> GetSelectedIdList()
        {
            // The live list is returned, not a copy, so a later Execute call clears and rewrites
            // what the caller holds.
            return m_selectedIdList;
        }

        #endregion
    }
}
