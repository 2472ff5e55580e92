/*
 * Holds one saved "favorite" annotation child: a settings object, a set of plain double positions,
 * sizes and a rotation value, two rich-text paragraph lists and an ink stroke list. The class
 * CDtFavoriteAnnotationChildData is filled either through its full constructor or through its
 * property setters and the three Set methods. ToXml then turns that state into an XML fragment
 * string. The numbers are formatted with the invariant culture. The paragraph and ink lists are
 * first rendered to XML strings by the private static helpers, and the settings object contributes
 * its own XML as raw markup. ToString builds a separate, culture-dependent one-line dump for
 * logging.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.Favorite
{
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.FileControl.CDtDefines;

    /// <summary>
    /// お気に入り設定の子情報クラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFavoriteAnnotationChildData
    {
        /// <summary>
        /// 描画オブジェクト情報
        /// </summary>
        private CDtAbstractAnnotationSettings _annotationSettings;

        /// <summary>
        /// X位置
        /// </summary>
        private double _x;

        /// <summary>
        /// Y位置
        /// </summary>
        private double _y;

        /// <summary>
        /// テキストメモの文言X位置
        /// </summary>
        private double _textMemoTextX;

        /// <summary>
        /// テキストメモの文言Y位置
        /// </summary>
        private double _textMemoTextY;

        /// <summary>
        /// テキストメモの線X位置
        /// </summary>
        private double _textMemoLineX;

        /// <summary>
        /// テキストメモの線Y位置
        /// </summary>
        private double _textMemoLineY;

        /// <summary>
        /// 備考X位置
        /// </summary>
        private double _popupX;

        /// <summary>
        /// 備考Y位置
        /// </summary>
        private double _popupY;

        /// <summary>
        /// 線の始点X位置
        /// </summary>
        private double _lineStartX;

        /// <summary>
        /// 線の始点Y位置
        /// </summary>
        private double _lineStartY;

        /// <summary>
        /// 線の折点X位置
        /// </summary>
        private double _lineRefractionX;

        /// <summary>
        /// 線の折点Y位置
        /// </summary>
        private double _lineRefractionY;

        /// <summary>
        /// 線の終点X位置
        /// </summary>
        private double _lineEndX;

        /// <summary>
        /// 線の終点Y位置
        /// </summary>
        private double _lineEndY;

        /// <summary>
        /// コネクタの高さ
        /// </summary>
        private double _height;

        /// <summary>
        /// コネクタの幅
        /// </summary>
        private double _width;

        /// <summary>
        /// テキストメモの文言の高さ
        /// </summary>
        private double _textMemoTextHeight;

        /// <summary>
        /// テキストメモの文言の幅
        /// </summary>
        private double _textMemoTextWidth;

        /// <summary>
        /// テキストメモの線の高さ
        /// </summary>
        private double _textMemoLineHeight;

        /// <summary>
        /// テキストメモの線の幅
        /// </summary>
        private double _textMemoLineWidth;

        /// <summary>
        /// 備考の高さ
        /// </summary>
        private double _popupHeight;

        /// <summary>
        /// 備考の幅
        /// </summary>
        private double _popupWidth;

        /// <summary>
        /// 回転角度
        /// </summary>
        private double _rotateRatio;

        #region Public

        /// <summary>
        /// 描画オブジェクト情報のプロパティ
        /// </summary>
        public CDtAbstractAnnotationSettings AnnotationSettings
        {
            // The setter accepts null with no check, unlike the full constructor. A null value
            // here makes ToXml return an empty string instead of throwing.
            get
            {
                return this._annotationSettings;
            }

            set
            {
                this._annotationSettings = value;
            }
        }

        /// <summary>
        /// X位置のプロパティ
        /// </summary>
        public double X
        {
            get
            {
                return this._x;
            }

            set
            {
                this._x = value;
            }
        }

        /// <summary>
        /// Y位置のプロパティ
        /// </summary>
        public double Y
        {
            get
            {
                return this._y;
            }

            set
            {
                this._y = value;
            }
        }

        /// <summary>
        /// テキストメモの文言X位置のプロパティ
        /// </summary>
        public double TextMemoTextX
        {
            get
            {
                return this._textMemoTextX;
            }

            set
            {
                this._textMemoTextX = value;
            }
        }

        /// <summary>
        /// テキストメモの文言Y位置のプロパティ
        /// </summary>
        public double TextMemoTextY
        {
            get
            {
                return this._textMemoTextY;
            }

            set
            {
                this._textMemoTextY = value;
            }
        }

        /// <summary>
        /// テキストメモの線X位置のプロパティ
        /// </summary>
        public double TextMemoLineX
        {
            get
            {
                return this._textMemoLineX;
            }

            set
            {
                this._textMemoLineX = value;
            }
        }

        /// <summary>
        /// テキストメモの線Y位置のプロパティ
        /// </summary>
        public double TextMemoLineY
        {
            get
            {
                return this._textMemoLineY;
            }

            set
            {
                this._textMemoLineY = value;
            }
        }

        /// <summary>
        /// 備考X位置のプロパティ
        /// </summary>
        public double PopupX
        {
            get
            {
                return this._popupX;
            }

            set
            {
                this._popupX = value;
            }
        }

        /// <summary>
        /// 備考Y位置のプロパティ
        /// </summary>
        public double PopupY
        {
            get
            {
                return this._popupY;
            }

            set
            {
                this._popupY = value;
            }
        }

        /// <summary>
        /// 線の始点X位置のプロパティ
        /// </summary>
        public double LineStartX
        {
            get
            {
                return this._lineStartX;
            }

            set
            {
                this._lineStartX = value;
            }
        }

        /// <summary>
        /// 線の始点Y位置のプロパティ
        /// </summary>
        public double LineStartY
        {
            get
            {
                return this._lineStartY;
            }

            set
            {
                this._lineStartY = value;
            }
        }

        /// <summary>
        /// 線の折点X位置のプロパティ
        /// </summary>
        public double LineRefractionX
        {
            get
            {
                return this._lineRefractionX;
            }

            set
            {
                this._lineRefractionX = value;
            }
        }

        /// <summary>
        /// 線の折点Y位置のプロパティ
        /// </summary>
        public double LineRefractionY
        {
            get
            {
                return this._lineRefractionY;
            }

            set
            {
                this._lineRefractionY = value;
            }
        }

        /// <summary>
        /// 線の終点X位置のプロパティ
        /// </summary>
        public double LineEndX
        {
            get
            {
                return this._lineEndX;
            }

            set
            {
                this._lineEndX = value;
            }
        }

        /// <summary>
        /// 線の終点Y位置のプロパティ
        /// </summary>
        public double LineEndY
        {
            get
            {
                return this._lineEndY;
            }

            set
            {
                this._lineEndY = value;
            }
        }

        /// <summary>
        /// コネクタの高さのプロパティ
        /// </summary>
        public double Height
        {
            get
            {
                return this._height;
            }

            set
            {
                this._height = value;
            }
        }

        /// <summary>
        /// コネクタの幅のプロパティ
        /// </summary>
        public double Width
        {
            get
            {
                return this._width;
            }

            set
            {
                this._width = value;
            }
        }

        /// <summary>
        /// テキストメモの文言の高さのプロパティ
        /// </summary>
        public double TextMemoTextHeight
        {
            get
            {
                return this._textMemoTextHeight;
            }

            set
            {
                this._textMemoTextHeight = value;
            }
        }

        /// <summary>
        /// テキストメモの文言の幅のプロパティ
        /// </summary>
        public double TextMemoTextWidth
        {
            get
            {
                return this._textMemoTextWidth;
            }

            set
            {
                this._textMemoTextWidth = value;
            }
        }

        /// <summary>
        /// テキストメモの線の高さのプロパティ
        /// </summary>
        public double TextMemoLineHeight
        {
            get
            {
                return this._textMemoLineHeight;
            }

            set
            {
                this._textMemoLineHeight = value;
            }
        }

        /// <summary>
        /// テキストメモの線の幅のプロパティ
        /// </summary>
        public double TextMemoLineWidth
        {
            get
            {
                return this._textMemoLineWidth;
            }

            set
            {
                this._textMemoLineWidth = value;
            }
        }

        /// <summary>
        /// 備考の高さのプロパティ
        /// </summary>
        public double PopupHeight
        {
            get
            {
                return this._popupHeight;
            }

            set
            {
                this._popupHeight = value;
            }
        }

        /// <summary>
        /// 備考の幅のプロパティ
        /// </summary>
        public double PopupWidth
        {
            get
            {
                return this._popupWidth;
            }

            set
            {
                this._popupWidth = value;
            }
        }

        /// <summary>
        /// 回転角度のプロパティ
        /// </summary>
        public double RotateRatio
        {
            get
            {
                return this._rotateRatio;
            }

            set
            {
                this._rotateRatio = value;
            }
        }

        /// <summary>
        /// 本文のパラグラフ一覧のプロパティ
        /// </summary>
        public IList<CDtRichTextParagraphInfo> TextParagraphList
        {
            // The setter is private, so after construction this list can only be replaced through
            // SetTextParagraphList. The reference is stored as given, so later changes the caller
            // makes to the same list object show up in ToXml output.
            get;
            private set;
        }

        /// <summary>
        /// 備考のパラグラフ一覧のプロパティ
        /// </summary>
        public IList<CDtRichTextParagraphInfo> PopupParagraphList
        {
            // Replaced only through the constructor or SetPopupParagraphList. It may be null, in
            // which case makeXmlFromParagraph yields an empty string for the PopupTextParagraph
            // element.
            get;
            private set;
        }

        /// <summary>
        /// 手書きインクストロークのプロパティ
        /// </summary>
        public IList<CDtInkStroke> InkStrokeList
        {
            // Replaced only through the constructor or SetInkStrokeList. Null and an empty list
            // both serialize to an empty InkStrokeList value, because makeXmlFromInkStrokeList
            // skips both cases.
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFavoriteAnnotationChildData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settings">描画オブジェクト情報</param>
        /// <param name="i_x">X位置</param>
        /// <param name="i_y">Y位置</param>
        /// <param name="i_textMemoTextX">テキストメモの文言X位置</param>
        /// <param name="i_textMemoTextY">テキストメモの文言Y位置</param>
        /// <param name="i_textMemoLineX">テキストメモの線X位置</param>
        /// <param name="i_textMemoLineY">テキストメモの線Y位置</param>
        /// <param name="i_popupX">備考X位置</param>
        /// <param name="i_popupY">備考Y位置</param>
        /// <param name="i_lineStartX">線の始点X位置</param>
        /// <param name="i_lineStartY">線の始点Y位置</param>
        /// <param name="i_lineRefractionX">線の折点X位置</param>
        /// <param name="i_lineRefractionY">線の折点Y位置</param>
        /// <param name="i_lineEndX">線の終点X位置</param>
        /// <param name="i_lineEndY">線の終点Y位置</param>
        /// <param name="i_height">コネクタの高さ</param>
        /// <param name="i_width">コネクタの幅</param>
        /// <param name="i_textMemoTextHeight">テキストメモの文言の高さ</param>
        /// <param name="i_textMemoTextWidth">テキストメモの文言の幅</param>
        /// <param name="i_textMemoLineHeight">テキストメモの線の高さ</param>
        /// <param name="i_textMemoLineWidth">テキストメモの線の幅</param>
        /// <param name="i_popupHeight">備考の高さ</param>
        /// <param name="i_popupWidth">備考の幅</param>
        /// <param name="i_rotateRatio">回転角度</param>
        /// <param name="i_textParagraphList">本文のパラグラフ一覧</param>
        /// <param name="i_popupParagraphList">備考のパラグラフ一覧</param>
        /// <param name="i_inkStrokeList">手書きインクストローク</param>
        public CDtFavoriteAnnotationChildData(CDtAbstractAnnotationSettings i_settings, double i_x, double i_y, double i_textMemoTextX, double i_textMemoTextY, double i_textMemoLineX, double i_textMemoLineY, double i_popupX, double i_popupY, double i_lineStartX, double i_lineStartY, double i_lineRefractionX, double i_lineRefractionY, double i_lineEndX, double i_lineEndY, double i_height, double i_width, double i_textMemoTextHeight, double i_textMemoTextWidth, double i_textMemoLineHeight, double i_textMemoLineWidth, double i_popupHeight, double i_popupWidth, double i_rotateRatio, IList<CDtRichTextParagraphInfo> i_textParagraphList, IList<CDtRichTextParagraphInfo> i_popupParagraphList, IList<CDtInkStroke> i_inkStrokeList)
        {
            // The try/finally pairs the start log with an end log. The end entry is written even
            // when the null check below throws.
            try
            {
                // Every argument, including the three list references, is passed to the logger as
                // a format argument, so each is rendered with whatever its ToString gives. For a
                // constructor, GetCurrentMethod().Name is ".ctor".
                CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteAnnotationChildData." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}" +
                    "{20}, {21}, {22}, {23}, {24}, {25}, {26}", i_settings, i_x, i_y, i_textMemoTextX, i_textMemoTextY, i_textMemoLineX, i_textMemoLineY, i_popupX, i_popupY, i_lineStartX, i_lineStartY, i_lineRefractionX, i_lineRefractionY, i_lineEndX, i_lineEndY, i_height, i_width, i_textMemoTextHeight, i_textMemoTextWidth, i_textMemoLineHeight, i_textMemoLineWidth, i_popupHeight, i_popupWidth, i_rotateRatio, i_textParagraphList, i_popupParagraphList, i_inkStrokeList);

                // 引数のチェック
                if (null == i_settings)
                {
                    // Only the settings argument is checked. A null settings object would leave
                    // ToXml with nothing to serialize, so construction fails here: the exception
                    // message is logged first, then the exception is thrown.
                    ArgumentNullException argNullException = new ArgumentNullException("i_settings");
                    CDtDefines.LOGGER.LogError("{0}", argNullException.Message);
                    throw argNullException;
                }

                // The positions, sizes and rotation value are stored exactly as passed, with no
                // range checks. Negative, zero, NaN or infinite values are all accepted and later
                // written to XML unchanged.
                this._annotationSettings = i_settings;
                this._x = i_x;
                this._y = i_y;
                this._textMemoTextX = i_textMemoTextX;
                this._textMemoTextY = i_textMemoTextY;
                this._textMemoLineX = i_textMemoLineX;
                this._textMemoLineY = i_textMemoLineY;
                this._popupX = i_popupX;
                this._popupY = i_popupY;
                this._lineStartX = i_lineStartX;
                this._lineStartY = i_lineStartY;
                this._lineRefractionX = i_lineRefractionX;
                this._lineRefractionY = i_lineRefractionY;
                this._lineEndX = i_lineEndX;
                this._lineEndY = i_lineEndY;
                this._height = i_height;
                this._width = i_width;
                this._textMemoTextHeight = i_textMemoTextHeight;
                this._textMemoTextWidth = i_textMemoTextWidth;
                this._textMemoLineHeight = i_textMemoLineHeight;
                this._textMemoLineWidth = i_textMemoLineWidth;
                this._popupHeight = i_popupHeight;
                this._popupWidth = i_popupWidth;
                this._rotateRatio = i_rotateRatio;

                // The three lists are assigned by reference and may each be null. The private
                // setters are used here so the constructor and the Set methods are the only ways
                // to change them.
                this.TextParagraphList = i_textParagraphList;
                this.PopupParagraphList = i_popupParagraphList;
                this.InkStrokeList = i_inkStrokeList;
            }
            finally
            {
                // Runs after both normal completion and the ArgumentNullException. The log
                // therefore always shows a matching end entry for the start entry above.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteAnnotationChildData." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// クラスの文字列化(ログ出力用)
        /// </summary>
        /// <returns>クラスの文字列</returns>
        public override string ToString()
        {
            // Builds a log-only text. It is not the inverse of ToXml, and it uses the current
            // culture rather than the invariant one.
            StringBuilder sb = new StringBuilder();

            // メンバの文字列化
            sb.AppendFormat(CultureInfo.CurrentCulture, "AnnotationSettings: {0},", AnnotationSettings);

            // The numbers are formatted with CultureInfo.CurrentCulture. For example, a Height of
            // 12.5 appears as "Height: 12.5," under an English culture but as "Height: 12,5,"
            // under a culture that uses a decimal comma.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Height: {0},", Height);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineEndX: {0},", LineEndX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineEndY: {0},", LineEndY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineRefractionX: {0},", LineRefractionX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineRefractionY: {0},", LineRefractionY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineStartX: {0},", LineStartX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "LineStartY: {0},", LineStartY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "PopupHeight: {0},", PopupHeight);
            sb.AppendFormat(CultureInfo.CurrentCulture, "PopupWidth: {0},", PopupWidth);
            sb.AppendFormat(CultureInfo.CurrentCulture, "PopupX: {0},", PopupX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "PopupY: {0},", PopupY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "RotateRatio: {0},", RotateRatio);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoLineHeight: {0},", TextMemoLineHeight);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoLineWidth: {0},", TextMemoLineWidth);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoLineX: {0},", TextMemoLineX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoLineY: {0},", TextMemoLineY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoTextHeight: {0},", TextMemoTextHeight);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoTextWidth: {0}", TextMemoTextWidth);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoTextX: {0}", TextMemoTextX);
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextMemoTextY: {0}", TextMemoTextY);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Width: {0}", Width);
            sb.AppendFormat(CultureInfo.CurrentCulture, "X: {0}", X);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Y: {0}", Y);
            // The two paragraph lists are passed whole to AppendFormat, so the output is whatever
            // the list object's own ToString returns, not the individual paragraphs. A null list
            // gives an empty value after the label.
            sb.AppendFormat(CultureInfo.CurrentCulture, "TextParagraphList: {0}", TextParagraphList);
            sb.AppendFormat(CultureInfo.CurrentCulture, "PopupParagraphList: {0}", PopupParagraphList);

            // Inkストロークリストは要素ごとに文字列化する
            StringBuilder sbInkStroke = new StringBuilder("InkStrokeList: ");
            // StringBuilder.Append with a null object appends nothing. A null list therefore
            // leaves just the "InkStrokeList: " label, the same text an empty list produces.
            if (null == InkStrokeList)
            {
                sbInkStroke.Append(InkStrokeList);
            }
            else
            {
                // Each stroke is written through its own ToString followed by a comma. For two
                // strokes rendered as "a" and "b", the result is "InkStrokeList: a,b," with a
                // trailing comma.
                foreach (CDtInkStroke inkStroke in InkStrokeList)
                {
                    sbInkStroke.Append(inkStroke.ToString());
                    sbInkStroke.Append(",");
                }
            }

            // The ink text is built in its own builder and appended last. It therefore always ends
            // the returned string, after PopupParagraphList.
            sb.Append(sbInkStroke);

            return sb.ToString();
        }

        /// <summary>
        /// xmlへの変換処理
        /// </summary>
        /// <returns>xml文字列</returns>
        public string ToXml()
        {
            // Stays empty when no settings object is set. Callers get "" rather than an exception
            // or a partial element in that case.
            string retStr = string.Empty;

            try
            {
                // 描画オブジェクト情報を渡されているか
                if (null != this._annotationSettings)
                {
                    // The fragment is built in memory and returned as a string. Nothing is written
                    // to a file or stream here.
                    StringBuilder sb = new StringBuilder();

                    // xmlの設定
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // Auto conformance lets the writer produce a fragment: a single
                    // FavoriteAnnotationChildData element, without a WriteStartDocument call. This
                    // lets the string be embedded into a larger document by the caller.
                    settings.ConformanceLevel = ConformanceLevel.Auto;
                    settings.Encoding = Encoding.UTF8;
                    // Indentation only affects whitespace between elements. Changing it alters the
                    // exact string but not the element structure.
                    settings.Indent = true;

                    // 変換する
                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        // 子情報開始
                        writer.WriteStartElement(FavoriteAnnotationSettingTags.FavoriteAnnotationChildData.ToString());

                        // InvariantCulture keeps the decimal point fixed regardless of the user's
                        // locale. For example, 12.5 is always written as "12.5", so a reader
                        // parsing with the invariant culture gets the same value back. The write
                        // order here (positions, sizes, line points, rotation) differs from the
                        // field order and from ToString.
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.X.ToString(), this._x.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.Y.ToString(), this._y.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoTextX.ToString(), this._textMemoTextX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoTextY.ToString(), this._textMemoTextY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoLineX.ToString(), this._textMemoLineX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoLineY.ToString(), this._textMemoLineY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.PopupX.ToString(), this._popupX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.PopupY.ToString(), this._popupY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.Height.ToString(), this._height.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.Width.ToString(), this._width.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoTextHeight.ToString(), this._textMemoTextHeight.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoTextWidth.ToString(), this._textMemoTextWidth.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoLineHeight.ToString(), this._textMemoLineHeight.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextMemoLineWidth.ToString(), this._textMemoLineWidth.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.PopupHeight.ToString(), this._popupHeight.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.PopupWidth.ToString(), this._popupWidth.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineStartX.ToString(), this._lineStartX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineStartY.ToString(), this._lineStartY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineRefractionX.ToString(), this._lineRefractionX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineRefractionY.ToString(), this._lineRefractionY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineEndX.ToString(), this._lineEndX.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineEndY.ToString(), this._lineEndY.ToString(CultureInfo.InvariantCulture));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.RotateRatio.ToString(), this._rotateRatio.ToString(CultureInfo.InvariantCulture));
                        // makeXmlFromParagraph returns a complete XML string. That string is
                        // passed to WriteXmlString as an element value, so how it appears in the
                        // output is decided by that helper. A null TextParagraphList gives an
                        // empty string here.
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextParagraph.ToString(), makeXmlFromParagraph(this.TextParagraphList));
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.PopupTextParagraph.ToString(), makeXmlFromParagraph(this.PopupParagraphList));
                        // Ink strokes go through the same path as the paragraphs. A null or empty
                        // list gives "", and otherwise a run of sibling InkStroke elements is
                        // passed as the value.
                        CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.InkStrokeList.ToString(), makeXmlFromInkStrokeList(this.InkStrokeList));
                        // WriteRaw inserts the settings object's XML as markup without escaping or
                        // checking it. That string must therefore be well-formed on its own, and
                        // it lands as the last child before the closing tag. Any exception from
                        // the settings' ToXml reaches the catch below.
                        writer.WriteRaw(this._annotationSettings.ToXml());

                        // 子情報終了
                        writer.WriteEndElement();
                    }

                    // 紐付けする
                    retStr += sb.ToString();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, then rethrown with "throw;" so the original stack trace
                // is kept. A failure anywhere inside the writer block therefore reaches the caller
                // rather than returning a partial string.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Either the empty string (no settings) or the full fragment. No partial output is
            // returned, because failures rethrow.
            return retStr;
        }

        /// <summary>
        /// 本文のパラグラフ一覧のSetter
        /// </summary>
        /// <param name="i_list">引数</param>
        public void SetTextParagraphList(IList<CDtRichTextParagraphInfo> i_list)
        {
            // Public setter counterpart to the private property setter. It accepts null and keeps
            // the caller's list reference as is.
            this.TextParagraphList = i_list;
        }

        /// <summary>
        /// 備考のパラグラフ一覧のSetter
        /// </summary>
        /// <param name="i_list">引数</param>
        public void SetPopupParagraphList(IList<CDtRichTextParagraphInfo> i_list)
        {
            // Same rule as SetTextParagraphList, but for the popup list. A null value later
            // serializes as an empty PopupTextParagraph value.
            this.PopupParagraphList = i_list;
        }

        /// <summary>
        /// 手書きインクストロークのSetter
        /// </summary>
        /// <param name="i_list">引数</param>
        public void SetInkStrokeList(IList<CDtInkStroke> i_list)
        {
            // Stores the list reference without copying. Both null and an empty list lead to an
            // empty InkStrokeList value in ToXml.
            this.InkStrokeList = i_list;
        }

        /// <summary>
        /// リッチテキストボックス用のパラグラフリストをxmlに変換する
        /// </summary>
        /// <param name="i_paragraphList">変換するパラグラフリスト</param>
        /// <returns>xml文字列</returns>
        private static string makeXmlFromParagraph(IList<CDtRichTextParagraphInfo> i_paragraphList)
        {
            // Remains empty for a null list, so a missing list and an empty string look the same
            // to ToXml.
            string retStr = string.Empty;
            try
            {
                // 引数チェック
                if (null != i_paragraphList)
                {
                    // Uses its own builder and writer, separate from ToXml's, so the result is a
                    // standalone XML string that ToXml then passes on as a value.
                    StringBuilder sb = new StringBuilder();

                    // xmlの設定
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // Same writer settings as ToXml. With Auto conformance, the single
                    // ParagraphList element is written without a document declaration step.
                    settings.ConformanceLevel = ConformanceLevel.Auto;
                    settings.Encoding = Encoding.UTF8;
                    settings.Indent = true;

                    // 変換する
                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        // タグを開く
                        writer.WriteStartElement(FavoriteAnnotationSettingTags.ParagraphList.ToString());
                        // An empty but non-null list still produces the wrapper, as an empty
                        // ParagraphList element. This differs from the ink helper, which returns
                        // "" for an empty list.
                        foreach (CDtRichTextParagraphInfo para in i_paragraphList)
                        {
                            // 段落タグを開く
                            writer.WriteStartElement(FavoriteAnnotationSettingTags.Paragraph.ToString());

                            // 段落
                            CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.TextAlignment.ToString(), para.TextAlignment.ToString());
                            // LineHeight uses the invariant culture. TextAlignment uses the
                            // value's plain ToString, which for an enum is its member name.
                            CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineHeight.ToString(), para.LineHeight.ToString(CultureInfo.InvariantCulture));

                            // ラン一覧を開く
                            writer.WriteStartElement(FavoriteAnnotationSettingTags.RunList.ToString());
                            // Runs are written in list order, each as one Run element under
                            // RunList. A null RunList makes foreach throw a
                            // NullReferenceException, which is logged and rethrown by the catch
                            // below.
                            foreach (CDtRichTextRunInfo run in para.RunList)
                            {
                                // ラン
                                writeRichTextRunInfo(writer, run);
                            }

                            // ラン一覧を閉じる
                            writer.WriteEndElement();

                            // 段落を閉じる
                            writer.WriteEndElement();
                        }

                        // タグを閉じる
                        writer.WriteEndElement();
                    }

                    // Appends to the empty string, so the result is exactly the writer's output
                    // once the using block has disposed and flushed it.
                    retStr += sb.ToString();
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows with "throw;". The exception then passes through ToXml's own
                // catch as well and is logged a second time there.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Empty for a null list. Otherwise it is one ParagraphList element holding a Paragraph
            // element per entry.
            return retStr;
        }

        /// <summary>
        /// ラン情報を書き込む
        /// </summary>
        /// <param name="i_writer">書き込みライター</param>
        /// <param name="i_runInfo">ラン情報</param>
        private static void writeRichTextRunInfo(XmlWriter i_writer, CDtRichTextRunInfo i_runInfo)
        {
            // Writes into the caller's writer, so it must be called while an element such as
            // RunList is open. It returns nothing and leaves the writer positioned after the
            // closing Run tag.
            try
            {
                // A null FontSettings is not checked here. It would fail at the first font field
                // with a NullReferenceException, after the Run start tag and Text have already
                // been written.
                CDtRichTextFontSettingsInfo fontSettings = i_runInfo.FontSettings;
                // Every call emits exactly one Run element. Its closing tag is written at the end
                // of this method.
                i_writer.WriteStartElement(FavoriteAnnotationSettingTags.Run.ToString());

                // Only the run text goes through WriteXmlCData; every other field uses
                // WriteXmlString.
                CDtFileControlCommon.WriteXmlCData(i_writer, FavoriteAnnotationSettingTags.Text.ToString(), i_runInfo.Text);
                // FontColor is formatted with the invariant culture, like the numeric fields, so
                // the written text does not change with the user's locale.
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.FontColor.ToString(), fontSettings.FontColor.ToString(CultureInfo.InvariantCulture));
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.FontName.ToString(), fontSettings.FontName);
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.FontSize.ToString(), fontSettings.FontSize.ToString(CultureInfo.InvariantCulture));
                // bool.ToString ignores the format provider and yields "True" or "False". The four
                // style flags are therefore written as those two words.
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.IsBold.ToString(), fontSettings.IsBold.ToString(CultureInfo.InvariantCulture));
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.IsItalic.ToString(), fontSettings.IsItalic.ToString(CultureInfo.InvariantCulture));
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.IsStrikethrough.ToString(), fontSettings.IsStrikethrough.ToString(CultureInfo.InvariantCulture));
                CDtFileControlCommon.WriteXmlString(i_writer, FavoriteAnnotationSettingTags.IsUnderline.ToString(), fontSettings.IsUnderline.ToString(CultureInfo.InvariantCulture));

                // Closes the Run element opened above. Without it, the RunList closing call in
                // makeXmlFromParagraph would close Run instead, shifting the whole nesting.
                i_writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                // Logs and rethrows. The same exception is also logged by makeXmlFromParagraph and
                // then by ToXml as it propagates.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Inkストローク情報リストをxmlに変換する
        /// </summary>
        /// <param name="i_inkStrokeList">変換するInkストローク情報リスト</param>
        /// <returns>xml文字列</returns>
        private static string makeXmlFromInkStrokeList(IList<CDtInkStroke> i_inkStrokeList)
        {
            // Remains empty for a null or empty list. ToXml then writes an empty InkStrokeList
            // value.
            string retStr = string.Empty;
            try
            {
                // Both null and Count 0 are rejected here. Without the Count check, an empty list
                // would still produce an empty string, but only after creating a writer.
                if (null != i_inkStrokeList && 0 < i_inkStrokeList.Count)
                {
                    // Separate builder, so the strokes become a standalone string that ToXml
                    // passes as the InkStrokeList value.
                    StringBuilder sb = new StringBuilder();

                    // xmlの設定
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // There is no wrapper element in this helper. With two or more strokes the
                    // output has several top-level InkStroke elements, which Auto conformance
                    // allows as a fragment.
                    settings.ConformanceLevel = ConformanceLevel.Auto;
                    settings.Encoding = Encoding.UTF8;
                    settings.Indent = true;

                    // 変換する
                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        // Strokes are written in list order, one InkStroke element each, with no
                        // enclosing list element.
                        foreach (CDtInkStroke i_inkStroke in i_inkStrokeList)
                        {
                            // Inkストローク情報タグの開始
                            writer.WriteStartElement(FavoriteAnnotationSettingTags.InkStroke.ToString());

                            // The stroke's InkPoints is cast to IEnumerable<Point> and copied into
                            // a PointCollection. This is done so WPF's PointCollection formatting
                            // can be used for the text.
                            PointCollection pc = new PointCollection((IEnumerable<Point>)i_inkStroke.InkPoints);
                            // With the invariant culture, PointCollection writes each point as
                            // "x,y" separated by spaces. For example, points (1.5, 2) and (3, 4)
                            // become "1.5,2 3,4".
                            CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.InkPoints.ToString(), pc.ToString(CultureInfo.InvariantCulture));
                            // InkType uses its plain ToString, with no culture argument. Unlike
                            // the point text, its form does not depend on a culture.
                            CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.InkType.ToString(), i_inkStroke.InkType.ToString());

                            // Inkストローク情報タグの終了
                            writer.WriteEndElement();
                        }
                    }

                    // Appends the finished writer output, which is complete once the using block
                    // has flushed it.
                    retStr += sb.ToString();
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows with "throw;". ToXml's catch logs the same exception again on
                // its way out.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Empty for a null or empty list. Otherwise it is a sequence of InkStroke elements,
            // each holding InkPoints and InkType.
            return retStr;
        }
    }
}
