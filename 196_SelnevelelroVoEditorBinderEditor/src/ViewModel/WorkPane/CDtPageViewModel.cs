/*
 * Holds the size, position, layout and selection state of one page side for binding, and converts
 * between screen directions and the before/after order of pages. Every setter notifies only on a
 * real change. IsBeforeDirection turns Left/Right or Top/Bottom into before (true) or after
 * (false) from Layout, LayoutOrder and, for divided pages, the print style and binding side.
 * GetDirection maps a before/after flag back to a direction. GetDireciton chooses a direction for
 * a point by comparing it with half of DivisionArea, so that area must be set before the result
 * means anything.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// 片面情報を保持するViewModel。
    /// </summary>
    public class CDtPageViewModel : CDtViewModelBase
    {
        // ================================================================
        // Const Fields
        // ================================================================

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageViewModel";


        // ================================================================
        // Fields
        // ================================================================

        /// <summary>
        /// 画像番号
        /// </summary>
        private int _imageNo;

        /// <summary>
        /// 高さ
        /// </summary>
        private double _height;

        /// <summary>
        /// 幅
        /// </summary>
        private double _width;

        /// <summary>
        /// X方向位置
        /// </summary>
        private double _x;

        /// <summary>
        /// Y方向位置
        /// </summary>
        private double _y;

        /// <summary>
        /// レイアウト
        /// </summary>
        private DtPageLayout _layout;

        /// <summary>
        /// レイアウト方向
        /// </summary>
        private DtPageLayoutOrder _layoutOrder;

        /// <summary>
        /// 目次レイアウトに利用されているか
        /// </summary>
        private bool _isContents;

        /// <summary>
        /// 分割エリア
        /// </summary>
        private Rect _divisionArea;

        /// <summary>
        /// 画像が描画される分割エリア
        /// </summary>
        private Rect _imageDivisionArea;

        /// <summary>
        /// 選択されているか
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// ページ番号
        /// </summary>
        private int _pageIndex;


        /// <summary>
        /// 画像番号の取得・設定を行います。
        /// </summary>
        public int ImageNo
        {
            get { return this._imageNo; }

            set
            {
                // object.Equals boxes both ints and compares them by value, so assigning the
                // stored number again raises no notification.
                if (!object.Equals(this._imageNo, value))
                {
                    this._imageNo = value;
                    this.NotifyPropertyChanged("ImageNo");
                }
            }
        }

        /// <summary>
        /// 高さの取得・設定を行います。
        /// </summary>
        public double Height
        {
            get { return this._height; }

            set
            {
                // For doubles, object.Equals treats NaN as equal to NaN, so assigning NaN twice in
                // a row notifies only the first time.
                if (!object.Equals(this._height, value))
                {
                    this._height = value;
                    this.NotifyPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// 幅の取得・設定を行います。
        /// </summary>
        public double Width
        {
            get { return this._width; }

            set
            {
                if (!object.Equals(this._width, value))
                {
                    this._width = value;
                    this.NotifyPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// X方向位置の取得・設定を行います。
        /// </summary>
        public double X
        {
            get { return this._x; }

            set
            {
                if (!object.Equals(this._x, value))
                {
                    this._x = value;
                    this.NotifyPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Y方向位置の取得・設定を行います。
        /// </summary>
        public double Y
        {
            get { return this._y; }

            set
            {
                if (!object.Equals(this._y, value))
                {
                    this._y = value;
                    this.NotifyPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// レイアウトの取得・設定を行います。
        /// </summary>
        public DtPageLayout Layout
        {
            get { return this._layout; }

            set
            {
                // Enum values compare by their underlying value, so reassigning the current Layout
                // raises nothing.
                if (this._layout != value)
                {
                    this._layout = value;
                    this.NotifyPropertyChanged("Layout");
                }
            }
        }

        /// <summary>
        /// レイアウト方向の取得・設定を行います。
        /// </summary>
        public DtPageLayoutOrder LayoutOrder
        {
            get { return this._layoutOrder; }

            set
            {
                // LayoutOrder decides which axis, and which end of it, the direction methods treat
                // as "before".
                if (this._layoutOrder != value)
                {
                    this._layoutOrder = value;
                    this.NotifyPropertyChanged("LayoutOrder");
                }
            }
        }

        /// <summary>
        /// 目次レイアウトに利用されているか否かを取得・設定します。
        /// </summary>
        public bool IsContents
        {
            get { return this._isContents; }

            // The setter is internal, so only code in this assembly can change the flag; bindings
            // can still read it.
            internal set
            {
                if (this._isContents != value)
                {
                    this._isContents = value;
                    this.NotifyPropertyChanged("IsContents");
                }
            }
        }

        /// <summary>
        /// 分割エリアを取得・設定します。
        /// </summary>
        public Rect DivisionArea
        {
            // The Width and Height of this rectangle are halved by GetDireciton to split the area
            // into left/right or top/bottom. Its X and Y do not enter that split.
            get { return this._divisionArea; }

            internal set
            {
                // Rect.Equals compares X, Y, Width and Height together, so moving a rectangle of
                // the same size still notifies.
                if (!this._divisionArea.Equals(value))
                {
                    this._divisionArea = value;
                    this.NotifyPropertyChanged("DivisionArea");
                }
            }
        }

        /// <summary>
        /// 画像が描画される分割エリアを取得・設定します。
        /// </summary>
        public Rect ImageDivisionArea
        {
            get { return this._imageDivisionArea; }

            internal set
            {
                // This uses the same four-value comparison as DivisionArea. The two areas are
                // stored and notified independently of each other.
                if (!this._imageDivisionArea.Equals(value))
                {
                    this._imageDivisionArea = value;
                    this.NotifyPropertyChanged("ImageDivisionArea");
                }
            }
        }

        /// <summary>
        /// 選択されているか否かを取得・設定します。
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }

            // This setter is also internal, so selection is changed from inside the assembly
            // rather than through a two-way binding.
            internal set
            {
                if (this._isSelected != value)
                {
                    this._isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// ページ番号の取得・設定を行います。
        /// </summary>
        internal int PageIndex
        {
            // The whole property is internal, yet it still raises PropertyChanged like the public
            // ones.
            get { return this._pageIndex; }

            set
            {
                if (this._pageIndex != value)
                {
                    this._pageIndex = value;
                    this.NotifyPropertyChanged("PageIndex");
                }
            }
        }


        // ================================================================
        // Constructors
        // ================================================================

        /// <summary>
        /// <c>CDtPageViewModel</c>クラスのデフォルトのインスタンスを生成します。
        /// </summary>
        public CDtPageViewModel()
        {
        }


        // ================================================================
        // Methods (public)
        // ================================================================

        /// <summary>
        /// 値を取得します。
        /// </summary>
        /// <returns>値</returns>
        public override string ToString()
        {
            // Enums print by name and Rect values in their own text form. The result is the one
            // used in log messages that format this object.
            StringBuilder builder = new StringBuilder();

            builder.Append("Base: ").Append(base.ToString());
            builder.Append(" ImageNo: ").Append(this.ImageNo);
            builder.Append(" Height: ").Append(this.Height);
            builder.Append(" Width: ").Append(this.Width);
            builder.Append(" X: ").Append(this.X);
            builder.Append(" Y: ").Append(this.Y);
            builder.Append(" Layout: ").Append(this.Layout);
            builder.Append(" LayoutOrder: ").Append(this.LayoutOrder);
            builder.Append(" IsContents: ").Append(this.IsContents);
            builder.Append(" DivisionArea: ").Append(this.DivisionArea);
            builder.Append(" ImageDivisionArea: ").Append(this.ImageDivisionArea);
            builder.Append(" IsSelected: ").Append(this.IsSelected);
            builder.Append(" PageIndex: ").Append(this.PageIndex);

            return builder.ToString();
        }


        // ================================================================
        // Methods (internal)
        // ================================================================

        /// <summary>
        /// 指定方向が前方向かそうでないかを判定します。
        /// </summary>
        /// <param name="i_direction">判定したい方向</param>
        /// <param name="i_printStyle">印刷・製本形態</param>
        /// <param name="i_bookOpening">綴じ方向（製本形態が片袋の場合のみ有効です）</param>
        /// <returns>判定結果</returns>
        /// <exception cref="InvalidOperationException">
        /// DtDirection列挙体の値であるはずの引数に期待されない値が指定されている場合。
        /// </exception>
        internal bool IsBeforeDirection(DtDirection i_direction, DtPrintStyle i_printStyle, DtBookOpening? i_bookOpening)
        {
            // The result stays false if an exception is thrown, so in that case the
            // end-of-function log records false.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageViewModel.IsBeforeDirection",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_direction, i_printStyle, i_bookOpening);

                // Null means no mapping has been found. It stays null when the direction lies on
                // the wrong axis for the layout, for example Top on a divided page.
                bool? param = null;

                // Divided pages use only the horizontal axis: Left is before and Right is after,
                // before any flip below.
                if (this.Layout == DtPageLayout.Divided)
                {
                    if (i_direction == DtDirection.Left)
                    {
                        param = true;
                    }
                    else if (i_direction == DtDirection.Right)
                    {
                        param = false;
                    }

                    if (param != null)
                    {
                        // A booklet with right opening reverses the horizontal order, so Left
                        // becomes after and Right becomes before. Any other print style keeps the
                        // order, and so does a null binding side, because
                        // OPENING_RIGHT.Equals(null) is false.
                        if (DtPrintStyle.Booklet.Equals(i_printStyle)
                            && DtBookOpening.OPENING_RIGHT.Equals(i_bookOpening))
                        {
                            if ((bool)param)
                            {
                                param = false;
                            }
                            else
                            {
                                param = true;
                            }
                        }
                    }
                }
                else
                {
                    // Pages that are not divided follow the reading order of LayoutOrder. A
                    // LayoutOrder value that is not listed leaves param null and leads to the
                    // exception below.
                    switch (this.LayoutOrder)
                    {
                        // These two left-first orders count Left as before and Right as after.
                        case DtPageLayoutOrder.LeftToRight:
                        case DtPageLayoutOrder.AcrossFromUpperLeft:
                            if (i_direction == DtDirection.Left)
                            {
                                param = true;
                            }
                            else if (i_direction == DtDirection.Right)
                            {
                                param = false;
                            }
                            break;

                        // These right-first orders reverse that: Right is before and Left is
                        // after.
                        case DtPageLayoutOrder.RightToLeft:
                        case DtPageLayoutOrder.AcrossFromUpperRight:
                            if (i_direction == DtDirection.Left)
                            {
                                param = false;
                            }
                            else if (i_direction == DtDirection.Right)
                            {
                                param = true;
                            }
                            break;

                        // These top-first orders count Top as before and Bottom as after.
                        case DtPageLayoutOrder.TopToBottom:
                        case DtPageLayoutOrder.TopToBottomRight:
                            if (i_direction == DtDirection.Top)
                            {
                                param = true;
                            }
                            else if (i_direction == DtDirection.Bottom)
                            {
                                param = false;
                            }
                            break;

                        // These two orders count Bottom as before and Top as after. GetDirection
                        // uses the same inverted mapping for them.
                        case DtPageLayoutOrder.DownFromUpperLeft:
                        case DtPageLayoutOrder.UpperFromLowerLeft:
                            if (i_direction == DtDirection.Top)
                            {
                                param = false;
                            }
                            else if (i_direction == DtDirection.Bottom)
                            {
                                param = true;
                            }
                            break;
                    }
                }

                // Any combination without a mapping ends here and throws. Examples are Left with
                // LayoutOrder TopToBottom, Top on a divided page, or DtDirection.None with any
                // layout.
                if (param != null && param.HasValue)
                {
                    result = (bool)param;
                }
                else
                {
                    throw new InvalidOperationException("不正な方向です");
                }
            }
            finally
            {
                // The finally block logs the end of the function even when the exception above is
                // thrown.
                CDtDefines.Logger.LogFunctionEnd("CDtPageViewModel.IsBeforeDirection", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定位置に対する方向を取得します。
        /// </summary>
        /// <param name="i_position">方向を取得したい座標</param>
        /// <returns>結果として取得できた方向</returns>
        /// <exception cref="InvalidOperationException">
        /// 不正なデータが内部に保持されていた場合。
        /// </exception>
        internal DtDirection GetDireciton(Point i_position)
        {
            // None remains the logged value if the layout is rejected and the method throws.
            DtDirection direciton = DtDirection.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageViewModel.GetDireciton",
                    "Argument1 = {0}", i_position);

                // Divided pages and all horizontal orders test the X coordinate. The four vertical
                // orders test Y, and any other LayoutOrder throws.
                if (this.Layout == DtPageLayout.Divided
                    || this.LayoutOrder == DtPageLayoutOrder.AcrossFromUpperRight
                    || this.LayoutOrder == DtPageLayoutOrder.RightToLeft
                    || this.LayoutOrder == DtPageLayoutOrder.AcrossFromUpperLeft
                    || this.LayoutOrder == DtPageLayoutOrder.LeftToRight)
                {
                    // For example, with a DivisionArea 200 wide, X = 99 gives Left and X = 100
                    // gives Right, because the test is strictly less than 100.
                    direciton = this.isPositionLeftWithinDivisionArea(i_position) ? DtDirection.Left : DtDirection.Right;
                }
                else if (this.LayoutOrder == DtPageLayoutOrder.DownFromUpperLeft
                    || this.LayoutOrder == DtPageLayoutOrder.UpperFromLowerLeft
                    || this.LayoutOrder == DtPageLayoutOrder.TopToBottomRight
                    || this.LayoutOrder == DtPageLayoutOrder.TopToBottom)
                {
                    // For example, with a DivisionArea 300 high, Y = 149.9 gives Top and Y = 150
                    // gives Bottom.
                    direciton = this.isPositionTopWithinDivisionArea(i_position) ? DtDirection.Top : DtDirection.Bottom;
                }
                else
                {
                    throw new InvalidOperationException("不正なレイアウト情報です");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageViewModel.GetDireciton", "Return = {0}", direciton);
            }

            return direciton;
        }

        /// <summary>
        /// 指定判定のブーリアンを方向に変換する。
        /// </summary>
        /// <param name="i_isBefore">
        /// 変換するブーリアン
        /// BEFOREなら<c>true</c>。AFTERなら<c>false</c>。
        /// </param>
        /// <param name="i_printStyle">印刷形態</param>
        /// <param name="i_bookOpening">綴じ方向</param>
        /// <returns>変換後の値。</returns>
        internal DtDirection GetDirection(bool i_isBefore, DtPrintStyle i_printStyle, DtBookOpening? i_bookOpening)
        {
            // This reverses IsBeforeDirection for the same layout, print style and binding side:
            // for every case it handles, IsBeforeDirection(GetDirection(b, s, o), s, o) returns b.
            // Unlike that method, a LayoutOrder without a case here returns None instead of
            // throwing.
            DtDirection direction = DtDirection.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageViewModel.GetDirection",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_isBefore, i_printStyle, i_bookOpening);

                if (this.Layout == DtPageLayout.Divided)
                {
                    // On a divided page of a right-opening booklet, before maps to Right and after
                    // to Left. For example, b = true gives Right, which IsBeforeDirection flips
                    // back to true.
                    if (DtPrintStyle.Booklet.Equals(i_printStyle) &&
                        DtBookOpening.OPENING_RIGHT.Equals(i_bookOpening))
                    {
                        if (!i_isBefore)
                        {
                            direction = DtDirection.Left;
                            // Returning from inside try still runs the finally block, so the early
                            // exits are logged with their direction.
                            return direction;
                        }

                        direction = DtDirection.Right;
                        return direction;
                    }

                    // On divided pages of any other style, before is Left and after is Right.
                    if (i_isBefore)
                    {
                        direction = DtDirection.Left;
                        return direction;
                    }

                    direction = DtDirection.Right;
                    return direction;
                }

                // Pages that are not divided use the same LayoutOrder groups as IsBeforeDirection.
                switch (this.LayoutOrder)
                {
                    case DtPageLayoutOrder.LeftToRight:
                    case DtPageLayoutOrder.AcrossFromUpperLeft:
                        if (i_isBefore)
                        {
                            direction = DtDirection.Left;
                        }
                        else
                        {
                            direction = DtDirection.Right;
                        }

                        break;

                    case DtPageLayoutOrder.RightToLeft:
                    case DtPageLayoutOrder.AcrossFromUpperRight:
                        // For right-first orders, after is Left and before is Right.
                        if (!i_isBefore)
                        {
                            direction = DtDirection.Left;
                        }
                        else
                        {
                            direction = DtDirection.Right;
                        }

                        break;

                    case DtPageLayoutOrder.TopToBottom:
                    case DtPageLayoutOrder.TopToBottomRight:
                        if (i_isBefore)
                        {
                            direction = DtDirection.Top;
                        }
                        else
                        {
                            direction = DtDirection.Bottom;
                        }

                        break;

                    case DtPageLayoutOrder.DownFromUpperLeft:
                    case DtPageLayoutOrder.UpperFromLowerLeft:

                        // Here before maps to Bottom and after to Top, matching the mapping in
                        // IsBeforeDirection for these two orders.
                        if (!i_isBefore)
                        {
                            direction = DtDirection.Top;
                        }
                        else
                        {
                            direction = DtDirection.Bottom;
                        }

                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageViewModel.GetDirection", "Return = {0}", direction);
            }

            // A LayoutOrder with no case reaches this line still holding None.
            return direction;
        }


        // ================================================================
        // Methods (private)
        // ================================================================

        /// <summary>
        /// このページの中で指定位置が左寄りにあるか。
        /// </summary>
        /// <param name="i_position">判定したい座標</param>
        /// <returns>左寄りの場合は<c>true</c>。</returns>
        private bool isPositionLeftWithinDivisionArea(Point i_position)
        {
            // The default false means any point at or right of the midpoint counts as not left.
            bool isLeft = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageViewModel.isPositionLeftWithinDivisionArea",
                    "Argument1 = {0}", i_position);

                // The midpoint is taken as Width / 2 measured from zero, and the area's own X
                // offset is not added. The point is therefore read as relative to the area's left
                // edge.
                double halfWidth = this.DivisionArea.Width / 2;

                // The comparison is strict, so a point exactly on the midpoint is not left. While
                // DivisionArea still has its default zero size, the midpoint is 0, so only
                // negative X counts as left.
                if (i_position.X < halfWidth)
                {
                    isLeft = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageViewModel.isPositionLeftWithinDivisionArea", "Return = {0}", isLeft);
            }

            return isLeft;
        }

        /// <summary>
        /// このページの中で指定位置が上寄りにあるか。
        /// </summary>
        /// <param name="i_position">判定したい座標</param>
        /// <returns>上寄りの場合は<c>true</c>。</returns>
        private bool isPositionTopWithinDivisionArea(Point i_position)
        {
            bool isTop = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageViewModel.isPositionTopWithinDivisionArea",
                    "Argument1 = {0}", i_position);

                // As with the width, only Height is halved and the area's Y offset is not added.
                double halfHeight = this.DivisionArea.Height / 2;

                // The comparison is strict, so a point on the midpoint counts as bottom. With a
                // zero-sized area, only negative Y counts as top.
                if (i_position.Y < halfHeight)
                {
                    isTop = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageViewModel.isPositionTopWithinDivisionArea", "Return = {0}", isTop);
            }

            return isTop;
        }
    }
}
