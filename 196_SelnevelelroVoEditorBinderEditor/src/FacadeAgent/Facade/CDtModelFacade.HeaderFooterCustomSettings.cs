/*
 * Forwards header/footer print-setting requests from the binder editor to the desktop document
 * model. Each method packs its work into an Action, hands it to CDtModelTaskFactory.RunNew with
 * the model's TaskScheduler, and reads a local variable that the lambda fills in. Most methods
 * bracket this with start/end log calls in try/finally, so the end log shows whatever value the
 * local held, even when an exception escapes. Registered custom settings are read as Guid/name
 * pairs and turned into combo items. GetHeaderFooterCustomSettingsAlternative then builds the full
 * combo list from several of the other methods here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Tasks = Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// ドキュメント特殊項目管理機能のファサードクラスです。
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region アルタネイティブ取得系

        /// <summary>
        /// アルタネイティブリスト[章番号詳細書式]を取得します。
        /// </summary>
        /// <returns>アルタネイティブリスト[章番号詳細書式]</returns>
        internal ObservableCollection<CDtPrintSettingsBasicItemData> GetChapterNoDetailFormatAlternative()
        {
            // Stays null if the lambda never assigns it, and that null is both logged and
            // returned.
            ObservableCollection<CDtPrintSettingsBasicItemData> result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetChapterNoDetailFormatAlternative");

                // The lambda writes to the captured local, so the return value is whatever it
                // assigned by the time RunNew returns.
                Action execAction = () =>
                {
                    result = this.getDetailFormatAlternative(DtAlternativeKind.ChapterNumberFormat);
                    return;
                };

                // The work runs through the document model's scheduler rather than directly on the
                // caller's thread; every method in this file follows the same pattern.
                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetChapterNoDetailFormatAlternative", "Return = {0}", result);
            }

            // Returns the collection built by getDetailFormatAlternative for the chapter number
            // kind.
            return result;
        }

        /// <summary>
        /// アルタネイティブリスト[章内・ページ番号詳細書式]を取得します。
        /// </summary>
        /// <returns>アルタネイティブリスト[章内・ページ番号詳細書式]</returns>
        internal ObservableCollection<CDtPrintSettingsBasicItemData> GetPageInChapterNoDetailFormatAlternative()
        {
            // Same shape as the chapter-number getter above; only the alternative kind passed in
            // differs.
            ObservableCollection<CDtPrintSettingsBasicItemData> result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetPageInChapterNoDetailFormatAlternative");

                Action execAction = () =>
                {
                    // The enum member is spelled ChaperInPageNumberFormat, and it must be used
                    // exactly as written.
                    result = this.getDetailFormatAlternative(DtAlternativeKind.ChaperInPageNumberFormat);
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetPageInChapterNoDetailFormatAlternative", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ヘッダ／フッターマクロアルタネイティブアイテムリストを取得します
        /// </summary>
        /// <returns>ヘッダ／フッターマクロアルタネイティブアイテムリスト</returns>
        internal IList<CDtAlternativeItem> GetHeaderFooterMacroAlternative()
        {
            // Unlike the two format getters, this one returns an IList of CDtAlternativeItem,
            // taken from the document alternatives rather than the detail-format alternatives.
            IList<CDtAlternativeItem> macroAlternativeList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetHeaderFooterMacroAlternative");

                Action execAction = () =>
                {
                    // Asks for the NeutralMacro kind of document alternative.
                    macroAlternativeList = this.getDocumentAlternative(DtAlternativeKind.NeutralMacro);
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetHeaderFooterMacroAlternative", "Return = {0}", macroAlternativeList);
            }

            return macroAlternativeList;
        }

        /// <summary>
        /// ヘッダ／フッター登録情報アルタネイティブを取得します
        /// </summary>
        /// <param name="i_isListUserSettingsInDefaultSettings">デフォルト設定の場合にユーザ設定を一覧に追加するかの指定</param>
        /// <returns>ヘッダ／フッター登録情報アルタネイティブ</returns>
        internal IList<CDtHeaderFooterCustomSettingsItemData> GetHeaderFooterCustomSettingsAlternative(
            bool i_isListUserSettingsInDefaultSettings)
        {
            // This method is not itself wrapped in a task. Each facade call it makes (registered
            // list, current id, blank id, default check) runs its own RunNew in turn.
            IList<CDtHeaderFooterCustomSettingsItemData> headerFooterCustomSettingsList = null;
            try
            {
                // The logged method name comes from CIwLogger.GetMethodName rather than a literal
                // string, as in every method below this point.
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_isListUserSettingsInDefaultSettings);

                // 登録データ for initialize
                headerFooterCustomSettingsList = this.GetRegisterHeaderFooterCustomSettingsList();

                // 現在の登録情報IDと同一の登録情報が存在しなかった場合に、登録情報なし登録情報をコンボリストに
                // 追加する
                bool isExistCurrentRegisterItem = false;
                // The current id and the blank id are fetched separately. If they are equal, the
                // search loop is skipped and isExistCurrentRegisterItem stays false.
                Guid currentRegisterItemGuid = this.GetHeaderFooterCustomSettingsCurrentId();
                // When the current id is the blank id, the document counts as having no matching
                // registration, so the "no registration" item may still be added below.
                if (currentRegisterItemGuid != this.GetHeaderFooterCustomSettingsBlankId())
                {
                    // This is a linear search by ItemGuid over the sorted registered items. The
                    // first match ends the loop.
                    foreach (CDtHeaderFooterCustomSettingsItemData itemData in headerFooterCustomSettingsList)
                    {
                        if (currentRegisterItemGuid == itemData.ItemGuid)
                        {
                            isExistCurrentRegisterItem = true;
                            break;
                        }
                    }
                }

                // 現在の登録情報が未登録の場合
                if (!isExistCurrentRegisterItem)
                {
                    // 登録情報なし登録情報
                    bool isDefaultSettings = this.IsDefaultHeanderFooterSettings();        
                    // The condition reduces to "not default, or the caller asked to list user
                    // settings". For example, with default settings and
                    // i_isListUserSettingsInDefaultSettings false, no item is added; with
                    // non-default settings it is added whatever the flag.
                    if (!isDefaultSettings || (i_isListUserSettingsInDefaultSettings && isDefaultSettings))
                    {
                        CDtHeaderFooterCustomSettingsItemData itemData;
                        // This item carries no ItemGuid and is marked UserSettings. That lets a
                        // consumer tell it apart from registered CustomSettings entries, which do
                        // carry their Guid.
                        itemData = new CDtHeaderFooterCustomSettingsItemData();
                        itemData.Name = this.m_resourceManager.FindResource("GL_BND_0055_0060").ToString();
                        itemData.LongName = this.m_resourceManager.FindResource("GL_BND_0055_0060").ToString();
                        itemData.ShortName = this.m_resourceManager.FindResource("GL_BND_0055_0060").ToString();
                        itemData.ItemKey = DtBindingSourceKey.HeaderFooterCustomSettings;
                        itemData.SettingsKind = DtHeaderFooterCustomSettingsKind.UserSettings;
                        
                        // It is inserted at index 0 here, but the AllOff item inserted below
                        // pushes it to index 1.
                        headerFooterCustomSettingsList.Insert(0, itemData);
                    }
                }

                // 設定なしを必ず追加
                {
                    // The AllOff item is added on every call, whatever the current id or default
                    // state.
                    CDtHeaderFooterCustomSettingsItemData itemData;
                    itemData = new CDtHeaderFooterCustomSettingsItemData();
                    itemData.Name = m_resourceManager.FindResource("GL_BND_0055_0059").ToString();
                    itemData.LongName = m_resourceManager.FindResource("GL_BND_0055_0059").ToString();
                    itemData.ShortName = m_resourceManager.FindResource("GL_BND_0055_0059").ToString();
                    itemData.ItemKey = DtBindingSourceKey.HeaderFooterCustomSettings;
                    itemData.SettingsKind = DtHeaderFooterCustomSettingsKind.AllOff;
                    
                    // Inserting at 0 after the optional item gives the final order: AllOff, then
                    // UserSettings if added, then the registered items sorted by name. For
                    // example, registered [B, A] with an unmatched current id and non-default
                    // settings yields [AllOff, UserSettings, A, B].
                    headerFooterCustomSettingsList.Insert(0, itemData);
                }
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", headerFooterCustomSettingsList);
            }

            // This is the same list object that GetRegisterHeaderFooterCustomSettingsList
            // returned, now with one or two leading items inserted.
            return headerFooterCustomSettingsList;
        }

        /// <summary>
        /// ヘッダ／フッター登録情報の選択中IDを取得します
        /// </summary>
        internal Guid GetHeaderFooterCustomSettingsCurrentId()
        {
            // Guid.Empty is returned only if the lambda never assigns the value.
            Guid currentId = Guid.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                Action execAction = () =>
                {
                    // The attribute value is unboxed to Guid, so an exception is thrown if the
                    // stored value is null or not a Guid.
                    currentId =
                        (Guid)getDocumentValue(DtAttribute.HeaderFooterCustomSettings);

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", currentId);
            }

            return currentId;
        }

        /// <summary>
        /// 初期印刷設定を返します
        /// </summary>
        internal bool IsDefaultHeanderFooterSettings()
        {
            // The result starts as true and is only ever cleared. Each check below can turn it to
            // false, and none can set it back.
            bool isDefaultSettings = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());
                
                bool isLayoutPageHeaderFooterDrawn = false;
                bool isDocumentPageHeaderFooterDrawn = false;
                // Both draw flags are read together in a single task and unboxed to bool, so a
                // non-bool value throws.
                Action execAction = () =>
                {
                    // チャプター＆ドキュメント描画
                    isLayoutPageHeaderFooterDrawn =
                        (bool)getDocumentValue(DtAttribute.UseLayoutedHeaderFooter);
                    isDocumentPageHeaderFooterDrawn =
                        (bool)getDocumentValue(DtAttribute.UseDocumentHeaderFooter);

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);

                // チャプター＆ドキュメント描画ありで判定終了
                if (isLayoutPageHeaderFooterDrawn || isDocumentPageHeaderFooterDrawn)
                {
                    // Setting the variable before returning matters, because the finally block
                    // logs the variable rather than the returned literal.
                    isDefaultSettings = false;
                    // If the document draws either its layout-page or its document-page
                    // header/footer, it is treated as non-default without comparing any content.
                    return false;
                }

                
                // チャプター描画
                if (!isLayoutPageHeaderFooterDrawn)
                {
                    // This uses GetDocumentValue, not the lowercase getDocumentValue used inside
                    // the task, and runs outside RunNew. The value is compared with the
                    // layout-page entry from the initialization print settings.
                    var layoutHeaderFooter = this.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
                    var initializationLayoutHeaderFooter = this.GetInitializationPrintSettingsValue(
                        DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
                    // object.Equals counts two nulls as equal, and otherwise defers to the first
                    // value's Equals. A missing value on both sides therefore still counts as
                    // default.
                    if (!object.Equals(layoutHeaderFooter, initializationLayoutHeaderFooter))
                    {
                        isDefaultSettings = false;
                    }
                }
                
                // ドキュメント描画
                if (isDefaultSettings && !isDocumentPageHeaderFooterDrawn)
                {
                    // The document-page comparison runs only if the layout-page comparison left
                    // the settings default, so a layout mismatch skips this second lookup.
                    var documentHeaderFooter = this.GetDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;
                    var initializationDocumentHeaderFooter = this.GetInitializationPrintSettingsValue(
                        DtAttribute.HeaderFooterDocumentPageSettings) as CDtHeaderFooter;
                    // This comparison follows the same object.Equals rules as the layout-page
                    // check above.
                    if (!object.Equals(documentHeaderFooter, initializationDocumentHeaderFooter))
                    {
                        isDefaultSettings = false;
                    }
                }
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", isDefaultSettings);
            }

            // The result is true only when neither draw flag is set and both header/footer values
            // equal their initialization counterparts.
            return isDefaultSettings;
        }

        /// <summary>
        /// 登録済みのヘッダ／フッター登録情報リストを取得します
        /// </summary>
        /// <returns>ヘッダ／フッター登録情報リスト</returns>
        internal IList<CDtHeaderFooterCustomSettingsItemData> GetRegisterHeaderFooterCustomSettingsList()
        {
            // Stays null when the source list is null; an empty source gives an empty list
            // instead.
            IList<CDtHeaderFooterCustomSettingsItemData> headerFooterItemDataList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                // ヘッダ／フッター登録情報を取得します
                IList<KeyValuePair<Guid, string>> headerFooterCustomSettingsList = null;
                Action execAction = () =>
                {
                    // Only the fetch of the raw Guid/name pairs runs inside the task. The
                    // conversion into item data below runs on the caller's thread.
                    headerFooterCustomSettingsList = getHeaderFooterCutomSettingsList();

                    return;
                };

                // The captured list is read right after this call, so the conversion below depends
                // on the lambda having run by then.
                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);

                // With no source list, the null result passes straight through to the caller and
                // to GetHeaderFooterCustomSettingsAlternative.
                if (null != headerFooterCustomSettingsList)
                {
                    // This holds the unsorted conversion; the sorted copy built from it is what
                    // gets returned.
                    IList<CDtHeaderFooterCustomSettingsItemData> registerItemList = new List<CDtHeaderFooterCustomSettingsItemData>();

                    foreach (KeyValuePair<Guid, string> keyValue in headerFooterCustomSettingsList)
                    {
                        CDtHeaderFooterCustomSettingsItemData itemData;
                        // The registered name fills Name, LongName and ShortName alike, and the
                        // pair's Guid becomes ItemGuid for matching against the current id.
                        itemData = new CDtHeaderFooterCustomSettingsItemData
                        {
                            ItemGuid = keyValue.Key,
                            Name = keyValue.Value,
                            LongName = keyValue.Value,
                            ShortName = keyValue.Value,
                            ItemKey = DtBindingSourceKey.HeaderFooterCustomSettings,
                            SettingsKind = DtHeaderFooterCustomSettingsKind.CustomSettings
                        };
                        // Items are then ordered by LongName with the default string comparer.
                        // OrderBy is stable, so entries with equal names keep their source order.
                        registerItemList.Add(itemData);
                    }

                    // 登録名称でソートして返却します
                    headerFooterItemDataList =
                        new List<CDtHeaderFooterCustomSettingsItemData>(registerItemList.OrderBy(data => data.LongName));
                }
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", headerFooterItemDataList);
            }

            // A new List is returned, so the caller may insert into it without touching the
            // unsorted registerItemList.
            return headerFooterItemDataList;
        }

        /// <summary>
        /// 登録済みのヘッダ／フッター登録情報リストを取得し、そのリスト数を返します
        /// </summary>
        /// <returns>ヘッダ／フッター登録情報リストの数</returns>
        internal int GetRegisterHeaderFooterCustomSettingsListCount()
        {
            // Stays 0 when the source list is null, as well as when it is empty.
            int headerFooterCustomSettingsListCount = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                
                // Unlike GetRegisterHeaderFooterCustomSettingsList, both the fetch and the count
                // run inside the task, and no item data is built.
                Action execAction = () =>
                {
                    // ヘッダ／フッター登録情報を取得します
                    IList<KeyValuePair<Guid, string>> headerFooterCustomSettingsList = getHeaderFooterCutomSettingsList();

                    // A null list leaves the count at 0 instead of failing.
                    if (null != headerFooterCustomSettingsList)
                    {
                        headerFooterCustomSettingsListCount = headerFooterCustomSettingsList.Count;
                    }
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);

            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", headerFooterCustomSettingsListCount);
            }

            return headerFooterCustomSettingsListCount;
        }

        /// <summary>
        /// 登録済みのヘッダ／フッター登録情報の登録名称の最大文字数を取得します
        /// </summary>
        internal int GetHeaderFooterCustomSettingsNameMaxLength()
        {
            // Stays 0 if the lambda never assigns it.
            int maxLeangth = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                Action execAction = () =>
                {
                    // This value comes from a static member of
                    // CDtExtraHeaderFooterDataAccessObject. Adding, deleting and the edit calls go
                    // through the HeaderFooterDataAccessObject instance instead.
                    maxLeangth = CDtExtraHeaderFooterDataAccessObject.GetHeaderFooterCustomSettingsNameMaxLength();

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", maxLeangth);
            }

            return maxLeangth;
        }

        #endregion

        #region 登録情報操作系

        /// <summary>
        /// 新規登録情報を追加する
        /// </summary>
        /// <param name="i_headerFooterCustomSettingsName">登録情報名称</param>
        /// <returns>登録情報ID</returns>
        internal Guid AddHeaderFooterCustomSettings(string i_headerFooterCustomSettingsName)
        {
            // Guid.Empty is returned and logged if the add never assigns an id.
            Guid registerGuid = Guid.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_headerFooterCustomSettingsName);

                Action execAction = () =>
                {
                    // The `as` cast yields null if the stored value is not a CDtHeaderFooter, and
                    // that null is passed on to the data access object.
                    CDtHeaderFooter layoutPageCustomHeaderFooter =
                        this.getDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings)
                        as CDtHeaderFooter;
                    // The draw flags are unboxed, so a non-bool attribute value throws before
                    // anything is registered.
                    bool isLayoutPageHeaderFooterDraw =
                        (bool)getDocumentValue(DtAttribute.UseLayoutedHeaderFooter);

                    CDtHeaderFooter documentPageCustomHeaderFooter =
                        this.getDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings)
                        as CDtHeaderFooter;
                    bool isDocumentPageHeaderFooterDraw =
                        (bool)getDocumentValue(DtAttribute.UseDocumentHeaderFooter);

                    // The registration snapshots the current document's layout-page and
                    // document-page header/footer together with their draw flags, all read in the
                    // same task, under the given name.
                    registerGuid =
                        this.HeaderFooterDataAccessObject.AddHeaderFooterCustomSettings(
                        layoutPageCustomHeaderFooter,
                        isLayoutPageHeaderFooterDraw,
                        documentPageCustomHeaderFooter,
                        isDocumentPageHeaderFooterDraw,
                        i_headerFooterCustomSettingsName);

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", registerGuid);
            }

            // Returns the id produced by the data access object, which can then be compared with
            // ItemGuid values in the registered list.
            return registerGuid;
        }

        /// <summary>
        /// 指定したIDの登録情報を削除する
        /// </summary>
        /// <param name="i_delteItemGuid">削除対象のID</param>
        internal void DeleteHeaderFooterCustomSettings(Guid i_delteItemGuid)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_delteItemGuid);

                
                // The data access object deletes by list, so the single id is wrapped in a
                // one-element list built before the task runs.
                var deleteItemList = new List<Guid> { i_delteItemGuid };

                Action execAction = () =>
                {
                    // No result is reported back, so the caller cannot tell from here whether the
                    // id existed.
                    this.HeaderFooterDataAccessObject.DeleteHeaderFooterCustomSettings(deleteItemList);
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// 指定した登録情報名称がすでに存在しているかを返します
        /// </summary>
        /// <param name="i_headerFooterCustomSettingsName">登録情報名称</param>
        /// <returns>trueの場合、存在していない </returns>
        internal bool IsUniqueHeaderFooterCustomSettingsName(string i_headerFooterCustomSettingsName)
        {
            // Stays false unless the lambda assigns a value. The returns tag describes true as
            // "does not exist yet".
            bool isUniqueName = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_headerFooterCustomSettingsName);
                Action execAction = () =>
                {
                    // The check is delegated whole to the static data access method; this method
                    // adds no trimming or case handling.
                    isUniqueName =
                        CDtExtraHeaderFooterDataAccessObject.IsUniqueHeaderFooterCustomSettings(i_headerFooterCustomSettingsName);

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", isUniqueName);
            }

            return isUniqueName;
        }

        /// <summary>
        /// ユニークなヘッダ／フッター登録情報名称を生成します
        /// </summary>
        /// <param name="i_baseName">ベースとなる登録情報名称</param>
        /// <returns>ユニークなヘッダ／フッター登録情報名称</returns>
        internal string CreateUniqueHeaderFooterCustomSettingsName(string i_baseName)
        {
            // An empty string is returned and logged if the lambda never assigns a value.
            string uniqueName = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_baseName);

                Action execAction = () =>
                {
                    // The base name goes unchanged to the static CreateUniqueName, and its result
                    // is passed back as is.
                    uniqueName =
                        CDtExtraHeaderFooterDataAccessObject.CreateUniqueName(i_baseName);
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", uniqueName);
            }

            return uniqueName;
        }

        /// <summary>
        /// ヘッダ／フッター登録情報の編集トランザクションを開始します
        /// </summary>
        internal bool BeginHeaderFooterCustomSettingEdit()
        {
            // This method and EndHeaderFooterCustomSettingEdit have no logging or try/finally, so
            // an exception from the task reaches the caller without an end log.
            bool canEdit = false;
            Action execAction = () =>
            {
                // The result tells the caller whether editing may proceed. It stays false if the
                // lambda never assigns it.
                canEdit = HeaderFooterDataAccessObject.BeginHeaderFooterCustomSettingsEdit();

                return;
            };

            Tasks.CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, execAction);
            // A false result means the edit was not begun by this call.
            return canEdit;
        }

        /// <summary>
        /// ヘッダ／フッター登録情報の編集トランザクションを終了します
        /// </summary>
        internal void EndHeaderFooterCustomSettingEdit()
        {
            // This closes the edit begun by BeginHeaderFooterCustomSettingEdit, through the same
            // data access object instance.
            Action execAction = () =>
            {
                HeaderFooterDataAccessObject.EndHeaderFooterCustomSettingsEdit();

                return;
            };

            Tasks.CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, execAction);
        }

        /// <summary>
        /// ヘッダ／フッター登録機能の最大登録数を取得します
        /// </summary>
        internal int GetHeaderFooterCustomSettingsRegistrationMaxCount()
        {
            // Stays 0 if the lambda never assigns it.
            int registrationMaxCount = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                Action execAction = () =>
                {
                    // Reads the upper limit on how many settings may be registered from a static
                    // member.
                    registrationMaxCount = CDtExtraHeaderFooterDataAccessObject.GetHeaderFooterCustomSettingsRegistrationMaxCount();
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", registrationMaxCount);
            }

            return registrationMaxCount;
        }

        /// <summary>
        /// ヘッダ／フッター登録機能の登録情報なしGuidを取得する
        /// </summary>
        /// <returns>「登録情報なしGuid」</returns>
        internal Guid GetHeaderFooterCustomSettingsBlankId()
        {
            // Guid.Empty is only the starting value here; the real blank id comes from GetBlankId
            // and is not assumed to be Guid.Empty.
            Guid blankGuid = Guid.Empty;
            try
            {
                 CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName());

                 Action execAction = () =>
                 {
                     // GetHeaderFooterCustomSettingsAlternative compares the current id against
                     // this value to decide whether a registration is selected.
                     blankGuid = CDtExtraHeaderFooterDataAccessObject.GetBlankId();

                     return;
                 };

                 Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName(), "Return = {0}", blankGuid);
            }

            return blankGuid;
        }


        #endregion

        #region サポートイメージ操作系
        /// <summary>
        /// 指定した画像が登録対象とサポートしているイメージファイルであるかを判定します
        /// </summary>
        /// <param name="i_imageFilePath">画像フルパス</param>
        /// <returns>サポートしている場合はture, しない場合false</returns>
        internal bool IsHeaderFooterSupportedImage(string i_imageFilePath)
        {
            // Stays false if the lambda never assigns it. The end log labels the value Result1
            // rather than Return.
            bool isSupportedImage = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_imageFilePath);

                Action execAction = () =>
                {
                    // The path is passed to the static check unchanged; no file access happens in
                    // this method itself.
                    isSupportedImage = CDtExtraHeaderFooterDataAccessObject.IsSupportedImage(i_imageFilePath);

                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }

            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName()
                                   , "Result1 = {0}", isSupportedImage);
            }

            return isSupportedImage;

        }

        /// <summary>
        /// サポートしているイメージファイルへ変換を試み成功した場合,変換したイメージファイルのフルパスを返します　
        /// イメージファイルがサポート対象である場合は,元が引数で渡されたファイルのパスが返されます
        /// </summary>
        /// <param name="i_sourceFilePath">変換対象ファイルのフルパス</param>
        /// <param name="i_destinationFolderPath">イメージファイルへ変換した場合の格納フォルダ</param>
        /// <returns>イメージファイルのファイルパス (変換できない場合はstring.Empty)</returns>
        internal string ConvertHeaderFooterSupportedImage(string i_sourceFilePath, string i_destinationFolderPath)
        {
            // An empty string both marks a failed conversion and is the value used if the lambda
            // never runs.
            string convertImangeFilePath = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sourceFilePath, i_destinationFolderPath);

                Action execAction = () =>
                {
                    // Per the summary, an already supported source gives back its own path, while
                    // a converted file is written under the destination folder.
                    convertImangeFilePath =
                        CDtExtraHeaderFooterDataAccessObject.ConvertSupportedImage(i_sourceFilePath, i_destinationFolderPath);
                    return;
                };

                Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
            }

            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName()
                                   , "Result1 = {0}", convertImangeFilePath);
            }

            // Callers must check for string.Empty before using the returned path.
            return convertImangeFilePath;
        }

        /// <summary>
        /// アルタネイティブリスト[ヘッダ・フッタ印刷項目]選択時,選択した項目に対して未登録の状態で
        /// フッター画像選択ダイアログ「適用」がクリックされた場合,設定保存画像を格納したドキュメントの
        /// イメージフォルダから引数にあるファイルパスのイメージをすべて削除します
        /// </summary>
        /// <param name="i_useHeaderFooterImageFilePathList">削除対象イメージファイルパス一覧</param>
        internal void DeleteHeaderFooterImageFile(IList<string> i_useHeaderFooterImageFilePathList)
        {
            // There is no logging or try/finally here, and the removal goes through BinderSettings
            // rather than a header/footer data access object.
            Action execAction = () =>
            {
                // The whole path list is handed over in a single call, so the list must not change
                // while the task is using it.
                BinderSettings.DeleteHeaderFooterImageFile(i_useHeaderFooterImageFilePathList);
                return;
            };

            Tasks.CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, execAction);
        }
        #endregion

    }
}
