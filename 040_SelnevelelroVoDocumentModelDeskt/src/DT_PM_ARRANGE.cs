/*
 * Defines two read-only descriptions built from native structures. One is a row of tabs, given by
 * a count, a first frame, a pitch, a layout and a font. The other is a border grid, given by
 * horizontal and vertical partition counts, a line type and an outer-frame flag. Each class has a
 * Unicode and an Ansi constructor that forward the structure's fields to one field-level
 * constructor, so each class converts its data in a single place. Geometry goes through
 * CDtToAnnotationInfo, enum codes go through CDtIwdPageObjectConverter, and the tab font is built
 * as a new CDtPMFont for each instance.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Tab Information Class
    /// </summary>
    public class CDtPMTabString
    {
        #region Private Member

        /// <summary>
        /// Copied from a short, so it lies between -32768 and 32767; nothing here rejects a zero or
        /// negative count.
        /// </summary>
        private int _tabCount;
        private Rect _firstTabFrame;
        /// <summary>
        /// A WPF Size. The private parameterless constructor leaves it as Size.Empty, whose IsEmpty
        /// is true.
        /// </summary>
        private System.Windows.Size _pitch;
        /// <summary>
        /// Each instance owns its own CDtPMFont, and the PMFont getter returns that same object
        /// rather than a copy.
        /// </summary>
        private CDtPMFont _pmFont;
        private DtPMTabLayout _layout;

        #endregion


        #region Public Method

        /// <summary>
        /// Number of Tabs
        /// </summary>
        public int TabCount
        {
            get
            {
                return this._tabCount;
            }
        }

        /// <summary>
        /// First Tab Rectangle
        /// </summary>
        public Rect FirstTabFrame
        {
            get
            {
                return this._firstTabFrame;
            }
        }

        /// <summary>
        /// Tab Spacing
        /// </summary>
        public System.Windows.Size Pitch
        {
            get
            {
                return this._pitch;
            }
        }

        /// <summary>
        /// Font
        /// </summary>
        [CLSCompliant(false)]
        public CDtPMFont PMFont
        {
            get
            {
                return this._pmFont;
            }
        }

        /// <summary>
        /// Layout
        /// </summary>
        public DtPMTabLayout Layout
        {
            get
            {
                return this._layout;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMTabString()
        {
            this._tabCount = 0;
            this._firstTabFrame = System.Windows.Rect.Empty;
            this._pitch = System.Windows.Size.Empty;
            // A default font is created even on this path, so PMFont does not return null here.
            this._pmFont = new CDtPMFont();
            this._layout = DtPMTabLayout.None;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmTabCount">Number of Tabs</param>
        /// <param name="i_pmFirstTabFrame">First Tab Rectangle</param>
        /// <param name="i_pmPitch">Tab Spacing</param>
        /// <param name="i_pmLayout">Layout</param>
        /// <param name="i_fontName">Font name</param>
        /// <param name="i_pmFontStyle">Font Rotation Angle Type</param>
        /// <param name="i_pmFontSize">Font Size</param>
        /// <param name="i_pmFontColor">Font Color</param>
        internal CDtPMTabString(short i_pmTabCount,
                                    DT_PM_RECT i_pmFirstTabFrame,
                                    DT_PM_SIZE i_pmPitch,
                                    short i_pmLayout,
                                    string i_fontName,
                                    short i_pmFontStyle,
                                    short i_pmFontSize,
                                    UInt32 i_pmFontColor)
        {
            this._tabCount = i_pmTabCount;
            // Frame and pitch use separate helpers for rectangles and sizes. Each helper takes
            // this constructor's own parameter variable by ref.
            this._firstTabFrame = CDtToAnnotationInfo.ToDtPixelRect(ref i_pmFirstTabFrame);
            this._pitch = CDtToAnnotationInfo.ToDtPixelSize(ref i_pmPitch);
            // The structure's font name, style, size and color are regrouped into one CDtPMFont.
            // The style code is passed raw and interpreted inside that class, and no structure
            // field feeds the fourth argument.
            this._pmFont = new CDtPMFont(i_fontName, i_pmFontStyle, i_pmFontSize, 0/*Always 0*/, i_pmFontColor);
            // The layout code is converted on its own; no other field here depends on its value.
            this._layout = CDtIwdPageObjectConverter.ToDtPMTabLayout(i_pmLayout);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmTabStringStructure">Tab Information(Unicode)</param>
        internal CDtPMTabString(ref DT_PM_TAB_STRING_W i_pmTabStringStructure)
            : this(i_pmTabStringStructure.TabCount,
                    i_pmTabStringStructure.FirstTabFrame,
                    i_pmTabStringStructure.Pitch,
                    i_pmTabStringStructure.Layout,
                    i_pmTabStringStructure.FontName,
                    i_pmTabStringStructure.FontStyle,
                    i_pmTabStringStructure.FontSize,
                    i_pmTabStringStructure.FontColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmTabStringStructure">Tab Information(Ansi)</param>
        internal CDtPMTabString(ref DT_PM_TAB_STRING_A i_pmTabStringStructure)
            : this(i_pmTabStringStructure.TabCount,
                    i_pmTabStringStructure.FirstTabFrame,
                    i_pmTabStringStructure.Pitch,
                    i_pmTabStringStructure.Layout,
                    i_pmTabStringStructure.FontName,
                    i_pmTabStringStructure.FontStyle,
                    i_pmTabStringStructure.FontSize,
                    i_pmTabStringStructure.FontColor)
        { }

        #endregion
    }

    /// <summary>
    /// Border Information Class.
    /// </summary>
    public class CDtPMBorder
    {
        #region Private Member

        /// <summary>
        /// A partition count for the grid; it is zero only on the private parameterless path.
        /// </summary>
        private int _xDivide;
        private int _yDivide;
        private DtPMLineType _lineType;
        /// <summary>
        /// Arrives as a bool from the structure, so unlike the short fields it needs no conversion.
        /// </summary>
        private bool _hasOuterFrame;

        #endregion


        #region Public Method

        /// <summary>
        /// Horizontal Partition Number
        /// </summary>
        public int XDivide
        {
            get
            {
                return this._xDivide;
            }
        }

        /// <summary>
        /// Vertical Partition Number
        /// </summary>
        public int YDivide
        {
            get
            {
                return this._yDivide;
            }
        }

        /// <summary>
        /// Line Type
        /// </summary>
        public DtPMLineType LineType
        {
            get
            {
                return this._lineType;
            }
        }

        /// <summary>
        /// Outer Frame
        /// </summary>
        public bool HasOuterFrame
        {
            get
            {
                return this._hasOuterFrame;
            }
        }
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMBorder()
        {
            this._xDivide = 0;
            this._yDivide = 0;
            this._lineType = DtPMLineType.None;
            this._hasOuterFrame = false;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmXDivide">Horizontal Partition Number</param>
        /// <param name="i_pmYDivide">Vertical Partition Number</param>
        /// <param name="i_pmLineType">Line Type</param>
        /// <param name="i_pmHasOuterFrame">Outer Frame</param>
        internal CDtPMBorder(short i_pmXDivide,
                                    short i_pmYDivide,
                                    short i_pmLineType,
                                    bool i_pmHasOuterFrame)
        {
            // Both partition counts are stored as given; nothing here relates them to a frame size
            // or checks that they are positive.
            this._xDivide = i_pmXDivide;
            this._yDivide = i_pmYDivide;
            // Only the line type code is converted. Unlike the line and rectangle classes, the
            // border derives no width from it.
            this._lineType = CDtIwdPageObjectConverter.ToDtPMLineType(i_pmLineType);
            this._hasOuterFrame = i_pmHasOuterFrame;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmBorderStructure">Border Information(Unicode)</param>
        internal CDtPMBorder(ref DT_PM_BORDER_W i_pmBorderStructure)
            : this(i_pmBorderStructure.XDivide,
                    i_pmBorderStructure.YDivide,
                    i_pmBorderStructure.LineType,
                    i_pmBorderStructure.HasOuterFrame)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmBorderStructure">Border Information(Ansi)</param>
        internal CDtPMBorder(ref DT_PM_BORDER_A i_pmBorderStructure)
            : this(i_pmBorderStructure.XDivide,
                    i_pmBorderStructure.YDivide,
                    i_pmBorderStructure.LineType,
                    i_pmBorderStructure.HasOuterFrame)
        { }

        #endregion
    }
}
