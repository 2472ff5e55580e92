#if DEBUG
#define WITH_LOG
#endif // DEBUG
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>選択可能なページ情報</summary>
    public class CDtSelectablePageData : CDtItemControlData
    {
        /// <summary>ページ画像番号</summary>
        private Int32 _imageNo;
        /// <summary>高さ</summary>
        private Double _height;
        /// <summary>幅</summary>
        private Double _width;
        /// <summary>X座標</summary>
        private Double _x;
        /// <summary>Y座標</summary>
        private Double _y;
        /// <summary>分割領域</summary>
        private Rect _divisionArea;
        /// <summary>ページ画像分割領域</summary>
        private Rect _imageDivisionArea;

        #region Public Method

        /// <summary>Constructor.</summary>
        public CDtSelectablePageData()
        {
        }

        /// <summary>文字出力</summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "ImageNo: {0} Height: {1} Width: {2} X: {3} Y: {4} DivisionArea: {5} ImageDivisionArea: {6} ", this._imageNo, this._height, this._width, this._x, this._y, this._divisionArea, this._imageDivisionArea);
        }

        /// <summary>ハッシュ値</summary>
        /// <returns>ハッシュ値情報</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>等価性</summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>比較結果データ</returns>
        public override bool Equals(object obj)
        {
            Boolean ret = false;
            CDtSelectablePageData param = obj as CDtSelectablePageData;
            if (param != null)
            {
                ret = param._imageNo.Equals(this._imageNo);
            }
            if (ret)
            {
                ret = param._height.Equals(this._height);
            }
            if (ret)
            {
                ret = param._width.Equals(this._width);
            }
            if (ret)
            {
                ret = param._x.Equals(this._x);
            }
            if (ret)
            {
                ret = param._y.Equals(this._y);
            }
            if (ret)
            {
                ret = param.ID.Equals(this.ID);
            }
            if (ret)
            {
                ret = param._divisionArea.Equals(this._divisionArea);
            }
            if (ret)
            {
                ret = param._imageDivisionArea.Equals(this._imageDivisionArea);
            }
            return ret;
        }
        #endregion // Public Method

        #region Public Properties

        /// <summary>ページ画像番号</summary>
        /// <value>Page image number.</value>
        public Int32 ImageNo
        {
            get
            {
                return this._imageNo;
            }
            set
            {
                if (!object.Equals(this._imageNo, value))
                {
                    this._imageNo = value;
                    this.OnPropertyChanged("ImageNo");
                }
            }
        }

        /// <summary>高さ</summary>
        /// <value>Height.</value>
        public Double Height
        {
            get
            {
                return this._height;
            }
            set
            {
                if (!object.Equals(this._height, value))
                {
                    this._height = value;
                    this.OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>幅</summary>
        /// <value>Width.</value>
        public Double Width
        {
            get
            {
                return this._width;
            }
            set
            {
                if (!object.Equals(this._width, value))
                {
                    this._width = value;
                    this.OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>X座標</summary>
        /// <value>Axis X.</value>
        public Double X
        {
            get
            {
                return this._x;
            }
            set
            {
                if (!object.Equals(this._x, value))
                {
                    this._x = value;
                    this.OnPropertyChanged("X");
                }
            }
        }

        /// <summary>Y座標</summary>
        /// <value>Axis Y.</value>
        public Double Y
        {
            get
            {
                return this._y;
            }
            set
            {
                if (!object.Equals(this._y, value))
                {
                    this._y = value;
                    this.OnPropertyChanged("Y");
                }
            }
        }

        /// <summary>分割領域</summary>
        /// <value>Divition area.</value>
        public Rect DivisionArea
        {
            get
            {
                return this._divisionArea;
            }

            internal set
            {
                if (!this._divisionArea.Equals(value))
                {
                    this._divisionArea = value;
                    this.OnPropertyChanged("DivisionArea");
                }
            }
        }

        /// <summary>ページ画像分割領域</summary>
        /// <value>Page image divition area.</value>
        public Rect ImageDivisionArea
        {
            get
            {
                return this._imageDivisionArea;
            }

            internal set
            {
                if (!this._imageDivisionArea.Equals(value))
                {
                    this._imageDivisionArea = value;
                    this.OnPropertyChanged("ImageDivisionArea");
                }
            }
        }
        #endregion Public Properties
    }
}
