/*
 * Loads the preset index-tab shapes from an XML file in the common application data folder and
 * answers lookups against them by paper ID and tab format. The static constructor first fills the
 * table that maps each tab format to its tab count, 2 to 12, and then reads the file into
 * s_presetTabShapeList. The runtime runs this before any public method, and nothing loads the data
 * later on demand. GetTabShape and IsAvailableTabPaper search the loaded list, while
 * ConvertTabCount and ConvertTabPaperFormat translate between a tab format and its count through
 * the table. If the file is missing, the list stays empty and every shape lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common
{
    using Convert = System.Convert;
    /// <summary>
    /// プリセットタブの情報を管理するクラスです。
    /// </summary>
    internal static class CDtTabPresetManager
    {
        #region Constants

        /// <summary>
        /// ログのクラス名に使用する文字列を表します.
        /// </summary>
        private const string CLASS_NAME = "CDtTabPresetManager";

        /// <summary>
        /// プリセットタブ情報格納ファイル名
        /// </summary>
        private const string INDEX_TAB_FINE = @"IndexTabInfo.xml";

        #region インデックス・タブ情報の各XML要素名

        /// <summary>
        /// インデックス・タブ詳細情報ノード名
        /// </summary>
        private const string INDEX_TAB_DETAIL = @"IndexTabDetail";

        /// <summary>
        /// インデックス・タブID
        /// </summary>
        private const string INDEX_TAB_ID = @"IndexTabID";

        /// <summary>
        /// 用紙ID
        /// </summary>
        private const string PAPER_ID = @"PaperID";

        /// <summary>
        /// 最初山タブの矩形座標
        /// </summary>
        private const string FIRST_INDEX_TAB_RECTANGLAR_COORDINATE = @"FirstIndexTabRectangularCoordinate";

        /// <summary>
        /// 上
        /// </summary>
        private const string TOP = @"Top";

        /// <summary>
        /// 左
        /// </summary>
        private const string LEFT = @"Left";

        /// <summary>
        /// 下
        /// </summary>
        private const string BOTTOM = @"Bottom";

        /// <summary>
        /// 右
        /// </summary>
        private const string RIGHT = @"Right";

        /// <summary>
        /// インデックス・タブ文字列描画エリア
        /// </summary>
        private const string FIRST_INDEX_TAB_STRING_DEAWING_AREA = @"FirstIndexTabStringDrawingArea";

        /// <summary>
        /// 次の山タブまでの距離
        /// </summary>
        private const string NEXT_INDEX_TAB_DISTANCE = @"NextIndexTabDistance";

        /// <summary>
        /// 山数
        /// </summary>
        private const string TAB_COUNT = @"TabCount";

        #endregion インデックス・タブ情報の各XML要素名

        #endregion Constants

        #region Fields

        /// <summary>プリセットタブ情報リスト</summary>
        private static List<CDtTabShape> s_presetTabShapeList;

        /// <summary>
        /// Maps each tab format to its number of tabs and is filled by
        /// initializeTabCountTabFormatTable. Each count from 2 to 12 appears exactly once, which
        /// lets ConvertTabPaperFormat search the table by value.
        /// </summary>
        private static Dictionary<DtTabPaperFormat, int> s_tabCountTabFormatTable;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// 静的コンストラクタです。
        /// </summary>
        static CDtTabPresetManager()
        {
            // An exception from either step leaves the static constructor, and by the runtime's
            // rules every later use of this class then throws TypeInitializationException. The
            // finally block still writes the end-of-function log.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                initializeTabCountTabFormatTable();

                // 一番初めに、反映させたいのでこのパッケージがロードされたときに処理させる。
                // プリセットタンファイルから読み込む
                readIndexTabInfoXml();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// 指定した用紙とタブ形状の情報を返却します．
        /// </summary>
        /// <param name="i_paperSize">取得を行う用紙</param>
        /// <param name="i_tabFormat">取得を行うタブ形状</param>
        /// <returns>指定した用紙サイズタブ情報</returns>
        public static CDtTabShape GetTabShape(int i_paperSize, DtTabPaperFormat i_tabFormat)
        {
            CDtTabShape result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_paperSize, i_tabFormat);

                // Shapes are searched in file order, and the first entry whose PaperID and
                // TabFormat both match wins, so a later duplicate of the same pair in the file is
                // never returned.
                bool isFind = false;

                // 用紙サイズと山数から探索する
                for (int ii = 0; ii < CDtTabPresetManager.s_presetTabShapeList.Count; ii++)
                {
                    if (i_paperSize == CDtTabPresetManager.s_presetTabShapeList[ii].PaperID
                        && i_tabFormat == CDtTabPresetManager.s_presetTabShapeList[ii].TabFormat)
                    {
                        isFind = true;
                        // The cached entry is passed through its Clone method instead of being
                        // returned directly, so the list entry shared by all callers is not handed
                        // out itself.
                        result = CDtTabPresetManager.s_presetTabShapeList[ii].Clone();
                        break;
                    }
                }

                // No match is logged and then thrown as ArgumentException; this includes the case
                // where the preset file was absent and the list is empty. The finally block still
                // logs the end of the function.
                if (isFind == false)
                {
                    string message = string.Format(CultureInfo.InvariantCulture,
                                                   "指定用紙サイズ[{0}]、または指定タブ山ID[{1}]が不正です", i_paperSize, i_tabFormat);
                    CDtDefines.LOGGER.LogError(message);
                    throw new ArgumentException(message);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// 指定した用紙がプリセットタブ用紙であるか返却します。
        /// </summary>
        /// <param name="i_paperSize">判定を行う用紙</param>
        /// <returns>
        /// <b>true</b>: 指定した用紙がプリセットタブ用紙である。<br/>
        /// <b>false</b>: 指定した用紙がプリセットタブ用紙ではない。
        /// </returns>
        public static bool IsAvailableTabPaper(int i_paperSize)
        {
            // result stays false unless a loaded preset has this paper ID. Only the paper ID is
            // checked, so a paper counts as available once any preset for any tab format uses it.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_paperSize);

                // 用紙サイズの探索
                for (int ii = 0; ii < CDtTabPresetManager.s_presetTabShapeList.Count; ii++)
                {
                    // 用紙サイズの存在確認
                    if (i_paperSize == CDtTabPresetManager.s_presetTabShapeList[ii].PaperID)
                    {
                        result = true;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// タブ山数の取得
        /// </summary>
        /// <param name="i_tabPaperFormat">対象のタブ形状</param>
        /// <returns>タブ山数</returns>
        public static int ConvertTabCount(DtTabPaperFormat i_tabPaperFormat)
        {
            int retTabCount = 0;
            // Every format in the table is found by TryGetValue; for example, ThreeTab returns 3.
            // A value outside the table, such as an int cast to the enum with no entry, is
            // rejected with an ArgumentException naming i_tabPaperFormat.
            if (!s_tabCountTabFormatTable.TryGetValue(i_tabPaperFormat, out retTabCount))
            {
                throw new ArgumentException (
                    string.Format(CultureInfo.InvariantCulture, "{0}は山数が不明なタブ形状です.", i_tabPaperFormat),
                    "i_tabPaperFormat");
            }
            return retTabCount;
        }

        /// <summary>
        /// 山数からタブ形状の取得
        /// </summary>
        /// <param name="i_tabCount">山数</param>
        /// <returns>タブ形状</returns>
        public static DtTabPaperFormat ConvertTabPaperFormat(int i_tabCount)
        {
            bool result = false;

            // 初期化
            DtTabPaperFormat tabPaperFormat = DtTabPaperFormat.FiveTab;

            // ContainsValue and the loop both scan the table by value, and since each count
            // appears once, the first pair that matches is the only one. For example, 7 gives
            // SevenTab, while 1 or 13 are not in the table and end in ArgumentException.
            if(s_tabCountTabFormatTable.ContainsValue(i_tabCount))
            {
                foreach(KeyValuePair<DtTabPaperFormat, int> pair in s_tabCountTabFormatTable)
                {
                    if (pair.Value == i_tabCount)
                    {
                        tabPaperFormat = pair.Key;
                        result = true;
                        break;
                    }
                }
            }

            if (!result)
            {
                throw new ArgumentException( string.Format(CultureInfo.InvariantCulture, "{0}はタブ形状が不明な山数です.", i_tabCount),
                    "i_tabCount");
            }

            // タブ形状を返却
            return tabPaperFormat;
        }

        /// <summary>
        ///  プリセットタブと対象タブ形状と山数の関連付けを初期化します.
        /// </summary>
        private static void initializeTabCountTabFormatTable()
        {
            // Counts run from 2 for TwoTab to 12 for TwelveTab, one entry per format. An entry
            // added here becomes known to both ConvertTabCount and ConvertTabPaperFormat.
            s_tabCountTabFormatTable = new Dictionary<DtTabPaperFormat, int>()
            {
                {DtTabPaperFormat.TwoTab, 2},
                {DtTabPaperFormat.ThreeTab, 3},
                {DtTabPaperFormat.FourTab, 4},
                {DtTabPaperFormat.FiveTab, 5},
                {DtTabPaperFormat.SixTab, 6},
                {DtTabPaperFormat.SevenTab, 7},
                {DtTabPaperFormat.EightTab, 8},
                {DtTabPaperFormat.NineTab, 9},
                {DtTabPaperFormat.TenTab, 10},
                {DtTabPaperFormat.ElevenTab, 11},
                {DtTabPaperFormat.TwelveTab, 12},
            };
        }

        /// <summary>
        /// インデックス・タブ情報XMLを読み込む
        /// </summary>
        private static void readIndexTabInfoXml()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // The null check means the load happens once. The list is created before the file
                // check, so a missing file leaves an empty list rather than null, and the searches
                // need no null checks.
                if (CDtTabPresetManager.s_presetTabShapeList == null)
                {
                    // The path joins the common application data folder for BinderLib and the
                    // fixed file name with a backslash separator.
                    string filePath = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), CDtTabPresetManager.INDEX_TAB_FINE);

                    CDtTabPresetManager.s_presetTabShapeList = new List<CDtTabShape>();

                    // When the file is absent, nothing is read and no error is raised here; the
                    // only sign is that lookups fail later.
                    if(!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        using (XmlReader reader = XmlReader.Create(filePath))
                        {

                            // The reader walks the whole document and starts a record at each node
                            // named IndexTabDetail, wherever it sits; nodes with other names are
                            // passed over.
                            while (reader.Read())
                            {
                                if (reader.Name.Equals(CDtTabPresetManager.INDEX_TAB_DETAIL))
                                {
                                    // From here the children must come in exactly this order:
                                    // IndexTabID, PaperID, FirstIndexTabRectangularCoordinate,
                                    // FirstIndexTabStringDrawingArea, NextIndexTabDistance,
                                    // TabCount. ReadStartElement and ReadEndElement throw
                                    // XmlException when the next element has another name, and
                                    // that exception leaves the static constructor.
                                    reader.ReadStartElement(CDtTabPresetManager.INDEX_TAB_DETAIL);
                                    CDtTabShape tabShape = new CDtTabShape();

                                    // タブ山タブ情報ID
                                    reader.ReadStartElement(CDtTabPresetManager.INDEX_TAB_ID);
                                    // Numbers are parsed with the invariant culture, so the file
                                    // must use a period as the decimal sign whatever the machine
                                    // locale, and text that is not a number throws
                                    // FormatException. The ID is cast to DtTabPaperFormat without
                                    // checking that the value is defined in the enum.
                                    int indexTabID = Convert.ToInt32(reader.ReadString(), CultureInfo.InvariantCulture);
                                    tabShape.TabFormat = (DtTabPaperFormat)indexTabID;
                                    reader.ReadEndElement();

                                    // 用紙ID
                                    reader.ReadStartElement(CDtTabPresetManager.PAPER_ID);
                                    tabShape.PaperID = Convert.ToInt32(reader.ReadString(), CultureInfo.InvariantCulture);
                                    reader.ReadEndElement();

                                    // 最初タブ矩形座標
                                    reader.ReadStartElement(CDtTabPresetManager.FIRST_INDEX_TAB_RECTANGLAR_COORDINATE);
                                    // 上
                                    reader.ReadStartElement(CDtTabPresetManager.TOP);
                                    // The file stores coordinates in millimetres, and
                                    // CIwUnitConverter.MmToPt converts them to integer points.
                                    // Inside each rectangle element the child order is Top, Left,
                                    // Bottom, Right.
                                    int top = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.LEFT);
                                    int left = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.BOTTOM);
                                    int bottom = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.RIGHT);
                                    int right = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    // Rectangle.FromLTRB takes left, top, right, bottom, so the
                                    // values are reordered from the file's order. For example,
                                    // after conversion, left 10, top 5, right 30 and bottom 20
                                    // give X 10, Y 5, Width 20 and Height 15.
                                    tabShape.FirstTabRectangularCoordinate = Rectangle.FromLTRB(left, top, right, bottom);
                                    // This closes FirstIndexTabRectangularCoordinate after its
                                    // four children, so the string drawing area element can be
                                    // read next.
                                    reader.ReadEndElement();

                                    // 最初タブ文字列描画エリア
                                    reader.ReadStartElement(CDtTabPresetManager.FIRST_INDEX_TAB_STRING_DEAWING_AREA);

                                    // 上
                                    reader.ReadStartElement(CDtTabPresetManager.TOP);
                                    int stringDrawingTop = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.LEFT);
                                    int stringDrawingLeft = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.BOTTOM);
                                    int stringDrawingBottom = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();
                                    reader.ReadStartElement(CDtTabPresetManager.RIGHT);
                                    int stringDrawingRight = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();

                                    // The string drawing area is built the same way as the tab
                                    // rectangle, from its own four converted values reordered for
                                    // FromLTRB.
                                    tabShape.FirstTabStringDrawingArea = Rectangle.FromLTRB(stringDrawingLeft, stringDrawingTop, stringDrawingRight, stringDrawingBottom);
                                    reader.ReadEndElement();

                                    // 次山タブまでの距離
                                    reader.ReadStartElement(CDtTabPresetManager.NEXT_INDEX_TAB_DISTANCE);
                                    // The distance to the next tab is also read in millimetres and
                                    // stored in points.
                                    tabShape.NextTabDistance = CIwUnitConverter.MmToPt(Convert.ToDouble(reader.ReadString(), CultureInfo.InvariantCulture));
                                    reader.ReadEndElement();

                                    // 山数
                                    reader.ReadStartElement(CDtTabPresetManager.TAB_COUNT);
                                    // TabCount is stored as read and is not checked against the
                                    // count the table holds for TabFormat.
                                    tabShape.TabCount = Convert.ToInt32(reader.ReadString(), CultureInfo.InvariantCulture);
                                    reader.ReadEndElement();

                                    // This closes IndexTabDetail. The shape is added only after
                                    // all its elements have been read, so a record that fails
                                    // partway is never added to the list.
                                    reader.ReadEndElement();

                                    s_presetTabShapeList.Add(tabShape);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
