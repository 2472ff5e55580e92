/*
 * Fills and selects the page-settings choices for the header, footer and stamp controls from the
 * document's current settings. SetItemsHeaderFooter rebuilds a header/footer control's list by
 * copying each alternative item into a new item data object. The SelectedItemOf methods then force
 * one entry of a control to be selected; header/footer selection matches items against the
 * document's area field by field. GetHeaderFooterArea and GetHeaderFooterSettingType map a
 * page-settings key to the header or footer side of the document, giving values of the types
 * SelectedItemOfHeaderFooter takes, and GetUserItem returns a copy of the entire-document entry.
 * The class holds no state, and each public method logs a start entry and writes its end entry in
 * a finally block.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    ///  ページ設定エレメント素材を操作するのヘルパークラスです。
    /// </summary>
    internal static class CDtPageSettingsElementHelper
    {
        //--------------------------------------------------------------------------------
        //	[Field]
        //--------------------------------------------------------------------------------

        /// <summary>
        /// Log出力ファイル内のクラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtPageSettingsElementHelper";

        //--------------------------------------------------------------------------------
        //	[Method]
        //--------------------------------------------------------------------------------
        #region SetItems..
        /// <summary>
        /// ヘッダー、フッター素材一覧に代替テキスト素材を設定します。
        /// </summary>
        /// <param name="i_headerFooterControl"> SelectableControlData</param>
        /// <param name="i_items">代替テキストデータリスト</param>
        public static void SetItemsHeaderFooter(
                  CDtSelectableControlData<CDtHeaderFooterItemData> i_headerFooterControl
                , IList<IDtAlternativeItem> i_items)
        {
            // The argument checks run before the try block, so a null argument is logged as an
            // error and thrown without any start or end entry being written.
            if (i_headerFooterControl == null)
            {
                var argException = new ArgumentNullException("i_headerFooterControl");
                // The exception's message is logged first, and then the same ArgumentNullException
                // is thrown to the caller.
                CDtDefines.Logger.LogError("{0}",argException.Message);
                throw argException;
            }
            // Both arguments are required, but an empty list is allowed and simply leaves the
            // control with no items.
            if (i_items == null)
            {
                var argException = new ArgumentNullException("i_items");
                CDtDefines.Logger.LogError("{0}", argException.Message);
                throw argException;
            }

            try
            {
                // Items are cleared before copying, so existing entries are replaced, not merged;
                // if a copy throws part way, the control keeps only the entries added up to that
                // point.
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.SetItemsHeaderFooter",
                    "Argument1 = {0} : Argument2 = {1}", i_headerFooterControl, i_items);

                // CateUIに設定するリスト初期化
                i_headerFooterControl.Items.Clear();

                // CateUIに設定する値
                foreach (CDtHeaderFooterAlternativeItem item in i_items)
                {
                    // HeaderFooterコントロールにSerchItemの値を設定する。
                    CDtHeaderFooterItemData newItemData = new CDtHeaderFooterItemData();
                    // The foreach casts each element of i_items to CDtHeaderFooterAlternativeItem,
                    // so an element of another IDtAlternativeItem type throws
                    // InvalidCastException. Text, drawing type, image path, image ID, scale and
                    // scaling type are copied for each of the left, center and right positions.
                    newItemData.ID = item.ID;
                    newItemData.Name = item.Name;
                    newItemData.ShortName = item.ShortName;
                    newItemData.LongName = item.LongName;
                    newItemData.LeftText = item.LeftText;
                    newItemData.LeftHeaderFooterDrawingType = item.LeftHeaderFooterDrawingType;
                    newItemData.LeftImageFilePath = item.LeftImageFilePath;
                    newItemData.LeftImageID = item.LeftImageID;
                    newItemData.LeftImageScale = item.LeftImageScale;
                    newItemData.LeftImageScalingType = item.LeftImageScalingType;
                    newItemData.CenterText = item.CenterText;
                    newItemData.CenterHeaderFooterDrawingType = item.CenterHeaderFooterDrawingType;
                    newItemData.CenterImageFilePath = item.CenterImageFilePath;
                    newItemData.CenterImageID = item.CenterImageID;
                    newItemData.CenterImageScale = item.CenterImageScale;
                    newItemData.CenterImageScalingType = item.CenterImageScalingType;
                    newItemData.RightText = item.RightText;
                    newItemData.RightHeaderFooterDrawingType = item.RightHeaderFooterDrawingType;
                    newItemData.RightImageFilePath = item.RightImageFilePath;
                    newItemData.RightImageID = item.RightImageID;
                    newItemData.RightImageScale = item.RightImageScale;
                    newItemData.RightImageScalingType = item.RightImageScalingType;
                    newItemData.IconSource = item.IconSource;
                    newItemData.IconSource16 = item.IconSource16;
                    newItemData.IconSource32 = item.IconSource32;
                    // ItemKey comes from the target control, not from the source item, so every
                    // item added here carries the key of the control it is added to.
                    newItemData.ItemKey = i_headerFooterControl.ItemKey;
                    newItemData.ItemKind = item.ItemKind;
                    newItemData.HeaderFooterSettingType = item.HeaderFooterSettingType;

                    // An item whose Name, ShortName and LongName are all null or empty becomes a
                    // separator; for example Name "" and ShortName null with LongName "A4" still
                    // gives a regular entry, since one non-empty name is enough.
                    if (string.IsNullOrEmpty(item.Name) &&
                        string.IsNullOrEmpty(item.ShortName) &&
                        string.IsNullOrEmpty(item.LongName))
                        newItemData.IsSeparator = true;
                    else
                        newItemData.IsSeparator = false;

                    // UserID is copied only when non-empty; otherwise the new item keeps whatever
                    // value its constructor gives it.
                    if (!string.IsNullOrEmpty(item.UserID))
                        newItemData.UserID = item.UserID;
                    // Itemを追加
                    i_headerFooterControl.Items.Add(newItemData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.SetItemsHeaderFooter");
            }
        }
        #endregion

        #region SelectedItemOf..

        /// <summary>
        ///  アクティブドキュメントの設定値に合わせ、HeaderFooterの素材アイテムを選択します。
        ///  登録タイプごとの選択
        ///  １)　Preset : HeaderFooterコントロールの値からマッチするプリセットの素材アイテム
        ///  ２)　User : 全体ヘッダ、フッタタイプアイテム
        /// </summary>
        /// <param name="i_itemsControlData">  素材アイテムコレクション</param>
        /// <param name="i_headerFooterArea">  文書データのページヘッダ、またはページフッタ </param>
        /// <param name="i_type"> 文書データのページヘッダ、ページフッタの登録タイプ </param>
        public static void SelectedItemOfHeaderFooter(
            CDtSelectableControlData<CDtHeaderFooterItemData> i_itemsControlData,
            CDtHeaderFooterArea i_headerFooterArea,
            DtHeaderFooterSettingType i_type)
        {
            try
            {
                // The second argument is logged as a fixed type name, not as the area object
                // itself.
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.SelectedItemOfHeaderFooter",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_itemsControlData, "CDtHeaderFooterArea", i_type);

                // Unlike the other public methods, a null control is not an error here: the method
                // returns quietly, and because the check sits inside try the end entry is still
                // logged.
                if (i_itemsControlData == null)
                {
                    return;
                }

                //ヘッダー、フッターの登録タイプがPresetのときは、
                //ヘッダー、フッターの設定情報とマッチする素材アイテムを選択する
                if (i_type.Equals(DtHeaderFooterSettingType.EntireDocument))
                {
                    // For EntireDocument the first item whose area settings all match the
                    // document's area is selected. If none matches, the current selection is left
                    // as it is. i_headerFooterArea and the items must be non-null whenever the
                    // control has items, since the comparison reads their members.
                    foreach (CDtHeaderFooterItemData item in i_itemsControlData.Items)
                    {
                        if (isEqualsHeaderFooterAreaAndHeaderFooterItem(i_headerFooterArea, item))
                        {
                            i_itemsControlData.CoerceSelectItem(item);
                            // Returning right after selecting keeps the first match; later items
                            // with the same settings are never chosen.
                            return;
                        }
                    }
                }

                //ヘッダー、フッターの登録タイプがUserのときは、
                //全体フッター、ヘッダータイプの素材アイテムを選択する
                else if (i_type.Equals(DtHeaderFooterSettingType.Custom))
                {
                    // For Custom, the first item whose ItemKind is Entire is selected, and nothing
                    // is selected if no such item exists. Any setting type other than
                    // EntireDocument or Custom, such as None, changes nothing.
                    CDtHeaderFooterItemData selectedItem = null;
                    foreach (var item in i_itemsControlData.Items)
                    {
                        if (item.ItemKind.Equals(DtHeaderFooterSelectItem.Entire))
                        {
                            selectedItem = item;
                            break;
                        }
                    }
                    if (selectedItem != null)
                        i_itemsControlData.CoerceSelectItem(selectedItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.SelectedItemOfHeaderFooter");
            }
        }

        /// <summary>
        ///   スタンプアイテムを選択します。
        /// </summary>
        /// <param name="i_itemsControlData">  スタンプアイテムリスト情報 </param>
        /// <param name="i_stampManager"> スタンプマネージャー </param>
        /// <param name="i_selectedStampList"> 設定されているStamp情報リスト </param>
        public static void SelectedItemOfStamp(
            CDtSelectableControlData<CDtStampItemData> i_itemsControlData,
            CDtStampManager i_stampManager,
            ObservableCollection<CDtStampItemData> i_selectedStampList)
        {
            // Only the stamp list is required; a null control makes the method do nothing beyond
            // logging.
            if (i_selectedStampList == null)
            {
                var argException = new ArgumentNullException("i_selectedStampList");
                CDtDefines.Logger.LogError("{0}", argException.Message);
                throw argException;
            }
            try
            {
                // The start entry logs the three parameter types as fixed strings rather than the
                // argument values.
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.SelectedItemOfStamp", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtSelectableControlData<CDtStampItemData>", "CDtStampManager", "ObservableCollection<CDtStampItemData>");

                if (i_itemsControlData != null)
                {
                    //文書に設定されているスタンプが一つの場合一致する素材アイテムを選択する
                    if (i_selectedStampList.Count == 1)
                    {
                        // With exactly one stamp, its Stamp.Id is compared with each item's
                        // Stamp.Id through Equals, so every item checked needs a non-null Stamp
                        // and Id.
                        string searchID = i_selectedStampList.First().Stamp.Id;

                        foreach (CDtStampItemData item in i_itemsControlData.Items)
                        {
                            if (item.Stamp.Id.Equals(searchID))
                            {
                                i_itemsControlData.CoerceSelectItem(item);
                                return;
                            }
                        }
                    }
                    //文書に設定されているスタンプが複数の場合
                    //スタンプタイプ(ユーザデータ)のアイテムを選択する
                    else if (i_selectedStampList.Count > 1)
                    {
                        // With two or more stamps, for example a list of three, the first item of
                        // kind User is selected regardless of which stamps they are.
                        foreach (CDtStampItemData item in i_itemsControlData.Items)
                        {
                            if (item.StampKind.Equals(CDtStampItemData.DtStampKind.User))
                            {
                                i_itemsControlData.CoerceSelectItem(item);
                                return;
                            }
                        }
                    }
                    //文書に設定されているスタンプがない場合
                    //スタンプタイプ(None)のアイテムを選択する
                    else
                    {
                        // With an empty list the first item of kind None is selected. In all three
                        // branches, when no item qualifies the selection is left unchanged.
                        foreach (CDtStampItemData item in i_itemsControlData.Items)
                        {
                            if (item.StampKind.Equals(CDtStampItemData.DtStampKind.None))
                            {
                                i_itemsControlData.CoerceSelectItem(item);
                                return;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.SelectedItemOfStamp");
            }
        }
        #endregion

        #region HeaderFooterAreaであるかのチェック
        /// <summary>
        /// Userタイプのアイテムを取得します
        /// </summary>
        /// <param name="i_headerFooterControl">ヘッダーフッター素材アイテムコレクション</param>
        /// <returns>UserTypeの素材アイテム</returns>
        public static CDtHeaderFooterItemData GetUserItem(
            CDtSelectableControlData<CDtHeaderFooterItemData> i_headerFooterControl)
        {
            // Same argument rule as SetItemsHeaderFooter: a null control is logged and thrown
            // before the start entry.
            if (i_headerFooterControl == null)
            {
                var argException = new ArgumentNullException("i_headerFooterControl");
                CDtDefines.Logger.LogError("{0}", argException.Message);
                throw argException;
            }

            // Stays null when no item of kind Entire is found, and null is then what the caller
            // receives.
            CDtHeaderFooterItemData userItem = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.GetUserItem",
                    "Argument1 = {0}", "CDtSelectableControlData<CDtHeaderFooterItemData>");

                // Null entries in the collection are skipped rather than dereferenced.
                foreach (var item in i_headerFooterControl.Items)
                {
                    if (item == null)
                        continue;

                    if (item.ItemKind.Equals(DtHeaderFooterSelectItem.Entire))
                    {
                        // A new instance is built field by field from the first Entire item, so
                        // setting properties on the returned object does not change the item held
                        // by the control.
                        userItem = new CDtHeaderFooterItemData();

                        userItem.ID = item.ID;
                        userItem.Name = item.Name;
                        userItem.ShortName = item.ShortName;
                        userItem.LongName = item.LongName;
                        userItem.LeftText = item.LeftText;
                        userItem.LeftHeaderFooterDrawingType = item.LeftHeaderFooterDrawingType;
                        userItem.LeftImageFilePath = item.LeftImageFilePath;
                        userItem.LeftImageID = item.LeftImageID;
                        userItem.LeftImageScalingType = item.LeftImageScalingType;
                        userItem.LeftImageScale = item.LeftImageScale;
                        userItem.CenterText = item.CenterText;
                        userItem.CenterHeaderFooterDrawingType = item.CenterHeaderFooterDrawingType;
                        userItem.CenterImageFilePath = item.CenterImageFilePath;
                        userItem.CenterImageID = item.CenterImageID;
                        userItem.CenterImageScalingType = item.CenterImageScalingType;
                        userItem.CenterImageScale = item.CenterImageScale;
                        userItem.RightText = item.RightText;
                        userItem.RightHeaderFooterDrawingType = item.RightHeaderFooterDrawingType;
                        userItem.RightImageFilePath = item.RightImageFilePath;
                        userItem.RightImageID = item.RightImageID;
                        userItem.RightImageScalingType = item.RightImageScalingType;
                        userItem.RightImageScale = item.RightImageScale;
                        // Unlike SetItemsHeaderFooter, ItemKey, IsSeparator and UserID are taken
                        // from the source item as they are, not derived or filtered.
                        userItem.ItemKey = item.ItemKey;
                        userItem.ItemKind = item.ItemKind;
                        userItem.IsSeparator = item.IsSeparator;
                        userItem.UserID = item.UserID;
                        userItem.HeaderFooterSettingType = item.HeaderFooterSettingType;
                        userItem.IconSource = item.IconSource;
                        userItem.IconSource16 = item.IconSource16;
                        userItem.IconSource32 = item.IconSource32;
                        // The break keeps the first Entire item; any later ones are ignored.
                        break;
                    }
                }

                // Returning inside try still runs the finally block, so the end entry is written
                // after the return value is fixed.
                return userItem;
            }

            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.GetUserItem");
            }
        }

        /// <summary>
        ///   ヘッダー・フッター情報から、素材HeaderFooterControlで表示するためのCDtHeaderFooterAreaオブジェクトを
        ///   取得し返します。
        /// </summary>
        /// <param name="i_headerFooter"> Documentに設定されているヘッダー・フッター情報オブジェクト </param>
        /// <param name="i_key">  ページ設定キー ( ページヘッダー、ページフッター ) </param>
        /// <returns> 素材HeaderFooterControlで表示するためのCDtHeaderFooterAreaオブジェクト </returns>
        public static CDtHeaderFooterArea GetHeaderFooterArea(CDtHeaderFooter i_headerFooter, DtBindingSourceKey i_key)
        {
            // Casting to object makes this a plain reference check, bypassing any == operator
            // CDtHeaderFooter may define.
            if ((object)i_headerFooter == null)
            {
                var argException = new ArgumentNullException("i_headerFooter");
                CDtDefines.Logger.LogError("{0}", argException.Message);
                throw argException;
            }

            // Any key other than the four header and footer keys leaves this null, and null is
            // returned.
            CDtHeaderFooterArea headerFooterArea = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.GetHeaderFooterArea",
                    "Argument1 = {0} : Argument2 = {1}", i_headerFooter, i_key);

                // Print and manuscript keys share the same areas: both header keys map to
                // EntireDocumentHeader and both footer keys map to EntireDocumentFooter.
                if (i_key.Equals(DtBindingSourceKey.PrintPgaeHeader) ||
                    i_key.Equals(DtBindingSourceKey.ManuscriptPgaeHeader))
                {
                    headerFooterArea = i_headerFooter.EntireDocumentHeader;
                    // The early return inside try still runs finally, which logs the value already
                    // stored in headerFooterArea.
                    return headerFooterArea;
                }
                else if (i_key.Equals(DtBindingSourceKey.PrintPgaeFooter) ||
                    i_key.Equals(DtBindingSourceKey.ManuscriptPgaeFooter))
                {
                    headerFooterArea = i_headerFooter.EntireDocumentFooter;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.GetHeaderFooterArea",
                    "Return = {0}", headerFooterArea);
            }

            return headerFooterArea;
        }

        /// <summary>
        ///   ヘッダー・フッター情報から、ページ設定キーに対応するヘッダー、フッターの登録タイプを
        ///   取得し返します。
        /// </summary>
        /// <param name="i_headerFooter"> Documentに設定されているヘッダー・フッター情報オブジェクト </param>
        /// <param name="i_key">  ページ設定キー ( ページヘッダー、ページフッター ) </param>
        /// <returns> ヘッダー、またはフッターの登録タイプ </returns>
        public static DtHeaderFooterSettingType GetHeaderFooterSettingType(CDtHeaderFooter i_headerFooter, DtBindingSourceKey i_key)
        {
            // As in GetHeaderFooterArea, the object cast forces a reference null check.
            if ((object)i_headerFooter == null)
            {
                var argException = new ArgumentNullException("i_headerFooter");
                CDtDefines.Logger.LogError("{0}", argException.Message);
                throw argException;
            }

            // None is returned for any key that is not one of the four header or footer keys.
            DtHeaderFooterSettingType headerFooterSettingType = DtHeaderFooterSettingType.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPageSettingsElementHelper.GetHeaderFooterSettingType",
                    "Argument1 = {0} : Argument2 = {1}", "i_headerFooter", i_key);

                // The start entry logs only the parameter name, so this information entry is the
                // one that logs the actual header/footer object and key.
                CDtDefines.Logger.LogInformation("CDtPageSettingsElementHelper.GetHeaderFooterSettingType : Argument1 = {0} : Argument2 = {1}", i_headerFooter, i_key);

                // Header keys read HeaderSettingType and footer keys read FooterSettingType, for
                // print and manuscript pages alike.
                if (i_key.Equals(DtBindingSourceKey.PrintPgaeHeader) ||
                    i_key.Equals(DtBindingSourceKey.ManuscriptPgaeHeader))
                {
                    headerFooterSettingType = i_headerFooter.HeaderSettingType;
                    return headerFooterSettingType;
                }
                else if (i_key.Equals(DtBindingSourceKey.PrintPgaeFooter) ||
                    i_key.Equals(DtBindingSourceKey.ManuscriptPgaeFooter))
                {
                    headerFooterSettingType = i_headerFooter.FooterSettingType;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsElementHelper.GetHeaderFooterSettingType",
                    "Return = {0}", headerFooterSettingType);
            }

            return headerFooterSettingType;
        }

        #endregion

        #region Private Method
        /// <summary>
        ///  CDtHeaderFooterArea と　CDtHeaderFooterItemData　定義値が一致するかどうかを判断するメソッド
        /// </summary>
        /// <param name="i_headerFooterArea"> CDTHeaderFooterAreaクラスパラメーター </param>
        /// <param name="i_itemData">  CDtHeaderFooterItemDataクラスパラメーター </param>
        /// <returns>  一致する場合はtrue</returns>
        private static bool
            isEqualsHeaderFooterAreaAndHeaderFooterItem(
            CDtHeaderFooterArea i_headerFooterArea,
            CDtHeaderFooterItemData i_itemData)
        {
            // Compares the document area with an item on six settings (text, drawing type, image
            // file path, image ID, image scaling type and scale) at each of the left, center and
            // right positions, eighteen comparisons in all. Name, ID, icons, ItemKind and UserID
            // are not compared, so two items with the same area settings both match and the caller
            // keeps the first.
            bool ret = false;

            // The && chain stops at the first difference, and each pair is compared with ==, so
            // the result follows whatever equality the property types define. For example, an item
            // identical to the area except for its RightText returns false.
            if ((i_headerFooterArea.Left.Text == i_itemData.LeftText)
                && (i_headerFooterArea.Center.Text == i_itemData.CenterText)
                && (i_headerFooterArea.Right.Text == i_itemData.RightText)
                && (i_headerFooterArea.Left.DrawingDataType == i_itemData.LeftHeaderFooterDrawingType)
                && (i_headerFooterArea.Center.DrawingDataType == i_itemData.CenterHeaderFooterDrawingType)
                && (i_headerFooterArea.Right.DrawingDataType == i_itemData.RightHeaderFooterDrawingType)
                && (i_headerFooterArea.Left.ImageFilePath == i_itemData.LeftImageFilePath)
                && (i_headerFooterArea.Center.ImageFilePath == i_itemData.CenterImageFilePath)
                && (i_headerFooterArea.Right.ImageFilePath == i_itemData.RightImageFilePath)
                && (i_headerFooterArea.Left.ImageID == i_itemData.LeftImageID)
                && (i_headerFooterArea.Center.ImageID == i_itemData.CenterImageID)
                && (i_headerFooterArea.Right.ImageID == i_itemData.RightImageID)
                && (i_headerFooterArea.Left.ImageScalingType== i_itemData.LeftImageScalingType)
                && (i_headerFooterArea.Center.ImageScalingType == i_itemData.CenterImageScalingType)
                && (i_headerFooterArea.Right.ImageScalingType == i_itemData.RightImageScalingType)
                && (i_headerFooterArea.Left.Scale == i_itemData.LeftImageScale)
                && (i_headerFooterArea.Center.Scale == i_itemData.CenterImageScale)
                && (i_headerFooterArea.Right.Scale == i_itemData.RightImageScale))
            {
                ret = true;
            }

            return ret;
        }
        #endregion
    }
}
