/*
 * Holds static WPF helpers for the variable editor. They build a rectangle visual for decorations,
 * walk logical trees upward by type or name, find a field's adorner control and the field behind
 * an adorner thumb, truncate numbers for display, and build a GridView bound to a DataTable's
 * columns. The methods share no state; each works only on its arguments and the WPF trees they
 * reach. MakeGridView uses EscapeForBinding to turn each column name into an indexer binding path.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using System.Reflection;
using System.Windows.Documents;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Field;
using System.Data;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// UIUtility クラスです。
    /// </summary>
    public static class UIUtility
    {
        /// <summary>
        /// 図形表示のビジュアルを取得します。
        /// </summary>
        /// <param name="i_width">幅</param>
        /// <param name="i_height">高さ</param>
        /// <param name="i_line">線色</param>
        /// <param name="i_lineThickness">線幅</param>
        /// <param name="i_lineDashArray">線種</param>
        /// <param name="i_fillColor">塗り潰し色</param>
        /// <returns>図形表示のビジュアル</returns>
        public static Visual GetDecorationVisual(double i_width, double i_height, Brush i_line, double i_lineThickness, DoubleCollection i_lineDashArray, Brush i_fillColor)
        {
            //四角形を描画する
            Rectangle rectangle = new Rectangle();

            //サイズ設定
            rectangle.Width = i_width;
            rectangle.Height = i_height;
            rectangle.Stroke = i_line;

            // 線種を更新する
            if (i_lineDashArray != null && i_lineDashArray.Count > 1 && i_lineDashArray[1] != 0)
            {
                // 調整した線種を設定する
                DoubleCollection dashArray = new DoubleCollection();
                // Dashes are applied only when there are at least two entries and the second is
                // nonzero; otherwise the stroke stays solid. WPF measures StrokeDashArray in
                // multiples of StrokeThickness, so each entry is divided by the thickness to keep
                // absolute lengths: entries 6 and 3 at thickness 2 become 3 and 1.5, which draw as
                // 6 and 3 units.
                foreach (double value in i_lineDashArray)
                {
                    dashArray.Add(value / i_lineThickness);
                }
                rectangle.StrokeDashArray = dashArray;
            }

            rectangle.StrokeThickness = i_lineThickness;

            rectangle.Fill = i_fillColor;

            return rectangle;
        }

        /// <summary>
        /// ロジック親/フィールドの階層か指定タイプのFrameworkElementを探します。
        /// </summary>
        /// <param name="i_startObject">識別開始オブジェクト</param>
        /// <param name="i_type">識別対象オブジェクトタイプ</param>
        /// <returns>検出したオブジェクト</returns>
        public static FrameworkElement FindFrameworkElementFromLogicalParent(FrameworkElement i_startObject, Type i_type)
        {
            // A null type yields null, and a null start skips the loop and also yields null.
            if (i_type == null)
            {
                return null;
            }

            DependencyObject depObject = i_startObject;

            while (depObject != null)
            {
                if (i_type.IsInstanceOfType(depObject))
                {
                    break;
                }

                // The start element is tested first, and the walk follows logical Parent links
                // only while they are FrameworkElements; a parent of any other kind ends it with
                // null.
                depObject = (depObject as FrameworkElement).Parent as FrameworkElement;
            }

            return depObject as FrameworkElement;
        }
        
        /// <summary>
        /// ロジック親/フィールドの階層か指定Name属性値要素を探します。
        /// </summary>
        /// <param name="i_startObject">識別開始オブジェクト</param>
        /// <param name="i_name">識別対象name属性値／Name</param>
        /// <returns>検出したオブジェクト</returns>
        public static FrameworkElement FindFrameworkElementFromLogicalParent(FrameworkElement i_startObject, String i_name)
        {
            if (string.IsNullOrEmpty(i_name))
            {
                return null;
            }
            DependencyObject depObject = i_startObject;

            while (depObject != null)
            {
                // The Name comparison is exact and case-sensitive, and the start element is
                // checked before its ancestors.
                if ((depObject as FrameworkElement).Name == i_name)
                {
                    break;
                }

                depObject = (depObject as FrameworkElement).Parent as FrameworkElement;
            }

            return depObject as FrameworkElement;
        }

        /// <summary>
        /// UIFieldに付随するAdornerのコントロールを取得します。
        /// </summary>
        /// <param name="i_uiField">操作対象UIField</param>
        /// <returns>取得されたコントロール</returns>
        public static FrameworkElement GetFieldAdornerControl(CDtUIField i_uiField)
        {
            UIElement adornedElement = null;

            // Text fields are adorned on their ContentUI and image fields on their ImageFrame; any
            // other field kind has no adorned element and gets null.
            if (i_uiField is CDtUITextField)
            {
                // TextFieldの場合
                adornedElement = (i_uiField as CDtUITextField).ContentUI;
            }
            else if (i_uiField is CDtUIImageField)
            {
                // ImageFieldの場合
                adornedElement = (i_uiField as CDtUIImageField).ImageFrame;
            }

            if (adornedElement == null)
            {
                return null;
            }

            FrameworkElement element = adornedElement as FrameworkElement;
            // An element that is not yet loaded is rejected before any adorner layer lookup.
            if (element == null || !element.IsLoaded)
            {
                return null;
            }

            // Visualツリーのアドーナーを取得する
            AdornerLayer al = AdornerLayer.GetAdornerLayer(adornedElement);
            if (al == null)
            {
                // If no layer is found, one layout pass is forced and the lookup is tried once
                // more before giving up.
                adornedElement.UpdateLayout();
                al = AdornerLayer.GetAdornerLayer(adornedElement);
                if (al == null)
                {
                    return null;
                }
            }

            Adorner[] adorners = al.GetAdorners(adornedElement);
            if (adorners != null)
            {
                // Returns the Control of the first CDtFieldAdorner that has one; other adorners on
                // the same element are skipped.
                foreach (var ad in adorners)
                {
                    CDtFieldAdorner fieldAdorner = ad as Field.CDtFieldAdorner;
                    if (fieldAdorner != null)
                    {
                        FrameworkElement control = fieldAdorner.Control;
                        if (control != null)
                        {
                            return control;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// FrameworkContentElementの親要素を取得します。
        /// </summary>
        /// <param name="i_fce">開始要素</param>
        /// <returns>親要素(Nullなら親要素が存在しないか、FrameworkElementでない)</returns>
        public static FrameworkElement GetParentFrameworkElement(FrameworkContentElement i_fce)
        {
            if (null == i_fce)
            {
                return null;
            }

            FrameworkElement parentFe = null;
            FrameworkContentElement fce = i_fce as FrameworkContentElement;
            FrameworkContentElement parentFce = null;
            // Climbs content-element parents until it reaches one whose Parent is not a
            // FrameworkContentElement. That Parent is returned if it is a FrameworkElement,
            // otherwise null. For a Run in a Paragraph, the loop moves from the Run to the
            // Paragraph and onward to the first ancestor that is not a content element.
            while (null != fce)
            {
                parentFce = fce.Parent as FrameworkContentElement;
                if (null == parentFce)
                {
                    parentFe = fce.Parent as FrameworkElement;
                    break;
                }
                fce = parentFce;
            }
            return parentFe;
        }

        /// <summary>
        /// AdornerのThumb内のUI 要素からCDtUIFieldを取得します。
        /// </summary>
        /// <param name="i_fe">Thumb内のUI 要素</param>
        /// <returns>CDtUIField</returns>
        public static CDtUIField GetUIFieldFromAdornerThumbControl(FrameworkElement i_fe)
        {
            // The element is expected to sit in a Thumb's template: its TemplatedParent is the
            // Thumb, and the Thumb's Parent must be the CDtFieldAdorner. Any break in this chain
            // returns null.
            if (i_fe == null)
            {
                return null;
            }

            // AdornerのThumb
            FrameworkElement thumbFe = i_fe.TemplatedParent as FrameworkElement;
            if (thumbFe == null)
            {
                return null;
            }

            // AdornerのThumb監視のアドーナー
            CDtFieldAdorner fieldAdorner = thumbFe.Parent as CDtFieldAdorner;
            if (fieldAdorner == null)
            {
                return null;
            }

            // The field is looked up starting from the element the adorner decorates.
            return CDtCommonUIControlsUtility.FindDependencyObjectFromParent(fieldAdorner.AdornedElement, typeof(CDtUIField)) as CDtUIField;
        }

        /// <summary>
        /// 数値表示用に値を切り下げて返却
        /// </summary>
        /// <param name="dValue">丸める値</param>
        /// <param name="decimalPlace">少数点以下の桁数</param>
        /// <returns>System.Double</returns>
        public static double ToRoundDown(double dValue, int decimalPlace)
        {
            // Truncates toward zero at decimalPlace digits: 12.345 with 1 becomes Floor(123.45)/10
            // = 12.3, and -12.345 becomes Ceiling(-123.45)/10 = -12.3. Zero takes the Ceiling
            // branch and stays 0.
            double d = Math.Pow(10, decimalPlace);

            if (dValue > 0)
            {
                return (Math.Floor(dValue * d) / d);
            }
            else
            {
                return (Math.Ceiling(dValue * d) / d);
            }
        }

        /// <summary>
        /// 文字フィールドのひな形を見つけます。
        /// </summary>
        /// <returns></returns>
        public static RichTextBox GetRichTextBoxTemplate()
        {
            // Each call builds a new text field and returns its ContentUI, so callers get a fresh
            // RichTextBox rather than a shared one.
            CDtUITextField textField = new CDtUITextField();
            return textField.ContentUI;
        }

        /// <summary>
        /// GridViewを作成します。
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        public static GridView MakeGridView(DataTable dataTable)
        {
            GridView gridView = new GridView();

            // A null table gives an empty GridView with no columns.
            if (dataTable == null)
            {
                return gridView;
            }

            foreach (DataColumn myDataColumn in dataTable.Columns)
            {
                GridViewColumn gridViewColumn = new GridViewColumn();

                // Underscores are doubled because WPF reads a single underscore in header text as
                // an access-key marker; without this, 'A_B' would lose its underscore.
                string header = myDataColumn.ColumnName.Replace("_", "__");
                gridViewColumn.Header = header;

                // Each column binds through an indexer path on the row, for example 'Unit Price'
                // becomes [Unit^ Price], and values are formatted with the current culture.
                Binding myBinding = new Binding(EscapeForBinding(myDataColumn.ColumnName));
                myBinding.ConverterCulture = CultureInfo.CurrentCulture;
                gridViewColumn.DisplayMemberBinding = myBinding;

                gridView.Columns.Add(gridViewColumn);
            }

            return gridView;
        }

        /// <summary>
        /// Wraps a column name as an indexer path and marks each character the binding path parser
        /// treats specially with a caret.
        /// </summary>
        private static string EscapeForBinding(string data)
        {
            string escapedData = data;

            // この置換順序は影響するため、変更する場合は動作検証を必ず行う
            escapedData = escapedData.Replace("^", "^^");
            // The caret replacement above must stay first, so that carets added by the following
            // replacements are not doubled again: 'a.b' becomes 'a^.b', while doing the caret last
            // would give 'a^^.b'.
            escapedData = escapedData.Replace(",", "^,");
            escapedData = escapedData.Replace(".", "^.");
            escapedData = escapedData.Replace("(", "^(");
            escapedData = escapedData.Replace(")", "^)");
            escapedData = escapedData.Replace(" ", "^ ");
            // Both the ASCII space and the full-width ideographic space are escaped.
            escapedData = escapedData.Replace("　", "^　");

            // The brackets make the path an indexer, for example 'Price (Yen)' becomes [Price^
            // ^(Yen^)].
            escapedData = "[" + escapedData + "]";

            return escapedData;
        }

    }
}
