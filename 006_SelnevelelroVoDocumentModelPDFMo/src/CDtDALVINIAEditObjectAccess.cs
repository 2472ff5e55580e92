/*
 * Wraps one edit object from the CPDFL wrapper and offers typed reads and writes for its text,
 * shape, line, image, group and bates-number forms. Fixed-point values are converted to doubles,
 * and WPF page coordinates are converted to and from CPDFL points. Most methods cast the held
 * object to the concrete type they need and call the API. A CIwAPIException goes to
 * CDtPDFError.SupportCPDFLAPIException; any other exception is logged and rethrown. Type-dependent
 * methods first ask GetEditObjectType and skip kinds they do not handle. Groups and bates numbers
 * are walked recursively through new CDtDALVINIAContentsEditorAccess instances whose children are
 * again objects of this class.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel {
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;

    /// <summary>
    /// 
    /// </summary>
    internal class CDtDALVINIAEditObjectAccess : CDtPDFError {
        /// <summary>
        /// 
        /// </summary>
        private CIwDALVINIAEditObject m_editObject;

        /// <summary>
        /// 
        /// </summary>
        internal CDtDALVINIAEditObjectAccess(CIwDALVINIAEditObject i_dalviniaEditObject, int i_editObjectID, CDtPDFError i_parent)
            : base(i_parent) {
            // Stores the wrapped API object and the caller's ID, while the parent goes to the
            // CDtPDFError base. The object is not checked for null, so a null object makes each
            // later API call throw; the general catch blocks log that exception and rethrow it.
            this.m_editObject = i_dalviniaEditObject;
            // ObjectID has a private setter, so this constructor is the only place that sets it,
            // replacing the -1 initializer.
            this.ObjectID = i_editObjectID;
        }

        /// <summary>
        /// 
        /// </summary>
        private int m_editObjectID = -1;

        /// <summary>
        /// 
        /// </summary>
        internal int ObjectID {
            // The ID is only stored and returned; nothing in this class reads it to decide
            // anything.
            get {
                return this.m_editObjectID;
            }
            private set {
                this.m_editObjectID = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal IwEditObjectType GetEditObjectType() {
            // Unknown is returned when an API exception is handed to SupportCPDFLAPIException and
            // control comes back here. GetColor, SetColor, SetTransparency, GetContentsEditor and
            // the list builders switch on this result, so Unknown makes them do nothing.
            IwEditObjectType type = IwEditObjectType.Unknown;
            // SUPPORT CPDFL API EXCEPTION
            try {
                type = this.m_editObject.GetObjectType();
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return type;
        }

        /// <summary>
        /// 
        /// </summary>
        internal CDtPDFTextInfo GetEditTextInfo(DtDataExclusion i_dataExclusion) {
            // Starts from a fresh CDtPDFTextInfo, so fields skipped by the exclusion flags, or not
            // reached before a handled API exception, keep their defaults in the returned object.
            CDtPDFTextInfo textInfo = new CDtPDFTextInfo();
            // SUPPORT CPDFL API EXCEPTION
            try {
                // The held object must be a text element. For any other kind the as-cast yields
                // null, and the first member call throws a NullReferenceException, which the
                // general catch logs and rethrows.
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;

                // ====== テキスト情報取得 ======
                if (0x08 != (0x08 & ((int)i_dataExclusion))) {
                    // フォント名取得
                    string fontName = string.Empty;
                    // The font block runs only when bit 0x08 of i_dataExclusion is clear, while
                    // the text string and rotation further down are always read. o_index receives
                    // an index from each range query and is reused by the four calls without being
                    // read afterwards.
                    int o_index = int.MinValue;
                    // The 0 and -1 range arguments are the same pair that every text query and
                    // setter in this class passes.
                    textElement.GetFontName(0, -1, ref fontName, ref o_index);
                    textInfo.FontName = fontName;

                    // フォントスタイル取得
                    IwFontStyle fontStyle = IwFontStyle.FontType_Unknown;
                    textElement.GetFontStyle(0, -1, ref fontStyle, ref o_index);
                    // Only two flags are derived here. Unknown and any unlisted style fall to the
                    // default branch and give neither bold nor italic, the same as Regular.
                    switch (fontStyle) {
                        case IwFontStyle.FontType_Bold:
                            textInfo.IsBold = true; textInfo.IsItalic = false;
                            break;
                        case IwFontStyle.FontType_BoldItalic:
                            textInfo.IsBold = true; textInfo.IsItalic = true;
                            break;
                        case IwFontStyle.FontType_Italic:
                            textInfo.IsBold = false; textInfo.IsItalic = true;
                            break;
                        case IwFontStyle.FontType_Regular:
                            textInfo.IsBold = false; textInfo.IsItalic = false;
                            break;
                        default:
                            textInfo.IsBold = false; textInfo.IsItalic = false;
                            break;
                    }

                    // フォントサイズ取得
                    IW_DALVINIA_FIXED fontSize = 0;
                    textElement.GetFontSize(0, -1, ref fontSize, ref o_index);
                    // Rounds to three decimal places. A converted size of 10.12345 becomes
                    // 10123.45, Math.Round gives 10123 (exact midpoints go to the even neighbour),
                    // and FontSize is 10.123.
                    textInfo.FontSize = Math.Round((CIwTypeConverter.FixedToDouble((int)fontSize)) * 1000) / 1000;

                    // フォントカラー取得
                    uint fontColor = 0;
                    textElement.GetTextColor(0, -1, ref fontColor, ref o_index);
                    // The unsigned color is reinterpreted as int, so in an unchecked context a
                    // value above int.MaxValue becomes negative while keeping its bits.
                    textInfo.FontColor = (int)fontColor;

                    //透過色(テキスト)設定
                    IW_DALVINIA_FIXED fillAlpha = 0;
                    IW_DALVINIA_FIXED strokeAlpha = 0;
                    IwBlendMode blendMode = IwBlendMode.BlendMode_Normal;
                    // Only the fill alpha is kept as TextTransparency. The stroke alpha and blend
                    // mode are read but not stored.
                    textElement.GetTransparency(ref fillAlpha, ref strokeAlpha, ref blendMode);
                    textInfo.TextTransparency = CIwTypeConverter.FixedToDouble((int)fillAlpha);

                }

                // テキスト取得
                textInfo.Text = textElement.GetString();

                //Rotate取得
                IW_DALVINIA_FIXED fxRotateAngle = 0;
                // The rotation is read even when the font block is excluded, and it is converted
                // to double without the three-decimal rounding applied to the font size.
                textElement.GetRotate(ref fxRotateAngle);
                textInfo.RotateAngle = CIwTypeConverter.FixedToDouble((int)fxRotateAngle);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return textInfo;
        }

        /// <summary>
        /// 
        /// </summary>
        internal CDtPDFCircumFigureInfo GetEditCircumFigureInfo() {
            // A handled API exception returns whatever was filled in so far, with the rest of the
            // fields left at their defaults.
            CDtPDFCircumFigureInfo circumFigure = new CDtPDFCircumFigureInfo();
            // SUPPORT CPDFL API EXCEPTION
            try {
                //図形種別判定
                IwEditObjectType type = this.m_editObject.GetObjectType();
                // Square is the fallback. Rectangle and every kind not tested below map to Square,
                // RoundRect maps to Round, Ellipse to Oval, and Line to None.
                StampBoxTypes manuType = StampBoxTypes.Square;
                if (IwEditObjectType.RoundRect == type) {
                    manuType = StampBoxTypes.Round;
                } else if (IwEditObjectType.Ellipse == type) {
                    manuType = StampBoxTypes.Oval;
                } else if (IwEditObjectType.Line == type) {
                    manuType = StampBoxTypes.None;
                }
                circumFigure.CircumFigureType = manuType;

                // These defaults survive when the object is not one of the four shape kinds, or
                // when the drawing mode lacks the stroke or fill bit. In those cases the style is
                // LineStyle_Any, the width is 0 and both colors are 0.
                IwLineStyle lineStyle = IwLineStyle.LineStyle_Any;
                IW_DALVINIA_FIXED linewidth = 0;
                uint lineColor = 0;
                uint fillColor = 0;
                IW_DALVINIA_FIXED fillAlpha = 0;
                IW_DALVINIA_FIXED strokeAlpha = 0;
                IwBlendMode blendMode = IwBlendMode.BlendMode_Unknown;

                // ====== 図形情報取得 ======
                switch (type) {
                    case IwEditObjectType.Rectangle:
                    case IwEditObjectType.Ellipse:
                    case IwEditObjectType.RoundRect:
                    case IwEditObjectType.Line:
                        //線スタイル取得
                        this.m_editObject.GetLineStyle(ref lineStyle);
                        //線の太さ
                        this.m_editObject.GetLineWidth(ref linewidth);

                        //描画モード取得
                        IwDrawingMode drawingMode = IwDrawingMode.DrawMode_Invisible;
                        // The drawing mode is treated as flags. Testing (flag & mode) == flag
                        // checks each bit on its own, so a mode with both bits reads both colors,
                        // and an invisible mode reads neither and leaves both colors at 0.
                        this.m_editObject.GetDrawingMode(ref drawingMode);
                        if (IwDrawingMode.DrawMode_Stroke == (IwDrawingMode.DrawMode_Stroke & drawingMode)) {
                            //線の色取得
                            this.m_editObject.GetLineColor(ref lineColor);
                        }
                        if (IwDrawingMode.DrawMode_Fill == (IwDrawingMode.DrawMode_Fill & drawingMode)) {
                            //塗りの色取得
                            this.m_editObject.GetFillColor(ref fillColor);
                        }
                        break;
                }

                //透過色設定
                this.m_editObject.GetTransparency(ref fillAlpha, ref strokeAlpha, ref blendMode);

                // Transparency is fetched for every object kind, unlike the line values. The line
                // style is translated by CDtDALVINIAAccessCommon.ConvertToELROVOLineTypes, and
                // both colors are stored as int by the same unchecked reinterpretation used for
                // text color.
                circumFigure.BorderlineStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineTypes(lineStyle);
                circumFigure.LineWidth = CIwTypeConverter.FixedToDouble((int)linewidth);
                circumFigure.StrokeColor24Bit = (int)lineColor;
                circumFigure.FillColor24Bit = (int)fillColor;

                //透過色
                circumFigure.TransFill = CIwTypeConverter.FixedToDouble((int)fillAlpha);
                // Fill and stroke alpha are kept separately here, whereas GetEditTextInfo and
                // GetTransparency keep only the fill alpha.
                circumFigure.TransStroke = CIwTypeConverter.FixedToDouble((int)strokeAlpha);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return circumFigure;
        }

        /// <summary>
        /// 
        /// </summary>
        internal CDtPDFLineInfo GetEditLineInfo(Size i_pageSize) {
            // On a handled API exception the object is returned with its start and end points at
            // their defaults.
            CDtPDFLineInfo lineInfo = new CDtPDFLineInfo();
            // SUPPORT CPDFL API EXCEPTION
            try {
                // The held object must be a line element; for any other kind the cast yields null
                // and the position call throws, which is logged and rethrown.
                CIwDALVINIAEditLine lineEle = this.m_editObject as CIwDALVINIAEditLine;

                IW_DALVINIA_FIXED xStart = 0;
                IW_DALVINIA_FIXED yStart = 0;
                lineEle.GetStartPosition(ref xStart, ref yStart);
                CIwDALVINIAFixedPoint fxStartPt = new CIwDALVINIAFixedPoint();
                fxStartPt.X = xStart;
                fxStartPt.Y = yStart;

                // Each raw fixed pair is packed into a CIwDALVINIAFixedPoint so that
                // CDtPDFModelCommon.ConvertToWPFPoint can map it into WPF page space using
                // i_pageSize.
                lineInfo.StartPoint = CDtPDFModelCommon.ConvertToWPFPoint(fxStartPt, i_pageSize);

                IW_DALVINIA_FIXED xEnd = 0;
                IW_DALVINIA_FIXED yEnd = 0;
                lineEle.GetEndPosition(ref xEnd, ref yEnd);
                CIwDALVINIAFixedPoint fxEndPt = new CIwDALVINIAFixedPoint();
                fxEndPt.X = xEnd;
                fxEndPt.Y = yEnd;

                lineInfo.EndPoint = CDtPDFModelCommon.ConvertToWPFPoint(fxEndPt, i_pageSize);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return lineInfo;
        }

        /// <summary>
        /// 
        /// </summary>
        internal bool IsAppropriateResourceName(){
            // The result is true only when the image resource name equals "Im0" under the ordinal,
            // case-sensitive comparison of the string == operator. A null, empty or different name
            // gives false, as does a handled API exception.
            bool b_Ret = false;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Requires an image element; for other kinds the cast yields null and the call
                // throws, which is logged and rethrown.
                CIwDALVINIAEditImage imageElement = this.m_editObject as CIwDALVINIAEditImage;
                string name = imageElement.GetResourceName();
                if (!String.IsNullOrEmpty(name)) {
                    if ("Im0" == name) {
                        b_Ret = true;
                    }
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return b_Ret;
        }

        /// <summary>
        /// 
        /// </summary>
        internal double GetRotate() {
            // Works on any object kind because it calls the base object, and it returns 0.0 when
            // an API exception is handled. The fixed angle goes through the same conversion used
            // for text rotation.
            double d_Ret = 0.0;
            // SUPPORT CPDFL API EXCEPTION
            try {
                IW_DALVINIA_FIXED fxRotateAngle = 0;
                this.m_editObject.GetRotate(ref fxRotateAngle);
                d_Ret = CIwTypeConverter.FixedToDouble((int)fxRotateAngle);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return d_Ret;
        }

        /// <summary>
        /// Result of GetCharState. CharSpacingValue holds the spacing runs or stays null when there
        /// are none, and isOverThresholds tells whether the running total of advance changes was
        /// ever non-zero.
        /// </summary>
        internal struct Dt_CharSpacingStatus {
            public CIwCharState[] CharSpacingValue;
            public bool isOverThresholds;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_mapTextElementWriteOffset"></param>
        /// <param name="i_fontSize"></param>
        /// <returns></returns>
        internal Dt_CharSpacingStatus GetCharState(IList<Rect> i_mapTextElementWriteOffset, Double i_fontSize) {
            // Compares each character's current advance with its earlier width in
            // i_mapTextElementWriteOffset. The difference divided by font size becomes a spacing,
            // and neighbouring characters with equal non-zero spacing are grouped into
            // CIwCharState runs flagged ValidCharState_Spacing. Example at font size 10 with
            // shifts 1, 1, 0, 2: the spacings are 0.1, 0.1, 0 and 0.2, giving runs 0..1 with
            // fxSpacing -0.1 and 3..3 with -0.2, because index 2 closes the first run.
            Dt_CharSpacingStatus returnObj = new Dt_CharSpacingStatus();
            // SUPPORT CPDFL API EXCEPTION
            try {
                IwValidCharStateFlag state = IwValidCharStateFlag.ValidCharState_Spacing;
                CIwCharState[] retVal = null;
                returnObj.isOverThresholds = false;

                // テキスト取得
                CIwDALVINIAEditText text = this.m_editObject as CIwDALVINIAEditText;

                // 移動元ペンのX座標取得
                IW_DALVINIA_FIXED baseval = 0;

                // threshold is a running sum of shifts. Only whether it is non-zero is ever
                // tested.
                double threshold = 0;
                // work is the run being built; null means no run is open.
                CIwCharState work = null;

                // A null advance array skips the loop entirely, leaving both result fields at
                // their defaults.
                IW_DALVINIA_FIXED[] text_Advance = null;
                Collection<CIwCharState> charState = new Collection<CIwCharState>();

                text_Advance = text.GetCharAdvanceWidth();
                if (null != text_Advance) {
                    // _length ends up as the last index processed: the smaller of the advance
                    // count and the offset count, minus one. Five advances and three offsets give
                    // 2, so indices 0 to 2 are visited. Zero offsets give -1 and the loop never
                    // runs.
                    int _length = (text_Advance.Length) - 1;
                    // 移動前テキストエレメントデバイス非依存座標のリストよりも大きい(GetCharAdvanceWidthは2回呼ばれて全角文字の場合は幅が二つ取れるため)
                    if (_length >= i_mapTextElementWriteOffset.Count) {
                        _length = i_mapTextElementWriteOffset.Count - 1;
                    }
                    // 文字間隔平均値算出
                    for (int idx = 0; _length >= idx; idx++) {
                        // 移動後の文字間隔を取る
                        double fx_Advan = CIwTypeConverter.FixedToDouble((int)text_Advance[idx]);

                        // 移動前の文字間隔を取得してpt単位に変換する
                        double fx_BaseAdv = 0;
                        {
                            // 移動前の文字間隔をデバイス依存単位ptに変換
                            Rect writeOffset = i_mapTextElementWriteOffset[idx];
                            // The earlier width comes from the rect's Width. It is converted from
                            // device pixels by CIwUnitConverter.DevPixelToPt and then passed
                            // through the same FixedToDouble used for the current advance before
                            // the two are subtracted.
                            fx_BaseAdv = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(writeOffset.Width));
                        }

                        // 移動量
                        double shift = fx_Advan - fx_BaseAdv;

                        // 移動量を足し算しておき、最後に移動前要素数で割る
                        threshold = threshold + shift;


                        // フォントサイズで移動量を割ると
                        IW_DALVINIA_FIXED valspac = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(shift / i_fontSize);
                        // breakPoint has three states: true starts a new run, false extends the
                        // open run, and null closes it. A zero spacing always gives null. A value
                        // different from baseval gives true, and since baseval starts at 0 the
                        // first non-zero spacing always starts a run. A value equal to baseval
                        // gives false while a run is open, or true when none is, so spacings 0.1,
                        // 0, 0.1 produce two separate runs.
                        bool? breakPoint = false;
                        if ((IW_DALVINIA_FIXED)0 == valspac) {
                            breakPoint = null;
                        } else {
                            // 移動前のX
                            if (baseval == valspac) {
                                if (null == work) {
                                    baseval = valspac;
                                    breakPoint = true;
                                }
                            } else {
                                baseval = valspac;
                                breakPoint = true;
                            }
                        }

                        // trueの時は新しい値 falseの時は前の値を継続
                        if (true == breakPoint) {
                            // Starting a run first stores the open one. Consecutive different
                            // spacings such as 0.1 then 0.2 therefore give two single-character
                            // runs.
                            if (work == null) {
                                work = new CIwCharState();
                            } else {
                                charState.Add(work);
                                work = null;
                                work = new CIwCharState();
                            }
                            work.ValidStateFlag = (uint)state;
                            // The stored spacing is the negated per-font-size shift. A shift of 1
                            // at font size 10 gives 0.1, stored as -0.1; the negation is done on
                            // the fixed value's int form.
                            work.fxSpacing = (IW_DALVINIA_FIXED)(-(int)baseval);
                            work.lStartIndex = idx;
                            work.lEndIndex = idx;
                        } else {
                            // 前の値を継続
                            if (false == breakPoint) {
                                // This branch always has an open run, because false is left in
                                // place only when the spacing matches baseval and work is not
                                // null.
                                work.lEndIndex = idx;
                            } else {
                                if (null != work) {
                                    charState.Add(work);
                                    work = null;
                                }
                            }
                        }
                        // 最後の要素で作業薄がnullでない場合
                        if (idx.Equals(_length) && null != work) {
                            // A run still open at the last processed index is flushed here so it
                            // is not lost; runs closed by a zero spacing were already added.
                            charState.Add(work);
                            work = null;
                        }

                        // 元の長さと差があったら閾値を超えたと判断
                        if (false == returnObj.isOverThresholds && (0.0 < Math.Abs(threshold))) {
                            // Set once and never cleared. It becomes true as soon as the running
                            // sum is non-zero after any character, even if later shifts cancel it
                            // out. For example, shifts 1 then -1 set it at the first character.
                            returnObj.isOverThresholds = true;
                        }


                    }
                }
                // 個数チェックしてnullを回避する
                if (0 != charState.Count) {

                    // Runs are copied into an array only when at least one exists.
                    // CharSpacingValue therefore stays null for empty text, a null advance array,
                    // or spacings that are all zero.
                    retVal = new CIwCharState[charState.Count];
                    charState.CopyTo(retVal, 0);
                    returnObj.CharSpacingValue = retVal;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnObj;
        }

        /// <summary>
        /// 
        /// </summary>
        internal string GetEditTextString() {
            // Returns an empty string when an API exception is handled. The held object must be a
            // text element, as in the other text methods.
            string text = string.Empty;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // テキスト取得
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                text = textElement.GetString();
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return text;
        }

        /// <summary>
        /// 
        /// </summary>
        internal string GetEditTextString(ref IwGetString o_status) {
            string text = string.Empty;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // テキスト取得
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // Unlike the parameterless overload, this passes o_status through by ref, so the
                // caller gets the status the API reports along with the text.
                text = textElement.GetString(ref o_status);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return text;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetEditTextString(string i_text, CIwCharState i_charState) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;

                // テキストの長さを自前で数えて送る
                int i_charNum = StringInfo.ParseCombiningCharacters(i_text).Length;

                // ParseCombiningCharacters returns the start index of each text element, so its
                // Length counts text elements rather than UTF-16 units. For example, "e" followed
                // by a combining acute and then "a" is three chars but two elements, and a
                // surrogate pair counts as one. A null i_text throws ArgumentNullException, which
                // is logged and rethrown.
                textElement.ReplaceTxt(0, -1, i_text, i_charNum, i_charState);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal string GetEditTextFontName() {
            // Returns an empty string on a handled API exception. It runs the same range query as
            // GetEditTextInfo and discards the index output.
            string fontName = string.Empty;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // テキスト取得
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // フォント名取得
                int o_index = int.MinValue;
                textElement.GetFontName(0, -1, ref fontName, ref o_index);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return fontName;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetEditTextFontName(string i_fontName) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // テキスト取得
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // フォント名設定
                textElement.SetFontName(0, -1, i_fontName);
            } catch (CIwAPIException ex) {
                // A rejected name reaches SupportCPDFLAPIException here. This method returns
                // nothing, so its caller gets no failure signal from it.
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal double GetEditTextFontSize() {
            // double.MinValue is returned when an API exception is handled, which sets that case
            // apart from any real size. Otherwise the size is rounded to three decimals exactly as
            // in GetEditTextInfo.
            double dbjFontSize = double.MinValue;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // テキスト取得
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // フォントサイズ取得
                int o_index = int.MinValue;
                IW_DALVINIA_FIXED fixFontSize = 0;
                textElement.GetFontSize(0, -1, ref fixFontSize, ref o_index);
                dbjFontSize = Math.Round((CIwTypeConverter.FixedToDouble((int)fixFontSize)) * 1000) / 1000;
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return dbjFontSize;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetEditTextFontSize(double i_fontSize) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // DoubleToFixed converts the size directly, with none of the three-decimal
                // rounding the getters apply. The value is applied over the same 0, -1 range.
                textElement.SetFontSize(0, -1, (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_fontSize));
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal DtPdfFontStyle GetEditTextFontStyle() {
            // Returns None on a handled API exception. The style mapping is left to
            // CDtDALVINIAAccessCommon.ConvertToPDFFontStyle, unlike GetEditTextInfo, which derives
            // bold and italic flags itself.
            DtPdfFontStyle returnType = DtPdfFontStyle.None;
            // SUPPORT CPDFL API EXCEPTION
            try {
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // フォントスタイル取得
                IwFontStyle iwFontStyle = IwFontStyle.FontType_Unknown;
                int o_index = int.MinValue;
                textElement.GetFontStyle(0, -1, ref iwFontStyle, ref o_index);
                returnType = CDtDALVINIAAccessCommon.ConvertToPDFFontStyle(iwFontStyle);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return returnType;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetEditTextFontStyle(DtPdfFontStyle i_fontStyle) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // フォントスタイル設定
                textElement.SetFontStyle(0, -1, CDtDALVINIAAccessCommon.ConvertToCPDFLFontStyle(i_fontStyle));
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetTextState(CIwTextState i_textState) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                // The state object is passed to the text element as is, without being inspected or
                // copied here.
                textElement.SetTextState(i_textState);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal void MoveEditObject(IW_DALVINIA_FIXED i_moveX, IW_DALVINIA_FIXED i_moveY) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // The offsets are already in the fixed type, and the move is applied to any object
                // kind without a type check.
                this.m_editObject.MoveObject(i_moveX, i_moveY);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetClipArea(Rect i_clipArea, Size i_pageSize) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // ConvertToCPDFLCircumRect maps the WPF rect into CPDFL fixed coordinates using
                // the page size. Its edges are then passed in left, top, right, bottom order.
                CIwDALVINIAFixedRect clip = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_clipArea, i_pageSize);
                this.m_editObject.SetClip(clip.Left, clip.Top, clip.Right, clip.Bottom);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal uint GetColor() {
            // Only text objects report a color. Every other kind, shapes included, returns 0, as
            // does a handled API exception.
            uint color = 0;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // オブジェクトの区分
                IwEditObjectType type = this.GetEditObjectType();
                // GetEditObjectType handles its own API exceptions, so an Unknown result here
                // simply falls into the default branch.
                switch (type) {
                    case IwEditObjectType.Text:
                        CIwDALVINIAEditText t = this.m_editObject as CIwDALVINIAEditText;
                        uint c = 0;
                        int objIndex = int.MinValue;
                        t.GetTextColor(0, -1, ref c, ref objIndex);
                        color = c;
                        break;
                    default:
                        break;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return color;
        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetColor(uint i_color) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // オブジェクトの区分
                IwEditObjectType type = this.GetEditObjectType();
                // The four shape kinds get their line color set and text gets its text color over
                // the 0, -1 range. Groups and all other kinds are left unchanged without any
                // error.
                switch (type) {
                    case IwEditObjectType.Rectangle:
                    case IwEditObjectType.RoundRect:
                    case IwEditObjectType.Line:
                    case IwEditObjectType.Ellipse:
                        this.m_editObject.SetLineColor(i_color);
                        break;
                    case IwEditObjectType.Text:
                        CIwDALVINIAEditText t = this.m_editObject as CIwDALVINIAEditText;
                        t.SetTextColor(0, -1, i_color);
                        break;
                    default:
                        break;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fillColor"></param>
        internal void SetFillColor(uint i_fillColor) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // No type check is made here, so the fill color is sent to whatever object is
                // held.
                this.m_editObject.SetFillColor(i_fillColor);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        internal void SetTransparency(IW_DALVINIA_FIXED i_transparency) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // オブジェクトの区分
                IwEditObjectType type = this.GetEditObjectType();
                // The same value is used for both fill and stroke alpha, with normal blending.
                // Only the seven listed kinds are changed, and any other kind is skipped silently.
                switch (type) {
                    case IwEditObjectType.PolyShape:
                    case IwEditObjectType.Text:
                    case IwEditObjectType.RoundRect:
                    case IwEditObjectType.Line:
                    case IwEditObjectType.Group:
                    case IwEditObjectType.Ellipse:
                    case IwEditObjectType.Rectangle:
                        this.m_editObject.SetTransparency(i_transparency, i_transparency, IwBlendMode.BlendMode_Normal);
                        break;
                    default:
                        break;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        internal double GetTransparency() {
            // Only the fill alpha is returned; stroke alpha and mode are discarded. The result is
            // 0.0 when an API exception is handled.
            double d_val = 0.0;
            // SUPPORT CPDFL API EXCEPTION
            try {
                IW_DALVINIA_FIXED fillAlpha = new IW_DALVINIA_FIXED();
                IW_DALVINIA_FIXED strokeAlpha = new IW_DALVINIA_FIXED();
                IwBlendMode mode = new IwBlendMode();
                this.m_editObject.GetTransparency(ref fillAlpha, ref strokeAlpha, ref mode);
                d_val = CIwTypeConverter.FixedToDouble((int)fillAlpha);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return d_val;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal CDtDALVINIAContentsEditorAccess GetContentsEditor() {
            // Returns null for kinds other than group and bates number. Each call builds a new
            // access object with this instance as its parent, using PattarnMatching_Non.
            CDtDALVINIAContentsEditorAccess contentsEditor = null;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // オブジェクトの区分
                IwEditObjectType type = this.GetEditObjectType();
                switch (type) {
                    case IwEditObjectType.Group:
                        CIwDALVINIAEditGroup grp = this.m_editObject as CIwDALVINIAEditGroup;
                        IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                        contentsEditor = new CDtDALVINIAContentsEditorAccess(grp.GetContentsEditor(ref option), this);
                        break;
                    case IwEditObjectType.BatesNumber:
                        CIwDALVINIAEditBatesNumber btg = this.m_editObject as CIwDALVINIAEditBatesNumber;
                        IwPatternMatchingOption option1 = IwPatternMatchingOption.PattarnMatching_Non;
                        contentsEditor = new CDtDALVINIAContentsEditorAccess(btg.GetContentsEditor(ref option1), this);
                        break;
                    default:
                        break;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return contentsEditor;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_pageSize"></param>
        /// <param name="i_patternMatching"></param>
        /// <param name="o_manuscriptTextList"></param>
        /// <exception cref="CIwAPIException">
        /// </exception>
        public void GetManuscriptCharInfoList(Size i_pageSize, IwPatternMatchingOption i_patternMatching, IList<CDtManuscriptCharInfoList> o_manuscriptTextList) {
            // オブジェクトの区分
            IwEditObjectType type = this.GetEditObjectType();
            // There is no try block in this method, so API exceptions from the queries below
            // propagate to the caller. Only those raised inside GetEditObjectType are handled
            // there.
            switch (type) {
                case IwEditObjectType.Text:
                    CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;

                    int charNum = 0;
                    // Nothing is added when GetCharNum returns false, so the output entries need
                    // not correspond one to one with the text objects visited.
                    if (textElement.GetCharNum(ref charNum)) {

                        string iw_text = textElement.GetString();
                        bool counting = true;
                        // counting is turned off when the string is empty or its length differs
                        // from the character count, since then iw_text[idx] cannot be matched to
                        // character idx. In that case every character gets a quad, whitespace
                        // included.
                        if (string.IsNullOrEmpty(iw_text) || iw_text.Length != charNum) {

                            counting = false;
                        }

                        // 文字列座標取得(文字単位の矩形、rotate等も反映された1文字ずつのCIwDQuad)
                        CDtManuscriptCharInfoList charInfoList = new CDtManuscriptCharInfoList();
                        // ObjectIndex is the entry's position in the output list. That list is
                        // shared across the whole recursive walk, so indices run 0, 1, 2 and so on
                        // across nested groups in visit order.
                        charInfoList.ObjectIndex = o_manuscriptTextList.Count;
                        charInfoList.Alloc(charNum);

                        for (int idx = 0; charNum > idx; idx++) {
                            if (counting && Char.IsWhiteSpace(iw_text[idx])) {
                                // Whitespace characters get a null slot instead of geometry, which
                                // keeps slot idx aligned with character idx.
                                charInfoList.SetCharAreaInfo(idx, (CDtCharInfo)null);
                            } else {
                                CIwDQuad[] dqArr = null;

                                // Only the first quad returned for the one-character range
                                // idx..idx is used. Its four corners are each mapped into WPF page
                                // space.
                                dqArr = textElement.GetCharQuad(idx, idx);

                                CDtCharInfo charInfo = new CDtCharInfo();
                                charInfo.Quad = new CDtQuad();
                                charInfo.Quad.LeftTop = CDtPDFModelCommon.ConvertToWPFPoint(dqArr[0].TopLeftX, dqArr[0].TopLeftY, i_pageSize);
                                charInfo.Quad.RightTop = CDtPDFModelCommon.ConvertToWPFPoint(dqArr[0].TopRightX, dqArr[0].TopRightY, i_pageSize);
                                charInfo.Quad.LeftBottom = CDtPDFModelCommon.ConvertToWPFPoint(dqArr[0].BottomLeftX, dqArr[0].BottomLeftY, i_pageSize);
                                charInfo.Quad.RightBottom = CDtPDFModelCommon.ConvertToWPFPoint(dqArr[0].BottomRightX, dqArr[0].BottomRightY, i_pageSize);

                                //横書き文字はtrue、縦書き文字(@で始まるフォント)はfalse
                                string fontName = string.Empty;
                                int fontIndex = 0;
                                charInfo.isHorizonCharcter = true;
                                // A character is marked vertical only when GetFontName succeeds,
                                // reports fontIndex 1, and the name's first character is '@'.
                                // IndexOf('@', 0, 1) searches position 0 only.
                                if (textElement.GetFontName(idx, idx, ref fontName, ref fontIndex) && fontIndex == 1 && !string.IsNullOrEmpty(fontName) && fontName.IndexOf('@', 0, 1) == 0) {
                                    charInfo.isHorizonCharcter = false;
                                }

                                charInfoList.SetCharAreaInfo(idx, charInfo);
                            }
                        }
                        o_manuscriptTextList.Add(charInfoList);
                    }
                    break;
                case IwEditObjectType.Group:
                    CIwDALVINIAEditGroup group = this.m_editObject as CIwDALVINIAEditGroup;
                    // i_patternMatching is passed to GetContentsEditor by ref, so any value
                    // written back is what the children receive in their recursive calls.
                    CDtDALVINIAContentsEditorAccess contentEditor1 = new CDtDALVINIAContentsEditorAccess(group.GetContentsEditor(ref i_patternMatching), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in contentEditor1.GetEditObjects()) {
                        editObject.GetManuscriptCharInfoList(i_pageSize, i_patternMatching, o_manuscriptTextList);
                    }
                    break;
                case IwEditObjectType.BatesNumber:
                    CIwDALVINIAEditBatesNumber batesNumber = this.m_editObject as CIwDALVINIAEditBatesNumber;
                    // Bates-number contents are walked exactly like a group's, appending to the
                    // same shared output list.
                    CDtDALVINIAContentsEditorAccess contentEditor2 = new CDtDALVINIAContentsEditorAccess(batesNumber.GetContentsEditor(ref i_patternMatching), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in contentEditor2.GetEditObjects()) {
                        editObject.GetManuscriptCharInfoList(i_pageSize, i_patternMatching, o_manuscriptTextList);
                    }

                    break;
                case IwEditObjectType.Unknown:
                default:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_patternMatching"></param>
        /// <param name="io_objectIndex"></param>
        /// <param name="i_manuscriptTextInfo"></param>
        /// <param name="o_editTextList"></param>
        /// <param name="io_findIndex"></param>
        public void GetDALVINIAEditTextList(IwPatternMatchingOption i_patternMatching, ref int io_objectIndex, IList<CDtManuscriptTextInfo> i_manuscriptTextInfo, CIwDALVINIAEditText[] o_editTextList, ref int io_findIndex) {
            // オブジェクトの区分
            IwEditObjectType type = this.GetEditObjectType();
            // This method has no try block either. io_objectIndex and io_findIndex are shared
            // across the whole recursive walk, so the caller starts them and reads their final
            // values.
            switch (type) {
                case IwEditObjectType.Text:
                    CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                    // Each text element is assigned to every remaining entry whose Index equals
                    // the current object index, at the same position in o_editTextList. That array
                    // must therefore be at least as long as i_manuscriptTextInfo.
                    for (int idx = io_findIndex; idx < i_manuscriptTextInfo.Count; idx++) {
                        if (i_manuscriptTextInfo[idx].Index == io_objectIndex) {
                            // The scan starts at io_findIndex, and each match moves it forward by
                            // one, so entries before it are never revisited. With Index values 0,
                            // 0, 2, the first text fills slots 0 and 1, the second text matches
                            // nothing, and the third fills slot 2.
                            o_editTextList[idx] = textElement;
                            // LIST格納個数を更新
                            io_findIndex = io_findIndex + 1;
                        }
                    }
                    // 再帰検索用加算
                    io_objectIndex = io_objectIndex + 1;
                    // io_objectIndex advances once for every text element visited, matched or not,
                    // so it counts text elements in visit order.
                    break;
                case IwEditObjectType.Group:
                    CIwDALVINIAEditGroup group = this.m_editObject as CIwDALVINIAEditGroup;
                    CDtDALVINIAContentsEditorAccess contentEditor1 = new CDtDALVINIAContentsEditorAccess(group.GetContentsEditor(ref i_patternMatching), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in contentEditor1.GetEditObjects()) {
                        editObject.GetDALVINIAEditTextList(i_patternMatching, ref io_objectIndex, i_manuscriptTextInfo, o_editTextList, ref io_findIndex);
                        // Stops walking this group's remaining children once io_findIndex reaches
                        // the entry count. Enclosing levels check the same condition after this
                        // call returns, so the whole walk ends early.
                        if (i_manuscriptTextInfo.Count <= io_findIndex) {
                            break;
                        }
                    }
                    break;
                case IwEditObjectType.BatesNumber:
                    CIwDALVINIAEditBatesNumber batesNumber = this.m_editObject as CIwDALVINIAEditBatesNumber;
                    CDtDALVINIAContentsEditorAccess contentEditor2 = new CDtDALVINIAContentsEditorAccess(batesNumber.GetContentsEditor(ref i_patternMatching), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in contentEditor2.GetEditObjects()) {
                        editObject.GetDALVINIAEditTextList(i_patternMatching, ref io_objectIndex, i_manuscriptTextInfo, o_editTextList, ref io_findIndex);
                        if (i_manuscriptTextInfo.Count <= io_findIndex) {
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal IList<CIwDALVINIAEditText> GetDALVINIAEditTextList() {
            // Collects every text element depth-first, with nested group and bates-number children
            // in visit order. There is no try block, and the contents editors are opened with
            // PattarnMatching_Non.
            List<CIwDALVINIAEditText> textList = new List<CIwDALVINIAEditText>();

            IwEditObjectType type = this.m_editObject.GetObjectType();
            switch (type) {
                case IwEditObjectType.Text:
                    CIwDALVINIAEditText textElement = this.m_editObject as CIwDALVINIAEditText;
                    textList.Add(textElement);
                    break;
                case IwEditObjectType.Group:
                    IwPatternMatchingOption option1 = IwPatternMatchingOption.PattarnMatching_Non;
                    CDtDALVINIAContentsEditorAccess group = new CDtDALVINIAContentsEditorAccess(
                                                        (this.m_editObject as CIwDALVINIAEditGroup).GetContentsEditor(ref option1), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in group.GetEditObjects()) {
                        // Each child call returns the List built by this same method, so the
                        // as-cast to List succeeds.
                        List<CIwDALVINIAEditText> childTexts = editObject.GetDALVINIAEditTextList() as List<CIwDALVINIAEditText>;
                        textList.AddRange(childTexts.ToArray());
                    }
                    break;
                // Shading and Unknown add nothing. Kinds not named in the switch fall out of it
                // and add nothing either.
                case IwEditObjectType.Shading: break;    //[すでに未対応]
                case IwEditObjectType.Unknown: break;     //[すでに未対応]
                case IwEditObjectType.BatesNumber:
                    IwPatternMatchingOption option2 = IwPatternMatchingOption.PattarnMatching_Non;
                    CDtDALVINIAContentsEditorAccess batesTxt = new CDtDALVINIAContentsEditorAccess(
                                                           (this.m_editObject as CIwDALVINIAEditBatesNumber).GetContentsEditor(ref option2), this);
                    foreach (CDtDALVINIAEditObjectAccess editObject in batesTxt.GetEditObjects()) {
                        List<CIwDALVINIAEditText> childTexts = editObject.GetDALVINIAEditTextList() as List<CIwDALVINIAEditText>;
                        textList.AddRange(childTexts.ToArray());
                    }
                    break;
            }
            return textList;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fxRotateAngle"></param>
        internal bool SetRotate(IW_DALVINIA_FIXED i_fxRotateAngle) {
            bool b_Ret = false;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Returns the API's own success flag, or false when an API exception is handled.
                b_Ret = this.m_editObject.SetRotate(i_fxRotateAngle);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return b_Ret;
        }

        /// <summary>
        /// 
        /// </summary>
        internal CIwDQuad GetEditObjectBBox() {
            CIwDQuad dqDevBBox = new CIwDQuad();
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Uses the one-argument GetBBox form. A handled API exception returns the freshly
                // constructed quad.
                this.m_editObject.GetBBox(ref dqDevBBox);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return dqDevBBox;
        }
        /// <summary>
        /// 
        /// </summary>
        internal CIwDQuad GetEditObjectBBoxWithoutClipArea() {
            CIwDQuad dqDevBBox = new CIwDQuad();
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Passes false as GetBBox's second argument; otherwise this works like
                // GetEditObjectBBox.
                this.m_editObject.GetBBox(ref dqDevBBox, false);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return dqDevBBox;
        }

        /// <summary>
        /// 
        /// </summary>
        internal CIwDALVINIAFixedRect GetEditObjectDBox() {
            CIwDALVINIAFixedRect resultRect = null;
            // SUPPORT CPDFL API EXCEPTION
            try {
                IW_DALVINIA_FIXED left = 0;
                IW_DALVINIA_FIXED top = 0;
                IW_DALVINIA_FIXED right = 0;
                IW_DALVINIA_FIXED bottom = 0;
                // The rect is created before the API call. When GetDBox returns false, or throws
                // an API exception that is handled, the new rect is returned without the four
                // edges being copied into it.
                resultRect = new CIwDALVINIAFixedRect();
                if (this.m_editObject.GetDBox(ref left, ref top, ref right, ref bottom)) {
                    resultRect.Left = left;
                    resultRect.Top = top;
                    resultRect.Right = right;
                    resultRect.Bottom = bottom;
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return resultRect;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_hitPosition"></param>
        /// <param name="i_pageSize"></param>
        internal bool IsHit(System.Windows.Point i_hitPosition, Size i_pageSize) {
            bool b_IsHit = false;
            // SUPPORT CPDFL API EXCEPTION
            try {
                // The WPF point is mapped into CPDFL fixed coordinates using the page size. The
                // hit tolerance is 5 device pixels, converted by DevPixelToPoint and then to the
                // fixed type.
                CIwDALVINIAFixedPoint fxPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_hitPosition, i_pageSize);
                IW_DALVINIA_FIXED fxdX = fxPoint.X, fxdY = fxPoint.Y, fxdRange;
                fxdRange = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed((CDtPDFModelCommon.DevPixelToPoint(5)));
                // オブジェクトのヒットテスト
                b_IsHit = this.m_editObject.IsHit(fxdX, fxdY, fxdRange);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return b_IsHit;
        }

        /// <summary>
        /// Round rectangle's corner radius
        /// </summary>
        /// <param name="o_radiusX"></param>
        /// <param name="o_radiusY"></param>
        internal void GetRoundRectRadius(ref IW_DALVINIA_FIXED o_radiusX, ref IW_DALVINIA_FIXED o_radiusY) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Writes directly into the caller's ref arguments, and requires a round-rectangle
                // element. If an API exception is handled, those arguments may be left as the
                // caller passed them.
                CIwDALVINIAEditRoundRect roundRect = this.m_editObject as CIwDALVINIAEditRoundRect;
                roundRect.GetRoundRadius(ref o_radiusX, ref o_radiusY);
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_optionalContent"></param>
        internal void SetOptionalContent(CIwDALVINIAOptionalContent i_optionalContent) {
            // SUPPORT CPDFL API EXCEPTION
            try {
                // Applies only to groups. Any other kind makes the cast yield null and is skipped
                // without error.
                CIwDALVINIAEditGroup group = this.m_editObject as CIwDALVINIAEditGroup;
                if (group != null) {
                    group.SetOptionalContent(i_optionalContent);
                }
            } catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_batesNumberData"></param>
        internal CDtDALVINIAPieceInfoAccess CreatePieceInfo(CIwBatesNumberData i_batesNumberData) {
            CDtDALVINIAPieceInfoAccess pieceInfo = null;
            try {
                // Returns a new piece-info wrapper parented to this instance for groups, and null
                // for any other kind or when an API exception is handled.
                CIwDALVINIAEditGroup group = this.m_editObject as CIwDALVINIAEditGroup;
                if (group != null) {
                    pieceInfo = new CDtDALVINIAPieceInfoAccess(group.CreatePieceInfo(i_batesNumberData), this);
                }
            }
            catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return pieceInfo;
        }
        /// <summary>
        /// 
        /// </summary>
        internal CDtDALVINIAPieceInfoAccess GetPieceInfo() {
            CDtDALVINIAPieceInfoAccess pieceInfo = null;
            try {
                CIwDALVINIAEditGroup group = this.m_editObject as CIwDALVINIAEditGroup;
                if (group != null) {
                    // Returns null when the object is not a group or when the group reports no
                    // piece info. Otherwise the API object is wrapped with this instance as its
                    // parent.
                    CIwDALVINIAPieceInfo dalviniaPieceInfo = group.GetPieceInfo();
                    if (dalviniaPieceInfo != null) {
                        pieceInfo = new CDtDALVINIAPieceInfoAccess(dalviniaPieceInfo, this);
                    }
                }
            }
            catch (CIwAPIException ex) {
                CDtPDFError.SupportCPDFLAPIException(ex);
            }
            catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return pieceInfo;
        }
    }
}
