/*
 * Adorner that positions the inherited InsertLine as a horizontal insertion mark. SetInsertMark
 * converts the top-left corners of two elements into the adorned control's coordinates. It then
 * draws the line from the insert element's left edge to the adorned control's full width, at the
 * top or the bottom of the element passed as i_adornedElement. The constructor only logs around
 * the base constructor.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 挿入時の線を装飾するクラス
    /// </summary>
    public class CDtInsertLineAdorner : CDtAbstractInsertLineAdorner
    {
        /// <summary>
        /// ロガー用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtInsertLineAdorner";

        /// <summary>
        /// 初期化を行なう。
        /// </summary>
        /// <param name="i_adornedElement">装飾される要素。</param>
        public CDtInsertLineAdorner(UIElement i_adornedElement)
            : base(i_adornedElement)
        { 
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtInsertLineAdorner.CDtInsertLineAdorner", "Argument1 = {0}", i_adornedElement);

            }finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtInsertLineAdorner.CDtInsertLineAdorner");
            }
        }

        /// <summary>
        /// 移動先を知らせるライン位置を設定する。
        /// </summary>
        /// <param name="i_adornedElement">投影先コントロール。</param>
        /// <param name="i_insertElement">挿入先コントロール。</param>
        /// <param name="i_insertMarkAfterObject">移動先オブジェクトの後に挿入するかどうか</param>
        public void SetInsertMark(
            UIElement i_adornedElement,
            UIElement i_insertElement,
            bool i_insertMarkAfterObject)
        {
            try
            {
                // Both elements must be non-null. Either null throws ArgumentNullException before
                // InsertLine is touched, so the line keeps its previous position.
                CDtDefines.Logger.LogFunctionStart("CDtInsertLineAdorner.SetInsertMark"
                                                , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                , i_adornedElement, i_insertElement,i_insertMarkAfterObject);
                //引数のチェック
                if (i_adornedElement == null) { throw new ArgumentNullException("i_adornedElement"); }
                if (i_insertElement == null) { throw new ArgumentNullException("i_insertElement"); }

                //挿入先コントロールと投影先コントロールの位置を取得
                Point pointAdornedElement = i_adornedElement.TranslatePoint(
                    new Point(0, 0), this.AdornedElement);
                // Both points are relative to this.AdornedElement, the control being decorated,
                // which is not the same object as the i_adornedElement parameter. TranslatePoint
                // throws if an element shares no visual ancestor with it.
                Point pointInsertElement = i_insertElement.TranslatePoint(
                    new Point(0, 0), this.AdornedElement);

                //このオブジェクトの大きさを取得
                Size adornerSize = new Size(0, 0);
                // Only the width is used, as the right end of the line. A decorated control that
                // is not a FrameworkElement throws InvalidOperationException.
                FrameworkElement frameworkElement = this.AdornedElement as FrameworkElement;
                if (frameworkElement != null)
                {
                    adornerSize = new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);
                }
                else
                {
                    throw new InvalidOperationException("修飾先コントロールが取得できません");
                }

                // When marking after, the line sits at the top of i_adornedElement plus its
                // DesiredSize.Height: a top of 40 and a desired height of 20 put it at y 60. When
                // marking before, it sits at y 40. In both cases it runs from the insert element's
                // left X to the full width.
                if (i_insertMarkAfterObject)
                {
                    //insertElementの下に線をひく
                    InsertLine.StartPoint = new Point(pointInsertElement.X,
                                                      pointAdornedElement.Y + i_adornedElement.DesiredSize.Height);
                    InsertLine.EndPoint = new Point(adornerSize.Width,
                                                    pointAdornedElement.Y + i_adornedElement.DesiredSize.Height);
                }
                else
                {
                    //insertElementの上に線をひく
                    InsertLine.StartPoint = new Point(pointInsertElement.X,
                                                      pointAdornedElement.Y);
                    InsertLine.EndPoint = new Point(adornerSize.Width,
                                                    pointAdornedElement.Y);
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtInsertLineAdorner.SetInsertMark");
            }
        }

        /// <summary>
        /// このオブジェクトのパブリック プロパティの値を表現する文字列を返します。
        /// </summary>
        /// <returns>
        /// このインスタンスを表す文字列を返します。
        /// </returns>
        public override String ToString()
        {
            //基底クラスのToString()を呼び出す
            return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "Base : {0} ",
                    base.ToString());
        }



    }
}
