/*
 * A marker control that draws one horizontal center line using two elements from its markup: a
 * line geometry whose start and end points set length and vertical position, and a path that sets
 * stroke thickness and color. LineWidth and VerticalOffset work by moving those points, and
 * LineWidth also sets the control's Width. The target item size and Index properties are plain
 * stored values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// マーカー位置を示すマークです。
    /// </summary>
    public partial class CDtMarker : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMarker()
        {
            // The markup must be loaded first, because every line property reads or writes the
            // named elements it creates.
            this.InitializeComponent();

            //初期化
            // (仕様2-3-1）③
            Index = 0;
        }

        //プロパティ
        /// <summary>
        /// 中央線の幅
        /// </summary>
        public double LineWidth
        {
            // The width is read back as end X minus start X, so it stays correct when the start
            // point is not at 0.
            get
            {
                //始点と終点のX座標差を取得
                return m_markerCenterLine.EndPoint.X - m_markerCenterLine.StartPoint.X;
            }
            set
            {
                //始点（原点）と終点（指定値+原点）から、中央線を描画
                double endPointX = value + m_markerCenterLine.StartPoint.X;
                // The end point is placed relative to the start. Example: start X 5 with value 100
                // gives end X 105, while Width becomes 100.
                m_markerCenterLine.EndPoint = new Point(endPointX, m_markerCenterLine.EndPoint.Y);

                this.Width = value;
            }
        }
        /// <summary>
        /// 中央線の太さ
        /// </summary>
        public double LineThickness
        {
            get
            {
                return m_markerCenterLinePath.StrokeThickness;
            }
            set
            {
                m_markerCenterLinePath.StrokeThickness = value;
            }
        }
        /// <summary>
        /// 垂直方向のオフセット
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                //始点のY座標を取得
                return m_markerCenterLine.StartPoint.Y;
            }
            set
            {
                double YOffset = value;
                // Both points get the same Y so the line stays horizontal. Example: value 4 moves
                // the start to (startX, 4) and the end to (endX, 4).
                if (YOffset != m_markerCenterLine.StartPoint.Y)
                {
                    // 始点と終点のY座標を等しくすることで、オフセット分だけ中央線を移動
                    m_markerCenterLine.StartPoint = new Point(m_markerCenterLine.StartPoint.X, YOffset);
                    m_markerCenterLine.EndPoint = new Point(m_markerCenterLine.EndPoint.X, YOffset);
                }
            }
        }
        /// <summary>
        /// 中央線の色
        /// </summary>
        public Brush LineStroke
        {
            get
            {
                return m_markerCenterLinePath.Stroke;
            }
            set
            {
                //引数がnullの場合は、値を代入しない
                if (value == null)
                {
                    // A null brush is ignored, so the line keeps its current color.
                    return;
                }

                //中央線の色を、指定値に更新する
                m_markerCenterLinePath.Stroke = (Brush)value;
            }
        }
        /// <summary>
        /// 設定対象とするアイテム幅
        /// </summary>
        public double TargetItemWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 設定対象とするアイテム高さ
        /// </summary>
        public double TargetItemHeight
        {
            get;
            set;
        }
        /// <summary>
        /// このマーカーを設定するアイテムのインデックス
        /// </summary>
        public int Index
        {
            // The constructor initializes Index to 0.
            get;
            set;
        }
    }
}
