/*
 * Collects the WPF DrawingGroups found under a visual element, each paired with the accumulated
 * offset of its DrawingVisual. CDtDrawingGroupMaker walks the visual tree and wraps every
 * DrawingVisual in a CDtDrawingVisual carrying the summed offsets of its ancestors. It then takes
 * each non-null Drawing and flattens it and its nested DrawingGroups into a list of
 * CDtDrawingGroup, freezing each group on the way. Each CDtDrawingGroup caches the
 * GlyphRunDrawings found directly among its group's children. CDtDrawData is an abstract base for
 * drawable shapes that holds colour, transparency and shape kind.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// 描画可能な図形の基底クラス
    /// </summary>
    public abstract class CDtDrawData
    {
        /// <summary>
        /// 色
        /// </summary>
        public int Color
        {
            get; set;
        }

        /// <summary>
        /// 透過度
        /// </summary>
        public int TransParency
        {
            get; set;
        }

        /// <summary>
        /// 形状の種類
        /// </summary>
        public DtDrawType DrawType
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtDrawData()
        {
            try
            {
                // GetType().Name gives the runtime class, so a derived shape logs its own class
                // name together with ".ctor".
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 形状の種類
                this.DrawType = DtDrawType.Base;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtDrawData()
        {
            try
            {
                // Runs on the finalizer thread; GetCurrentMethod().Name yields "Finalize" here.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// DrawingGroup格納クラス
    /// </summary>
    public class CDtDrawingGroup
    {
        /// <summary>
        /// DrawingGroup
        /// </summary>
        public DrawingGroup DrawingGroup
        {
            get; set;
        }

        /// <summary>
        /// オフセット位置
        /// </summary>
        public Point OffsetPoint
        {
            get; set;
        }

        /// <summary>
        /// CDtGlyphRunDrawing格納リスト
        /// </summary>
        public System.Collections.ObjectModel.Collection<GlyphRunDrawing> GlyphRunDrawings
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_DrawingGroup">DrawingGroup</param>
        /// <param name="i_OffsetPoint">オフセット位置</param>
        public CDtDrawingGroup(DrawingGroup i_DrawingGroup, Point i_OffsetPoint)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // DrawingGroup
                this.DrawingGroup = i_DrawingGroup;

                // オフセット位置
                this.OffsetPoint = i_OffsetPoint;

                // GlyphRunDrawings初期化
                this.GlyphRunDrawings = GetGlyphRunDrawings(this.DrawingGroup);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtDrawingGroup()
        {
            try
            {
                // As in CDtDrawData, the finalizer only logs and releases nothing.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DrawingGroupからGlyphRunDrawingを取得
        /// </summary>
        /// <param name="i_DrawingGroup">DrawingGroup</param>
        /// <returns>CDtGlyphRunDrawing格納リスト</returns>
        private static System.Collections.ObjectModel.Collection<GlyphRunDrawing> GetGlyphRunDrawings(DrawingGroup i_DrawingGroup)
        {
            // Returns an empty collection when the group has no GlyphRunDrawing children.
            System.Collections.ObjectModel.Collection<GlyphRunDrawing> outDrawings = new System.Collections.ObjectModel.Collection<GlyphRunDrawing>();

            // DrawingGroupからGlyphRunDrawingを取得
            for (int childrenCount = 0; childrenCount < i_DrawingGroup.Children.Count; childrenCount++)
            {
                GlyphRunDrawing group = i_DrawingGroup.Children[childrenCount] as GlyphRunDrawing;
                if (group != null)
                {
                    outDrawings.Add(group);
                }
            }

            // CDtGlyphRunDrawing格納リスト
            return outDrawings;
        }
    }

    /// <summary>
    /// 指定したFrameworkElement以下の階層を検索するクラス
    /// </summary>
    public static class CDtDrawingGroupMaker
    {
        /// <summary>
        /// 指定したFrameworkElement以下の階層を検索する
        /// </summary>
        /// <param name="i_RichTextBox">検索対象のCRichTextBox</param>
        /// <returns>検出したCDtDrawingGroup格納リスト</returns>
        public static List<CDtDrawingGroup> GetDrawingGroupList(UIElement i_RichTextBox)
        {
            // Returns an empty list when no DrawingVisual in the tree has a drawing.
            List<CDtDrawingGroup> outDrawingGroupList = new List<CDtDrawingGroup>();

            try
            {
                // The class is static and has no instance for GetType, so the name comes from
                // DeclaringType.
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // DrawingVisualを格納するリスト
                List<CDtDrawingVisual> drawingVisuals = new List<CDtDrawingVisual>();

                // DrawingVisualを検索
                drawingVisuals.AddRange(GetDrawingVisual(i_RichTextBox, new Point()));

                // DrawingGroupパス取得
                foreach (CDtDrawingVisual visual in drawingVisuals)
                {
                    // A DrawingVisual that has rendered nothing has a null Drawing and is skipped.
                    if (visual.DrawingVisual.Drawing != null)
                    {
                        // DrawingVisual.Drawing is a DrawingGroup, so it can be wrapped directly
                        // with the visual's accumulated offset.
                        outDrawingGroupList.AddRange(GetDrawingGroup(new CDtDrawingGroup(visual.DrawingVisual.Drawing, visual.OffsetPoint)));
                    }
                }

                CDtDefines.LOGGER.LogComment(0x1111u, "groupCount:{0}", outDrawingGroupList.Count);
                return outDrawingGroupList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したFrameworkElement以下の階層を検索する
        /// </summary>
        /// <param name="obj">検出対象のDependencyObject</param>
        /// <param name="offset">オフセット位置</param>
        /// <returns>検出したDrawingVisual格納リスト</returns>
        private static List<CDtDrawingVisual> GetDrawingVisual(DependencyObject obj, Point offset)
        {
            List<CDtDrawingVisual> outDrawingVisual = new List<CDtDrawingVisual>();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // DrawingVisual検索
                DrawingVisual drawing = obj as DrawingVisual;
                // A DrawingVisual is recorded and its children are still searched, so nested
                // DrawingVisuals are found too.
                if (drawing != null)
                {
                    outDrawingVisual.Add(new CDtDrawingVisual(drawing, offset));
                }

                // Only visual-tree children are walked; logical children that are not part of the
                // visual tree are not reached.
                int count = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < count; i++)
                {
                    // 子要素を再帰呼び出しで検索
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null)
                    {
                        // Each child's offset is added to its parent's accumulated offset. A child
                        // at (10,5) under the root, holding a visual at (3,2), gives that visual
                        // (13,7).
                        outDrawingVisual.AddRange(GetDrawingVisual(child, offset + VisualTreeHelper.GetOffset(child as Visual)));
                    }
                }

                CDtDefines.LOGGER.LogComment(0x1111u, "listcount:{0}", outDrawingVisual.Count);
                return outDrawingVisual;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したDrawingGroup以下の階層を検索する
        /// </summary>
        /// <param name="i_DrawingGroup">検出対象のDrawingGroup</param>
        /// <returns>検出したCDtDrawingGroup格納リスト</returns>
        private static List<CDtDrawingGroup> GetDrawingGroup(CDtDrawingGroup i_DrawingGroup)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                List<CDtDrawingGroup> outDrawingGroup = new List<CDtDrawingGroup>();

                DrawingGroup drawing = i_DrawingGroup.DrawingGroup;
                // Freezing makes the group and its children unmodifiable and usable across
                // threads; a group that cannot be frozen makes Freeze throw
                // InvalidOperationException.
                drawing.Freeze();
                // The group is added before its nested groups, giving depth-first pre-order. A
                // containing B and C, with B containing D, yields A, B, D, C.
                outDrawingGroup.Add(i_DrawingGroup);

                if (drawing.Children.Count > 0)
                {
                    for (int childrenCount = 0; childrenCount < drawing.Children.Count; childrenCount++)
                    {
                        // Only DrawingGroup children are followed; other drawing kinds such as
                        // glyph runs add no entries here.
                        if (drawing.Children[childrenCount] is DrawingGroup)
                        {
                            DrawingGroup group = (DrawingGroup)drawing.Children[childrenCount];
                            if (group != null)
                            {
                                // Nested groups reuse the parent's OffsetPoint unchanged.
                                outDrawingGroup.AddRange(GetDrawingGroup(new CDtDrawingGroup(group, i_DrawingGroup.OffsetPoint)));
                            }
                        }
                    }
                }

                CDtDefines.LOGGER.LogComment(0x1111u, "listcount:{0}", outDrawingGroup.Count);
                return outDrawingGroup;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// DrawingVisual格納クラス
    /// </summary>
    internal class CDtDrawingVisual
    {
        /// <summary>
        /// DrawingVisual
        /// </summary>
        internal DrawingVisual DrawingVisual
        {
            get; set;
        }

        /// <summary>
        /// オフセット位置
        /// </summary>
        internal Point OffsetPoint
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_DrawingVisual">DrawingVisual</param>
        /// <param name="i_OffsetPoint">オフセット位置</param>
        public CDtDrawingVisual(DrawingVisual i_DrawingVisual, Point i_OffsetPoint)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // DrawingVisual
                this.DrawingVisual = i_DrawingVisual;

                // オフセット位置
                this.OffsetPoint = i_OffsetPoint;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtDrawingVisual()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
