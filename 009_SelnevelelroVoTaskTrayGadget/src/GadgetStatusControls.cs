using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの使い方を表示するポップアップ
    /// </summary>
    /// <remarks>
    /// Opened from the gadget's menu or its first-run notice; a click or leaving the gadget window closes it.
    /// </remarks>
    public class GuidePopup : Popup
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GuidePopup()
        {
            TextBlock text = new TextBlock();
            text.TextWrapping = TextWrapping.Wrap;
            text.MaxWidth = 300;
            text.Margin = new Thickness(8);
            text.SetResourceReference(TextBlock.TextProperty, "GL_GDT_0016_0002");

            Border border = new Border();
            border.Background = SystemColors.InfoBrush;
            border.BorderBrush = Brushes.Gray;
            border.BorderThickness = new Thickness(1);
            border.Child = text;
            border.MouseLeftButtonDown += (sender, e) => IsOpen = false;

            Child = border;
            StaysOpen = false;
            Placement = PlacementMode.Center;
            AllowsTransparency = true;
        }
    }

    /// <summary>
    /// ガジェットに重ねて表示するデバイス状態のマーク
    /// </summary>
    public class CDtGridDeviceStatusIcon : Grid
    {
        private readonly Ellipse m_mark;
        private DtDeviceStatus m_status;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGridDeviceStatusIcon()
        {
            m_mark = new Ellipse { Width = 12, Height = 12, Stroke = Brushes.White, StrokeThickness = 1 };
            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = VerticalAlignment.Top;
            Children.Add(m_mark);
            Status = DtDeviceStatus.None;
        }

        /// <summary>
        /// 表示するデバイス状態（監視していない状態では表示しない）
        /// </summary>
        public DtDeviceStatus Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                Brush brush = getBrush(value);
                m_mark.Fill = brush;
                Visibility = (brush == null) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// 状態ごとの色（表示しない状態は null）
        /// </summary>
        private static Brush getBrush(DtDeviceStatus i_status)
        {
            switch (i_status)
            {
                case DtDeviceStatus.Printable:
                    return Brushes.LimeGreen;
                case DtDeviceStatus.Warning:
                    return Brushes.Orange;
                case DtDeviceStatus.Error:
                    return Brushes.Red;
                case DtDeviceStatus.Offline:
                case DtDeviceStatus.Impossible:
                    return Brushes.Gray;
                case DtDeviceStatus.GettingStatus:
                    return Brushes.LightGray;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// ガジェットに重ねて表示するジョブ状態のマーク
    /// </summary>
    public class CDtGridJobStatusIcon : Grid
    {
        private readonly Rectangle m_mark;
        private JobStatusType m_status;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGridJobStatusIcon()
        {
            m_mark = new Rectangle { Width = 12, Height = 12, RadiusX = 2, RadiusY = 2, Stroke = Brushes.White, StrokeThickness = 1 };
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Bottom;
            Children.Add(m_mark);
            Status = JobStatusType.Empty;
        }

        /// <summary>
        /// 表示するジョブ状態（ジョブがなければ表示しない）
        /// </summary>
        public JobStatusType Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                switch (value)
                {
                    case JobStatusType.Transferring:
                        m_mark.Fill = Brushes.DodgerBlue;
                        break;
                    case JobStatusType.Transferred:
                        m_mark.Fill = Brushes.LimeGreen;
                        break;
                    case JobStatusType.DeviceErrorOccurred:
                        m_mark.Fill = Brushes.Red;
                        break;
                    case JobStatusType.StopLock:
                        m_mark.Fill = Brushes.Orange;
                        break;
                    default:
                        m_mark.Fill = null;
                        break;
                }
                Visibility = (m_mark.Fill == null) ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// PDF変換中を示す回転するマーク（大きいガジェット用）
    /// </summary>
    public class AnimationPDFConvertLarge : CDtPDFConvertAnimation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnimationPDFConvertLarge() : base(32)
        {
        }
    }

    /// <summary>
    /// PDF変換中を示す回転するマーク（小さいガジェット用）
    /// </summary>
    public class AnimationPDFConvertSmall : CDtPDFConvertAnimation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnimationPDFConvertSmall() : base(16)
        {
        }
    }

    /// <summary>
    /// PDF変換中を示す回転するマーク（表示されている間だけ回る）
    /// </summary>
    public class CDtPDFConvertAnimation : Grid
    {
        private readonly RotateTransform m_rotate;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_size">大きさ</param>
        protected CDtPDFConvertAnimation(double i_size)
        {
            Ellipse arc = new Ellipse
            {
                Width = i_size,
                Height = i_size,
                Stroke = Brushes.SteelBlue,
                StrokeThickness = Math.Max(2, i_size / 8),
                StrokeDashArray = new DoubleCollection { 2, 1 },
            };
            m_rotate = new RotateTransform(0, i_size / 2, i_size / 2);
            arc.RenderTransform = m_rotate;
            Children.Add(arc);

            IsVisibleChanged += (sender, e) =>
            {
                if (IsVisible)
                {
                    DoubleAnimation animation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1.2)));
                    animation.RepeatBehavior = RepeatBehavior.Forever;
                    m_rotate.BeginAnimation(RotateTransform.AngleProperty, animation);
                }
                else
                {
                    m_rotate.BeginAnimation(RotateTransform.AngleProperty, null);
                }
            };
        }
    }
}
