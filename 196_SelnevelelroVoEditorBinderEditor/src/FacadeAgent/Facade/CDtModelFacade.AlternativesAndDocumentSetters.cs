/*
 * Supplies the print-setting choices shown in the editor and the document print-setting setters.
 * Chapter- and page-level alternatives come from
 * AlternativeResourceConvertor.ConvertPrintSettingsAlternative, which receives an item type, a
 * kind, raw items, a print mode and a layout condition. Many entry points wrap their model work in
 * a delegate and pass it to CDtModelTaskFactory.RunNew on DesktopDocumentModel.TaskScheduler, then
 * return a local the delegate assigned. The protected setters change BinderSettings and then
 * trigger conflict resolution, either for changed settings only or for all settings. Most methods
 * log their start and end inside try/finally, so the end log is written even when the body throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// ドキュメントの モデル アクセス用インターフェイスです。
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region パブリック メソッド

        /// <summary>
        /// 指定された種類の取りうる値との対応を取得します。
        /// </summary>
        /// <param name="i_alternativeKind">取得する対応付け値の種類</param>
        /// <param name="i_printMode">印刷モード(標準設定と詳細設定)</param>
        /// <param name="i_itemList">変換元の印刷設定setItem情報</param>
        internal IList<IDtAlternativeItem> GetPrintSettingsAlternative(DtAlternativeKind i_alternativeKind, DtPrintMode i_printMode, IList<CDtAlternativeItem> i_itemList, CDtAlternativeResourceConvertCondition i_fixedCondition)
        {
            // The class-name prefix is joined to the logger-derived method name once, so the start
            // and end log entries carry the same identifier.
            string l_strMethodName = "CDtModelFacade." + CIwLogger.GetMethodName("GetPrintSettingsAlternative");

            // This starts as null so that, if the conversion throws, the finally block logs a null
            // return instead of a stale value.
            IList<IDtAlternativeItem> l_alternativeItems = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(l_strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_alternativeKind, i_printMode, i_itemList, i_fixedCondition);

                // The caller's condition and print mode are copied into locals, so the null
                // replacement below never changes the argument the caller passed.
                CDtAlternativeResourceConvertCondition l_tmpCondition = i_fixedCondition;
                DtPrintMode l_tmpPrintMode = i_printMode;

                // A null condition is replaced with a default-constructed one, so the converter
                // always receives a condition object; a non-null condition is used as given.
                if (null == i_fixedCondition)
                {
                    l_tmpCondition = new CDtAlternativeResourceConvertCondition();
                }

                // The item type is fixed to Document here; the chapter and page variants pass
                // Chapter and Page, which is the only difference in how they call the converter.
                l_alternativeItems = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtItemType.Document, i_alternativeKind, i_itemList, l_tmpPrintMode, l_tmpCondition);
                return l_alternativeItems;
            }
            finally
            {
                // The return value is logged in finally, so a failed conversion still produces an
                // end entry showing null.
                CDtDefines.Logger.LogFunctionEnd(l_strMethodName, "Return = {0}", l_alternativeItems);
            }
        }

        /// <summary>
        /// 用紙フォントに使用可能な名称の一覧を取得します。
        /// </summary>
        /// <remarks>複数の子ドキュメント間で使用可能な名称を取得するため、時間が掛かります。</remarks>
        internal ObservableCollection<CDtFontNameItemData> GetFontNameAlternative()
        {
            // This stays null unless the delegate below has assigned it by the time RunNew
            // returns.
            ObservableCollection<CDtFontNameItemData> fontNameItems = null;

            // The lambda writes to the captured local, which is how a result produced on the
            // model's task scheduler gets back to this method.
            Action l_delegate = () => { fontNameItems = getFontNameAlternative(); };

            // The summary remarks warn this is slow because it gathers names across several child
            // documents; the call waits only as long as RunNew itself does before the local is
            // read.
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

            // The result is read straight after RunNew, so it reflects only what the delegate
            // assigned before RunNew returned.
            return fontNameItems;
        }

        /// <summary>
        /// 用紙フォントに使用可能な大きさの一覧を取得します。
        /// </summary>
        internal IList<CDtPrintSettingsBasicItemData> GetFontSizeAlternative()
        {
            // Same capture pattern as the font-name query: null unless the delegate assigns it
            // first.
            IList<CDtPrintSettingsBasicItemData> fontSizeItems = null;

            Action l_delegate = () => { fontSizeItems = getFontSizeAlternative(); };

            // The size list is computed by getFontSizeAlternative on the model scheduler, not on
            // the calling thread.
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

            return fontSizeItems;
        }

        /// <summary>
        /// 文字の色に使用可能な色の一覧を取得します。
        /// </summary>
        internal IList<CDtColorItemData> GetFontColorAlternative()
        {
            // Same capture pattern: the color list is null unless the delegate has run when RunNew
            // returns.
            IList<CDtColorItemData> fontColorItems = null;

            Action l_delegate = () => { fontColorItems = getFontColorAlternative(); };

            // getFontColorAlternative runs on the model scheduler through this call, and no
            // logging wraps it.
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

            return fontColorItems;
        }

        /// <summary>
        /// タブテキスト書式設定の取りうる値のリストを取得します。
        /// </summary>
        internal IList<CDtTabFormatAlternativeItem> GetTabFormatAlternative()
        {
            // GetType().Name is used instead of a fixed class name, so the log shows the concrete
            // subclass of this abstract facade.
            string l_strMethodName = GetType().Name + "." + CIwLogger.GetMethodName("GetTabFormatAlternative");
            // Left null until the try body starts, so a failure before the list is created logs a
            // null return.
            IList<CDtTabFormatAlternativeItem> fomatItemsList = null; 
            try {
                CDtDefines.Logger.LogFunctionStart(l_strMethodName, null);
                // The list is built in a fixed order: the document's embedded custom tab if any,
                // then the saved custom tabs or a disabled placeholder, then a separator, then the
                // resource-defined formats.
                fomatItemsList = new List<CDtTabFormatAlternativeItem>();

                //作成時にカスタムタブを指定すると作られる空の入れ物
                CDtTabCustomData l_EmptyTabCustomData = CreateEmptyTabCustomData();

                //ドキュメントがカスタムタブの場合、そのタブの情報を元にユーザー定義用のデータを作成する。
                DtTabPaperFormat l_TabPaperFormat = (DtTabPaperFormat)GetDocumentValue(DtAttribute.TabPaperFormat);
                // The saved list may be null or empty; the check below treats both cases the same
                // way and falls through to the placeholder logic.
                IList<CDtTabCustomData> l_saveCustormTabDataList = GetCustomTabDataList();
                // The "as" cast yields null when the stored value is not a CDtTabCustomData, and
                // that null is what IsEmbeddedCustomTab receives.
                CDtTabCustomData l_DocTabCustomData = GetDocumentValue(DtAttribute.TabCustomData) as CDtTabCustomData;

                // The branch body dereferences l_DocTabCustomData, so it relies on
                // IsEmbeddedCustomTab returning true only when the document's custom data is
                // present.
                if (IsEmbeddedCustomTab(l_TabPaperFormat, l_DocTabCustomData))
                {
                    CDtTabFormatAlternativeItem l_Item = new CDtTabFormatAlternativeItem();
                    // Every custom entry carries the same CustomTab ID; the entries are told apart
                    // only by CustomTabDataId and TabCustomData.
                    l_Item.ID = (int)DtTabPaperFormat.CustomTab;
                    // A localized suffix from the resource manager is appended to the data name so
                    // the embedded entry reads differently from a saved entry that has the same
                    // DataName.
                    string l_DefineTabLabel = Convert.ToString(m_resourceManager.FindResource("GL_BND_0044_0104"), CultureInfo.CurrentCulture);
                    string l_Name = l_DocTabCustomData.DataName + l_DefineTabLabel;
                    l_Item.Name = l_Name;
                    l_Item.ShortName = string.Empty;
                    l_Item.LongName = string.Empty;
                    l_Item.IconSource = null;
                    l_Item.IconSource16 = null;
                    l_Item.IconSource32 = null;
                    l_Item.IsNameFromDevice = false;
                    l_Item.CustomTabDataId = l_DocTabCustomData.DataId;
                    l_Item.IsEnabled = true;
                    l_Item.IsSeparator = false;
                    l_Item.TabCustomData = l_DocTabCustomData;
                    fomatItemsList.Add(l_Item);
                }
                // Entries for saved custom tabs are added only when the list is non-null and has
                // at least one element.
                if (l_saveCustormTabDataList != null && 0 < l_saveCustormTabDataList.Count)
                {
                    //保存してあるユーザー定義データ群がある場合はカスタムタブリストを表示する
                    foreach (CDtTabCustomData tabCustomData in l_saveCustormTabDataList)
                    {
                        // Each saved tab becomes an enabled entry named by its DataName, with no
                        // icons and the tab's own data and id attached.
                        CDtTabFormatAlternativeItem l_Item = new CDtTabFormatAlternativeItem();
                        l_Item.ID = (int)DtTabPaperFormat.CustomTab;
                        l_Item.Name = tabCustomData.DataName;
                        l_Item.ShortName = string.Empty;
                        l_Item.LongName = string.Empty;
                        l_Item.IconSource = null;
                        l_Item.IconSource16 = null;
                        l_Item.IconSource32 = null;
                        l_Item.IsNameFromDevice = false;
                        l_Item.CustomTabDataId = tabCustomData.DataId;
                        l_Item.IsEnabled = true;
                        l_Item.IsSeparator = false;
                        l_Item.TabCustomData = tabCustomData;
                        fomatItemsList.Add(l_Item);
                    }
                }
                else
                {
                    //保存してあるユーザー定義データ群がない場合は、空の選択肢を追加
                    if (fomatItemsList.Count == 0)
                    {
                        // This placeholder is added only when the list is still empty, so an
                        // embedded custom tab suppresses it. For example, an embedded tab plus no
                        // saved tabs yields the embedded entry, then the separator, then the
                        // resource formats.
                        CDtTabFormatAlternativeItem l_Item = new CDtTabFormatAlternativeItem();
                        l_Item.ID = (int)DtTabPaperFormat.CustomTab;
                        l_Item.Name = Convert.ToString(m_resourceManager.FindResource("GL_BND_0044_0105"), CultureInfo.CurrentCulture);
                        l_Item.ShortName = string.Empty;
                        l_Item.LongName = string.Empty;
                        l_Item.IconSource = null;
                        l_Item.IconSource16 = null;
                        l_Item.IconSource32 = null;
                        l_Item.IsNameFromDevice = false;
                        // Guid.Empty marks that no custom data stands behind this entry, and
                        // IsEnabled false keeps it from being chosen.
                        l_Item.CustomTabDataId = System.Guid.Empty;
                        l_Item.IsEnabled = false;
                        l_Item.IsSeparator = false;
                        // The placeholder gets the empty container rather than null, so consumers
                        // reading TabCustomData still find an object.
                        l_Item.TabCustomData = l_EmptyTabCustomData;
                        fomatItemsList.Add(l_Item);
                    }
                }
                //区切り線
                CDtTabFormatAlternativeItem l_SeparatorItem = new CDtTabFormatAlternativeItem();
                // ID -1 with IsSeparator true identifies the divider; the icon fields are left at
                // their defaults instead of being set to null explicitly.
                l_SeparatorItem.ID = -1;
                l_SeparatorItem.Name = string.Empty;
                l_SeparatorItem.ShortName = string.Empty;
                l_SeparatorItem.LongName = string.Empty;
                l_SeparatorItem.IsEnabled = false;
                l_SeparatorItem.IsSeparator = true;
                l_SeparatorItem.CustomTabDataId = System.Guid.Empty;
                fomatItemsList.Add(l_SeparatorItem);

                //リソースファイルから引いて来るリストの追加
                foreach (IDtAlternativeItem item in GetPrintSettingsAlternative(DtAlternativeKind.TabTextPageFormat)) {
                    //IDtAlternativeItemの情報をCDtTabFormatAlternativeItemに入れなおす
                    CDtTabFormatAlternativeItem l_ResourceFormatItem = new CDtTabFormatAlternativeItem();
                    // Each resource item is copied into a CDtTabFormatAlternativeItem so the whole
                    // list shares one element type; IDs, names, icons and the device-name flag
                    // carry over unchanged.
                    l_ResourceFormatItem.ID = item.ID;
                    l_ResourceFormatItem.Name = item.Name;
                    l_ResourceFormatItem.ShortName = item.ShortName;
                    l_ResourceFormatItem.LongName = item.LongName;
                    l_ResourceFormatItem.IconSource = item.IconSource;
                    l_ResourceFormatItem.IconSource16 = item.IconSource16;
                    l_ResourceFormatItem.IconSource32 = item.IconSource32;
                    l_ResourceFormatItem.IsNameFromDevice = item.IsNameFromDevice;
                    // Resource formats are not custom tabs, so they get Guid.Empty and the shared
                    // empty container, and they are always enabled.
                    l_ResourceFormatItem.CustomTabDataId = System.Guid.Empty;
                    l_ResourceFormatItem.IsEnabled = true;
                    l_ResourceFormatItem.IsSeparator = false;
                    l_ResourceFormatItem.TabCustomData = l_EmptyTabCustomData;
                    fomatItemsList.Add(l_ResourceFormatItem);
                }
            }
            finally
            {
                // The partly built list is logged even if an exception interrupted construction.
                CDtDefines.Logger.LogFunctionEnd(l_strMethodName, "Return = {0}", fomatItemsList);
            }
            // The return sits after try/finally, so it is reached only when construction completed
            // without an exception.
            return fomatItemsList;
        }

        /// <summary>
        /// 章の印刷設定のPrintSettingKind項目に対してIDtAlternativeItemのリストを取得します。
        /// </summary>
        /// <param name="i_chapterIndex">選択章</param>
        internal IList<IDtAlternativeItem> GetChapterPrintSettingsAlternative(int i_chapterIndex, DtAlternativeKind i_alternativeKind)
        {
            // Stays null if the conversion below throws, so the end log reports null.
            IList<IDtAlternativeItem> l_alternativeItems = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetChapterPrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_alternativeKind);

                // These defaults (no items, a default condition, ApplicationMode) are what the
                // converter receives if the delegate has not assigned the locals.
                IList<CDtAlternativeItem> l_itemList = null;
                CDtAlternativeResourceConvertCondition l_condition = new CDtAlternativeResourceConvertCondition();
                DtPrintMode l_printMode = DtPrintMode.ApplicationMode;

                // The item list, print mode and all six layout values are read in one delegate, so
                // every model read runs on the model scheduler in a single task.
                Action l_delegate = () =>
                                    {
                                        l_itemList = getChapterAlternative(i_chapterIndex, i_alternativeKind);
                                        l_printMode = getPrintMode();

                                        // Each value is unboxed to its enum; a null or a
                                        // differently typed object throws here, inside the
                                        // delegate, rather than reaching the converter.
                                        l_condition.PaperOrient = (DtPaperOrient)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.PaperOrient);
                                        l_condition.PageLayout = (DtPageLayout)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.PageLayout);
                                        l_condition.PrintStyle = (DtPrintStyle)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.PrintStyle);
                                        l_condition.Folding = (DtFolding)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.Folding);
                                        l_condition.OutputOffset = (DtOutputOffset)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.OutputOffset);
                                        l_condition.OutputRotate = (DtOutputRotate)getChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.OutputRotate);
                                    };

                // The method continues only after RunNew returns, and the locals it reads next are
                // those the delegate filled.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

                // The conversion itself runs on the calling thread, with the Chapter item type and
                // the condition gathered from the chapter.
                l_alternativeItems = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtItemType.Chapter, i_alternativeKind, l_itemList, l_printMode, l_condition);
            }
            finally
            {
                // A hard-coded name is used here, so the log shows CDtModelFacade even when a
                // subclass is running.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetChapterPrintSettingsAlternative", "Return = {0}", l_alternativeItems);
            }

            return l_alternativeItems;
        }

        /// <summary>
        /// ページの印刷設定のPrintSettingKind項目に対してIDtAlternativeItemのリストを取得します。
        /// </summary>
        /// <param name="i_pageIndex">選択ページ</param>
        internal IList<IDtAlternativeItem> GetPagePrintSettingsAlternative(int i_pageIndex, DtAlternativeKind i_alternativeKind)
        {
            // Null until the conversion succeeds, mirroring the chapter variant.
            IList<IDtAlternativeItem> l_alternativeItems = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetPagePrintSettingsAlternative", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_alternativeKind);

                // Stays null if the delegate does not run, and that null is passed to the
                // converter.
                IList<CDtAlternativeItem> l_itemList = null;

                CDtAlternativeResourceConvertCondition l_condition = new CDtAlternativeResourceConvertCondition();
                DtPrintMode l_printMode = DtPrintMode.ApplicationMode;

                // All page reads run together on the model scheduler, just as in the chapter
                // variant.
                Action l_delegate = () =>
                                    {
                                        l_itemList = getPageAlternative(i_pageIndex, i_alternativeKind);
                                        l_printMode = getPrintMode();

                                        // The same six layout attributes are read from the page;
                                        // each unboxing cast throws if the stored object is null
                                        // or of another type.
                                        l_condition.PaperOrient = (DtPaperOrient)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.PaperOrient);
                                        l_condition.PageLayout = (DtPageLayout)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.PageLayout);
                                        l_condition.PrintStyle = (DtPrintStyle)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.PrintStyle);
                                        l_condition.Folding = (DtFolding)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.Folding);
                                        l_condition.OutputOffset = (DtOutputOffset)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.OutputOffset);
                                        l_condition.OutputRotate = (DtOutputRotate)getPageValueWithDocumentValue(i_pageIndex, DtAttribute.OutputRotate);
                                    };

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

                // The Page item type lets the converter build alternatives for page-level
                // settings.
                l_alternativeItems = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtItemType.Page, i_alternativeKind, l_itemList, l_printMode, l_condition);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetPagePrintSettingsAlternative", "Return = {0}", l_alternativeItems);
            }

            return l_alternativeItems;
        }

        /// <summary>
        /// 新規ファイル作成時に使用する印刷設定値を取得します。
        /// </summary>
        /// <param name="i_attribute">取得する属性</param>
        internal object GetInitializationPrintSettingsValue(DtAttribute i_attribute)
        {
            // Stays null when GetValue throws, so the end log shows no value.
            object l_returnValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetInitializationPrintSettingsValue", "Argument1 = {0}", i_attribute);

                // The defaults are loaded lazily on the first call and then reused; later calls do
                // not reload them.
                if (null == m_initializationPrintSettings)
                {
                    m_initializationPrintSettings = ExtraDataAccessObject.GetDefaultPrintSettings();
                }

                // Any attribute is read from the cached default settings object, whether or not it
                // has alternatives.
                l_returnValue = m_initializationPrintSettings.GetValue(i_attribute);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetInitializationPrintSettingsValue", "Return = {0}", l_returnValue);
            }

            return l_returnValue;
        }

        /// <summary>
        /// 新規ファイル作成時に使用する印刷設定の値を取得します。
        /// </summary>
        /// <param name="i_attribute">取得する属性</param>
        /// <param name="i_value">属性の値</param>
        internal IList<IDtAlternativeItem> GetInitializationPrintSettingsAlternativeItem(DtAttribute i_attribute, object i_value)
        {
            // The result stays null when the attribute has no corresponding alternative kind, so
            // callers must handle null.
            IList<IDtAlternativeItem> l_returnValue = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetInitializationPrintSettingsAlternativeItem", "Argument1 = {0}", i_attribute);

                if (CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(i_attribute))
                {
                    // The given value is wrapped as the ID of a one-element list, so the converter
                    // resolves just that value into its display item.
                    CDtAlternativeItem l_target = new CDtAlternativeItem();
                    l_target.ID = i_value;

                    IList<CDtAlternativeItem> l_itemList = new List<CDtAlternativeItem> { l_target };
                    DtAlternativeKind l_kind = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(i_attribute);
                    CDtAlternativeResourceConvertCondition l_condition = new CDtAlternativeResourceConvertCondition();

                    // The cached defaults are read here without the lazy load done in
                    // GetInitializationPrintSettingsValue, so that call, or another that sets
                    // m_initializationPrintSettings, must come first.
                    l_condition.PaperOrient = (DtPaperOrient)m_initializationPrintSettings.GetValue(DtAttribute.PaperOrient);
                    l_condition.PageLayout = (DtPageLayout)m_initializationPrintSettings.GetValue(DtAttribute.PageLayout);
                    l_condition.PrintStyle = (DtPrintStyle)m_initializationPrintSettings.GetValue(DtAttribute.PrintStyle);
                    l_condition.Folding = (DtFolding)m_initializationPrintSettings.GetValue(DtAttribute.Folding);
                    l_condition.OutputOffset = (DtOutputOffset)m_initializationPrintSettings.GetValue(DtAttribute.OutputOffset);
                    l_condition.OutputRotate = (DtOutputRotate)m_initializationPrintSettings.GetValue(DtAttribute.OutputRotate);

                    // New-file defaults always use the Document item type and ApplicationMode,
                    // whatever the current document's mode.
                    l_returnValue = AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtItemType.Document, l_kind, l_itemList, DtPrintMode.ApplicationMode, l_condition);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetInitializationPrintSettingsAlternativeItem", "Return = {0}", l_returnValue);
            }

            return l_returnValue;
        }


        /// <summary>
        /// ドキュメント印刷設定属性のうち、使用することが可能な印刷設定属性とその利用可否盤の一覧を取得します。
        /// </summary>
        internal IDictionary<DtAttribute, bool> GetUsableDocumentAttributes()
        {
            // Null unless the delegate has assigned the dictionary by the time RunNew returns.
            IDictionary<DtAttribute, bool> attributes = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetUsableDocumentAttributes");

                // getUsableDocumentAttributes is called on the model scheduler, and its dictionary
                // is handed back through the captured local.
                Action l_delegate = () => { attributes = getUsableDocumentAttributes(); };

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetUsableDocumentAttributes", "Return = {0}", attributes);
            }

            return attributes;
        }

        /// <summary>
        /// ドキュメント印刷設定属性の使用の可否を取得します。
        /// </summary>
        internal bool IsUsableDocumentAttribute(DtAttribute i_attribute)
        {
            // Defaults to false, which is also the answer for any attribute the model does not
            // report.
            bool isUsable = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.IsUsableDocumentAttribute", "Argument1 = {0}", i_attribute);

                Action l_delegate = () =>
                                    {
                                        // The whole usable-attribute map is fetched on the model
                                        // scheduler, and only the one entry asked about is kept.
                                        var attributes = getUsableDocumentAttributes();

                                        // Short-circuiting calls TryGetValue only on a non-null,
                                        // non-empty map. For example, a map holding only
                                        // PaperOrient = true gives false when asked about Folding.
                                        if ((null == attributes) || (0 >= attributes.Count) ||
                                            !attributes.TryGetValue(i_attribute, out isUsable))
                                        {
                                            // This forces false for a null or empty map, where
                                            // TryGetValue was never called to set the out value.
                                            isUsable = false;
                                        }
                                    };

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.IsUsableDocumentAttribute", "Return = {0}", isUsable);
            }

            return isUsable;
        }



        /// <summary>
        /// 特定章において、使用することが可能な印刷設定属性とその利用可否盤の一覧を取得します。
        /// </summary>
        /// <param name="i_chapterIndex">章のインデックス</param>
        internal IDictionary<DtAttribute, bool> GetUsableChapterAttributes(int i_chapterIndex)
        {
            // Null if the delegate has not run when RunNew returns.
            IDictionary<DtAttribute, bool> attributes = null;

            // The chapter index goes to BinderSettings unchecked, and this query is not logged.
            Action l_delegate = () => { attributes = BinderSettings.GetUsableChapterAttributes(i_chapterIndex); };

            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

            return attributes;
        }

        /// <summary>
        /// 特定ページにおいて、使用することが可能な印刷設定属性とその利用可否盤の一覧を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        internal IDictionary<DtAttribute, bool> GetUsablePageAttributes(int i_pageIndex)
        {
            // Null if the delegate has not run when RunNew returns.
            IDictionary<DtAttribute, bool> attributes = null;

            // The page index goes to BinderSettings unchecked, with the same pattern as the
            // chapter query.
            Action l_delegate = () => { attributes = BinderSettings.GetUsablePageAttributes(i_pageIndex); };

            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);

            return attributes;
        }

        /// <summary>
        /// 印刷設定をすべて解除し、ドキュメントデフォルトに戻すメソッドです。
        /// </summary>
        internal void ResetPrintSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ResetPrintSetting");
                // The reset runs before the apply inside one delegate, so the conflict-resolution
                // result applied is the one produced by the reset, on the same scheduler task.
                Action l_delegate = () =>
                                    {
                                        resetPrintSetting();
                                        applyPrintSettings();
                                    };

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ResetPrintSetting");
            }
        }

        /// <summary>
        /// 印刷設定を初期化するメソッドです。
        /// すべての設定をキャンセルし、単純設定・標準設定モードに戻します。
        /// </summary>
        internal void CancelAllPrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.CancelAllPrintSettings");
                // Clearing all print settings is sent to the model scheduler like the other model
                // calls.
                Action l_delegate = () => { cancelAllPrintSettings(); };

                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.CancelAllPrintSettings");
            }
        }

        /// <summary>
        /// 印刷設定の競合解決を実行したかどうかを取得します。
        /// </summary>
        internal bool IsExecutedResolveConflict()
        {
            // False unless the delegate has assigned the flag when RunNew returns.
            var isConflictResolved = false;

            // The conflict-resolution flag is read on the model scheduler.
            Action l_delegate = () => { isConflictResolved = BinderSettings.IsExecutedResolveConflict(); };

            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, l_delegate);
            
            return isConflictResolved;
        }

        /// <summary>
        /// ソートされた状態のパラメータを印刷設定制御項目に変換します。
        /// </summary>
        /// <param name="i_printSettings">ソートされた状態のパラメータ</param>
        /// <returns>印刷設定制御項目</returns>
        internal IDtPrintSettings ConvertSortedListToPrintSettings(SortedList<int, object> i_printSettings)
        {
            // This conversion calls ExtraDataAccessObject directly on the caller's thread, without
            // the model scheduler or logging.
            return ExtraDataAccessObject.ConvertSortedListToPrintSettings(i_printSettings);
        }


        /// <summary>
        /// 能力差分キャッシュのチェックを変更済みの設定に対して、印刷設定の競合解決を行う処理を停止します。
        /// </summary>
        internal void SuspendCapabilityCacheCheck(uint i_id)
        {
            // This runs directly on the calling thread; the facade keeps no record of the id and
            // passes it through unchanged.
            BinderSettings.SuspendCapabilityCacheCheck(i_id);
        }

        /// <summary>
        /// 能力差分キャッシュのチェックを変更済みの設定に対して、印刷設定の競合解決を行う処理を再開します。
        /// </summary>
        internal void ResumeCapabilityCacheCheck(uint i_id)
        {
            // Passes the id straight to BinderSettings, just as the suspend call does, with no
            // scheduler and no logging.
            BinderSettings.ResumeCapabilityCacheCheck(i_id);
        }

        /// <summary>
        /// 能力差分キャッシュのチェックを変更済みの設定に対して、印刷設定の競合解決を行うジョブを追加します。
        /// </summary>
        /// <param name="i_notifyCompletionDelegate">メインスレッドでの処理の完了通知用のコールバック関数</param>
        internal void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate)
        {
            string l_strMethodName = "CDtModelFacade." + CIwLogger.GetMethodName("AddCapabilityCacheCheckJob");

            try
            {
                CDtDefines.Logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", i_notifyCompletionDelegate);

                // The completion delegate is passed on unchanged; according to its parameter
                // description, it is the callback for main-thread completion.
                addCapabilityCacheCheckJob(i_notifyCompletionDelegate);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(l_strMethodName);
            }
        }

        #endregion

        #region プロテクテッド メソッド
        #region 一括印刷時にUI層で使用する。まとめ-印刷設定対して用いる
        /// <summary>
        /// ドキュメントの印刷設定情報を取得します。
        /// </summary>
        protected IDtPrintSettings getDocumentPrintSettings()
        {
            // This returns whatever BinderSettings holds, with no scheduler hop and no logging.
            return BinderSettings.GetDocumentPrintSettings();
        }

        /// <summary>
        /// 指定された属性値を変更します。
        /// </summary>
        /// <param name="i_attributeKey">属性キー</param>
        /// <param name="i_attributeValue">属性変更値</param>
        protected bool setDocumentValue(DtAttribute i_attributeKey, object i_attributeValue)
        {
            // False is returned if conflict resolution reports no change.
            var l_hasChanged = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.setDocumentValue", "Argument1 = {0} : Argument2 = {1}", i_attributeKey, i_attributeValue);

                // The value is stored first and conflict resolution runs after, so resolution sees
                // the new value among the changed settings.
                BinderSettings.SetDocumentValue(i_attributeKey, i_attributeValue);
                // The method's result is whatever resolution over the changed settings reports.
                l_hasChanged = BinderSettings.ResolveConflictOnlyChangedSettings();
            }
            catch (Exception l_ex)
            {
                // The exception is logged, then rethrown with "throw;", which keeps the original
                // stack trace for callers.
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {             
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.setDocumentValue", "Return = {0}", l_hasChanged);
            }
            return l_hasChanged;
        }

        /// <summary>
        /// 指定された属性値を同時に変更します。
        /// </summary>
        /// <param name="i_attributeList">変更する属性キーと値のリスト</param>
        protected bool setDocumentValues(IDictionary<DtAttribute, object> i_attributeList)
        {
            // Stays false for a null or empty dictionary, in which case no conflict resolution
            // runs.
            var l_hasChanged = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.setDocumentValues", "Argument1 = {0}", i_attributeList);

                if ((null != i_attributeList) && (0 < i_attributeList.Count))
                {
                    // Every value is stored before resolution runs, so the whole batch is resolved
                    // once as one combined change instead of once per attribute.
                    foreach (var l_attribute in i_attributeList)
                    {
                        BinderSettings.SetDocumentValue(l_attribute.Key, l_attribute.Value);
                    }
                    // One resolution call covers all the values set above, and its result becomes
                    // the return value.
                    l_hasChanged = BinderSettings.ResolveConflictOnlyChangedSettings();
                }
            }
            catch (Exception l_ex)
            {
                CDtDefines.Logger.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.setDocumentValues", "Return = {0}", l_hasChanged);
            }
            return l_hasChanged;
        }

        /// <summary>
        /// 印刷設定による変更を適用します。
        /// </summary>
        protected void applyPrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.applyPrintSettings");

                // This applies the result held by BinderSettings, so it should follow a step that
                // produced one, as in ResetPrintSetting.
                BinderSettings.ApplyConflictResolutionResult();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.applyPrintSettings");
            }
        }

        /// <summary>
        /// 印刷設定が競合解決された結果を再設定します。
        /// </summary>
        protected void SetPrintSettingsConflictResult()
        {
            string l_strMethodName = "CDtModelFacade." + CIwLogger.GetMethodName("SetPrintSettingsConflictResult");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(l_strMethodName);

                // Only delegates to BinderSettings; logging wraps the call, and nothing else is
                // done here.
                BinderSettings.SetPrintSettingsConflictResult();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// 印刷設定のモードを設定します。
        /// </summary>
        /// <param name="i_printMode">印刷モードを指定します。</param>
        protected void setPrintMode(DtPrintMode i_printMode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.setPrintMode", "Argument1 = {0}", i_printMode);

                // Changing the mode is followed by resolution across all settings rather than only
                // the changed ones, because the mode can affect every setting.
                BinderSettings.SetPrintMode(i_printMode);
                BinderSettings.ResolveConflictAllSettings();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.setPrintMode");
            }
        }

        /// <summary>
        /// カラーでのプレビュー表示の有無を設定します。
        /// </summary>
        /// <param name="i_previewWithColorMode">カラーでプレビューするかどうかを指定します。</param>
        protected void setPreviewWithColorMode(bool i_previewWithColorMode)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.setPreviewWithColorMode", "Argument1 = {0}", i_previewWithColorMode);

                // Unlike the other setters, this one triggers no conflict resolution after storing
                // the preview flag.
                BinderSettings.SetPreviewWithColorMode(i_previewWithColorMode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.setPreviewWithColorMode");
            }
        }

        /// <summary>
        /// 印刷モードにあわせて、初期化を行います。
        /// </summary>
        protected void resetPrintSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.resetPrintSetting");

                // The print mode is reset before the settings, so the settings reset runs under
                // the reset mode.
                BinderSettings.ResetPrintMode();
                BinderSettings.ResetPrintSetting();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.resetPrintSetting");
            }
        }


        /// <summary>
        /// 印刷設定の競合解決を行う設定の初期化処理を指定する。
        /// </summary>
        /// <param name="i_conflictAsyncArgs">競合解決を行う設定の初期化処理イベントに渡されるイベント データ</param>
        protected void initializeResolveConflictAsync(CDtConflictAsyncArgs i_conflictAsyncArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.initializeResoloveConflictAsync", "Argument1 = {0}", i_conflictAsyncArgs);
                
                // The event data is passed to BinderSettings unchanged; this method adds only
                // logging around the call.
                BinderSettings.InitializeResolveConflictAsync(i_conflictAsyncArgs);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.initializeResoloveConflictAsync");
            }
        }
        #endregion

        #endregion

    }
}
