/*
 * Attaches to a ListView of thumbnails and adds two keyboard conveniences. When the view loads,
 * focus moves to the container of the already selected item, and releasing Space toggles
 * IsSelected on the selected CDtThumbnailItemData. AttachedOverride subscribes both handlers and
 * DetachingOverride removes the same two, so the handlers run only while the behavior is attached.
 * Each method logs its start and end inside try/finally, so the end entry is written even when the
 * body throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// サムネイルのリスト表示ビヘイビアクラス
    /// </summary>
    public class CDtThumbnailViewBehavior : CDtBehaviorBase<ListView>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThumbnailViewBehavior()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトの状態をまとめた文字列
        /// </summary>
        /// <returns>オブジェクトの状態</returns>
        public override string ToString()
        {
            // Reports only the base type's text behind a Base: prefix, formatted with the current
            // culture.
            return ((FormattableString)$"Base:{base.ToString()}").ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// ビヘイビアアタッチ時の処理
        /// </summary>
        /// <param name="i_element">アタッチ先</param>
        protected override void AttachedOverride(ListView i_element)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
                base.OnAttached();
                // Loaded is subscribed at attach time, so if the ListView has already loaded, the
                // focus step waits for a later Loaded.
                this.AssociatedObject.Loaded += this.associatedObjectLoaded;
                this.AssociatedObject.PreviewKeyUp += this.associatedObjectPreviewKeyUp;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ビヘイビアデタッチ時の処理
        /// </summary>
        /// <param name="i_element">デタッチ先</param>
        protected override void DetachingOverride(ListView i_element)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
                // Removing the exact handlers added on attach stops the ListView from calling into
                // this behavior after detaching.
                this.AssociatedObject.Loaded -= this.associatedObjectLoaded;
                this.AssociatedObject.PreviewKeyUp -= this.associatedObjectPreviewKeyUp;

                base.OnDetaching();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 関連付け先が読み込まれたイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントデータ</param>
        private void associatedObjectLoaded(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Nothing is focused when there is no selection or its container has not been
                // generated yet; ContainerFromItem returns null in both cases.
                ListViewItem selectedItem = this.AssociatedObject.ItemContainerGenerator.ContainerFromItem(this.AssociatedObject.SelectedItem) as ListViewItem;
                if (null != selectedItem)
                {
                    selectedItem.Focus();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 関連付け先でキー操作が行われた場合のハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベントデータ</param>
        private void associatedObjectPreviewKeyUp(object i_sender, KeyEventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName(),
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // ■ Spaceキー押下時の処理
                if (Key.Space == i_e.Key)
                {
                    CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                    // PreviewKeyUp tunnels to the ListView before the focused item sees KeyUp, and
                    // the event is not marked handled, so other handlers still receive it. A
                    // selection that is not a CDtThumbnailItemData is ignored.
                    if (null != this.AssociatedObject.SelectedItem)
                    {
                        CDtThumbnailItemData selectedItemData = this.AssociatedObject.SelectedItem as CDtThumbnailItemData;
                        if (null != selectedItemData)
                        {
                            selectedItemData.IsSelected = !selectedItemData.IsSelected;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtThumbnailViewBehavior) + "." + CIwLogger.GetMethodName());
            }
        }
    }
}
