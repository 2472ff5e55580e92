/*
 * Holds the four corner points of a quadrilateral, such as the area of a character, as WPF Point
 * values. Corners can be set whole through the properties or the constructor, or all eight
 * coordinates at once through SetQuad. Equality and the hash code are built from all four corners,
 * so two quads with the same corners act the same as keys.
 */
using System;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtQuad : ICloneable
    {
        /// <summary>
        /// Point is a value type, so these fields hold the coordinates directly and the property
        /// getters return copies.
        /// </summary>
        private Point _leftTop;
        private Point _rightTop;
        private Point _leftBootom;
        private Point _rightBootom;

        public Point LeftTop
        {
            get
            {
                return _leftTop;
            }
            set
            {
                _leftTop = value;
            }
        }

        public Point RightTop
        {
            get
            {
                return _rightTop;
            }
            set
            {
                _rightTop = value;
            }
        }


        public Point LeftBottom
        {
            get
            {
                return _leftBootom;
            }
            set
            {
                _leftBootom = value;
            }
        }

        public Point RightBottom
        {
            get
            {
                return _rightBootom;
            }
            set
            {
                _rightBootom = value;
            }
        }

        /// <summary>
        /// 文字入力領域を初期化します。
        /// </summary>
        public CDtQuad()
            : this(new Point(0.0d, 0.0d), new Point(0.0d, 0.0d), new Point(0.0d, 0.0d), new Point(0.0d, 0.0d))
        {
        }

        /// <summary>
        /// 文字入力領域を初期化します。
        /// </summary>
        public CDtQuad(Point i_leftTop, Point i_rightTop, Point i_leftBottom, Point i_rightBottom)
        {
            this.LeftTop = i_leftTop;
            this.RightTop = i_rightTop;
            this.LeftBottom = i_leftBottom;
            this.RightBottom = i_rightBottom;
        }

        /// <summary>
        /// Takes the corners in the order left top, right top, right bottom, left bottom. The
        /// constructor's order is left top, right top, left bottom, right bottom, so mixing the two
        /// up puts the bottom corners in the wrong places.
        /// </summary>
        public void SetQuad(double i_leftTopX, double i_leftTopY, double i_rightTopX, double i_rightTopY,
                                        double i_rightBottomX, double i_rightBottomY, double i_leftBottomX, double i_leftBottomY)
        {
            // Writes to the backing fields because setting X or Y through a property would only
            // change a returned copy of the Point, which C# rejects.
            _leftTop.X = i_leftTopX;
            _leftTop.Y = i_leftTopY;
            _rightTop.X = i_rightTopX;
            _rightTop.Y = i_rightTopY;
            _rightBootom.X = i_rightBottomX;
            _rightBootom.Y = i_rightBottomY;
            _leftBootom.X = i_leftBottomX;
            _leftBootom.Y = i_leftBottomY;
        }

        /// <summary>
        /// フォーマットした文字列を返します。
        /// 
        /// 引数：なし
        /// 戻り値：フォーマットした文字列
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "LeftTop: {0} RightTop: {1} LeftBottom: {2} RightBottom: {3}",
                    this.LeftTop,
                    this.RightTop,
                    this.LeftBottom,
                    this.RightBottom
                );
        }

        /// <summary>
        /// オブジェクトのシャローコピーを作成します。
        /// </summary>
        /// <returns>オブジェクトのシャローコピー</returns>
        public object Clone()
        {
            // The corners are value types, so the shallow copy shares no coordinates with the
            // original; changing one quad leaves the other as it was.
            return this.MemberwiseClone() as CDtQuad;
        }

        /// <summary>
        /// 指定したオブジェクトと現在のオブジェクトが等価であるか判定します。
        /// </summary>
        /// <param name="obj">このオブジェクトが現在のインスタンスと等しいかどうか調べるオブジェクト</param>
        /// <returns>指定されたオブジェクトが、現在のオブジェクトと等しい場合は true。それ以外の場合は false。</returns>
        public override bool Equals(object obj)
        {
            bool isEquals = false;
            CDtQuad quad = obj as CDtQuad;

            if (quad != null)
            {
                // Every corner must match exactly in both X and Y, with no tolerance; a null or
                // non-CDtQuad argument gives false.
                if (quad.LeftTop.Equals(this.LeftTop))
                {
                    if (quad.LeftBottom.Equals(this.LeftBottom))
                    {
                        if (quad.RightTop.Equals(this.RightTop))
                        {
                            if (quad.RightBottom.Equals(this.RightBottom))
                            {
                                isEquals = true;
                            }
                        }
                    }
                }
            }

            return isEquals;
        }

        /// <summary>
        /// 現在のオブジェクトのハッシュコードを返します。
        /// </summary>
        /// <returns>現在のオブジェクトのハッシュコード。</returns>
        public override int GetHashCode()
        {
            // XORs the four corner hashes. Equal quads always give equal hashes, and quads holding
            // the same corners in other positions can collide.
            return this.LeftTop.GetHashCode() ^ this.RightTop.GetHashCode() ^ this.LeftBottom.GetHashCode() ^ this.RightBottom.GetHashCode();
        }
    }
}
