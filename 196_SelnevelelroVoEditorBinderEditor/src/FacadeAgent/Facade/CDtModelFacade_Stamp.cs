/*
 * Provides the facade's stamp and custom-tab operations. Stamp lists start from two sources:
 * registered stamps in the stamp data access object, of which only those marked Valid are kept and
 * tagged Normal, and the stamps held in the document's StampSetting manager or Stamp alternatives.
 * Both are wrapped in CDtStampItemData and passed through convertStampItemResource, which fills in
 * display names and icons from resource keys. Work on document stamps and on tab data is wrapped
 * in actions run through CDtModelTaskFactory.RunNew on the document model's TaskScheduler, while
 * register-stamp editing calls the data access object directly. Supported image extensions are
 * cached in a static list guarded by a lock.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common.Tasks;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
    using Selnevel.iW.Common.Library.Image;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// CDtModelFacade の スタンプに関する処理を扱う制御
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        /// <summary>
        /// Reads the enclosure choices from the static stamp data access object and converts them
        /// through the resource convertor as StampEnclosure alternatives. Each converted ID is cast
        /// to DtStampEncircleType. An empty collection is returned when nothing converts.
        /// </summary>
        internal IList<CDtEncircleItem> GetStampEncircleAlternative()
        {
            IList<CDtEncircleItem> alternatives = null;
            alternatives = new ObservableCollection<CDtEncircleItem>();
            var tempAlternativeList = CDtExtraPrintStampDataAccessObject.GetStampEncicleAlternative();
            foreach (var alternative in this.AlternativeResourceConvertor.ConvertPrintSettingsAlternative(DtAlternativeKind.StampEnclosure, tempAlternativeList))
            {
                // Choices whose converted name is null or empty are dropped, so the returned list
                // can be shorter than the source list.
                if (false == string.IsNullOrEmpty(alternative.Name))
                {
                    var item = new CDtEncircleItem();
                    item.Name = string.Copy(alternative.Name);
                    item.EncircleType = (DtStampEncircleType)alternative.ID;
                    alternatives.Add(item);
                }
            }
            return alternatives;
        }

        /// <summary>
        /// Returns registered stamps whose state is Valid, each tagged Normal, with names and icons
        /// filled in by convertStampItemResource.
        /// </summary>
        internal ObservableCollection<CDtStampItemData> GetRegisterValidStampList()
        {
            var resultList = this.getRegisterValidStampList();
            return new ObservableCollection<CDtStampItemData>(this.convertStampItemResource(resultList));
        }

        /// <summary>
        /// This method and the register-stamp methods after it forward straight to
        /// StampDataAccessObject on the calling thread, without going through the task scheduler.
        /// None of them check that object for null.
        /// </summary>
        internal String CreateUniqueRegisterStampName(String i_baseStampName)
        {
            return this.StampDataAccessObject.CreateUniqueRegisterStampName(i_baseStampName);
        }

        internal Boolean IsExistRegisterStampName(String i_stampName)
        {
            return this.StampDataAccessObject.IsExistRegisterStampName(i_stampName);
        }

        internal void AddRegisterStampData(CDtStampData i_addStampData)
        {
            this.StampDataAccessObject.AddRegisterStampData(i_addStampData);
        }

        /// <summary>
        /// The stamp to replace is identified by i_editTargetId, not by the Id inside
        /// i_editStampData.
        /// </summary>
        internal void EditRegisterStampData(CDtStampData i_editStampData, String i_editTargetId)
        {
            this.StampDataAccessObject.EditRegisterStampData(i_editStampData, i_editTargetId);
        }

        internal void MoveRegisterStampData(String i_targetId, DtMoveStampDataType i_moveType)
        {
            this.StampDataAccessObject.MoveRegisterStampData(i_targetId, i_moveType);
        }

        internal void DeleteRegisterStampData(String i_deleteTargetId)
        {
            this.StampDataAccessObject.DeleteRegisterStampData(i_deleteTargetId);
        }

        internal void SaveRegisterStampData()
        {
            this.StampDataAccessObject.SaveRegisterStampData();
        }
        /// <summary>
        /// Returns true only when the path names an existing file whose extension appears in the
        /// supported-extension list. For example, "a.png" gives ".PNG", which matches ".png"
        /// because the comparison ignores case. A null StampDataAccessObject is only logged and
        /// does not stop the check.
        /// </summary>
        internal Boolean IsValidateFileImage(String i_filePath)
        {
            const String TRACE_NAME = "CDtModelFacade.IsValidateFileImage";
            Boolean isSupoortFileExtension = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(TRACE_NAME, "Argument1 = {0}", i_filePath);
                if (null == this.StampDataAccessObject)
                {
                    CDtDefines.Logger.LogWarning("StampDataAccessObjectがnullのタイミングで実行された");
                }
                if (File.Exists(i_filePath))
                {
                    var file = new FileInfo(i_filePath);
                    var fileExtension = file.Extension.ToUpperInvariant();
                    // If the cached extension list is null, Enumerable.Contains throws
                    // ArgumentNullException. The catch below then turns that into a false result.
                    if (getSupportStampImageExtensions().Contains<String>(fileExtension, StringComparer.OrdinalIgnoreCase))
                    {
                        isSupoortFileExtension = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a bad path or a null list, is logged and turns into
                // false. The finally block then logs that value as the return.
                CDtDefines.Logger.LogWarning("{0}", e.Message);
                isSupoortFileExtension = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(TRACE_NAME, "Return = {0}", isSupoortFileExtension);
            }
            return isSupoortFileExtension;
        }

        
        /// <summary>
        /// Exposes the shared cached extension list. It can be null when the codec query returned
        /// nothing.
        /// </summary>
        internal ReadOnlyCollection<String> GetSupportStampImageExtensions() 
        {
            return getSupportStampImageExtensions();
        }

        /// <summary>
        /// Builds the list on the document model's task scheduler. The collection is made from
        /// whatever the task assigned to the captured local by the time RunNew returns.
        /// </summary>
        internal ObservableCollection<CDtStampItemData> GetSelectableStampList()
        {
            IList<CDtStampItemData> selectableStampList = null;
            Action task = () =>
            {
                var list = this.getSelectableStampList();
                selectableStampList = this.convertStampItemResource(list);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return new ObservableCollection<CDtStampItemData>(selectableStampList);
        }

        /// <summary>
        /// Same pattern as GetSelectableStampList, but lists the stamps in the document's manager
        /// whose state is not Invalid.
        /// </summary>
        internal ObservableCollection<CDtStampItemData> GetSelectedStampList()
        {
            IList<CDtStampItemData> selectedStampList = null;
            Action task = () =>
            {
                var list = this.getSelectedStampList();
                selectedStampList = this.convertStampItemResource(list);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return new ObservableCollection<CDtStampItemData>(selectedStampList);
        }

        /// <summary>
        /// Replaces the document's active stamp set with the given items, in their order. First
        /// every model stamp is marked Invalid. Then each item is matched by Id and re-validated,
        /// or added if no model stamp has that Id. Finally the order is set with the items first,
        /// followed by the stamps left Invalid. The manager is written back and print settings are
        /// applied.
        /// </summary>
        internal void UpdateDocumentStampData(ObservableCollection<CDtStampItemData> i_stampItemDataList)
        {
            Action task = () =>
            {
                // Copies of each text or image stamp are collected here. The image copies are
                // disposed in the finally block, even when the update throws.
                List<CDtStampData> backupStampList = new List<CDtStampData>();
                try
                {
                    var modelStampManager = this.getDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
                    // バックアップを作成しておく
                    foreach (var stamp in modelStampManager.StampList)
                    {
                        if (stamp.StampType == DtStampDataType.Text)
                        {
                            CDtStampDataText textStamp = new CDtStampDataText();
                            textStamp.Copy(stamp);
                            backupStampList.Add(textStamp);
                        }
                        else if (stamp.StampType == DtStampDataType.Image)
                        {
                            CDtStampDataImage imageStamp = new CDtStampDataImage();
                            imageStamp.Copy(stamp);
                            backupStampList.Add(imageStamp);
                        }
                    }

                    // Everything starts as Invalid, so any model stamp that no incoming item
                    // re-validates below ends up in the Invalid tail of the order.
                    foreach (var modelStamp in modelStampManager.StampList)
                    {
                        modelStampManager.SetStampState(modelStamp.Id, DtStampState.Invalid);
                    }

                    // 同一のIDを持つ別のデータがある場合はIDを変更する
                    foreach (var itemStamp in i_stampItemDataList)
                    {
                        var targetStamp = itemStamp.Stamp;
                        bool isMatch = false;
                        foreach (var modelStamp in modelStampManager.StampList)
                        {
                            if (targetStamp.Id.Equals(modelStamp.Id) && targetStamp.Name.Equals(modelStamp.Name))
                            {
                                isMatch = true;
                                break;
                            }
                        }
                        // An item that matches a model stamp by Id but not by Name collides with a
                        // different stamp. The first model stamp with that Id gets a new Id, so
                        // the item is later added as its own stamp. Example: model A(id1,"x") and
                        // incoming (id1,"z") make A take a fresh id, and (id1,"z") is then added.
                        if (false == isMatch)
                        {
                            foreach (var modelStamp in modelStampManager.StampList)
                            {
                                if (targetStamp.Id.Equals(modelStamp.Id))
                                {
                                    modelStamp.ForceUpdateId();
                                    break;
                                }
                            }
                        }
                    }
                
                    // 挿入
                    List<String> order = new List<String>();
                    // Checks Ids after the renames above. A matching model stamp is set Valid.
                    // Otherwise the item's stamp is added and set Valid. Each item's Id is
                    // recorded in input order either way.
                    foreach (var stampItem in i_stampItemDataList)
                    {
                        bool isMatch = false;
                        foreach (var modelStamp in modelStampManager.StampList)
                        {
                            if (stampItem.Stamp.Id.Equals(modelStamp.Id))
                            {
                                modelStampManager.SetStampState(modelStamp.Id, DtStampState.Valid);
                                isMatch = true;
                                break;
                            }
                        }
                        if (false == isMatch)
                        {
                            modelStampManager.AddStamp(stampItem.Stamp);
                            modelStampManager.SetStampState(stampItem.Stamp.Id, DtStampState.Valid);
                        }
                        order.Add(stampItem.Stamp.Id);
                    }
                    // 順序を指定する
                    foreach (var stamp in modelStampManager.StampList)
                    {
                        // Invalid stamps are appended after the chosen ones, keeping their
                        // StampList order. Example: incoming [id2, id1] with a renamed id1' left
                        // Invalid gives [id2, id1, id1'].
                        if (stamp.State == DtStampState.Invalid)
                        {
                            order.Add(stamp.Id);
                        }
                    }
                    // The order is applied before the manager is stored back under StampSetting,
                    // and print settings are re-applied only after that store.
                    modelStampManager.SetStampListOrder(order);
                    this.setDocumentValue(DtAttribute.StampSetting, modelStampManager);
                    this.applyPrintSettings();
                }
                finally
                {
                    if (null != backupStampList)
                    {
                        foreach (var stamp in backupStampList)
                        {
                            if (stamp.StampType == DtStampDataType.Image)
                            {
                                (stamp as CDtStampDataImage).Dispose();
                            }
                        }
                    }
                }
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
        }

        /// <summary>
        /// The null StampDataAccessObject case is only logged. The limit itself comes from a static
        /// call that does not use that object.
        /// </summary>
        internal int GetStampNameMaxLength()
        {
            if (null == this.StampDataAccessObject)
            {
                CDtDefines.Logger.LogWarning("GetStampNameMaxLengthがStampDataAccessObjectがnullのタイミングで実行された");
            }
            return CDtExtraPrintStampDataAccessObject.GetStampNameMaxLength();
        }

        /// <summary>
        /// Builds the stamp alternatives on the task scheduler. Returns null if the task has not
        /// assigned the list by the time RunNew returns.
        /// </summary>
        internal IList<IDtAlternativeItem> GetStampListAlternative()
        {
            IList<IDtAlternativeItem> stampList = null;
            Action task = () =>
            {
                stampList = this.getStampListAlternaitve();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return stampList;
        }

        /// <summary>
        /// Preview rendering is delegated to the data access object, and the height is passed
        /// through unchanged.
        /// </summary>
        internal CDtStampPreviewGridImage GetStampPreviewGridImage(double i_actualHeight)
        {
            return this.StampDataAccessObject.GetStampPreviewGridImage(i_actualHeight);
        }

        internal CDtStampPreviewImage GetStampPreviewImage(double i_actualHeight, IList<CDtStampData> i_stampList, double i_previewAreaScale)
        {
            return this.StampDataAccessObject.GetStampPreviewImage(i_actualHeight, i_stampList, i_previewAreaScale);
        }

        /// <summary>
        /// 利用するスタンプのリストを取得する
        /// </summary>
        /// <returns>利用するスタンプのリスト</returns>
        private IList<CDtStampItemData> getSelectedStampList()
        {
            List<CDtStampItemData> selectedStampList = new List<CDtStampItemData>();
            // The as-cast yields null when StampSetting is not a CDtStampManager. In that case an
            // empty list is returned.
            var stampManager = this.getDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
            if (null != stampManager)
            {
                var registerStampList = this.getRegisterValidStampList();
                foreach (var stamp in stampManager.StampList)
                {
                    // Only non-Invalid stamps count as selected. Each is replaced by the matching
                    // registered item when one exists, so registered stamps keep their Normal
                    // kind.
                    if (stamp.State != DtStampState.Invalid)
                    {
                        var item = getStampItemData(stamp, registerStampList);
                        selectedStampList.Add(item);
                    }
                }
            }
            return selectedStampList;
        }

        /// <summary>
        /// 選択可能なスタンプのリストを取得する
        /// </summary>
        /// <returns>選択可能なスタンプのリスト</returns>
        private IList<CDtStampItemData> getSelectableStampList()
        {
            List<CDtStampItemData> selectableStampList = new List<CDtStampItemData>();
            var alternativeItems = this.getDocumentAlternative(DtAlternativeKind.Stamp);
            var registerStampList = this.getRegisterValidStampList();
            // Each alternative's ID holds the stamp object itself. The as-cast makes it null when
            // it is not a CDtStampData.
            foreach (CDtAlternativeItem alternative in alternativeItems)
            {
                var stampItem = getStampItemData(alternative.ID as CDtStampData, registerStampList);
                selectableStampList.Add(stampItem);
            }
            return selectableStampList;
        }

        /// <summary>
        /// Looks for a registered item whose stamp has both the same Id and the same Name, and
        /// returns that same instance. Otherwise it wraps the stamp in a new item with kind Iwb,
        /// using the kind's integer value as ID. Example: same Id but a different Name gives a new
        /// Iwb item.
        /// </summary>
        private static CDtStampItemData getStampItemData(CDtStampData i_findStamp, IList<CDtStampItemData> i_stampList)
        {
            CDtStampItemData resultStamp = null;
            bool isHit = false;
            foreach (var registerStamp in i_stampList)
            {
                if (i_findStamp.Id.Equals(registerStamp.Stamp.Id) && i_findStamp.Name.Equals(registerStamp.Stamp.Name))
                {
                    resultStamp = registerStamp;
                    isHit = true;
                    break;
                }
            }
            if (false == isHit)
            {
                resultStamp = new CDtStampItemData()
                {
                    Stamp = i_findStamp,
                    ID = Convert.ToInt32(CDtStampItemData.DtStampKind.Iwb, CultureInfo.InvariantCulture),
                    StampKind = CDtStampItemData.DtStampKind.Iwb
                };
            }
            return resultStamp;
        }

        /// <summary>
        /// Builds a fresh list on each call from the data access object's register data, keeping
        /// only Valid stamps and tagging them Normal.
        /// </summary>
        private IList<CDtStampItemData> getRegisterValidStampList()
        {
            List<CDtStampItemData> targetStampList = new List<CDtStampItemData>();
            foreach (var stamp in this.StampDataAccessObject.GetRegisterStampData())
            {
                if (stamp.State == DtStampState.Valid)
                {
                    var item = new CDtStampItemData();
                    item.Stamp = stamp;
                    item.ID = Convert.ToInt32(CDtStampItemData.DtStampKind.Normal, CultureInfo.InvariantCulture);
                    item.StampKind = CDtStampItemData.DtStampKind.Normal;
                    targetStampList.Add(item);
                }
            }
            return targetStampList;
        }

        /// <summary>
        /// Builds the stamp choice list: a None entry, then every selectable stamp. When more than
        /// one stamp is selected, a User entry is inserted at index 0. Example: two selected and
        /// three selectable give [User, None, s1, s2, s3]. The None and User entries carry empty
        /// CDtStampData objects.
        /// </summary>
        private IList<IDtAlternativeItem> getStampListAlternaitve()
        {
            IList<CDtStampItemData> list = new List<CDtStampItemData>();
            {
                CDtStampItemData item = new CDtStampItemData();
                item.Stamp = new CDtStampData();
                item.ID = Convert.ToInt32(CDtStampItemData.DtStampKind.None, CultureInfo.InvariantCulture);
                item.StampKind = CDtStampItemData.DtStampKind.None;
                list.Add(item);

                foreach (var stampItem in this.getSelectableStampList())
                {
                    list.Add(stampItem);
                }

                if (this.getSelectedStampList().Count > 1)
                {
                    CDtStampItemData itemUser = new CDtStampItemData();
                    itemUser.Stamp = new CDtStampData();
                    itemUser.ID = Convert.ToInt32(CDtStampItemData.DtStampKind.User, CultureInfo.InvariantCulture);
                    itemUser.StampKind = CDtStampItemData.DtStampKind.User;
                    list.Insert(0, itemUser);
                }
            }

            // Resource conversion fills names and icons before the items are copied into
            // alternative items.
            return convertAlternativeList(convertStampItemResource(list));
        }

        /// <summary>
        /// Copies each item's ID, stamp, names and icons into a CDtStampAlternativeItem, keeping
        /// input order.
        /// </summary>
        private static IList<IDtAlternativeItem> convertAlternativeList(IList<CDtStampItemData> i_stampList)
        {
            IList<IDtAlternativeItem> alternativeItemList = new List<IDtAlternativeItem>();

            foreach (var stampItem in i_stampList)
            {
                CDtStampAlternativeItem alternativeItem = new CDtStampAlternativeItem();
                alternativeItem.ID = stampItem.ID;
                alternativeItem.Stamp = stampItem.Stamp;
                alternativeItem.Name = stampItem.Name;
                alternativeItem.ShortName = stampItem.ShortName;
                alternativeItem.LongName = stampItem.LongName;
                // The icons are cast through object to BitmapImage. A non-null icon of another
                // type would throw InvalidCastException, while null passes through.
                alternativeItem.IconSource = (System.Windows.Media.Imaging.BitmapImage)(object)stampItem.IconSource;
                alternativeItem.IconSource16 = (System.Windows.Media.Imaging.BitmapImage)(object)stampItem.IconSource16;
                alternativeItem.IconSource32 = (System.Windows.Media.Imaging.BitmapImage)(object)stampItem.IconSource32;
                // The enum kind is stored as its integer value.
                alternativeItem.StampKind = Convert.ToInt32(stampItem.StampKind, CultureInfo.InvariantCulture);
                alternativeItemList.Add(alternativeItem);
            }
            return alternativeItemList;
        }

        /// <summary>
        /// Fills names and icons on the given items in place and returns a new list that holds
        /// those same instances. The resource id comes from the kind, attribute and data type of
        /// each stamp.
        /// </summary>
        private IList<CDtStampItemData> convertStampItemResource(IList<CDtStampItemData> i_stampList)
        {
            var resultList = new List<CDtStampItemData>();
            foreach (var stampItem in i_stampList)
            {
                var alternativeKind = DtAlternativeKind.Stamp;
                var resourceId = Convert.ToInt32(getStampResourcesKey(stampItem.StampKind, stampItem.Stamp.Attribute, stampItem.Stamp.StampType), CultureInfo.InvariantCulture);
                var resourceKey = this.AlternativeResourceKeyManager.GetResourceKey(alternativeKind, resourceId);
                var shortNameResourceKey = this.AlternativeResourceKeyManager.GetShortNameResourceKey(alternativeKind, resourceId);
                var longNameResourceKey = this.AlternativeResourceKeyManager.GetLongNameResourceKey(alternativeKind, resourceId);
                var iconKey = this.AlternativeResourceKeyManager.GetIconKey(alternativeKind, resourceId);
                var smallIconKey = this.AlternativeResourceKeyManager.GetSmallIconKey(alternativeKind, resourceId);
                var largeIconKey = this.AlternativeResourceKeyManager.GetLargeIconKey(alternativeKind, resourceId);
                var alternativeItem = this.AlternativeResourceConvertor.ConvertAlternativeItem(resourceId, string.Empty, resourceKey, shortNameResourceKey, longNameResourceKey, iconKey, smallIconKey, largeIconKey);

                var resultItem = stampItem;
                resultItem.ID = stampItem.ID;

                // A stamp without a name takes its three names from resources. A named stamp uses
                // its own name for Name, ShortName and LongName. Icons always come from resources.
                if (true == String.IsNullOrEmpty(stampItem.Stamp.Name))
                {
                    resultItem.Name = alternativeItem.Name;
                    resultItem.ShortName = alternativeItem.ShortName;
                    resultItem.LongName = alternativeItem.LongName;
                }
                else
                {
                    resultItem.Name = stampItem.Stamp.Name;
                    resultItem.ShortName = string.Copy(resultItem.Name);
                    resultItem.LongName = string.Copy(resultItem.Name);
                }
                resultItem.IconSource = alternativeItem.IconSource;
                resultItem.IconSource16 = alternativeItem.IconSource16;
                resultItem.IconSource32 = alternativeItem.IconSource32;
                resultList.Add(resultItem);
            }
            return resultList;

        }

        /// <summary>
        /// Maps an item kind and stamp to a resource key. None maps to Off, User maps to User, and
        /// Iwb depends only on the data type. Every other kind, such as Normal, depends on whether
        /// the attribute is Preset. Example: Normal, Preset, Image gives ImagePreset. A data type
        /// that is neither Text nor Image leaves the key at None.
        /// </summary>
        private static DtStampResourcesKey getStampResourcesKey(CDtStampItemData.DtStampKind i_stampKind, DtStampAttribute i_stampAttribute, DtStampDataType i_stampDataType)
        {
            DtStampResourcesKey key = DtStampResourcesKey.None;
            switch (i_stampKind)
            {
                case CDtStampItemData.DtStampKind.None:
                    key = DtStampResourcesKey.Off;
                    break;
                case CDtStampItemData.DtStampKind.User:
                    key = DtStampResourcesKey.User;
                    break;
                case CDtStampItemData.DtStampKind.Iwb:
                    if (DtStampDataType.Text == i_stampDataType)
                    {
                        key = DtStampResourcesKey.TextIwb;
                    }
                    else if (DtStampDataType.Image == i_stampDataType)
                    {
                        key = DtStampResourcesKey.ImageIwb;
                    }
                    break;
                default:
                    if (DtStampAttribute.Preset == i_stampAttribute)
                    {
                        if (DtStampDataType.Text == i_stampDataType)
                        {
                            key = DtStampResourcesKey.TextPreset;
                        }
                        else if (DtStampDataType.Image == i_stampDataType)
                        {
                            key = DtStampResourcesKey.ImagePreset;
                        }
                    }
                    else
                    {
                        if (DtStampDataType.Text == i_stampDataType)
                        {
                            key = DtStampResourcesKey.TextNormal;
                        }
                        else if (DtStampDataType.Image == i_stampDataType)
                        {
                            key = DtStampResourcesKey.ImageNormal;
                        }
                    }
                    break;
            }

            return key;
        }
        /// <summary>
        /// サポートしている画像の拡張子一覧を取得する
        /// </summary>
        /// <returns>サポートしている画像の拡張子一覧</returns>
        internal static ReadOnlyCollection<String> getSupportStampImageExtensions()
        {
            // Lazily fills the shared extension list under the lock, so concurrent first calls
            // query the codecs only once. If the codec query returns null, nothing is cached, null
            // is returned, and the next call queries again.
            ReadOnlyCollection<String> extList = null;
            lock (s_lockImageExtensionListObject)
            {
                extList = s_imageExtensionList;
                if (null == extList)
                {
                    var itemList = CDtCodecInfo.GetExtentions();
                    if (null != itemList)
                    {
                        s_imageExtensionList = new ReadOnlyCollection<String>(itemList);
                        extList = s_imageExtensionList;
                    }
                }
            }
            return extList;
        }
    }

    /// <summary>
    /// CDtModelFacade のタブに関する処理を扱う制御
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        /// <summary>
        /// Every tab operation below goes through this property, which reads the tab accessor from
        /// ExtraDataAccessObject on each access.
        /// </summary>
        private CDtExtraTabDataAccessObject TabDataAccessObject
        {
            get
            {
                return this.ExtraDataAccessObject.TabDataAccessObject;
            }
        }

        /// <summary>
        /// Runs the begin-edit call on the document model's task scheduler. The result starts as
        /// true, and that value is returned if the task has not assigned one by the time RunNew
        /// returns.
        /// </summary>
        public Boolean BeginCustomTabDataEdit()
        {
            Boolean result = true;
            Action task = () =>
            {
                result = this.TabDataAccessObject.BeginCustomTabDataEdit();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return result;
        }

        /// <summary>
        /// Runs the end-edit call on the same scheduler as BeginCustomTabDataEdit.
        /// </summary>
        internal void EndCustomTabDataEdit()
        {
            Action task = () =>
            {
                this.TabDataAccessObject.EndCustomTabDataEdit();
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
        }

        /// <summary>
        /// Returns the Guid produced by the accessor, or Guid.Empty if the task has not assigned
        /// one by then.
        /// </summary>
        internal Guid AddCustomTabData(CDtTabCustomData i_addTabData)
        {
            Guid result = Guid.Empty;
            Action task = () =>
            {
                result = this.TabDataAccessObject.AddCustomTabData(i_addTabData);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return result;
        }

        /// <summary>
        /// Asks the accessor to create a copy of the given tab data and returns the new Guid,
        /// defaulting to Guid.Empty.
        /// </summary>
        internal Guid CreateReplicaCustomTabData(Guid i_originalCustomTabDataId)
        {
            Guid result = Guid.Empty;
            Action task = () =>
            {
                result = this.TabDataAccessObject.CreateReplicaCustomTabData(i_originalCustomTabDataId);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return result;
        }

        /// <summary>
        /// Passes the whole Id list to the accessor in a single call on the scheduler.
        /// </summary>
        internal void DeleteCustomTabData(IList<Guid> i_targetTabDataIds)
        {
            Action task = () =>
            {
                this.TabDataAccessObject.DeleteCustomTabData(i_targetTabDataIds);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
        }

        /// <summary>
        /// Returns the Guid the accessor reports for the edited data, defaulting to Guid.Empty.
        /// </summary>
        internal Guid EditCustomTabData(Guid i_targetTabDataId, CDtTabCustomData i_newTabData)
        {
            Guid result = Guid.Empty;
            Action task = () =>
            {
                result = this.TabDataAccessObject.EditCustomTabData(i_targetTabDataId, i_newTabData);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return result;
        }

        /// <summary>
        /// Unlike the other tab methods, this calls a static method on CDtExtraTabDataAccessObject
        /// rather than the TabDataAccessObject instance. It still runs on the scheduler and
        /// defaults to null.
        /// </summary>
        public CDtTabCustomData GetCustomTabData(Guid i_targetDataId)
        {
            CDtTabCustomData result = null;
            Action task = () =>
            {
                result = CDtExtraTabDataAccessObject.GetCustomTabData(i_targetDataId);
            };
            CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler, task);
            return result;
        }
    }
}
