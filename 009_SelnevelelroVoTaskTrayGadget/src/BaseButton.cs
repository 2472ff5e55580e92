/*
 * A content control that draws an output-menu button as a white, grey-edged Border holding a
 * 32-pixel image above a centred, trimmed name. It needs no template or binding: each visual
 * setter stores its value and pushes it straight into the child elements the control owns, with
 * IsEnable and the two images going through updateImage, and Border and Corner through
 * updateBorder. Drag events flip IsDragOver so the owning menu can read whether a drag is over
 * this button at the moment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの出力メニューに並ぶボタンの基底クラス
    /// </summary>
    /// <remarks>
    /// Shows ButtonImage (ButtonImageDisable while IsEnable is false) over ButtonName, with OutputName as its
    /// tooltip. A file dropped on it is handled by the gadget window as output of type Output with Data (a
    /// print template for PrintTemplate). The output menu sets Alignment, Border and Corner from the button's
    /// place in its grid; IsDragOver keeps the menu open while a drag is over a button.
    /// </remarks>
    public class BaseButton : ContentControl
    {
        #region 定数

        /// <summary>角の丸め半径</summary>
        private const double CORNER_RADIUS = 4;

        /// <summary>画像の大きさ</summary>
        private const double IMAGE_SIZE = 32;

        #endregion

        #region メンバ変数

        /// <summary>
        /// Fully qualified because inside this class the simple name Border resolves to the
        /// BorderType property below, not to the WPF control type.
        /// </summary>
        private readonly System.Windows.Controls.Border m_border;
        private readonly Image m_image;
        private readonly TextBlock m_nameText;

        /// <summary>
        /// Kept apart from m_image.Source so that updateImage can choose between the two images at
        /// any time, in whatever order they were set.
        /// </summary>
        private ImageSource m_buttonImage;
        private ImageSource m_buttonImageDisable;
        private string m_buttonName;
        private string m_outputName;
        /// <summary>
        /// Starts true, so a button whose IsEnable is never set shows ButtonImage.
        /// </summary>
        private bool m_isEnable = true;
        /// <summary>
        /// Starts true to match the control's default Visibility.Visible.
        /// </summary>
        private bool m_visible = true;
        private AlignmentType m_alignment;
        private BorderType m_borderType;
        private CornerType m_corner;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseButton()
        {
            // Uniform stretch fits any source image inside the fixed 32 by 32 box while keeping
            // its aspect ratio.
            m_image = new Image();
            m_image.Width = IMAGE_SIZE;
            m_image.Height = IMAGE_SIZE;
            m_image.Stretch = Stretch.Uniform;

            m_nameText = new TextBlock();
            m_nameText.TextAlignment = TextAlignment.Center;
            // A name wider than the button is cut at a character and ends with an ellipsis instead
            // of wrapping.
            m_nameText.TextTrimming = TextTrimming.CharacterEllipsis;

            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(4);
            panel.Children.Add(m_image);
            panel.Children.Add(m_nameText);

            // The Border is the control's whole content; its thickness and corner radius stay at
            // their defaults until Border or Corner is assigned.
            m_border = new System.Windows.Controls.Border();
            m_border.Background = Brushes.White;
            m_border.BorderBrush = Brushes.Gray;
            m_border.Child = panel;

            Content = m_border;
            // Without AllowDrop the control raises none of the drag events hooked below.
            AllowDrop = true;

            // DragLeave and Drop both clear the flag, so it ends false whether the drag moves off
            // the button or is dropped on it.
            DragEnter += (sender, e) => IsDragOver = true;
            DragLeave += (sender, e) => IsDragOver = false;
            Drop += (sender, e) => IsDragOver = false;
        }

        #endregion

        #region プロパティ

        /// <summary>出力種別</summary>
        public OutputType Output { get; set; }

        /// <summary>出力に使うデータ（テンプレート印刷の場合は印刷テンプレート）</summary>
        public object Data { get; set; }

        /// <summary>出力メニューに使うか（設定で選ばれているか）</summary>
        public bool InUse { get; set; }

        /// <summary>使用できる出力か</summary>
        public bool CanUse { get; set; }

        /// <summary>右クリックメニューを出すか</summary>
        public bool IsContextMenuVisible { get; set; }

        /// <summary>ドラッグ中のデータがボタンの上にあるか</summary>
        public bool IsDragOver { get; set; }

        /// <summary>出力メニューに表示するか</summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                // Collapsed rather than Hidden, so a button that is not shown takes no space in
                // the menu layout.
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>ボタンを使えるか（使えないときは無効の画像を出し、ドロップを受けない）</summary>
        public bool IsEnable
        {
            get { return m_isEnable; }
            set
            {
                m_isEnable = value;
                // The image is recomputed on every change; for example, IsEnable = false with no
                // ButtonImageDisable still shows ButtonImage.
                updateImage();
            }
        }

        /// <summary>有効なときの画像</summary>
        public ImageSource ButtonImage
        {
            get { return m_buttonImage; }
            set
            {
                m_buttonImage = value;
                updateImage();
            }
        }

        /// <summary>無効なときの画像</summary>
        public ImageSource ButtonImageDisable
        {
            get { return m_buttonImageDisable; }
            set
            {
                m_buttonImageDisable = value;
                updateImage();
            }
        }

        /// <summary>ボタンに表示する名前</summary>
        public string ButtonName
        {
            get { return m_buttonName; }
            set
            {
                m_buttonName = value;
                m_nameText.Text = value;
            }
        }

        /// <summary>出力の名前（ツールチップ）</summary>
        public string OutputName
        {
            get { return m_outputName; }
            set
            {
                m_outputName = value;
                // The tooltip is the plain string, so a null name leaves the button with no
                // tooltip.
                ToolTip = value;
            }
        }

        /// <summary>出力メニューでの行位置</summary>
        public AlignmentType Alignment
        {
            get { return m_alignment; }
            set
            {
                m_alignment = value;
                updateBorder();
            }
        }

        /// <summary>区切り線</summary>
        public BorderType Border
        {
            get { return m_borderType; }
            set
            {
                m_borderType = value;
                updateBorder();
            }
        }

        /// <summary>角の丸め</summary>
        public CornerType Corner
        {
            get { return m_corner; }
            set
            {
                m_corner = value;
                updateBorder();
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 有効・無効に合わせて画像を切り替える
        /// </summary>
        private void updateImage()
        {
            // A disabled button falls back to the enabled image when no disabled image is given;
            // with neither image set, the Image stays empty.
            m_image.Source = m_isEnable ? m_buttonImage : (m_buttonImageDisable ?? m_buttonImage);
        }

        /// <summary>
        /// 区切り線と角の丸めを反映する
        /// </summary>
        private void updateBorder()
        {
            // Only the right and bottom edges can get a one-pixel line: Vertical draws the right
            // edge, Horizontal the bottom, Both gives (0, 0, 1, 1), and any other value draws
            // none.
            double right = (m_borderType == BorderType.Vertical || m_borderType == BorderType.Both) ? 1 : 0;
            double bottom = (m_borderType == BorderType.Horizontal || m_borderType == BorderType.Both) ? 1 : 0;
            m_border.BorderThickness = new Thickness(0, 0, right, bottom);

            // A corner is rounded when Corner names it alone, names its side pair (TopBoth or
            // BottomBoth), or is All; for example, TopBoth rounds top-left and top-right to 4 and
            // leaves the bottom corners square.
            bool topLeft = m_corner == CornerType.All || m_corner == CornerType.TopLeft || m_corner == CornerType.TopBoth;
            bool topRight = m_corner == CornerType.All || m_corner == CornerType.TopRight || m_corner == CornerType.TopBoth;
            bool bottomLeft = m_corner == CornerType.All || m_corner == CornerType.BottomLeft || m_corner == CornerType.BottomBoth;
            bool bottomRight = m_corner == CornerType.All || m_corner == CornerType.BottomRight || m_corner == CornerType.BottomBoth;
            // CornerRadius takes its values clockwise from top-left, so bottom-right comes before
            // bottom-left here.
            m_border.CornerRadius = new CornerRadius(
                topLeft ? CORNER_RADIUS : 0,
                topRight ? CORNER_RADIUS : 0,
                bottomRight ? CORNER_RADIUS : 0,
                bottomLeft ? CORNER_RADIUS : 0);
        }

        #endregion
    }
}
