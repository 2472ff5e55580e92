/*
 * Describes page watermarks of two kinds, text and image, on top of an abstract base that holds
 * what they share: a name, an effect and an output offset. Each derived constructor calls the base
 * first and then converts its own codes through CDtIwdPageObjectConverter. Text watermarks also
 * build a CDtPMFont, while image watermarks keep a file path, a size type and a zoom value. Both
 * kinds accept a Unicode and an Ansi structure and forward the same fields to one field-level
 * constructor. Every value stays as constructed except the text of a text watermark, which has a
 * setter.
 */
using System;
using System.Windows;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Watermark Information Class(Derived by Structure)
    /// </summary>
    public abstract class CDtPMWaterMarkBase
    {
        #region Private Member

        /// <summary>
        /// Stored exactly as the structure gives it; nothing here checks it for null, empty or
        /// duplicate values.
        /// </summary>
        private string _name;
        /// <summary>
        /// Uses DtPMEffect, a different enum from the DtPMExtraEffect used by CDtPMExtraBase.
        /// </summary>
        private DtPMEffect _effect;
        /// <summary>
        /// A WPF Point built directly from the two short offsets.
        /// </summary>
        private System.Windows.Point _offset;

        #endregion


        #region Public Method

        /// <summary>
        /// ID
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        /// Pseudo Tightning Effect
        /// </summary>
        public DtPMEffect Effect
        {
            get
            {
                return this._effect;
            }
        }

        /// <summary>
        /// Output Offset
        /// </summary>
        public System.Windows.Point Offset
        {
            get
            {
                return this._offset;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected internal CDtPMWaterMarkBase()
        {
            this._name = String.Empty;
            this._effect = DtPMEffect.None;
            // On the default path the offset is zero in both directions.
            this._offset = new System.Windows.Point(0, 0);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_name">ID</param>
        /// <param name="i_pmEffect">Pseudo Tightning Effect</param>
        /// <param name="i_pmXOffset">Horizontal Output Offset</param>
        /// <param name="i_pmYOffset">Vertical Output Offset</param>
        protected internal CDtPMWaterMarkBase(string i_name,
                                                    short i_pmEffect,
                                                    short i_pmXOffset,
                                                    short i_pmYOffset)
        {
            this._name = i_name;
            // Only the effect code is mapped; the name and offsets are copied.
            this._effect = CDtIwdPageObjectConverter.ToDtPMEffect(i_pmEffect);
            this._offset = new System.Windows.Point(Convert.ToDouble(i_pmXOffset), Convert.ToDouble(i_pmYOffset));
        }

        #endregion
    }

    /// <summary>
    /// Text Watermark Information Class
    /// </summary>
    public class CDtPMWaterMarkText : CDtPMWaterMarkBase
    {
        #region Private Member

        /// <summary>
        /// Changeable through the Text setter, so unlike the other fields it can differ from what
        /// the constructor stored.
        /// </summary>
        private string _text;
        /// <summary>
        /// One CDtPMFont per watermark; PMFont returns this same object each time.
        /// </summary>
        private CDtPMFont _pmFont;
        private DtPMFrameStyle _frameStyle;
        private DtPMAngleType _angleType;
        /// <summary>
        /// Widened from a short, so it lies between -32768 and 32767; nothing here reduces it to a
        /// single turn.
        /// </summary>
        private int _freeAngle;

        #endregion


        #region Public Method

        /// <summary>
        /// Output Text
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }

            // This is the only setter in this file. It accepts any string, including null, and
            // nothing here validates it or reports the change.
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// Output Font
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
        /// Text Type
        /// </summary>
        public DtPMFrameStyle FrameStyle
        {
            get
            {
                return this._frameStyle;
            }
        }

        /// <summary>
        /// Rotation Angle Type
        /// </summary>
        public DtPMAngleType AngleType
        {
            get
            {
                return this._angleType;
            }
        }

        /// <summary>
        /// Free Angle
        /// </summary>
        public int FreeAngle
        {
            get
            {
                return this._freeAngle;
            }
        }
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMWaterMarkText()
        {
            // Runs after the base defaults (empty name, no effect, zero offset) have been applied.
            this._text = String.Empty;
            this._pmFont = new CDtPMFont();
            this._frameStyle = DtPMFrameStyle.None;
            this._angleType = DtPMAngleType.None;
            this._freeAngle = 0;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_name">ID</param>
        /// <param name="i_pmEffect">Pseudo Tightning Effect</param>
        /// <param name="i_pmXOffset">Horizontal Output Offset</param>
        /// <param name="i_pmYOffset">Vertical Output Offset</param>
        /// <param name="i_text">Output String</param>
        /// <param name="i_pmFrameStyle">Text Type</param>
        /// <param name="i_pmAngleType">Rotation Angle Type</param>
        /// <param name="i_pmFreeAngle">Free Angle</param>
        /// <param name="i_fontName">Font name</param>
        /// <param name="i_pmFontStyle">Font Rotation Angle Type</param>
        /// <param name="i_pmFontSize">Font Size</param>
        /// <param name="i_pmFontColor">Font Color</param>
        internal CDtPMWaterMarkText(string i_name,
                                            short i_pmEffect,
                                            short i_pmXOffset,
                                            short i_pmYOffset,
                                            string i_text,
                                            short i_pmFrameStyle,
                                            short i_pmAngleType,
                                            short i_pmFreeAngle,
                                            string i_fontName,
                                            short i_pmFontStyle,
                                            short i_pmFontSize,
                                            UInt32 i_pmFontColor)
            : base(i_name, i_pmEffect, i_pmXOffset, i_pmYOffset)
        {
            // The base fields are already set when these lines run, because the base call in the
            // constructor initializer executes first.
            this._text = i_text;
            // The font is built from the structure's font name, style, size and color plus a
            // constant fourth argument.
            this._pmFont = new CDtPMFont(i_fontName, i_pmFontStyle, i_pmFontSize, 0/*Always 0*/, i_pmFontColor);
            this._frameStyle = CDtIwdPageObjectConverter.ToDtPMFrameStyle(i_pmFrameStyle);
            // The angle type and the free angle are read independently; nothing here makes one
            // depend on the other.
            this._angleType = CDtIwdPageObjectConverter.ToDtPMAngleType(i_pmAngleType);
            // Convert.ToInt32 on a short always succeeds, so for example -45 stays -45.
            this._freeAngle = Convert.ToInt32(i_pmFreeAngle);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmTextWaterMarkStructure">Text Watermark Information(Unicode)</param>
        internal CDtPMWaterMarkText(ref DT_PM_WATERMARK_TEXT_W i_pmTextWaterMarkStructure)
            : this(i_pmTextWaterMarkStructure.Name,
                    i_pmTextWaterMarkStructure.Effect,
                    i_pmTextWaterMarkStructure.XOffset,
                    i_pmTextWaterMarkStructure.YOffset,
                    i_pmTextWaterMarkStructure.Text,
                    i_pmTextWaterMarkStructure.FrameStyle,
                    i_pmTextWaterMarkStructure.AngleType,
                    i_pmTextWaterMarkStructure.FreeAngle,
                    i_pmTextWaterMarkStructure.FontName,
                    i_pmTextWaterMarkStructure.FontStyle,
                    i_pmTextWaterMarkStructure.FontSize,
                    i_pmTextWaterMarkStructure.FontColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmTextWaterMarkStructure">Text Watermark Information(Ansi)</param>
        internal CDtPMWaterMarkText(ref DT_PM_WATERMARK_TEXT_A i_pmTextWaterMarkStructure)
            : this(i_pmTextWaterMarkStructure.Name,
                    i_pmTextWaterMarkStructure.Effect,
                    i_pmTextWaterMarkStructure.XOffset,
                    i_pmTextWaterMarkStructure.YOffset,
                    i_pmTextWaterMarkStructure.Text,
                    i_pmTextWaterMarkStructure.FrameStyle,
                    i_pmTextWaterMarkStructure.AngleType,
                    i_pmTextWaterMarkStructure.FreeAngle,
                    i_pmTextWaterMarkStructure.FontName,
                    i_pmTextWaterMarkStructure.FontStyle,
                    i_pmTextWaterMarkStructure.FontSize,
                    i_pmTextWaterMarkStructure.FontColor)
        { }

        #endregion
    }

    /// <summary>
    /// Image Watermark Information Class
    /// </summary>
    public class CDtPMWaterMarkImage : CDtPMWaterMarkBase
    {
        #region Private Member

        private string _sourceFilePath;
        /// <summary>
        /// Mapped from a short code by the converter; None on the default path.
        /// </summary>
        private DtPMImageSizeType _imageSizeType;
        /// <summary>
        /// Widened from a short; it is zero on the default path and is not scaled here.
        /// </summary>
        private int _imageZoomRate;

        #endregion


        #region Public Method

        /// <summary>
        /// Image File Path
        /// </summary>
        public string SourceFilePath
        {
            get
            {
                return this._sourceFilePath;
            }
        }

        /// <summary>
        /// Image Scale Type
        /// </summary>
        public DtPMImageSizeType ImageSizeType
        {
            get
            {
                return this._imageSizeType;
            }
        }

        /// <summary>
        /// Image Magnification
        /// </summary>
        public int ImageZoomRate
        {
            get
            {
                return this._imageZoomRate;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMWaterMarkImage()
        {
            // Applied after the base defaults, so the file path starts as String.Empty rather than
            // null.
            this._sourceFilePath = String.Empty;
            this._imageSizeType = DtPMImageSizeType.None;
            this._imageZoomRate = 0;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_name">ID</param>
        /// <param name="i_pmEffect">Pseudo Tightning Effect</param>
        /// <param name="i_pmXOffset">Horizontal Output Offset</param>
        /// <param name="i_pmYOffset">Vertical Output Offset</param>
        /// <param name="i_filePath">Image File Path</param>
        /// <param name="i_pmImageSizeType">Image Scale Type</param>
        /// <param name="i_pmImageZoomRate">Image Magnification</param>
        internal CDtPMWaterMarkImage(string i_name,
                                            short i_pmEffect,
                                            short i_pmXOffset,
                                            short i_pmYOffset,
                                            string i_filePath,
                                            short i_pmImageSizeType,
                                            short i_pmImageZoomRate)
            : base(i_name, i_pmEffect, i_pmXOffset, i_pmYOffset)
        {
            // Copied as given; the path is neither checked nor opened here.
            this._sourceFilePath = i_filePath;
            // The size type and the zoom value are stored independently; no code here chooses
            // which of the two applies.
            this._imageSizeType = CDtIwdPageObjectConverter.ToDtPMImageSizeType(i_pmImageSizeType);
            // Convert.ToInt32 cannot overflow from a short, so a zoom value of 150 stays 150.
            this._imageZoomRate = Convert.ToInt32(i_pmImageZoomRate);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmImageWaterMarkStructure">Image Watermark Information(Unicode)</param>
        internal CDtPMWaterMarkImage(ref DT_PM_WATERMARK_IMAGE_W i_pmImageWaterMarkStructure)
            : this(i_pmImageWaterMarkStructure.Name,
                    i_pmImageWaterMarkStructure.Effect,
                    i_pmImageWaterMarkStructure.XOffset,
                    i_pmImageWaterMarkStructure.YOffset,
                    i_pmImageWaterMarkStructure.SourceFilePath,
                    i_pmImageWaterMarkStructure.ImageSizeType,
                    i_pmImageWaterMarkStructure.ImageZoomRate)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmImageWaterMarkStructure">Image Watermark Information(Ansi)</param>
        internal CDtPMWaterMarkImage(ref DT_PM_WATERMARK_IMAGE_A i_pmImageWaterMarkStructure)
            : this(i_pmImageWaterMarkStructure.Name,
                    i_pmImageWaterMarkStructure.Effect,
                    i_pmImageWaterMarkStructure.XOffset,
                    i_pmImageWaterMarkStructure.YOffset,
                    i_pmImageWaterMarkStructure.SourceFilePath,
                    i_pmImageWaterMarkStructure.ImageSizeType,
                    i_pmImageWaterMarkStructure.ImageZoomRate)
        { }

        #endregion
    }
}
