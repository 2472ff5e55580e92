/*
 * Fills in the context menu of a favorite-annotation toggle button just before it opens. When the
 * button's DataContext is a CDtFavoriteAnnotationData, each menu item whose Header is one of three
 * resource objects receives that data as its CommandParameter. The free-placement item also gets
 * its check state from IsFreeInsert.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    using System;
    using System.Windows.Controls;
    using Selnevel.elroVo.Editor.Annotation.Editor.View.Controls;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
    using System.Windows.Controls.Primitives;
    using System.Windows;

    /// <summary>
    /// お気に入り注釈コントロールの振る舞い
    /// </summary>
    public class CDtFavoriteAnnotationControlBehavior : CDtBehaviorBase<ToggleButton>
    {
        /// <summary>
        /// コンテキストメニュー表示イベントハンドラ
        /// </summary>
        private ContextMenuEventHandler m_contextMenuEventHandler;
        
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtFavoriteAnnotationControlBehavior()
        {
            // The handler is stored once, so the same delegate instance is added on attach and
            // removed on detach.
            m_contextMenuEventHandler = contextMenuOpeningEventHandler; 
        }
        
        /// <summary>
        /// 接続された時の処理
        /// </summary>
        /// <param name="i_element">登録される要素</param>
        protected override void AttachedOverride(ToggleButton i_element)
        {
            // A null element is logged and rejected, as in the detach path.
            if (i_element == null)
            {
                var argumentNullException = new ArgumentNullException("i_element");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }
            
            // Subscribing here means the menu is updated each time it is about to open.
            i_element.ContextMenuOpening += m_contextMenuEventHandler;
        }

        /// <summary>
        /// 切り離す時の処理
        /// </summary>
        /// <param name="i_element">切り離される要素</param>
        protected override void DetachingOverride(ToggleButton i_element)
        {
            if (i_element == null)
            {
                var argumentNullException = new ArgumentNullException("i_element");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            i_element.ContextMenuOpening -= m_contextMenuEventHandler;
        }

        /// <summary>
        /// コンテキストメニュー表示イベントハンドラ処理
        /// </summary>
        /// <param name="i_sender">このイベントを発行したオブジェクト</param>
        /// <param name="i_e">このイベントの内容が格納されたイベント データ</param>
        private void contextMenuOpeningEventHandler(object i_sender, ContextMenuEventArgs i_e)
        {
            try
            {
                #region log
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFavoriteAnnotationControlBehavior.contextMenuOpeningEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                #endregion

                // A sender that is not a ToggleButton, or a DataContext of another type, leaves
                // the menu unchanged.
                var item = i_sender as ToggleButton;
                CDtFavoriteAnnotationData favoriteData = null;
                if (item != null && item.DataContext != null)
                {
                    favoriteData = item.DataContext as CDtFavoriteAnnotationData;
                }

                if (favoriteData != null)
                {
                    // The loop visits every entry in the menu; entries that are not MenuItem, such
                    // as separators, are skipped.
                    foreach (var menuItem in item.ContextMenu.Items)
                    {
                        var menu = menuItem as MenuItem;
                        // Headers are compared with == on object, which compares references, so an
                        // item matches only when its Header is the same instance that FindResource
                        // returns.
                        if (menu != null)
                        {
                            // 配置済のを配置解除するメニュー
                            if (menu.Header == Application.Current.FindResource("GL_ANO_5000_0002"))
                            {
                                menu.CommandParameter = favoriteData;
                            }

                            // 自由配置のチェックボックス
                            if (menu.Header == Application.Current.FindResource("GL_ANO_5000_0003"))
                            {
                                menu.CommandParameter = favoriteData;
                                // The check mark is refreshed on every opening, so it reflects the
                                // data's current IsFreeInsert value.
                                menu.IsChecked = favoriteData.IsFreeInsert;
                            }

                            // 編集メニュー
                            if (menu.Header == Application.Current.FindResource("GL_ANO_5000_0001"))
                            {
                                // The three checks are independent; an item matching none of them
                                // keeps whatever CommandParameter it had.
                                menu.CommandParameter = favoriteData;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFavoriteAnnotationControlBehavior.contextMenuOpeningEventHandler");
            }
        }
    }
}
