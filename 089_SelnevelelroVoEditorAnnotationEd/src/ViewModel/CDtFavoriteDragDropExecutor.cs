/*
 * Reorders the user's favorite annotations by drag and drop. CanDrop accepts a drop only when four
 * checks pass: source and destination match, the drag's editor id equals the current UI thread id,
 * the dragged data holds a CDtFavoriteAnnotationData, and the data manager allows editing. It sets
 * the drag effect to match its answer. Drop finds the dragged item's index in
 * FavoriteDataCollection and asks the manager to move it to DestinationIndex, without repeating
 * CanDrop's checks.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// お気に入りドラッグアンドドロップエグゼキュータ
    /// </summary>
    internal static class CDtFavoriteDragDropExecutor
    {
        /// <summary>
        /// ドロップ
        /// </summary>
        /// <param name="i_userDataManager">ユーザー設定データマネージャ</param>
        /// <param name="io_args">ドラッグアンドドロップ引数情報</param>
        internal static void Drop(CDtUserFavoriteAnnotationDataManager i_userDataManager, CDtDragDropArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteDragDropExecutor." + CIwLogger.GetMethodName("Drop"), "Argument1 = {0} : Argument2 = {1}", i_userDataManager, io_args);

                // With a null manager or null arguments the call only logs.
                if ((i_userDataManager != null) && (io_args != null))
                {
                    // Only data offered as CDtFavoriteAnnotationData is moved; any other dragged
                    // content is ignored.
                    if ((io_args.SourceItem != null) && io_args.SourceItem.GetDataPresent(typeof(CDtFavoriteAnnotationData)))
                    {
                        CDtFavoriteAnnotationData movingItemData = io_args.SourceItem.GetData(typeof(CDtFavoriteAnnotationData)) as CDtFavoriteAnnotationData;
                        int currentItemIndex = i_userDataManager.FavoriteDataCollection.IndexOf(movingItemData);

                        i_userDataManager.MoveFavoriteData(currentItemIndex, io_args.DestinationIndex);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteDragDropExecutor." + CIwLogger.GetMethodName("Drop"));
            }
        }

        /// <summary>
        /// ドロップ可能チェック
        /// </summary>
        /// <param name="i_userDataManager">ユーザー設定データマネージャ</param>
        /// <param name="io_args">ドラッグアンドドロップ引数情報</param>
        /// <returns>true：ドロップ可能 / false：ドロップ不可</returns>
        internal static bool CanDrop(CDtUserFavoriteAnnotationDataManager i_userDataManager, CDtDragDropArgs io_args)
        {
            bool isEnable = false;

            if ((i_userDataManager != null) && (io_args != null))
            {
                try
                {
                    // 手前と元が"お気に入り"参照先か？
                    string source = io_args.Source as string;
                    string destination = io_args.Destination as string;

                    // Source and Destination must both be non-null strings with equal text;
                    // anything else refuses the drop.
                    if ((source == null) || (destination == null) || (source != destination))
                    {
                        return isEnable;
                    }

                    // 手前と元が同じエディタか？
                    string editorId = io_args.EditorID as string;
                    // EditorID must be the invariant decimal text of the current dispatcher
                    // thread's managed id, for example "7" when that id is 7, so a drag begun on
                    // another UI thread is refused.
                    string currentThreadId = Dispatcher.CurrentDispatcher.Thread.ManagedThreadId.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    if ((editorId == null) || (currentThreadId == null) || (editorId != currentThreadId))
                    {
                        return isEnable;
                    }

                    // ドロップ可能情報しなのかチェック
                    if ((io_args.SourceItem == null) || (io_args.SourceItem.GetDataPresent(typeof(CDtFavoriteAnnotationData)) == false) )
                    {
                        return isEnable;
                    }

                    // ユーザー設定データで編集可能か？
                    if (i_userDataManager.CanEdit() == false)
                    {
                        return isEnable;
                    }

                    isEnable = true;
                }
                finally
                {
                    // Runs on every early return too, so a refused drop leaves Effects at None. A
                    // null manager skips the try entirely and leaves Effects as it was.
                    io_args.Effects = isEnable ? DragDropEffects.Move : DragDropEffects.None;
                }
            }

            return isEnable;
        }
    }
}
