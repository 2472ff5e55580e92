/*
 * Describes how a run of characters is formatted: start and end index, a packed colour, spacing,
 * font size, style, name and stretch, baseline, underline and line-through widths and end points,
 * and horizontal and vertical alignment, with a ValidStateFlag alongside them. An instance is
 * built empty, or built from an IW_CHAR_STATE pointer that the constructor passes to FromUnmanaged
 * between start and end log entries. FreeUnmanaged takes such a pointer and brackets its work with
 * the same kind of log entries. Every property is a plain get/set over its field.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 文字列の状態をあらわします
    /// </summary>
    /// 
    public partial class CIwCharState
    {
        /// <summary>
        /// This logger is static and shared by every instance. The constructor and FreeUnmanaged
        /// both write to it.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Nothing in this class reads or updates this flag when other properties change. Setting
        /// FontName, for example, leaves ValidStateFlag as it was, so callers keep the two in step
        /// themselves.
        /// </summary>
        private uint _ValidStateFlag;

        // 開始インデックス
        private int _lStartIndex;
        // 終了インデックス
        private int _lEndIndex;
        // フォント色
        private uint _ulColor;
        // 文字間隔
        private IW_DALVINIA_FIXED _fxSpacing;
        // 文字サイズ
        private IW_DALVINIA_FIXED _fxFontSize;
        // フォントのスタイル
        private IwFontStyle _FontStyle;
        // フォント名
        private string _FontName;
        // フォントのベースライン
        private CIwDALVINIAFixedPoint _stBaseline;
        // 文字修飾
        private IwTextDecoration _eDecoration;
        // アンダーラインの幅
        private IW_DALVINIA_FIXED _fxUnderlineWidth;
        // アンダーラインの開始座標
        private CIwDALVINIAFixedPoint _stUnderlineStartPosition;
        // アンダーラインの終了座標
        private CIwDALVINIAFixedPoint _stUnderlineEndPosition;
        // 取り消し線の幅
        private IW_DALVINIA_FIXED _fxLineThroughWidth;
        // 取り消し線の開始座標
        private CIwDALVINIAFixedPoint _stLineThroughStartPosition;
        // 取り消し線の終了座標
        private CIwDALVINIAFixedPoint _stLineThroughEndPosition;
        // 水平方向の文字の配置
        private IwTextAlignment _HorizontalAlignment;
        // 垂直方向の文字の配置
        private IW_DALVINIA_FIXED _VerticalAlignment;
        // フォントの横方向の大きさ
        private IwFontStretch _FontStretch;

        /// <summary>
        /// Initializes an empty char state, to be filled through the properties (ValidStateFlag names the members set).
        /// </summary>
        public CIwCharState()
        {
        }

        /// <summary>
        /// UnManaged領域CharStateを指定して、CIwCharStateクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedCharState">UnManaged領域CharState</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwMarshalException">CIwMarshalExceptionをスローする</exception>
        public unsafe CIwCharState(IW_CHAR_STATE* i_unmanagedCharState)
        {
            // methodname is prefixed with the class name, so log entries read
            // CIwCharState.CIwCharState.
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "CIwCharState";

            try
            {
                // Logging comes first, so the start entry exists even if FromUnmanaged throws. The
                // pointer is logged as its address.
                s_logger.LogFunctionStart("CIwCharState." + methodname, "Argument1 = {0}", new object[] { new IntPtr(i_unmanagedCharState) });
                FromUnmanaged(i_unmanagedCharState);
            }
            catch (CIwMarshalException unmarshalException)
            {
                // Both catches rethrow the same exception object, so callers see the original
                // type. Nothing is wrapped here, unlike in FreeUnmanaged.
                marshalException = unmarshalException;
                throw marshalException;
            }
            catch (Exception exception)
            {
                logException = exception;
                throw logException;
            }
            finally
            {
                // This runs on success and on failure alike, so every start entry gets a matching
                // end entry.
                s_logger.LogFunctionEnd("CIwCharState." + methodname);
            }
        }

        /// <summary>
        /// メモリを開放して、ポインタを0に設定する
        /// </summary>
        /// <param name="io_unmanagedCharState">UnMangedのCIwCharState</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwMarshalException">CIwMarshalExceptionをスローする</exception>
        public static unsafe void FreeUnmanaged(IW_CHAR_STATE* io_unmanagedCharState)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "FreeUnmanaged";

            try
            {
                // The try block holds just the start log entry. The pointer is only turned into an
                // IntPtr for the log and is not dereferenced, so a null pointer does not fail
                // here.
                s_logger.LogFunctionStart("CIwCharState." + methodname, "Argument1 = {0}", new object[] { new IntPtr(io_unmanagedCharState) });
            }
            catch (CIwMarshalException unmarshalException)
            {
                marshalException = unmarshalException;
                throw marshalException;
            }
            catch (Exception exception)
            {
                // Any exception other than CIwMarshalException is wrapped, so callers see
                // CIwMarshalException, the documented failure type.
                logException = exception;
                marshalException = new CIwMarshalException(logException);
                throw marshalException;
            }
            finally
            {
                // The end entry records the same address that came in, under the label Result1.
                s_logger.LogFunctionEnd("CIwCharState." + methodname, "Result1 = {0}", new IntPtr(io_unmanagedCharState));
            }
        }

        /// <summary>
        /// 現在の CIwCharState オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwCharState オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // The array must keep 19 entries in the order of placeholders {0} to {18}. If one is
            // dropped, string.Format throws FormatException. Point members print through
            // CIwDALVINIAFixedPoint.ToString, and null members, including a null FontName, print as
            // empty.
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "ValidStateFlag: {0} StartIndex: {1} EndIndex: {2} Color: {3} Spacing: {4} FontSize: {5} FontStyle: {6} FontName: {7} Baseline: {8} Decoration: {9} UnderlineWidth: {10} UnderlineStartPosition: {11} UnderlineEndPosition: {12} LineThroughWidth: {13} LineThroughStartPosition: {14} LineThroughEndPosition: {15} HorizontalAlignment: {16} VerticalAlignment: {17} FontStretch: {18}",
                new object[19]{ 
                _ValidStateFlag,
                _lStartIndex,
                _lEndIndex,
                _ulColor,
                _fxSpacing,
                _fxFontSize,
                _FontStyle,
                _FontName,
                _stBaseline,
                _eDecoration,
                _fxUnderlineWidth,
                _stUnderlineStartPosition,
                _stUnderlineEndPosition, 
                _fxLineThroughWidth,
                _stLineThroughStartPosition,
                _stLineThroughEndPosition,
                _HorizontalAlignment,
                _VerticalAlignment,
                _FontStretch
                });

            return result;
        }

        #region Properties

        /// <summary>
        /// ValidStateFlagを設定/取得する
        /// </summary>
        /// <value>ValidStateFlag</value>
        public uint ValidStateFlag
        {
            get { return _ValidStateFlag; }
            set { _ValidStateFlag = value; }
        }

        /// <summary>
        /// StartIndexを設定/取得する
        /// </summary>
        /// <value>StartIndex</value>
        public int lStartIndex
        {
            // lStartIndex and lEndIndex accept any int. Nothing checks that the start is not past
            // the end, or that either value is non-negative.
            get { return _lStartIndex; }
            set { _lStartIndex = value; }
        }

        /// <summary>
        /// EndIndexを設定/取得する
        /// </summary>
        /// <value>EndIndex</value>
        public int lEndIndex
        {
            get { return _lEndIndex; }
            set { _lEndIndex = value; }
        }

        /// <summary>
        /// Colorを設定/取得する
        /// </summary>
        /// <value>Color</value>
        public uint ulColor
        {
            // The colour is held as one packed uint and is not split into channels, unlike CIwRGB,
            // which keeps separate R, G and B values.
            get { return _ulColor; }
            set { _ulColor = value; }
        }

        /// <summary>
        /// Spacingを設定/取得する
        /// </summary>
        /// <value>Spacing</value>
        public IW_DALVINIA_FIXED fxSpacing
        {
            // Spacing and font size are stored exactly as given, with no conversion or range
            // check.
            get { return _fxSpacing; }
            set { _fxSpacing = value; }
        }

        /// <summary>
        /// FontSizeを設定/取得する
        /// </summary>
        /// <value>FontSize</value>
        public IW_DALVINIA_FIXED fxFontSize
        {
            get { return _fxFontSize; }
            set { _fxFontSize = value; }
        }

        /// <summary>
        /// FontStyleを設定/取得する
        /// </summary>
        /// <value>FontStyle</value>
        public IwFontStyle FontStyle
        {
            // FontStyle and FontStretch are enum fields. Any int cast to the enum type is stored,
            // even if it has no defined name, and ToString then prints it as a number.
            get { return _FontStyle; }
            set { _FontStyle = value; }
        }

        /// <summary>
        /// FontNameを設定/取得する
        /// </summary>
        /// <value>FontName</value>
        public string FontName
        {
            get { return _FontName; }
            set { _FontName = value; }
        }

        /// <summary>
        /// Baselineを設定/取得する
        /// </summary>
        /// <value>Baseline</value>
        public CIwDALVINIAFixedPoint Baseline
        {
            // The point members are references. If one CIwDALVINIAFixedPoint is assigned to several of
            // them, later changes show in each.
            get { return _stBaseline; }
            set { _stBaseline = value; }
        }

        /// <summary>
        /// TextDecorationを設定/取得する
        /// </summary>
        /// <value>TextDecoration</value>
        public IwTextDecoration TextDecoration
        {
            // The decoration value is stored apart from the underline and line-through widths and
            // positions. Setting it neither fills in nor clears those members.
            get { return _eDecoration; }
            set { _eDecoration = value; }
        }

        /// <summary>
        /// UnderlineWidthを設定/取得する
        /// </summary>
        /// <value>UnderlineWidth</value>
        public IW_DALVINIA_FIXED UnderlineWidth
        {
            // Each width and its two end points are independent properties. Changing the width
            // moves neither point, and the points are not checked against each other.
            get { return _fxUnderlineWidth; }
            set { _fxUnderlineWidth = value; }
        }

        /// <summary>
        /// UnderlineStartPositionを設定/取得する
        /// </summary>
        /// <value>UnderlineStartPosition</value>
        public CIwDALVINIAFixedPoint UnderlineStartPosition
        {
            // In an instance built by the parameterless constructor, these point members are null
            // until assigned, so reading X or Y through them needs a null check first.
            get { return _stUnderlineStartPosition; }
            set { _stUnderlineStartPosition = value; }
        }

        /// <summary>
        /// UnderlineEndPositionを設定/取得する
        /// </summary>
        /// <value>UnderlineEndPosition</value>
        public CIwDALVINIAFixedPoint UnderlineEndPosition
        {
            get { return _stUnderlineEndPosition; }
            set { _stUnderlineEndPosition = value; }
        }

        /// <summary>
        /// LineThroughWidthを設定/取得する
        /// </summary>
        /// <value>LineThroughWidth</value>
        public IW_DALVINIA_FIXED LineThroughWidth
        {
            get { return _fxLineThroughWidth; }
            set { _fxLineThroughWidth = value; }
        }

        /// <summary>
        /// LineThroughStartPositionを設定/取得する
        /// </summary>
        /// <value>LineThroughStartPosition</value>
        public CIwDALVINIAFixedPoint LineThroughStartPosition
        {
            get { return _stLineThroughStartPosition; }
            set { _stLineThroughStartPosition = value; }
        }

        /// <summary>
        /// LineThroughEndPositionを設定/取得する
        /// </summary>
        /// <value>LineThroughEndPosition</value>
        public CIwDALVINIAFixedPoint LineThroughEndPosition
        {
            get { return _stLineThroughEndPosition; }
            set { _stLineThroughEndPosition = value; }
        }

        /// <summary>
        /// HorizontalAlignmentを設定/取得する
        /// </summary>
        /// <value>HorizontalAlignment</value>
        public IwTextAlignment HorizontalAlignment
        {
            // HorizontalAlignment stores any IwTextAlignment value, including casts from ints that
            // have no defined name.
            get { return _HorizontalAlignment; }
            set { _HorizontalAlignment = value; }
        }

        /// <summary>
        /// VerticalAlignmentを設定/取得する
        /// </summary>
        /// <value>VerticalAlignment</value>
        public IW_DALVINIA_FIXED VerticalAlignment
        {
            // Held as an IW_DALVINIA_FIXED value, not as an enum like HorizontalAlignment.
            get { return _VerticalAlignment; }
            set { _VerticalAlignment = value; }
        }

        /// <summary>
        /// FontStretchを設定/取得する
        /// </summary>
        /// <value>FontStretch</value>
        public IwFontStretch FontStretch
        {
            // FontStretch is stored without any link to fxFontSize or fxSpacing.
            get { return _FontStretch; }
            set { _FontStretch = value; }
        }
        #endregion
    }
}
