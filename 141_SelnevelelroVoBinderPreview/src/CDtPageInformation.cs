/*
 * Holds the layout of one preview page in two forms: Original* values recorded at the base scale,
 * and current values (Rectangle, Zoom, VisibleArea, DivisionArea) derived from them. ChangeScale
 * multiplies each Original* value by a factor and overwrites the current values, so the Original*
 * properties must be filled in before it is called; it never changes them itself. Clone produces
 * an independent copy. Equals compares every stored property in a fixed order and stops at the
 * first difference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 頁情報クラス
    /// </summary>
    public class CDtPageInformation
    {
        #region - 定数定義 -
        /// <summary>ログクラス名。</summary>
        private const string LOG_CLASS_NAME = "CDtPageInformation";
        #endregion


        #region - プロパティ定義 -
        /// <summary>やってくるページ堆積物Rectを取得／設定します。</summary>
        internal Rect Rectangle { get; private set; }

        /// <summary>やってくるページ頁番号を取得／設定します。</summary>
        public int PageIndex { get; internal set; }

        /// <summary>やってくるページ構造堆積物IDを取得／設定します。</summary>
        internal UInt32 StructurePageID { get; set; }

        /// <summary>寸法が変わなごズーム指数を取得／設定します。</summary>
        internal int Zoom { get; private set; }

        /// <summary>可視範囲を取得／設定します。</summary>
        public Rect VisibleArea { get; private set; }

        /// <summary>元Scaleやってくるページ堆積物Rectを取得／設定します。</summary>
        internal Rect OriginalRectangle { get; set; }

        /// <summary>元Scaleやってくるページズーム指数を取得／設定します。</summary>
        internal double OriginalZoom { get; set; }

        /// <summary>元Scale可視範囲を取得／設定します。</summary>
        internal Rect OriginalVisibleArea { get; set; }

        /// <summary>変数フィールドID郡リストを取得／設定します。</summary>
        public IList<string> VariableFieldIDList { get; private set; }

        /// <summary>元Scale分割数を取得／設定します</summary>
        internal Rect OriginalDivisionArea { get; set; }

        /// <summary>分割数を取得／設定します</summary>
        public Rect DivisionArea { get; internal set; }

        /// <summary>分割した座標を取得／設定します</summary>
        internal System.Drawing.Point DivisionPosition { get; set; }

        /// <summary>分割されたImage矩形を取得／設定します。</summary>
        public Rect ImageDivisionArea { get; internal set; }

        /// <summary>ページ堆積物に対する注釈出力項目を取得／設定します。</summary>
        public bool IsOutputAnnotation { get; set; }

        #endregion


        #region - コンストラクタ -

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        public CDtPageInformation()
        {
            // Starts a page at a zero-size rectangle at the origin, zoom 0 and an empty field
            // list. DivisionArea, OriginalDivisionArea, ImageDivisionArea and DivisionPosition are
            // not assigned here, so they keep their struct defaults. For Rect that default is a
            // zero rectangle at the origin, not Rect.Empty.
            try
            {
                //*********************************************
                // レイアウトに関する頁情報を初期化
                //*********************************************
                this.Rectangle = new Rect(0, 0, 0, 0);
                this.PageIndex = 0;
                this.StructurePageID = 0;
                this.Zoom = 0;
                this.VisibleArea = new Rect(0, 0, 0, 0);
                this.OriginalRectangle = new Rect(0, 0, 0, 0);
                this.OriginalZoom = 0;
                this.OriginalVisibleArea = new Rect(0, 0, 0, 0);
                // A real list, never null, so Equals can call SequenceEqual on it and Clone can
                // copy it without a null check.
                this.VariableFieldIDList = new List<string>();
                // Annotations are output by default; callers must clear this flag explicitly to
                // suppress them.
                this.IsOutputAnnotation = true;
            }
            finally
            {
            }
        }

        #endregion


        #region - publicメソッド -

        /// <summary>
        /// 変数フィールドID郡を更新します
        /// </summary>
        /// <param name="i_variableFieldIDList">変数フィールドID郡</param>
        public void UpdateVariableFieldIDList(IList<string> i_variableFieldIDList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPageInformation.UpdateVariableFieldIDList", "Argument1 = {0}", i_variableFieldIDList);

                // Null is rejected after being logged. An empty list is accepted and simply clears
                // the IDs.
                if (i_variableFieldIDList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_variableFieldIDList");
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw exception;
                }

                // Copies the caller's items into a new list, so later changes to the caller's list
                // do not reach this page. The strings themselves are shared, which is harmless
                // because strings are immutable.
                this.VariableFieldIDList = new List<string>(i_variableFieldIDList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPageInformation.UpdateVariableFieldIDList");
            }
        }
        #endregion


        #region - 内部向け公開メソッド -
        /// <summary>
        /// クローンを作成します。
        /// </summary>
        internal CDtPageInformation Clone()
        {
            // Kept null until construction succeeds, so the finally block can log a null return if
            // the constructor throws.
            CDtPageInformation self = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPageInformation.Clone");

                //******************************
                // クローンの作成
                //******************************
                self = new CDtPageInformation();
                self.PageIndex = this.PageIndex;
                self.StructurePageID = this.StructurePageID;
                self.OriginalRectangle = this.OriginalRectangle;
                self.OriginalVisibleArea = this.OriginalVisibleArea;
                self.OriginalZoom = this.OriginalZoom;
                self.OriginalDivisionArea = this.OriginalDivisionArea;
                // Rectangle, VisibleArea and Zoom have private setters, which only code inside
                // this class can assign. Rect and Point are structs, so each assignment copies the
                // value rather than sharing it.
                self.Rectangle = this.Rectangle;
                self.VisibleArea = this.VisibleArea;
                self.Zoom = this.Zoom;
                // The clone gets its own list. Updating one page's field IDs afterwards does not
                // change the other's.
                self.VariableFieldIDList = new List<string>(this.VariableFieldIDList);
                self.DivisionArea = this.DivisionArea;
                self.DivisionPosition = this.DivisionPosition;
                self.ImageDivisionArea = this.ImageDivisionArea;
                self.IsOutputAnnotation = this.IsOutputAnnotation;
            }
            catch (Exception exception)
            {
                //*********************************
                // 例外生成
                //*********************************
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPageInformation.Clone", "Return = {0}", self);
            }

            return self;
        }

        /// <summary>
        /// スケールを変更します。
        /// </summary>
        /// <param name="i_scale">スケール</param>
        internal void ChangeScale(double i_scale)
        {
            // Scales of zero or below are rejected before any property is touched. Any positive
            // factor, including values above 1, is accepted.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPageInformation.ChangeScale", "Argument1 = {0}", i_scale);

                //*****************************************
                // 入力値チェック
                //*****************************************
                if (i_scale <= 0)
                {
                    //**********************************************
                    // やってくるページ引数によってException(系統:System)をスローする
                    // 上位でトラップすることを運用に含めない
                    //**********************************************
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_scale");

                    //**********************************************
                    // ExceptionをErrorログ出力
                    // 上位で出力してはいけない
                    //**********************************************
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;            // 上位にthrowする
                }

                // Every coordinate and size is scaled from the Original* values, never from the
                // current ones, so repeated calls do not compound. For example, an
                // OriginalRectangle of (10, 20, 100, 200) at scale 0.5 gives (5, 10, 50, 100), and
                // calling again with 2.0 gives (20, 40, 200, 400).
                double x = this.OriginalRectangle.X * i_scale;          // 矩形の左上X座標を計算する
                double y = this.OriginalRectangle.Y * i_scale;          // 矩形の左上Y座標を計算する
                double w = this.OriginalRectangle.Width * i_scale;      // 矩形の幅を計算する
                double h = this.OriginalRectangle.Height * i_scale;     // 矩形の高さを計算する
                Rect rec = new Rect(x, y, w, h);                        // 矩形を生成する

                // The zoom is scaled the same way, then converted through
                // CIwTypeConverter.DoubleToFixed into the int that Zoom holds.
                int zoom = CIwTypeConverter.DoubleToFixed(this.OriginalZoom * i_scale); // ズーム指数を計算する

                x = this.OriginalVisibleArea.X * i_scale;               // 可視範囲の左上X座標を計算する
                y = this.OriginalVisibleArea.Y * i_scale;               // 可視範囲の左上Y座標を計算する
                w = this.OriginalVisibleArea.Width * i_scale;           // 可視範囲の幅を計算する
                h = this.OriginalVisibleArea.Height * i_scale;          // 可視範囲の高さを計算する
                Rect vis = new Rect(x, y, w, h);                        // 可視範囲の矩形を生成する

                // The division area is scaled like the others. ImageDivisionArea and
                // DivisionPosition are left unchanged by a scale change.
                x = this.OriginalDivisionArea.X * i_scale;               // 分割範囲の左上X座標を計算する
                y = this.OriginalDivisionArea.Y * i_scale;               // 分割範囲の左上Y座標を計算する
                w = this.OriginalDivisionArea.Width * i_scale;           // 分割範囲の幅を計算する
                h = this.OriginalDivisionArea.Height * i_scale;          // 分割範囲の高さを計算する
                Rect div = new Rect(x, y, w, h);                        // 分割範囲の矩形を生成する

                // All four results are computed before any is assigned. If building one of the
                // Rects throws, the page keeps its previous values instead of ending up
                // half-scaled. The Rect constructor throws, for example, on a negative width,
                // which a Rect.Empty original would produce.
                this.Rectangle = rec;        // 矩形を更新する
                this.Zoom = zoom;            // ズーム指数を更新する
                this.VisibleArea = vis;      // 可視領域を更新する
                this.DivisionArea = div;     // 分割領域を更新する
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPageInformation.ChangeScale");
            }
        }
        #endregion


        #region - Object オーバーライド -



        /// <summary>
        /// 情報が等しいかどうかを判定します。
        /// </summary>
        /// <param name="i_information">比較対象</param>
        /// <returns>等しい場合、Trueを返却する</returns>
        public bool Equals(CDtPageInformation i_information)
        {
            // Starts as true and is cleared by the first failing check. Each later check runs only
            // while every earlier one has passed, so a null argument or the first mismatch skips
            // all the remaining comparisons.
            Boolean rtnValue = true;

            try
            {
                //********************************
                // 入力値チェック
                //********************************
                if (i_information == null)
                {
                    // A null argument makes the result false without throwing.
                    rtnValue = false;
                }

                //********************************
                // 頁情報の一致比較
                // 1.レイアウトに関する判断
                // 2.表示に関する情報
                //******************
                // レイアウト情報
                //******************

                if (rtnValue)
                {
                    // Rect equality compares the four doubles exactly, so rectangles that differ
                    // only by rounding count as different pages.
                    rtnValue = this.Rectangle.Equals(i_information.Rectangle);
                }
                if (rtnValue)
                {
                    rtnValue = this.PageIndex.Equals(i_information.PageIndex);
                }
                if (rtnValue)
                {
                    rtnValue = this.StructurePageID.Equals(i_information.StructurePageID);
                }
                if (rtnValue)
                {
                    rtnValue = this.Zoom.Equals(i_information.Zoom);
                }
                if (rtnValue)
                {
                    rtnValue = this.VisibleArea.Equals(i_information.VisibleArea);
                }
                if (rtnValue)
                {
                    rtnValue = this.OriginalRectangle.Equals(i_information.OriginalRectangle);
                }
                if (rtnValue)
                {
                    // Double.Equals is exact, and it treats two NaN values as equal, unlike the ==
                    // operator.
                    rtnValue = this.OriginalZoom.Equals(i_information.OriginalZoom);
                }
                if (rtnValue)
                {
                    rtnValue = this.OriginalVisibleArea.Equals(i_information.OriginalVisibleArea);
                }
                if (rtnValue)
                {
                    // SequenceEqual compares the IDs element by element, in order, so ["a","b"]
                    // and ["b","a"] are not equal. Both lists are non-null because the
                    // constructor, Clone and UpdateVariableFieldIDList always assign a list.
                    rtnValue = this.VariableFieldIDList.SequenceEqual(i_information.VariableFieldIDList);
                }
                if (rtnValue)
                {
                    rtnValue = this.OriginalDivisionArea.Equals(i_information.OriginalDivisionArea);
                }
                if (rtnValue)
                {
                    rtnValue = this.DivisionArea.Equals(i_information.DivisionArea);
                }
                if (rtnValue)
                {
                    // DivisionPosition is a System.Drawing.Point with integer coordinates, not a
                    // WPF point.
                    rtnValue = this.DivisionPosition.Equals(i_information.DivisionPosition);
                }

                //******************
                // 表示情報
                //******************
                if (rtnValue)
                {
                    // Display-related properties are compared after the layout ones, under the
                    // same stop-at-first-difference rule.
                    rtnValue = this.ImageDivisionArea.Equals(i_information.ImageDivisionArea);
                }
                if (rtnValue)
                {
                    rtnValue = this.IsOutputAnnotation.Equals(i_information.IsOutputAnnotation);
                }
            }
            catch (Exception exception)
            {
                //*********************************
                // 例外生成
                //*********************************
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
            }

            return rtnValue;
        }

        /// <summary>
        /// 指定されたオブジェクトが現在のインスタンスと等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">現在のオブジェクトと比較するオブジェクト。</param>
        /// <returns>指定されたオブジェクトが、現在のオブジェクトと等しい場合は true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or for objects of another type, and in both cases
            // the result stays false. Any CDtPageInformation, including a derived type, goes to
            // the typed Equals.
            Boolean rtnValue = false;

            try
            {
                CDtPageInformation data = obj as CDtPageInformation;

                if (data != null)
                {
                    rtnValue = this.Equals(data);
                }
            }
            catch (Exception exception)
            {
                //*********************************
                // 例外生成
                //*********************************
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
            }

            return rtnValue;
        }

        /// <summary>
        /// 既定のハッシュ関数として機能します。
        /// </summary>
        /// <returns>
        /// 現在の <see cref="T:System.Object"/> 用のハッシュ コード。
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 文字列に変換します
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;
            try
            {
                System.Text.StringBuilder sb = new StringBuilder();
                // Every entry, including the first, starts with ", ", so the text begins with a
                // separator. Formatting uses the current culture, so decimal separators in the
                // Rect values follow the user's locale.
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VisibleArea: {0}", this.VisibleArea);
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PageIndex: {0}", this.PageIndex);
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", StructurePageID: {0}", this.StructurePageID);
                // List<string> does not override ToString, so this prints the list's type name
                // rather than the field IDs.
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VariableFieldIDList: {0}", this.VariableFieldIDList);
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DivisionArea: {0}", this.DivisionArea);
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ImageDivisionArea: {0}", this.ImageDivisionArea);
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsOutputAnnotation: {0}", this.IsOutputAnnotation);

                ret = sb.ToString();
            }
            catch (Exception)
            {
                // The result is reset and the exception rethrown, so a caller never receives
                // partial text.
                ret = string.Empty;
                //******************************
                // 例外送出
                //******************************
                throw;
            }
            return ret;
        }
        #endregion
    }
}
