/*
 * Reads and writes the variable-data XML that holds a database link, its filter rows and the text
 * and image fields placed on a page, plus a separate defaults file. Reading is forward-only: one
 * XmlTextReader is handed from a top-level dispatch loop down to small readers, each of which
 * consumes attributes or a bounded run of child nodes and leaves the reader where the caller
 * expects it. Most section readers start from a copy of CDtDefaultSetting.DefaultProperty when it
 * is set, so attributes absent from the file keep the default values. Writing mirrors the element
 * and attribute names in CDtXmlDefine, so each writer's output is meant to be parsed back by its
 * matching reader. Booleans round-trip as "True"/"False", and numbers that must survive locale
 * changes use the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// 可変情報XMLの入出力管理クラス
    /// </summary>
    internal static class CDtVariableDataXmlManager
    {
        #region 定義
        /// <summary>
        /// Xml定義クラス
        /// </summary>
        internal static class CDtXmlDefine
        {
            /// <summary>
            /// 可変情報
            /// </summary>
            internal const string VARIABLEDATA = "VariableData";
            /// <summary>
            /// 可変情報デフォルト設定
            /// </summary>
            internal const string VARIABLE_DEFAULT_SETTING = "VariableDefaultSetting";

            /// <summary>
            /// 現在のVariableXMLのバージョン
            /// </summary>
            internal const string CURRENT_VERSION = "CurrentVersion";
            /// <summary>
            /// サポートするのVariableXMLのバージョン
            /// </summary>
            internal const string SUPPORTED_VERSION = "SupportedVersion";
            /// <summary>
            /// 描画モード
            /// </summary>
            internal const string DRAW_MODE = "DrawMode";
            /// <summary>
            /// 日時モード
            /// </summary>
            internal const string DATE_TIME_MODE = "DateTimeMode";

            /// <summary>
            /// DB定義クラス
            /// </summary>
            internal static class CDtDB
            {
                /// <summary>
                /// 可変情報DB
                /// </summary>
                internal const string DB = "DB";
                /// <summary>
                /// DBデータのファイルパス
                /// </summary>
                internal const string FILEPATH = "Path";
                /// <summary>
                /// DBデータの絶対ファイルパス
                /// </summary>
                internal const string ACTUAL_PATH = "ActualPath";
                /// <summary>
                /// シート名
                /// </summary>
                internal const string TABLENAME = "TableName";
                /// <summary>
                /// フィルタ条件（使用するか）
                /// </summary>
                internal const string IS_FILTER_SETTING = "IsFilterSetting";
                /// <summary>
                /// フィルタ条件
                /// </summary>
                internal const string FILTER_SETTING = "FilterSetting";

                /// <summary>
                /// Attribute names on each FilterSetting element. WriteFilteringSettingToXml writes
                /// all four for every filter row, and ReadFilterSetting maps them back onto a new
                /// CDtFilteringSetting.
                /// </summary>
                internal static class CDtFilter
                {
                    /// <summary>
                    /// 論理演算子
                    /// </summary>
                    internal const string LOGIC_OPERATOR = "LogicOperator";
                    /// <summary>
                    /// フィルタ対象のDBフィールド名（DBのフィールド名）
                    /// </summary>
                    internal const string DBFIELD_NAME = "DBFieldName";
                    /// <summary>
                    /// フィルタ条件
                    /// </summary>
                    internal const string FILTER_CONDITION = "FilterCondition";
                    /// <summary>
                    /// フィルタ条件値
                    /// </summary>
                    internal const string FILTER_VALUE = "FilterValue";
                }
            }
            /// <summary>
            /// 日時モード定義クラス
            /// </summary>
            internal static class CDtDateTimeMode
            {
                /// <summary>
                /// 日時のローデータを表示モード
                /// </summary>
                internal const string DATE_TIME_RAWDATA = "DateTimeRawData";
            }
            /// <summary>
            /// 描画モード定義クラス
            /// </summary>
            internal static class CDtDrawMode
            {
                /// <summary>
                /// 1文字毎の描画モード
                /// </summary>
                internal const string EACH_CHARACTOR = "EachCharactor";
            }
            /// <summary>
            /// フィールド定義クラス
            /// </summary>
            internal static class CDtField
            {

                /// <summary>
                /// フィールド
                /// </summary>
                internal const string FIELD = "Field";
                /// <summary>
                /// フィールド名称
                /// </summary>
                internal const string NAME = "Name";
                /// <summary>
                /// フィールド種別
                /// フィールド種別 Text = Selnevel.elroVo.Editor.Variable.VariableLib.Field.DtFieldKind.Text,Image = Selnevel.elroVo.Editor.Variable.VariableLib.Field.DtFieldKind.Image
                /// </summary>
                internal const string KIND = "Kind";
                /// <summary>
                /// フィールドID
                /// </summary>
                internal const string ID = "ID";
                /// <summary>
                /// フィールド共有
                /// </summary>
                internal const string SHARED = "Shared";
                /// <summary>
                /// フィールド位置設定
                /// </summary>
                internal const string POSITION_SETTING = "FieldPositionSetting";
                /// <summary>
                /// テキストフィールド位置設定
                /// </summary>
                internal const string TF_POSITION_SETTING = "TextFieldPositionSetting";
                /// <summary>
                /// イメージフィールド位置設定
                /// </summary>
                internal const string IF_POSITION_SETTING = "ImageFieldPositionSetting";

                /// <summary>
                /// フィールド装飾設定
                /// </summary>
                internal const string DECORATION_SETTING = "FieldDecorationSetting";
                /// <summary>
                /// テキスト文字フォント設定
                /// </summary>
                internal const string TEXT_FONT_SETTING = "TextFontSetting";
                /// <summary>
                /// テキスト文字位置設定
                /// </summary>
                internal const string TEXT_POSITION_SETTING = "TextPositionSetting";
                /// <summary>
                /// 出力フォーマット設定
                /// </summary>
                internal const string OUTPUT_STYLE_SETTING = "OutputStyleSetting";

                /// <summary>
                /// RTBオブジェクトのXaml文字列
                /// </summary>
                internal const string RTBXAML = "RTBXaml";

                /// <summary>
                /// 表示イメージ設定
                /// </summary>
                internal const string IMAGE_SETTING = "ImageSetting";

                /// <summary>
                /// フィールド装飾定義
                /// </summary>
                internal static class CDtFieldDecoration
                {
                    /// <summary>
                    /// 線種
                    /// </summary>
                    internal const string LINE_STYLE = "LineStyle";
                    /// <summary>
                    /// 線幅
                    /// </summary>
                    internal const string LINE_POINT = "LinePoint";
                    /// <summary>
                    /// 線色
                    /// </summary>
                    internal const string LINE_COLOR = "LineColor";
                    /// <summary>
                    /// 背景色
                    /// </summary>
                    internal const string BACKGROUND = "Background";
                    /// <summary>
                    /// 透明度
                    /// </summary>
                    internal const string OPACITY = "Opacity";
                }

                /// <summary>
                /// フィールド位置定義
                /// </summary>
                internal static class CDtFieldPosition
                {
                    /// <summary>
                    /// X位置
                    /// </summary>
                    internal const string LEFT = "Left";
                    /// <summary>
                    /// Y位置
                    /// </summary>
                    internal const string TOP = "Top";
                    /// <summary>
                    /// 横幅
                    /// </summary>
                    internal const string WIDTH = "Width";
                    /// <summary>
                    /// 高さ
                    /// </summary>
                    internal const string HEIGHT = "Height";
                    /// <summary>
                    /// 内部余白
                    /// </summary>
                    internal const string PADDING = "Padding";
                    /// <summary>
                    /// 傾き角度
                    /// </summary>
                    internal const string ANGLE = "Angle";
                }

                /// <summary>
                /// イメージ設定定義
                /// </summary>
                internal static class CDtImage
                {
                    /// <summary>
                    /// DBフィールド名
                    /// </summary>
                    internal const string DBFIELD_NAME = "DBFieldName";
                    /// <summary>
                    /// PDFフォルダパス
                    /// </summary>
                    internal const string IMAGE_FOLDERPATH = "ImageFolderPath";
                    /// <summary>
                    /// イメージ左上X位置
                    /// </summary>
                    internal const string IMAGE_POSITION_X = "ImagePositionX";
                    /// <summary>
                    /// イメージ左上Y位置
                    /// </summary>
                    internal const string IMAGE_POSITION_Y = "ImagePositionY";
                    /// <summary>
                    /// ズーム調整
                    /// </summary>
                    internal const string MAGNI_AND_REDUC = "MagniAndReduc";
                }

                /// <summary>
                /// 出力スタイル設定定義
                /// </summary>
                internal static class CDtOutputStyle
                {
                    /// <summary>
                    /// 数字情報
                    /// </summary>
                    internal const string NUMBER_INFO = "NumberInfo";
                    /// <summary>
                    /// 通貨情報
                    /// </summary>
                    internal const string CURRENCY_INFO = "CurrencyInfo";
                    /// <summary>
                    /// 日付情報
                    /// </summary>
                    internal const string DATE_TIME_INFO = "DateTimeInfo";

                    /// <summary>
                    /// 通貨情報定義
                    /// </summary>
                    internal static class CDtCurrencyInfo
                    {
                        /// <summary>
                        /// 通貨記号
                        /// </summary>
                        internal const string SYMBOL = "Symbol";
                        /// <summary>
                        /// 正の値の通貨パターン
                        /// </summary>
                        internal const string POSITIVE_PATTERN = "PositivePattern";
                        /// <summary>
                        /// 負の値の通貨パターン
                        /// </summary>
                        internal const string NEGATIVE_PATTERN = "NegativePattern";
                        /// <summary>
                        /// 10進数の区切り文字
                        /// </summary>
                        internal const string DECIMAL_SEPARATOR = "DecimalSeparator";
                        /// <summary>
                        /// 既定の小数点以下の桁数
                        /// </summary>
                        internal const string DECIMAL_DIGITS = "DecimalDigits";
                        /// <summary>
                        /// 通貨値の整数部の桁のグループを区切る文字列
                        /// </summary>
                        internal const string GROUP_SEPARATOR = "GroupSeparator";
                        /// <summary>
                        /// 通貨値の整数部の桁のグループを区切る数
                        /// </summary>
                        internal const string GROUP_SIZES = "GroupSizes";
                    }
                    /// <summary>
                    /// 日付設定定義
                    /// </summary>
                    internal static class CDtDateTimeInfo
                    {
                        /// <summary>
                        /// date & time or date only or time only 設定項目
                        /// </summary>
                        internal const string DATE_TIME = "DateTime";
                        /// <summary>
                        /// CultureInfo　Name
                        /// </summary>
                        internal const string CULTURE_NAME = "CultureName";
                        /// <summary>
                        /// 国際化向け暦　クラス名
                        /// </summary>
                        internal const string CALENDAR_CLASS_NAME = "CalendarClassName";

                        /// <summary>
                        /// 日付時刻プロパティに対するDateTime 日付書式指定文字列
                        /// </summary>
                        internal const string DATE_PATTERN = "DatePattern";
                        /// <summary>
                        /// 日付時刻プロパティに対するDateTime 時刻書式指定文字列
                        /// </summary>
                        internal const string TIME_PATTERN = "TimePattern";

                        /// <summary>
                        /// 午前を表す名称 (12 時間制のクロックで使用)
                        /// </summary>
                        internal const string AM_DESIGNATOR = "AMDesignator";
                        /// <summary>
                        /// 午後を表す名称 (12 時間制のクロックで使用)
                        /// </summary>
                        internal const string PM_DESIGNATOR = "PMDesignator";
                    }
                    /// <summary>
                    /// 数字情報定義
                    /// </summary>
                    internal static class CDtNumberInfo
                    {
                        /// <summary>
                        /// 10進数の区切り文字
                        /// </summary>
                        internal const string DECIMAL_SEPARATOR = "DecimalSeparator";
                        /// <summary>
                        /// 既定の小数点以下の桁数
                        /// </summary>
                        internal const string DECIMAL_DIGITS = "DecimalDigits";
                        /// <summary>
                        /// 整数部の桁のグループを区切る文字列
                        /// </summary>
                        internal const string GROUP_SEPARATOR = "GroupSeparator";
                        /// <summary>
                        /// 整数部の桁のグループを区切る数
                        /// </summary>
                        internal const string GROUP_SIZES = "GroupSizes";
                        /// <summary>
                        /// 負の符号記号を表す任意の文字列
                        /// </summary>
                        internal const string NEGATIVE_SIGN = "NegativeSign";
                        /// <summary>
                        /// 負の値の数値パターン
                        /// </summary>
                        internal const string NEGATIVE_PATTERN = "NegativePattern";
                        /// <summary>
                        /// 数字の出力がゼロのときにゼロを出力するかどうか
                        /// </summary>
                        internal const string IS_NUMBER_ZERO_OUTPUT = "IsNumberZeroOutput";
                        /// <summary>
                        /// 通貨の出力がゼロのときに０を出力するかどうか
                        /// </summary>
                        internal const string IS_CURRENCY_OUTPUT = "IsCurrencyZeroOutput";
                    }
                }

                /// <summary>
                /// テキスト文字フォント定義
                /// </summary>
                internal static class CDtTextFont
                {

                    /// <summary>
                    /// フォント名
                    /// </summary>
                    internal const string FONTNAME = "FontName";
                    /// <summary>
                    /// フォントサイズ
                    /// </summary>
                    internal const string FONTSIZE = "FontSize";
                    /// <summary>
                    /// フォントカラー
                    /// </summary>
                    internal const string FOREGROUND = "Foreground";
                    /// <summary>
                    /// 太字
                    /// </summary>
                    internal const string IS_BOLD = "Bold";
                    /// <summary>
                    /// 斜体
                    /// </summary>
                    internal const string IS_ITARIC = "Itaric";
                    /// <summary>
                    /// 下線
                    /// </summary>
                    internal const string IS_UNDERLINE = "UnderLine";
                    /// <summary>
                    /// 取り消し線
                    /// </summary>
                    internal const string IS_STRIKETHROUGH = "StrikeThrough";
                }

                /// <summary>
                /// テキスト文字位置定義
                /// </summary>
                internal static class CDtTextPosition
                {

                    /// <summary>
                    /// 横位置揃え
                    /// </summary>
                    internal const string HORIZONTAL_ALIGNMENT = "HorizontalAlignment";
                    /// <summary>
                    /// 行間隔
                    /// </summary>
                    internal const string LINE_HEIGHT = "LineHeight";
                    /// <summary>
                    /// 空のデータベース フィールドを含む行の両端を互いに揃える方法を制御するかどうか
                    /// </summary>
                    internal const string IS_KERNING_EMPTY_DB_FIELD = "IsKerningEmptyDBField";
                }
            }
        }
        #endregion

        #region Read
        /// <summary>
        /// 可変情報XMLを読み込み
        /// </summary>
        /// <param name="i_Stream">Stream</param>
        /// <param name="io_CommonSetting">共通設定</param>
        /// <param name="io_VariableDataBase">可変情報DB</param>
        /// <param name="io_FieldDictionary">フィールド情報</param>
        internal static void ReadXmlVariableData(Stream i_Stream, CDtCommonSetting io_CommonSetting, CDtVariableDataBase io_VariableDataBase, CDtFieldDictionary io_FieldDictionary)
        {
            // A single forward-only pass over the whole stream. Every helper called from the
            // switch below shares this reader, so each helper must leave it positioned so that the
            // next Read here continues correctly.
            using (XmlTextReader reader = new XmlTextReader(i_Stream))
            {
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched while parsing.
                reader.XmlResolver = null;
                // Elements are dispatched by name at any depth. Children of a Field are consumed
                // inside ReadFieldInfo, so this loop never sees them. FilterSetting children of DB
                // are not consumed by ReadDataBaseInfo, so this loop reaches them on later
                // iterations.
                while (reader.Read())
                {
                    // Text, whitespace, comments, the XML declaration and end tags are not used at
                    // this level.
                    XmlNodeType nType = reader.NodeType;
                    if (nType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    // Element names with no case here, such as the RTBXaml or position elements
                    // outside a Field, are skipped without error.
                    switch (reader.Name)
                    {
                        // The root element carries the version attributes. ReadVersionInfo throws
                        // before any DB or Field content has been read when the file's supported
                        // version is too new.
                        case CDtXmlDefine.VARIABLEDATA:
                            // バージョン情報を読み込み
                            ReadVersionInfo(reader, io_CommonSetting);
                            break;
                        // Only the DB element's attributes are read here. Its nested FilterSetting
                        // elements are handled by the next case on later loop passes.
                        case CDtXmlDefine.CDtDB.DB:
                            // 可変情報を読み込み
                            ReadDataBaseInfo(reader, io_VariableDataBase);
                            break;
                        // Each FilterSetting is appended in document order to the existing
                        // collection. The collection is not cleared first, so rows already present
                        // in io_VariableDataBase stay, and repeated identical rows are all kept.
                        case CDtXmlDefine.CDtDB.FILTER_SETTING:
                            io_VariableDataBase.FilteringSettings.Add(ReadFilterSetting(reader));
                            break;
                        // ReadFieldInfo reads forward through the matching </Field>, so the outer
                        // loop resumes after the whole field.
                        case CDtXmlDefine.CDtField.FIELD:
                            // フィールド情報読み込み
                            ReadFieldInfo(reader, io_FieldDictionary);
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// 可変情報XMLを読み込み
        /// </summary>
        /// <param name="i_FilePath">可変情報XMLファイルパス</param>
        /// <returns>可変情報デフォルト</returns>
        internal static CDtDefaultProperty ReadXmlDefaultSetting(string i_FilePath)
        {
            // Each section stays null, and each mode stays false, unless its element appears in
            // the file. The constructor at the end receives whatever was found.
            CDtDefaultProperty defaultSetting = null;
            CDtFieldPositionSetting textPosiSetting = null;
            CDtFieldPositionSetting imagePosiSetting = null;
            CDtFieldDecorationSetting decoSetting = null;
            CDtTextFontSetting fontSetting = null;
            CDtTextPositionSetting textPosition = null;
            CDtImageSetting imageSetting = null;
            bool isDrawMode = false;
            bool isDateTimeRawDataMode = false;
            // The section readers called below copy from CDtDefaultSetting.DefaultProperty when it
            // is non-null. A first load therefore builds on constructor defaults, while a reload
            // layers the file over the defaults already in memory.
            using (XmlTextReader reader = new XmlTextReader(i_FilePath))
            {
                reader.XmlResolver = null;
                // Elements can appear in any order and at any depth. If a name appears twice, the
                // later element replaces the earlier result.
                while (reader.Read())
                {
                    // Only start elements identify a section. All other node types are passed
                    // over.
                    XmlNodeType nType = reader.NodeType;
                    if (nType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    // 設定の種別を判定
                    if (reader.Name == CDtXmlDefine.CDtField.TF_POSITION_SETTING)
                    {
                        // テキストフィールド位置設定
                        textPosiSetting = ReadFieldPositionSetting(reader, DtFieldKind.Text);
                    }
                    else if (reader.Name == CDtXmlDefine.CDtField.IF_POSITION_SETTING)
                    {
                        // イメージフィールド位置設定
                        imagePosiSetting = ReadFieldPositionSetting(reader, DtFieldKind.Image);
                    }
                    else if (reader.Name == CDtXmlDefine.CDtField.DECORATION_SETTING)
                    {
                        // フィールド装飾設定
                        decoSetting = ReadFieldDecorationSetting(reader);
                    }
                    else if (reader.Name == CDtXmlDefine.CDtField.TEXT_FONT_SETTING)
                    {
                        // テキスト文字フォント設定
                        fontSetting = ReadTextFontSetting(reader);
                    }
                    else if (reader.Name == CDtXmlDefine.CDtField.TEXT_POSITION_SETTING)
                    {
                        // テキスト文字位置設定
                        textPosition = ReadTextPositionSetting(reader);
                    }
                    else if (reader.Name == CDtXmlDefine.CDtField.IMAGE_SETTING)
                    {
                        // 表示イメージ設定
                        imageSetting = ReadImageSetting(reader);
                    }
                    else if (reader.Name == CDtXmlDefine.DRAW_MODE)
                    {
                        // 描画モード設定
                        isDrawMode = ReadDrawEachCharactorMode(reader);
                    }
                    else if (reader.Name == CDtXmlDefine.DATE_TIME_MODE)
                    {
                        // 日時モード設定
                        isDateTimeRawDataMode = ReadDateTimeRawDataMode(reader);
                    }
                }
                // A file produced by WriteXmlDefaultSetting contains only decoration, font,
                // text-position and image sections. Reading such a file passes null for both field
                // position settings, and the two mode flags stay false.
                defaultSetting = new CDtDefaultProperty(textPosiSetting,
                                                        imagePosiSetting,
                                                        decoSetting,
                                                        fontSetting,
                                                        textPosition,
                                                        imageSetting);
                // These flags are set after construction because the constructor takes only the
                // six setting sections.
                defaultSetting.DrawEachCharactorMode = isDrawMode;
                defaultSetting.DateTimeRawDataMode = isDateTimeRawDataMode;
            }
            // Any XML or number-parsing exception from the reader or the section readers
            // propagates to the caller. Such an exception reaches the caller before defaultSetting
            // is assigned.
            return defaultSetting;
        }
        /// <summary>
        /// 描画モードを読み込み
        /// </summary>
        /// <param name="i_Reader">xmlReader</param>
        /// <returns>描画モード</returns>
        private static bool ReadDrawEachCharactorMode(XmlTextReader i_Reader)
        {
            // This value is returned when the DrawMode element has no EachCharactor attribute.
            bool isEach = false;
            try
            {
                // The method's own type and name are resolved by reflection for the log entry. The
                // same pattern is used in the other logged methods here.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Walks the attributes of the DrawMode element. Any attribute other than
                // EachCharactor is ignored.
                while (i_Reader.MoveToNextAttribute())
                {
                    string strName = i_Reader.Name;
                    switch (strName)
                    {
                        case CDtXmlDefine.CDtDrawMode.EACH_CHARACTOR:
                            // 描画モード
                            isEach = ParseBoolean(i_Reader.Value);
                            break;
                        default: break;
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception raised while walking the attributes is logged as a warning and not
                // rethrown. The mode then falls back to false, so a damaged DrawMode element does
                // not stop loading the defaults.
                CDtDefines.Logger.LogWarning(e.ToString());
                // 取得できない場合
                isEach = false;
            }
            finally
            {
                // This runs on both the normal and the exception path, so the end log always shows
                // the value that is returned.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "{0}", isEach);
            }

            return isEach;
        }

        /// <summary>
        /// 日時モードを読み込み
        /// </summary>
        /// <param name="i_Reader">xmlReader</param>
        /// <returns>日時モード</returns>
        private static bool ReadDateTimeRawDataMode(XmlTextReader i_Reader)
        {
            // Same shape as ReadDrawEachCharactorMode, but for the DateTimeMode element. Here the
            // result is false unless DateTimeRawData is exactly "True".
            bool isRawData = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Only the DateTimeRawData attribute is read. Any other attribute on the element
                // is skipped.
                while (i_Reader.MoveToNextAttribute())
                {
                    string strName = i_Reader.Name;
                    switch (strName)
                    {
                        case CDtXmlDefine.CDtDateTimeMode.DATE_TIME_RAWDATA:
                            // 日時モード
                            isRawData = ParseBoolean(i_Reader.Value);
                            break;
                        default: break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged as a warning, and the element is read as false instead of
                // aborting the load.
                CDtDefines.Logger.LogWarning(e.ToString());
                // 取得できない場合
                isRawData = false;
            }
            finally
            {
                // This logs the final value, including the fallback false that is set after an
                // exception.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "{0}", isRawData);
            }

            return isRawData;
        }

        /// <summary>
        /// 可変情報ファイルからバージョン情報を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_CommonSetting">共通設定</param>
        private static void ReadVersionInfo(XmlTextReader i_Reader, CDtCommonSetting io_CommonSetting)
        {
            // The attributes sit on the root VariableData element. Double.Parse uses the invariant
            // culture, so "1.0" is read as 1.0 on every locale. A malformed value throws a
            // FormatException, and the caller does not catch it.
            while (i_Reader.MoveToNextAttribute())
            {
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CURRENT_VERSION:
                        io_CommonSetting.CurrentVersion = Double.Parse(i_Reader.Value, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.SUPPORTED_VERSION:
                        io_CommonSetting.SupportedVersion = Double.Parse(i_Reader.Value, CultureInfo.InvariantCulture);
                        break;
                    default: break;
                }
            }

            // Only files whose supported version is at most 1.0 are accepted. WriteVersionInfo
            // writes "1.0", so the check passes, while "1.1" throws. If the attribute is absent,
            // the value io_CommonSetting already held is compared instead.
            if (io_CommonSetting.SupportedVersion > 1.0D)
            {
                // サポートされていないエラー処理
                throw new CDtNotSupportedVersionException(
                    "VRL", MethodBase.GetCurrentMethod());
            }
        }
        /// <summary>
        /// 可変情報ファイルから可変情報を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_VariableDataBase">可変情報DB</param>
        private static void ReadDataBaseInfo(XmlTextReader i_Reader, CDtVariableDataBase io_VariableDataBase)
        {
            // Copies the DB element's attributes onto the database object. Attributes that are
            // missing leave the matching properties unchanged. WriteDataBaseToXml omits all of
            // them when FilePath is empty.
            while (i_Reader.MoveToNextAttribute())
            {
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtDB.FILEPATH:
                        // DBデータのファイルパス
                        io_VariableDataBase.FilePath = i_Reader.Value;
                        break;

                    case CDtXmlDefine.CDtDB.ACTUAL_PATH:
                        // DBデータの絶対ファイルパス
                        io_VariableDataBase.ActualFilePath = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDB.TABLENAME:
                        // DBシートの名称
                        io_VariableDataBase.CurrentTableName = i_Reader.Value;
                        break;
                    // The writer stores this flag with bool.ToString(), which gives "True" or
                    // "False", so it round-trips through ParseBoolean.
                    case CDtXmlDefine.CDtDB.IS_FILTER_SETTING:
                        // フィルタ条件使用
                        io_VariableDataBase.IsFilteringSetting = ParseBoolean(i_Reader.Value);
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// 可変情報ファイルからフィルタリングを読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>フィルタリング可変情報</returns>
        private static CDtFilteringSetting ReadFilterSetting(XmlTextReader i_Reader)
        {
            // Attributes that are missing keep whatever values the CDtFilteringSetting constructor
            // sets.
            CDtFilteringSetting filterSetting = new CDtFilteringSetting();
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;
                switch (attrName)
                {
                    // An unrecognised operator name is skipped, and the constructor's value stays
                    // in place. Enum.TryParse also accepts numeric text such as "1", and it
                    // matches names with case sensitivity.
                    case CDtXmlDefine.CDtDB.CDtFilter.LOGIC_OPERATOR:
                        DtLogicOperator logicOperator = DtLogicOperator.NONE;
                        if (!Enum.TryParse(attrValue, out logicOperator))
                        {
                            break;
                        }
                        filterSetting.LogicOperator = logicOperator;

                        break;

                    // The name is stored as written. This method does not check it against the
                    // database's columns.
                    case CDtXmlDefine.CDtDB.CDtFilter.DBFIELD_NAME:
                        filterSetting.DBFieldName = attrValue;
                        break;
                    // Same rule as LogicOperator: only text that parses into DtFilterCondition
                    // replaces the constructed value.
                    case CDtXmlDefine.CDtDB.CDtFilter.FILTER_CONDITION:
                        DtFilterCondition filterCondition = DtFilterCondition.Equal;
                        if (!Enum.TryParse(attrValue, out filterCondition))
                        {
                            break;
                        }
                        filterSetting.FilterCondition = filterCondition;
                        break;

                    // The filter value is kept as raw text. It is not converted to any type here.
                    case CDtXmlDefine.CDtDB.CDtFilter.FILTER_VALUE:
                        filterSetting.FilteringValue = attrValue;
                        break;
                }
            }
            // The returned row is appended to FilteringSettings by ReadXmlVariableData.
            return filterSetting;
        }
        /// <summary>
        /// 可変情報ファイルからフィールド情報を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_FieldDictionary">フィールド一覧</param>
        private static void ReadFieldInfo(XmlTextReader i_Reader, CDtFieldDictionary io_FieldDictionary)
        {
            // Read Field Attribute
            string name = "";
            // These locals collect the Field element's attributes and its child sections. Any
            // child that is not present stays null or empty and is filled in after the loop.
            DtFieldKind kind = DtFieldKind.None;
            string id = "";
            CDtFieldPositionSetting posiSetting = null;
            CDtFieldDecorationSetting decoSetting = null;
            CDtTextPositionSetting textPosition = null;
            CDtOutputStyleSetting outputStyleSetting = null;
            String xamlStr = "";
            CDtImageSetting imageSetting = null;
            bool isShared = false;

            // The attributes are read first, while the reader is still on the Field start element.
            // This matters because kind is needed by ReadFieldPositionSetting inside the loop
            // below.
            while (i_Reader.MoveToNextAttribute())
            {
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtField.NAME:
                        name = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtField.KIND:
                        // The return value is ignored. On failure Enum.TryParse overwrites kind
                        // with the enum's default value, and the switch after the loop decides
                        // whether that kind produces a field.
                        Enum.TryParse(i_Reader.Value, out kind);
                        break;
                    case CDtXmlDefine.CDtField.ID:
                        id = i_Reader.Value;
                        break;
                    // The Shared flag is true only for the exact text "True".
                    case CDtXmlDefine.CDtField.SHARED:
                        isShared = ParseBoolean(i_Reader.Value);
                        break;
                }
            }


            // isFieldEnd stops the loop at </Field>. isRead records that the reader has already
            // been moved to the next node, so the next pass must not call Read again.
            bool isFieldEnd = false;
            bool isRead = false;
            do
            {
                // After ReadInnerXml the reader already sits on the next unprocessed node. Calling
                // Read here would skip that node, which could be the closing Field tag itself.
                if (isRead)
                {
                    isRead = false;
                }
                else
                {
                    // If the stream ends before </Field>, the loop stops. The field is still built
                    // from the sections read so far.
                    if (!i_Reader.Read())
                    {
                        break;
                    }
                }
                String str = i_Reader.Name;

                switch (i_Reader.NodeType)
                {
                    // The section readers return with the reader on the element's last attribute.
                    // The next Read then moves to the node after that element, so the children of
                    // OutputStyleSetting are not read twice, because ReadOutputStyleSetting
                    // consumes them itself.
                    case XmlNodeType.Element:
                        if (str == CDtXmlDefine.CDtField.POSITION_SETTING)
                        {
                            // The position element is read with the field's kind, so its base
                            // values come from the text or image default position.
                            posiSetting = ReadFieldPositionSetting(i_Reader, kind);
                        }
                        else if (str == CDtXmlDefine.CDtField.DECORATION_SETTING)
                        {
                            decoSetting = ReadFieldDecorationSetting(i_Reader);
                        }
                        else if (str == CDtXmlDefine.CDtField.TEXT_POSITION_SETTING)
                        {
                            textPosition = ReadTextPositionSetting(i_Reader);
                        }
                        else if (str == CDtXmlDefine.CDtField.OUTPUT_STYLE_SETTING)
                        {
                            outputStyleSetting = ReadOutputStyleSetting(i_Reader);
                        }
                        else if (str == CDtXmlDefine.CDtField.RTBXAML)
                        {
                            // ReadInnerXml returns the element's content as markup text, not as
                            // parsed objects. It also moves the reader past </RTBXaml> to the
                            // following node.
                            xamlStr = i_Reader.ReadInnerXml();
                            isRead = true;
                        }
                        else if (str == CDtXmlDefine.CDtField.IMAGE_SETTING)
                        {
                            imageSetting = ReadImageSetting(i_Reader);
                        }
                        break;
                    // Only the closing tag of Field ends the loop. Closing tags of its child
                    // sections fall through and are ignored.
                    case XmlNodeType.EndElement:
                        if (str == CDtXmlDefine.CDtField.FIELD)
                        {
                            isFieldEnd = true;
                            break;
                        }
                        break;
                    default: break;
                }
            } while (!isFieldEnd);


            // A field with no position element gets a fresh setting from the parameterless
            // constructor. It does not get a copy of the default field position.
            if (posiSetting == null)
            {
                posiSetting = new CDtFieldPositionSetting();
            }
            // DecorationはTextFieldとImageFieldの両方必要なので
            // もし、読み込んでいなかったらデフォルト
            if (decoSetting == null)
            {
                // This assigns the object returned by DefaultProperty.FieldDecorationSetting
                // directly. The copy constructor used in ReadFieldDecorationSetting is not applied
                // here.
                decoSetting = CDtDefaultSetting.DefaultProperty.FieldDecorationSetting;
            }
            // The field is built only after all its child sections have been read, so the order of
            // child elements inside Field does not matter.
            switch (kind)
            {
                case DtFieldKind.Text:
                    // Text
                    if (textPosition == null)
                    {
                        // Text fields written by WriteTextFieldToXml always contain a
                        // TextPositionSetting. This fallback only matters for files without one.
                        textPosition = CDtDefaultSetting.DefaultProperty.TextPositionSetting;
                    }
                    // outputStyleSetting can still be null here, and WriteTextFieldToXml then
                    // writes no OutputStyleSetting for it. xamlStr is empty when no RTBXaml
                    // element was present.
                    CDtTextField inputField = new CDtTextField(
                        name,
                        id,
                        new CDtTextFieldProperty(
                            posiSetting,
                            decoSetting,
                            textPosition,
                            outputStyleSetting,
                            xamlStr
                            ));
                    // The shared flag is set on the property after construction because the
                    // constructor does not take it.
                    inputField.FieldProperty.IsFieldShared = isShared;
                    io_FieldDictionary.AddField(inputField);
                    break;
                case DtFieldKind.Image:
                    // Image
                    if (imageSetting == null)
                    {
                        // An image field with no ImageSetting element gets the setting's
                        // constructor defaults.
                        imageSetting = new CDtImageSetting();
                    }
                    CDtImageFieldProperty imageField = new CDtImageFieldProperty(posiSetting, decoSetting, imageSetting);
                    CDtImageField image = new CDtImageField(name, id, imageField);
                    image.FieldProperty.IsFieldShared = isShared;

                    io_FieldDictionary.AddField(image);
                    break;
                // Any kind other than Text or Image is dropped. Its children have already been
                // consumed, so the outer loop continues after it.
                default: break;
            }
        }

        /// <summary>
        /// 可変情報ファイルからフィールド位置設定を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="i_FieldKind">フィールドの種別</param>
        /// <returns>可変情報ファイルから読み込んだフィールド位置設定</returns>
        private static CDtFieldPositionSetting ReadFieldPositionSetting(XmlTextReader i_Reader, DtFieldKind i_FieldKind)
        {
            // The result starts as a copy of a default and is then overwritten attribute by
            // attribute, so attributes missing from the file keep the default values.
            CDtFieldPositionSetting result = null;
            // DefaultProperty is non-null once defaults have been loaded. Text uses the text-field
            // default, and every other kind uses the image-field default.
            if (CDtDefaultSetting.DefaultProperty != null)
            {
                // デフォルト設定ファイルがある場合
                if (i_FieldKind == DtFieldKind.Text)
                {
                    result = new CDtFieldPositionSetting(
                        CDtDefaultSetting.DefaultProperty.TextFieldPositionSetting);
                }
                else
                {
                    result = new CDtFieldPositionSetting(
                        CDtDefaultSetting.DefaultProperty.ImageFieldPositionSetting);
                }
            }
            else
            {
                // Without loaded defaults, the parameterless constructor supplies the starting
                // values.
                result = new CDtFieldPositionSetting();
            }

            // Attributes come in document order. Names with no case below are skipped.
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtFieldPosition.LEFT:
                        // The coordinates must be whole numbers in invariant form. For example
                        // "120" becomes new IW_DALVINIA_FIXED(120), while "12.5" throws a
                        // FormatException that propagates out of the whole read.
                        result.Left = new IW_DALVINIA_FIXED(Int32.Parse(attrValue, CultureInfo.InvariantCulture));
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldPosition.TOP:
                        result.Top = new IW_DALVINIA_FIXED(Int32.Parse(attrValue, CultureInfo.InvariantCulture));
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldPosition.WIDTH:
                        result.Width = new IW_DALVINIA_FIXED(Int32.Parse(attrValue, CultureInfo.InvariantCulture));
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldPosition.HEIGHT:
                        result.Height = new IW_DALVINIA_FIXED(Int32.Parse(attrValue, CultureInfo.InvariantCulture));
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldPosition.PADDING:
                        // Padding is stored as space-separated integers in left, top, right,
                        // bottom order. This matches WriteFieldPositionSettingToXml. For example
                        // "1 2 3 4" gives Left 1, Top 2, Right 3 and Bottom 4.
                        var strList = attrValue.Split(' ');
                        var paddingList = new Collection<int>();
                        foreach (var token in strList)
                        {
                            int data = 0;
                            // NumberStyles.Number accepts surrounding spaces, a sign and group
                            // separators. A token that fails to parse is left out of paddingList.
                            if (int.TryParse(
                                token, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out data))
                            {
                                paddingList.Add(data);
                            }
                        }

                        // Each token position maps to one side in order. With "5 6", only Left and
                        // Top are assigned, and Right and Bottom keep their values from the base
                        // setting. Positions after the fourth are ignored.
                        for (int i = 0; i < strList.Length; i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    // The int is turned into IW_DALVINIA_FIXED with an explicit
                                    // cast, whereas Left, Top, Width and Height use the
                                    // constructor.
                                    result.Padding.Left = (IW_DALVINIA_FIXED)paddingList[i];
                                    break;
                                case 1:
                                    result.Padding.Top = (IW_DALVINIA_FIXED)paddingList[i];
                                    break;
                                case 2:
                                    result.Padding.Right = (IW_DALVINIA_FIXED)paddingList[i];
                                    break;
                                case 3:
                                    result.Padding.Bottom = (IW_DALVINIA_FIXED)paddingList[i];
                                    break;
                            }
                        }
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldPosition.ANGLE:
                        // Angle is written with the invariant culture, so a value such as "12.5"
                        // is read back exactly, regardless of the current locale.
                        result.Angle = Double.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    default: break;
                }
            }
            // The reader is left on the element's last attribute, and the caller's next Read moves
            // on from there.
            return result;
        }

        /// <summary>
        /// 可変情報ファイルからフィールド装飾設定を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>可変情報ファイルから読み込んだフィールド装飾設定</returns>
        private static CDtFieldDecorationSetting ReadFieldDecorationSetting(XmlTextReader i_Reader)
        {
            // Same base-copy rule as the position reader. The loaded default decoration is copied
            // when present, and constructor defaults are used otherwise.
            CDtFieldDecorationSetting result = null;
            if (CDtDefaultSetting.DefaultProperty != null)
            {
                result = new CDtFieldDecorationSetting(
                    CDtDefaultSetting.DefaultProperty.FieldDecorationSetting);
            }
            else
            {
                result = new CDtFieldDecorationSetting();
            }

            // Each recognised attribute replaces one property of the copied base.
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_STYLE:
                        // The dash pattern is a space-separated list of numbers. "4 2" gives {4,
                        // 2}. An empty attribute splits into one empty token, which fails to
                        // parse, so the result is an empty collection. Tokens that cannot be
                        // parsed are dropped.
                        var strList = attrValue.Split(' ');
                        var styleList = new Collection<double>();
                        foreach (var token in strList)
                        {
                            double data = 0.0;
                            if (double.TryParse(
                                token, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out data))
                            {
                                styleList.Add(data);
                            }
                        }
                        // The whole collection is replaced, not merged with the default pattern.
                        result.LineStyleCollection = styleList;
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_POINT:
                        // The width must be a valid invariant-culture number, or parsing throws.
                        result.LinePoint = Double.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_COLOR:
                        // An empty or missing colour text is replaced by the line colour of the
                        // loaded default decoration.
                        if (string.IsNullOrEmpty(attrValue))
                        {
                            attrValue = CDtDefaultSetting.DefaultProperty.FieldDecorationSetting.LineColor;
                        }
                        result.LineColor = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldDecoration.BACKGROUND:
                        // The background is stored exactly as written, and an empty value is not
                        // replaced by a default.
                        result.Background = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtFieldDecoration.OPACITY:
                        // Opacity is read with the invariant culture and is not clamped to any
                        // range here.
                        result.Opacity = Double.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    default: break;
                }
            }
            return result;
        }

        /// <summary>
        /// 可変情報ファイルからテキスト文字フォント設定を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>可変情報ファイルから読み込んだテキスト文字フォント設定</returns>
        private static CDtTextFontSetting ReadTextFontSetting(XmlTextReader i_Reader)
        {
            // The font section is only present in the defaults file. Per-field XML written by this
            // class does not contain it.
            CDtTextFontSetting result = null;
            if (CDtDefaultSetting.DefaultProperty != null)
            {
                result = new CDtTextFontSetting(
                    CDtDefaultSetting.DefaultProperty.TextFontSetting);
            }
            else
            {
                result = new CDtTextFontSetting();
            }

            // Attributes that are missing keep the values from the copied default or the
            // constructor.
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtTextFont.FONTNAME:
                        result.FontName = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtTextFont.FONTSIZE:
                        // The size must be a whole number. "10.5" throws a FormatException.
                        int size = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        result.FontSize = size;
                        break;
                    case CDtXmlDefine.CDtField.CDtTextFont.FOREGROUND:
                        // The colour is stored as text. WriteTextFontSettingToXml writes
                        // Foreground.ToString().
                        result.Foreground = attrValue;
                        break;
                    // The four style flags are each true only for the exact text "True".
                    case CDtXmlDefine.CDtField.CDtTextFont.IS_BOLD:
                        result.IsBold = ParseBoolean(attrValue);
                        break;
                    case CDtXmlDefine.CDtField.CDtTextFont.IS_ITARIC:
                        result.IsItaric = ParseBoolean(attrValue);
                        break;
                    case CDtXmlDefine.CDtField.CDtTextFont.IS_UNDERLINE:
                        result.IsUnderLine = ParseBoolean(attrValue);
                        break;
                    case CDtXmlDefine.CDtField.CDtTextFont.IS_STRIKETHROUGH:
                        result.IsStrikeThrough = ParseBoolean(attrValue);
                        break;
                    default: break;
                }
            }
            return result;
        }

        /// <summary>
        /// 可変情報ファイルからテキスト文字位置設定を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>可変情報ファイルから読み込んだ拡張テキスト文字位置設定</returns>
        private static CDtTextPositionSetting ReadTextPositionSetting(XmlTextReader i_Reader)
        {
            // Per-field XML written by WriteTextFieldToXml carries only IsKerningEmptyDBField, so
            // alignment and line height for a field always come from this base copy.
            CDtTextPositionSetting result = null;
            if (CDtDefaultSetting.DefaultProperty != null)
            {
                result = new CDtTextPositionSetting(
                    CDtDefaultSetting.DefaultProperty.TextPositionSetting);
            }
            else
            {
                result = new CDtTextPositionSetting();
            }

            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtTextPosition.HORIZONTAL_ALIGNMENT:
                        // The value is a WPF TextAlignment name such as Left, Center, Right or
                        // Justify. Unrecognised text keeps the base alignment.
                        TextAlignment alignment = TextAlignment.Left;
                        if (!Enum.TryParse(attrValue, out alignment))
                        {
                            break;
                        }
                        result.TextAlignment = alignment;
                        break;
                    case CDtXmlDefine.CDtField.CDtTextPosition.LINE_HEIGHT:
                        // The line spacing is written with the invariant culture, so it is parsed
                        // back in that culture.
                        result.LineHeight = Double.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtTextPosition.IS_KERNING_EMPTY_DB_FIELD:
                        // The kerning flag is written by both the field writer and the defaults
                        // writer, and is true only for "True".
                        result.IsKerningEmptyDBField = ParseBoolean(attrValue);
                        break;
                    default: break;
                }
            }
            return result;
        }

        /// <summary>
        /// 可変情報ファイルから表示形式を読み込み
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>可変情報ファイルから読み込んだ表示形式</returns>
        private static CDtOutputStyleSetting ReadOutputStyleSetting(XmlTextReader i_Reader)
        {
            // The NumberInfo, CurrencyInfo and DateTimeInfo readers below modify this result in
            // place through its NumberFormatInfo and DateTimeFormat properties.
            CDtOutputStyleSetting result = null;
            if (CDtDefaultSetting.DefaultProperty != null)
            {
                result = new CDtOutputStyleSetting(
                    CDtDefaultSetting.DefaultProperty.OutputStyleSetting);
            }
            else
            {
                result = new CDtOutputStyleSetting();
            }

            // Unlike the attribute-only readers, this one moves forward through child nodes. The
            // loop stops only at the closing OutputStyleSetting tag or at the end of the stream.
            bool isOutputStyleEnd = false;
            while (i_Reader.Read())
            {
                String str = i_Reader.Name;

                switch (i_Reader.NodeType)
                {
                    // The three child sections may appear in any order. An unknown child element
                    // is skipped.
                    case XmlNodeType.Element:
                        switch (str)
                        {
                            case CDtXmlDefine.CDtField.CDtOutputStyle.NUMBER_INFO:
                                // NumberInfo also carries the two zero-output flags, so this call
                                // sets properties on the setting itself as well as on its format
                                // info.
                                ReadNumberFormatInfo(i_Reader, result);
                                break;
                            case CDtXmlDefine.CDtField.CDtOutputStyle.CURRENCY_INFO:
                                ReadCurrencyFormatInfo(i_Reader, result);
                                break;
                            case CDtXmlDefine.CDtField.CDtOutputStyle.DATE_TIME_INFO:
                                ReadDateTimeFormatInfo(i_Reader, result);
                                break;
                            default: break;
                        }
                        break;
                    // End tags of the child sections are ignored. Only the section's own closing
                    // tag ends the loop.
                    case XmlNodeType.EndElement:
                        if (str == CDtXmlDefine.CDtField.OUTPUT_STYLE_SETTING)
                        {
                            isOutputStyleEnd = true;
                        }
                        break;
                    default: break;
                }
                // The loop exits with the reader on </OutputStyleSetting>, so the next Read in
                // ReadFieldInfo continues with the field's next child.
                if (isOutputStyleEnd)
                {
                    break;
                }
            }
            // The result is returned even when the stream ended before the closing tag.
            return result;
        }
        /// <summary>
        /// 可変情報ファイルから数字情報
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_OutputStyleSetting">読込先の表示形式</param>
        private static void ReadNumberFormatInfo(
            XmlTextReader i_Reader,
            CDtOutputStyleSetting io_OutputStyleSetting)
        {
            // The format info is changed in place. NumberFormatInfo setters throw
            // InvalidOperationException on a read-only instance and ArgumentOutOfRangeException on
            // out-of-range values, and neither is caught here.
            System.Globalization.NumberFormatInfo info = io_OutputStyleSetting.NumberFormatInfo;
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.DECIMAL_SEPARATOR:
                        // Separators are stored as written. The NumberFormatInfo setter rejects an
                        // empty string.
                        info.NumberDecimalSeparator = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.DECIMAL_DIGITS:
                        // The decimal-digit count must be a whole number in invariant form, or
                        // parsing throws.
                        info.NumberDecimalDigits = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.GROUP_SEPARATOR:
                        info.NumberGroupSeparator = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.GROUP_SIZES:
                        // Group sizes are space-separated. "3" becomes {3}, "3 2" becomes {3, 2},
                        // and tokens that fail to parse are dropped.
                        var strList = attrValue.Split(' ');
                        var groupSizes = new Collection<int>();
                        foreach (var token in strList)
                        {
                            int data = 0;
                            if (int.TryParse(
                                token, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out data))
                            {
                                groupSizes.Add(data);
                            }
                        }
                        // The NumberFormatInfo setter validates the sizes as a whole, so an
                        // invalid list throws at this point.
                        info.NumberGroupSizes = groupSizes.ToArray();
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.NEGATIVE_SIGN:
                        info.NegativeSign = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.NEGATIVE_PATTERN:
                        // NumberNegativePattern accepts only the pattern indexes NumberFormatInfo
                        // defines, and any other value throws.
                        info.NumberNegativePattern = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.IS_NUMBER_ZERO_OUTPUT:
                        // Both zero-output flags are attributes of the NumberInfo element, not the
                        // CurrencyInfo element. This is where WriteNumberInfo places them.
                        io_OutputStyleSetting.IsNumberZeroOutput = ParseBoolean(attrValue);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.IS_CURRENCY_OUTPUT:
                        io_OutputStyleSetting.IsCurrencyZeroOutput = ParseBoolean(attrValue);
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// 可変情報ファイルから通貨情報
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_OutputStyleSetting">読込先の表示形式</param>
        private static void ReadCurrencyFormatInfo(
            XmlTextReader i_Reader,
            CDtOutputStyleSetting io_OutputStyleSetting)
        {
            // The currency values share the same NumberFormatInfo object as the number values, and
            // only the Currency-prefixed properties are set here.
            System.Globalization.NumberFormatInfo info = io_OutputStyleSetting.NumberFormatInfo;
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.SYMBOL:
                        info.CurrencySymbol = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.POSITIVE_PATTERN:
                        // The positive and negative currency patterns are indexes checked by
                        // NumberFormatInfo. An unsupported index throws.
                        info.CurrencyPositivePattern = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.NEGATIVE_PATTERN:
                        info.CurrencyNegativePattern = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.DECIMAL_SEPARATOR:
                        info.CurrencyDecimalSeparator = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.DECIMAL_DIGITS:
                        info.CurrencyDecimalDigits = Int32.Parse(attrValue, CultureInfo.InvariantCulture);
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.GROUP_SEPARATOR:
                        info.CurrencyGroupSeparator = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.GROUP_SIZES:
                        // Currency group sizes follow the same space-separated format, with the
                        // same token-dropping rule, as the number group sizes.
                        var strList = attrValue.Split(' ');
                        var groupSizes = new Collection<int>();
                        foreach (var token in strList)
                        {
                            int data = 0;
                            if (int.TryParse(
                                token, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out data))
                            {
                                groupSizes.Add(data);
                            }
                        }
                        // The array is validated by the NumberFormatInfo setter when assigned.
                        info.CurrencyGroupSizes = groupSizes.ToArray();
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// 可変情報ファイルから日付情報
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <param name="io_OutputStyleSetting">読込先の表示形式</param>
        private static void ReadDateTimeFormatInfo(
            XmlTextReader i_Reader,
            CDtOutputStyleSetting io_OutputStyleSetting)
        {
            // The date settings are a CDtDateTimeFormatInfo object, modified in place.
            CDtDateTimeFormatInfo info = io_OutputStyleSetting.DateTimeFormat;
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;
                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.DATE_TIME:
                        DtDateTime dateTime = DtDateTime.DateAndTime;
                        // The value chooses whether date and time, date only or time only is
                        // shown. Unrecognised text keeps the existing value.
                        if (!Enum.TryParse(attrValue, out dateTime))
                        {
                            break;
                        }

                        info.DateTime = dateTime;
                        break;

                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.CULTURE_NAME:
                        // The culture and calendar are stored as names only. This method does not
                        // check that the culture or calendar exists.
                        info.CultureName = attrValue;
                        break;                    
                    
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.CALENDAR_CLASS_NAME:
                        info.CalendarClassName = attrValue;
                        break;

                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.DATE_PATTERN:
                        // The date and time pattern strings are stored as written and are not
                        // validated against the culture here.
                        info.DatePattern = attrValue;
                        break;

                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.TIME_PATTERN:
                        info.TimePattern = attrValue;
                        break;

                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.AM_DESIGNATOR:
                        // The AM and PM designators are kept as raw text, and empty strings are
                        // allowed.
                        info.AMDesignator = attrValue;
                        break;
                   
                    case CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.PM_DESIGNATOR:
                        info.PMDesignator = attrValue;
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// 可変情報ファイルから表示イメージ設定
        /// </summary>
        /// <param name="i_Reader">VariableFileのReader</param>
        /// <returns>可変情報ファイルから読み込んだ表示イメージ設定</returns>
        private static CDtImageSetting ReadImageSetting(XmlTextReader i_Reader)
        {
            // Unlike the other section readers, this one always starts from constructor defaults
            // and never from a copy of the loaded default image setting.
            CDtImageSetting result = new CDtImageSetting();
            while (i_Reader.MoveToNextAttribute())
            {
                String attrName = i_Reader.Name;
                String attrValue = i_Reader.Value;

                switch (attrName)
                {
                    case CDtXmlDefine.CDtField.CDtImage.DBFIELD_NAME:
                        // Only the column name of the image database field is stored in the XML.
                        result.ImageDBField.DBFieldName = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtImage.IMAGE_FOLDERPATH:
                        result.ImageFolderPath = attrValue;
                        break;
                    case CDtXmlDefine.CDtField.CDtImage.IMAGE_POSITION_X:
                        // Unrecognised horizontal and vertical positions keep the values set by
                        // the CDtImageSetting constructor.
                        DtImagePositionX positionX = DtImagePositionX.Left;
                        if (!Enum.TryParse(attrValue, out positionX))
                        {
                            break;
                        }
                        result.ImagePositionX = positionX;
                        break;
                    case CDtXmlDefine.CDtField.CDtImage.IMAGE_POSITION_Y:
                        DtImagePositionY positionY = DtImagePositionY.Up;
                        if (!Enum.TryParse(attrValue, out positionY))
                        {
                            break;
                        }
                        result.ImagePositionY = positionY;
                        break;
                    case CDtXmlDefine.CDtField.CDtImage.MAGNI_AND_REDUC:
                        DtMagniAndReduc magniAndReduc = DtMagniAndReduc.Zoom;
                        // Same rule for the zoom mode: only a name or number that parses into
                        // DtMagniAndReduc replaces the constructed value.
                        if (!Enum.TryParse(attrValue, out magniAndReduc))
                        {
                            break;
                        }
                        result.MagniAndReduc = magniAndReduc;
                        break;
                    default: break;
                }
            }
            // The reader is left on the element's last attribute.
            return result;
        }

        #endregion

        #region Write
        /// <summary>
        /// 可変情報の書き込み
        /// </summary>
        /// <param name="i_FilePath">可変情報XMLファイルパス</param>
        /// <param name="i_VariableDataBase">可変情報DB</param>
        /// <param name="i_FieldDictionary">フィールド情報</param>
        internal static void WriteXmlVariableData(
            string i_FilePath,
            CDtVariableDataBase i_VariableDataBase,
            CDtFieldDictionary i_FieldDictionary)
        {
            // The XmlTextWriter path constructor creates the file or replaces an existing one.
            // Disposing the writer at the end of the using block flushes and closes it.
            using (XmlTextWriter writer = new XmlTextWriter(i_FilePath, System.Text.Encoding.UTF8))
            {
                // The XML declaration is written first. ReadXmlVariableData skips it because it is
                // not an element.
                writer.WriteStartDocument();
                // The root element must be started before WriteVersionInfo, because the version
                // values are written as attributes of this element.
                writer.WriteStartElement(CDtXmlDefine.VARIABLEDATA);

                // バージョン情報
                WriteVersionInfo(writer);

                // 可変情報のデータベースを書き込み
                WriteDataBaseToXml(writer, i_VariableDataBase);
                // フィールド情報を書き込み
                WriteFieldListToXml(writer, i_FieldDictionary);

                // This closes the root after the DB element and all Field elements have been
                // written as its children.
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// バージョン情報をXMLファイルに書き込む
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        private static void WriteVersionInfo(XmlTextWriter i_xmlTextWriter)
        {
            // WriteAttributeString must run while the root start tag is still open, before any
            // child element has been started. "1.0" comes from formatting 1.0 with "F1".
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CURRENT_VERSION, 1.0D.ToString("F1", CultureInfo.InvariantCulture));

            // The supported version written here equals the limit that ReadVersionInfo accepts, so
            // files this class writes always pass that check.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.SUPPORTED_VERSION, 1.0D.ToString("F1", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// 可変情報のデータベースXMLに書き込む
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_VariableDataBase">DB設定</param>
        private static void WriteDataBaseToXml(XmlTextWriter i_xmlTextWriter, CDtVariableDataBase i_VariableDataBase)
        {
            // The DB element is always written, so a file with no database still has an empty
            // <DB/>.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtDB.DB);

            string filePath = i_VariableDataBase.FilePath;
            // With no file path, no attributes and no FilterSetting children are written. The
            // filter rows held in memory are then absent from the saved file.
            if (!string.IsNullOrEmpty(filePath))
            {
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.FILEPATH, filePath);
                // The absolute path and the table name are written only when they are non-empty.
                if (!string.IsNullOrEmpty(i_VariableDataBase.ActualFilePath))
                {
                    i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.ACTUAL_PATH, i_VariableDataBase.ActualFilePath);
                }
                string tableName = i_VariableDataBase.CurrentTableName;
                if (!string.IsNullOrEmpty(tableName))
                {
                    i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.TABLENAME, tableName);
                }

                // bool.ToString() produces "True" or "False", which is the form ParseBoolean
                // recognises.
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.IS_FILTER_SETTING, i_VariableDataBase.IsFilteringSetting.ToString());
                // フィルタリング条件の書き込み
                WriteFilteringSettingToXml(i_xmlTextWriter, i_VariableDataBase.FilteringSettings);
            }

            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// フィルタリング設定のリストをXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_FilteringSetting">可変情報フィルタ設定のリスト</param>
        private static void WriteFilteringSettingToXml(XmlTextWriter i_xmlTextWriter, Collection<CDtFilteringSetting> i_FilteringSetting)
        {
            // One element per row, in collection order. An empty collection writes nothing.
            foreach (var setting in i_FilteringSetting)
            {
                i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtDB.FILTER_SETTING);
                // Enum values are written by name so that Enum.TryParse in ReadFilterSetting can
                // map them back.
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.CDtFilter.LOGIC_OPERATOR, setting.LogicOperator.ToString());
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.CDtFilter.DBFIELD_NAME, setting.DBFieldName);
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.CDtFilter.FILTER_CONDITION, setting.FilterCondition.ToString());
                i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtDB.CDtFilter.FILTER_VALUE, setting.FilteringValue);
                i_xmlTextWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// フィールド情報のリストをXmlに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_FieldDictionary">フィールド一覧</param>
        private static void WriteFieldListToXml(XmlTextWriter i_xmlTextWriter, CDtFieldDictionary i_FieldDictionary)
        {
            // The fields are taken from the dictionary's values. The name and ID stored inside
            // each field are what get written.
            var fieldDic = i_FieldDictionary.FieldDictionary;

            // Fields are written in the order Values enumerates them, and that order is the order
            // ReadXmlVariableData adds them back.
            for (int i = 0; i < fieldDic.Count; i++)
            {
                CDtField field = fieldDic.Values.ElementAt(i);
                // XMLに保存
                WriteFieldToXml(i_xmlTextWriter, field);
            }
        }

        /// <summary>
        /// CDtFieldのデータをXMLに書き込み処理
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_Field">フィールド</param>
        private static void WriteFieldToXml(XmlTextWriter i_xmlTextWriter, CDtField i_Field)
        {
            // Each field is one Field element. Its attributes are written first, then its position
            // and decoration children, then its kind-specific children.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.FIELD);
            // 共通情報
            WriteFieldCommonInfoToXml(i_xmlTextWriter, i_Field);

            // フィールドごとの情報
            DtFieldKind kind = i_Field.FieldKind;
            // Only Text and Image add kind-specific children. A field of any other kind is written
            // with common information only, and ReadFieldInfo drops it when reading back.
            switch (kind)
            {
                case DtFieldKind.Text:
                    // The Text kind is written through the text field's own property type.
                    CDtTextField textField = i_Field as CDtTextField;
                    WriteTextFieldToXml(i_xmlTextWriter, textField);
                    break;
                case DtFieldKind.Image:
                    CDtImageField imageField = i_Field as CDtImageField;
                    // The property is cast to CDtImageFieldProperty to reach its ImageSetting.
                    WriteImageSettingToXml(i_xmlTextWriter, ((CDtImageFieldProperty)imageField.FieldProperty).ImageSetting);
                    break;
                default: break;
            }
            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// フィールドの共通情報を書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_Field">フィールド</param>
        private static void WriteFieldCommonInfoToXml(XmlTextWriter i_xmlTextWriter, CDtField i_Field)
        {
            // フィールド詳細
            i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtField.NAME, i_Field.Name);
            // The kind is written by enum name so that Enum.TryParse in ReadFieldInfo can map it
            // back.
            i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtField.KIND, i_Field.FieldKind.ToString());
            // The ID is written as an attribute of the Field element, and ReadFieldInfo reads it
            // back from there.
            i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtField.ID, i_Field.FieldID);

            // フィールド設定
            var prop = i_Field.FieldProperty;
            // 共有
            i_xmlTextWriter.WriteAttributeString(CDtXmlDefine.CDtField.SHARED, prop.IsFieldShared.ToString());

            // 位置
            WriteFieldPositionSettingToXml(i_xmlTextWriter, prop.FieldPositionSetting);
            // 装飾
            WriteFieldDecorationSettingToXml(i_xmlTextWriter, prop.FieldDecorationSetting);
        }

        /// <summary>
        /// フィールド位置設定のデータをXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_FieldPositionSetting">フィールドの位置設定</param>
        private static void WriteFieldPositionSettingToXml(XmlTextWriter i_xmlTextWriter, CDtFieldPositionSetting i_FieldPositionSetting)
        {
            // The element name is the generic FieldPositionSetting, which ReadFieldInfo
            // recognises. The Text and Image position names are used only by the defaults reader.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.POSITION_SETTING);

            // ReadFieldPositionSetting reads these values with Int32.Parse, so
            // IW_DALVINIA_FIXED.ToString() has to yield integer text for the file to load again.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.LEFT, i_FieldPositionSetting.Left.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.TOP, i_FieldPositionSetting.Top.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.WIDTH, i_FieldPositionSetting.Width.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.HEIGHT, i_FieldPositionSetting.Height.ToString());

            // The sides are joined in left, top, right, bottom order, separated by single spaces,
            // for example "1 2 3 4". This is the index order the reader maps back.
            string paddingString = "";
            paddingString += i_FieldPositionSetting.Padding.Left.ToString();
            paddingString += " ";
            paddingString += i_FieldPositionSetting.Padding.Top.ToString();
            paddingString += " ";
            paddingString += i_FieldPositionSetting.Padding.Right.ToString();
            paddingString += " ";
            paddingString += i_FieldPositionSetting.Padding.Bottom.ToString();

            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.PADDING, paddingString);
            // The angle is written with the invariant culture, as the reader expects.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldPosition.ANGLE, i_FieldPositionSetting.Angle.ToString(CultureInfo.InvariantCulture));

            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// フィールド装飾設定のデータをXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_FieldDecorationSetting">フィールド装飾設定</param>
        private static void WriteFieldDecorationSettingToXml(XmlTextWriter i_xmlTextWriter, CDtFieldDecorationSetting i_FieldDecorationSetting)
        {
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.DECORATION_SETTING);

            // The dash values are joined with trailing spaces and then trimmed. {4, 2} becomes "4
            // 2 " and then "4 2", and an empty collection becomes an empty string.
            var lineStyleCollection = "";
            foreach (var v in i_FieldDecorationSetting.LineStyleCollection)
            {
                lineStyleCollection = lineStyleCollection + v.ToString(CultureInfo.InvariantCulture) + " ";
            }

            lineStyleCollection = lineStyleCollection.TrimEnd(' ');
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_STYLE, lineStyleCollection);
            // The width and opacity use the invariant culture, so the Double.Parse calls in
            // ReadFieldDecorationSetting read them back exactly.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_POINT, i_FieldDecorationSetting.LinePoint.ToString(CultureInfo.InvariantCulture));
            // The colour strings are written unchanged. On reading, an empty line colour is
            // replaced with the default, but an empty background is kept.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldDecoration.LINE_COLOR, i_FieldDecorationSetting.LineColor);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldDecoration.BACKGROUND, i_FieldDecorationSetting.Background);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtFieldDecoration.OPACITY, i_FieldDecorationSetting.Opacity.ToString(CultureInfo.InvariantCulture));

            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// テキストフィールドのデータをXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_textField">テキストフィールド</param>
        private static void WriteTextFieldToXml(XmlTextWriter i_xmlTextWriter, CDtTextField i_textField)
        {
            // When a text field has no output style, no OutputStyleSetting element is written, and
            // reading the file back leaves the style null again.
            if (((CDtTextFieldProperty)i_textField.FieldProperty).OutputStyleSetting != null)
            {
                // 表示形式設定を保存
                WriteOutputStyleSetting(i_xmlTextWriter, ((CDtTextFieldProperty)i_textField.FieldProperty).OutputStyleSetting);
            }

            // テキスト文字位置設定
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.TEXT_POSITION_SETTING);
            // Only the kerning flag is saved per field. Alignment and line height come back from
            // the defaults when the file is read.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextPosition.IS_KERNING_EMPTY_DB_FIELD,
                ((CDtTextFieldProperty)i_textField.FieldProperty).TextPositionSetting.IsKerningEmptyDBField.ToString());
            i_xmlTextWriter.WriteEndElement();

            // RTBObject
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.RTBXAML);
            // WriteRaw inserts the XAML without escaping. The string must therefore be well-formed
            // markup, or the file will not parse, and ReadInnerXml returns this same markup on
            // load.
            i_xmlTextWriter.WriteRaw(((CDtTextFieldProperty)i_textField.FieldProperty).RTBXamlString);
            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// イメージフィールド設定をXMLに保存
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_imageSetting">表示イメージ設定</param>
        private static void WriteImageSettingToXml(
            XmlTextWriter i_xmlTextWriter,
            CDtImageSetting i_imageSetting)
        {
            // All five image attributes are written, and the enums are written by name so that
            // Enum.TryParse can map them back.
            i_xmlTextWriter.WriteStartElement(
                CDtXmlDefine.CDtField.IMAGE_SETTING);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtImage.DBFIELD_NAME,
                i_imageSetting.ImageDBField.DBFieldName);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtImage.IMAGE_FOLDERPATH,
                i_imageSetting.ImageFolderPath);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtImage.IMAGE_POSITION_X,
                i_imageSetting.ImagePositionX.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtImage.IMAGE_POSITION_Y,
                i_imageSetting.ImagePositionY.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtImage.MAGNI_AND_REDUC,
                i_imageSetting.MagniAndReduc.ToString());

            i_xmlTextWriter.WriteEndElement();
        }


        /// <summary>
        /// 可変文字の表示形式の書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_OutputStyleSetting">表示形式</param>
        private static void WriteOutputStyleSetting(XmlTextWriter i_xmlTextWriter, CDtOutputStyleSetting i_OutputStyleSetting)
        {
            // The children are written in the order number, currency, date-time.
            // ReadOutputStyleSetting accepts them in any order.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.OUTPUT_STYLE_SETTING);
            // The two zero-output flags are placed on NumberInfo, which is where
            // ReadNumberFormatInfo expects them.
            WriteNumberInfo(i_xmlTextWriter, i_OutputStyleSetting.NumberFormatInfo,
                            i_OutputStyleSetting.IsNumberZeroOutput, i_OutputStyleSetting.IsCurrencyZeroOutput);
            // The currency values come from the same NumberFormatInfo object as the number values,
            // but only its Currency-prefixed properties are written.
            WriteCurrencyInfo(i_xmlTextWriter, i_OutputStyleSetting.NumberFormatInfo);
            WriteDateTimeInfo(i_xmlTextWriter, i_OutputStyleSetting.DateTimeFormat);
            i_xmlTextWriter.WriteEndElement();
        }


        /// <summary>
        /// 数字情報の書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_NumberFormatInfo">数字情報</param>
        /// <param name="i_IsNumberZeroOutput">数字の出力がゼロのときにゼロを出力するかどうか</param>
        /// <param name="i_IsCurrencyZeroOutput">通貨の出力がゼロのときに０を出力するかどうか</param>
        private static void WriteNumberInfo(XmlTextWriter i_xmlTextWriter,
                                            System.Globalization.NumberFormatInfo i_NumberFormatInfo,
                                            bool i_IsNumberZeroOutput, bool i_IsCurrencyZeroOutput)
        {
            // Group sizes are joined with spaces and then trimmed. {3} becomes "3" and {3, 2}
            // becomes "3 2", matching the split in ReadNumberFormatInfo.
            var groupSizes = "";
            foreach (int size in i_NumberFormatInfo.NumberGroupSizes)
            {
                groupSizes = groupSizes + size.ToString(CultureInfo.CurrentCulture) + " ";
            }
            groupSizes = groupSizes.TrimEnd(' ');

            // Separators and the negative sign are written unchanged. The integer settings are
            // written as plain digits.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.CDtOutputStyle.NUMBER_INFO);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.DECIMAL_SEPARATOR,
                i_NumberFormatInfo.NumberDecimalSeparator);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.DECIMAL_DIGITS,
                i_NumberFormatInfo.NumberDecimalDigits.ToString(CultureInfo.CurrentCulture));
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.GROUP_SEPARATOR,
                i_NumberFormatInfo.NumberGroupSeparator);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.GROUP_SIZES,
                groupSizes);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.NEGATIVE_SIGN,
                i_NumberFormatInfo.NegativeSign);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.NEGATIVE_PATTERN,
                i_NumberFormatInfo.NumberNegativePattern.ToString(CultureInfo.CurrentCulture));
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.IS_NUMBER_ZERO_OUTPUT,
                i_IsNumberZeroOutput.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtNumberInfo.IS_CURRENCY_OUTPUT,
                i_IsCurrencyZeroOutput.ToString());
            i_xmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// 通貨情報の書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_NumberFormatInfo">通貨情報</param>
        private static void WriteCurrencyInfo(XmlTextWriter i_xmlTextWriter,
                                                    System.Globalization.NumberFormatInfo i_NumberFormatInfo)
        {
            // The same join is applied to the currency group sizes. An empty array gives an empty
            // attribute, which reads back as an empty array.
            var groupSizes = "";
            foreach (int size in i_NumberFormatInfo.CurrencyGroupSizes)
            {
                groupSizes = groupSizes + size.ToString(CultureInfo.CurrentCulture) + " ";
            }
            groupSizes = groupSizes.TrimEnd(' ');

            // The currency symbol and separators are written unchanged. Patterns and digit counts
            // are written as integers for Int32.Parse to read back.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.CDtOutputStyle.CURRENCY_INFO);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.SYMBOL,
                i_NumberFormatInfo.CurrencySymbol);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.POSITIVE_PATTERN,
                i_NumberFormatInfo.CurrencyPositivePattern.ToString(CultureInfo.CurrentCulture));
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.NEGATIVE_PATTERN,
                i_NumberFormatInfo.CurrencyNegativePattern.ToString(CultureInfo.CurrentCulture));
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.DECIMAL_SEPARATOR,
                i_NumberFormatInfo.CurrencyDecimalSeparator);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.DECIMAL_DIGITS,
                i_NumberFormatInfo.CurrencyDecimalDigits.ToString(CultureInfo.CurrentCulture));
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.GROUP_SEPARATOR,
                i_NumberFormatInfo.CurrencyGroupSeparator);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtCurrencyInfo.GROUP_SIZES,
                groupSizes);


            i_xmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// 日時情報の書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_DateTimeFormatInfo">日時情報</param>
        private static void WriteDateTimeInfo(XmlTextWriter i_xmlTextWriter, CDtDateTimeFormatInfo i_DateTimeFormatInfo)
        {
            // The date-time mode is written by enum name. The culture, calendar, patterns and
            // designators are written as stored strings.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.CDtOutputStyle.DATE_TIME_INFO);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.DATE_TIME,
                i_DateTimeFormatInfo.DateTime.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.CULTURE_NAME,
                i_DateTimeFormatInfo.CultureName);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.CALENDAR_CLASS_NAME,
                i_DateTimeFormatInfo.CalendarClassName);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.DATE_PATTERN,
                i_DateTimeFormatInfo.DatePattern);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.TIME_PATTERN,
                i_DateTimeFormatInfo.TimePattern);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.AM_DESIGNATOR,
                i_DateTimeFormatInfo.AMDesignator);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtOutputStyle.CDtDateTimeInfo.PM_DESIGNATOR,
                i_DateTimeFormatInfo.PMDesignator);
            i_xmlTextWriter.WriteEndElement();
        }
        #endregion

        #region デフォルト設定ファイル
        /// <summary>
        /// デフォルト設定をXMLに書き込み
        /// </summary>
        /// <param name="i_FilePath">可変情報XMLファイルパス</param>
        /// <param name="i_DefaultProperty">デフォルト設定</param>
        internal static void WriteXmlDefaultSetting(string i_FilePath, CDtDefaultProperty i_DefaultProperty)
        {
            // Creates or replaces the defaults file. The result is read back by
            // ReadXmlDefaultSetting.
            using (XmlTextWriter writer = new XmlTextWriter(i_FilePath, System.Text.Encoding.UTF8))
            {
                writer.WriteStartDocument();
                // The defaults root has no version attributes, and ReadXmlDefaultSetting does not
                // read any.
                writer.WriteStartElement(CDtXmlDefine.VARIABLE_DEFAULT_SETTING);
                // Field
                WriteFieldDecorationSettingToXml(writer, i_DefaultProperty.FieldDecorationSetting);
                // TextField
                WriteTextFontSettingToXml(writer, i_DefaultProperty.TextFontSetting);
                // The defaults file holds decoration, font, text position and image settings. The
                // field position settings and the two mode flags are not written here, so they
                // read back as null and false.
                WriteTextPositionSettingToXml(writer, i_DefaultProperty.TextPositionSetting);
                // ImageField
                WriteImageSettingToXml(writer, i_DefaultProperty.ImageSetting);

                // This closes the root after the four default sections.
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
        /// <summary>
        /// テキスト文字フォント設定をXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_TextFontSetting">フォント設定</param>
        private static void WriteTextFontSettingToXml(XmlTextWriter i_xmlTextWriter, CDtTextFontSetting i_TextFontSetting)
        {
            // Every font attribute is written, so a defaults file fully determines the font
            // section it produces.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.TEXT_FONT_SETTING);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.FONTNAME, i_TextFontSetting.FontName);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.FONTSIZE, i_TextFontSetting.FontSize.ToString(CultureInfo.CurrentCulture));
            // Foreground is written with ToString(), and ReadTextFontSetting stores that text
            // unchanged.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.FOREGROUND, i_TextFontSetting.Foreground.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.IS_BOLD, i_TextFontSetting.IsBold.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.IS_ITARIC, i_TextFontSetting.IsItaric.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.IS_UNDERLINE, i_TextFontSetting.IsUnderLine.ToString());
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextFont.IS_STRIKETHROUGH, i_TextFontSetting.IsStrikeThrough.ToString());

            i_xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// テキスト文字位置設定をXMLに書き込み
        /// </summary>
        /// <param name="i_xmlTextWriter">Xml Writer</param>
        /// <param name="i_TextPositionSetting">位置設定</param>
        private static void WriteTextPositionSettingToXml(
            XmlTextWriter i_xmlTextWriter,
            CDtTextPositionSetting i_TextPositionSetting)
        {

            // Unlike the per-field writer, this writes alignment, line height and the kerning
            // flag, since these defaults are the base for every field's text position.
            i_xmlTextWriter.WriteStartElement(CDtXmlDefine.CDtField.TEXT_POSITION_SETTING);
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextPosition.HORIZONTAL_ALIGNMENT,
                i_TextPositionSetting.TextAlignment.ToString());

            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextPosition.LINE_HEIGHT,
                i_TextPositionSetting.LineHeight.ToString(CultureInfo.InvariantCulture));

            // The flag is written with bool.ToString, which gives "True" or "False" as
            // ParseBoolean expects.
            i_xmlTextWriter.WriteAttributeString(
                CDtXmlDefine.CDtField.CDtTextPosition.IS_KERNING_EMPTY_DB_FIELD,
                i_TextPositionSetting.IsKerningEmptyDBField.ToString(CultureInfo.CurrentCulture));

            i_xmlTextWriter.WriteEndElement();
        }
        #endregion

        /// <summary>
        /// 文字列からboolに変換
        /// </summary>
        /// <param name="i_value">値</param>
        /// <returns>変換した値</returns>
        private static bool ParseBoolean(String i_value)
        {
            // Every boolean attribute read in this class goes through this method.
            bool returnValue = false;
            try
            {

                // The argument is written to the log before it is compared, so the raw attribute
                // text can be seen in the log.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_value);
                // string.Equals compares ordinally and with case sensitivity. Only "True" gives
                // true, while "true", "TRUE", "1" and null all give false. bool.ToString() writes
                // "True", so values saved by this class round-trip.
                if (string.Equals(i_value, "True"))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                // Returning from inside try still runs the finally block. The end log records the
                // value that is returned.
                return returnValue;
            }
            finally
            {
                // This logs the returned value on every path.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", returnValue);
            }
        }
    }
}
