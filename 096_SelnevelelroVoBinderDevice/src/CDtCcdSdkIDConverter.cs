/*
 * Translates printer settings between the binder's attribute, value and capability enums and the
 * print SDK's item IDs and item values, in both directions. Each converter owns one static
 * SortedList and fills it on first use, or whenever it is found null or empty, inside the shared
 * s_lockObject lock. It then looks the argument up outside the lock and throws ArgumentException
 * on a miss; only the mixed-paper converter returns null instead. Two dispatchers, one keyed by
 * attribute and one by item ID, route a value to the matching per-setting converter through
 * private delegates. Some settings need paired calls: the staple, print-style and booklet-type
 * item IDs depend on the chosen value, and binding location and book opening need the paper
 * orientation as well.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// id変換
    /// </summary>
    internal static class CDtCcdSdkIDConverter
    {
        /// <summary>
        /// 属性解決処理からロックをかけるオブジェクト
        /// </summary>
        private static Object s_lockObject = new Object();

        /// <summary>
        /// 属性ID対応変換テーブル
        /// </summary>
        private static SortedList<DtAttribute, IwItemID> s_attributeIDToItemIDTable = null;

        /// <summary>
        /// 用紙向き対象変換テーブル
        /// </summary>
        private static SortedList<int, Int16> s_attributeValueToItemValueTableOfPaperOrient = null;

        /// <summary>
        /// 面付け対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfPageLayout = null;

        /// <summary>
        /// 印刷スタイル対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfPrintStyle = null;

        /// <summary>
        /// とじ方向対象変換テーブル
        /// </summary>
        private static SortedList<CDtBindingLocationConvertKeyToItem, UInt32> s_attributeValueToItemValueTableOfBindingLocation = null;

        /// <summary>
        /// ステープル対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfStaple = null;

        /// <summary>
        /// ステープル種類のアイテムID変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemIDTableOfStaple = null;

        /// <summary>
        /// ステープル位置対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfStaplePosition = null;

        /// <summary>
        /// 折り対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfFolding = null;

        /// <summary>
        /// 折りパターン対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfFoldPattern = null;

        /// <summary>
        /// パンチ対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfHolePunch = null;

        /// <summary>
        /// カラーモード対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfColorMode = null;

        /// <summary>
        /// 2色カラーモード対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfTwoToneColorCombinations = null;

        /// <summary>
        /// 属性値を対象変換メソッドに変換するテーブル
        /// </summary>
        private static SortedList<DtAttribute, attributeValueToItemValueConvertMethodHandler> s_attributeValueToItemValueConvertMethod = null;

        /// <summary>
        /// 属性解決処理から呼び出すデリゲート
        /// </summary>
        /// <param name="i_attributeValue">属性値ID</param>
        /// <returns>対象値</returns>
        private delegate UInt32 attributeValueToItemValueConvertMethodHandler(int i_attributeValue);


        /// <summary>
        /// 用紙向き対象変換テーブル
        /// </summary>
        private static SortedList<Int16, int> s_itemValueToAttributeValueTableOfPaperOrient = null;

        /// <summary>
        /// 面付け対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfPageLayout = null;

        /// <summary>
        /// ユーザーレイアウト対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfLayout = null;

        /// <summary>
        /// 面付け順対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfPageLayoutOrder = null;

        /// <summary>
        /// 印刷スタイル対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfPrintStyle = null;

        /// <summary>
        /// とじ方向対象変換テーブル
        /// </summary>
        private static SortedList<CDtBindingLocationConvertKeyToAttribute, int> s_itemValueToAttributeValueTableOfBindingLocation = null;

        /// <summary>
        /// ステープル対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfStaple = null;

        /// <summary>
        /// ステープル位置対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfStaplePosition = null;

        /// <summary>
        /// 折り対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfFolding = null;

        /// <summary>
        /// 折りパターン対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfFoldPattern = null;

        /// <summary>
        /// パンチ対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfHolePunch = null;

        /// <summary>
        /// カラーモード対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfColorMode = null;

        /// <summary>
        /// 2色印刷カラーモード対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfTwoToneColorCombinations = null;

        /// <summary>
        /// 対象値を属性値に変換するテーブル
        /// </summary>
        private static SortedList<IwItemID, itemValueToAttributeValueConvertMethodHandler> s_itemValueToAttributeValueConvertMethod = null;

        /// <summary>
        /// 解決辞書から呼び出すデリゲート
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性値</returns>
        private delegate int itemValueToAttributeValueConvertMethodHandler(UInt32 i_itemValue);

        /// <summary>
        /// 能力IDにより、用紙情報フラグを返却する
        /// </summary>
        private static SortedList<DtDeviceCapability, UInt32> s_capabilityIDToPaperInfoFlg = null;

        /// <summary>
        /// 能力IDにより、対象IDを返却する
        /// </summary>
        private static SortedList<DtDeviceCapability, IwItemID> s_capabilityIDToItemID = null;

        /// <summary>
        /// 製本開き方向対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfBookOpening = null;

        /// <summary>
        /// 製本開き方向対象変換テーブル(逆引き)
        /// </summary>
        private static SortedList<CDtBookletBindDirectConvertKeyToAttribute, int> s_itemValueToAttributeValueTableOfBookOpening = null;

        /// <summary>
        /// 製本印刷方式対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfBookletType = null;

        /// <summary>
        /// 属性値を対象変換メソッドに変換するテーブル(IDで判定)
        /// </summary>
        private static SortedList<int, IwItemID> s_attributeValueToItemIDOfPrintStyle = null;

        /// <summary>
        /// 属性値を対象変換メソッドに変換するテーブル(IDで判定)
        /// </summary>
        private static SortedList<int, IwItemID> s_attributeValueToItemIDOfBookletType = null;

        /// <summary>
        /// 属性値を対象変換メソッドに変換するテーブル(IDで判定)
        /// </summary>
        private static SortedList<DtAttribute, attributeValueToItemIDConvertMethodHandler> s_attributeValueToItemIDConvertMethod = null;

        /// <summary>
        /// 属性解決処理から呼び出すデリゲート(IDで判定)
        /// </summary>
        /// <param name="i_attributeValue">属性値ID</param>
        /// <returns>対象値</returns>
        private delegate IwItemID attributeValueToItemIDConvertMethodHandler(int i_attributeValue);

        /// <summary>
        /// 仕上がり製本印刷方式
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueOfBookletPrintMethod = null;

        /// <summary>
        /// 混載用紙対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, DtPaperSize> s_itemValueToAttributeValueTableOfMixedPaper = null;

        /// <summary>
        /// 集約時・後のステイプル形状
        /// </summary>
        private static SortedList<UInt32, DtStaple> s_itemValueToAttributeValueTableOfGroupStaple = null;

        /// <summary>
        /// トラスト印刷 対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfTrustPrint = null;

        /// <summary>
        /// 排紙手段 対象変換テーブル
        /// </summary>
        private static SortedList<UInt32, int> s_itemValueToAttributeValueTableOfOutputMethod = null;

        /// <summary>
        /// 排紙位置 対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfOutputOffset = null;

        /// <summary>
        /// 排紙手段 対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfOutputMethod = null;

        /// <summary>
        /// 排紙面を回転 対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfRotate = null;

        /// <summary>
        /// 用紙面を裏返す 対象変換テーブル
        /// </summary>
        private static SortedList<int, UInt32> s_attributeValueToItemValueTableOfFaceUpDown = null;

        /// <summary>
        /// ECOステイプル(単一)の対象値→属性値変換テーブル
        /// </summary>
        private static SortedList<UInt32, DtStaple> s_itemValueToAttributeValueTableOfEcoStaple = null;

        /// <summary>
        /// ECOステイプル(集約)の対象値→属性値変換テーブル
        /// </summary>
        private static SortedList<UInt32, DtStaple> s_itemValueToAttributeValueTableOfEcoStapleGroup = null;

        /// <summary>
        /// クラス名称
        /// </summary>
        private const string STRING_CLASSNAME = "CDtCcdSdkIDConverter";

        /// <summary>
        /// 属性IDから対応するアイテムIDを返す。
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <returns>対応するアイテムID</returns>
        public static IwItemID ConvertAttributeIDToItemID(DtAttribute i_attributeID)
        {
            // The enum default held here never reaches a caller, because a missing attribute
            // throws before the return.
            IwItemID item_id = default(IwItemID);

            // The finally block is empty, so the ArgumentException from the miss branch leaves the
            // method unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Building the table inside the lock means two first callers cannot both add
                    // the same keys; the second waits, sees Count above zero and skips the build.
                    // A duplicate Add would make SortedList throw ArgumentException.
                    if ((null == s_attributeIDToItemIDTable) || (0 == s_attributeIDToItemIDTable.Count))
                    {
                        // Twenty attributes are registered. PrintStyle and BookletType are not
                        // among them and throw here; their item depends on the chosen value and is
                        // picked by ConvertAttributeValueToItemID instead.
                        s_attributeIDToItemIDTable = new SortedList<DtAttribute, IwItemID>();
                        s_attributeIDToItemIDTable.Add(DtAttribute.PageLayout, IwItemID.ITEM_ID_PAGE_SETTING_LAYOUT);    // 面付け
                        s_attributeIDToItemIDTable.Add(DtAttribute.PageLayoutOrder, IwItemID.ITEM_ID_LAYOUT_ORDER);   // 面付け順
                        // Only the item ID is fixed for binding. Its value needs the paper
                        // orientation as well, so it goes through
                        // ConvertAttributeValueToItemValueOfBindingLocation rather than the
                        // single-argument dispatcher.
                        s_attributeIDToItemIDTable.Add(DtAttribute.BindingLocation, IwItemID.CiwcsetBinding);   // とじ
                        // Every staple kind resolves to IwItemID.Staple here. The item that is
                        // actually written for a given kind comes from
                        // ConvertAttributeValueToItemValueOfStaple, which can pick the grouping or
                        // eco items instead.
                        s_attributeIDToItemIDTable.Add(DtAttribute.Staple, IwItemID.Staple);    // ステープル
                        s_attributeIDToItemIDTable.Add(DtAttribute.StaplePosition, IwItemID._PF_STAPLE_POS); // ステープル位置
                        s_attributeIDToItemIDTable.Add(DtAttribute.Folding, IwItemID.CiwcsetFolding);    // 折り
                        s_attributeIDToItemIDTable.Add(DtAttribute.FoldPattern, IwItemID.ITEM_ID_FOLD_PATTERN);    // 折りパターン
                        s_attributeIDToItemIDTable.Add(DtAttribute.HolePunch, IwItemID._PF_PUNCH);   // パンチ
                        s_attributeIDToItemIDTable.Add(DtAttribute.ColorMode, IwItemID._PF_COLOR);    // カラーモード
                        s_attributeIDToItemIDTable.Add(DtAttribute.TwoToneColorCombinations, IwItemID._PF_COLORADJUST_COLORCOMBINATION);   // 2色印刷形状
                        // BookOpening's item gets its value from
                        // ConvertAttributeValueToItemValueOfBookOpening. Decoding it back needs
                        // the orientation, through ConvertItemValueToAttributeValueOfBookOpening.
                        s_attributeIDToItemIDTable.Add(DtAttribute.BookOpening, IwItemID.ITEM_ID_BIND_DIRECT);   // 製本開き方向
                        s_attributeIDToItemIDTable.Add(DtAttribute.TabPaperSource, IwItemID.ITEM_ID_TAB_PAPER_SOURCE);   // インデックス用紙源
                        s_attributeIDToItemIDTable.Add(DtAttribute.TabPaperType, IwItemID.ITEM_ID_TAB_PAPER_TYPE);   // インデックスタブ形状
                        s_attributeIDToItemIDTable.Add(DtAttribute.TrustPrint, IwItemID.ITEM_ID_TRUST_PRINT);    // トラスト印刷
                        s_attributeIDToItemIDTable.Add(DtAttribute.OutputMethod, IwItemID.OutputMethod);    // 排紙手段
                        s_attributeIDToItemIDTable.Add(DtAttribute.OutputOffset, IwItemID.OutputOffset);     // 排出位置
                        s_attributeIDToItemIDTable.Add(DtAttribute.OutputRotate, IwItemID.ITEM_ID_OUTPUT_PAGE_ROTATE);   // 排紙面を回転
                        // Paper orientation values are Int16 rather than UInt32, so they are
                        // converted by ConvertAttributeValueToItemValueOfPaperOrient, which the
                        // UInt32 dispatcher does not list.
                        s_attributeIDToItemIDTable.Add(DtAttribute.PaperOrient, IwItemID.CiwcsetPrnOrient);    // 用紙向き
                        s_attributeIDToItemIDTable.Add(DtAttribute.OutputBin, IwItemID.OutputDestination);    // 排紙先
                        s_attributeIDToItemIDTable.Add(DtAttribute.FaceUpDown, IwItemID.ITEM_ID_FACE_UP_DOWN);    // 用紙面を裏返す
                    }
                }

                //解決できる
                if (true == s_attributeIDToItemIDTable.ContainsKey(i_attributeID))
                {
                    // The read runs after the lock is released. ContainsKey and the indexer are
                    // two separate binary searches over the sorted keys.
                    item_id = s_attributeIDToItemIDTable[i_attributeID];
                }
                //解決できない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性ID({0})が指定されました。", i_attributeID);
                    // String.Format renders the enum argument by name, or as a number if it is not
                    // a defined member, so the message shows which attribute failed.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_id;
        }


        /// <summary>
        /// 用紙向き属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>用紙向き値</returns>
        public static Int16 ConvertAttributeValueToItemValueOfPaperOrient(int i_attributeValue)
        {
            // This Portrait default is replaced by the lookup or abandoned by the throw, so it is
            // never returned.
            Int16 item_value = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Checking both null and zero entries means an emptied table is rebuilt on the
                    // next call rather than making every lookup fail.
                    if ((null == s_attributeValueToItemValueTableOfPaperOrient) || (0 == s_attributeValueToItemValueTableOfPaperOrient.Count))
                    {
                        // Keys are the underlying numbers of DtPaperOrient, and values are the
                        // underlying numbers of DtDmPaperOrient narrowed to Int16. Convert.ToInt16
                        // throws OverflowException if an enum number does not fit in 16 bits.
                        s_attributeValueToItemValueTableOfPaperOrient = new SortedList<int, Int16>();
                        s_attributeValueToItemValueTableOfPaperOrient.Add(Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture), Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture));
                        s_attributeValueToItemValueTableOfPaperOrient.Add(Convert.ToInt32(DtPaperOrient.Landscape, CultureInfo.InvariantCulture), Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfPaperOrient.ContainsKey(i_attributeValue))
                {
                    // Passing (int)DtPaperOrient.Landscape returns the Int16 form of
                    // DtDmPaperOrient.Landscape, which
                    // ConvertItemValueToAttributeValueOfPaperOrient maps back again.
                    item_value = s_attributeValueToItemValueTableOfPaperOrient[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Only the two orientation numbers are accepted; any other int, such as a
                    // DtDmPaperOrient code passed by mistake (unless it happens to match one of
                    // them), ends here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 面付け属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>面付け値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfPageLayout(int i_attributeValue)
        {
            // The starting 6 equals the SixteenUp entry but is never returned, because every path
            // either overwrites it or throws.
            UInt32 item_value = 6;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and rebuilt whenever it is found null or
                    // empty.
                    if ((null == s_attributeValueToItemValueTableOfPageLayout) || (0 == s_attributeValueToItemValueTableOfPageLayout.Count))
                    {
                        s_attributeValueToItemValueTableOfPageLayout = new SortedList<int, UInt32>();
                        // Layouts are numbered 0 through 6 in table order.
                        // ConvertItemValueToAttributeValueOfPageLayout holds the exact inverse, so
                        // the round trip is lossless.
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.OneUp, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.TwoUp, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.FourUp, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.SixUp, CultureInfo.InvariantCulture), 3);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.EightUp, CultureInfo.InvariantCulture), 4);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.NineUp, CultureInfo.InvariantCulture), 5);
                        s_attributeValueToItemValueTableOfPageLayout.Add(Convert.ToInt32(DtPageLayout.SixteenUp, CultureInfo.InvariantCulture), 6);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfPageLayout.ContainsKey(i_attributeValue))
                {
                    // With (int)DtPageLayout.EightUp the result is 4, and decoding 4 under
                    // ITEM_ID_PAGE_SETTING_LAYOUT gives EightUp again.
                    item_value = s_attributeValueToItemValueTableOfPageLayout[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Any int outside the seven layouts, including a value in the ITEM_ID_LAYOUT
                    // numbering, is rejected here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 印刷スタイル属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>印刷スタイル値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfPrintStyle(int i_attributeValue)
        {
            // The starting 0 is overwritten or abandoned by the throw, so it never reaches a
            // caller.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use or when the old one is found empty.
                    if ((null == s_attributeValueToItemValueTableOfPrintStyle) || (0 == s_attributeValueToItemValueTableOfPrintStyle.Count))
                    {
                        // Duplex and Back2Back both give 1.
                        // ConvertAttributeValueToItemIDOfPrintStyle sends Back2Back to
                        // ITEM_ID_BOOKLET_PRINT rather than DtDuplexPrintID, so the same 1 is
                        // written to a different item.
                        s_attributeValueToItemValueTableOfPrintStyle = new SortedList<int, UInt32>();
                        s_attributeValueToItemValueTableOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.OneSide, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.BothSides, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.Back2Back, CultureInfo.InvariantCulture), 1);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfPrintStyle.ContainsKey(i_attributeValue))
                {
                    // The value alone does not say which item receives it. Callers pair it with
                    // ConvertAttributeValueToItemIDOfPrintStyle, so BothSides becomes
                    // (DtDuplexPrintID, 1).
                    item_value = s_attributeValueToItemValueTableOfPrintStyle[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Print styles outside the three entries throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// とじ方向属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <param name="i_paperOrient">用紙向き属性値</param>
        /// <returns>とじ方向値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfBindingLocation(int i_attributeValue, int i_paperOrient)
        {
            // The starting 0 only stands until the lookup; a miss throws.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Both conditions trigger a rebuild, so an emptied table is filled again on
                    // the next call.
                    if ((null == s_attributeValueToItemValueTableOfBindingLocation) ||
                        (0 == s_attributeValueToItemValueTableOfBindingLocation.Count))
                    {
                        // SortedList with no comparer uses Comparer of the key type, so the key
                        // type must be comparable over both fields. A lookup matches only when
                        // that comparison returns zero for equal AttributeValue and PaperOrient.
                        s_attributeValueToItemValueTableOfBindingLocation = new SortedList<CDtBindingLocationConvertKeyToItem, UInt32>();
                        CDtBindingLocationConvertKeyToItem key = new CDtBindingLocationConvertKeyToItem();
                        // Orientation in these keys is the DtPaperOrient attribute number, not the
                        // DtDmPaperOrient code that the reverse table uses.
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Left, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Each item value 0 to 3 is reached by exactly two pairs, one portrait and
                        // one landscape. Here Left on portrait and, just below, Up on landscape
                        // both give 0.
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 0);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Up, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 0);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Right, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Right on portrait and Down on landscape share 1.
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 1);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Down, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 1);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Up, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // The same binding edge gives a different value per orientation: Up is 2
                        // on portrait but 0 on landscape.
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 2);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Right, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 2);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Down, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Down on portrait and Left on landscape share 3, which completes eight
                        // entries: four edges in each of the two orientations.
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 3);
                        key = new CDtBindingLocationConvertKeyToItem();
                        key.AttributeValue = Convert.ToInt32(DtBindingLocation.Left, CultureInfo.InvariantCulture);
                        key.PaperOrient = Convert.ToInt32(DtPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_attributeValueToItemValueTableOfBindingLocation.Add(key, 3);
                    }
                }

                //に存在する場合
                {
                    // A fresh key is built from the caller's arguments. i_paperOrient must be the
                    // DtPaperOrient number as an int, matching the keys stored above.
                    CDtBindingLocationConvertKeyToItem key = new CDtBindingLocationConvertKeyToItem();
                    key.AttributeValue = i_attributeValue;
                    key.PaperOrient = i_paperOrient;

                    if (true == s_attributeValueToItemValueTableOfBindingLocation.ContainsKey(key))
                    {
                        // Right with landscape yields 2. Decoding (2, DtDmPaperOrient.Landscape)
                        // through ConvertItemValueToAttributeValueOfBindingLocation gives Right
                        // again.
                        item_value = s_attributeValueToItemValueTableOfBindingLocation[key];
                    }
                    //に存在しない場合        
                    else
                    {
                        //例外
                        String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しないとじ方向変換条件({0})が指定されました。", Convert.ToInt32(key, CultureInfo.InvariantCulture));
                        // Any pair outside the eight entries reaches this branch, for example an
                        // orientation passed as a DtDmPaperOrient code.
                        throw new ArgumentException(wk_strMessage);
                    }
                }
            }
            finally
            {
            }
            // Only a value found in the table gets here.
            return item_value;
        }

        /// <summary>
        /// ステープル属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>ステープル値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfStapleValue(int i_attributeValue)
        {
            // Maps a staple kind to on or off for IwItemID.Staple. An unknown kind throws, so the
            // initial 0 is never returned.
            UInt32 item_value = 0;

            // The finally block is empty, so the throw below reaches the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Off maps to 0 and each of the five other kinds maps to 1, so the value alone
                    // cannot tell them apart; the item ID from
                    // ConvertAttributeValueToItemValueOfStaple carries the distinction.
                    if ((null == s_attributeValueToItemValueTableOfStaple) || (0 == s_attributeValueToItemValueTableOfStaple.Count))
                    {
                        s_attributeValueToItemValueTableOfStaple = new SortedList<int, UInt32>();
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.Off, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.OneTop, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.OneBottom, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.InsideThumb, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.External, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfStaple.Add(Convert.ToInt32(DtStaple.EcoCorner, CultureInfo.InvariantCulture), 1);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfStaple.ContainsKey(i_attributeValue))
                {
                    // InsideThumb yields 1, which is written to ITEM_ID_STAPLE_GROUPING; the pair
                    // decodes back to InsideThumb.
                    item_value = s_attributeValueToItemValueTableOfStaple[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Staple kinds beyond the six listed throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// ステープル属性(選択肢ID→アイテムID)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>ステープルの種類を設定するアイテムID</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfStaple(int i_attributeValue)
        {
            // The staple kind selects the item that ConvertAttributeValueToItemValueOfStapleValue's
            // on/off value is written to; the item-to-attribute tables decode the same pairs.
            UInt32 item_id = 0;

            // The finally block is empty, so a miss reaches the caller as the ArgumentException
            // below.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Item IDs are stored as UInt32 casts of IwItemID, so callers cast the result
                    // back to IwItemID before using it as a key.
                    if ((null == s_attributeValueToItemIDTableOfStaple) || (0 == s_attributeValueToItemIDTableOfStaple.Count))
                    {
                        s_attributeValueToItemIDTableOfStaple = new SortedList<int, UInt32>();
                        // Off is written as 0 to IwItemID.Staple. The grouping and eco items are
                        // not cleared by this mapping.
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.Off, CultureInfo.InvariantCulture), (UInt32)IwItemID.Staple);
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.OneTop, CultureInfo.InvariantCulture), (UInt32)IwItemID.Staple);
                        // OneTop and OneBottom both become (Staple, 1), so decoding cannot tell
                        // them apart; the reverse staple table turns that pair into OneTop.
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.OneBottom, CultureInfo.InvariantCulture), (UInt32)IwItemID.Staple);
                        // InsideThumb, External and EcoCorner each get their own item, where the
                        // shared value 1 decodes to that kind through the matching reverse table.
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.InsideThumb, CultureInfo.InvariantCulture), (UInt32)IwItemID.ITEM_ID_STAPLE_GROUPING);
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.External, CultureInfo.InvariantCulture), (UInt32)IwItemID.CiwcsetEcoStapleMode);
                        s_attributeValueToItemIDTableOfStaple.Add(Convert.ToInt32(DtStaple.EcoCorner, CultureInfo.InvariantCulture), (UInt32)IwItemID.ITEM_ID_ECO_STAPLE_GROUP);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemIDTableOfStaple.ContainsKey(i_attributeValue))
                {
                    // Together with the on/off value this gives the full pair: EcoCorner yields
                    // (ITEM_ID_ECO_STAPLE_GROUP, 1).
                    item_id = s_attributeValueToItemIDTableOfStaple[i_attributeValue];
                }
                //に存在しない場合
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Staple kinds outside the six throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_id;
        }

        /// <summary>
        /// ステープル位置属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>ステープル位置値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfStaplePosition(int i_attributeValue)
        {
            // The starting 7 equals the Dualleft entry but is never returned; every path either
            // overwrites it or throws.
            UInt32 item_value = 7;

            // The finally block is empty, so an ArgumentException from a miss reaches the caller
            // unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // Positions take the values 1 through 8 in table order, and no position maps
                    // to 0.
                    if ((null == s_attributeValueToItemValueTableOfStaplePosition) || (0 == s_attributeValueToItemValueTableOfStaplePosition.Count))
                    {
                        s_attributeValueToItemValueTableOfStaplePosition = new SortedList<int, UInt32>();

                        // Each position has a single value, and
                        // ConvertItemValueToAttributeValueOfStaplePosition holds the exact
                        // inverse.
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.TopLeft, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.BottomLeft, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.DualTop, CultureInfo.InvariantCulture), 3);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.TopRight, CultureInfo.InvariantCulture), 4);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.BottomRight, CultureInfo.InvariantCulture), 5);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.CenterTop, CultureInfo.InvariantCulture), 6);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.Dualleft, CultureInfo.InvariantCulture), 7);
                        s_attributeValueToItemValueTableOfStaplePosition.Add(Convert.ToInt32(DtStaplePosition.CenterBottom, CultureInfo.InvariantCulture), 8);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfStaplePosition.ContainsKey(i_attributeValue))
                {
                    // CenterTop yields 6, and decoding 6 under _PF_STAPLE_POS gives CenterTop
                    // back.
                    item_value = s_attributeValueToItemValueTableOfStaplePosition[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Positions outside the eight listed are rejected here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 折り属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>折り値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfFolding(int i_attributeValue)
        {
            // The starting 0 is overwritten by the lookup or left behind by the throw.
            UInt32 item_value = 0;

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and again whenever it is found empty.
                    if ((null == s_attributeValueToItemValueTableOfFolding) || (0 == s_attributeValueToItemValueTableOfFolding.Count))
                    {
                        s_attributeValueToItemValueTableOfFolding = new SortedList<int, UInt32>();

                        // The numbering skips 3: TwoFold is 0, CFold 1, ZFold 2, FourFold 4,
                        // SaddleFold 5 and OuterThreeFold 6. The reverse table skips 3 as well, so
                        // an item value of 3 throws on decoding.
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.TwoFold, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.CFold, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.ZFold, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.FourFold, CultureInfo.InvariantCulture), 4);
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.SaddleFold, CultureInfo.InvariantCulture), 5);
                        s_attributeValueToItemValueTableOfFolding.Add(Convert.ToInt32(DtFolding.OuterThreeFold, CultureInfo.InvariantCulture), 6);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfFolding.ContainsKey(i_attributeValue))
                {
                    // FourFold gives 4, which decodes back to FourFold under CiwcsetFolding.
                    item_value = s_attributeValueToItemValueTableOfFolding[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Fold kinds outside the six throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 折りパターン属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>折りパターン値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfFoldPattern(int i_attributeValue)
        {
            // The starting 1 equals the FrontRight entry but is never returned.
            UInt32 item_value = 1;

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt when it is found null or empty.
                    if ((null == s_attributeValueToItemValueTableOfFoldPattern) || (0 == s_attributeValueToItemValueTableOfFoldPattern.Count))
                    {
                        s_attributeValueToItemValueTableOfFoldPattern = new SortedList<int, UInt32>();

                        // Patterns take the values 1 to 4, with no entry for 0. The reverse
                        // converter starts from None, but a 0 still throws there rather than
                        // returning None.
                        s_attributeValueToItemValueTableOfFoldPattern.Add(Convert.ToInt32(DtFoldPattern.FrontRight, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfFoldPattern.Add(Convert.ToInt32(DtFoldPattern.FrontLeft, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfFoldPattern.Add(Convert.ToInt32(DtFoldPattern.FrontBack, CultureInfo.InvariantCulture), 3);
                        s_attributeValueToItemValueTableOfFoldPattern.Add(Convert.ToInt32(DtFoldPattern.Other, CultureInfo.InvariantCulture), 4);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfFoldPattern.ContainsKey(i_attributeValue))
                {
                    // FrontBack yields 3, and decoding 3 under ITEM_ID_FOLD_PATTERN gives
                    // FrontBack.
                    item_value = s_attributeValueToItemValueTableOfFoldPattern[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Patterns outside the four throw here, including None.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }


        /// <summary>
        /// パンチ属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>パンチ値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfHolePunch(int i_attributeValue)
        {
            // The starting 2 equals the ThreeHolesTop entry but is never returned.
            UInt32 item_value = 2;

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_attributeValueToItemValueTableOfHolePunch) || (0 == s_attributeValueToItemValueTableOfHolePunch.Count))
                    {
                        s_attributeValueToItemValueTableOfHolePunch = new SortedList<int, UInt32>();

                        // Values run 0 to 3 and then 5 and 6; 4 is unused, and
                        // ConvertItemValueToAttributeValueOfHolePunch rejects 4 as well.
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.TwoHoles, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.ThreeHolesRight, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.ThreeHolesTop, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.FourHoles, CultureInfo.InvariantCulture), 3);
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.SaddleBind, CultureInfo.InvariantCulture), 5);
                        s_attributeValueToItemValueTableOfHolePunch.Add(Convert.ToInt32(DtHolePunch.TwelveHolesTop, CultureInfo.InvariantCulture), 6);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfHolePunch.ContainsKey(i_attributeValue))
                {
                    // SaddleBind yields 5, which decodes back to SaddleBind under _PF_PUNCH.
                    item_value = s_attributeValueToItemValueTableOfHolePunch[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Punch kinds outside the six throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// カラーモード属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>カラーモード値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfColorMode(int i_attributeValue)
        {
            // The starting 0 is overwritten by the lookup or abandoned by the throw.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_attributeValueToItemValueTableOfColorMode) || (0 == s_attributeValueToItemValueTableOfColorMode.Count))
                    {
                        s_attributeValueToItemValueTableOfColorMode = new SortedList<int, UInt32>();

                        s_attributeValueToItemValueTableOfColorMode.Add(Convert.ToInt32(DtColorMode.Color, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfColorMode.Add(Convert.ToInt32(DtColorMode.Monochrome, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfColorMode.Add(Convert.ToInt32(DtColorMode.TwoTone, CultureInfo.InvariantCulture), 2);
                        // NA shares 0 with Color. The reverse table maps 0 only to Color, so an NA
                        // setting reads back as Color.
                        s_attributeValueToItemValueTableOfColorMode.Add(Convert.ToInt32(DtColorMode.NA, CultureInfo.InvariantCulture), 0);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfColorMode.ContainsKey(i_attributeValue))
                {
                    // TwoTone yields 2, which decodes to TwoTone under _PF_COLOR; the colour pair
                    // itself is set separately through _PF_COLORADJUST_COLORCOMBINATION.
                    item_value = s_attributeValueToItemValueTableOfColorMode[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Colour modes outside the four listed throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 2色印刷カラーモード属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>2色印刷カラーモード値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfTwoToneColorCombinations(int i_attributeValue)
        {
            // The starting 1 equals the RedBlack entry but is never returned.
            UInt32 item_value = 1;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and again whenever it is found empty.
                    if ((null == s_attributeValueToItemValueTableOfTwoToneColorCombinations) ||
                        (0 == s_attributeValueToItemValueTableOfTwoToneColorCombinations.Count))
                    {
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations = new SortedList<int, UInt32>();

                        // Combinations are numbered 1 to 6 in table order with no 0, and the
                        // reverse table mirrors them exactly.
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.RedBlack, CultureInfo.InvariantCulture), 1);
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.BlueBlack, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.BlueRed, CultureInfo.InvariantCulture), 3);
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.CustomColor, CultureInfo.InvariantCulture), 4);
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.GrayScaleRed, CultureInfo.InvariantCulture), 5);
                        s_attributeValueToItemValueTableOfTwoToneColorCombinations.Add(Convert.ToInt32(DtTwoToneColorCombinations.BlueGrayScale, CultureInfo.InvariantCulture), 6);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfTwoToneColorCombinations.ContainsKey(i_attributeValue))
                {
                    // CustomColor yields 4, which decodes back to CustomColor.
                    item_value = s_attributeValueToItemValueTableOfTwoToneColorCombinations[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Combinations outside the six throw here; the None member has no entry.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 属性値を対象値に変換
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <param name="i_attributeValue">属性値ID</param>
        public static UInt32 ConvertAttributeValueToItemValue(DtAttribute i_attributeID, int i_attributeValue)
        {
            // The starting 0 is never returned: the chosen converter either returns a value or
            // throws, and an unknown attribute throws too.
            UInt32 item_value = 0;

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //解決辞書が空の場合        
                    if ((null == s_attributeValueToItemValueConvertMethod) || (0 == s_attributeValueToItemValueConvertMethod.Count))
                    {
                        // Sixteen attributes are routed. PaperOrient, BindingLocation,
                        // PageLayoutOrder, TabPaperSource, TabPaperType and OutputBin have item
                        // IDs in ConvertAttributeIDToItemID but no entry here, so passing them
                        // throws.
                        s_attributeValueToItemValueConvertMethod = new SortedList<DtAttribute, attributeValueToItemValueConvertMethodHandler>();

                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.PageLayout, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfPageLayout));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.PrintStyle, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfPrintStyle));
                        // Staple routes to the on/off converter, so the result is 0 or 1. The item
                        // that receives it must come from
                        // ConvertAttributeValueToItemValueOfStaple.
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.Staple, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfStapleValue));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.StaplePosition, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfStaplePosition));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.Folding, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfFolding));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.FoldPattern, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfFoldPattern));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.HolePunch, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfHolePunch));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.ColorMode, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfColorMode));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.TwoToneColorCombinations, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfTwoToneColorCombinations));
                        // The book-opening converter needs no orientation here; left and right
                        // alone decide the value.
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.BookOpening, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfBookOpening));
                        // BookletType and PrintStyle values are routed here, but their item IDs
                        // come from ConvertAttributeValueToItemID.
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.BookletType, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfBookletType));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.TrustPrint, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfTrustPrint));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.OutputMethod, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfOutputMethod));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.OutputOffset, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfOutputOffset));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.OutputRotate, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfRotate));
                        s_attributeValueToItemValueConvertMethod.Add(DtAttribute.FaceUpDown, new attributeValueToItemValueConvertMethodHandler(ConvertAttributeValueToItemValueOfFaceUpDown));
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueConvertMethod.ContainsKey(i_attributeID))
                {
                    // The delegate runs after the lock is released, and the converter takes the
                    // lock again for its own table. Example: (Folding, (int)DtFolding.ZFold) calls
                    // ConvertAttributeValueToItemValueOfFolding and returns 2. A converter's
                    // ArgumentException passes straight through.
                    item_value = s_attributeValueToItemValueConvertMethod[i_attributeID](i_attributeValue);
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "キーに存在しない属性ID({0})が指定されました。", i_attributeID);
                    // An attribute with no routed converter, such as PaperOrient, ends here.
                    throw new ArgumentException(wk_strMessage);
                }

            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 用紙向き対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性用紙向き値</returns>
        public static int ConvertItemValueToAttributeValueOfPaperOrient(Int16 i_itemValue)
        {
            // This is the inverse of the paper-orientation table: Portrait gives Vertical and
            // Landscape gives Horizontal. Any other Int16 throws. The Portrait default is never
            // returned.
            int attribute_value = Convert.ToInt32(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);

            // The finally block is empty, so the miss exception reaches the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt when it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfPaperOrient) || (0 == s_itemValueToAttributeValueTableOfPaperOrient.Count))
                    {
                        s_itemValueToAttributeValueTableOfPaperOrient = new SortedList<Int16, int>();
                        // Keys are DtDmPaperOrient codes as Int16. Values are DtPaperOrient
                        // numbers passed through Int16 and widened to int, so the result equals
                        // the attribute number as long as it fits in 16 bits.
                        s_itemValueToAttributeValueTableOfPaperOrient.Add(Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture), (Int16)Convert.ToInt16(DtPaperOrient.Portrait, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPaperOrient.Add(Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture), (Int16)Convert.ToInt16(DtPaperOrient.Landscape, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfPaperOrient.ContainsKey(i_itemValue))
                {
                    // Passing the Int16 form of DtDmPaperOrient.Landscape returns the
                    // DtPaperOrient.Landscape number.
                    attribute_value = s_itemValueToAttributeValueTableOfPaperOrient[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Int16 codes other than the two orientations throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 面付け対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性面付け値</returns>
        public static int ConvertItemValueToAttributeValueOfPageLayout(UInt32 i_itemValue)
        {
            // The OneUp default is overwritten by the lookup or abandoned by the throw.
            int attribute_value = Convert.ToInt32(DtPageLayout.OneUp, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfPageLayout) || (0 == s_itemValueToAttributeValueTableOfPageLayout.Count))
                    {
                        s_itemValueToAttributeValueTableOfPageLayout = new SortedList<UInt32, int>();
                        // Values 0 to 6 map to OneUp through SixteenUp, the exact inverse of
                        // ConvertAttributeValueToItemValueOfPageLayout; ITEM_ID_LAYOUT values use
                        // a different numbering, in ConvertItemValueToAttributeValueOfLayout.
                        s_itemValueToAttributeValueTableOfPageLayout.Add(0, Convert.ToInt32(DtPageLayout.OneUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(1, Convert.ToInt32(DtPageLayout.TwoUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(2, Convert.ToInt32(DtPageLayout.FourUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(3, Convert.ToInt32(DtPageLayout.SixUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(4, Convert.ToInt32(DtPageLayout.EightUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(5, Convert.ToInt32(DtPageLayout.NineUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayout.Add(6, Convert.ToInt32(DtPageLayout.SixteenUp, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfPageLayout.ContainsKey(i_itemValue))
                {
                    // Value 3 decodes to SixUp here.
                    attribute_value = s_itemValueToAttributeValueTableOfPageLayout[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values above 6 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// ユーザーレイアウト対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>ユーザーレイアウト値</returns>
        public static int ConvertItemValueToAttributeValueOfLayout(UInt32 i_itemValue)
        {
            // The OneUp default is never returned.
            int attribute_value = Convert.ToInt32(DtPageLayout.OneUp, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfLayout) || (0 == s_itemValueToAttributeValueTableOfLayout.Count))
                    {
                        s_itemValueToAttributeValueTableOfLayout = new SortedList<UInt32, int>();
                        // This numbering applies only to ITEM_ID_LAYOUT. Values 0 to 2 agree with
                        // the page-setting table, but the rest differ.
                        s_itemValueToAttributeValueTableOfLayout.Add(0, Convert.ToInt32(DtPageLayout.OneUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfLayout.Add(1, Convert.ToInt32(DtPageLayout.TwoUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfLayout.Add(2, Convert.ToInt32(DtPageLayout.FourUp, CultureInfo.InvariantCulture));
                        // SixUp is 10 here, and 3, 4 and 5 mean EightUp, NineUp and SixteenUp.
                        // Value 3 therefore decodes to EightUp here but to SixUp under
                        // ITEM_ID_PAGE_SETTING_LAYOUT, so the item ID decides which table applies.
                        s_itemValueToAttributeValueTableOfLayout.Add(10, Convert.ToInt32(DtPageLayout.SixUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfLayout.Add(3, Convert.ToInt32(DtPageLayout.EightUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfLayout.Add(4, Convert.ToInt32(DtPageLayout.NineUp, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfLayout.Add(5, Convert.ToInt32(DtPageLayout.SixteenUp, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfLayout.ContainsKey(i_itemValue))
                {
                    // Value 10 decodes to SixUp; 6 through 9 are absent and throw.
                    attribute_value = s_itemValueToAttributeValueTableOfLayout[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values outside {0, 1, 2, 3, 4, 5, 10} are rejected here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 面付け順対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>面付け順値</returns>
        public static int ConvertItemValueToAttributeValueOfPageLayoutOrder(UInt32 i_itemValue)
        {
            // The None default is never returned: a value either matches one of the eight entries
            // or throws.
            int attribute_value = Convert.ToInt32(DtPageLayoutOrder.None, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfPageLayoutOrder) || (0 == s_itemValueToAttributeValueTableOfPageLayoutOrder.Count))
                    {
                        s_itemValueToAttributeValueTableOfPageLayoutOrder = new SortedList<UInt32, int>();
                        // Values 0 to 3 and 4 to 7 form two groups of four.
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(0, Convert.ToInt32(DtPageLayoutOrder.LeftToRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(1, Convert.ToInt32(DtPageLayoutOrder.TopToBottom, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(2, Convert.ToInt32(DtPageLayoutOrder.RightToLeft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(3, Convert.ToInt32(DtPageLayoutOrder.LeftToRightMirror, CultureInfo.InvariantCulture));
                        // Values 4, 5 and 6 decode the same as 0, 1 and 2, so decoding folds eight
                        // device values into six orders. Only 3 yields LeftToRightMirror and only
                        // 7 yields TopToBottomRight.
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(4, Convert.ToInt32(DtPageLayoutOrder.LeftToRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(5, Convert.ToInt32(DtPageLayoutOrder.TopToBottom, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(6, Convert.ToInt32(DtPageLayoutOrder.RightToLeft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPageLayoutOrder.Add(7, Convert.ToInt32(DtPageLayoutOrder.TopToBottomRight, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfPageLayoutOrder.ContainsKey(i_itemValue))
                {
                    // Both 1 and 5 decode to TopToBottom.
                    attribute_value = s_itemValueToAttributeValueTableOfPageLayoutOrder[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values above 7 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 印刷スタイル対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>印刷スタイル値</returns>
        public static int ConvertItemValueToAttributeValueOfPrintStyle(UInt32 i_itemValue)
        {
            // The OneSide default is overwritten by the lookup or abandoned by the throw.
            int attribute_value = Convert.ToInt32(DtPrintStyle.OneSide, CultureInfo.InvariantCulture);
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfPrintStyle) || (0 == s_itemValueToAttributeValueTableOfPrintStyle.Count))
                    {
                        s_itemValueToAttributeValueTableOfPrintStyle = new SortedList<UInt32, int>();
                        // Only two values decode, and 1 always means BothSides. A Back2Back
                        // setting is encoded as 1 on ITEM_ID_BOOKLET_PRINT, which this dispatcher
                        // does not route, so it does not come back as Back2Back here.
                        s_itemValueToAttributeValueTableOfPrintStyle.Add(0, Convert.ToInt32(DtPrintStyle.OneSide, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfPrintStyle.Add(1, Convert.ToInt32(DtPrintStyle.BothSides, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfPrintStyle.ContainsKey(i_itemValue))
                {
                    // Value 1 under DtDuplexPrintID returns BothSides.
                    attribute_value = s_itemValueToAttributeValueTableOfPrintStyle[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values other than 0 and 1 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;

        }

        /// <summary>
        /// とじ方向対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <param name="i_orientation">用紙向き</param>
        /// <returns>とじ方向値</returns>
        public static int ConvertItemValueToAttributeValueOfBindingLocation(UInt32 i_itemValue, Int16 i_orientation)
        {
            // The Up default is never returned; every path either overwrites it or throws.
            int attribute_value = Convert.ToInt32(DtBindingLocation.Up, CultureInfo.InvariantCulture);
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and again whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfBindingLocation) || (0 == s_itemValueToAttributeValueTableOfBindingLocation.Count))
                    {
                        // Keys pair the item value with the SDK-side orientation, a
                        // DtDmPaperOrient code as Int16, unlike the forward table's DtPaperOrient
                        // numbers. The key type must be comparable over both fields for SortedList
                        // to match them.
                        s_itemValueToAttributeValueTableOfBindingLocation = new SortedList<CDtBindingLocationConvertKeyToAttribute, int>();
                        CDtBindingLocationConvertKeyToAttribute key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 0;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Value 0 on portrait decodes to Left, mirroring the forward entry (Left,
                        // Portrait) to 0.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Left, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 0;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        // Value 0 on landscape decodes to Up, so each value's meaning turns with
                        // the page orientation.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Up, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 1;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Right, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 1;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        // Value 1 on landscape decodes to Down, matching the forward (Down,
                        // Landscape) to 1.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Down, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 2;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Value 2 on portrait decodes to Up.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Up, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 2;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Right, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 3;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Value 3 on portrait decodes to Down.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Down, CultureInfo.InvariantCulture));
                        key = new CDtBindingLocationConvertKeyToAttribute();
                        key.ItemValue = 3;
                        key.Orientation = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        // Value 3 on landscape decodes to Left. That completes the eight pairs,
                        // each the exact inverse of a forward entry.
                        s_itemValueToAttributeValueTableOfBindingLocation.Add(key, Convert.ToInt32(DtBindingLocation.Left, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                {
                    // i_orientation must be the DtDmPaperOrient code the device reports, not the
                    // DtPaperOrient number.
                    CDtBindingLocationConvertKeyToAttribute key = new CDtBindingLocationConvertKeyToAttribute();
                    key.ItemValue = i_itemValue;
                    key.Orientation = i_orientation;

                    if (true == s_itemValueToAttributeValueTableOfBindingLocation.ContainsKey(key))
                    {
                        // Example: (2, Landscape code) returns Right, the same edge that
                        // ConvertAttributeValueToItemValueOfBindingLocation encoded from (Right,
                        // Landscape).
                        attribute_value = s_itemValueToAttributeValueTableOfBindingLocation[key];
                    }
                    //に存在しない場合        
                    else
                    {
                        //例外
                        String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しないとじ方向変換条件({0})が指定されました。", Convert.ToInt32(key, CultureInfo.InvariantCulture));
                        // Item values above 3, or orientation codes other than the two
                        // DtDmPaperOrient ones, reach this branch.
                        throw new ArgumentException(wk_strMessage);
                    }
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// ステープル値変換(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>ステープル値</returns>
        public static int ConvertItemValueToAttributeValueOfStaple(UInt32 i_itemValue)
        {
            // Only 0 and 1 decode. Any other value throws. The Off default is never returned.
            int attribute_value = Convert.ToInt32(DtStaple.Off, CultureInfo.InvariantCulture);

            // The finally block is empty, so the miss exception passes to the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    if ((null == s_itemValueToAttributeValueTableOfStaple) || (0 == s_itemValueToAttributeValueTableOfStaple.Count))
                    {
                        // 1 decodes to OneTop here. The same item value 1 decodes to InsideThumb
                        // under ITEM_ID_STAPLE_GROUPING, External under CiwcsetEcoStapleMode, and
                        // EcoCorner under ITEM_ID_ECO_STAPLE_GROUP. The item ID alone decides
                        // which staple kind a 1 restores.
                        s_itemValueToAttributeValueTableOfStaple = new SortedList<UInt32, int>();
                        s_itemValueToAttributeValueTableOfStaple.Add(0, Convert.ToInt32(DtStaple.Off, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaple.Add(1, Convert.ToInt32(DtStaple.OneTop, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfStaple.ContainsKey(i_itemValue))
                {
                    // A stored 1 always comes back as OneTop, even when OneBottom was written,
                    // because both were encoded as (Staple, 1).
                    attribute_value = s_itemValueToAttributeValueTableOfStaple[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values above 1 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// ステープル位置値変換(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>ステープル位置値</returns>
        public static int ConvertItemValueToAttributeValueOfStaplePosition(UInt32 i_itemValue)
        {
            // Values 1 through 8 decode. A 0 or anything above 8 throws. The TopLeft default is
            // never returned.
            int attribute_value = Convert.ToInt32(DtStaplePosition.TopLeft, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt when it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfStaplePosition) || (0 == s_itemValueToAttributeValueTableOfStaplePosition.Count))
                    {
                        s_itemValueToAttributeValueTableOfStaplePosition = new SortedList<UInt32, int>();

                        // This is the exact inverse of the forward position table, value for
                        // value.
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(1, Convert.ToInt32(DtStaplePosition.TopLeft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(2, Convert.ToInt32(DtStaplePosition.BottomLeft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(3, Convert.ToInt32(DtStaplePosition.DualTop, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(4, Convert.ToInt32(DtStaplePosition.TopRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(5, Convert.ToInt32(DtStaplePosition.BottomRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(6, Convert.ToInt32(DtStaplePosition.CenterTop, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(7, Convert.ToInt32(DtStaplePosition.Dualleft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfStaplePosition.Add(8, Convert.ToInt32(DtStaplePosition.CenterBottom, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfStaplePosition.ContainsKey(i_itemValue))
                {
                    // Value 7 decodes to Dualleft.
                    attribute_value = s_itemValueToAttributeValueTableOfStaplePosition[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // The only rejected values are 0 and anything above 8.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 折り値変換(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>折り値</returns>
        public static int ConvertItemValueToAttributeValueOfFolding(UInt32 i_itemValue)
        {
            // The TwoFold default is never returned; a miss throws.
            int attribute_value = Convert.ToInt32(DtFolding.TwoFold, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfFolding) || (0 == s_itemValueToAttributeValueTableOfFolding.Count))
                    {
                        s_itemValueToAttributeValueTableOfFolding = new SortedList<UInt32, int>();

                        // Value 3 is absent, as in the forward table, so a device value of 3
                        // throws rather than decoding.
                        s_itemValueToAttributeValueTableOfFolding.Add(0, Convert.ToInt32(DtFolding.TwoFold, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFolding.Add(1, Convert.ToInt32(DtFolding.CFold, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFolding.Add(2, Convert.ToInt32(DtFolding.ZFold, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFolding.Add(4, Convert.ToInt32(DtFolding.FourFold, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFolding.Add(5, Convert.ToInt32(DtFolding.SaddleFold, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFolding.Add(6, Convert.ToInt32(DtFolding.OuterThreeFold, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfFolding.ContainsKey(i_itemValue))
                {
                    // Value 6 decodes to OuterThreeFold.
                    attribute_value = s_itemValueToAttributeValueTableOfFolding[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values 3 and anything above 6 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 折りパターン変換(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>折りパターン値</returns>
        public static int ConvertItemValueToAttributeValueOfFoldPattern(UInt32 i_itemValue)
        {
            // The None default does not survive: even a value of 0 throws, because the table
            // starts at 1.
            int attribute_value = Convert.ToInt32(DtFoldPattern.None, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfFoldPattern) || (0 == s_itemValueToAttributeValueTableOfFoldPattern.Count))
                    {
                        s_itemValueToAttributeValueTableOfFoldPattern = new SortedList<UInt32, int>();

                        // This is the exact inverse of the forward fold-pattern table.
                        s_itemValueToAttributeValueTableOfFoldPattern.Add(1, Convert.ToInt32(DtFoldPattern.FrontRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFoldPattern.Add(2, Convert.ToInt32(DtFoldPattern.FrontLeft, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFoldPattern.Add(3, Convert.ToInt32(DtFoldPattern.FrontBack, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfFoldPattern.Add(4, Convert.ToInt32(DtFoldPattern.Other, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfFoldPattern.ContainsKey(i_itemValue))
                {
                    // Value 4 decodes to Other.
                    attribute_value = s_itemValueToAttributeValueTableOfFoldPattern[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values 0 and anything above 4 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// パンチ値変換(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>パンチ値</returns>
        public static int ConvertItemValueToAttributeValueOfHolePunch(UInt32 i_itemValue)
        {
            // The TwoHoles default is never returned.
            int attribute_value = Convert.ToInt32(DtHolePunch.TwoHoles, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfHolePunch) || (0 == s_itemValueToAttributeValueTableOfHolePunch.Count))
                    {
                        s_itemValueToAttributeValueTableOfHolePunch = new SortedList<UInt32, int>();

                        // Values 0 to 3, 5 and 6 decode; 4 has no entry, as in the forward table.
                        s_itemValueToAttributeValueTableOfHolePunch.Add(0, Convert.ToInt32(DtHolePunch.TwoHoles, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfHolePunch.Add(1, Convert.ToInt32(DtHolePunch.ThreeHolesRight, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfHolePunch.Add(2, Convert.ToInt32(DtHolePunch.ThreeHolesTop, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfHolePunch.Add(3, Convert.ToInt32(DtHolePunch.FourHoles, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfHolePunch.Add(5, Convert.ToInt32(DtHolePunch.SaddleBind, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfHolePunch.Add(6, Convert.ToInt32(DtHolePunch.TwelveHolesTop, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfHolePunch.ContainsKey(i_itemValue))
                {
                    // Value 6 decodes to TwelveHolesTop.
                    attribute_value = s_itemValueToAttributeValueTableOfHolePunch[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values 4 and anything above 6 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// カラーモード対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>カラーモード値</returns>
        public static int ConvertItemValueToAttributeValueOfColorMode(UInt32 i_itemValue)
        {
            // The Color default is overwritten by the lookup or abandoned by the throw.
            int attribute_value = Convert.ToInt32(DtColorMode.Color, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt when it is found null or empty.
                    if ((null == s_itemValueToAttributeValueTableOfColorMode) || (0 == s_itemValueToAttributeValueTableOfColorMode.Count))
                    {
                        s_itemValueToAttributeValueTableOfColorMode = new SortedList<UInt32, int>();
                        // Only three values decode. NA, which the forward table also encodes as 0,
                        // cannot be recovered and returns as Color.
                        s_itemValueToAttributeValueTableOfColorMode.Add(0, Convert.ToInt32(DtColorMode.Color, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfColorMode.Add(1, Convert.ToInt32(DtColorMode.Monochrome, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfColorMode.Add(2, Convert.ToInt32(DtColorMode.TwoTone, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfColorMode.ContainsKey(i_itemValue))
                {
                    // Value 2 decodes to TwoTone.
                    attribute_value = s_itemValueToAttributeValueTableOfColorMode[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values above 2 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 2色印刷カラーモード対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>2色印刷カラーモード値</returns>
        public static int ConvertItemValueToAttributeValueOfTwoToneColorCombinations(UInt32 i_itemValue)
        {
            // The None default does not survive: a 0 throws, because the table starts at 1.
            int attribute_value = Convert.ToInt32(DtTwoToneColorCombinations.None, CultureInfo.InvariantCulture);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfTwoToneColorCombinations) ||
                        (0 == s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Count))
                    {
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations = new SortedList<UInt32, int>();
                        // This is the exact inverse of the forward two-colour table, 1 to 6.
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(1, Convert.ToInt32(DtTwoToneColorCombinations.RedBlack, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(2, Convert.ToInt32(DtTwoToneColorCombinations.BlueBlack, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(3, Convert.ToInt32(DtTwoToneColorCombinations.BlueRed, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(4, Convert.ToInt32(DtTwoToneColorCombinations.CustomColor, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(5, Convert.ToInt32(DtTwoToneColorCombinations.GrayScaleRed, CultureInfo.InvariantCulture));
                        s_itemValueToAttributeValueTableOfTwoToneColorCombinations.Add(6, Convert.ToInt32(DtTwoToneColorCombinations.BlueGrayScale, CultureInfo.InvariantCulture));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfTwoToneColorCombinations.ContainsKey(i_itemValue))
                {
                    // Value 5 decodes to GrayScaleRed.
                    attribute_value = s_itemValueToAttributeValueTableOfTwoToneColorCombinations[i_itemValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture));
                    // Values 0 and anything above 6 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 排紙手段の対象値→属性値変換処理
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性値</returns>
        public static int ConvertItemValueToAttributeValueOfOutputMethod(
            UInt32 i_itemValue
        )
        {
            // int.MinValue marks the result as unset, but it is never returned: a value either
            // matches or throws.
            int attribute_value = int.MinValue;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //変換テーブルが空の場合
                    if ((null == s_itemValueToAttributeValueTableOfOutputMethod) || (0 == s_itemValueToAttributeValueTableOfOutputMethod.Count))
                    {
                        // The table is built on first use and again whenever it is found empty.
                        s_itemValueToAttributeValueTableOfOutputMethod = new SortedList<UInt32, int>();

                        // Values 0, 1 and 2 map to Normal, FaceDown and Reverse, the exact inverse
                        // of ConvertAttributeValueToItemValueOfOutputMethod.
                        s_itemValueToAttributeValueTableOfOutputMethod.Add(
                            0,
                            Convert.ToInt32(DtOutputMethod.Normal, CultureInfo.InvariantCulture)
                        );
                        s_itemValueToAttributeValueTableOfOutputMethod.Add(
                            1,
                            Convert.ToInt32(DtOutputMethod.FaceDown, CultureInfo.InvariantCulture)
                        );
                        s_itemValueToAttributeValueTableOfOutputMethod.Add(
                            2,
                            Convert.ToInt32(DtOutputMethod.Reverse, CultureInfo.InvariantCulture)
                        );
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfOutputMethod.ContainsKey(i_itemValue))
                {
                    // Value 1 decodes to FaceDown.
                    attribute_value = s_itemValueToAttributeValueTableOfOutputMethod[i_itemValue];
                }
                //に存在しない場合
                else
                {
                    // The message shows the rejected value as an int.
                    string wk_strMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "存在しない属性選択肢ID({0})が指定されました。",
                        Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture)
                    );
                    // Values above 2 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return attribute_value;
        }

        /// <summary>
        /// 対象値を属性値に変換
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性値（無い場合:-1、値と属性値の取り違えの恐れがあるため、int.MinValue以外で判定すること）</returns>
        public static int ConvertItemValueToAttributeValue(IwItemID i_itemID, UInt32 i_itemValue)
        {
            // The -1 is never returned, since an unknown item ID throws. The finally block still
            // logs it as the return value when the lookup fails.
            int attribute_value = -1;

            try
            {
                // The start log records both arguments before any table work, so a failing call
                // still leaves a trace of what was asked.
                CDtDefines.LOGGER.LogFunctionStart("CDtCcdSdkIDConverter." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_itemID, i_itemValue);

                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //解決辞書が空の場合        
                    if ((null == s_itemValueToAttributeValueConvertMethod) || (0 == s_itemValueToAttributeValueConvertMethod.Count))
                    {
                        // Only these item IDs are decoded here. The binding, book-opening and
                        // orientation items need an orientation argument or an Int16, so they
                        // cannot fit the delegate. Any other ID, including
                        // OutputMethod, throws.
                        s_itemValueToAttributeValueConvertMethod = new SortedList<IwItemID, itemValueToAttributeValueConvertMethodHandler>();

                        //面付け
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_PAGE_SETTING_LAYOUT, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfPageLayout));
                        // ITEM_ID_LAYOUT uses its own numbering, with SixUp at 10, so it has a
                        // separate converter from ITEM_ID_PAGE_SETTING_LAYOUT.
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_LAYOUT, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfLayout));
                        // Layout order decodes only from the device side; its values 4 to 6
                        // collapse onto the same orders as 0 to 2.
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_LAYOUT_ORDER, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfPageLayoutOrder));
                        //印刷スタイル
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.DtDuplexPrintID, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfPrintStyle));
                        //ステープル
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.Staple, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfStaple));
                        // Staple position values 1 to 8 decode one to one.
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID._PF_STAPLE_POS, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfStaplePosition));
                        //折り
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.CiwcsetFolding, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfFolding));
                        // Fold pattern values start at 1, so a 0 read from the device throws
                        // through this entry.
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_FOLD_PATTERN, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfFoldPattern));
                        //パンチ
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID._PF_PUNCH, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfHolePunch));
                        //カラーモード
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID._PF_COLOR, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfColorMode));
                        //2色印刷カラーモード
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID._PF_COLORADJUST_COLORCOMBINATION, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfTwoToneColorCombinations));
                        // 集約のステイプル
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_STAPLE_GROUPING, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfGroupStaple));
                        // ECOステイプル(単一)
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.CiwcsetEcoStapleMode, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfEcoStaple));
                        // ECOステイプル(集約)
                        s_itemValueToAttributeValueConvertMethod.Add(IwItemID.ITEM_ID_ECO_STAPLE_GROUP, new itemValueToAttributeValueConvertMethodHandler(ConvertItemValueToAttributeValueOfEcoStapleGroup));
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueConvertMethod.ContainsKey(i_itemID))
                {
                    // The delegate runs outside the lock and takes the lock again for its own
                    // table. Example: (CiwcsetEcoStapleMode, 1) returns (int)DtStaple.External. A
                    // converter's ArgumentException reaches the caller after the end log.
                    attribute_value = s_itemValueToAttributeValueConvertMethod[i_itemID](i_itemValue);
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "キーに存在しないアイテムID({0})が指定されました。", i_itemID);
                    // Item IDs not routed here, such as OutputMethod or the binding item, throw
                    // with the ID in the message.
                    throw new ArgumentException(wk_strMessage);
                }

            }
            finally
            {
                // Running in finally, the end log fires on success and on failure; on failure it
                // shows the initial -1.
                CDtDefines.LOGGER.LogFunctionEnd("CDtCcdSdkIDConverter." + MethodBase.GetCurrentMethod().Name,
                     "Return = {0}", attribute_value);
            }
            return attribute_value;
        }

        /// <summary>
        /// 能力から用紙機能フラグを返却する
        /// </summary>
        /// <param name="i_capability">能力ID</param>
        /// <returns>用紙機能フラグ</returns>
        public static UInt32 ConvertCapabilityIDToPaperInfoFlg(DtDeviceCapability i_capability)
        {
            // The starting 0 is never returned, because an unlisted capability throws.
            UInt32 paperinfo_flg = 0;

            // The finally block is empty, so the ArgumentException reaches the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //解決辞書が空の場合
                    if ((null == s_capabilityIDToPaperInfoFlg) || (0 == s_capabilityIDToPaperInfoFlg.Count))
                    {
                        // Every value here has exactly one bit set. Some capabilities share a bit,
                        // so the flag alone cannot tell those apart.
                        s_capabilityIDToPaperInfoFlg = new SortedList<DtDeviceCapability, uint>();

                        // TwoSidedPrint and BookletPrint share one bit.
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.TwoSidedPrint, 0x00000002);   // 両面印刷
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.BookletPrint, 0x00000002);    // 製本印刷
                        // Staple and StapleSamePages share one bit, although
                        // ConvertCapabilityIDToItemID sends them to different items.
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.Staple, 0x00000004);             // ステープル
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.StapleSamePages, 0x00000004);    // ステープル
                        // Each fold shape has its own bit, while ConvertCapabilityIDToItemID sends
                        // them all to CiwcsetFolding.
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.CFold, 0x00008000);              // C折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.ZFold, 0x00000020);              // Z折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.TwoFold, 0x00100000);             // 二つ折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.OuterThreeFold, 0x00200000);    // 外三つ折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.FourFold, 0x00400000);          // 四つ折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.HolePunch, 0x00000010);          // パンチ
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.SaddleStitch, 0x00000008); // 中綴じ
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.SaddleFold, 0x00080000);    // 中綴じ折り
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.TrustPrint, 0x00004000);    // トラスト印刷
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.OutputRotate, 0x00000080); // 排紙面を回転
                        // EcoStaple and EcoStapleGroup share one bit.
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.EcoStaple, 0x01000000);    // ECOステイプル(単一)
                        s_capabilityIDToPaperInfoFlg.Add(DtDeviceCapability.EcoStapleGroup, 0x01000000);    // ECOステイプル(集約)
                    }
                }

                //に存在する場合
                if (true == s_capabilityIDToPaperInfoFlg.ContainsKey(i_capability))
                {
                    // Example: CFold returns the bit registered for it, not the TwoFold bit.
                    paperinfo_flg = s_capabilityIDToPaperInfoFlg[i_capability];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない能力({0})が指定されました。", i_capability);
                    // Capabilities with no flag entry, such as Folding, FoldPattern, ColorMode or
                    // PaperSource, throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return paperinfo_flg;
        }

        /// <summary>
        /// 能力から対象IDを返却する
        /// </summary>
        /// <param name="i_capability">能力ID</param>
        /// <returns>対象ID</returns>
        public static IwItemID ConvertCapabilityIDToItemID(DtDeviceCapability i_capability)
        {
            // The enum default is never returned; an unlisted capability throws.
            IwItemID item_id = default(IwItemID);

            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //解決辞書が空の場合
                    if ((null == s_capabilityIDToItemID) || (0 == s_capabilityIDToItemID.Count))
                    {
                        // All fold shapes, plus the general Folding capability, share
                        // CiwcsetFolding. StapleSamePages maps to ITEM_ID_STAPLE_GROUPING here, even
                        // though it shares Staple's flag in the paper-info table. Capabilities not
                        // listed throw.
                        s_capabilityIDToItemID = new SortedList<DtDeviceCapability, IwItemID>();

                        // Two-sided printing resolves to the same item that PrintStyle's OneSide
                        // and BothSides write to.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TwoSidedPrint, IwItemID.DtDuplexPrintID);           // 両面印刷
                        // BookletPrint resolves to ITEM_ID_BOOKLET_PRINT, the item that a
                        // Back2Back print style is written to.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.BookletPrint, IwItemID.ITEM_ID_BOOKLET_PRINT);           // 製本印刷
                        s_capabilityIDToItemID.Add(DtDeviceCapability.Staple, IwItemID.Staple);                        // ステープル
                        s_capabilityIDToItemID.Add(DtDeviceCapability.Folding, IwItemID.CiwcsetFolding);                       // 折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.CFold, IwItemID.CiwcsetFolding);                       // C折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.ZFold, IwItemID.CiwcsetFolding);                        // Z折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TwoFold, IwItemID.CiwcsetFolding);                     // 二つ折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.OuterThreeFold, IwItemID.CiwcsetFolding);              // 外三つ折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.FourFold, IwItemID.CiwcsetFolding);                    // 四つ折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.FoldPattern, IwItemID.ITEM_ID_FOLD_PATTERN);            // 折りパターン
                        s_capabilityIDToItemID.Add(DtDeviceCapability.HolePunch, IwItemID._PF_PUNCH);        // パンチ
                        s_capabilityIDToItemID.Add(DtDeviceCapability.ColorMode, IwItemID._PF_COLOR);                // カラーモード
                        // Two-tone printing as a capability resolves to
                        // kOutputAttributes_DoubleOut, not to _PF_COLOR, which holds the
                        // colour-mode value.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TwoTonePrint, IwItemID.kOutputAttributes_DoubleOut);         // 2色印刷
                        s_capabilityIDToItemID.Add(DtDeviceCapability.SaddleStitch, IwItemID.ITEM_ID_SADDLE_STITCH);          //　中綴じ
                        s_capabilityIDToItemID.Add(DtDeviceCapability.SaddleFold, IwItemID.ITEM_ID_SADDLE_FOLD);              // 中綴じ折り
                        s_capabilityIDToItemID.Add(DtDeviceCapability.PaperSource, IwItemID.ITEM_ID_PAPER_SOURCE);            // 用紙源
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TabPaperSource, IwItemID.ITEM_ID_TAB_PAPER_SOURCE);      // インデックス用紙源
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TabPaperType, IwItemID.ITEM_ID_TAB_PAPER_TYPE);          // インデックスタブ形状
                        s_capabilityIDToItemID.Add(DtDeviceCapability.SingleFrontInsertion, IwItemID.ITEM_ID_INSERTION_FRONT);          // 使用形状用紙挿入
                        s_capabilityIDToItemID.Add(DtDeviceCapability.MultiInserter, IwItemID.ITEM_ID_MULTI_INSERTER);          // マルチインサーター
                        s_capabilityIDToItemID.Add(DtDeviceCapability.BookletPrintingProcess, IwItemID.ITEM_ID_BookletPrintingProcess);    // 製本印刷処理
                        // The booklet margin capability resolves only to the inner-margin item.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.BookletMargin, IwItemID.ITEM_ID_BookletMarginInner);                       // 製本マージン
                        s_capabilityIDToItemID.Add(DtDeviceCapability.BookletDivide, IwItemID.ITEM_ID_DIVIDE);                        // 製本前均等分割
                        // StapleSamePages uses the grouping item, the same one InsideThumb staples
                        // are written to.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.StapleSamePages, IwItemID.ITEM_ID_STAPLE_GROUPING);             // 集約のステイプル
                        s_capabilityIDToItemID.Add(DtDeviceCapability.TrustPrint, IwItemID.ITEM_ID_TRUST_PRINT);              // トラスト印刷
                        s_capabilityIDToItemID.Add(DtDeviceCapability.OutputMethod, IwItemID.OutputMethod);        // 排紙手段
                        s_capabilityIDToItemID.Add(DtDeviceCapability.OutputOffset, IwItemID.OutputOffset);                 // 排出位置
                        s_capabilityIDToItemID.Add(DtDeviceCapability.OutputRotate, IwItemID.ITEM_ID_OUTPUT_PAGE_ROTATE);     // 排紙面を回転
                        s_capabilityIDToItemID.Add(DtDeviceCapability.OutputBin, IwItemID.OutputDestination);               // 排紙先
                        s_capabilityIDToItemID.Add(DtDeviceCapability.FaceUpDown, IwItemID.ITEM_ID_FACE_UP_DOWN);             // 用紙面を裏返す
                        s_capabilityIDToItemID.Add(DtDeviceCapability.SingleBackInsertion, IwItemID.ITEM_ID_INSERTION_POSITION_BACK_COVER);             // 使用形状用紙挿入位置（後表紙）
                        // The two eco staple capabilities resolve to the items that External and
                        // EcoCorner staples are written to.
                        s_capabilityIDToItemID.Add(DtDeviceCapability.EcoStaple, IwItemID.CiwcsetEcoStapleMode);     // ECOステイプル(単一)
                        s_capabilityIDToItemID.Add(DtDeviceCapability.EcoStapleGroup, IwItemID.ITEM_ID_ECO_STAPLE_GROUP);     // ECOステイプル(集約)
                    }
                }

                //に存在する場合
                if (true == s_capabilityIDToItemID.ContainsKey(i_capability))
                {
                    // Example: ZFold returns CiwcsetFolding, the same as Folding and every other
                    // fold shape.
                    item_id = s_capabilityIDToItemID[i_capability];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない能力({0})が指定されました。", i_capability);
                    // A capability missing from this table throws here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_id;
        }

        /// <summary>
        /// 製本開き方向 対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <param name="i_orientation">用紙向き</param>
        /// <returns>属性値</returns>
        public static int ConvertItemValueToAttributeValueOfBookOpening(UInt32 i_itemValue, Int16 i_orientation)
        {
            // The LeftFromVertical default is never returned; every path either overwrites it or
            // throws.
            int attribute_value = Convert.ToInt32(DtBookOpening.LeftFromVertical, CultureInfo.InvariantCulture);
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and again whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfBookOpening) || (0 == s_itemValueToAttributeValueTableOfBookOpening.Count))
                    {
                        // Keys pair the device value with the DtDmPaperOrient code as Int16. The
                        // orientation decides the Horizontal or Vertical variant, and the value
                        // decides left or right.
                        s_itemValueToAttributeValueTableOfBookOpening = new SortedList<CDtBookletBindDirectConvertKeyToAttribute, int>();
                        CDtBookletBindDirectConvertKeyToAttribute key = new CDtBookletBindDirectConvertKeyToAttribute();
                        key.ItemValue = 0;
                        key.OrientationValue = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        // Portrait with 0 decodes to LeftFromHorizontal.
                        s_itemValueToAttributeValueTableOfBookOpening.Add(key, Convert.ToInt32(DtBookOpening.LeftFromHorizontal, CultureInfo.InvariantCulture));
                        key = new CDtBookletBindDirectConvertKeyToAttribute();
                        key.ItemValue = 1;
                        key.OrientationValue = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
                        s_itemValueToAttributeValueTableOfBookOpening.Add(key, Convert.ToInt32(DtBookOpening.RightFromHorizontal, CultureInfo.InvariantCulture));
                        key = new CDtBookletBindDirectConvertKeyToAttribute();
                        key.ItemValue = 0;
                        key.OrientationValue = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        // Landscape with 0 decodes to LeftFromVertical, so the same 0 names a
                        // different attribute per orientation.
                        s_itemValueToAttributeValueTableOfBookOpening.Add(key, Convert.ToInt32(DtBookOpening.LeftFromVertical, CultureInfo.InvariantCulture));
                        key = new CDtBookletBindDirectConvertKeyToAttribute();
                        key.ItemValue = 1;
                        key.OrientationValue = Convert.ToInt16(DtDmPaperOrient.Landscape, CultureInfo.InvariantCulture);
                        s_itemValueToAttributeValueTableOfBookOpening.Add(key, Convert.ToInt32(DtBookOpening.RightFromVertical, CultureInfo.InvariantCulture));
                    }
                }
                {
                    // i_orientation must be a DtDmPaperOrient code; only the two orientation codes
                    // and the values 0 and 1 match.
                    CDtBookletBindDirectConvertKeyToAttribute key = new CDtBookletBindDirectConvertKeyToAttribute();
                    key.ItemValue = i_itemValue;
                    key.OrientationValue = i_orientation;

                    if (true == s_itemValueToAttributeValueTableOfBookOpening.ContainsKey(key))
                    {
                        // Example: (1, Landscape code) returns RightFromVertical. The forward
                        // converter turns that back into 1 without needing the orientation.
                        attribute_value = s_itemValueToAttributeValueTableOfBookOpening[key];
                    }
                    //に存在しない場合        
                    else
                    {
                        //例外
                        String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない選択肢({0})が指定されました。", key);
                        // String.Format calls the key's ToString, so the message shows whatever
                        // that method produces.
                        throw new ArgumentException(wk_strMessage);
                    }
                }
            }
            finally
            {
            }
            return attribute_value;
        }


        /// <summary>
        /// 製本開き方向 属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>対象値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfBookOpening(int i_attributeValue)
        {
            // The starting 0 is overwritten by the lookup or abandoned by the throw.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_attributeValueToItemValueTableOfBookOpening) || (0 == s_attributeValueToItemValueTableOfBookOpening.Count))
                    {
                        s_attributeValueToItemValueTableOfBookOpening = new SortedList<int, uint>();
                        // Both left variants become 0 and both right variants become 1, so the
                        // Horizontal or Vertical part is dropped. Decoding recovers it from the
                        // paper orientation.
                        s_attributeValueToItemValueTableOfBookOpening.Add((int)DtBookOpening.LeftFromHorizontal, 0);
                        s_attributeValueToItemValueTableOfBookOpening.Add((int)DtBookOpening.RightFromHorizontal, 1);
                        s_attributeValueToItemValueTableOfBookOpening.Add((int)DtBookOpening.LeftFromVertical, 0);
                        s_attributeValueToItemValueTableOfBookOpening.Add((int)DtBookOpening.RightFromVertical, 1);
                    }
                }
                // RightFromHorizontal yields 1.
                if (true == s_attributeValueToItemValueTableOfBookOpening.ContainsKey(i_attributeValue))
                {
                    item_value = s_attributeValueToItemValueTableOfBookOpening[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない選択肢({0})が指定されました。", i_attributeValue);
                    // Book-opening values outside the four listed throw here.
                    throw new ArgumentException(wk_strMessage);
                }

            }
            finally
            {
            }
            return item_value;
        }


        /// <summary>
        /// 製本印刷方式属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>印刷方式値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfBookletType(int i_attributeValue)
        {
            // The starting 0 is never returned; a miss throws.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_attributeValueToItemValueTableOfBookletType) || (0 == s_attributeValueToItemValueTableOfBookletType.Count))
                    {
                        s_attributeValueToItemValueTableOfBookletType = new SortedList<int, UInt32>();
                        // Fold gives 2 and SaddleStitch gives 1.
                        // ConvertAttributeValueToItemIDOfBookletType names the matching items, so
                        // Fold writes 2 to ITEM_ID_SADDLE_FOLD.
                        s_attributeValueToItemValueTableOfBookletType.Add(Convert.ToInt32(DtBookletType.Fold, CultureInfo.InvariantCulture), 2);
                        s_attributeValueToItemValueTableOfBookletType.Add(Convert.ToInt32(DtBookletType.SaddleStitch, CultureInfo.InvariantCulture), 1);
                    }
                }

                //に存在する場合
                if (s_attributeValueToItemValueTableOfBookletType.ContainsKey(i_attributeValue))
                {
                    // SaddleStitch yields 1, destined for ITEM_ID_SADDLE_STITCH.
                    item_value = s_attributeValueToItemValueTableOfBookletType[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない選択肢({0})が指定されました。", i_attributeValue);
                    // Booklet types beyond the two throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 印刷スタイル アイテムID取得(属性→ID)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>アイテムID</returns>
        public static IwItemID ConvertAttributeValueToItemIDOfPrintStyle(int i_attributeValue)
        {
            // The enum default is never returned, because an unknown style throws.
            IwItemID item_id = default(IwItemID);
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt when it is found null or empty.
                    if ((null == s_attributeValueToItemIDOfPrintStyle) || (0 == s_attributeValueToItemIDOfPrintStyle.Count))
                    {
                        s_attributeValueToItemIDOfPrintStyle = new SortedList<int, IwItemID>();
                        // One-sided and two-sided printing share the duplex item and differ only
                        // by the value from ConvertAttributeValueToItemValueOfPrintStyle, 0 or 1.
                        s_attributeValueToItemIDOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.OneSide, CultureInfo.InvariantCulture), IwItemID.DtDuplexPrintID);
                        s_attributeValueToItemIDOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.BothSides, CultureInfo.InvariantCulture), IwItemID.DtDuplexPrintID);
                        // Back2Back goes to the booklet item instead, with the value 1.
                        s_attributeValueToItemIDOfPrintStyle.Add(Convert.ToInt32(DtPrintStyle.Back2Back, CultureInfo.InvariantCulture), IwItemID.ITEM_ID_BOOKLET_PRINT);
                    }
                }

                //に存在する場合
                if (s_attributeValueToItemIDOfPrintStyle.ContainsKey(i_attributeValue))
                {
                    // Example: BothSides returns DtDuplexPrintID.
                    item_id = s_attributeValueToItemIDOfPrintStyle[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性({0})が指定されました。", i_attributeValue);
                    // Print styles outside the three throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_id;
        }

        /// <summary>
        /// 製本印刷方式 アイテムID取得(属性→ID)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>アイテムID</returns>
        public static IwItemID ConvertAttributeValueToItemIDOfBookletType(int i_attributeValue)
        {
            // The enum default is never returned; a miss throws.
            IwItemID item_id = default(IwItemID);
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_attributeValueToItemIDOfBookletType) || (0 == s_attributeValueToItemIDOfBookletType.Count))
                    {
                        s_attributeValueToItemIDOfBookletType = new SortedList<int, IwItemID>();
                        // The two booklet types write to different items: folding to the
                        // saddle-fold item and stitching to the saddle-stitch item.
                        s_attributeValueToItemIDOfBookletType.Add(Convert.ToInt32(DtBookletType.Fold, CultureInfo.InvariantCulture), IwItemID.ITEM_ID_SADDLE_FOLD);
                        s_attributeValueToItemIDOfBookletType.Add(Convert.ToInt32(DtBookletType.SaddleStitch, CultureInfo.InvariantCulture), IwItemID.ITEM_ID_SADDLE_STITCH);
                    }
                }

                //に存在する場合
                if (s_attributeValueToItemIDOfBookletType.ContainsKey(i_attributeValue))
                {
                    // Example: Fold returns ITEM_ID_SADDLE_FOLD.
                    item_id = s_attributeValueToItemIDOfBookletType[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない能力({0})が指定されました。", i_attributeValue);
                    // Booklet types beyond Fold and SaddleStitch throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_id;
        }
        /// <summary>
        /// アイテムID取得(属性、属性値→ID)
        /// </summary>
        /// <param name="i_attribute">属性</param>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>アイテムID</returns>
        public static IwItemID ConvertAttributeValueToItemID(DtAttribute i_attribute, int i_attributeValue)
        {
            // The enum default reaches the end log if the call throws, but it is never returned.
            IwItemID item_id = default(IwItemID);

            try
            {
                // The start log records the attribute and its value before dispatch.
                CDtDefines.LOGGER.LogFunctionStart("CDtCcdSdkIDConverter." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_attribute, i_attributeValue);

                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //解決辞書が空の場合        
                    if ((null == s_attributeValueToItemIDConvertMethod) || (0 == s_attributeValueToItemIDConvertMethod.Count))
                    {
                        // Only PrintStyle and BookletType are routed, the two attributes whose
                        // item depends on the chosen value. Any other attribute throws, and its
                        // item comes from ConvertAttributeIDToItemID instead.
                        s_attributeValueToItemIDConvertMethod = new SortedList<DtAttribute, attributeValueToItemIDConvertMethodHandler>();
                        s_attributeValueToItemIDConvertMethod.Add(DtAttribute.PrintStyle, new attributeValueToItemIDConvertMethodHandler(ConvertAttributeValueToItemIDOfPrintStyle));
                        s_attributeValueToItemIDConvertMethod.Add(DtAttribute.BookletType, new attributeValueToItemIDConvertMethodHandler(ConvertAttributeValueToItemIDOfBookletType));
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemIDConvertMethod.ContainsKey(i_attribute))
                {
                    // The converter runs outside the lock and takes the lock again for its own
                    // table. Example: (PrintStyle, (int)DtPrintStyle.Back2Back) returns
                    // ITEM_ID_BOOKLET_PRINT.
                    item_id = s_attributeValueToItemIDConvertMethod[i_attribute](i_attributeValue);
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "キーに存在しないアイテムID({0})が指定されました。", i_attribute);
                    // Attributes without a value-based item ID end here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
                // The end log runs in finally, so a failed call logs the enum default as its
                // return.
                CDtDefines.LOGGER.LogFunctionEnd("CDtCcdSdkIDConverter." + MethodBase.GetCurrentMethod().Name,
                     "Return = {0}", item_id);
            }
            return item_id;
        }

        #region 高機能用紙

        /// <summary>
        /// 混載用紙対象値(値→属性値)
        /// </summary>
        /// <param name="i_itemValue">対象値</param>
        /// <returns>属性用紙サイズ</returns>
        public static DtPaperSize? ConvertItemValueToAttributeValueOfMixedPaper(UInt32 i_itemValue)
        {
            // Null is the "no match" result here, and the caller must check HasValue.
            DtPaperSize? retPaperSize = null;    // 用紙サイズ

            try
            {
                // スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is built on first use and again whenever it is found empty.
                    if ((null == s_itemValueToAttributeValueTableOfMixedPaper) || (0 == s_itemValueToAttributeValueTableOfMixedPaper.Count))
                    {
                        // 初期化
                        s_itemValueToAttributeValueTableOfMixedPaper = new SortedList<uint, DtPaperSize>();

                        // Keys are 0, 2, 3 and 4; 1 has no entry and so yields null.
                        s_itemValueToAttributeValueTableOfMixedPaper.Add(0x0000, DtPaperSize.MA_AUTO);          // 混載（自動用紙選択）
                        s_itemValueToAttributeValueTableOfMixedPaper.Add(0x0002, DtPaperSize.MA_RECOMMEND);     // 混載（推奨用紙選択）
                        s_itemValueToAttributeValueTableOfMixedPaper.Add(0x0003, DtPaperSize.MA_MANUAL);        // 混載（任意用紙選択）
                        s_itemValueToAttributeValueTableOfMixedPaper.Add(0x0004, DtPaperSize.MA_COMBINE);       // 混載（めくり）
                    }
                }

                // に存在する場合
                if (true == s_itemValueToAttributeValueTableOfMixedPaper.ContainsKey(i_itemValue))
                {
                    // A miss leaves null rather than throwing, unlike every other converter in
                    // this class.
                    retPaperSize = s_itemValueToAttributeValueTableOfMixedPaper[i_itemValue];                    
                }
            }
            finally
            {
            }

            // Either the matched mixed-paper size or null is returned.
            return retPaperSize;
        }

        /// <summary>
        /// 同条件の集約時・後のステイプルの対象値→属性値変換処理
        /// </summary>
        /// <param name="i_itemValue">データベースの値</param>
        /// <returns>属性値</returns>
        public static int ConvertItemValueToAttributeValueOfGroupStaple(
            UInt32 i_itemValue
        )
        {
            // The result is returned as the int value of DtStaple. A miss throws, so the Off
            // default is never returned.
            DtStaple attribute_value = DtStaple.Off;
            // The finally block is empty, so the miss exception passes through unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //変換テーブルが空の場合
                    if ((null == s_itemValueToAttributeValueTableOfGroupStaple) || (0 == s_itemValueToAttributeValueTableOfGroupStaple.Count))
                    {
                        //変換テーブルの作成
                        s_itemValueToAttributeValueTableOfGroupStaple = new SortedList<uint, DtStaple>();

                        // 0 clears the grouping staple.
                        s_itemValueToAttributeValueTableOfGroupStaple.Add(
                            0,
                            DtStaple.Off
                        );
                        // 1 decodes to InsideThumb, matching the forward pair
                        // (ITEM_ID_STAPLE_GROUPING, 1).
                        s_itemValueToAttributeValueTableOfGroupStaple.Add(
                            1,
                            DtStaple.InsideThumb
                        );
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfGroupStaple.ContainsKey(i_itemValue))
                {
                    // Example: 1 gives DtStaple.InsideThumb.
                    attribute_value = s_itemValueToAttributeValueTableOfGroupStaple[i_itemValue];
                }
                //に存在しない場合
                else
                {
                    String wk_strMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "存在しない属性選択肢ID({0})が指定されました。",
                        Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture)
                    );
                    // Values above 1 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            // The enum is returned as its int value, so the result matches the other converters in
            // the int-returning dispatcher.
            return (int)attribute_value;
        }
        #endregion

        /// <summary>
        /// 仕上がり製本印刷方式 属性(値→選択肢ID)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>印刷方式値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfBookletPrintMethod(int i_attributeValue)
        {
            // The starting 0 is overwritten by the lookup or abandoned by the throw.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_attributeValueToItemValueOfBookletPrintMethod) || (0 == s_attributeValueToItemValueOfBookletPrintMethod.Count))
                    {
                        s_attributeValueToItemValueOfBookletPrintMethod = new SortedList<int, UInt32>();
                        // Perfect gives 0 and Stitch gives 1. This converter is called directly;
                        // neither dispatcher routes to it.
                        s_attributeValueToItemValueOfBookletPrintMethod.Add(Convert.ToInt32(DtCompleteBookletType.Perfect, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueOfBookletPrintMethod.Add(Convert.ToInt32(DtCompleteBookletType.Stitch, CultureInfo.InvariantCulture), 1);
                    }
                }

                //に存在する場合
                if (s_attributeValueToItemValueOfBookletPrintMethod.ContainsKey(i_attributeValue))
                {
                    // Stitch yields 1.
                    item_value = s_attributeValueToItemValueOfBookletPrintMethod[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない能力({0})が指定されました。", i_attributeValue);
                    // Booklet types outside the two throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// トラスト印刷属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>トラスト印刷値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfTrustPrint(int i_attributeValue)
        {
            // The starting 0 is never returned, because a miss throws.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock( s_lockObject )
                {
                    // A new table is built on first use and whenever it is found empty.
                    if( ( null == s_attributeValueToItemValueTableOfTrustPrint ) || ( 0 == s_attributeValueToItemValueTableOfTrustPrint.Count ) )
                    {
                        s_attributeValueToItemValueTableOfTrustPrint = new SortedList<int, UInt32>();
                        // TrustOff gives 0 and TrustOn gives 1.
                        s_attributeValueToItemValueTableOfTrustPrint.Add( (int)DtTrustPrint.TrustOff, 0 );
                        s_attributeValueToItemValueTableOfTrustPrint.Add( (int)DtTrustPrint.TrustOn, 1 );
                    }
                }

                //に存在する場合
                if( s_attributeValueToItemValueTableOfTrustPrint.ContainsKey( i_attributeValue ) )
                {
                    // TrustOn yields 1.
                    item_value = s_attributeValueToItemValueTableOfTrustPrint[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = string.Format( CultureInfo.InvariantCulture, "存在しない選択肢({0})が指定されました。", i_attributeValue );
                    // Values other than the two trust settings throw here.
                    throw new ArgumentException( wk_strMessage );
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 排紙手段の属性値(値→選択肢ID)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>選択肢ID</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfOutputMethod(int i_attributeValue)
        {
            // The starting 0 is overwritten or abandoned by the throw.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //変換テーブルが空の場合        
                    if ((null == s_attributeValueToItemValueTableOfOutputMethod) || (0 == s_attributeValueToItemValueTableOfOutputMethod.Count))
                    {
                        // Normal, FaceDown and Reverse become 0, 1 and 2, the exact inverse of
                        // ConvertItemValueToAttributeValueOfOutputMethod.
                        s_attributeValueToItemValueTableOfOutputMethod = new SortedList<int, UInt32>();

                        s_attributeValueToItemValueTableOfOutputMethod.Add(
                            (int)DtOutputMethod.Normal,
                            (UInt32)0
                        );
                        s_attributeValueToItemValueTableOfOutputMethod.Add(
                            (int)DtOutputMethod.FaceDown,
                            (UInt32)1
                        );
                        s_attributeValueToItemValueTableOfOutputMethod.Add(
                            (int)DtOutputMethod.Reverse,
                            (UInt32)2
                        );
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfOutputMethod.ContainsKey(i_attributeValue))
                {
                    // Reverse yields 2.
                    item_value = s_attributeValueToItemValueTableOfOutputMethod[i_attributeValue];
                }
                //に存在しない場合    
                else
                {
                    //例外
                    String wk_strMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "存在しない属性選択肢ID({0})が指定されました。",
                        Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture)
                    );
                    // Output methods outside the three throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 排紙位置属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>排紙位置値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfOutputOffset(int i_attributeValue)
        {
            // The starting 0 is never returned; a miss throws.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_attributeValueToItemValueTableOfOutputOffset) || (0 == s_attributeValueToItemValueTableOfOutputOffset.Count))
                    {
                        s_attributeValueToItemValueTableOfOutputOffset = new SortedList<int, UInt32>();
                        // DX1 gives 0 and DX2 gives 1. No reverse table for this setting appears
                        // in the class.
                        s_attributeValueToItemValueTableOfOutputOffset.Add(Convert.ToInt32(DtOutputOffset.DX1, CultureInfo.InvariantCulture), 0);
                        s_attributeValueToItemValueTableOfOutputOffset.Add(Convert.ToInt32(DtOutputOffset.DX2, CultureInfo.InvariantCulture), 1);
                    }
                }

                //に存在する場合
                if (true == s_attributeValueToItemValueTableOfOutputOffset.ContainsKey(i_attributeValue))
                {
                    // DX2 yields 1.
                    item_value = s_attributeValueToItemValueTableOfOutputOffset[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Offsets other than DX1 and DX2 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 排紙面を回転属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>回転値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfRotate(int i_attributeValue)
        {
            // The starting 0 is overwritten by the lookup or abandoned by the throw.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // A new table is built on first use and whenever it is found empty.
                    if ((null == s_attributeValueToItemValueTableOfRotate) || (0 == s_attributeValueToItemValueTableOfRotate.Count))
                    {
                        s_attributeValueToItemValueTableOfRotate = new SortedList<int, UInt32>();
                        // False gives 0 and True gives 1.
                        s_attributeValueToItemValueTableOfRotate.Add((int)DtOutputRotate.False, 0);
                        s_attributeValueToItemValueTableOfRotate.Add((int)DtOutputRotate.True, 1);
                    }
                }

                //に存在する場合
                if (s_attributeValueToItemValueTableOfRotate.ContainsKey(i_attributeValue))
                {
                    // True yields 1.
                    item_value = s_attributeValueToItemValueTableOfRotate[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Values other than the two rotate members throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 用紙面を裏返す属性(選択肢ID→値)
        /// </summary>
        /// <param name="i_attributeValue">属性値</param>
        /// <returns>用紙面を裏返す値</returns>
        public static UInt32 ConvertAttributeValueToItemValueOfFaceUpDown(int i_attributeValue)
        {
            // The starting 0 is never returned, because a miss throws.
            UInt32 item_value = 0;
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    // The table is rebuilt whenever it is found null or empty.
                    if ((null == s_attributeValueToItemValueTableOfFaceUpDown) || (0 == s_attributeValueToItemValueTableOfFaceUpDown.Count))
                    {
                        s_attributeValueToItemValueTableOfFaceUpDown = new SortedList<int, UInt32>();
                        // Entries are added out of value order, and SortedList orders them by key,
                        // so the order of the Add calls does not matter.
                        s_attributeValueToItemValueTableOfFaceUpDown.Add((int)DtFaceUpDown.AllCopy, 0);
                        // InsertionCopy gives 2 and CoverCopy gives 1, not their order of
                        // appearance.
                        s_attributeValueToItemValueTableOfFaceUpDown.Add((int)DtFaceUpDown.InsertionCopy, 2);
                        s_attributeValueToItemValueTableOfFaceUpDown.Add((int)DtFaceUpDown.CoverCopy, 1);

                    }
                }

                //に存在する場合
                if (s_attributeValueToItemValueTableOfFaceUpDown.ContainsKey(i_attributeValue))
                {
                    // Example: CoverCopy yields 1.
                    item_value = s_attributeValueToItemValueTableOfFaceUpDown[i_attributeValue];
                }
                //に存在しない場合        
                else
                {
                    //例外
                    String wk_strMessage = String.Format(CultureInfo.InvariantCulture, "存在しない属性選択肢ID({0})が指定されました。", Convert.ToInt32(i_attributeValue, CultureInfo.InvariantCulture));
                    // Values other than the three face settings throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            return item_value;
        }

        /// <summary>
        /// 単一ステープルのECOステイプル対象値→属性値変換処理
        /// </summary>
        /// <param name="i_itemValue">データベースの値</param>
        /// <returns>属性値</returns>
        public static int ConvertItemValueToAttributeValueOfEcoStaple(
            uint i_itemValue
        )
        {
            // The Off default is never returned; a value either matches or throws.
            DtStaple attribute_value = DtStaple.Off;
            // The finally block is empty, so the miss exception reaches the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //変換テーブルが空の場合
                    if ((null == s_itemValueToAttributeValueTableOfEcoStaple) || (0 == s_itemValueToAttributeValueTableOfEcoStaple.Count))
                    {
                        //変換テーブルの作成
                        s_itemValueToAttributeValueTableOfEcoStaple = new SortedList<uint, DtStaple>();

                        // 0 clears the single eco staple.
                        s_itemValueToAttributeValueTableOfEcoStaple.Add(
                            0,
                            DtStaple.Off
                        );
                        // 1 decodes to External, matching the forward pair (CiwcsetEcoStapleMode,
                        // 1).
                        s_itemValueToAttributeValueTableOfEcoStaple.Add(
                            1,
                            DtStaple.External
                        );
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfEcoStaple.ContainsKey(i_itemValue))
                {
                    // Example: 1 returns DtStaple.External.
                    attribute_value = s_itemValueToAttributeValueTableOfEcoStaple[i_itemValue];
                }
                //に存在しない場合
                else
                {
                    String wk_strMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "存在しない属性選択肢ID({0})が指定されました。",
                        Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture)
                    );
                    // Values above 1 throw here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            // Returning the enum as an int lets this method serve as an int-returning delegate in
            // the item-to-attribute dispatcher.
            return (int)attribute_value;
        }

        /// <summary>
        /// 集約ステープルのECOステイプル対象値→属性値変換処理
        /// </summary>
        /// <param name="i_itemValue">データベースの値</param>
        /// <returns>属性値</returns>
        public static int ConvertItemValueToAttributeValueOfEcoStapleGroup(
            uint i_itemValue
        )
        {
            // Only 0 and 1 decode. Any other value throws before the Off default could be
            // returned.
            DtStaple attribute_value = DtStaple.Off;
            // The finally block is empty, so the throw below reaches the caller unchanged.
            try
            {
                //スレッド排他ロック
                lock (s_lockObject)
                {
                    //変換テーブルが空の場合
                    if ((null == s_itemValueToAttributeValueTableOfEcoStapleGroup) || (0 == s_itemValueToAttributeValueTableOfEcoStapleGroup.Count))
                    {
                        //変換テーブルの作成
                        s_itemValueToAttributeValueTableOfEcoStapleGroup = new SortedList<uint, DtStaple>();

                        // 0 clears the grouped eco staple.
                        s_itemValueToAttributeValueTableOfEcoStapleGroup.Add(
                            0,
                            DtStaple.Off
                        );
                        // 1 decodes to EcoCorner, matching the forward pair
                        // (ITEM_ID_ECO_STAPLE_GROUP, 1).
                        s_itemValueToAttributeValueTableOfEcoStapleGroup.Add(
                            1,
                            DtStaple.EcoCorner
                        );
                    }
                }

                //に存在する場合
                if (true == s_itemValueToAttributeValueTableOfEcoStapleGroup.ContainsKey(i_itemValue))
                {
                    // Example: 1 returns DtStaple.EcoCorner.
                    attribute_value = s_itemValueToAttributeValueTableOfEcoStapleGroup[i_itemValue];
                }
                //に存在しない場合
                else
                {
                    String wk_strMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "存在しない属性選択肢ID({0})が指定されました。",
                        Convert.ToInt32(i_itemValue, CultureInfo.InvariantCulture)
                    );
                    // Values above 1 are rejected here.
                    throw new ArgumentException(wk_strMessage);
                }
            }
            finally
            {
            }
            // The int result fits the delegate used by ConvertItemValueToAttributeValue.
            return (int)attribute_value;
        }
    }
}
