/*
 * Builds the lists of choices ("alternative items") shown for header/footer settings and detail
 * format settings, and provides the facade's initialization and a few binder operations. The
 * header/footer list builder always adds a None item, one item per preset, an optional
 * user-settings item, and custom, header and footer items, in that order. Two item builders fill
 * in names and icons through AlternativeResourceKeyManager and AlternativeResourceConvertor, and
 * preset texts through m_resourceManager. Initialize must run first, because it stores the desktop
 * document model and the resource manager that the properties and later calls read. Binder calls
 * wrap their work in an Action, pass it to CDtModelTaskFactory.RunNew with the model's
 * TaskScheduler, and read their result from a captured local.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    ///     Facadeの為の抽象基底クラスです。
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region メソッド

        /// <summary>
        ///  ヘッダフッタ設定の代替項目を取得します。
        /// </summary>
        /// <param name="i_alternativeKind">代替の種別</param>
        /// <param name="i_presetItems">ヘッダ/フッタ一覧</param>
        /// <param name="i_userItem">ユーザーヘッダ/フッタ項目</param>
        /// <returns>ヘッダフッタ代替</returns>
        private IList<IDtAlternativeItem> getHeaderFooterAlternaitve(DtAlternativeKind i_alternativeKind, IList<CDtAlternativeItem> i_presetItems, CDtHeaderFooterItemData i_userItem)
        {
            IList<IDtAlternativeItem> items = null;
            items = new List<IDtAlternativeItem>();
            // When i_presetItems is null the method returns an empty list, with no None, user,
            // custom, header or footer entries; all other entries are added only inside this
            // branch.
            if (i_presetItems != null)
            {
                // 「なし」を先頭に追加する
                CDtHeaderFooterAlternativeItem noneKindItem = this.getHeaderFooterAlternaitve(
                    i_alternativeKind, DtHeaderFooterSelectItem.None, 
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    DtHeaderFooterSettingType.Custom);
                // The None item always comes first, built from default parameters with the Custom
                // setting type, ahead of any preset.
                items.Add(noneKindItem);

                foreach (CDtAlternativeItem presetItem in i_presetItems)
                {
                    // Each preset's ID holds its preset data. The explicit cast throws
                    // InvalidCastException if an ID holds some other non-null type, and entries
                    // whose ID is null are skipped below.
                    CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data = (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData)presetItem.ID;
                    if (data == null)
                    {
                        continue;
                    }

                    // Presets keep the order they have in i_presetItems, so the caller's order is
                    // the display order between the None item and the user item.
                    CDtHeaderFooterAlternativeItem alternative = this.getHeaderFooterPresetAlternative(i_alternativeKind, data);
                    items.Add(alternative);
                }

                CDtHeaderFooter headerFooterAttribute = null;
                // Document page header and footer kinds read the document page settings. Every
                // other kind, including the print page kinds, reads the layouted page settings.
                if (i_alternativeKind == DtAlternativeKind.DocumentPageHeader
                    || i_alternativeKind == DtAlternativeKind.DocumentPageFooter)
                {
                    // ドキュメントと章用のヘッダフッタ
                    headerFooterAttribute = (CDtHeaderFooter)this.getDocumentValue(DtAttribute.HeaderFooterDocumentPageSettings);
                }
                else
                {
                    // 見開きと片面用のヘッダフッタ
                    headerFooterAttribute = (CDtHeaderFooter)this.getDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings);
                }
                // The EntireDocument default is always overwritten. Header kinds
                // (DocumentPageHeader, PrintPageHeader) take HeaderSettingType, and any other kind
                // takes FooterSettingType. The custom, header and footer items below therefore
                // carry the document's current setting type.
                DtHeaderFooterSettingType settingType = DtHeaderFooterSettingType.EntireDocument;
                if (i_alternativeKind == DtAlternativeKind.DocumentPageHeader
                    || i_alternativeKind == DtAlternativeKind.PrintPageHeader)
                {
                    // 先行の場合はヘッダ
                    settingType = headerFooterAttribute.HeaderSettingType;
                }
                else
                {
                    // 後行の場合はフッタ
                    settingType = headerFooterAttribute.FooterSettingType;
                }
                // ユーザー設定
                this.addHeaderFooterUserSettingsAlternative(i_alternativeKind, i_presetItems, i_userItem, headerFooterAttribute, ref items);

                // カスタム項目
                CDtHeaderFooterAlternativeItem customKindItem = this.getHeaderFooterAlternaitve(i_alternativeKind, DtHeaderFooterSelectItem.None,
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    settingType);
                // The custom item is built with ItemKind None, just like the first item. It
                // differs from that item only by these blanked names and by its setting type,
                // which comes from the document instead of Custom.
                customKindItem.Name = string.Empty;
                customKindItem.ShortName = string.Empty;
                customKindItem.LongName = string.Empty;
                items.Add(customKindItem);

                // ヘッダ項目
                CDtHeaderFooterAlternativeItem headerKindItem = this.getHeaderFooterAlternaitve(i_alternativeKind, DtHeaderFooterSelectItem.Header,
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    settingType);
                // The header and footer items use default parameters, so their texts, drawing
                // types and images are the defaults; only their names, icons and ItemKind differ.
                items.Add(headerKindItem);

                // フッタ項目
                CDtHeaderFooterAlternativeItem footerKindItem = this.getHeaderFooterAlternaitve(i_alternativeKind, DtHeaderFooterSelectItem.Footer,
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    CDtHeaderFooterAlternativeCreateParameter.GetDefault(),
                    settingType);
                items.Add(footerKindItem);
            }
            // Example: two presets, one with a null ID, and a user item that differs from every
            // preset give None, the valid preset, User, custom, Header, Footer, which is six
            // entries.
            return items;
        }
        /// <summary>
        /// Adds at most one user entry to io_headerFooterAlternative. It is either a new User item
        /// built from the document's current custom header or footer, or a copy of i_userItem when
        /// that content already matches the default area or a preset. The list is changed in place
        /// through the ref parameter.
        /// </summary>
        private void addHeaderFooterUserSettingsAlternative(DtAlternativeKind i_alternativeKind, IList<CDtAlternativeItem> i_presetItems, CDtHeaderFooterItemData i_userItem, CDtHeaderFooter i_headerFooterAttribute, 
            ref IList<IDtAlternativeItem> io_headerFooterAlternative)
        {
            // Despite its name, footerKind holds the header setting type for header kinds and the
            // footer setting type for all other kinds.
            DtHeaderFooterSettingType footerKind = DtHeaderFooterSettingType.EntireDocument;
            CDtHeaderFooterAlternativeCreateParameter leftParameter = CDtHeaderFooterAlternativeCreateParameter.GetDefault();
            CDtHeaderFooterAlternativeCreateParameter centerParameter = CDtHeaderFooterAlternativeCreateParameter.GetDefault();
            CDtHeaderFooterAlternativeCreateParameter rightParameter = CDtHeaderFooterAlternativeCreateParameter.GetDefault();
            CDtHeaderFooterArea headerFooterArea = null;
            CDtHeaderFooterArea attributeData = null;
            // isNewItem starts true. So for any setting type other than Custom, a User item built
            // from these default parameters is appended, tagged with that setting type.
            bool isNewItem = true;

            try
            {
                // ヘッダ/フッタの決定
                if (i_alternativeKind == DtAlternativeKind.DocumentPageHeader
                    || i_alternativeKind == DtAlternativeKind.PrintPageHeader)
                {
                    // 先行
                    headerFooterArea = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Header);
                    // Only the Custom setting type reads the document's entire-document area. For
                    // other types attributeData stays null and the comparison below is not
                    // reached.
                    footerKind = i_headerFooterAttribute.HeaderSettingType;
                    if (footerKind == DtHeaderFooterSettingType.Custom)
                    {
                        attributeData = i_headerFooterAttribute.EntireDocumentHeader;
                    }
                }
                else
                {
                    // 後行
                    headerFooterArea = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Footer);
                    footerKind = i_headerFooterAttribute.FooterSettingType;
                    if (footerKind == DtHeaderFooterSettingType.Custom)
                    {
                        attributeData = i_headerFooterAttribute.EntireDocumentFooter;
                    }
                }

                // For Custom, the document's area is first compared with a freshly created area of
                // the same kind. If the text and drawing type of all three positions are equal, no
                // new User item is needed.
                if (footerKind == DtHeaderFooterSettingType.Custom)
                {
                    // Image ID, file path, scaling type and scale are not part of this comparison;
                    // only text and drawing type decide equality.
                    if (headerFooterArea.Left.Text.Equals(attributeData.Left.Text) && headerFooterArea.Center.Text.Equals(attributeData.Center.Text) && headerFooterArea.Right.Text.Equals(attributeData.Right.Text)
                        && headerFooterArea.Left.DrawingDataType.Equals(attributeData.Left.DrawingDataType) && headerFooterArea.Center.DrawingDataType.Equals(attributeData.Center.DrawingDataType) && headerFooterArea.Right.DrawingDataType.Equals(attributeData.Right.DrawingDataType))
                    {
                        isNewItem = false;
                    } else {

                        #region 差分がある場合
                        {
                            // When the content differs, every attribute of each position is copied
                            // into the three parameters: text, drawing type, image ID, file path,
                            // scaling type and scale. These parameters later build the User item.
                            leftParameter.Text = attributeData.Left.Text;
                            centerParameter.Text = attributeData.Center.Text;
                            rightParameter.Text = attributeData.Right.Text;

                            leftParameter.DrawingType = attributeData.Left.DrawingDataType;
                            centerParameter.DrawingType = attributeData.Center.DrawingDataType;
                            rightParameter.DrawingType = attributeData.Right.DrawingDataType;

                            leftParameter.ImageID = attributeData.Left.ImageID;
                            centerParameter.ImageID = attributeData.Center.ImageID;
                            rightParameter.ImageID = attributeData.Right.ImageID;

                            leftParameter.ImageFilePath = attributeData.Left.ImageFilePath;
                            centerParameter.ImageFilePath = attributeData.Center.ImageFilePath;
                            rightParameter.ImageFilePath = attributeData.Right.ImageFilePath;

                            leftParameter.ImageScalingType = attributeData.Left.ImageScalingType;
                            centerParameter.ImageScalingType = attributeData.Center.ImageScalingType;
                            rightParameter.ImageScalingType = attributeData.Right.ImageScalingType;

                            leftParameter.ImageScale = attributeData.Left.Scale;
                            centerParameter.ImageScale = attributeData.Center.Scale;
                            rightParameter.ImageScale = attributeData.Right.Scale;

                            // Looks for a preset with the same three texts and the same three
                            // drawing types. Images are not compared, so a preset that differs
                            // only in images still counts as a match.
                            foreach (CDtAlternativeItem presetItem in i_presetItems)
                            {
                                CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData data = (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData)presetItem.ID;

                                if (leftParameter.Text.Equals(data.LeftText) && centerParameter.Text.Equals(data.CenterText) && rightParameter.Text.Equals(data.RightText))
                                {
                                    if (leftParameter.DrawingType.Equals(data.LeftDrawingType))
                                    {
                                        if (centerParameter.DrawingType.Equals(data.CenterDrawingType))
                                        {
                                            if (rightParameter.DrawingType.Equals(data.RightDrawingType))
                                            {
                                                // A matching preset already represents the
                                                // document's content, so no User item is built. The
                                                // loop stops at the first match.
                                                isNewItem = false;

                                                // 一致するアイテムがあったら終了
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                // Both areas are disposed in the finally block, so they are released even if a
                // lookup or comparison throws. The parameters built above keep their copied
                // values.
                if (headerFooterArea != null)
                {
                    headerFooterArea.Dispose();
                    headerFooterArea = null;
                }
                if (attributeData != null)
                {
                    attributeData.Dispose();
                    attributeData = null;
                }
            }

            // With isNewItem true, a User item is built from the parameters. Otherwise a copy of
            // i_userItem is added, and nothing is added when i_userItem is null.
            if (isNewItem)
            {
                CDtHeaderFooterAlternativeItem alternative = this.getHeaderFooterAlternaitve(i_alternativeKind, DtHeaderFooterSelectItem.User, leftParameter, centerParameter, rightParameter, footerKind);
                io_headerFooterAlternative.Add(alternative);
            }
            else
            {
                if (i_userItem != null)
                {
                    // The copy is a new item filled field by field from i_userItem, so later
                    // changes to the list entry do not touch i_userItem's own fields.
                    CDtHeaderFooterAlternativeItem userKindItem = new CDtHeaderFooterAlternativeItem();

                    userKindItem.ID = i_userItem.ID;
                    userKindItem.Name = i_userItem.Name;
                    userKindItem.ShortName = i_userItem.ShortName;
                    userKindItem.LongName = i_userItem.LongName;
                    // These casts to BitmapImage throw InvalidCastException if an icon is a
                    // non-null object of another type; null icons pass through.
                    userKindItem.IconSource = (BitmapImage)i_userItem.IconSource;
                    userKindItem.IconSource16 = (BitmapImage)i_userItem.IconSource16;
                    userKindItem.IconSource32 = (BitmapImage)i_userItem.IconSource32;

                    userKindItem.LeftText = i_userItem.LeftText;
                    userKindItem.CenterText = i_userItem.CenterText;
                    userKindItem.RightText = i_userItem.RightText;
                    userKindItem.ItemKind = i_userItem.ItemKind;
                    userKindItem.HeaderFooterSettingType = i_userItem.HeaderFooterSettingType;
                    // The copied item keeps i_userItem's own UserID and setting type, not the
                    // fixed user ID that the User branch assigns in the item builder.
                    userKindItem.UserID = i_userItem.UserID;

                    userKindItem.LeftHeaderFooterDrawingType = i_userItem.LeftHeaderFooterDrawingType;
                    userKindItem.CenterHeaderFooterDrawingType = i_userItem.CenterHeaderFooterDrawingType;
                    userKindItem.RightHeaderFooterDrawingType = i_userItem.RightHeaderFooterDrawingType;

                    userKindItem.LeftImageFilePath = i_userItem.LeftImageFilePath;
                    userKindItem.CenterImageFilePath = i_userItem.CenterImageFilePath;
                    userKindItem.RightImageFilePath = i_userItem.RightImageFilePath;

                    userKindItem.LeftImageID = i_userItem.LeftImageID;
                    userKindItem.CenterImageID = i_userItem.CenterImageID;
                    userKindItem.RightImageID = i_userItem.RightImageID;

                    userKindItem.LeftImageScalingType = i_userItem.LeftImageScalingType;
                    userKindItem.CenterImageScalingType = i_userItem.CenterImageScalingType;
                    userKindItem.RightImageScalingType = i_userItem.RightImageScalingType;

                    userKindItem.LeftImageScale = i_userItem.LeftImageScale;
                    userKindItem.CenterImageScale = i_userItem.CenterImageScale;
                    userKindItem.RightImageScale = i_userItem.RightImageScale;

                    // The copy goes at the current end of the list, which keeps the order set by
                    // the list builder.
                    io_headerFooterAlternative.Add(userKindItem);
                }
            }
        }

        /// <summary>
        ///  ヘッダーフッター設定の代替項目の取得
        /// </summary>
        /// <param name="i_alternativeKind">代替項目の種別</param>
        /// <param name="i_itemKind">項目の種別</param>
        /// <param name="i_leftItemParameter">左項目パラメータ</param>
        /// <param name="i_centerItemParameter">中央項目パラメータ</param>
        /// <param name="i_rightItemParameter">右項目パラメータ</param>
        /// <param name="i_settingType">設定種別</param>
        /// <returns>代替項目</returns>
        private CDtHeaderFooterAlternativeItem getHeaderFooterAlternaitve(DtAlternativeKind i_alternativeKind, DtHeaderFooterSelectItem i_itemKind,
            CDtHeaderFooterAlternativeCreateParameter i_leftItemParameter, CDtHeaderFooterAlternativeCreateParameter i_centerItemParameter, CDtHeaderFooterAlternativeCreateParameter i_rightItemParameter, DtHeaderFooterSettingType i_settingType)
        {
            // item stays null until construction, so the end log records null if the constructor
            // throws.
            CDtHeaderFooterAlternativeItem item = null;

            try
            {
                // The start log records all six arguments in their declared order.
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName("getHeaderFooterAlternaitve"), "Argument1 = {0} : " + "Argument2 = {1} : " + "Argument3 = {2} : " + "Argument4 = {3} : " + "Argument5 = {4} : " + "Argument6 = {5}", i_alternativeKind, i_itemKind, i_leftItemParameter, i_centerItemParameter, i_rightItemParameter, i_settingType);

                item = new CDtHeaderFooterAlternativeItem();

                // リソースのキーを取得し、取得したリソースをアイテムにセット
                int intItemKind = Convert.ToInt32(i_itemKind, CultureInfo.InvariantCulture);
                // The enum value is converted to an int, and that int and the alternative kind
                // select six resource keys: name, short name, long name, icon, small icon and
                // large icon.
                string nameResourceKey = this.AlternativeResourceKeyManager.GetResourceKey(i_alternativeKind, intItemKind);
                string shortNameResourceKey = this.AlternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, intItemKind);
                string longNameResourceKey = this.AlternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, intItemKind);
                string iconResourceKey = this.AlternativeResourceKeyManager.GetIconKey(i_alternativeKind, intItemKind);
                string smallIconResourceKey = this.AlternativeResourceKeyManager.GetSmallIconKey(i_alternativeKind, intItemKind);
                string largeIconResourceKey = this.AlternativeResourceKeyManager.GetLargeIconKey(i_alternativeKind, intItemKind);

                // An empty string is passed where the preset builder passes the preset's name, so
                // non-preset items rely only on the resource keys.
                IDtAlternativeItem retAlternativeItem = this.AlternativeResourceConvertor.ConvertAlternativeItem(intItemKind, string.Empty, nameResourceKey, shortNameResourceKey, longNameResourceKey, iconResourceKey, smallIconResourceKey, largeIconResourceKey);
                item.ID = retAlternativeItem.ID;
                item.Name = retAlternativeItem.Name;
                item.ShortName = retAlternativeItem.ShortName;
                item.LongName = retAlternativeItem.LongName;
                item.IconSource = retAlternativeItem.IconSource;
                item.IconSource16 = retAlternativeItem.IconSource16;
                item.IconSource32 = retAlternativeItem.IconSource32;

                // 文字列をアイテムにセット
                item.LeftText = i_leftItemParameter.Text;
                // Texts come straight from the parameters. With default parameters the item has
                // whatever text GetDefault supplies.
                item.CenterText = i_centerItemParameter.Text;
                item.RightText = i_rightItemParameter.Text;
                item.ItemKind = i_itemKind;

                // ユーザー設定の場合、固定のユーザIDを持つ
                if (i_itemKind == DtHeaderFooterSelectItem.User)
                {
                    // User items get one fixed UserID and None items another. Header and Footer
                    // items leave UserID unset.
                    item.UserID = "GL_BND_0073_0045";
                }
                else if (i_itemKind == DtHeaderFooterSelectItem.None)
                {
                    item.UserID = "GL_BND_0073_0044";
                }

                // 描画タイプをアイテムにセット
                item.LeftHeaderFooterDrawingType = i_leftItemParameter.DrawingType;
                // Drawing type, image ID, file path, scaling type and scale are copied per
                // position from the matching left, center or right parameter.
                item.CenterHeaderFooterDrawingType = i_centerItemParameter.DrawingType;
                item.RightHeaderFooterDrawingType = i_rightItemParameter.DrawingType;

                item.LeftImageID = i_leftItemParameter.ImageID;
                item.CenterImageID = i_centerItemParameter.ImageID;
                item.RightImageID = i_rightItemParameter.ImageID;

                item.LeftImageFilePath = i_leftItemParameter.ImageFilePath;
                item.CenterImageFilePath = i_centerItemParameter.ImageFilePath;
                item.RightImageFilePath = i_rightItemParameter.ImageFilePath;

                item.LeftImageScalingType = i_leftItemParameter.ImageScalingType;
                item.CenterImageScalingType = i_centerItemParameter.ImageScalingType;
                item.RightImageScalingType = i_rightItemParameter.ImageScalingType;

                item.LeftImageScale = i_leftItemParameter.ImageScale;
                item.CenterImageScale = i_centerItemParameter.ImageScale;
                item.RightImageScale = i_rightItemParameter.ImageScale;

                // The setting type is stored as given; callers pass Custom for the first None item
                // and the document's setting type for the custom, header and footer items.
                item.HeaderFooterSettingType = i_settingType;
            }
            finally
            {
                // The end log runs even when an exception escapes, recording item as null or
                // partly filled.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName("getHeaderFooterAlternaitve"), "Return = {0}", item);
            }

            return item;
        }

        /// <summary>
        ///  ヘッダーフッター設定のプリセットの代替項目の取得
        /// </summary>
        /// <param name="i_alternativeKind">代替項目の種別</param>
        /// <param name="i_data">データ</param>
        /// <returns>代替項目</returns>
        private CDtHeaderFooterAlternativeItem getHeaderFooterPresetAlternative(DtAlternativeKind i_alternativeKind, CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData i_data)
        {
            CDtHeaderFooterAlternativeItem item = null;

            try
            {
                // The start log records the alternative kind and the preset data before any field
                // of i_data is read.
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade.getHeaderFooterPresetAlternative", "Argument1 = {0} : " + "Argument2 = {1}", i_alternativeKind, i_data);

                item = new CDtHeaderFooterAlternativeItem();

                // リソースのキーを取得し、取得したリソースをアイテムにセット
                int itemKind = Convert.ToInt32(DtHeaderFooterSelectItem.Preset, CultureInfo.InvariantCulture);
                // Name is blanked here and then overwritten from the converted item a few lines
                // below.
                item.Name = string.Empty;
                // The preset's NameUID serves as the name, short name and long name resource key.
                // The plain icon key is empty, and the 16 and 32 pixel icons use the preset's own
                // image keys.
                IDtAlternativeItem retAlternativeItem = this.AlternativeResourceConvertor.ConvertAlternativeItem(itemKind, i_data.Name, i_data.NameUID, i_data.NameUID, i_data.NameUID, string.Empty, i_data.Image16Key, i_data.Image32Key);
                item.ID = retAlternativeItem.ID;
                item.Name = retAlternativeItem.Name;
                item.ShortName = retAlternativeItem.ShortName;
                item.LongName = retAlternativeItem.LongName;
                item.IconSource = retAlternativeItem.IconSource;
                item.IconSource16 = retAlternativeItem.IconSource16;
                item.IconSource32 = retAlternativeItem.IconSource32;

                // プリセット用の文字列をアイテムにセット
                item.LeftText = string.Empty;
                // Text rule: with a non-empty UID the resource is looked up, and if the result
                // converts to null or empty the preset's literal text is used; with an empty UID
                // the literal text is used directly. Example: if the lookup returns null,
                // Convert.ToString gives an empty string, so LeftText falls back to
                // i_data.LeftText.
                if (!string.IsNullOrEmpty(i_data.LeftTextUID))
                {
                    item.LeftText = Convert.ToString(this.m_resourceManager.FindResource(i_data.LeftTextUID), CultureInfo.CurrentCulture);
                    if (string.IsNullOrEmpty(item.LeftText))
                    {
                        // リソースファイルに無いため代用文字列を取得
                        item.LeftText = i_data.LeftText;
                    }
                }
                else
                {
                    // リソースファイルに無いため代用文字列を取得
                    item.LeftText = i_data.LeftText;
                }

                item.CenterText = string.Empty;
                // The center text follows the same UID-then-literal rule as the left text.
                if (!string.IsNullOrEmpty(i_data.CenterTextUID))
                {
                    item.CenterText = Convert.ToString(this.m_resourceManager.FindResource(i_data.CenterTextUID), CultureInfo.CurrentCulture);
                    if (string.IsNullOrEmpty(item.CenterText))
                    {
                        // リソースファイルに無いため代用文字列を取得
                        item.CenterText = i_data.CenterText;
                    }
                }
                else
                {
                    // リソースファイルに無いため代用文字列を取得
                    item.CenterText = i_data.CenterText;
                }

                item.RightText = string.Empty;
                // The right text follows the same UID-then-literal rule as the left text.
                if (!string.IsNullOrEmpty(i_data.RightTextUID))
                {
                    item.RightText = Convert.ToString(this.m_resourceManager.FindResource(i_data.RightTextUID), CultureInfo.CurrentCulture);
                    if (string.IsNullOrEmpty(item.RightText))
                    {
                        // リソースファイルに無いため代用文字列を取得
                        item.RightText = i_data.RightText;
                    }
                }
                else
                {
                    // リソースファイルに無いため代用文字列を取得
                    item.RightText = i_data.RightText;
                }

                // Presets are tagged as Preset with the Custom setting type, and their NameUID
                // doubles as UserID.
                item.ItemKind = DtHeaderFooterSelectItem.Preset;

                item.UserID = i_data.NameUID;

                item.HeaderFooterSettingType = DtHeaderFooterSettingType.Custom;

                // 描画タイプをアイテムにセット
                item.LeftHeaderFooterDrawingType = i_data.LeftDrawingType;
                // Drawing types come straight from the preset data, with no resource lookup.
                item.CenterHeaderFooterDrawingType = i_data.CenterDrawingType;
                item.RightHeaderFooterDrawingType = i_data.RightDrawingType;

                // ユーザー以外を選択したときは下記のリソースがないものとする
                item.LeftImageFilePath = string.Empty;
                item.CenterImageFilePath = string.Empty;
                item.RightImageFilePath = string.Empty;

                // Presets carry no image: file paths are empty, image IDs are Guid.Empty, scaling
                // is None and scales are 0.
                item.LeftImageID = Guid.Empty;
                item.CenterImageID = Guid.Empty;
                item.RightImageID = Guid.Empty;

                item.LeftImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
                item.CenterImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;
                item.RightImageScalingType = CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.None;

                item.LeftImageScale = 0;
                item.CenterImageScale = 0;
                item.RightImageScale = 0;
            }
            finally
            {
                // The end log runs even on failure, recording item as null or partly filled.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade.getHeaderFooterPresetAlternative", "Return = {0}", item);
            }

            return item;
        }

        /// <summary>
        /// 明細書タイプの代替項目リストの取得
        /// </summary>
        /// <param name="i_alternativeKind">代替項目の種別</param>
        /// <returns>代替項目リスト</returns>
        private ObservableCollection<CDtPrintSettingsBasicItemData> getDetailFormatAlternative(DtAlternativeKind i_alternativeKind)
        {
            ObservableCollection<CDtPrintSettingsBasicItemData> retAlternativeItems = null;
            // The document's alternatives for this kind supply the IDs, and each ID is turned into
            // an int that selects resource keys.
            IList<CDtAlternativeItem> alternativeItems = this.getDocumentAlternative(i_alternativeKind);
            retAlternativeItems = new ObservableCollection<CDtPrintSettingsBasicItemData>();

            foreach (CDtAlternativeItem alternativeItem in alternativeItems)
            {
                // Convert.ToInt32 throws if an ID cannot be converted, which stops the whole list
                // build.
                int intItemKind = Convert.ToInt32(alternativeItem.ID, CultureInfo.InvariantCulture);
                string nameResourceKey = this.AlternativeResourceKeyManager.GetResourceKey(i_alternativeKind, intItemKind);
                string shortNameResourceKey = this.AlternativeResourceKeyManager.GetShortNameResourceKey(i_alternativeKind, intItemKind);
                string longNameResourceKey = this.AlternativeResourceKeyManager.GetLongNameResourceKey(i_alternativeKind, intItemKind);
                // An entry is kept if at least one of its three keys is non-empty. Its other names
                // may then come out empty.
                if (!string.IsNullOrEmpty(nameResourceKey) || !string.IsNullOrEmpty(shortNameResourceKey) || !string.IsNullOrEmpty(longNameResourceKey))
                {
                    CDtPrintSettingsBasicItemData alternative = new CDtPrintSettingsBasicItemData();

                    // The stored ID is the converted int, not the original ID object from the
                    // document alternative.
                    alternative.ID = intItemKind;
                    // Each found resource is turned into a string with the current culture;
                    // Convert.ToString turns a null result into an empty string.
                    alternative.Name = Convert.ToString(this.m_resourceManager.FindResource(nameResourceKey), CultureInfo.CurrentCulture);
                    alternative.ShortName = Convert.ToString(this.m_resourceManager.FindResource(shortNameResourceKey), CultureInfo.CurrentCulture);
                    alternative.LongName = Convert.ToString(this.m_resourceManager.FindResource(longNameResourceKey), CultureInfo.CurrentCulture);

                    retAlternativeItems.Add(alternative);
                }
            }

            // The collection is always non-null. It is empty when no alternative has any name key.
            return retAlternativeItems;
        }
        #endregion

        #region ヘルパーメソッド

        /// <summary>
        ///     ヘッダーフッター設定リストの取得
        /// </summary>
        /// <returns>ヘッダーフッター設定リスト</returns>
        /// <remarks>
        ///     ヘッダーフッター設定リストから、カスタム設定一覧を取得する
        /// </remarks>
        private static IList<KeyValuePair<Guid, string>> getHeaderFooterCutomSettingsList()
        {
            // The static data access call is wrapped with start and end logs. The logs run in
            // finally, so the end log is written even if the call throws.
            IList<KeyValuePair<Guid, string>> retHeaderFooterList = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtModelFacade." + CIwLogger.GetMethodName("getHeaderFooterCutomSettingsList"));
                // Returns id/name pairs for the custom header/footer settings, as the data access
                // object supplies them.
                retHeaderFooterList = CDtExtraHeaderFooterDataAccessObject.GetHeaderFooterCustomSettingsIdNameList();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtModelFacade." + CIwLogger.GetMethodName("getHeaderFooterCutomSettingsList"));
            }

            return retHeaderFooterList;
        }

        #endregion
        /// <summary>
        ///     バックグラウンドインポートのビュー更新完了を通知します。
        /// </summary>
        internal void NotifyViewUpdateCompletedForBackgroundImport()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.NotifyViewUpdateCompletedForBackgroundImport");

                // The notification is forwarded to the binder document inside an action. The
                // binder document is resolved only when the action runs.
                Action action = (Action)(() => this.BinderDocumentEdit.NotifyViewUpdateCompletedForBackgroundImport());

                // The action runs through the model's task scheduler, like the other binder calls
                // here.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.NotifyViewUpdateCompletedForBackgroundImport");
            }
        }
        #region フィールド

        /// <summary>
        ///     デスクトップドキュメント
        /// </summary>
        protected CDtDesktopDocumentModel DesktopDocumentModel
        {
            // Returns the model stored by Initialize; before Initialize it is null.
            get { return this._desktopDocumentModel; }
        }

        #endregion

        #region プロパティ

        /// <summary>
        ///     バインダードキュメント取得(編集)
        /// </summary>
        /// <value>
        ///     バインダードキュメント取得(編集)
        /// </value>
        /// <remarks>
        ///     保持しているドキュメントインスタンスから編集用バインダードキュメントのインスタンスを取得します。
        /// </remarks>
        private IDtBinderDocument BinderDocumentEdit
        {
            // Not cached: every access asks the desktop document model again. Before Initialize it
            // throws NullReferenceException.
            get { return this._desktopDocumentModel.GetBinderDocument(); }
        }

        /// <summary>
        ///     バインダークラスのインスタンスを取得します。
        /// </summary>
        /// <value>
        ///     バインダークラスインスタンス取得プロパティ
        /// </value>
        /// <remarks>
        ///     ドキュメントからバインダークラスのインスタンスを取得します。
        /// </remarks>
        private IDtBinderDocumentCore BinderSettings
        {
            get
            {
                // Returns null when either the binder document or its interface getter is null, so
                // callers can test for null instead of catching.
                IDtBinderDocumentCore retBinder = null;

                if (this.BinderDocumentEdit != null)
                {
                    IDtBinderInterfaceGetter binderGetter = this.BinderDocumentEdit.GetBinderInterfaceCoreGetter();
                    if (binderGetter != null)
                    {
                        retBinder = binderGetter.GetBinderDocumentCore();
                    }
                }

                return retBinder;
            }
        }

        /// <summary>
        ///     Extraインスタンスを取得します。
        /// </summary>
        /// <value>
        ///     Extraの操作オブジェクト。<br/>
        /// </value>
        /// <remarks>
        ///     ドキュメントから取得したExtraDataをラップしたオブジェクトを生成し返却します。
        /// </remarks>
        private CDtExtraDataAccessObject ExtraDataAccessObject
        {
            get
            {
                // Created on first access and cached. Later accesses return the same object
                // without asking the binder document again; if the getter yields null, the next
                // access tries again.
                if (this._extraDataAccessObject == null)
                {
                    IDtExtraDataAccessObjectGetter getter = this.BinderDocumentEdit.GetExtraDataAccessObjectGetter();
                    this._extraDataAccessObject = getter.GetExtraDataAccessObject();
                }

                return this._extraDataAccessObject;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        ///     Facadeクラスの初期化を行います。
        /// </summary>
        /// <param name="i_commonStatusViewModel">表示用共通ViewModel</param>
        /// <param name="i_resourceManager">リソースマネージャ</param>
        internal void Initialize(Integrate.Editor.ViewModel.CDtCommonStatusViewModel i_commonStatusViewModel, CDtResourceManager i_resourceManager)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.Initialize", "Argument1 = {0} : " + "Argument2 = {1}", i_commonStatusViewModel, i_resourceManager);

                // Both arguments are checked before any field is assigned, so a null argument
                // leaves the facade unchanged.
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }

                if (i_resourceManager == null)
                {
                    throw new ArgumentNullException("i_resourceManager");
                }

                // The document view model is cast to CDtOutputDocumentViewModel.
                // InvalidCastException is thrown for any other type, before either field is set.
                this._desktopDocumentModel = ((Integrate.Editor.ViewModel.CDtOutputDocumentViewModel)i_commonStatusViewModel.DocumentViewModel).DocumentModel;

                // m_resourceManager is read by the preset and detail-format builders for text
                // lookups, so those calls depend on Initialize having run.
                this.m_resourceManager = i_resourceManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.Initialize");
            }
        }

        /// <summary>
        ///     バインダーの設定が存在するかを確認します。
        /// </summary>
        /// <returns>存在しない場合は偽、それ以外は真を返却</returns>
        public bool IsExistBinderSettings()
        {
            bool isExist = false;

            // The check runs on the model's task scheduler. The return value is whatever the
            // action has written into isExist, which is false if nothing was written.
            Action action = (Action)(() => isExist = (this.BinderSettings != null));
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return isExist;
        }

        /// <summary>
        ///     バインダー印刷用ファイルを準備します。
        /// </summary>
        /// <returns>バインダー印刷ファイルの準備が成功した場合は真、失敗した場合は偽を返却</returns>
        /// <remarks>
        ///     バインダー印刷ファイルの準備を行います。
        /// </remarks>
        public bool PrepareBinderFile()
        {
            bool prepareCompleted = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.PrepareBinderFile");

                Action action = (Action)(() =>
                {
                    // An empty default chapter name is filled from an application resource before
                    // preparing. The "as string" cast gives null if that resource is not a string.
                    if (string.IsNullOrEmpty(this.BinderDocumentEdit.DefaultChapterName))
                    {
                        this.BinderDocumentEdit.DefaultChapterName = System.Windows.Application.Current.FindResource("GL_ITE_0001_0006") as string;
                    }

                    // The result of the binder document's own preparation is the value returned,
                    // read from the captured local after RunNew.
                    prepareCompleted = this.BinderDocumentEdit.PrepareBinderFile();
                });
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // The end log records prepareCompleted, which stays false if the action threw or
                // did not write it.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.PrepareBinderFile", "Return = {0}", prepareCompleted);
            }

            return prepareCompleted;
        }

        /// <summary>
        ///     バインダー印刷ファイルのプリンタ名を応答する
        /// </summary>
        /// <returns>プリンター名称</returns>
        public string GetPrinterName()
        {
            // printerName starts as an empty string and is returned as it is if the action does
            // not write it.
            string printerName = string.Empty;

            Action action = (Action)(() => printerName = this.DesktopDocumentModel.GetPrinterName());
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, action);

            return printerName;
        }
        #endregion
    }
}
