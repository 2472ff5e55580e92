/*
 * Holds the drawing data of a stamp annotation: date pattern settings for date stamps, fixed time
 * and AM/PM designators, a stamp ID, size limits, text stamp data and an ordered list of text
 * blocks, each with its own text properties. The Update methods change one font attribute across
 * the stamp by walking BlockInfoList and writing into each block's TextProperty. Color and size go
 * only to blocks whose IsUse is true, except when the list is a single block with IsUse false.
 * Name and style flags go to every block. Each Update method logs entry and, through finally,
 * exit. IsResizable hides resize handles for date stamps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// スタンプアノテーション描画情報クラス
    /// </summary>
    public class CDtStampAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        /// <summary>クラス名。トレースログ出力用。</summary>
        private const string TYPE_CLASS_NAME = "CDtStampAnnotationDrawingInfo";

        /// <summary>DatePattern.culture</summary>
        private string _datePatternCulture;

        /// <summary>DatePattern.calendarInfo</summary>
        private string _datePatternCalendarInfo;

        /// <summary>DatePattern.calendarType</summary>
        private string _datePatternCalendarType;

        /// <summary>DatePattern.format</summary>
        private string _datePatternFormat;

        /// <summary>スタンプID</summary>
        private string _stampID;

        /// <summary>ブロック情報リスト</summary>
        private IList<CDtStampBlockDrawingInfo> _blockInfoList;

        /// <summary>
        /// テキストスタンプ情報
        /// </summary>
        public CDtTextStampInfo TextStampInfo { get; set; }

        /// <summary>
        /// 日時スタンプ「カルチャ名」
        /// </summary>
        public string DatePatternCulture
        {
            get { return _datePatternCulture; }
            set { _datePatternCulture = value; }
        }

        /// <summary>
        /// 日時スタンプ「カレンダー情報」
        /// </summary>
        public string DatePatternCalendarInfo
        {
            get { return _datePatternCalendarInfo; }
            set { _datePatternCalendarInfo = value; }
        }

        /// <summary>
        /// 日時スタンプ「カレンダー種別」
        /// </summary>
        public string DatePatternCalendarType
        {
            get { return _datePatternCalendarType; }
            set { _datePatternCalendarType = value; }
        }

        /// <summary>
        /// 日時スタンプ「フォルメータ情報」
        /// </summary>
        public string DatePatternFormat
        {
            get { return _datePatternFormat; }
            set { _datePatternFormat = value; }
        }

        /// <summary>
        /// 日時スタンプ「固定時刻」
        /// </summary>
        public string FixedTime { get; set; }

        /// <summary>
        /// 日時スタンプ「固定」
        /// </summary>
        public bool IsFixedTime { get; set; }

        /// <summary>
        /// 日時スタンプ「午前指定子」
        /// </summary>
        public string AMDesignator { get; set; }

        /// <summary>
        /// 日時スタンプ「午後指定子」
        /// </summary>
        public string PMDesignator { get; set; }

        /// <summary>
        /// 日時時刻スタンプ「時刻」表示値
        /// </summary>
        public bool HasDateDetailDefault { get; set; }

        /// <summary>
        /// スタンプID
        /// </summary>
        public string StampID
        {
            get { return _stampID; }
            set { _stampID = value; }
        }

        /// <summary>
        /// ブロック情報リスト
        /// </summary>
        public IList<CDtStampBlockDrawingInfo> BlockInfoList
        {
            // Creates the list on first read and offers no setter, so callers fill the returned
            // list and every Update method works on that same instance.
            get
            {
                if (_blockInfoList == null)
                {
                    _blockInfoList = new List<CDtStampBlockDrawingInfo>();
                }
                return _blockInfoList;
            }
        }

        /// <summary>
        /// スタンプサイズ制限
        /// </summary>
        public DtTextStampSizings StampSizings { get; set; }

        /// <summary>
        /// このクラスの初期化を行う非公開コンストラクタです。
        /// </summary>
        protected CDtStampAnnotationDrawingInfo()
        {
        }


        /// <summary>
        /// このクラスの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種類</param>
        /// <param name="i_ID">アノテーションの一意のID</param>
        [CLSCompliant(false)]
        public CDtStampAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
            // The four date pattern values start as null, meaning unset, while the time,
            // designator and ID strings start empty. A caller checking for an unset value must
            // test null for the first four and empty for the rest.
            DatePatternCulture = null;
            DatePatternCalendarInfo = null;
            DatePatternCalendarType = null;
            DatePatternFormat = null;
            FixedTime = string.Empty;
            IsFixedTime = false;
            AMDesignator = string.Empty;
            PMDesignator = string.Empty;
            HasDateDetailDefault = false;
            StampID = string.Empty;
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字色を変更する</summary>
        /// <param name="i_newColor">[IN]スタンプに設定する文字色情報( not null )</param>
        /// <returns>なし</returns>
        public void UpdateFontColor(SolidColorBrush i_newColor)
        {
            // Joined to the class name to form the label that the entry and exit log calls share.
            const string TYPE_METHOD_NAME = ".UpdateFontColor";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newColor);

                // 引数チェック(成功時のみ引数をログ表示)
                if (i_newColor == null)
                {
                    // Only null is rejected; any other brush is applied as given.
                    ArgumentNullException ex = new ArgumentNullException("i_newColor");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    // The exception is logged and then thrown to the caller, and the finally block
                    // still writes the exit log.
                    throw ex;
                }

                // 日時スタンプで、1つの項目しかない場合
                if (BlockInfoList.Count == 1 && BlockInfoList[0].IsUse == false)
                {
                    // Reached only when the list has exactly one block and its IsUse is an
                    // explicit false. Because IsUse is a nullable bool, a null value does not
                    // match here and falls through to the loop below.
                    BlockInfoList[0].TextProperty.FontColor = i_newColor;
                }
                else
                {
                    // Only blocks whose IsUse is explicitly true take the color. For blocks marked
                    // true, false and null, only the first changes, and an empty list leaves
                    // everything as it is. Each block reached must have a non-null TextProperty.
                    foreach (CDtStampBlockDrawingInfo stampBlockDrawingInfo in BlockInfoList)
                    {
                        if (stampBlockDrawingInfo.IsUse == true)
                        {
                            stampBlockDrawingInfo.TextProperty.FontColor = i_newColor;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including the throw above, so each start log entry gets
                // its matching end entry.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字サイズを変更する</summary>
        /// <param name="i_newFontSize"> [IN]スタンプに設定する文字サイズ情報 </param>
        /// <returns>なし</returns>
        public void UpdateFontSize(double i_newFontSize)
        {
            const string TYPE_METHOD_NAME = ".UpdateFontSize";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newFontSize);

                // 引数チェック(成功時のみ引数をログ表示)
                if (i_newFontSize == -1)
                {
                    // Only exactly -1 is rejected; 0, other negative sizes and NaN pass this check
                    // and are written to the blocks.
                    ArgumentException ex = new ArgumentException("i_newFontSizeが不正な値です", "i_newFontSize");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 日時スタンプで、1つの項目しかない場合
                if (BlockInfoList.Count == 1 && BlockInfoList[0].IsUse == false)
                {
                    // Same selection rule as the color update: a lone block with IsUse false is
                    // updated, otherwise only blocks with IsUse true are. Blocks whose IsUse is
                    // null do not change size.
                    BlockInfoList[0].TextProperty.FontSize = i_newFontSize;
                }
                else
                {
                    foreach (CDtStampBlockDrawingInfo stampBlockDrawingInfo in BlockInfoList)
                    {
                        if (stampBlockDrawingInfo.IsUse == true)
                        {
                            stampBlockDrawingInfo.TextProperty.FontSize = i_newFontSize;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字フォント名を変更する</summary>
        /// <param name="i_newFontName"> [IN]スタンプに設定する文字フォント名の情報( not null) </param>
        /// <returns>なし</returns>
        public void UpdateFontName(string i_newFontName)
        {
            const string TYPE_METHOD_NAME = ".UpdateFontName";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newFontName);

                // 引数チェック(成功時のみ引数をログ表示)
                if (i_newFontName == null)
                {
                    // Null is rejected; an empty string is accepted and written to every block.
                    ArgumentNullException ex = new ArgumentNullException("i_newFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Unlike color and size, the font name is applied to every block regardless of
                // IsUse.
                foreach (CDtStampBlockDrawingInfo info in BlockInfoList)
                {
                    // Bold and italic are read before FontName is assigned and written back after
                    // it. Whatever the FontName setter does to those flags, each block keeps its
                    // previous bold and italic state.
                    bool bold = info.TextProperty.IsBold;
                    bool italic = info.TextProperty.IsItalic;
                    info.TextProperty.FontName = i_newFontName;
                    info.TextProperty.IsBold = bold;
                    info.TextProperty.IsItalic = italic;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字太字有効無効を変更する</summary>
        /// <param name="i_newIsBold">[IN]スタンプに設定する文字太字情報 </param>
        /// <returns>なし</returns>
        public void UpdateIsBold(bool i_newIsBold)
        {
            const string TYPE_METHOD_NAME = ".UpdateIsBold";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newIsBold);

                // Sets the flag on every block with no IsUse check. An empty list makes the call
                // do nothing apart from the two log entries.
                foreach (CDtStampBlockDrawingInfo info in BlockInfoList)
                {
                    info.TextProperty.IsBold = i_newIsBold;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字斜体有効無効を変更する</summary>
        /// <param name="i_newIsItalic">[IN]スタンプに設定する文字斜体情報 </param>
        /// <returns>なし</returns>
        public void UpdateIsItalic(bool i_newIsItalic)
        {
            const string TYPE_METHOD_NAME = ".UpdateIsItalic";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newIsItalic);

                foreach (CDtStampBlockDrawingInfo info in BlockInfoList)
                {
                    info.TextProperty.IsItalic = i_newIsItalic;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字打消し線有効無効を変更する</summary>
        /// <param name="i_newIsStrikethrough">[IN]スタンプに設定する文字打消し線情報 </param>
        /// <returns>なし</returns>
        public void UpdateIsStrikethrough(bool i_newIsStrikethrough)
        {
            const string TYPE_METHOD_NAME = ".UpdateIsStrikethrough";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newIsStrikethrough);

                // Follows the same pattern as bold and italic: every block, no IsUse check, and no
                // argument validation, since any bool is accepted.
                foreach (CDtStampBlockDrawingInfo info in BlockInfoList)
                {
                    info.TextProperty.IsStrikethrough = i_newIsStrikethrough;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>[IN]指定した情報をもとに、スタンプの文字下線情報を変更する</summary>
        /// <param name="i_newIsUnderline">[IN]スタンプに設定する文字下線情報 </param>
        /// <returns>なし</returns>
        public void UpdateIsUnderline(bool i_newIsUnderline)
        {
            const string TYPE_METHOD_NAME = ".UpdateIsUnderline";
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + TYPE_METHOD_NAME, "Argument1 = {0}", i_newIsUnderline);

                foreach (CDtStampBlockDrawingInfo info in BlockInfoList)
                {
                    info.TextProperty.IsUnderline = i_newIsUnderline;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + TYPE_METHOD_NAME);
            }
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Base values come first in braces, then the date pattern settings. Null strings
            // append nothing, so an unset value shows as an empty field.
            builder.Append("Base:{").Append(base.ToString()).Append("}")
                .Append("; DatePatternCulture:").Append(DatePatternCulture)
                .Append("; DatePatternCalendarInfo:").Append(DatePatternCalendarInfo)
                .Append("; DatePatternCalendarType:").Append(DatePatternCalendarType)
                .Append("; DatePatternFormat:").Append(DatePatternFormat);
            builder.Append("; FixedTime:").Append(FixedTime);
            builder.Append("; IsFixedTime:").Append(IsFixedTime);
            builder.Append("; AMDesignator:").Append(AMDesignator);
            builder.Append("; PMDesignator:").Append(PMDesignator);
            builder.Append("; hasDateDetailDefault:").Append(HasDateDetailDefault);
            builder.Append("; StampID:").Append(StampID);
            // Appends the list object itself, not its items. Reading the field instead of
            // BlockInfoList keeps logging from creating a list, and nothing is appended when no
            // list exists.
            builder.Append("; BlockInfoList:").Append(_blockInfoList);

            return builder.ToString();
        }

        /// <summary>
        /// 伸縮ハンドルの表示検出用メソッドをオーバーライドする
        /// </summary>
        /// <returns></returns>
        public override bool IsResizable()
        {
            // 日時スタンプはハンドルを表示しない
            if (this.AnnotationType == AnnotationTypes.DateStamp)
            {
                // Date stamps report no resize handles whatever the base class would say. Any
                // other type, including text stamps built on this class, uses the base rule.
                return false;
            }

            return base.IsResizable();
        }
    } // クラスの終了
}
