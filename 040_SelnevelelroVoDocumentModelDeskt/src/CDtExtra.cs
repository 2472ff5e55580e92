/*
 * Turns the raw structures for extra text, extra images, fill, bleed marks and face options into
 * read-only objects whose values use the desktop model's own units, colours and enumerations. Each
 * class has two structure constructors, one for the _W and one for the _A structure, which copy
 * the same named fields into one flat internal constructor, so each class does all its conversion
 * in one place. Distances go through CDtToAnnotationInfo.ToDtGeometory, packed colours through
 * CDtToAnnotationInfo.ToDtSolidColorBrush, and short codes through the CDtIwdPageObjectConverter
 * mapping methods. The text and image classes pass effect, angle, position type and the two
 * direction values to CDtPMExtraBase, while fill, bleed mark and face option stand alone. Only the
 * constructors write fields, so values are fixed once an object is built.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    #region CDtPMExtraText

    /// <summary>
    /// Defines the text object converted from the imported extra structure.
    /// </summary>
    public class CDtPMExtraText : CDtPMExtraBase
    {
        #region Private Member

        /// <summary>
        /// All public property member variable.
        /// </summary>
        private string _text;
        /// <summary>
        /// Holds the font name, style, size and colour together as one CDtPMFont built at
        /// construction.
        /// </summary>
        private CDtPMFont _pmFont;

        #endregion

        #region public property
        /// <summary>
        /// Property method of Text.
        /// </summary>
        public string Text
        {
            // Returns whatever the structure's text field held, unchanged: no trimming, no null
            // check and no length limit are applied here.
            get { return this._text; }
        }
        /// <summary>
        /// Property method of PMFont.
        /// </summary>
        [CLSCompliant(false)]
        public CDtPMFont PMFont
        {
            // The font's values come from the structure's font fields, with the fourth CDtPMFont
            // argument always 0 for this class.
            get { return this._pmFont; }
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtPMExtraText()
            : base()
        {
            // Defaults are empty text and a font from the parameterless CDtPMFont constructor;
            // base() leaves effect, angle, position and directions to whatever the parameterless
            // base constructor sets.
            _text = String.Empty;
            _pmFont = new CDtPMFont();
        }
        /// <summary>
        /// This sub constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraText(
            string i_text,
            string i_fontName,
            short i_pmFontStyle,
            short i_pmFontSize,
            uint i_pmFontColor,
            short i_pmExtraEffect,
            short i_pmAngle,
            short i_pmPositionType,
            short i_pmXHiMetricDirection,
            short i_pmYHiMetricDirection)
            : base(i_pmExtraEffect, i_pmAngle, i_pmPositionType, i_pmXHiMetricDirection, i_pmYHiMetricDirection)
        {
            // Text is stored verbatim; only the font is assembled from several parameters.
            this._text = i_text;
            // The fourth argument is a literal 0 because the structure supplies no value for it.
            // The colour is passed as the raw uint, so unlike fill and bleed mark colours it is
            // not converted through ToDtSolidColorBrush in this file.
            this._pmFont = new CDtPMFont(i_fontName, i_pmFontStyle, i_pmFontSize, (short)0, i_pmFontColor);
        }
        /// <summary>
        /// This main Unicode subconstructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraText(ref DT_PM_EXTRATEXT_W i_pmExtraTextStructure)
            : this(
            i_pmExtraTextStructure.Text,
            i_pmExtraTextStructure.FontName,
            i_pmExtraTextStructure.FontStyle,
            i_pmExtraTextStructure.FontSize,
            i_pmExtraTextStructure.FontColor,
            i_pmExtraTextStructure.Effect,
            i_pmExtraTextStructure.Angle,
            i_pmExtraTextStructure.PositionType,
            i_pmExtraTextStructure.XHiMetricDirection,
            i_pmExtraTextStructure.YHiMetricDirection)
        {
        }
        /// <summary>
        /// This main Ansi subconstructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraText(ref DT_PM_EXTRATEXT_A i_pmExtraTextStructure)
            : this(
            i_pmExtraTextStructure.Text,
            i_pmExtraTextStructure.FontName,
            i_pmExtraTextStructure.FontStyle,
            i_pmExtraTextStructure.FontSize,
            i_pmExtraTextStructure.FontColor,
            i_pmExtraTextStructure.Effect,
            i_pmExtraTextStructure.Angle,
            i_pmExtraTextStructure.PositionType,
            i_pmExtraTextStructure.XHiMetricDirection,
            i_pmExtraTextStructure.YHiMetricDirection)
        {
        }
        #endregion
    }
    #endregion

    #region CDtPMExtraImage

    /// <summary>
    /// Defines the image object converted from the imported extra structure.
    /// </summary>
    public class CDtPMExtraImage : CDtPMExtraBase
    {
        #region Private Member

        /// <summary>
        /// Below member variable is public property variable.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Kept apart from _fileName; both strings are copied as given, with no combining of the
        /// two and no check that a file exists.
        /// </summary>
        private string _sourceFilePath;
        /// <summary>
        /// Holds the mapped enumeration, not the raw short code from the structure; defaults to
        /// None.
        /// </summary>
        private DtPMImageSizeType _imageSizeType;
        /// <summary>
        /// Holds the zoom rate widened from short to int with no scaling, so a structure value of
        /// 150 reads back as 150.
        /// </summary>
        private int _imageZoomRate;
        #endregion

        #region public property
        /// <summary>
        /// Property method of FileName.
        /// </summary>
        public string FileName
        {
            get { return this._fileName; }
        }
        /// <summary>
        /// Property method of SourceFilePath.
        /// </summary>
        public string SourceFilePath
        {
            get { return this._sourceFilePath; }
        }
        /// <summary>
        /// Property method of ImageSizeType.
        /// </summary>
        public DtPMImageSizeType ImageSizeType
        {
            get { return this._imageSizeType; }
        }
        /// <summary>
        /// property method of ImageZoomRate.
        /// </summary>
        public int ImageZoomRate
        {
            // Returns the widened value; a negative short such as -1 stays -1, since no range
            // check is made.
            get { return this._imageZoomRate; }
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtPMExtraImage()
            : base()
        {
            // Defaults are empty strings, size type None and zoom 0; base() supplies the placement
            // values.
            _fileName = String.Empty;
            _sourceFilePath = String.Empty;
            _imageSizeType = DtPMImageSizeType.None;
            _imageZoomRate = 0;
        }
        /// <summary>
        /// This sub-constructor extractss these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraImage(
            string i_fileName,
            string i_sourceFilePath,
            short i_pmImageSizeType,
            short i_pmImageZoomRate,
            short i_pmExtraEffect,
            short i_pmAngle,
            short i_pmPositionType,
            short i_pmXHiMetricDirection,
            short i_pmYHiMetricDirection)
            :
            base(i_pmExtraEffect, i_pmAngle, i_pmPositionType, i_pmXHiMetricDirection, i_pmYHiMetricDirection)
        {
            // Both strings are stored exactly as the structure held them.
            this._fileName = i_fileName;
            this._sourceFilePath = i_sourceFilePath;
            // Only the size type is mapped; the raw code is dropped, so an unexpected code reaches
            // callers only as whatever ToDtPMImageSizeType returns for it.
            this._imageSizeType = CDtIwdPageObjectConverter.ToDtPMImageSizeType(i_pmImageSizeType);
            // Implicit short-to-int widening; every short value fits, so nothing can overflow
            // here.
            this._imageZoomRate = i_pmImageZoomRate;
        }
        /// <summary>
        /// This main Unicode sub-constructor call the parent class constructor and
        /// set the member variable.
        /// </summary>
        internal CDtPMExtraImage(ref DT_PM_EXTRAIMAGE_W i_pmExtraImageStructure)
            : this(
            i_pmExtraImageStructure.ImageFileName,
            i_pmExtraImageStructure.SourceFilePath,
            i_pmExtraImageStructure.ImageSizeType,
            i_pmExtraImageStructure.ImageZoomRate,
            i_pmExtraImageStructure.Effect,
            i_pmExtraImageStructure.Angle,
            i_pmExtraImageStructure.PositionType,
            i_pmExtraImageStructure.XHiMetricDirection,
            i_pmExtraImageStructure.YHiMetricDirection)
        {
        }
        /// <summary>
        /// This main Ansi sub-constructor call the parent class constructor and
        /// set the member variable.
        /// </summary>
        internal CDtPMExtraImage(ref DT_PM_EXTRAIMAGE_A i_pmExtraImageStructure)
            : this(
            i_pmExtraImageStructure.ImageFileName,
            i_pmExtraImageStructure.SourceFilePath,
            i_pmExtraImageStructure.ImageSizeType,
            i_pmExtraImageStructure.ImageZoomRate,
            i_pmExtraImageStructure.Effect,
            i_pmExtraImageStructure.Angle,
            i_pmExtraImageStructure.PositionType,
            i_pmExtraImageStructure.XHiMetricDirection,
            i_pmExtraImageStructure.YHiMetricDirection)
        {
        }
        #endregion
    }
    #endregion

    #region CDtPMExtraFill

    /// <summary>
    /// Defines the fill object converted from the imported extra structure.
    /// </summary>
    public class CDtPMExtraFill
    {
        #region Private Member

        /// <summary>
        /// Below member variable is the public property variable.
        /// </summary>
        private System.Windows.Media.Color _fillColor;
        #endregion

        #region public property
        /// <summary>
        /// Property mehtod of FillColor.
        /// </summary>
        public System.Windows.Media.Color FillColor
        {
            // Returns a System.Windows.Media.Color value, already converted from the structure's
            // packed colour during construction.
            get { return this._fillColor; }
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtPMExtraFill()
            : base()
        {
            // Color.FromRgb sets alpha to 255, so the default is opaque black.
            _fillColor = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
        }
        /// <summary>
        /// This sub-constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraFill(uint i_pmFillColor)
        {
            // The uint is cast to int before conversion; in C#'s default unchecked context this
            // keeps the same 32 bits, so 0xFFFFFFFF arrives as -1 instead of throwing. Only the
            // brush's Color is kept; the brush itself is not stored.
            this._fillColor = CDtToAnnotationInfo.ToDtSolidColorBrush((int)i_pmFillColor).Color;
        }
        /// <summary>
        /// This main Unicode sub-constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraFill(ref DT_PM_EXTRAFILL_W i_pmExtraFillStructure)
            : this(i_pmExtraFillStructure.FillColor)
        {
        }
        /// <summary>
        /// This main Ansi sub-constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMExtraFill(ref DT_PM_EXTRAFILL_A i_pmExtraFillStructure)
            : this(i_pmExtraFillStructure.FillColor)
        {
        }
        #endregion
    }
    #endregion

    #region CDtPMBleedMark

    /// <summary>
    /// Defines the bleed mark object converted from the imported structure.
    /// </summary>
    public class CDtPMBleedMark
    {
        #region Private Member

        /// <summary>
        /// Below member variable is the public property variable.
        /// </summary>
        private int _xDivide;
        /// <summary>
        /// _xDivide and _yDivide are copied straight from the structure as integers, so unlike the
        /// widths, length and ditches they do not pass through ToDtGeometory.
        /// </summary>
        private int _yDivide;
        /// <summary>
        /// Border width, line width and length are held after ToDtGeometory has converted the
        /// structure's short values, not in the structure's raw units.
        /// </summary>
        private double _borderWidth;
        private double _lineWidth;
        private double _length;
        /// <summary>
        /// Converted from the packed uint the same way as CDtPMExtraFill's colour.
        /// </summary>
        private System.Windows.Media.Color _lineColor;
        /// <summary>
        /// The four outer ditch values are per side, named left, top, right and bottom, each
        /// converted by ToDtGeometory.
        /// </summary>
        private double _outerDitchLeft;
        private double _outerDitchTop;
        private double _outerDitchRight;
        private double _outerDitchBottom;
        /// <summary>
        /// The inner ditch values use left, right, upper and lower instead of top and bottom; they
        /// are converted the same way as the outer ones.
        /// </summary>
        private double _interDitchLeft;
        private double _interDitchRight;
        private double _interDitchUpper;
        private double _interDitchLower;
        /// <summary>
        /// A single edge corner value, while inner corner, centre and fold each come as a
        /// horizontal (H) and vertical (V) pair.
        /// </summary>
        private DtPMBleedMarkEdgeCornerType _edgeCornerType;
        /// <summary>
        /// H and V share one enumeration type and are filled by the same converter method, so both
        /// axes map codes identically.
        /// </summary>
        private DtPMBleedMarkInterCornerType _interCornerTypeH;
        private DtPMBleedMarkInterCornerType _interCornerTypeV;
        private DtPMBleedMarkCenterType _centerTypeH;
        private DtPMBleedMarkCenterType _centerTypeV;
        private DtPMBleedMarkFoldType _foldTypeH;
        private DtPMBleedMarkFoldType _foldTypeV;
        /// <summary>
        /// The corner validity flag; it is the one enumeration whose default is All rather than
        /// None.
        /// </summary>
        private DtPMBleedMarkValid _cornerValid;
        #endregion

        #region public property

        /// <summary>
        /// Below property methods are the public interface to access private member variables.
        /// </summary>
        public int XDivide
        {
            get { return this._xDivide; }
        }
        /// <summary>
        /// Like XDivide, this returns the integer from the structure with no unit conversion.
        /// </summary>
        public int YDivide
        {
            get { return this._yDivide; }
        }
        public double BorderWidth
        {
            get { return this._borderWidth; }
        }
        public double LineWidth
        {
            get { return this._lineWidth; }
        }
        public double Length
        {
            // Returned in the same converted units as BorderWidth and LineWidth.
            get { return this._length; }
        }
        public System.Windows.Media.Color LineColor
        {
            get { return this._lineColor; }
        }
        public double OuterDitchLeft
        {
            get { return this._outerDitchLeft; }
        }
        public double OuterDitchTop
        {
            get { return this._outerDitchTop; }
        }
        public double OuterDitchRight
        {
            get { return this._outerDitchRight; }
        }
        public double OuterDitchBottom
        {
            get { return this._outerDitchBottom; }
        }
        public double InterDitchLeft
        {
            get { return this._interDitchLeft; }
        }
        public double InterDitchRight
        {
            get { return this._interDitchRight; }
        }
        public double InterDitchUpper
        {
            get { return this._interDitchUpper; }
        }
        public double InterDitchLower
        {
            get { return this._interDitchLower; }
        }
        public DtPMBleedMarkEdgeCornerType EdgeCornerType
        {
            get { return this._edgeCornerType; }
        }
        public DtPMBleedMarkInterCornerType InterCornerTypeH
        {
            get { return this._interCornerTypeH; }
        }
        public DtPMBleedMarkInterCornerType InterCornerTypeV
        {
            get { return this._interCornerTypeV; }
        }
        public DtPMBleedMarkCenterType CenterTypeH
        {
            get { return this._centerTypeH; }
        }
        public DtPMBleedMarkCenterType CenterTypeV
        {
            get { return this._centerTypeV; }
        }
        public DtPMBleedMarkFoldType FoldTypeH
        {
            get { return this._foldTypeH; }
        }
        public DtPMBleedMarkFoldType FoldTypeV
        {
            get { return this._foldTypeV; }
        }
        /// <summary>
        /// Returns the mapped validity value; see the default set by the private constructor.
        /// </summary>
        public DtPMBleedMarkValid CornerValid
        {
            get { return this._cornerValid; }
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtPMBleedMark()
            : base()
        {
            // Defaults: zero for every number, opaque black for the line colour, None for every
            // type enumeration, and All for _cornerValid.
            this._xDivide = 0;
            this._yDivide = 0;
            this._borderWidth = 0.0;
            this._lineWidth = 0.0;
            this._length = 0.0;
            this._lineColor = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
            this._outerDitchLeft = 0.0;
            this._outerDitchTop = 0.0;
            this._outerDitchRight = 0.0;
            this._outerDitchBottom = 0.0;
            this._interDitchLeft = 0.0;
            this._interDitchRight = 0.0;
            this._interDitchUpper = 0.0;
            this._interDitchLower = 0.0;
            this._edgeCornerType = DtPMBleedMarkEdgeCornerType.None;
            this._interCornerTypeH = DtPMBleedMarkInterCornerType.None;
            this._interCornerTypeV = DtPMBleedMarkInterCornerType.None;
            this._centerTypeH = DtPMBleedMarkCenterType.None;
            this._centerTypeV = DtPMBleedMarkCenterType.None;
            this._foldTypeH = DtPMBleedMarkFoldType.None;
            this._foldTypeV = DtPMBleedMarkFoldType.None;
            // Only this enumeration defaults to All; the others default to None.
            this._cornerValid = DtPMBleedMarkValid.All;
        }
        /// <summary>
        /// This sub-constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMBleedMark(
            short i_pmXDivide,
            short i_pmYDivide,
            short i_pmBorderWidth,
            short i_pmLineWidth,
            short i_pmLength,
            uint i_pmLineColor,
            short i_pmOuterDitchLeft,
            short i_pmOuterDitchTop,
            short i_pmOuterDitchRight,
            short i_pmOuterDitchBottom,
            short i_pmInterDitchLeft,
            short i_pmInterDitchRight,
            short i_pmInterDitchUpper,
            short i_pmInterDitchLower,
            short i_pmEdgeCornerType,
            short i_pmInterCornerTypeH,
            short i_pmInterCornerTypeV,
            short i_pmCenterTypeH,
            short i_pmCenterTypeV,
            short i_pmFoldTypeH,
            short i_pmFoldTypeV,
            short i_pmCornerValid)
        {
            // The structure constructors call this one with 22 values matched purely by position,
            // so swapping two of them in a forwarding list still compiles and silently stores
            // values in the wrong fields. The divide values are widened from short to int
            // unchanged, so a structure value of 3 reads back as 3.
            this._xDivide = i_pmXDivide;
            this._yDivide = i_pmYDivide;
            // All eleven distance fields (three sizes, four outer ditches, four inner ditches) go
            // through the same ToDtGeometory call, so a change to that method changes every one of
            // them together.
            this._borderWidth = CDtToAnnotationInfo.ToDtGeometory(i_pmBorderWidth);
            this._lineWidth = CDtToAnnotationInfo.ToDtGeometory(i_pmLineWidth);
            this._length = CDtToAnnotationInfo.ToDtGeometory(i_pmLength);
            // Same uint-to-int cast and brush conversion as the fill colour, keeping only the
            // brush's Color.
            this._lineColor = CDtToAnnotationInfo.ToDtSolidColorBrush((int)i_pmLineColor).Color;
            this._outerDitchLeft = CDtToAnnotationInfo.ToDtGeometory(i_pmOuterDitchLeft);
            this._outerDitchTop = CDtToAnnotationInfo.ToDtGeometory(i_pmOuterDitchTop);
            this._outerDitchRight = CDtToAnnotationInfo.ToDtGeometory(i_pmOuterDitchRight);
            this._outerDitchBottom = CDtToAnnotationInfo.ToDtGeometory(i_pmOuterDitchBottom);
            this._interDitchLeft = CDtToAnnotationInfo.ToDtGeometory(i_pmInterDitchLeft);
            this._interDitchRight = CDtToAnnotationInfo.ToDtGeometory(i_pmInterDitchRight);
            this._interDitchUpper = CDtToAnnotationInfo.ToDtGeometory(i_pmInterDitchUpper);
            this._interDitchLower = CDtToAnnotationInfo.ToDtGeometory(i_pmInterDitchLower);
            // Each enumeration field is mapped from its short code by a CDtIwdPageObjectConverter
            // method; the raw codes are not kept.
            this._edgeCornerType = CDtIwdPageObjectConverter.ToDtPMBleedMarkEdgeCornerType(i_pmEdgeCornerType);
            // The horizontal and vertical inner corner codes use the same mapping, so a code means
            // the same thing on either axis.
            this._interCornerTypeH = CDtIwdPageObjectConverter.ToDtPMBleedMarkInterCornerType(i_pmInterCornerTypeH);
            this._interCornerTypeV = CDtIwdPageObjectConverter.ToDtPMBleedMarkInterCornerType(i_pmInterCornerTypeV);
            // Centre types follow the same H/V pattern as the inner corners.
            this._centerTypeH = CDtIwdPageObjectConverter.ToDtPMBleedMarkCenterType(i_pmCenterTypeH);
            this._centerTypeV = CDtIwdPageObjectConverter.ToDtPMBleedMarkCenterType(i_pmCenterTypeV);
            // Fold types follow the same H/V pattern as well.
            this._foldTypeH = CDtIwdPageObjectConverter.ToDtPMBleedMarkFoldType(i_pmFoldTypeH);
            this._foldTypeV = CDtIwdPageObjectConverter.ToDtPMBleedMarkFoldType(i_pmFoldTypeV);
            // Maps the corner validity code; whatever ToDtPMBleedMarkValid returns for an
            // unexpected code is what callers see.
            this._cornerValid = CDtIwdPageObjectConverter.ToDtPMBleedMarkValid(i_pmCornerValid);
        }
        /// <summary>
        /// This main Unicode sub-constructor call the parent class constructor and
        /// set the member variable.
        /// </summary>
        internal CDtPMBleedMark(ref DT_PM_BLEEDMARK_W i_pmBleedMarkStructure)
            : this(
            i_pmBleedMarkStructure.XDivide,
            i_pmBleedMarkStructure.YDivide,
            i_pmBleedMarkStructure.BorderWidth,
            i_pmBleedMarkStructure.LineWidth,
            i_pmBleedMarkStructure.Length,
            i_pmBleedMarkStructure.LineColor,
            i_pmBleedMarkStructure.OuterDitchLeft,
            i_pmBleedMarkStructure.OuterDitchTop,
            i_pmBleedMarkStructure.OuterDitchRight,
            i_pmBleedMarkStructure.OuterDitchBottom,
            i_pmBleedMarkStructure.InterDitchLeft,
            i_pmBleedMarkStructure.InterDitchRight,
            i_pmBleedMarkStructure.InterDitchUpper,
            i_pmBleedMarkStructure.InterDitchLower,
            i_pmBleedMarkStructure.EdgeCornerType,
            i_pmBleedMarkStructure.InterCornerTypeH,
            i_pmBleedMarkStructure.InterCornerTypeV,
            i_pmBleedMarkStructure.CenterTypeH,
            i_pmBleedMarkStructure.CenterTypeV,
            i_pmBleedMarkStructure.FoldTypeH,
            i_pmBleedMarkStructure.FoldTypeV,
            i_pmBleedMarkStructure.CornerValid)
        {
        }
        /// <summary>
        /// This main Ansi sub-constructor call the parent class constructor and
        /// set the member variable.
        /// </summary>
        internal CDtPMBleedMark(ref DT_PM_BLEEDMARK_A i_pmBleedMarkStructure)
            : this(
            i_pmBleedMarkStructure.XDivide,
            i_pmBleedMarkStructure.YDivide,
            i_pmBleedMarkStructure.BorderWidth,
            i_pmBleedMarkStructure.LineWidth,
            i_pmBleedMarkStructure.Length,
            i_pmBleedMarkStructure.LineColor,
            i_pmBleedMarkStructure.OuterDitchLeft,
            i_pmBleedMarkStructure.OuterDitchTop,
            i_pmBleedMarkStructure.OuterDitchRight,
            i_pmBleedMarkStructure.OuterDitchBottom,
            i_pmBleedMarkStructure.InterDitchLeft,
            i_pmBleedMarkStructure.InterDitchRight,
            i_pmBleedMarkStructure.InterDitchUpper,
            i_pmBleedMarkStructure.InterDitchLower,
            i_pmBleedMarkStructure.EdgeCornerType,
            i_pmBleedMarkStructure.InterCornerTypeH,
            i_pmBleedMarkStructure.InterCornerTypeV,
            i_pmBleedMarkStructure.CenterTypeH,
            i_pmBleedMarkStructure.CenterTypeV,
            i_pmBleedMarkStructure.FoldTypeH,
            i_pmBleedMarkStructure.FoldTypeV,
            i_pmBleedMarkStructure.CornerValid)
        {
        }

        #endregion
    }
    #endregion

    #region CDtPMFaceOption

    /// <summary>
    /// Defines the watermark object converted from the imported structure.
    /// </summary>
    public class CDtPMFaceOption
    {
        #region Private Member

        /// <summary>
        /// Below member variable is public property variable.
        /// </summary>
        private string _text;
        /// <summary>
        /// Built the same way as CDtPMExtraText's font, with the fourth CDtPMFont argument always
        /// 0.
        /// </summary>
        private CDtPMFont _pmFont;
        /// <summary>
        /// CDtPMFaceOption does not derive from CDtPMExtraBase, so it maps and stores its own
        /// position type and has no effect, angle or direction values.
        /// </summary>
        private DtPMExtraPosition _positionType;
        #endregion

        #region public property
        /// <summary>
        /// property method of Text.
        /// </summary>
        public string Text
        {
            // Returns the text exactly as the structure held it, with no null check.
            get { return this._text; }
        }
        /// <summary>
        /// property method of PMFont.
        /// </summary>
        [CLSCompliant(false)]
        public CDtPMFont PMFont
        {
            // The getter is marked not CLS compliant, like CDtPMExtraText.PMFont.
            get { return this._pmFont; }
        }
        /// <summary>
        /// property method of PositionType.
        /// </summary>
        public DtPMExtraPosition PositionType
        {
            // Returns the mapped position, not the raw short code.
            get { return this._positionType; }
        }
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private CDtPMFaceOption()
            : base()
        {
            // Defaults are empty text, a font from the parameterless CDtPMFont constructor and
            // position None.
            _text = String.Empty;
            _pmFont = new CDtPMFont();
            _positionType = DtPMExtraPosition.None;
        }
        /// <summary>
        /// This sub constructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMFaceOption(
            string i_text,
            short i_pmPositionType,
            string i_fontName,
            short i_pmFontStyle,
            short i_pmFontSize,
            uint i_pmFontColor)
        {
            // The parameter order here is text, position, then the font fields, unlike
            // CDtPMExtraText, where the font fields follow the text and position comes later; both
            // forwarding constructors rely on this order.
            this._text = i_text;
            // The font colour stays a raw uint handed to CDtPMFont, and the fourth argument is
            // fixed at 0.
            this._pmFont = new CDtPMFont(i_fontName, i_pmFontStyle, i_pmFontSize, (short)0, i_pmFontColor);
            // Uses the same position mapping method that the converter provides for the extra
            // position enumeration, so codes map to DtPMExtraPosition values here.
            this._positionType = CDtIwdPageObjectConverter.ToDtPMExtraPosition(i_pmPositionType);
        }
        /// <summary>
        /// This main Unicode subconstructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMFaceOption(ref DT_PM_FACE_OPTION_W i_pmFaceOptionStructure)
            : this(
            i_pmFaceOptionStructure.Text,
            i_pmFaceOptionStructure.PositionType,
            i_pmFaceOptionStructure.FontName,
            i_pmFaceOptionStructure.FontStyle,
            i_pmFaceOptionStructure.FontSize,
            i_pmFaceOptionStructure.FontColor)
        {
        }
        /// <summary>
        /// This main Ansi subconstructor extracts these variables from structure type of pointer.
        /// </summary>
        internal CDtPMFaceOption(ref DT_PM_FACE_OPTION_A i_pmFaceOptionStructure)
            : this(
            i_pmFaceOptionStructure.Text,
            i_pmFaceOptionStructure.PositionType,
            i_pmFaceOptionStructure.FontName,
            i_pmFaceOptionStructure.FontStyle,
            i_pmFaceOptionStructure.FontSize,
            i_pmFaceOptionStructure.FontColor)
        {
        }
        #endregion
    }
    #endregion
}
