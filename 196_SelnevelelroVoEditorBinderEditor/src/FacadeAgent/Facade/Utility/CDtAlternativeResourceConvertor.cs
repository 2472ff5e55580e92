/*
 * Turns lists of printer alternative entries (CDtAlternativeItem) into display items
 * (IDtAlternativeItem), each with an ID, three names and three icons, for the binder's
 * print-settings properties. The public ConvertPrintSettingsAlternative picks one of six private
 * convertPrintSettingsAlternative overloads by alternative kind. Each overload walks the list,
 * turns the entry ID into an int, gets name and icon resource keys from the key manager (some
 * keyed on extra condition values), and hands them to ConvertAlternativeItem, which resolves them
 * through the resource manager. For condition-based kinds, the static optimize methods first
 * adjust a per-entry condition, which can toggle the paper orientation used for key lookup. The
 * two managers passed to the constructor are the only shared state.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Media.Imaging;


namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility
{
    /// <summary>
    /// バインダアプリケーションにおける印刷設定関連リソースの変換処理を行うクラスです。
    /// </summary>
    internal class CDtAlternativeResourceConvertor
    {
        // クラス名
        private const string LOG_CLASS_NAME = "CDtAlternativeResourceConvertor";

        // リソース管理
        private CDtResourceManager m_resourceManager;

        // 代替リソースキー管理
        private CDtAlternativeResourceKeyManager m_alternativeResourceKeyManager;


        #region 初期化処理

        /// <summary>
        /// リソース代替文字列変換クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="i_resourceManager"></param>
        /// <param name="i_alternativeResourceKeyManager"></param>
        public CDtAlternativeResourceConvertor(CDtResourceManager i_resourceManager, CDtAlternativeResourceKeyManager i_alternativeResourceKeyManager)
        {
            // Both arguments are checked before either field is assigned, so a null argument
            // throws ArgumentNullException and never leaves a half-initialised instance behind;
            // the rest of the class dereferences these two fields without any further null check.
            if (null == i_resourceManager)
            {
                throw new ArgumentNullException("i_resourceManager");
            }

            if (null == i_alternativeResourceKeyManager)
            {
                throw new ArgumentNullException("i_alternativeResourceKeyManager");
            }

            // The resource manager turns keys into strings and BitmapImage objects. The key
            // manager maps an alternative kind plus an int ID, sometimes with orientation, layout,
            // folding, offset or rotation, to those keys. Neither field is reassigned after
            // construction.
            m_resourceManager = i_resourceManager;
            m_alternativeResourceKeyManager = i_alternativeResourceKeyManager;
        }

        #endregion


        /// <summary>
        /// 引数に与えた代替情報を
        /// バインダアプリケーションの印刷設定関連プロパティの代替表現で利用する
        /// <c>IDtAlternativeItem</c> インターフェースの実装クラスの
        /// コレクションに変換する(プロパティにセットするのは呼び出し元)
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <returns>代替表現インターフェースオブジェクトリスト</returns>
        public IList<IDtAlternativeItem> ConvertPrintSettingsAlternative(DtAlternativeKind i_alternativeKind, IList<CDtAlternativeItem> i_alternativeItemList)
        {
            // Convenience overload. DtItemType.None as target makes optimizePrintSettings take its
            // default branch, so no orientation toggling can happen. The freshly constructed
            // condition supplies its own default PaperOrient, PageLayout, Folding, OutputOffset
            // and OutputRotate to whichever overload the kind selects.
            return this.ConvertPrintSettingsAlternative(DtItemType.None, i_alternativeKind, i_alternativeItemList, DtPrintMode.ApplicationMode, new CDtAlternativeResourceConvertCondition());
        }

        /// <summary>
        /// 引数に与えた代替情報を
        /// バインダアプリケーションの印刷設定関連プロパティの代替表現で利用する
        /// <c>IDtAlternativeItem</c> インターフェースの実装クラスの
        /// コレクションに変換する(プロパティにセットするのは呼び出し元)
        /// </summary>
        /// <param name="i_target">印刷対象種別(ドキュメント、章、ページ、注釈標準)</param>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_printMode">片面印刷/両面印刷</param>
        /// <param name="i_condition">変換条件(ポスター印刷、ページ集約など)</param>
        /// <returns>代替表現インターフェースオブジェクトリスト</returns>
        public IList<IDtAlternativeItem> ConvertPrintSettingsAlternative(DtItemType i_target, DtAlternativeKind i_alternativeKind, IList<CDtAlternativeItem> i_alternativeItemList, DtPrintMode i_printMode, CDtAlternativeResourceConvertCondition i_condition)
        {
            //印刷設定変換
            IList<IDtAlternativeItem> resultAlternativeItemList = null;
            // Collects the values the optimize methods compare against: which item type is being
            // printed, the print mode, and the page layout and print style already chosen in
            // i_condition. Because i_condition is read here for every kind, passing null throws
            // NullReferenceException even for kinds that use no condition value.
            CDtOptimizeSettingsArgs optimizeSettings = new CDtOptimizeSettingsArgs();
            optimizeSettings.Target = i_target;
            optimizeSettings.PrintMode = i_printMode;
            optimizeSettings.PageLayout = i_condition.PageLayout;
            optimizeSettings.PrintStyle = i_condition.PrintStyle;

            // Each group of kinds goes to the overload whose key lookups need those extra values.
            // A kind that matches no case leaves resultAlternativeItemList null, so the caller
            // gets null rather than an empty list and must handle that.
            switch (i_alternativeKind)
            {
                // These kinds build keys from kind and ID alone. Inside that overload only
                // ColorMode is special: its IDs are read as System.Drawing.Color values, while all
                // the others go through Convert.ToInt32.
                case DtAlternativeKind.MachineSetting:
                case DtAlternativeKind.Resolution:
                case DtAlternativeKind.PaperSource:
                case DtAlternativeKind.PrintStyle:
                case DtAlternativeKind.SlipSheet:
                case DtAlternativeKind.SeparatePage:
                case DtAlternativeKind.Staple:
                case DtAlternativeKind.HolePunch:
                case DtAlternativeKind.PostProcType:
                case DtAlternativeKind.PaperOrient:
                case DtAlternativeKind.ModePunch:
                case DtAlternativeKind.ColorMode:
                case DtAlternativeKind.CopySetShaping:
                case DtAlternativeKind.Hole:
                case DtAlternativeKind.CarryInOut:
                case DtAlternativeKind.SetDirectionInfo:
                case DtAlternativeKind.PaperCut:
                case DtAlternativeKind.Smoothing:
                case DtAlternativeKind.AutoRotate:
                case DtAlternativeKind.OutputBin:
                case DtAlternativeKind.CopySetShapingSaddleFold:
                case DtAlternativeKind.Folding:
                case DtAlternativeKind.BindingLocation:
                case DtAlternativeKind.Trimming:
                case DtAlternativeKind.Collate:
                case DtAlternativeKind.MediaType:
                case DtAlternativeKind.OutputMethod:
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeKind, i_alternativeItemList, optimizeSettings);
                    break;
                // Page-layout kinds start from i_condition.PaperOrient, and the optimizer may
                // toggle it per entry before keys are looked up. Only PageLayout with a Document
                // or Chapter target, and ChapterPageLayout with a Chapter target, reach code that
                // changes the orientation. PagePageLayout keys always use the input orientation.
                case DtAlternativeKind.PageLayout:
                case DtAlternativeKind.ChapterPageLayout:
                case DtAlternativeKind.PagePageLayout:
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeKind, i_alternativeItemList, i_condition.PaperOrient, optimizeSettings);
                    break;
                // Keys for these kinds also depend on the page layout taken from i_condition. The
                // optimizer is still called per entry but leaves the condition as it was, because
                // the document and chapter optimizers return early for any kind that is not a
                // page-layout kind.
                case DtAlternativeKind.PageMargin:
                case DtAlternativeKind.OutlookCopyRange:
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeKind, i_alternativeItemList, i_condition.PageLayout, optimizeSettings);
                    break;
                // OpenTable keys depend on both paper orientation and folding. The optimizer
                // returns early for this kind, so both values reach the key manager unchanged.
                case DtAlternativeKind.OpenTable:
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeKind, i_alternativeItemList, i_condition.PaperOrient, i_condition.Folding, optimizeSettings);
                    break;
                // Shift2 keys depend on output offset and output rotation. As with OpenTable, the
                // optimizer makes no change for this kind, so i_condition's values are used as
                // given.
                case DtAlternativeKind.Shift2:
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeKind, i_alternativeItemList, i_condition.OutputOffset, i_condition.OutputRotate, optimizeSettings);
                    break;
                // These two kinds get no key-manager lookups at all. An entry's display name can
                // come only from its own Name, and every name and icon key passed on is an empty
                // string.
                case DtAlternativeKind.TwoToneColorCombinations:     // カラー印刷：出力色方式>代替情報(MPS-CR拡張)
                case DtAlternativeKind.PrintSizeSettingType:           // 用紙の種類ごと > 用紙サイズ設定 > 配置方法 (MPS-CR拡張)
                    resultAlternativeItemList = this.convertPrintSettingsAlternative(i_alternativeItemList, optimizeSettings);
                    break;
            }

            // A new list is built on each call and nothing is cached, so two calls with the same
            // input return separate lists whose item objects are also separate.
            return resultAlternativeItemList;
        }

        /// <summary>
        /// 引数に与えた代替情報を
        /// バインダアプリケーションの印刷設定関連プロパティの代替表現で利用する
        /// <c>IDtAlternativeItem</c> インターフェースの実装クラスのインスタンスに
        /// 変換する(プロパティにセットするのは呼び出し元)
        /// </summary>
        /// <param name="i_attributeValue">対応属性の属性値</param>
        /// <param name="i_nameFromDevice">デバイスから取得した名称</param>
        /// <param name="i_nameResourceKey">名称リソースのキー</param>
        /// <param name="i_shortNameResourceKey">短縮名称リソースのキー</param>
        /// <param name="i_longNameResourceKey">詳細名称リソースのキー</param>
        /// <param name="i_iconResourceKey">アイコンリソースのキー</param>
        /// <param name="i_smallIconResourceKey">小アイコンリソースのキー</param>
        /// <param name="i_largeIconResourceKey">大アイコンリソースのキー</param>
        /// <returns>代替表現インターフェースオブジェクト</returns>
        public IDtAlternativeItem ConvertAlternativeItem(int i_attributeValue,
                                                         string i_nameFromDevice,
                                                         string i_nameResourceKey,
                                                         string i_shortNameResourceKey,
                                                         string i_longNameResourceKey,
                                                         string i_iconResourceKey,
                                                         string i_smallIconResourceKey,
                                                         string i_largeIconResourceKey)
        {
            // 代替情報の名称を決定する
            string alternativName = string.Empty;
            string alternativShortName = string.Empty;
            string alternativLongName = string.Empty;
            // The name source is chosen once for all three names. A non-empty device name is used
            // for Name, ShortName and LongName and sets IsNameFromDevice. A null or empty string
            // falls back to the three resource keys, so an empty device name counts the same as
            // none.
            bool isNameFromDevice = false;

            // デバイスから取得した名称がNullだったら
            if (string.IsNullOrEmpty(i_nameFromDevice))
            {
                // 代替情報の名称を
                // バインダアプリケーションで定義しているリソースを使用して設定する
                alternativName = Convert.ToString(
                                                this.m_resourceManager.FindResource(i_nameResourceKey),
                                                CultureInfo.CurrentCulture
                                                );
                // Convert.ToString with a null object returns an empty string, so if the resource
                // manager yields null for a key, the matching name becomes "" rather than null.
                // The current culture is passed as the format provider for any non-string resource
                // value.
                alternativShortName = Convert.ToString(
                                                this.m_resourceManager.FindResource(i_shortNameResourceKey),
                                                CultureInfo.CurrentCulture
                                                );
                alternativLongName = Convert.ToString(
                                                this.m_resourceManager.FindResource(i_longNameResourceKey),
                                                CultureInfo.CurrentCulture
                                                );
            }
            else
            {
                // 代替情報の名称に
                // アプリケーションリソースを使用しないで、指定された名称を設定する
                alternativName = string.Copy(i_nameFromDevice);
                // The same device string fills all three names. For example, a device name "A4"
                // gives Name, ShortName and LongName all equal to "A4", and any resource keys the
                // caller passed for names are ignored.
                alternativShortName = string.Copy(i_nameFromDevice);
                alternativLongName = string.Copy(i_nameFromDevice);
                isNameFromDevice = true;
            }

            // 代替情報アイコンのイメージソースを取得する
            BitmapImage iconSource = (BitmapImage)this.m_resourceManager.FindResource(i_iconResourceKey);       //代替情報アイコンのイメージソース(アイテムの状態非アクティブ時)
            // All three icons are looked up whichever way the name was chosen. Each lookup result
            // is cast to BitmapImage, so a null result stays null, but a resource of any other
            // type throws InvalidCastException and stops the conversion of the whole list.
            BitmapImage iconSource16 = (BitmapImage)this.m_resourceManager.FindResource(i_smallIconResourceKey);     //代替情報アイコンのイメージソース(16×16)
            BitmapImage iconSource32 = (BitmapImage)this.m_resourceManager.FindResource(i_largeIconResourceKey);     //代替情報アイコンのイメージソース(32×32)

            // 表現インターフェース
            IDtAlternativeItem result = new CDtStandardAlternativeItem();
            // The ID is stored exactly as the caller computed it: a converted attribute value, or
            // for ColorMode a packed ARGB int. No range check is made.
            result.ID = i_attributeValue;

            result.Name = alternativName;
            result.ShortName = alternativShortName;
            result.LongName = alternativLongName;
            result.IsNameFromDevice = isNameFromDevice;

            // アイコン
            result.IconSource = iconSource;
            result.IconSource16 = iconSource16;
            result.IconSource32 = iconSource32;

            // 表現インターフェースを返す
            return result;

        }

        /// <summary>
        /// 自身でオーバーライドしたToStringメソッドの戻り値を返します。
        /// </summary>
        /// <returns>基底クラスの文字列表現を含む文字列</returns>
        public override string ToString()
        {
            // Produces "Base: " followed by object.ToString(), which for this class is its type
            // name; neither manager field appears in the text.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }



        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative(
                                            IList<CDtAlternativeItem> i_alternativeItemList,
                                            CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // Handles TwoToneColorCombinations and PrintSizeSettingType. It never calls the key
            // manager or the optimizer, and all six keys stay empty. Entries with a Name show that
            // name; entries without one get whatever the resource manager returns for an empty
            // key, and their icons are looked up the same way.
            IList<IDtAlternativeItem> result = null;

            try
            {
                // The start log gets the list and settings objects themselves, so the settings
                // appear through their ToString. The end log in finally runs even if a conversion
                // throws, and it writes the literal text "alternative", not the returned list.
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1}", i_alternativeItemList, i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                // Output matches the input one to one and in the same order, and duplicates are
                // kept. An empty list gives an empty list, and a null list throws
                // NullReferenceException as the foreach starts.
                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    // Convert.ToInt32 with the invariant culture accepts any IConvertible ID: the
                    // string "12" becomes 12 and a null ID becomes 0. A value outside the int
                    // range throws OverflowException, and an object that is not convertible throws
                    // InvalidCastException, aborting the whole list.
                    int alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);
                    string alternativeName = string.Empty;
                    // Name can be any object and its ToString is used. A null Name leaves the
                    // empty string, which ConvertAlternativeItem treats as having no device name.
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    //<代替情報>リソースのキー関連の指定は無し
                    string resourceKey = string.Empty;          //名称リソースのキー
                    string shortNameResourceKey = string.Empty; //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;  //詳細名称リソースのキー

                    //アイコンリソースキー
                    string iconKey = string.Empty;//代替情報アイコンのソース(アイテムの状態 非アクティブ時)
                    string smallIconKey = string.Empty; ;//代替情報アイコンのソース(α16×16)
                    string largeIconKey = string.Empty; ;//代替情報アイコンのソース(α32×32)

                    //[代替情報]変換 
                    IDtAlternativeItem alternativeItemObject;
                    // Passing the entry's own name as the device name makes an existing Name win
                    // over every resource key.
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative(
                                            DtAlternativeKind i_alternativeKind,
                                            IList<CDtAlternativeItem> i_alternativeItemList,
                                            CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // Handles the kinds whose keys depend only on kind and ID. Unlike the condition-based
            // overloads it never calls the optimizer, although the settings still go to the start
            // log.
            IList<IDtAlternativeItem> result = null;

            try
            {
                // The list is logged as the literal text "i_alternativeItemList", not its
                // contents, so the entries cannot be read back from this log line.
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_alternativeKind, "i_alternativeItemList", i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    int alternativeId = 0;  //代替情報ID

                    // ColorMode IDs are boxed System.Drawing.Color values, which Convert.ToInt32
                    // cannot handle, so they are unboxed and packed with ToArgb. For example,
                    // Color.Red (A=255, R=255, G=0, B=0) packs to 0xFFFF0000, which is -65536 as
                    // an int. An ID that is not a boxed Color throws InvalidCastException here.
                    if (i_alternativeKind == DtAlternativeKind.ColorMode)
                    {
                        alternativeId = ((System.Drawing.Color)alternativeItem.ID).ToArgb();
                    }
                    else
                    {
                        // Every other kind in this group uses the same conversion rules as the
                        // first overload: null becomes 0, and values out of range or not
                        // convertible throw.
                        alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);
                    }

                    string alternativeName = string.Empty; //代替情報名
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    // Name keys are fetched only when the entry has no name, since
                    // ConvertAlternativeItem ignores them whenever a device name is present;
                    // otherwise they stay empty. The three icon keys below are fetched for every
                    // entry, because icons always come from resources.
                    string resourceKey = string.Empty;            //名称リソースのキー
                    string shortNameResourceKey = string.Empty;   //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;    //詳細名称リソースのキー

                    //代替文字リソースが指定されていた場合の代替名称を取得
                    if (string.IsNullOrEmpty(alternativeName))
                    {
                        resourceKey = this.m_alternativeResourceKeyManager.GetResourceKey(i_alternativeKind, alternativeId);
                        shortNameResourceKey = this.m_alternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, alternativeId);
                        longNameResourceKey = this.m_alternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, alternativeId);
                    }

                    //アイコンリソースキー
                    string iconKey = this.m_alternativeResourceKeyManager.GetIconKey(i_alternativeKind, alternativeId);  //代替情報アイコンのソース(アイテムの状態 非アクティブ時)
                    string smallIconKey = this.m_alternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, alternativeId);     //代替情報アイコンのソース(16×16)
                    string largeIconKey = this.m_alternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, alternativeId);     //代替情報アイコンのソース(32×32)

                    //[代替情報]変換
                    IDtAlternativeItem alternativeItemObject;
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_paperOrient">用紙向き</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative
                                                (DtAlternativeKind i_alternativeKind,
                                                IList<CDtAlternativeItem> i_alternativeItemList,
                                                DtPaperOrient i_paperOrient,
                                                CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // Orientation overload for PageLayout, ChapterPageLayout and PagePageLayout. This is
            // where the optimizer's toggle changes which keys are looked up.
            IList<IDtAlternativeItem> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, "i_alternativeItemList", i_paperOrient, i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    // The ID is converted with the invariant culture. The same int is used as the
                    // entry's ID and passed to the optimizer, where for the document target it is
                    // read as a DtPageLayout value.
                    int alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);   //代替情報ID

                    // A new condition is created for each entry and holds only the input
                    // orientation, so a toggle made for one entry never carries into the next. For
                    // example, with target Document, kind PageLayout, i_paperOrient Auto, a
                    // current layout that is not an n-up layout and no one-sided application
                    // print, an entry whose ID is TwoUp gets Portrait keys while other entries
                    // keep Auto.
                    CDtAlternativeResourceConvertCondition optimizeCondition = new CDtAlternativeResourceConvertCondition();
                    optimizeCondition.PaperOrient = i_paperOrient;

                    //印刷設定最適化                
                    optimizePrintSettings(i_alternativeKind, alternativeId, i_optimizeSettings, ref optimizeCondition);

                    string alternativeName = string.Empty; //代替情報名
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    // All six key lookups below take optimizeCondition.PaperOrient, which may have
                    // been toggled, not i_paperOrient, so an entry's names and icons reflect the
                    // optimized orientation.
                    string resourceKey = string.Empty;            //名称リソースのキー
                    string shortNameResourceKey = string.Empty;   //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;    //詳細名称リソースのキー

                    //代替文字リソースが指定されていた場合の代替名称を取得
                    if (string.IsNullOrEmpty(alternativeName))
                    {
                        resourceKey = this.m_alternativeResourceKeyManager.GetResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);
                        shortNameResourceKey = this.m_alternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);
                        longNameResourceKey = this.m_alternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);
                    }

                    //アイコンリソースキー
                    string iconKey = this.m_alternativeResourceKeyManager.GetIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);  //代替情報アイコンのソース(アイテムの状態 非アクティブ時)
                    string smallIconKey = this.m_alternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);     //代替情報アイコンのソース(16×16)
                    string largeIconKey = this.m_alternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient);     //代替情報アイコンのソース(32×32)

                    //[代替情報]変換
                    IDtAlternativeItem alternativeItemObject;
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_pageLayout">ページ集約の「ページ按分」「面付/袋とじ」</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative
                                                (DtAlternativeKind i_alternativeKind,
                                                    IList<CDtAlternativeItem> i_alternativeItemList,
                                                    DtPageLayout i_pageLayout,
                                                    CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // Page-layout overload for PageMargin and OutlookCopyRange. The optimizer runs for
            // each entry but returns early for these kinds.
            IList<IDtAlternativeItem> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, "i_alternativeItemList", i_pageLayout, i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    int alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);   //代替情報ID

                    // Only PageLayout is set on the new condition. Since the optimizer makes no
                    // change here, optimizeCondition.PageLayout equals i_pageLayout for every
                    // entry when the keys are built.
                    CDtAlternativeResourceConvertCondition optimizeCondition = new CDtAlternativeResourceConvertCondition();
                    optimizeCondition.PageLayout = i_pageLayout;

                    //印刷設定最適化                
                    optimizePrintSettings(i_alternativeKind, alternativeId, i_optimizeSettings, ref optimizeCondition);

                    string alternativeName = string.Empty; //代替情報名
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    // As in the other overloads, name keys are filled only for unnamed entries,
                    // and icon keys are fetched for all entries using the layout-aware key-manager
                    // overloads.
                    string resourceKey = string.Empty;          //名称リソースのキー
                    string shortNameResourceKey = string.Empty; //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;  //詳細名称リソースのキー

                    //代替文字リソースが指定されていた場合の代替名称を取得
                    if (string.IsNullOrEmpty(alternativeName))
                    {
                        resourceKey = this.m_alternativeResourceKeyManager.GetResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);
                        shortNameResourceKey = this.m_alternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);
                        longNameResourceKey = this.m_alternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);
                    }

                    //アイコンリソースキー
                    string iconKey = this.m_alternativeResourceKeyManager.GetIconKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);  //代替情報アイコンのソース(アイテムの状態 非アクティブ時)
                    string smallIconKey = this.m_alternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);     //代替情報アイコンのソース(16×16)
                    string largeIconKey = this.m_alternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, alternativeId, optimizeCondition.PageLayout);     //代替情報アイコンのソース(32×32)

                    //[代替情報]変換
                    IDtAlternativeItem alternativeItemObject;
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_paperOrient">用紙の向き</param>
        /// <param name="i_folding">折り方</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative
                                                    (DtAlternativeKind i_alternativeKind,
                                                    IList<CDtAlternativeItem> i_alternativeItemList,
                                                    DtPaperOrient i_paperOrient,
                                                    DtFolding i_folding,
                                                    CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // OpenTable overload: keys depend on orientation and folding together, both passed to
            // every key-manager call.
            IList<IDtAlternativeItem> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_alternativeKind, "i_alternativeItemList", i_paperOrient, i_folding, i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    int alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture); //代替情報ID

                    // A separate condition for each entry keeps the values independent between
                    // entries. Neither value is changed by the optimizer for this kind, so both
                    // reach the key lookups as given.
                    CDtAlternativeResourceConvertCondition optimizeCondition = new CDtAlternativeResourceConvertCondition();
                    optimizeCondition.PaperOrient = i_paperOrient;
                    optimizeCondition.Folding = i_folding;

                    //印刷設定最適化                
                    optimizePrintSettings(i_alternativeKind, alternativeId, i_optimizeSettings, ref optimizeCondition);

                    string alternativeName = string.Empty; //代替情報名
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    // Name keys are fetched only when the entry has no name. The icon keys below
                    // are always fetched with the same orientation and folding pair.
                    string resourceKey = string.Empty;            //名称リソースのキー
                    string shortNameResourceKey = string.Empty;   //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;    //詳細名称リソースのキー

                    //代替文字リソースが指定されていた場合の代替名称を取得
                    if (string.IsNullOrEmpty(alternativeName))
                    {
                        resourceKey = this.m_alternativeResourceKeyManager.GetResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);
                        shortNameResourceKey = this.m_alternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);
                        longNameResourceKey = this.m_alternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);
                    }

                    //アイコンリソースキー
                    string iconKey = this.m_alternativeResourceKeyManager.GetIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);   //代替情報アイコンのソース(アイテムの状態 非アクティブ時)
                    string smallIconKey = this.m_alternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);     //代替情報アイコンのソース(16×16)
                    string largeIconKey = this.m_alternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, alternativeId, optimizeCondition.PaperOrient, optimizeCondition.Folding);     //代替情報アイコンのソース(32×32)

                    //[代替情報]変換
                    IDtAlternativeItem alternativeItemObject;
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// [代替情報]リストを[代替情報]コレクションに変換する
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemList">代替情報リスト</param>
        /// <param name="i_outputOffset">シフト・オフセット</param>
        /// <param name="i_outputRotate">回転</param>
        /// <returns>[代替情報]コレクション</returns>
        private IList<IDtAlternativeItem> convertPrintSettingsAlternative
                                                (DtAlternativeKind i_alternativeKind,
                                                    IList<CDtAlternativeItem> i_alternativeItemList,
                                                    DtOutputOffset i_outputOffset,
                                                    DtOutputRotate i_outputRotate,
                                                    CDtOptimizeSettingsArgs i_optimizeSettings)
        {
            // Shift2 overload: keys depend on output offset and rotation together, both passed to
            // every key-manager call.
            IList<IDtAlternativeItem> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_alternativeKind, "i_alternativeItemList", i_outputOffset, i_outputRotate, i_optimizeSettings);
                result = new List<IDtAlternativeItem>();

                foreach (CDtAlternativeItem alternativeItem in i_alternativeItemList)
                {
                    int alternativeId = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);   //代替情報ID

                    // Offset and rotation are copied into a new condition for each entry. The
                    // optimizer returns early for Shift2, so these values are what the key manager
                    // receives.
                    CDtAlternativeResourceConvertCondition optimizeCondition = new CDtAlternativeResourceConvertCondition();
                    optimizeCondition.OutputOffset = i_outputOffset;
                    optimizeCondition.OutputRotate = i_outputRotate;

                    //印刷設定最適化                
                    optimizePrintSettings(i_alternativeKind, alternativeId, i_optimizeSettings, ref optimizeCondition);

                    string alternativeName = string.Empty; //代替情報名
                    if (null != alternativeItem.Name)
                    {
                        alternativeName = alternativeItem.Name.ToString();
                    }

                    // Name keys are looked up only for entries without a Name. Icon keys always
                    // use the offset and rotation pair.
                    string resourceKey = string.Empty;            //名称リソースのキー
                    string shortNameResourceKey = string.Empty;   //短縮名称リソースのキー
                    string longNameResourceKey = string.Empty;    //詳細名称リソースのキー

                    //代替文字リソースが指定されていた場合の代替名称を取得
                    if (string.IsNullOrEmpty(alternativeName))
                    {
                        resourceKey = this.m_alternativeResourceKeyManager.GetResourceKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);
                        shortNameResourceKey = this.m_alternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);
                        longNameResourceKey = this.m_alternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);
                    }

                    //アイコンリソースキー
                    string iconKey = this.m_alternativeResourceKeyManager.GetIconKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);   //代替情報アイコンのソース(アイテムの状態 非アクティブ時)	
                    string smallIconKey = this.m_alternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);     //代替情報アイコンのソース(16×16)	
                    string largeIconKey = this.m_alternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, alternativeId, optimizeCondition.OutputOffset, optimizeCondition.OutputRotate);     //代替情報アイコンのソース(32×32)

                    //[代替情報]変換
                    IDtAlternativeItem alternativeItemObject;
                    alternativeItemObject = this.ConvertAlternativeItem(
                                                                            alternativeId,
                                                                            alternativeName,
                                                                            resourceKey, shortNameResourceKey, longNameResourceKey,
                                                                            iconKey, smallIconKey, largeIconKey);

                    result.Add(alternativeItemObject);
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.convertPrintSettingsAlternative", "Return = {0}", "alternative");
            }
        }

        /// <summary>
        /// 印刷設定の<代替情報>最適化を行う
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemId">代替情報ID</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizePrintSettings(DtAlternativeKind i_alternativeKind, int i_alternativeItemId, CDtOptimizeSettingsArgs i_optimizeSettings, ref CDtAlternativeResourceConvertCondition io_condition)
        {
            // Dispatches on the target. Document and Chapter may change io_condition; Page only
            // logs. None or any other target, which is what the short public overload sends,
            // leaves it unchanged, and so does a null settings object.
            try
            {
                // The log label here is optimizeElementsOfPrintSettingsAlternative, not this
                // method's name, so search the logs under that label.
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizeElementsOfPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, i_alternativeItemId, i_optimizeSettings, io_condition);

                if (null != i_optimizeSettings)
                {
                    switch (i_optimizeSettings.Target)
                    {
                        case DtItemType.Document:
                            // io_condition is passed on by ref, so any change reaches the caller's
                            // variable whether the condition type is a class or a struct.
                            optimizeDocumentPrintSettings(i_alternativeKind, i_alternativeItemId, i_optimizeSettings, ref io_condition);
                            break;
                        case DtItemType.Chapter:
                            optimizeChapterPrintSettings(i_alternativeKind, i_alternativeItemId, i_optimizeSettings, ref io_condition);
                            break;
                        case DtItemType.Page:
                            optimizePagePrintSettings(i_alternativeKind, i_alternativeItemId, i_optimizeSettings, ref io_condition);
                            break;
                        default:
                            //処理なし
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizeElementsOfPrintSettingsAlternative", "Result1 = {0}", io_condition);
            }
        }

        #region 印刷設定最適化処理

        /// <summary>
        /// ドキュメントの印刷設定最適化を行う
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemId">代替情報ID</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizeDocumentPrintSettings(
                                                            DtAlternativeKind i_alternativeKind,
                                                            int i_alternativeItemId,
                                                            CDtOptimizeSettingsArgs i_optimizeSettings,
                                                            ref CDtAlternativeResourceConvertCondition io_condition)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizeDocumentPrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, i_alternativeItemId, i_optimizeSettings, io_condition);

                // For a document, only the PageLayout kind is optimized. ChapterPageLayout,
                // PagePageLayout and every other kind return at once, and the finally block still
                // writes the end log.
                if (i_alternativeKind != DtAlternativeKind.PageLayout)
                {
                    return;
                }

                //印刷設定最適化(ページ集約)
                optimizePrintSettingsOfDocumentPageLayout(i_alternativeItemId, i_optimizeSettings, ref io_condition);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizeDocumentPrintSettings", "Result1 = {0}", io_condition);
            }
        }

        /// <summary>
        /// ドキュメントの印刷設定 ページ集約の最適化を行う
        /// </summary>
        /// <param name="i_pageLayout">ページ集約</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizePrintSettingsOfDocumentPageLayout(int i_pageLayout, CDtOptimizeSettingsArgs i_optimizeSettings, ref CDtAlternativeResourceConvertCondition io_condition)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizePrintSettingsOfDocumentPageLayout", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageLayout, i_optimizeSettings, io_condition);

                // i_pageLayout is the entry's ID reinterpreted as DtPageLayout.
                // i_optimizeSettings.PageLayout is the layout already chosen, so the comparison is
                // between what is set now and what this entry offers.
                if (null != i_optimizeSettings)
                {
                    // ページ集約が面付/縮小両面以外、かつ、画面種別[ページ集約]が 面付/縮小両面 の場合、印刷設定[用紙の向き]で用紙自動向きを除く用紙の向きに設定する
                    if ((i_optimizeSettings.PageLayout != DtPageLayout.TwoUp)
                        && (i_optimizeSettings.PageLayout != DtPageLayout.FourUp)
                        && (i_optimizeSettings.PageLayout != DtPageLayout.EightUp))
                    {
                        // An int that matches no defined DtPageLayout member still casts without
                        // error and simply fails all three comparisons, so no toggle happens for
                        // that entry.
                        DtPageLayout paramPageLayout = (DtPageLayout)i_pageLayout;
                        if (paramPageLayout.Equals(DtPageLayout.TwoUp)
                            || paramPageLayout.Equals(DtPageLayout.FourUp)
                            || paramPageLayout.Equals(DtPageLayout.EightUp))
                        {
                            if (io_condition.PaperOrient.Equals(DtPaperOrient.Auto))
                            {
                                io_condition.PaperOrient = DtPaperOrient.Portrait;
                            }
                            else
                            {
                                io_condition.PaperOrient = DtPaperOrient.Auto;
                            }
                        }
                    }

                    // 片面印刷(冊子以外) 又は ポスター印刷時 の場合、印刷設定[用紙の向き]で用紙自動向きを除外する
                    if (i_optimizeSettings.PrintMode == DtPrintMode.ApplicationMode && i_optimizeSettings.PrintStyle == DtPrintStyle.OneSide)
                    {
                        if (io_condition.PaperOrient.Equals(DtPaperOrient.Auto))
                        {
                            io_condition.PaperOrient = DtPaperOrient.Portrait;
                        }
                        else
                        {
                            io_condition.PaperOrient = DtPaperOrient.Auto;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizePrintSettingsOfDocumentPageLayout", "Result1 = {0}", io_condition);
            }
        }

        /// <summary>
        /// 章の印刷設定最適化を行う
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemId">代替情報ID</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizeChapterPrintSettings(DtAlternativeKind i_alternativeKind, int i_alternativeItemId, CDtOptimizeSettingsArgs i_optimizeSettings, ref CDtAlternativeResourceConvertCondition io_condition)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizeChapterPrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, i_alternativeItemId, i_optimizeSettings, io_condition);

                // For a chapter, both PageLayout and ChapterPageLayout are optimized and every
                // other kind returns at once. The entry ID is not passed on, so every entry gets
                // the same treatment.
                if ((i_alternativeKind != DtAlternativeKind.PageLayout) && (i_alternativeKind != DtAlternativeKind.ChapterPageLayout))
                {
                    return;
                }

                //印刷設定最適化(ページ集約)
                optimizePrintSettingsOfChapterPageLayout(i_optimizeSettings, ref io_condition);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizeChapterPrintSettings", "Result1 = {0}", io_condition);
            }
        }

        /// <summary>
        /// 章の印刷設定 ページ集約の最適化を行う
        /// </summary>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizePrintSettingsOfChapterPageLayout(CDtOptimizeSettingsArgs i_optimizeSettings, ref CDtAlternativeResourceConvertCondition io_condition)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizePrintSettingsOfChapterPageLayout", "Argument1 = {0} : Argument2 = {1}", i_optimizeSettings, io_condition);
                if (null != i_optimizeSettings)
                {
                    // 片面印刷(冊子以外) 又は ポスター印刷時 の場合、印刷設定[用紙の向き]で用紙自動向きを除外する
                    if (i_optimizeSettings.PrintMode == DtPrintMode.ApplicationMode && i_optimizeSettings.PrintStyle == DtPrintStyle.OneSide)
                    {
                        if (io_condition.PaperOrient.Equals(DtPaperOrient.Auto))
                        {
                            io_condition.PaperOrient = DtPaperOrient.Portrait;
                        }
                        else
                        {
                            io_condition.PaperOrient = DtPaperOrient.Auto;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizePrintSettingsOfChapterPageLayout", "Result1 = {0}", io_condition);
            }
        }

        /// <summary>
        /// ページの印刷設定最適化を行う
        /// </summary>
        /// <param name="i_alternativeKind">代替情報の分類</param>
        /// <param name="i_alternativeItemId">代替情報ID</param>
        /// <param name="i_optimizeSettings">最適化処理に利用する印刷設定の組み合わせ設定</param>
        /// <param name="io_condition">最適化された印刷設定</param>
        private static void optimizePagePrintSettings(DtAlternativeKind i_alternativeKind, int i_alternativeItemId, CDtOptimizeSettingsArgs i_optimizeSettings, ref CDtAlternativeResourceConvertCondition io_condition)
        {
            try
            {
                // The body only writes the start and end logs, so for a Page target io_condition
                // comes back unchanged for every kind.
                CDtDefines.Logger.LogLocalFunctionStart("CDtAlternativeResourceConvertor.optimizePagePrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, i_alternativeItemId, i_optimizeSettings, io_condition);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAlternativeResourceConvertor.optimizePagePrintSettings", "Result1 = {0}", io_condition);
            }
        }

        #endregion 印刷設定最適化処理


        /// <summary>
        /// 印刷設定の<代替情報>を最適化する際の印刷設定を保持するクラスです。
        /// </summary>
        private class CDtOptimizeSettingsArgs
        {
            /// <summary>
            /// Target chooses which optimizer optimizePrintSettings calls: Document, Chapter, Page,
            /// or none for any other value.
            /// </summary>
            public DtItemType Target
            {
                get;
                set;
            }

            /// <summary>
            /// PrintMode and PrintStyle together drive the ApplicationMode/OneSide toggle in both
            /// the document and chapter page-layout optimizers.
            /// </summary>
            public DtPrintMode PrintMode
            {
                get;
                set;
            }

            public DtPrintStyle PrintStyle
            {
                get;
                set;
            }

            /// <summary>
            /// The page layout already chosen. Only the document optimizer reads it, to decide
            /// whether an n-up entry should trigger the first toggle.
            /// </summary>
            public DtPageLayout PageLayout
            {
                get;
                set;
            }

            /// <summary>
            /// 自身でオーバーライドしたToStringメソッドの戻り値を返します。
            /// </summary>
            /// <returns>このオブジェクトの各メンバ変数の値を連ねた文字列</returns>
            public override string ToString()
            {
                // Fields are appended with no separator. For example, target Document, mode
                // ApplicationMode, layout TwoUp and style OneSide give "Base: <type name>Target:
                // DocumentPrintMode: ApplicationModePageLayout: TwoUpPrintStyle: OneSide". This is
                // the form the settings take in the start logs.
                string result = string.Empty;

                try
                {
                    StringBuilder buffer = new StringBuilder();

                    buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                    buffer.AppendFormat(CultureInfo.CurrentCulture, "Target: {0}", this.Target);
                    buffer.AppendFormat(CultureInfo.CurrentCulture, "PrintMode: {0}", this.PrintMode);
                    buffer.AppendFormat(CultureInfo.CurrentCulture, "PageLayout: {0}", this.PageLayout);
                    buffer.AppendFormat(CultureInfo.CurrentCulture, "PrintStyle: {0}", this.PrintStyle);

                    result = buffer.ToString();
                }
                catch (Exception)
                {
                    // A formatting exception clears result and is then rethrown unchanged, so the
                    // logging call that asked for the string receives the original exception
                    // rather than an empty value.
                    result = string.Empty;
                    throw;
                }

                return result;
            }
        }
    }
}
