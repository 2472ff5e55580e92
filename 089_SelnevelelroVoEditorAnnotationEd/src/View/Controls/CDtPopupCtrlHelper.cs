/*
 * Captures the current content of a pop-up's note text box for later drawing. The paragraphs are
 * gathered through the text box's GetRichTextAction command. Each line is rendered to a
 * DrawingVisual by CDtTextAnnotationDrawer, using a temporary rich-text box hosted on the pop-up's
 * CalculateRichTextCanvas. The visuals, the text box opacity and its actual size are then stored
 * on the control.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    using System.Windows;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Controls;

    /// <summary>
    /// <see cref="CDtPopupCtrl" />用コード共通化クラス
    /// </summary>
    internal static class CDtPopupCtrlHelper
    {
        /// <summary>
        /// Rich-text変換データを更新する。
        /// </summary>
        /// <param name="io_popupControl">Popupコントロール</param>
        public static void UpdataRichTextBoxProperty(CDtPopupCtrl io_popupControl)
        {
            if (io_popupControl == null)
            {
                throw new System.ArgumentNullException("io_popupControl");
            }

            // 段落情報取得
            CDtRichTextBox myTextBox = io_popupControl.NoteTextBox;
            System.Collections.Generic.List<CDtRichTextParagraphData> list = new System.Collections.Generic.List<CDtRichTextParagraphData>();
            // The command receives the new empty list as its parameter, and that same list
            // instance is then stored as ParagraphList.
            myTextBox.GetRichTextAction.Execute(list);
            io_popupControl.ParagraphList = list;

            // オフスクリーンで描画情報を取得する。
            CDtRichTextBox offScreenTextBox = null;
            var pool = new System.Collections.Generic.List<System.Windows.Media.DrawingVisual>();
            // If rendering throws, cleanup still runs and the exception propagates; ParagraphList
            // has already been replaced, but the draw data and sizes keep their old values.
            try
            {
                offScreenTextBox = new CDtRichTextBox();
                io_popupControl.CalculateRichTextCanvas.Children.Add(offScreenTextBox);

                pool = CDtTextAnnotationDrawer.GetAllLineDrawingVisual(myTextBox, offScreenTextBox, myTextBox.ActualWidth);
            }
            finally
            {
                // Removes every child of the canvas, not only the temporary text box.
                io_popupControl.CalculateRichTextCanvas.Children.Clear();

                if (offScreenTextBox != null)
                {
                    offScreenTextBox.Terminate();
                    offScreenTextBox = null;
                }
            }

            // 描画情報を保持する。
            var dx = 0d;
            // With dx set to 0 and an empty Rect, the stored draw data carries no horizontal
            // offset and no bounds.
            io_popupControl.RichTextDrawData = new CDtRichTextDrawData(pool, dx, myTextBox.Opacity, new Rect());

            // テキストボックスの実サイズを保持する。
            io_popupControl.InnerTextBoxHeight = myTextBox.ActualHeight;
            io_popupControl.InnerTextBoxWidth = myTextBox.ActualWidth;
        }
    }
}
