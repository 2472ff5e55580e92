namespace Selnevel.elroVo.Common.DMImageLib
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// アノテーション情報を格納するクラス
    /// </summary>
    public class CDtDMAnnotation
    {
        /// <summary>
        /// アノテーション種類
        /// </summary>
        public DtDMAnnotationKinds Kind
        {
            // No check is made here, so any value is stored as given.
            get;
            set;
        }

        /// <summary>
        /// 始点X
        /// </summary>
        public double PositionStartX
        {
            get;
            set;
        }

        /// <summary>
        /// 始点Y
        /// </summary>
        public double PositionStartY
        {
            get;
            set;
        }

        /// <summary>
        /// 幅
        /// </summary>
        public double Width
        {
            // Width and Height are not checked, so zero or negative sizes are kept as set.
            get;
            set;
        }

        /// <summary>
        /// 高さ
        /// </summary>
        public double Height
        {
            get;
            set;
        }

        /// <summary>
        /// CDtWin32FontSetting保存先
        /// </summary>
        public CDtWin32FontSetting Win32Font
        {
            // This stays null until set; the record never creates a font setting itself.
            get;
            set;
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackGroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// 線幅
        /// </summary>
        public double LineWidth
        {
            // The line width is stored unchecked; callers decide what zero means.
            get;
            set;
        }

        /// <summary>
        /// 線色
        /// </summary>
        public Color LineColor
        {
            get;
            set;
        }

        /// <summary>
        /// 枠線スタイル
        /// </summary>
        public DtLineStyle LineStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 矢印style
        /// </summary>
        public DtArrowStyle ArrowStyle
        {
            get;
            set;
        }

        /// <summary>
        /// スタンプ用BitmapSource
        /// </summary>
        public BitmapSource BitmapStamp
        {
            // This is null unless set. Only the reference is stored, so a bitmap that isn't frozen
            // can still change after assignment.
            get;
            set;
        }
    }
}
