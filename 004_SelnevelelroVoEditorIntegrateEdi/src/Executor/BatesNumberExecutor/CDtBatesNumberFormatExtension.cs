/*
 * Backs a Bates Number format settings window: it builds list items for number formats, fonts and
 * macros, opens modal sub-dialogs for font, position, page number and Bates option settings, and
 * converts lengths to points. The constructor stores the owner window, creates a macro parser
 * bound to the document name, computes unit-dependent position defaults once from the display unit
 * resource, and creates a lazy list builder. The font, position and page-number dialogs read
 * defaults from i_args.Argument and fill a view model. On OK, they write an updated clone to
 * i_args.Result with IsCancel false; on anything else, they set IsCancel true. m_currentWindow
 * points at whichever sub-dialog is open, so ShowMessage parents its message box there, and it is
 * reset in a finally. PageNumberSetting also pushes the chosen format and start number into the
 * shared parser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Bates Number書式設定機能のインターフェイス
    /// </summary>
    internal class CDtBatesNumberFormatExtension : IDtBatesNumberFormatExtension, IDtBatesNumberCreationDataConverter
    {
        #region Private constant variable
        /// <summary>
        /// クラス名
        /// </summary>
		private const string LOG_CLASS_NAME = "CDtBatesNumberFormatExtension.";
        #endregion

        #region Private constant variable（Batesnumber関連）
        /// <summary>
        /// 連番桁数のデフォルト値
        /// </summary>
        private const Int32 BATESNUMBER_FIGURE_DEFAULT = 6;
        /// <summary>
        /// 連番開始値の最小値
        /// </summary>
        private const Int64 BATESNUMBER_STARTNUMBER_MINIMUM = 1;
        /// <summary>
        /// 連番開始値の最大値
        /// </summary>
        private const Int64 BATESNUMBER_STARTNUMBER_MAXIMUM = 999999;
        /// <summary>
        /// 連番開始値のデフォルト値
        /// </summary>
        private const Int64 BATESNUMBER_STARTNUMBER_DEFAULT = 1;
        /// <summary>
        /// 開始ページのページ設定の最小値 
        /// </summary>
        private const int BATESNUMBER_STARTPAGE_MINIMUM = 1;
        /// <summary>
        /// 開始ページのページ設定の最大値 
        /// </summary>
        private const int BATESNUMBER_STARTPAGE_MAXIMUM = 9999;
        /// <summary>
        /// 開始ページのページ番号設定の最小値 
        /// </summary>
        private const int BATESNUMBER_STARTPAGE_NUMBER_MINIMUM = 1;
        /// <summary>
        /// 開始ページのページ番号設定の最大値
        /// </summary>
        private const int BATESNUMBER_STARTPAGE_NUMBER_MAXIMUM = 9999;
        /// <summary>
        /// 位置設定の範囲（ミリメートル）最大値
        /// </summary>
        private const double POSITION_MAX_FOR_MM = 30.0; // 30mm
        /// <summary>
        /// 位置設定の範囲（ミリメートル）最小値
        /// </summary>
        private const double POSITION_MIN_FOR_MM = 0.0; // 0mm
        /// <summary>
        /// 位置設定の範囲（インチ）最大値
        /// </summary>
        private const double POSITION_MAX_FOR_INCH = 1.2; // 1.2inch
        /// <summary>
        /// 位置設定の範囲（インチ）最小値
        /// </summary>
        private const double POSITION_MIN_FOR_INCH = 0.0; // 0inch
        #endregion

        #region クラス
        /// <summary>
        /// 位置設定のデフォルト値情報
        /// </summary>
        private class CDtBatesNumberPositionDefaultData
        {
            #region Private constant variable
            /// <summary>
            /// 単位（インチ）
            /// </summary>
            private const string LENGTH_UNIT_INCH = "inch";
            /// <summary>
            /// 1目盛りのサイズ（インチ）
            /// </summary>
            private const Double INCREMENT_FOR_INCH = 0.01;
            /// <summary>
            /// スピナーボタン押下後に表示される値の小数点以下桁数（インチ）
            /// </summary>
            private const Int32 DECIMALDIGITS_FOR_INCH = 2;
            /// <summary>
            /// 1目盛りのサイズ（ミリメートル）
            /// </summary>
            private const Double INCREMENT_FOR_MM = 0.1;
            /// <summary>
            /// スピナーボタン押下後に表示される値の小数点以下桁数（ミリメートル）
            /// </summary>
            private const Int32 DECIMALDIGITS_FOR_MM = 1;
            #endregion

            #region Public properties
            /// <summary>
            /// 単位
            /// </summary>
            public DtLengthUnit LengthUnit { get; private set; }
            /// <summary>
            /// Top、Bottom、Left、Rightの最小値
            /// </summary>
            public double StandardMinValue { get; private set; }
            /// <summary>
            /// Top、Bottom、Left、Rightの最大値
            /// </summary>
            public double StandardMaxValue { get; private set; }
            /// <summary>
            /// Top、Bottom、Left、Rightのデフォルト値
            /// </summary>
            public double StandardDefaultValue { get; private set; }
            /// <summary>
            /// Top、Bottom、Left、Rightの1目盛りのサイズ
            /// </summary>
            public Double Increment { get; private set; }
            /// <summary>
            /// Top、Bottom、Left、Rightスピナーボタン押下後に表示される値の小数点以下桁数
            /// </summary>
            public Int32 DecimalDigits { get; private set; }
            #endregion

            #region Constructor and Destructor
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtBatesNumberPositionDefaultData()
            {
            }
            #endregion

            #region Public method
            /// <summary>
            /// 文字列の取得
            /// </summary>
            /// <returns>文字列</returns>
            public override String ToString()
            {
                // Produces a labelled dump of the base string and the numeric settings, formatted
                // with the current culture. LengthUnit is not part of the output.
                return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture
                    , "Base", base.ToString()
                    , "StandardMinValue", StandardMinValue
                    , "StandardMaxValue", StandardMaxValue
                    , "StandardDefaultValue", StandardDefaultValue
                    , "Increment", Increment
                    , "DecimalDigits", DecimalDigits
                    );
            }
            /// <summary>
            /// データ作成
            /// </summary>
            public void CreateData()
            {
                // Reads the display unit name from application resources. Because of the "as
                // String" cast, a resource that is not a string yields null, and the comparison
                // below then picks the millimetre branch.
                string lengthUnit = Application.Current.FindResource("GL_UNT_0001_0001") as String;

                // Reads the position margin in points from the configuration key. The inch or
                // millimetre default below is derived from this one value.
                int BATESNUMBER_POSITION_MARGIN_PT = CDtBatesNumberUtility.GetInt32Value("GL_ITE_1040_0012"); // GL_ITE_1040_0012の値

                // DefineValue.iconfigで共通で設定している単位で数値計算を行う
                // 数値比較する場合は、case-insensitive comparison（大文字・小文字を区別しない比較 大文字小文字）
                if (String.Compare(LENGTH_UNIT_INCH, lengthUnit, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // 共通の設定が inch の場合
                    LengthUnit = DtLengthUnit.Inch;
                    // One spinner step in the inch unit. Spinners move in hundredths of an inch.
                    Increment = INCREMENT_FOR_INCH; // 0.01
                    DecimalDigits = DECIMALDIGITS_FOR_INCH; // DECIMALDIGITS_FOR_INCH = 2
                    // Converts the configured point margin into inches so the default is shown in
                    // the user's unit.
                    double positionMarginInch = CIwUnitConverter.PtToInch(BATESNUMBER_POSITION_MARGIN_PT);
                    // Rounds to the two decimals the spinner displays, for example 0.3333 becomes
                    // 0.33, so the default matches a value the spinner can show.
                    StandardDefaultValue = Math.Round(positionMarginInch, DecimalDigits);
                    StandardMinValue = POSITION_MIN_FOR_INCH; // 0inch
                    // Inch range is 0 to 1.2. Only these limits, and not the default, are fixed
                    // constants.
                    StandardMaxValue = POSITION_MAX_FOR_INCH; // 1.2inch
                }
                else
                {
                    // 共通の設定が mm の場合
                    LengthUnit = DtLengthUnit.Mm;
                    // One spinner step in the millimetre unit. Spinners move in tenths of a
                    // millimetre.
                    Increment = INCREMENT_FOR_MM; // INCREMENT_FOR_MM = 0.1
                    DecimalDigits = DECIMALDIGITS_FOR_MM; // DECIMALDIGITS_FOR_MM = 1
                    // Converts the same point margin into millimetres. This branch also handles
                    // any unit string other than inch.
                    double positionMarginMm = CIwUnitConverter.PtToMm(BATESNUMBER_POSITION_MARGIN_PT);
                    // Rounds to one decimal, for example 8.4666 becomes 8.5, matching the
                    // spinner's display precision.
                    StandardDefaultValue = Math.Round(positionMarginMm, DecimalDigits);
                    StandardMinValue = POSITION_MIN_FOR_MM; // 0mm
                    // Millimetre range is 0 to 30. The step, digits and limits all come from
                    // constants; only the default depends on the configured margin.
                    StandardMaxValue = POSITION_MAX_FOR_MM; // 30mm
                }
            }
            #endregion
        }

        /// <summary>
        /// 要素データを作成するクラス
        /// </summary>
        private class CDtBatesNumberListItemCreator
        {
            #region privateデータ
            /// <summary>
            /// 書式情報リスト
            /// </summary>
            private List<CDtListItemData> m_formatList = null;
            /// <summary>
            /// フォント名リスト
            /// </summary>
            private List<CDtListItemData> m_fontNameList = null;
            #endregion

            #region Constructor and Destructor
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtBatesNumberListItemCreator()
            {
            }
            #endregion

            #region Public method
            /// <summary>
            /// 文字列の取得
            /// </summary>
            /// <returns>文字列</returns>
            public override String ToString()
            {
                // Returns only the base object string; the cached lists are not shown.
                return base.ToString();
            }

            /// <summary>
            /// 書式情報リストの取得
            /// </summary>
            /// <returns>書式情報リスト</returns>
            public IList<CDtListItemData> GetFormatList()
            {
                // リソースのメッセージを作る
                #region 書式リストの作成
                if (m_formatList == null)
                {
                    // ディクショナリとしてまとめておく
                    Dictionary<Object, string> rsceKeyDic = new Dictionary<Object, string>()
                    {
                        { DtBatesNumberHeaderFooterNumberFormat.None, "GL_ITE_1041_0004" },
                        { DtBatesNumberHeaderFooterNumberFormat.NumberSlashTotalPagesWithPage, "GL_ITE_1041_0005" },
                        { DtBatesNumberHeaderFooterNumberFormat.PageNumberSlashTotalPages, "GL_ITE_1041_0006" },
                        { DtBatesNumberHeaderFooterNumberFormat.PageNumberSlashTotalPagesWithPage, "GL_ITE_1041_0007" },
                        { DtBatesNumberHeaderFooterNumberFormat.NumberOnly, "GL_ITE_1041_0008" },
                        { DtBatesNumberHeaderFooterNumberFormat.NumberOnlyWithPage, "GL_ITE_1041_0009" },
                        { DtBatesNumberHeaderFooterNumberFormat.PageNumberOnly, "GL_ITE_1041_0010" },
                        { DtBatesNumberHeaderFooterNumberFormat.PageNumberOnlyWithPage, "GL_ITE_1041_0011" },
                        { DtBatesNumberHeaderFooterNumberFormat.RomanNumberLower, "GL_ITE_1041_0012" },
                        { DtBatesNumberHeaderFooterNumberFormat.RomanNumberUpper, "GL_ITE_1041_0013" }
                    };

                    // Built only on the first call and cached, so later calls return the same list
                    // instance. Resource strings are looked up once and do not follow later
                    // resource changes.
                    m_formatList = new List<CDtListItemData>();
                    foreach (KeyValuePair<object, string> kvp in rsceKeyDic)
                    {
                        CDtListItemData listItemData = new CDtListItemData();
                        // The key is the boxed enum value. PageNumberSetting relies on this when
                        // it casts SelectedFormat.Key back to
                        // DtBatesNumberHeaderFooterNumberFormat, so keys must stay enum values.
                        listItemData.Key = kvp.Key;
                        // The display name comes from the resource key paired with the enum. A
                        // non-string resource gives a null name.
                        listItemData.Name = Application.Current.FindResource(kvp.Value) as String;
                        m_formatList.Add(listItemData);
                    }
                }
                #endregion

                // Callers receive the cached list itself, so changes they make to it affect every
                // later caller.
                return m_formatList;
            }
            /// <summary>
            /// フォント名リストの取得
            /// </summary>
            /// <returns>フォント名リスト</returns>
            public IList<CDtListItemData> GetFontNameList()
            {
                #region フォント名リストの作成
                // The font list is also built once and reused for every font dialog opened through
                // this instance.
                if (m_fontNameList == null)
                {
                    m_fontNameList = new List<CDtListItemData>();

                    // Fonts come from the font manager's matching list. Only entries present when
                    // this first runs are offered.
                    ReadOnlyCollection<CDtFontMatchingData> list = CDtFontManager.GetMachingFontList();
                    foreach (CDtFontMatchingData fontData in list)
                    {
                        CDtListItemData listItemData = new CDtListItemData();
                        // Key and Name are both the current-culture font name. FontSetting reads
                        // SelectedFontName.Key as a string to recover the chosen font name.
                        listItemData.Key = fontData.CurrentCultureFontName;
                        listItemData.Name = fontData.CurrentCultureFontName;
                        // Each entry carries the result of Clone on the font data, rather than the
                        // entry object held by the font manager's list.
                        listItemData.Data = fontData.Clone();
                        m_fontNameList.Add(listItemData);
                    }
                }
                #endregion

                // Returns the cached list. Edits by callers persist across calls.
                return m_fontNameList;
            }
            #endregion
        }
        #endregion

        #region Privete data members
        /// <summary>
        /// Batesnumberフォーマット設定画面
        /// </summary>
        private Window m_batesFormatwindow;
        /// <summary>
        /// カレントウィンドウ
        /// </summary>
		private Window m_currentWindow;
        /// <summary>
        /// マクロ解析
        /// </summary>
        private CDtBatesNumberMacroParser m_macroParser;
        /// <summary>
        /// 位置設定のデフォルト値管理クラス
        /// </summary>
        private CDtBatesNumberPositionDefaultData m_positionDataCache;
        /// <summary>
        /// 要素データを作成するクラス
        /// </summary>
        private CDtBatesNumberListItemCreator m_listItemCreator;
        /// <summary>
        /// カラーパレット設定
        /// </summary>
        private IList<System.Windows.Media.Color> m_colorPalette;
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBatesNumberFormatExtension()
        {
        }
		/// <summary>
		/// コンストラクタ
		/// </summary>
        /// <param name="i_batesFormatwindow">Batesnumberフォーマット設定画面</param>
        /// <param name="i_documentName">登録先文書名</param>
		public CDtBatesNumberFormatExtension(Window i_batesFormatwindow, string i_documentName)
			: this()
		{
			// Builds the qualified method name used for the start and end log entries.
			string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
			try
			{
				// Logs entry with the window argument before any state is set, so the log shows
				// construction attempts even if they fail.
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_batesFormatwindow);

				//--------------------
				// インスタンスの設定
				//--------------------
                m_batesFormatwindow = i_batesFormatwindow;
                // Until a sub-dialog opens, messages are parented to the format settings window.
                m_currentWindow = m_batesFormatwindow;
                // One parser is shared by all methods. Page-number settings written to it in
                // PageNumberSetting stay on it for later macro conversions.
                m_macroParser = new CDtBatesNumberMacroParser();
                // The parser is given the target document name.
                m_macroParser.DocumentName = i_documentName;
                m_positionDataCache = new CDtBatesNumberPositionDefaultData();
                // Must run here, before GetDefaultPositionData, ConvertToPoint or PositionSetting
                // read the cache. The unit, range and default are fixed for this instance's
                // lifetime from this point.
                m_positionDataCache.CreateData();
                // Creates the builder whose format and font lists are built lazily and cached.
                m_listItemCreator = new CDtBatesNumberListItemCreator();
			}
			finally
			{
				// Runs in finally, so the end entry is logged even if construction throws.
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}
        #endregion

        #region Public method
        /// <summary>
        /// 文字列の取得
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            // No extra state is included in the string.
            return base.ToString();
        }
        /// <summary>
        /// マクロ一覧アイテムリスト作成
        /// </summary>
        /// <returns>マクロ一覧アイテムリスト</returns>
        public IList<CDtListItemData> GetInsertMacroList()
        {
            //-------------------------
            // マクロ一覧アイテムリスト作成
            //-------------------------
            return m_macroParser.GetMacroItemDataList();
        }
        /// <summary>
        /// Bates Numberマクロを設定しているか
        /// </summary>
        /// <returns>true:Bates Numberマクロを設定している false:Bates Numberマクロを設定していない</returns>
        public bool IsSettingBatesNumberMacro()
        {
            // Reads the parser's flag directly; this class does not set it.
            return m_macroParser.IsSettingBatesNumberMacro;
        }
        /// <summary>
        /// マクロテキストの文字列取得
        /// </summary>
        /// <param name="i_listItemData">対象アイテム</param>
        /// <returns>マクロテキストの文字列</returns>
        public string GetDisplayMacroText(CDtListItemData i_listItemData)
        {
            // Builds the qualified name for logging.
            string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName("GetDisplayMacroText");
            // Starts empty, so a null item or a cancelled dialog returns an empty string.
            string displayText = string.Empty;
            try
            {
                // Logs the selected item before any dialog opens.
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_listItemData);

                // A null item skips all work and returns the empty string.
                if (i_listItemData != null)
                {
                    // Bates Numberマクロであれば設定ダイアログを表示する
                    if (CDtBatesNumberMacroParser.IsBatesNumberOption(i_listItemData.Data))
                    {
                        // Bates Numberの設定画面を表示する
                        CDtBatesNumberSubprocessingArgs setting = new CDtBatesNumberSubprocessingArgs();
                        // For a Bates Number macro, the option dialog is shown first. The
                        // displayed text depends on the digits, start number, prefix and suffix
                        // entered there.
                        this.batesNumberOptionSetting(setting);
                        // A cancelled dialog returns the empty string. The finally below still
                        // logs it as the return value.
                        if (setting.IsCancel)
                        {
                            // キャンセルされた場合
                            return displayText;
                        }
                        // Uses the parser instance, rather than the static overload, so the text
                        // is built from the options just entered.
                        displayText = m_macroParser.GetDisplayMacroText(setting.Result as CDtBatesNumberOptionData);
                    }
                    else
                    {
                        // Any other macro item is turned into display text from its Data through
                        // the static overload, without opening a dialog.
                        displayText = CDtBatesNumberMacroParser.GetDisplayMacroText(i_listItemData.Data);
                    }
                }
            }
            finally
            {
                // Logs the final text on every exit path, including the early return on cancel.
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", displayText);
            }
            // Empty for a null item or a cancelled dialog.
            return displayText;
        }
        /// <summary>
        /// 表示されているマクロテキストをシンプルテキストに置き換える
        /// </summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>置き換え後の文字列</returns>
        public string DisplaMacroTextToSimpleText(string i_targetText)
        {
            // Delegates the replacement entirely to the shared parser.
            return m_macroParser.ReplaceToSimpleText(i_targetText);
        }
        /// <summary>
        /// ページ番号を含んでいるか
        /// </summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>true:ページ番号を含んでいる false:ページ番号を含んでいない</returns>
        public bool ContainsPageNumber(string i_targetText)
        {
            // The check is done by the shared parser.
            return m_macroParser.ContainsPageNumber(i_targetText);
        }
        /// <summary>
        /// メッセージダイアログへエラーメッセージ表示要求
        /// </summary>
        /// <param name="i_messageId">表示メッセージ項目ID</param>
        /// <param name="i_errorCode">エラーコード値</param>
        public void ShowMessage(string i_messageId, int i_errorCode)
        {
            // Formats the numeric code with the "ITE" category for display beside the message.
            string errorMessage = CDtMessageBox.FormatErrorCode("ITE", i_errorCode);
            // m_currentWindow is a sub-dialog while one is open. The option view model receives
            // this method as a callback, so its errors appear over that dialog.
            CDtMessageBox.ShowMessageBox(m_currentWindow, i_messageId, errorMessage);
        }
        /// <summary>
        /// フォント設定
        /// </summary>
        /// <param name="i_args">フォント設定情報</param>
		public void FontSetting(CDtBatesNumberSubprocessingArgs i_args)
		{
			// Builds the qualified name for logging.
			string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName("FontSetting");
			try
			{
				// Logs the argument before validation, so failed calls also appear in the log.
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_args);
				//----------
				// 入力判定
				//----------
                CDtBatesNumberFontData defaultData = i_args?.Argument as CDtBatesNumberFontData;
				// The null-conditional read above does not throw for null i_args, so this explicit
				// check is where a null argument is reported.
				if (i_args == null)
				{
					// The exception is logged before being thrown, so the failure is recorded even
					// if a caller catches it.
					ArgumentNullException e = new ArgumentNullException("i_args");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				// Covers both a missing Argument and an Argument of another type, since the "as"
				// cast yields null in either case.
				if (defaultData == null)
				{
					ArgumentException e = new ArgumentException("デフォルト設定するデータが指定されていない。");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				//-------------------
				// 画面インスタンス
				//-------------------
				CDtBatesNumberFontSettingDialog dialog = new CDtBatesNumberFontSettingDialog();
				// A new dialog and view model are created on every call, so no selections carry
				// over except through the Argument data and the palette.
				CDtBatesNumberFontSettingViewModel viewmodel = new CDtBatesNumberFontSettingViewModel();
				//-------------------
				// 画面設定
				//-------------------
				try
				{
                    // The cached font list is passed so the view model can select the entry
                    // matching the default font name.
                    viewmodel.SetFontName(defaultData.FontName, m_listItemCreator.GetFontNameList());
					viewmodel.FontSize = defaultData.FontSize;
                    viewmodel.IsBold = defaultData.IsBold;
                    viewmodel.IsItalic = defaultData.IsItalic;
                    viewmodel.SetFontColor(defaultData.FontColor);
                    // The palette is null on the first call and afterwards holds whatever the last
                    // confirmed font dialog returned.
                    viewmodel.ColorPalette = m_colorPalette;
					// The sub-dialog is owned by the format settings window, not by
					// m_currentWindow.
					dialog.Owner = m_batesFormatwindow;
					dialog.DataContext = viewmodel;
                    // Set before ShowDialog, so any message raised while the dialog is open is
                    // parented to it.
                    m_currentWindow = dialog;
					// Blocks until the dialog closes.
					Nullable<Boolean> result = dialog.ShowDialog();
					// Records the dialog type and its raw result for tracing.
					CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
					// Only an explicit true counts as OK. False leads to the cancel branch.
					if (result.Value == true)
					{
                        // Edits go to a clone, so the caller's Argument object is left as it was.
                        CDtBatesNumberFontData settings = defaultData.Clone();
                        // The key holds the font name string, as set in GetFontNameList.
                        settings.FontName = viewmodel.SelectedFontName.Key as String;
                        settings.FontSize = viewmodel.FontSize;
                        settings.IsBold = viewmodel.IsBold;
                        settings.IsItalic = viewmodel.IsItalic;
                        // Stores the Color taken from the selected palette entry.
                        settings.FontColor = viewmodel.SelectedFontColor.Color;
                        // The palette is kept only on OK, so a cancelled dialog does not change
                        // what the next font dialog shows.
                        m_colorPalette = viewmodel.ColorPalette;
						i_args.IsCancel = false;
						// Result is set only on OK. On cancel, callers must check IsCancel rather
						// than Result.
						i_args.Result = settings;
					}
					else
					{
						// キャンセルなら
						i_args.IsCancel = true;
					}
				}
				finally
				{
                    // Restores the message parent after the dialog closes or throws.
                    m_currentWindow = m_batesFormatwindow;
				}
			}
			finally
			{
				// Logs the end entry whether the method returns or throws.
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}
        /// <summary>
        /// 位置設定
        /// </summary>
        /// <param name="i_args">位置設定情報</param>
		public void PositionSetting(CDtBatesNumberSubprocessingArgs i_args)
		{
			// Builds the qualified name for logging.
			string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName("PositionSetting");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_args);
				//----------
				// 入力判定
				//----------
                CDtBatesNumberPositionData defaultData = i_args?.Argument as CDtBatesNumberPositionData;
				if (i_args == null)
				{
					ArgumentNullException e = new ArgumentNullException("i_args");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				if (defaultData == null)
				{
					ArgumentException e = new ArgumentException("デフォルト設定するデータが指定されていない。");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				//-------------------
				// 画面インスタンス
				//-------------------
                CDtBatesNumberPositionSettingDialog dialog = new CDtBatesNumberPositionSettingDialog();
                CDtBatesNumberPositionSettingViewModel viewmodel = new CDtBatesNumberPositionSettingViewModel();
				//-------------------
				// 画面設定
				//-------------------
                try
                {
                    // Ranges are applied before values, so each side has its unit's limits, step
                    // and digits when the defaults are assigned. With inches this gives 0 to 1.2
                    // in steps of 0.01.
                    setPositionRangeData(viewmodel.TopPosition);
                    setPositionRangeData(viewmodel.BottomPosition);
                    setPositionRangeData(viewmodel.LeftPosition);
                    setPositionRangeData(viewmodel.RightPosition);
                    // The values are taken as they are, in the unit fixed by the cache at
                    // construction.
                    viewmodel.TopPosition.Value = defaultData.Top;
                    viewmodel.BottomPosition.Value = defaultData.Bottom;
                    viewmodel.LeftPosition.Value = defaultData.Left;
                    viewmodel.RightPosition.Value = defaultData.Right;
                    // As in FontSetting, the dialog is owned by the settings window and becomes
                    // the message parent while shown.
                    dialog.Owner = m_batesFormatwindow;
                    dialog.DataContext = viewmodel;
                    m_currentWindow = dialog;
                    // Blocks until the dialog closes.
                    Nullable<Boolean> result = dialog.ShowDialog();
                    // Records the dialog type and its raw result for tracing.
                    CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
                    // Only an explicit true is treated as OK.
                    if (result.Value == true)
                    {
						// The clone keeps any other fields of the default data, such as its length
						// unit; only the four sides are overwritten.
						CDtBatesNumberPositionData settings = defaultData.Clone();
						settings.Top = viewmodel.TopPosition.Value;
						settings.Bottom = viewmodel.BottomPosition.Value;
						settings.Left = viewmodel.LeftPosition.Value;
						settings.Right = viewmodel.RightPosition.Value;
						i_args.IsCancel = false;
						// Returns the edited copy.
						i_args.Result = settings;
					}
					else
					{
						// キャンセルなら
						i_args.IsCancel = true;
					}
				}
				finally
				{
                    // Restores the message parent after the dialog closes or throws.
                    m_currentWindow = m_batesFormatwindow;
				}
			}
			finally
			{
				// Logs the end entry whether the method returns or throws.
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}
        /// <summary>
        /// ページ番号設定
        /// </summary>
        /// <param name="i_args">ページ番号設定情報</param>
		public void PageNumberSetting(CDtBatesNumberSubprocessingArgs i_args)
		{
			// Builds the qualified name for logging.
			string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName("PageNumberSetting");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_args);
				//----------
				// 入力判定
				//----------
                CDtBatesNumberPageNumberData defaultData = i_args?.Argument as CDtBatesNumberPageNumberData;
				// Same validation as the other setting methods: a null i_args or an Argument of
				// the wrong type throws after logging.
				if (i_args == null)
				{
					ArgumentNullException e = new ArgumentNullException("i_args");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				if (defaultData == null)
				{
					ArgumentException e = new ArgumentException("デフォルト設定するデータが指定されていない。");
					CDtDefines.Logger.LogError("{0}", e.Message);
					throw e;
				}
				//-------------------
				// 画面インスタンス
				//-------------------
                CDtBatesNumberPageNumberSettingDialog dialog = new CDtBatesNumberPageNumberSettingDialog();
				CDtBatesNumberPageNumberSettingViewModel viewmodel = new CDtBatesNumberPageNumberSettingViewModel();
				//-------------------
				// 画面設定
				//-------------------
                try
                {
                    // Start page and start page number are both limited to 1 through 9999.
                    viewmodel.StartPage.Minimum = BATESNUMBER_STARTPAGE_MINIMUM;
                    viewmodel.StartPage.Maximum = BATESNUMBER_STARTPAGE_MAXIMUM;
                    viewmodel.StartPageNumber.Minimum = BATESNUMBER_STARTPAGE_NUMBER_MINIMUM;
                    viewmodel.StartPageNumber.Maximum = BATESNUMBER_STARTPAGE_NUMBER_MAXIMUM;
                    // Passes the cached format list so the view model can select the entry whose
                    // key equals the default format.
                    viewmodel.SetFormat(defaultData.Format, m_listItemCreator.GetFormatList());
                    viewmodel.UseStartPage = defaultData.IsUseStartPage;
                    viewmodel.StartPage.Value = defaultData.StartPage;
                    // The checkbox states and values are set separately, so a value is kept even
                    // while its checkbox is off.
                    viewmodel.UseStartPageNumber = defaultData.IsUseStarPageNumber;
                    viewmodel.StartPageNumber.Value = defaultData.StarPageNumber;
                    // The settings window owns the dialog, and the dialog becomes the message
                    // parent while shown.
                    dialog.Owner = m_batesFormatwindow;
                    dialog.DataContext = viewmodel;
                    m_currentWindow = dialog;
                    // Blocks until the dialog closes.
                    Nullable<Boolean> result = dialog.ShowDialog();
                    // Records the dialog type and its raw result for tracing.
                    CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
                    // Only an explicit true is treated as OK.
                    if (result.Value == true)
                    {
						CDtBatesNumberPageNumberData settings = defaultData.Clone();
						// The cast is valid only because GetFormatList stores enum values as keys.
						settings.Format = (DtBatesNumberHeaderFooterNumberFormat)viewmodel.SelectedFormat.Key;
						settings.IsUseStartPage = viewmodel.UseStartPage;
						settings.StartPage = viewmodel.StartPage.Value;
						settings.IsUseStarPageNumber = viewmodel.UseStartPageNumber;
						settings.StarPageNumber = viewmodel.StartPageNumber.Value;

						// Bates Number書式設定を行う
						// マクロのページ番号
						m_macroParser.PageNumberFormat = settings.Format; 

						// マクロのページ番号の開始値
						if(settings.IsUseStarPageNumber)
						{
							// With the option on, numbering starts from the entered value, for
							// example 5.
							m_macroParser.PageNumber = settings.StarPageNumber; // Bates Number書式設定のページ番号の開始値を設定
						}
						else
						{
							//  無印の場合には、1から始める
							m_macroParser.PageNumber = 1;
						}

						i_args.IsCancel = false;
						// The parser is updated only on OK; a cancel leaves its previous format
						// and start number in place.
						i_args.Result = settings;
					}
					else
					{
						// キャンセルなら
						i_args.IsCancel = true;
					}
				}
				finally
				{
                    // Restores the message parent after the dialog closes or throws.
                    m_currentWindow = m_batesFormatwindow;
				}
			}
			finally
			{
				// Logs the end entry whether the method returns or throws.
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}
        /// <summary>
        /// 数値単位の変換
        /// </summary>
        /// <param name="i_convertValue">数値</param>
        /// <returns>変換後の数値</returns>
        public int ConvertToPoint(double i_convertValue)
        {
            // One of the two branches always overwrites this, so the initial zero is never
            // returned as is.
            int returnValue = 0;
            // The unit comes from the cache built at construction, so the input must be in the
            // same unit as the position dialog values.
            if (m_positionDataCache.LengthUnit == DtLengthUnit.Inch)
            {
                // For example, with the inch unit a side value of 0.5 is passed to InchToPt. The
                // result is an integer number of points.
                returnValue = CIwUnitConverter.InchToPt(i_convertValue);
            }
            else
            {
                // Any unit other than inch is treated as millimetres.
                returnValue = CIwUnitConverter.MmToPt(i_convertValue);
            }
            return returnValue;
        }
        /// <summary>
        /// 画面表示用マクロテキスト文字列をマクロ置き換えに変換
        /// </summary>
        /// <param name="i_targetText">対象文字列</param>
        /// <returns>変換後の文字列</returns>
        public string ReplaceToMacroText(string i_targetText)
        {
            // Delegates the conversion to the shared parser, so the result reflects any format or
            // start number stored on it.
            return m_macroParser.ReplaceToMacroText(i_targetText);
        }
        /// <summary>
        /// スタンプ位置デフォルトデータを取得
        /// </summary>
        /// <returns>スタンプ位置デフォルトデータ</returns>
		public CDtBatesNumberPositionData GetDefaultPositionData()
		{
            // A new object is built on each call, so callers can change it without affecting later
            // defaults.
            CDtBatesNumberPositionData positionData = new CDtBatesNumberPositionData();
            positionData.LengthUnit = m_positionDataCache.LengthUnit;
            // All four sides get the same rounded default from the cache.
            positionData.Top = m_positionDataCache.StandardDefaultValue;
            positionData.Bottom = m_positionDataCache.StandardDefaultValue;
            positionData.Left = m_positionDataCache.StandardDefaultValue;
            positionData.Right = m_positionDataCache.StandardDefaultValue;
			return positionData;
		}
        /// <summary>
        /// Batesnumberオプション設定
        /// </summary>
        /// <param name="i_args">Batesnumberオプション設定情報</param>
        public void batesNumberOptionSetting(CDtBatesNumberSubprocessingArgs i_args)
        {
            // Builds the qualified name for logging.
            string methodName = CDtBatesNumberFormatExtension.LOG_CLASS_NAME + CIwLogger.GetMethodName("batesNumberOptionSetting");
            try
            {
                // Uses the local-function log entries rather than the start and end entries used
                // by the other setting methods.
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_args);
                //----------
                // 入力判定
                //----------
                if (i_args != null)
                {
                    //-------------------
                    // 画面インスタンス
                    //-------------------
                    CDtBatesNumberOptionDialog dialog = new CDtBatesNumberOptionDialog();
                    // ShowMessage is passed as a callback. Since m_currentWindow points to this
                    // dialog while it is open, errors raised by the view model appear over it.
                    CDtBatesNumberOptionViewModel viewmodel = new CDtBatesNumberOptionViewModel(this.ShowMessage);
                    //-------------------
                    // 画面設定
                    //-------------------
                    try
                    {
                        // Digit limits come from the parser's constants, so the dialog and the
                        // parser share one range.
                        viewmodel.NumberFigure.Minimum = CDtBatesNumberMacroParser.BATESNUMBER_FIGURE_MINIMUM;
                        viewmodel.NumberFigure.Maximum = CDtBatesNumberMacroParser.BATESNUMBER_FIGURE_MAXIMUM;
                        // Every call starts from fixed defaults: 6 digits, start number 1 within 1
                        // to 999999, and empty prefix and suffix. Earlier entries are not
                        // remembered.
                        viewmodel.NumberFigure.Value = BATESNUMBER_FIGURE_DEFAULT;
                        viewmodel.StartNumber.Minimum = BATESNUMBER_STARTNUMBER_MINIMUM;
                        viewmodel.StartNumber.Maximum = BATESNUMBER_STARTNUMBER_MAXIMUM;
                        viewmodel.StartNumber.Value = BATESNUMBER_STARTNUMBER_DEFAULT;
                        viewmodel.Prefix = String.Empty;
                        viewmodel.Suffix = String.Empty;
                        // Called after all values are set. It is paired with Terminate in the
                        // finally below.
                        viewmodel.Initialize();
                        // The settings window owns the dialog.
                        dialog.Owner = m_batesFormatwindow;
                        dialog.DataContext = viewmodel;
                        // Set before ShowDialog so the ShowMessage callback parents message boxes
                        // to this dialog.
                        m_currentWindow = dialog;
                        // Blocks until the dialog closes.
                        Nullable<Boolean> result = dialog.ShowDialog();
                        // Records the dialog type and its raw result for tracing.
                        CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
                        // Only an explicit true is treated as OK.
                        if (result.Value == true)
                        {
                            // OKボタン押下の場合、OKで入力チェック通っている
                            CDtBatesNumberOptionData settings = new CDtBatesNumberOptionData();
                            // A fresh data object is filled here instead of a clone, since this
                            // method reads no Argument.
                            settings.NumberFigure = viewmodel.NumberFigure.Value;
                            settings.StartNumber = viewmodel.StartNumber.Value;
                            settings.Prefix = viewmodel.Prefix;
                            settings.Suffix = viewmodel.Suffix;
                            i_args.IsCancel = false;
                            // GetDisplayMacroText passes this result to the parser to build the
                            // macro text.
                            i_args.Result = settings;
                        }
                        else
                        {
                            // キャンセルなら
                            i_args.IsCancel = true;
                        }
                    }
                    finally
                    {
                        // Terminate runs on OK, cancel or an exception, so it always pairs with
                        // the Initialize call above.
                        viewmodel.Terminate();
                        // Restores the message parent after the dialog closes or throws.
                        m_currentWindow = m_batesFormatwindow;
                    }
                }
            }
            finally
            {
                // Logs the end entry whether the method returns or throws.
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }
        #endregion

        #region Private method
        /// <summary>
        /// CDtBatesNumberViewModel.TopPosition、BottomPosition、LeftPosition、RightPositionの初期化用
        /// </summary>
        /// <param name="io_rangeData"></param>
        private void setPositionRangeData(CDtDoubleRangeData io_rangeData)
        {
            // Copies the cached unit-specific settings into one side's spinner. With millimetres
            // this means 0 to 30 in steps of 0.1.
            io_rangeData.Minimum = m_positionDataCache.StandardMinValue;
            io_rangeData.Maximum = m_positionDataCache.StandardMaxValue;
            // DefaultValue here is separate from Value, which PositionSetting assigns afterwards.
            io_rangeData.DefaultValue = m_positionDataCache.StandardDefaultValue;
            io_rangeData.Increment = m_positionDataCache.Increment;
            // Decimal digits match the rounding used for the default: 2 for inches and 1 for
            // millimetres.
            io_rangeData.DecimalDigits = m_positionDataCache.DecimalDigits;
        }
        #endregion
    }
}
