/*
 * Creates the area-selection shape that matches a user's drag, choosing what to build from the
 * current edit mode. In rectangle mode the rectangle goes straight to the area manager, and the
 * new thumb takes focus. In vertex mode the rectangle is turned into its four corners and handed
 * to the polygon path, which adds a polygon through the same manager and then ends the point-path
 * tracker. Both methods throw when the status view model is null and do nothing in any other edit
 * mode.
 */
using System.Collections.Generic;

using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    internal static class CDtWorkPaneViewModelBasePrivate
    {
        #region メンバー変数

        private const string LOG_CLASS_NAME = "CDtWorkPaneViewModelBasePrivate";

        #endregion // メンバー変数

        #region 内部メソッド
        /// <summary>
        /// 指定された矩形がエリア選択範囲になるよう矩形アノテーションを作成します。
        /// </summary>
        /// <param name="i_rect">矩形の初期値</param>
        /// <param name="i_annotationStatusViewModel">
        /// アノテーションステータスViewModel
        /// </param>
        /// <param name="i_areaManager">矩形マネージャ</param>
        /// <param name="i_selectPointPath">選択ポイントパス</param>
        internal static void SelectArea(
                Rect i_rect
              , CDtAnnotationStatusViewModel i_annotationStatusViewModel
              , CDtSelectAreaManager i_areaManager
              , CDtPathTracker i_selectPointPath )
        {
            if ( i_annotationStatusViewModel == null )
            {
                throw new System.ArgumentNullException( "i_annotationStatusViewModel" );
            }

            if ( i_annotationStatusViewModel.CurrentEditMode
                    == DtEditMode.SelectArea )
            {
                // The manager is checked only after the mode is known, so a null manager passes
                // without error in modes that add nothing.
                if ( i_areaManager == null )
                {
                    throw new System.ArgumentNullException( "i_areaManager" );
                }

                var rectThumb = i_areaManager.AddRect( i_rect );
                if( rectThumb != null )
                {
                    rectThumb.Focus();
                }
            }
            else if ( i_annotationStatusViewModel.CurrentEditMode
                        == DtEditMode.SelectVertex )
            {
                // The corners go top-left, bottom-left, bottom-right, top-right, tracing the
                // outline; for a rect at (10,20) sized 30×40 this gives (10,20), (10,60), (40,60),
                // (40,20).
                var vertexses = new List<Point> {
                    i_rect.TopLeft,
                    i_rect.BottomLeft,
                    i_rect.BottomRight,
                    i_rect.TopRight
                };

                // The mode is checked again inside this call, but on this branch it is always
                // SelectVertex.
                SelectPolygonArea(
                        vertexses
                      , i_annotationStatusViewModel
                      , i_areaManager
                      , i_selectPointPath );
            }

            return;
        }

        /// <summary>
        /// 指定された頂点がエリア選択範囲になるよう多角形アノテーションを作成します。
        /// </summary>
        /// <param name="i_vertexes">全頂点</param>
        /// <param name="i_annotationStatusViewModel">
        /// アノテーションステータスViewModel
        /// </param>
        /// <param name="i_areaManager">矩形マネージャ</param>
        /// <param name="i_selectPointPath">選択ポイントパス</param>
        internal static void SelectPolygonArea(
                IList<Point> i_vertexes
              , CDtAnnotationStatusViewModel i_annotationStatusViewModel
              , CDtSelectAreaManager i_areaManager
              , CDtPathTracker i_selectPointPath )
        {
            if ( i_annotationStatusViewModel == null )
            {
                throw new System.ArgumentNullException( "i_annotationStatusViewModel" );
            }

            if ( i_annotationStatusViewModel.CurrentEditMode
                    == DtEditMode.SelectVertex )
            {
                if ( i_areaManager == null )
                {
                    throw new System.ArgumentNullException( "i_areaManager" );
                }

                var polygonThumb = i_areaManager.AddPolygon( i_vertexes );
                if ( polygonThumb != null )
                {
                    // The path tracker is needed only when a polygon was actually added; if
                    // AddPolygon returns null, a null tracker goes unchecked and nothing more
                    // happens.
                    if ( i_selectPointPath == null )
                    {
                        throw new System.ArgumentNullException( "i_selectPointPath" );
                    }

                    // フォーカスの変更はトラッカ所持判定前に行う
                    // フォーカス移動後の起動とすることで、チャタリング防止
                    // ポリゴン再編集時に不正なフォーカス移動を防止
                    if ( i_selectPointPath.IsKeyboardFocusWithin )
                    {
                        polygonThumb.Focus();
                    }

                    // The tracker is ended after the focus decision, and this runs whether or not
                    // the thumb received focus.
                    i_selectPointPath.TerminateTracker();
                }
            }

            return;
        }
        #endregion // 内部メソッド
    }
}
