using System;

using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

using System.Xml;
using System.Xml.Serialization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using System.Globalization;

using Selnevel.iW.Common;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// iWDT統合DM（NewDM）用のプロトコルハンドラ
    /// </summary>
    public class CDtProtocolHandlerNewDM : IDtProtocolHandlerDMSV420, IDtProtocolHandlerDMSV400, IDtProtocolHandlerDMSV340, IDtProtocolHandlerDMSV320, IDtProtocolHandlerDMSV310, IDtProtocolHandlerDMS
    {
        /// <summary>Log instance.</summary>
        internal static CDtLogging s_log = new CDtLogging();

        /// <summary>Host data cache.</summary>
        private static IList<CDtHostData> s_hostDataCache = null;

        /// <summary>Lock object for host data cache.</summary>
        private static object s_hostDataCacheLockObj = new object();

        /// <summary> CDtClientEnvironment </summary>
        private CDtClientEnvironment m_environment;

        /// <summary>GIF file type.</summary>
        private const string FILE_TYPE_GIF = "b96b3cb0-0728-11d3-9d7b-0000f81ef32e";

        /// <summary>PNG file type.</summary>
        private const string FILE_TYPE_PNG = "b96b3caf-0728-11d3-9d7b-0000f81ef32e";

        /// <summary>Plugin version.</summary>
        private const string ADDIN_PLUGIN_VERSION = "3.2.4.0";

        /// <summary>Server protocol version that supports extension move and copy.</summary>
        private const double EXTENSION_MOVE_COPY_SUPPORT_VERSION = 1.3;

        /// <summary>Default host resolve timeout.</summary>
        private const int DEFAULT_HOST_RESOLVE_TIMEOUT = 1000;

        /// <summary>Item list client.</summary>
        private CDtItemListClient ItemListClient { get; set; }

        /// <summary>
        /// Webdav client.
        /// </summary>
        private CDtWebdavClient WebdavClient { get; set; }

        /// <summary>
        /// Version client.
        /// </summary>
        private CDtVersionClient VersionClient { get; set; }

        /// <summary>
        /// Recycle bin client.
        /// </summary>
        private CDtRecycleBinClient RecycleBinClient { get; set; }

        /// <summary>
        /// Cabinet list client.
        /// </summary>
        private CDtCabinetListClient CabinetListClient { get; set; }

        /// <summary>
        /// Search client.
        /// </summary>
        private CDtSearchClient SearchClient { get; set; }

        /// <summary>
        /// Update item properties client.
        /// </summary>
        private CDtUpdateItemPropertiesClient UpdateItemPropertiesClient { get; set; }

        /// <summary>
        /// Custom item operation client.
        /// </summary>
        private CDtCustomItemOperationClient CustomItemOperationClient { get; set; }

        /// <summary>
        /// 認証情報プロパティ
        /// </summary>
        public object AuthObject
        {
            // A value that is not an ICredentials is stored as null by the cast.
            set { m_environment.Credential = value as ICredentials; }
            get { return m_environment.Credential; }
        }

        /// <summary>
        /// CBs path.
        /// host is not include.
        ///if http://host/iwcs_cabinets/CabinetA get http://host/iwcs_cabinets/CabinetA
        /// </summary>
        public string CabinetPath
        {
            set { m_environment.CabinetPath = value; }
            get { return m_environment.CabinetPath; }
        }

        /// <summary>
        /// version of editor(outlook or ie).
        /// (cd)0:false or 1:true
        /// </summary>
        public int Mode
        {
            get;
            set;
        }

        /// <summary>
        /// 削除済みファイルを使うかどうか()
        /// </summary>
        private int m_recycleBinUsed;
        
        /// <summary>
        /// 削除済みファイルを使うかどうかプロパティ。 デフォルトはfalse
        /// </summary>
		public int RecycleBinUsed
        {
            get { return m_recycleBinUsed; }
            set { m_recycleBinUsed = value; }
        }

        /// <summary>
        /// Default constructor initialize cabinetName and root information with registry.
        /// プロトコルハンドラのコンストラクタ
        /// </summary>
        public CDtProtocolHandlerNewDM()
        {
            // All clients share this one environment. A credential or cabinet path set on the
            // handler therefore applies to every client at once.
            m_environment = new CDtClientEnvironment();
            ItemListClient = new CDtItemListClient(m_environment);
            WebdavClient = new CDtWebdavClient(m_environment);
            VersionClient = new CDtVersionClient(m_environment);
            RecycleBinClient = new CDtRecycleBinClient(m_environment);
            CabinetListClient = new CDtCabinetListClient(m_environment);
            SearchClient = new CDtSearchClient(m_environment);
            UpdateItemPropertiesClient = new CDtUpdateItemPropertiesClient(m_environment);
            CustomItemOperationClient = new CDtCustomItemOperationClient(m_environment);
        }

#region Common functions API

#region Cabinet list API

        /// <summary>
        /// Get cabinet capability.
        /// </summary>
        /// <returns>Cabinet capability.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "01")]
        public CDtCabinetCapability GetCabinetCapability()
        {
            return CabinetListClient.GetCabinetCapability();
        }

        /// <summary>
        /// Get proprties of cabinet.
        /// </summary>
        /// <returns>Proprties of cabinet.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "02")]
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            return CabinetListClient.GetCabinetProperties();
        }

        /// <summary>
        /// キャビネットのプロパティを更新する
        /// </summary>
        /// <param name="i_requestingProperties">キャビネットのプロパティ</param>
        [CDtApiIdAttribute("DMN", "03")]
        public void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            throw CDtDMSNotImplementedException.NewInstance("ProtocolHandlerNewDM v1.0 is not support UpdateCabinetProperties Method");
        }

        /// <summary>
        /// Get item property definition(basic and all property).
        /// </summary>
        /// <returns>Cabinet item property definition.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "04")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            return CabinetListClient.GetItemPropertyDefinitions();
        }

        /// <summary>
        /// Get custom file format's item property definition.
        /// </summary>
        /// <returns>Item property.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return CabinetListClient.GetExtensionItemProperties();
        }

#endregion

#region Item list API

        /// <summary>
        /// Get item list.
        /// </summary>
        /// <param name="i_folder">フォルダの設定</param>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_maxCount">一回の最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <returns>
        ///     アイテムのリスト
        /// <example>
        /// File1.txt
        /// Folder1
        /// </example>
        /// </returns>
        [CDtApiIdAttribute("DMN", "06")]
        public IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // Trailing slashes are stripped from the folder location before the request; the
            // folder passed in is not modified.
            CDtItem fixFolder = trimItemLocationSlash(i_folder);
            return ItemListClient.GetItemList(fixFolder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// Get item properties.
        /// </summary>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>Item properties.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "07")]
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            CDtItem fixItem = trimItemLocationSlash(i_item);
            return ItemListClient.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, fixItem);
        }

        /// <summary>
        /// Get item.
        /// </summary>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>Item.Never be null.</returns>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "08")]
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            CDtItem fixItem = trimItemLocationSlash(i_item);
            return ItemListClient.GetItem(i_requestingProperties, i_thumbnailsRequest, fixItem);
        }

        /// <summary>
        /// Update item properties.
        /// </summary>
        /// <param name="i_item">Item information.</param>
        /// <param name="i_properties">Target properties.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "09")]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            CDtItem fixItem = trimItemLocationSlash(i_item);
            ItemListClient.UpdateItemProperties(fixItem, i_properties);
        }
#endregion

#region Custom item operation API

        /// <summary>
        /// Delete item.
        /// </summary>
        /// <param name="i_item">削除対象</param>
        /// <param name="i_force">削除時の存在チェックを行わない場合はtrue、行う場合はfalse</param>
        /// <param name="i_RecycleBinOperation">Recycle bin operation type.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "11")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation)
        {
            CDtItem fixItem = trimItemLocationSlash(i_item);
            CustomItemOperationClient.Delete(fixItem, i_force, i_RecycleBinOperation);
        }

        /// <summary>
        /// Create new folder.
        /// </summary>
        /// <param name="i_newItem">Folder information for create.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "10")]
        public void CreateFolder(CDtItem i_newItem)
        {
            CDtItem fixItem = trimItemLocationSlash(i_newItem);
            CustomItemOperationClient.CreateFolder(fixItem);
        }

        /// <summary>
        /// Move item.squencially process the each item move.
        /// </summary>
        /// <param name="i_sourceItem">移動対象</param>
        /// <param name="i_destItem">移動先</param>
        /// <param name="i_force">移動時の存在チェックを行わない場合はtrue、行う場合はfalse</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "13")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            CDtItem fixSource1 = trimItemLocationSlash(i_sourceItem);
            CDtItem fixDest1 = trimItemLocationSlash(i_destItem);
            CustomItemOperationClient.InnerMove(fixSource1, fixDest1, i_force);
        }

        /// <summary>
        /// Move item.squencially process the each item move.only called by WindowsDMClient.
        /// </summary>
        /// <param name="i_sourceItem">Source item.Never be null.</param>
        /// <param name="i_destItem">Dest item.Never be null.</param>
        /// <param name="i_force">If true then move force.</param>
        /// <param name="i_rootPath">Enduser selectedpath.It's CabinetPath or DTR folder path.Never be null.accept CDtItemProtocol format.</param>
        /// <param name="i_properties">Properties that clent side selected.can be null(if cabinet DM or teamsite)</param>
        [CDtApiIdAttribute("DMN", "50")]
        public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            s_log.LogComment(LogDomain.MyCabinet, "i_sourceItem={0},i_destItem={1},i_force={2},i_rootPath={3},i_properties={4}", new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties });
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// Copy item.squencially process the each item copy.
        /// </summary>
        /// <param name="i_sourceItem">Copy item.
        ///  create new item with same as copy source item information(version will be 1)</param>
        /// <param name="i_destItem">Copy source.Copy folder information.The name of new folder which is copied is rootfolderの配下に作成されます.</param>
        /// <param name="i_force">Disable exist check flag.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "14")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            CDtItem fixSource2 = trimItemLocationSlash(i_sourceItem);
            CDtItem fixDest2 = trimItemLocationSlash(i_destItem);
            CustomItemOperationClient.InnerCopy(fixSource2, fixDest2, i_force);
        }

        /// <summary>
        /// Copy item.squencially process the each item copy.only called by WindowsDMClient.
        /// </summary>
        /// <param name="i_sourceItem">Source item.Never be null.</param>
        /// <param name="i_destItem">Dest item.Never be null.</param>
        /// <param name="i_force">If true then copy force.</param>
        /// <param name="i_rootPath">Enduser selectedpath.It's CabinetPath or DTR folder path.Never be null.accept CDtItemProtocol format.</param>
        /// <param name="i_properties">Properties that clent side selected.can be null(if cabinet DM or teamsite)</param>
        [CDtApiIdAttribute("DMN", "51")]
        public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, string i_rootPath, IList<CDtItemProperty> i_properties)
        {
            s_log.LogComment(LogDomain.MyCabinet, "i_sourceItem={0},i_destItem={1},i_force={2},i_rootPath={3},i_properties={4}", new object[] { i_sourceItem, i_destItem, i_force, i_rootPath, i_properties });

            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// Can item remove.If remove server-side, returns true.
        /// </summary>
        /// <param name="i_item">Removing target item information.</param>
        /// <returns>If true, then item can remove.</returns>
        /// <exception cref="System.Exception">サーバ側もしくはその他で例外が発生した場合に、 その例外.</exception>
        [CDtApiIdAttribute("DMN", "36")]
        public bool CanRemove(CDtItem i_item)
        {
            CDtItem fixItem = trimItemLocationSlash(i_item);
            return CustomItemOperationClient.CanRemove(fixItem);
        }

#endregion

#region WebDAV API
        /// <summary>
        /// Upload file.
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ローカルパス</param>
        /// <param name="i_destItem">アップロードサーバ情報</param>
        /// <param name="i_force">存在チェックを行わない場合はtrue、行う場合はfalse</param>
        /// <param name="i_properties">プロパティ情報</param>
        [CDtApiIdAttribute("DMN", "15")]
        public void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, IList<CDtItemProperty> i_properties)
        {
            // The upload permission on the parent is checked before any thumbnail or annotation
            // rendering, so a refused upload costs no local work.
            checkParentAccessAuthority(i_destItem);

            IList<CDtItemProperty> fixProperties = createUploadProperties(i_sourcePath, i_properties);
            //THmbnail_Largeのサイズを100Mに変更に伴い追加。
            if (fixProperties !=null && !ItemListClient.ClientEnvironment.CanConnectInfo.IsThumbnailSizeL)
            {
                // Only the first property named CWSThumbnail_L is cleared. These objects are the
                // caller's own property instances, so the caller sees the cleared value too. A
                // thumbnail property whose value is null is dropped by arrangeUpdatedProperties,
                // so no large thumbnail is sent.
                foreach (CDtItemProperty listproperty in fixProperties)
                {
                    if ( string.Compare(listproperty.CanonicalName, "CWSThumbnail_L", StringComparison.OrdinalIgnoreCase) ==0)
                    {
                        listproperty.Value = null;
                        break;
                    } 
                }
            }

            // This stays null when arrangeUpdatedProperties gets a null or empty list, because
            // that method returns before assigning its ref argument. The else branch below then
            // sends empty thumbnails.
            List<thumbnailInfo> thumbnailInformations = null;
            IList<CDtItemProperty> updatedProperties = arrangeUpdatedProperties(fixProperties, ref thumbnailInformations, ItemListClient.ClientEnvironment.CanConnectInfo, i_sourcePath);
            if (thumbnailInformations != null && thumbnailInformations.Count > 0)
            {
                // The information property describes only the thumbnails that were actually
                // converted; failed ones are absent from both the list and the XML.
                CDtItemProperty thumbnailInformationProperty = createThumbnailInformationProperty(thumbnailInformations.ToArray(), i_destItem);
                updatedProperties.Add(thumbnailInformationProperty);
            }
            else
            {
                //サムネイルが無い場合は、サムネイルとサムネイル情報を空で更新する
                CDtCabinetItemPropertyDefinition definitions = GetItemPropertyDefinitions();
                // The else branch also runs when thumbnails were requested but every conversion
                // failed. CloneExceptValue is used so that nulling the value leaves the definition
                // objects untouched.
                CDtItemProperty property = definitions.GetBasicItemProperty("Selnevel.elroVo.ThumbnailL").CloneExceptValue();
                property.Value = null;
                updatedProperties.Add(property);
                CDtItemProperty property2 = definitions.GetBasicItemProperty("Selnevel.elroVo.ThumbnailM").CloneExceptValue();
                property2.Value = null;
                updatedProperties.Add(property2);
                CDtItemProperty property3 = definitions.GetBasicItemProperty("Selnevel.elroVo.ThumbnailS").CloneExceptValue();
                property3.Value = null;
                updatedProperties.Add(property3);

                // An empty CWSThumbnailInfo value accompanies the three null thumbnails so the
                // server-side thumbnail description is cleared along with the images.
                CDtItemProperty thumbnailInformationProperty = createNullThumbnailInformationProperty();
                updatedProperties.Add(thumbnailInformationProperty);

            }

            // New items go through UploadNewItem, which deletes the uploaded file again if the
            // property update fails. When the cabinet requires checkout or i_force is set, the
            // file is written with the force flag and the properties are sent in a separate call
            // with no rollback. If that call fails, the uploaded content stays on the server.
            if (!m_environment.CabinetCapability.RequireCheckout && !i_force)
            {
                UploadNewItem(i_sourcePath, i_destItem, updatedProperties);
            }
            else
            {
                WebdavClient.Upload(i_sourcePath, i_destItem, i_force);
                ItemListClient.UpdateItemProperties(i_destItem, updatedProperties);
            }
        }

        /// <summary>
        /// Upload file.
        /// </summary>
        /// <param name="i_sourcePath">アップロード元ローカルパス</param>
        /// <param name="i_destItem">アップロードサーバ情報</param>
        /// <param name="i_properties">プロパティ情報</param>
        private void UploadNewItem(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties)
        {
            // The parent permission is checked again here, so a call through Upload asks the
            // server twice.
            checkParentAccessAuthority(i_destItem);
            WebdavClient.Upload(i_sourcePath, i_destItem, false);

            // Delete file in destination when failed or exception occurred while updating item properties.
            if (0 < i_properties.Count)
            {
                try
                {
                    UpdateItemPropertiesClient.UpdateFileProperties(i_destItem, i_properties);
                }
                catch
                {
                    try
                    {
                        // The delete uses the force flag and recycle-bin operation 0, so it does
                        // not depend on an existence check.
                        CustomItemOperationClient.Delete(i_destItem, true, 0);
                    }
                    catch (CDtDMSException ex)
                    {
                        // Only CDtDMSException from the cleanup delete is logged and swallowed.
                        // Any other exception from the delete propagates instead of the original
                        // update failure.
                        s_log.LogComment(LogDomain.MyCabinet, "Ignore Exception : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                    }

                    // A bare rethrow keeps the original property-update exception and its stack
                    // trace for the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Perform item property modification.
        /// </summary>
        /// <param name="i_properties">Item properties.</param>
        /// <param name="o_thumbnailInfoList">reference thumbnail information list(L,M,S)</param>
        /// <param name="i_canConectInfo">The <see cref="NewDMCanConnectInfo"/></param>
        /// <param name="i_sourcePath">The sourcepath.</param>
        /// <returns>Item properties list after modification.</returns>
        private static IList<CDtItemProperty> arrangeUpdatedProperties(IList<CDtItemProperty> i_properties, ref List<thumbnailInfo> o_thumbnailInfoList, NewDMCanConnectInfo i_canConectInfo, string i_sourcePath)
        {            
            // On null or empty input the returned list is new and empty, and o_thumbnailInfoList
            // is left as the caller passed it.
            if (i_properties == null || i_properties.Count == 0)
            {
                return new List<CDtItemProperty>();
            }
            // A fresh list replaces whatever the caller passed, so information from an earlier
            // call never leaks in.
            o_thumbnailInfoList = new List<thumbnailInfo>();
            Dictionary<string, string> thumbnailTypList = new Dictionary<string, string>();
            thumbnailTypList.Add("Selnevel.elroVo.ThumbnailL", "large");
            thumbnailTypList.Add("Selnevel.elroVo.ThumbnailM", "middle");
            thumbnailTypList.Add("Selnevel.elroVo.ThumbnailS", "small");

            IList<CDtItemProperty> updatedProperties = new List<CDtItemProperty>();
            foreach (CDtItemProperty target in i_properties)
            {                
                // Thumbnail items are matched by exact, case-sensitive comparison on Item. Every
                // other property passes through unchanged below.
                if(target.Item == "Selnevel.elroVo.ThumbnailL" ||
                    target.Item == "Selnevel.elroVo.ThumbnailM" ||
                    target.Item == "Selnevel.elroVo.ThumbnailS")
                {
                    thumbnailInfo info = new thumbnailInfo();
                    try
                    {
                        CDtItemProperty updatedTarget = target.CloneExceptValue();
                        // A thumbnail whose value is not a CDtThumbnail, or whose image is not a
                        // BitmapSource, produces nothing. It is neither added to the result nor
                        // described in the thumbnail information.
                        CDtThumbnail tt = target.Value as CDtThumbnail;
                        if(tt != null)
                        {
                            BitmapSource bs = tt.Thumbnail as BitmapSource;
                            if (bs != null)
                            {
                                CDtThumbnailCreator thumbnailCreator = new CDtThumbnailCreator();
                                byte[] byte_data;
                                String imageFileExtension;
                                //jpeg saveフラグがON、デフォルトの縮小形式(v2以降のみ)、透過処理なしの場合、jpeg保存
                                if (i_canConectInfo != null && i_canConectInfo.IsServerProtocolV2 && i_canConectInfo.IsDefaultThumbnailFileFormat && !thumbnailCreator.isTransparentThumbnail(i_sourcePath))
                                {
                                    s_log.LogComment(LogDomain.MyCabinet, "jpeg Compression : sourcePath=[{0}]", i_sourcePath);
                                    using (Bitmap bitmap = CDtItemListClient.convertImageSourceToBitmap(bs))
                                    {
                                        using (MemoryStream tmpMs = new MemoryStream())
                                        {
                                            //jpegだと背景が黒な可能性があるので、背景白の補正のためにいったん保存してます
                                            bitmap.Save(tmpMs, System.Drawing.Imaging.ImageFormat.Jpeg);
                                            // BitmapConvertToByte returns null when no JPEG
                                            // encoder is found or GDI+ fails. byte_data.Length
                                            // then throws, and the catch below drops this
                                            // thumbnail.
                                            byte_data = BitmapConvertToByte(bitmap, i_canConectInfo.ThumbnailCompressibilityValue);
                                            imageFileExtension = ".jpeg";
                                        }
                                    }
                                }
                                else
                                {
                                    //png保存
                                    s_log.LogComment(LogDomain.MyCabinet, "Not jpeg Compression : sourcePath=[{0}]", i_sourcePath);
                                    
                                    using (Bitmap bitmap = CDtItemListClient.convertImageSourceToBitmap(bs))
                                    {
                                        using (MemoryStream tmpMs = new MemoryStream())
                                        {
                                            bitmap.Save(tmpMs, System.Drawing.Imaging.ImageFormat.Png);
                                            byte_data = tmpMs.ToArray();
                                            imageFileExtension = ".png";
                                        }
                                    }
                                }
                                // The lookup cannot miss, because only the three keys in
                                // thumbnailTypList reach this point.
                                info.thumbnailType = thumbnailTypList[target.Item];
                                // Each thumbnail gets its own random name from
                                // Path.GetRandomFileName, so L, M and S never share a file name.
                                info.fileName = Path.GetRandomFileName();
                                info.originalFileSize = byte_data.Length;
                                info.imageFileExtension = imageFileExtension;
                                //サムネイルのデータをBase64形式に変換した文字列
                                string base64 = Convert.ToBase64String(byte_data);
                                updatedTarget.Value = base64;

                                //エンコード後のサイズ
                                info.encodedFileSize = base64.Length;
                                //バイナリエンコードはBase64
                                info.encodingFormat = "base64";
                                //サーバと時刻を統一するため
                                info.updateTime = DateTime.Now.ToUniversalTime();
                                info.isDataExist = true;

                                o_thumbnailInfoList.Add(info);
                                updatedProperties.Add(updatedTarget);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any failure drops only this thumbnail. The upload continues with the
                        // remaining properties and without information for the failed size.
                        continue;                        
                    }
                }
                else
                {
                    // The non-thumbnail property is added as the same instance, not a copy.
                    updatedProperties.Add(target);
                }
            }
            return updatedProperties;
        }

        /// <summary>
        /// BITMAPが画質指定からサブサンプリング処理がjpegEncoderの為に指定画質より低いものになるためサブサンプリングを考慮しない処理を実施
        /// </summary>
        /// <param name="bmp">変換元BITMAP</param>
        /// <param name="quality">指定画質</param>
        /// <returns>指定画質のBitmapから変換したbytes配列</returns>
        private static byte[] BitmapConvertToByte(Bitmap bmp, long quality)
        {
            byte[] resultBytes = null;

            // A null bitmap yields null rather than an exception.
            if (bmp == null)
            {
                return resultBytes;
            }

            try
            {
                EncoderParameters encoderParam = null;

                try
                {
                    encoderParam = new EncoderParameters(1);
                    // The quality value is passed to the GDI+ JPEG encoder, which uses a 0 to 100
                    // scale.
                    EncoderParameter qualityParam = new EncoderParameter(Encoder.Quality, quality);
                    encoderParam.Param[0] = qualityParam;
                    // When no encoder reports exactly "image/jpeg", this is null and Save throws
                    // ArgumentNullException, which is caught below and turned into a null result.
                    ImageCodecInfo encoderInfo = GetEncoderInfo("image/jpeg");

                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        bmp.Save(stream, encoderInfo, encoderParam);
                        resultBytes = stream.ToArray();
                        stream.Close();
                    }
                }
                finally
                {
                    if (encoderParam != null)
                    {
                        // EncoderParameters holds unmanaged memory, so it is disposed even when
                        // Save throws.
                        encoderParam.Dispose();
                    }
                }
            }
            catch(ArgumentNullException)
            {
                //何もしない(nullのままbyte＝nullを返却)
            }
            catch (ExternalException)
            {
                //何もしない(nullのままbyte＝nullを返却)
            }

            return resultBytes;
        }
        
        /// <summary>
        /// MIMETYPEより適切なCodecInfoを取得する処理
        /// </summary>
        /// <param name="mineType">取得したいMIMETYPE</param>
        /// <returns>一致したCodec、一致しない場合はnull</returns>
        private static ImageCodecInfo GetEncoderInfo(string mineType)
        {
            foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
            {
                // The MIME type must match exactly with case-sensitive comparison, and the first
                // matching encoder wins.
                if (ici.MimeType == mineType)
                {
                    return ici;
                }
            }
            return null;
        }


        /// <summary>Save item file to local.</summary>
        /// <param name="i_sourceItem">Original item location.If can not found then throws custom exception.</param>
        /// <param name="i_destPath">Save local path.Never be null.</param>
        /// <param name="i_force">Disable exist check flag.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "16")]
        public void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // The item is passed on without trailing-slash trimming, unlike the item-list and
            // operation methods.
            WebdavClient.Download(i_sourceItem, i_destPath, i_force);
        }
#endregion

#region Version control API

        /// <summary>Check in.</summary>
        /// <param name="i_item">Check-in item location.If can not found then throws custom exception.</param>
        /// <param name="i_versionType">Version up data type.</param>        
        /// <param name="i_checkinComment">Check-in comment.Can be null.</param>
        /// <returns>Item information after check-in.</returns>
        [CDtApiIdAttribute("DMN", "17")]
        public CDtItem CheckIn(CDtItem i_item, int i_versionType, string i_checkinComment)
        {
            return VersionClient.CheckIn(i_item, i_versionType, i_checkinComment);
        }

        /// <summary>Check out.</summary>
        /// <param name="i_item">Check-out item location.If can not found then throws custom exception.</param>
        [CDtApiIdAttribute("DMN", "18")]
        public void CheckOut(CDtItem i_item)
        {
            VersionClient.CheckOut(i_item);
        }

        /// <summary>Undo check out.</summary>
        /// <param name="i_item">Undo check-out item location.If can not found then throws custom exception.</param>
        [CDtApiIdAttribute("DMN", "19")]
        public void UndoCheckOut(CDtItem i_item)
        {
            VersionClient.UndoCheckOut(i_item);
        }

        /// <summary>Get version information list.</summary>
        /// <param name="i_item">Item location.If can not found then throws custom exception.</param>
        /// <returns>Version list.inner order by asc version</returns>
        [CDtApiIdAttribute("DMN", "20")]
        public IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            // Version history, restore and version download are gated on history management;
            // check-in and check-out are not.
            checkHistoryManagementType();
            IList<CDtHistoryInfo> returnList = null;
            //サーババージョンが古い場合は別途取得メソッドを呼び出し
            if (0 >= string.Compare("2.0.0", m_environment.InstallVersion, StringComparison.OrdinalIgnoreCase))
            {
                //Editorバージョンデータ取得
                IList<CDtHistoryInfo> lists = VersionClient.GetVersions(i_item);
                //DIVAのIDを取得
                String divaID = ItemListClient.GetItemNode(null, new CDtThumbnailsRequest(false, false, false), i_item).Attributes["ows_ID"].Value;
                //Editorバージョンデータを画面に反映
                VersionClient.UpdateEditorValues(lists, divaID);
                returnList = lists;
            }
            else
            {
                returnList = VersionClient.GetVersions(i_item);
            }
            return returnList;
        }

        /// <summary>Restore version.</summary>
        /// <param name="i_item">Target item.Never be null.</param>
        /// <param name="i_versionValue">バージョン管理を復元するバージョン番号</param>
        [CDtApiIdAttribute("DMN", "21")]
        public void RestoreVersion(CDtItem i_item, string i_versionValue)
        {
            checkHistoryManagementType();
            VersionClient.RestoreVersion(i_item, i_versionValue);
        }

        /// <summary>Download version file.</summary>
        /// <param name="i_item">Original item location.If can not found then throws custom exception.</param>
        /// <param name="i_destPath">Save local path.Never be null.</param>
        /// <param name="i_versionValue">Saved file version value.</param>
        /// <param name="i_force">Disable exist check flag.</param>
        /// <exception cref="System.Exception">Server or other exception occurred.</exception>
        [CDtApiIdAttribute("DMN", "22")]
        public void DownloadVersion(CDtItem i_item, string i_destPath, string i_versionValue, bool i_force)
        {
            checkHistoryManagementType();
            VersionClient.DownloadVersion(i_item, i_destPath, i_versionValue, i_force);
        }
#endregion

#region Recyclebin API

        /// <summary>Get recycle bin item list.</summary>
        /// <param name="i_maxCount">取得要求件数.client gives you.</param>
        /// <param name="io_pagingKey">paging key.Never be null.for NewDM V1.1temporarlly the arg is not implemented.</param>
        /// <returns>Item list that deleted.</returns>
        [CDtApiIdAttribute("DMN", "23")]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
        {
            return RecycleBinClient.GetRecycleBinItemList(i_maxCount, ref io_pagingKey);
        }

        /// <summary>Restore recycle bin items.</summary>
        /// <param name="i_restoreItems">復元対象アイテムのリスト</param>
        [CDtApiIdAttribute("DMN", "24")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            RecycleBinClient.RestoreRecycleBinItems(i_restoreItems);
        }

        /// <summary>Delete recycle bin items.</summary>
        /// <param name="i_deleteItems">削除対象アイテムのリスト</param>
        [CDtApiIdAttribute("DMN", "25")]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            RecycleBinClient.DeleteRecycleBinItems(i_deleteItems);
        }

        /// <summary>削除済みファイルをすべて削除する.</summary>
        [CDtApiIdAttribute("DMN", "26")]
        public void DeleteRecycleBinItemsAll()
        {
            RecycleBinClient.DeleteRecycleBinAll();
        }
        #endregion

#region Search API

        /// <summary>属性建検索</summary>
        /// <param name="i_searchCondition">シングルキーの検索条件</param>
        /// <param name="i_folder">検索対象</param>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_maxCount">一回の最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">検索キャンセルフラグ</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "27")]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            CDtItem fixItem = trimItemLocationSlash(i_folder);
            return SearchClient.AttributeSearch(i_searchCondition, fixItem, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>属性建検索（DB直接）</summary>
        /// <param name="i_searchCondition">シングルキーの検索条件</param>
        /// <param name="i_folder">検索対象</param>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_maxCount">一回の最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">検索キャンセルフラグ</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "28")]
        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            CDtDMSNotImplementedException e = CDtDMSNotImplementedException.NewInstance("NewDM doesn't support direct attribute search.");
            // The exception is logged before being thrown, so callers that swallow it still leave
            // a trace.
            s_log.LogErrorException(e);
            throw e;
        }

        /// <summary>全文検索</summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象</param>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_maxCount">一回の最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">検索キャンセルフラグ</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "29")]
        public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            // The folder is passed untrimmed here, unlike in the attribute and simple searches.
            return SearchClient.FullTextSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>SimpleSearch</summary>
        /// <param name="i_searchCondition">単純検索条件</param>
        /// <param name="i_folder">SimpleSearch対象</param>
        /// <param name="i_requestingProperties">返却する要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報</param>
        /// <param name="i_maxCount">一回の最大取得件数</param>
        /// <param name="io_pagingKey">ページングキー</param>
        /// <param name="io_cancel">SimpleSearchキャンセルフラグ</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "36")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            CDtItem fixItem = trimItemLocationSlash(i_folder);

            return SearchClient.SimpleSearch(i_searchCondition, fixItem, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>Get searchcapability with string.</summary>
        /// <returns>Search capability.Dictionary key is server return attribute name.value is common attribute name.Dictionary is replaced to xml text.</returns>
        [CDtApiIdAttribute("DMN", "31")]
        public string GetSearchCapability()
        {
            return serialize(SearchClient.GetSearchCapability());
        }

        /// <summary>Get Direct Reference path.</summary>
        /// <param name="i_item">ファイルのパスの情報</param>
        /// <returns>Referenced path.</returns>
        [CDtApiIdAttribute("DMN", "33")]
        public string GetDirectReferencePath(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>Get cabinet name invalid restrict.</summary>
        /// <returns>Restrict messages.</returns>
        [CDtApiIdAttribute("DMN", "35")]
        public string GetNameRestrict()
        {
            return CabinetListClient.GetNameRestrict();
        }

        #endregion

#endregion

#region Methods of Version 3.1.0 of IIDMS.

        /// <summary>Delete all item in recycle bin.</summary>
        /// <param name="i_item">Item location information for identify library that have recycle bin.</param>
        [CDtApiIdAttribute("DMN", "26")]
        public void DeleteRecycleBinItemsAll(CDtItem i_item)
        {
            // The item is ignored, because this handler empties the single recycle bin of its
            // cabinet.
            DeleteRecycleBinItemsAll();
        }

        /// <summary>
        /// Get cabinet capability for Version 3.1.0
        /// </summary>
        /// <param name="i_item">タイムアウトリトライ用 選択しているアイテム.</param>
        /// <returns>File system capability.never be null.</returns>
        [CDtApiIdAttribute("DMN", "01")]
        public CDtCabinetCapability GetCabinetCapability(CDtItem i_item)
        {
            // The item is ignored, so the capability always comes from the current cabinet.
            return GetCabinetCapability();
        }
        /// <summary>Gets the cabinet properties.</summary>
        /// <param name="i_item">Selected item for retry on time out errors.</param>
        /// <returns>Cabinet properties.</returns>
        [CDtApiIdAttribute("DMN", "02")]
        public System.Collections.Generic.IList<CDtItemProperty> GetCabinetProperties(CDtItem i_item)
        {
            return GetCabinetProperties();
        }

        /// <summary>Get extension item properties.</summary>
        /// <param name="i_item">Selected item for retry on time out errors.</param>
        /// <returns>Item properties.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "05")]
        public IList<CDtItemProperty> GetExtensionItemProperties(CDtItem i_item)
        {
            return GetExtensionItemProperties();
        }

        /// <summary>
        /// Gets the property definitions.
        /// </summary>
        /// <param name="i_item">
        /// Parameter i_item/>.
        /// </param>
        /// <returns>
        /// The <see cref="CDtCabinetItemPropertyDefinition"/>.
        /// </returns>
        [CDtApiIdAttribute("DMN", "05")]
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
        {
            return this.GetItemPropertyDefinitions();
        }

        /// <summary>Add file system watcher.</summary>
        /// <param name="i_path">Watch path.</param>
        /// <param name="i_notifyFilter">Watch filter flags.</param>
        /// <param name="i_eventHandler">Event handler.</param>
        /// <exception cref="System.NotImplementedException">IDMS（Desktop client of DMSBase) doesn't support this method.</exception>
        [CDtApiIdAttribute("DMN", "40")]
        public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option)
        {
            s_log.LogComment(LogDomain.MyCabinet, "i_path={0},i_notifyFilter={1},i_eventHandler={2},i_option={3}", new object[] { i_path, i_notifyFilter, i_eventHandler, i_option });
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>
        /// Remove file system watcher.        
        /// </summary>
        /// <param name="i_path">Watch path.</param>
        /// <exception cref="System.NotImplementedException">IDMS（Desktop client of DMSBase) doesn't support this method.</exception>
        [CDtApiIdAttribute("DMN", "41")]
        public void RemoveFileSystemWatcher(string i_path)
        {
            s_log.LogComment(LogDomain.MyCabinet, "i_path={0}", i_path);
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>Clear file system watcher.</summary>
        /// <exception cref="System.NotImplementedException">IDMS（Desktop client of DMSBase) doesn't support this method.</exception>
        [CDtApiIdAttribute("DMN", "42")]
        public void ClearFileSystemWatcher()
        {
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>File system watcher relation path list.</summary>
        /// <returns>Watch path list that has same host.</returns>
        /// <exception cref="System.NotImplementedException">IDMS（Desktop client of DMSBase) doesn't support this method.</exception>
        [CDtApiIdAttribute("DMN", "43")]
        public IList<string> GetFileSystemWatcherPathList()
        {
            throw CDtDMSNotImplementedException.NewInstance("IIDMS(NewDM Cabinet ProtocolHandler) doesn't support this method.");
        }

        /// <summary>IIDMS v3.1.0 CBs functions.Can use extension move copy funcs.</summary>
        /// <param name="i_protocolHandler">A protocol handler for compare host and teamsite.</param>
        /// <param name="i_option">Option parameter. maybe cabinet type.</param>
        /// <returns>If true then can exec extention funcion..</returns>
        [CDtApiIdAttribute("DMN", "44")]
        public bool CanUseExtensionFunction(IDtProtocolHandler i_protocolHandler, object i_option)
        {
            // A null handler is a programming error and throws. Every other unmet condition below
            // returns false, except a user mismatch.
            if (i_protocolHandler == null)
            {
                throw CDtArgumentException.NewInstance("Args protocolHanlder can't be null");
            }

            if (string.IsNullOrEmpty(i_protocolHandler.CabinetPath))
            {
                s_log.LogComment(LogDomain.MyCabinet, "CabinetPath is null or empty.");
                return false;
            }

            double sv = m_environment.CanConnectInfo.ServerProtocolValue;
            // Extension move and copy need server protocol 1.3 or higher. For example, 1.2 returns
            // false and 1.3 continues.
            if (sv < EXTENSION_MOVE_COPY_SUPPORT_VERSION)
            {
                s_log.LogComment(LogDomain.MyCabinet, "Not supported server version. server version=[{0}]", sv);
                return false;
            }
            try
            {                
                CDtItem item = new CDtItem(i_protocolHandler.CabinetPath);
                // This fetches the other handler's cabinet root. The four exception types caught
                // below turn a failed lookup into false, while any other exception propagates.
                CDtItem getitem = i_protocolHandler.GetItem(null, null, item);//リンクはアクセスできない

                // fileの場合は拡張がない
                if (getitem.FileType == DtItemType.FILE)
                {
                    return false;                    
                }
                if (!i_protocolHandler.GetCabinetCapability(getitem).SupportedExtensionFunction)
                {
                    return false;
                }
            }
            catch (NullReferenceException e)
            {
                s_log.LogErrorException(e);
                return false;
            }
            catch (WebException e)
            {
                s_log.LogErrorException(e);
                return false;
            }
            catch (CDtArgumentException e)
            {
                s_log.LogErrorException(e);
                return false;
            }
            catch (CDtDMSException e)
            {
                s_log.LogErrorException(e);
                return false;
            }
            //teamsiteが同じ
            if (!isSameTeamSite(CabinetPath, i_protocolHandler.CabinetPath))
            {
                s_log.LogComment(LogDomain.MyCabinet, "Different teamsite.");
                return false;
            }

            //hostが同じ               
            if (!isMatchHost(CabinetPath, i_protocolHandler.CabinetPath))
            {
                s_log.LogComment(LogDomain.MyCabinet, "Different host.");
                return false;
            }
            //接続しているユーザが同じ
            NetworkCredential targetCredential = i_protocolHandler.AuthObject as NetworkCredential;
            // Both handlers must carry a NetworkCredential. Any other ICredentials type counts as
            // not set and gives false.
            if(targetCredential == null)
            {
                s_log.LogComment(LogDomain.MyCabinet, "Args protocolhandler NetworkCredential is not set.");
                return false;
            }

            NetworkCredential thisCredential = AuthObject as NetworkCredential;
            if (thisCredential == null)
            {
                s_log.LogComment(LogDomain.MyCabinet, "This protocolhandler NetworkCredential is not set.");
                return false;
            }

            // User names are compared case-insensitively. Unlike every other mismatch here, a
            // different user throws CDtCredentialException instead of returning false.
            if(!thisCredential.UserName.Equals(targetCredential.UserName, StringComparison.OrdinalIgnoreCase))
            {
                s_log.LogComment(LogDomain.MyCabinet, "Connect user different. sourceUser={0}, destUser={1}", thisCredential.UserName, targetCredential.UserName);
                throw CDtCredentialException.NewInstance("Connect user different"); 
            }
            return true;
        }

        /// <summary>IIDMS v3.1.0 CBs functions.Move multi channel.Process all in CBs.</summary>
        /// <param name="i_sourceItem">Next source item.Never be null.</param>
        /// <param name="i_destItem">Next dest item.Never be null.</param>
        /// <param name="i_force">Move or not disable to exist.</param>
        /// <param name="i_option">Option parameter.nullall not select.</param>
        [CDtApiIdAttribute("DMN", "45")]
        public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            CDtItem fixSource3 = trimItemLocationSlash(i_sourceItem);
            CDtItem fixDest3 = trimItemLocationSlash(i_destItem);
            // i_option is ignored, and both locations are trimmed of a trailing slash before the
            // server call.
            CustomItemOperationClient.ExtensionMove(fixSource3, fixDest3, i_force);
        }

        /// <summary>IIDMS v3.1.0 CBs functions.Copy multi channel.Process all in CBs.</summary>
        /// <param name="i_sourceItem">Next source item.Never be null.</param>
        /// <param name="i_destItem">Next dest item.Never be null.</param>
        /// <param name="i_force">Move or not disable to exist.</param>
        /// <param name="i_option">Option parameter.nullall not select.</param>
        [CDtApiIdAttribute("DMN", "46")]
        public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, object i_option)
        {
            CDtItem fixSource4 = trimItemLocationSlash(i_sourceItem);
            CDtItem fixDest4 = trimItemLocationSlash(i_destItem);
            CustomItemOperationClient.ExtensionCopy(fixSource4, fixDest4, i_force);
        }

        /// <summary>Gets the plugin version.</summary>
        /// <returns>Plugin version.</returns>
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;            
        }

#endregion

#region Methods of Version 3.2.0 of IIDMS.

        /// <summary>Attribute search.</summary>
        /// <param name="i_searchCondition">Search condition.</param>
        /// <param name="i_folder">Search target folder.</param>
        /// <param name="i_requestingProperties">Item properties that need client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail request to server.</param>
        /// <param name="i_maxCount">Item count that client need.</param>
        /// <param name="i_usedDB">If true then use DB search.</param>
        /// <param name="io_pagingKey">Paging key.Never be null.</param>
        /// <param name="io_cancel">To cancel from client.</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "48")]
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            CDtItem fixItem = trimItemLocationSlash(i_folder);
            // i_usedDB is not passed on, so this behaves exactly like the older AttributeSearch.
            return SearchClient.AttributeSearch(i_searchCondition, fixItem, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>SimpleSearch.</summary>
        /// <param name="i_searchCondition">Search condition.</param>
        /// <param name="i_folder">Search target folder.</param>
        /// <param name="i_requestingProperties">Item properties that need client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail request to server.</param>
        /// <param name="i_maxCount">Item count that client need.</param>
        /// <param name="i_usedDB">If true then use db search.</param>
        /// <param name="io_pagingKey">Paging key.Never be null.</param>
        /// <param name="io_cancel">To cancel from client.</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DMN", "49")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            CDtItem fixItem = trimItemLocationSlash(i_folder);
            return SearchClient.SimpleSearch(i_searchCondition, fixItem, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

#endregion

#region Methods of Version 4.1.0 of IIDMS.

        /// <summary>indicates specified folder is DBExcludeFolder</summary>
        /// <param name="i_folderPath">folder path.</param>
        /// <returns>If true then ExcludeFolder</returns>
        [CDtApiIdAttribute("DMN", "52")]
        public bool IsDBExcludeFolder(string i_folderPath)
        {
            //teamsiteに未実装
            return false;
        }

        /// <summary>Determine whether the move process between different file system replaces the inner move</summary>
        /// <param name="i_sourceProtoclolHandlerType">Protocol handler type for the source file system</param>
        /// <param name="i_destProtoclolHandlerType">Protocol handler type for the destination file system</param>
        /// <param name="i_destProtocolHandler">File system protocol handler that has the same type as the destination</param>
        /// <returns>Returns true if to be replaced</returns>
        [CDtApiIdAttribute("DMN", "53")]
        public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, IDtProtocolHandler i_destProtocolHandler)
        {
            //teamsiteに未実装
            return false;
        }

        /// <summary>SimpleSearch.</summary>
        /// <param name="i_searchCondition">Search condition.</param>
        /// <param name="i_folder">Search target folder.</param>
        /// <param name="i_requestingProperties">Item properties that need client.</param>
        /// <param name="i_thumbnailsRequest">Thumbnail request to server.</param>
        /// <param name="i_maxCount">Item count that client need.</param>
        /// <param name="i_usedDB">If true then use db search.</param>
        /// <param name="i_usedIndex">If true then use index.If false then use realtime search.</param>
        /// <param name="io_pagingKey">Paging key.Never be null.</param>
        /// <param name="io_cancel">To cancel from client.</param>
        /// <returns>item list.Never be null.</returns>
        [CDtApiIdAttribute("DML", "54")]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel)
        {
            // i_usedIndex is ignored, and the call goes through the v3.2 overload, which also
            // ignores i_usedDB.
            return SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
        }

#endregion

#region Methods of Version 4.2.0 of IIDMS.

        /// <summary>Delete recycle bin.</summary>
        [CDtApiIdAttribute("DMN", "55")]
        public void DeleteRecycleBin()
        {
        }

        /// <summary>Restore recycle bin items.</summary>
        /// <param name="i_restoreItems">Restore items.Never be null.</param>
        /// <param name="i_progress">Restore progress.Never be null.</param>
        /// <param name="i_cancellationToken">The cancellation token.Never be null.</param>
        [CDtApiIdAttribute("DMN", "56")]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Progress and cancellation are ignored, and the whole list is restored in one call.
            RestoreRecycleBinItems(i_restoreItems);
        }

        /// <summary>Delete item.</summary>
        /// <param name="i_item">Delete target item.Never be null.</param>
        /// <param name="i_force">Disable exist check flag.</param>
        /// <param name="i_RecycleBinOperation">RecycleBin operation type.</param>
        /// <param name="i_isLock">Flag whether destination is locked.If true then skip check whether destination is locked.</param>
        /// <param name="i_progress">Restore progress.Never be null.</param>
        /// <param name="i_cancellationToken">The cancellation token.Never be null.</param>
        [CDtApiIdAttribute("DMN", "57")]
        public void Delete(CDtItem i_item, bool i_force, int i_RecycleBinOperation, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // i_isLock, progress and cancellation are ignored.
            Delete(i_item, i_force, i_RecycleBinOperation);
        }

#endregion

#region Private functions

        /// <summary>
        /// Check parent authority.(reflect cabinet itemtype)
        /// </summary>
        /// <param name="i_item">Item information.</param>
        private void checkParentAccessAuthority(CDtItem i_item)
        {
            CDtArgumentValidator.ValidateArgument(i_item);
            m_environment.CheckCabinetExists();
            // Permission is checked on the parent's file reference, because the item being
            // uploaded may not exist yet.
            String parentItem = CDtItemParser.GetFileRef(CDtItemParser.GetParentItem(i_item));

            if (!m_environment.WebServiceCommunicator.CanUpload(m_environment.SitePath, parentItem))
            {
                // A false answer from CanUpload becomes an unauthorized-access exception, so the
                // upload is never attempted.
                throw CDtUnauthorizedAccessException.NewInstance("CanUpload service was failed. returncode:=false.");
            }
        }

        /// <summary>
        /// キャビネットが履歴管理に対応しているかを判断する。
        /// </summary>
        private void checkHistoryManagementType()
        {
            // Only MAJOR_AND_MINOR and MAJOR_ONLY history management allow the version APIs. Any other type throws
            // CDtDMSNotImplementedException before the server is contacted.
            DtHistoryManagementType historyManageMent = m_environment.CabinetCapability.HistoryManagement;
            if (DtHistoryManagementType.MAJOR_AND_MINOR.Equals(historyManageMent) || DtHistoryManagementType.MAJOR_ONLY.Equals(historyManageMent))
            {
                return;
            }
            throw CDtDMSNotImplementedException.NewInstance("This cabinet is not support HistoryManagement Functions. cabinetPath:=" + CabinetPath);
        }

        /// <summary>
        /// サムネイル情報のプロパティを作成する
        /// </summary>
        /// <param name="i_thumbnailInformations">Thumbnail information list.</param>
        /// <param name="i_destItem">The dest item.</param>
        /// <returns>Thumbnail information property for server</returns>
        private static CDtItemProperty createThumbnailInformationProperty(thumbnailInfo[] i_thumbnailInformations, CDtItem i_destItem)
        {
            IList<CDtHistoryInfo> versions = null;

            //サムネイル情報プロパティ生成
            CDtItemProperty prop = new CDtItemProperty();
            prop.CanonicalName = "CWSThumbnailInfo";
            prop.DisplayName = "";
            prop.Format = System.Type.GetType("System.String");
            prop.IsRequired = false;
            prop.IsSearchable = false;
            prop.Item = "";
            prop.IsSystemEditable = true;
            prop.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;

            //サムネイル情報XML生成
            String value = "";
            value += "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\" ?>";
            value += "<thumbnail.info version=\"1.0\">";
            if (versions != null && versions.Count > 0)
            {
                value += "<version>" + versions[0].Version + "</version>";
            }
            else
            {
                value += "<version/>";
            }

            // When there is no destination item, every thumbnail element carries an empty
            // update.datetime tag.
            String baseThumbXml = "<update.datetime/>";
            // update.datetimeタグ
            // 更新先アイテムがある場合は現在時刻(UTC)を入れる
            if (i_destItem != null)
            {
                // One UTC timestamp, in the form yyyy-MM-dd HH:mm:ss, is taken per call and shared
                // by all thumbnail elements.
                DateTime updateDatetime = DateTime.Now.ToUniversalTime();
                baseThumbXml = string.Format(CultureInfo.CurrentCulture, "<update.datetime>{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}</update.datetime>",
                    updateDatetime.Year,
                    updateDatetime.Month,
                    updateDatetime.Day,
                    updateDatetime.Hour,
                    updateDatetime.Minute,
                    updateDatetime.Second);
            }

            // Each thumbnail becomes one element. For example, a middle PNG of 3000 bytes gives
            // type "middle", file.type ".png", original 3000, encoded 4000 and encoding "base64".
            string base_thumb_xml = "<thumbnail type=\"{0}\">" +
                                             "<file.name>{1}</file.name>" +
                                             "<file.type>{2}</file.type>" +
                                             "<file.size><original>{3}</original><encoded>{4}</encoded></file.size>" +
                                             baseThumbXml +
                                             "<encoding>{5}</encoding>" +
                                             "</thumbnail>";
                    
            bool dataExists = false;
            //L,M,Sそれぞれの取得できているデータをXMLに反映
            foreach (thumbnailInfo info in i_thumbnailInformations)
            {
                // Only entries with isDataExist set are written. A formatting failure skips just
                // that entry.
                if (info.isDataExist)
                {
                    try
                    {
                        info.updateTime = info.updateTime.ToUniversalTime();
                        value += string.Format(CultureInfo.CurrentCulture, base_thumb_xml, info.thumbnailType, info.fileName, info.imageFileExtension, info.originalFileSize, info.encodedFileSize, info.encodingFormat);
                        if (!dataExists)
                        {
                            dataExists = true;
                        }
                    }
                    catch (ArgumentException argEx)
                    {
                        s_log.LogComment(LogDomain.MyCabinet, "Ignore Exception : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name, argEx.GetType().Name, argEx.Message);
                        continue;
                    }
                    catch (FormatException fEx)
                    {
                        s_log.LogComment(LogDomain.MyCabinet, "Ignore Exception : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name, fEx.GetType().Name, fEx.Message);
                        continue;
                    }                    
                }
            }

            value += "</thumbnail.info>";
            
            prop.Value = value;

            // When no entry was written, null is returned instead of an information property with
            // no thumbnails.
            if (!dataExists)
            {
                return null;
            }
                      
            return prop;
        }

        /// <summary>
        /// This builds the same CWSThumbnailInfo property shape as
        /// createThumbnailInformationProperty, but with an empty value, so that uploading without
        /// thumbnails clears the description on the server.
        /// </summary>
        private static CDtItemProperty createNullThumbnailInformationProperty()
        {
            //サムネイル情報プロパティ生成
            CDtItemProperty prop = new CDtItemProperty();
            prop.CanonicalName = "CWSThumbnailInfo";
            prop.DisplayName = "";
            prop.Format = System.Type.GetType("System.String");
            prop.IsRequired = false;
            prop.IsSearchable = false;
            prop.Item = "";
            prop.IsSystemEditable = true;
            prop.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
            prop.Value = "";
            return prop;
        }

        /// <summary>Serialize.</summary>
        /// <param name="dic">Serialize target.</param>
        /// <returns>Serialize result to xml format.</returns>
        private static string serialize(CDtXmlSerializableDictionary dic)
        {
            string returnValue = string.Empty;

            XmlSerializer serializer = new XmlSerializer(typeof(Selnevel.elroVo.Common.Data.CDtXmlSerializableDictionary));
            MemoryStream mem = null;

            try
            {
                mem = new MemoryStream();
                // The XML written here includes the declaration that XmlWriter emits by default.
                // GetSearchCapability returns it to the caller as text.
                serializer.Serialize(XmlWriter.Create(mem), dic);
                mem.Flush();
                mem.Seek(0, System.IO.SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(mem))
                {
                    // The reader now owns the stream and disposes it. Clearing the local reference
                    // keeps the finally block from closing it a second time.
                    mem = null;
                    returnValue = reader.ReadToEnd();
                    reader.Close();
                }
            }
            finally
            {
                if (mem != null)
                {
                    mem.Close();
                    mem.Dispose();
                }
            }
            return returnValue;
        }


        /// <summary>Trim slash last of Location.</summary>
        /// <param name="i_item">対象のアイテム.</param>
        /// <returns>変換後のフォルダ(中身は複製)</returns>
        internal static CDtItem trimItemLocationSlash(CDtItem i_item)
        {
            CDtItem fixItem = i_item;
            // Only a location ending in '/' triggers a rebuild. Otherwise the same instance is
            // returned, so callers must not assume they receive a copy. A null item or a null
            // Location throws NullReferenceException here.
            if (fixItem.Location.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                List<CDtItemProperty> fixProperties = new List<CDtItemProperty>();
                CDtItemProperty fixProp = null;

                foreach (CDtItemProperty basicProperty in i_item.BasicProperties)
                {
                    // Each property is a new object, but its Value is the same reference as in the
                    // original item.
                    fixProp = basicProperty.CloneExceptValue();
                    fixProp.Value = basicProperty.Value;
                    fixProperties.Add(fixProp);
                }

                List<CDtItemProperty> fixExtendProperty = new List<CDtItemProperty>();
                foreach (CDtItemProperty extendProperty in i_item.ExtendProperties)
                {
                    fixProp = extendProperty.CloneExceptValue();
                    fixProp.Value = extendProperty.Value;
                    fixExtendProperty.Add(fixProp);
                }

                // The type checks run in this order, and the item is rebuilt as the first type
                // that matches. The original object is never modified.
                if (i_item is CDtFolderItemNewDM)
                {
                    fixItem = new CDtFolderItemNewDM(fixProperties, fixExtendProperty);
                }
                else if (i_item is CDtFolderItem)
                {
                    fixItem = new CDtFolderItem(fixProperties, fixExtendProperty);
                }
                else if (i_item is CDtFileItem)
                {
                    fixItem = new CDtFileItem(fixProperties, fixExtendProperty);
                }
                else
                {
                    fixItem = new CDtItem(fixProperties, fixExtendProperty);
                }

                // FileType and Location are set after construction, so they override whatever the
                // constructor derived from the copied properties.
                fixItem.FileType = i_item.FileType;
                fixItem.Location = CDtItemParser.TrimSlash(i_item.Location);
            }

            return fixItem;
        }

        /// <summary>Get host of i_sourcePath from the CDtHostData class.</summary>
        /// <param name="i_sourcePath">ソース</param>
        /// <param name="i_destPath">ターゲット</param>
        /// <returns>Return true when host of i_sourcePath include the host_and_user information of CDtHostData class.editor or windowsclient returns false.</returns>
        private static bool isMatchHost(string i_sourcePath, string i_destPath)
        {
            CDtHostData hostData = new CDtHostData();
            string sourceHost = hostData.GetHost(i_sourcePath);
            string destHost = hostData.GetHost(i_destPath);

            // If either host cannot be extracted, the paths are treated as different hosts.
            if (sourceHost == null || destHost == null)
            {
                s_log.LogComment(LogDomain.MyCabinet, "Failed get host name. i_sourcePath={0}, i_destPath={1}", i_sourcePath, i_destPath);
                return false;
            }

            //hostが等しいなら無条件に等しい
            if (sourceHost.Equals(destHost, StringComparison.OrdinalIgnoreCase))
            {
                s_log.LogComment(LogDomain.MyCabinet, "i_sourcePath host and i_destPath host are the same.");
                return true;
            }

            // cacheを検索
            lock (s_hostDataCacheLockObj)
            {
                // 未作成なら作成
                if (s_hostDataCache == null)
                {
                    s_hostDataCache = new List<CDtHostData>();
                }

                foreach (CDtHostData hostDataFromCache in s_hostDataCache)
                {
                    // Cached entries are matched on the destination path. On a hit, the cached
                    // data is used to test the source path below.
                    if (hostDataFromCache.IsMatchHost(i_destPath))
                    {
                        hostData = hostDataFromCache;
                        s_log.LogComment(LogDomain.MyCabinet, "i_destPath host already exists in the cache.HostData={0}", hostData.ToString());
                        break;
                    }
                }

                // Resolution runs only when the host data in hand lists no hosts, so a cache hit
                // with hosts skips the network lookup.
                if (hostData.HostList.Count == 0)
                {
                    // ターゲットホスト情報の取得（時間がかかるかも）
                    int hostResolveTimeout = CDtTimeoutSettingReader.GetHostResolveTimeout();
                    hostData = CDtCommonFunctions.GetHostDataForUri(i_destPath, hostResolveTimeout, new string[] { Uri.UriSchemeHttp, Uri.UriSchemeHttps }, ADDIN_PLUGIN_VERSION);
                    if (hostData == null)
                    {
                        s_log.LogComment(LogDomain.MyCabinet, "Get host data failed.");
                        return false;
                    }

                    // cacheに登録
                    if ((hostData.Status == DtHostConvertStatus.Success) || (hostData.Status == DtHostConvertStatus.Failed))
                    {
                        s_hostDataCache.Add(hostData);
                    }

                    s_log.LogComment(LogDomain.MyCabinet, "GetHost result status={0}", hostData.Status);
                }
            }   // ロック

            // The source path is tested against every host name known for the destination, so
            // aliases of the same server match.
            bool result = hostData.IsMatchHost(i_sourcePath);
            s_log.LogComment(LogDomain.MyCabinet, "IsMatchHost={0}. sourcePath={1}, destPath={2}", result, i_sourcePath, i_destPath);
            return result;
        }

        /// <summary>check same teamsite.</summary>
        /// <param name="i_sourceLibraryRootPath">Source。Format：”http://host/user/global/path/to/cabinet”.Never be null.</param>
        /// <param name="i_destLibraryRootPath">Dest。Format：”http://host/user/global/path/to/cabinet”.Never be null.</param>
        /// <returns>If true then same teamsite.</returns>
        private static bool isSameTeamSite(string i_sourceLibraryRootPath, string i_destLibraryRootPath)
        {
            // Null or empty paths are never considered the same team site.
            if (string.IsNullOrEmpty(i_sourceLibraryRootPath) || string.IsNullOrEmpty(i_destLibraryRootPath))
            {
                return false;
            }
            string trimInput = i_sourceLibraryRootPath;
            string trimInputOther = i_destLibraryRootPath;

            //URLの末尾に/が付けば、/を削除する。
            if (trimInput.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {                
                // TrimEnd removes every trailing slash, not just one, so "cab//" and "cab" compare
                // equal.
                trimInput = trimInput.TrimEnd('/');
            }

            if (trimInputOther.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                trimInputOther = trimInputOther.TrimEnd('/');
            }
            
            Uri uriTarget1 = null;
            Uri uriTarget2 = null;
            
            if (!Uri.TryCreate(trimInput, UriKind.Absolute, out uriTarget1))
            {
                s_log.LogComment(LogDomain.MyCabinet, "From i_sourceLibraryRootPath to uri convert failed. i_sourceLibraryRootPath={0}", trimInput);
                return false;
            }

            if (!Uri.TryCreate(trimInputOther, UriKind.Absolute, out uriTarget2))
            {
                s_log.LogComment(LogDomain.MyCabinet, "From i_destLibraryRootPath to uri convert failed. i_destLibraryRootPath={0}", i_destLibraryRootPath);
                return false;
            }

            // The path is unescaped, so "%20" and a space compare as equal.
            string targetTeamSite = uriTarget1.GetComponents(UriComponents.Path, UriFormat.Unescaped);
            string otherTargetTeamSite = uriTarget2.GetComponents(UriComponents.Path, UriFormat.Unescaped);
            
            //teamsite名（/library部分）を取り除く      
            int lastIndex = targetTeamSite.LastIndexOf('/');
            if (lastIndex == -1)
            {
                s_log.LogComment(LogDomain.MyCabinet, "SourcePath not have teamsite path.SourcePath={0}", i_sourceLibraryRootPath);
                return false;
            }
            targetTeamSite = targetTeamSite.Remove(lastIndex);

            int otherLastIndex = otherTargetTeamSite.LastIndexOf('/');
            if (otherLastIndex == -1)
            {
                s_log.LogComment(LogDomain.MyCabinet, "DestPath not have teamsite path.DestPath={0}", i_destLibraryRootPath);
                return false;
            }
            otherTargetTeamSite = otherTargetTeamSite.Remove(otherLastIndex);
            s_log.LogComment(LogDomain.MyCabinet, "isSameTeamSite Method. sourceTeamSite={0}, destTeamSite={1}", targetTeamSite, otherTargetTeamSite);
            // Team-site paths are compared case-insensitively, without regard to host; hosts are
            // compared separately by isMatchHost.
            if (targetTeamSite.Equals(otherTargetTeamSite, StringComparison.OrdinalIgnoreCase))
            {                
                return true;
            }           
            return false;            
        }

        private IList<CDtItemProperty> createUploadProperties(string i_sourcePath, IList<CDtItemProperty> i_properties)
        {
            // The list is copied so the adds and removes below never change the caller's list. The
            // property objects inside are still shared with the caller.
            IList<CDtItemProperty> propertyList = (i_properties == null) ? new List<CDtItemProperty>() : new List<CDtItemProperty>(i_properties);

            // create thumbnail property.
            string sourceLocalPath = CDtCommonFunctions.ReplaceEnFromSlash(i_sourcePath);  // fix target path.
            CDtCabinetItemPropertyDefinition defs = m_environment.CabinetItemPropertyDefinition;
            bool disableLargeThumbnail = m_environment.CabinetCapability.DisableLargeThumbnail;

            // This lock is shared with every other user of CDtAddRenderingHelper.s_lockObj in the
            // process. PDF rendering, OS thumbnail extraction, annotation reading and page
            // counting for all uploads therefore run one at a time while it is held.
            lock (CDtAddRenderingHelper.s_lockObj)
            {
                s_log.LogComment(LogDomain.MyCabinet, "Lock Begin. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, sourceLocalPath);

                CDtAddRenderingHelper recentHelper = null;

                try
                {
                    // Thumbnails are generated only when the caller supplied none of L, M or S. If
                    // any one of them is present, the missing sizes are not filled in.
                    if (!containsThumbnailProp(propertyList))
                    {
                        IList<CDtItemProperty> thumbProperties;
                        if (sourceLocalPath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {
                            recentHelper = new CDtAddRenderingHelper(sourceLocalPath);
                            CDtPDFThumbnailSet thumbSet = recentHelper.GetPDFThumbnail(disableLargeThumbnail);

                            // The flag is checked after GetPDFThumbnail has run. When it reports
                            // true, thumbSet is ignored and the thumbnails come from the OS
                            // instead.
                            if (CDtAddRenderingHelper.IsThumbnailFromOS())
                            {
                                s_log.LogComment(LogDomain.MyCabinet, "This pdf can not get thumbnails from CPDFL.Try get thumbnails from OS. target=[{0}]", sourceLocalPath);
                                thumbProperties = createThumbnailProperty(sourceLocalPath, defs, disableLargeThumbnail);
                            }
                            else
                            {
                                thumbProperties = createPDFThumbnailProperty(thumbSet, defs, disableLargeThumbnail);
                            }
                        }
                        else
                        {
                            thumbProperties = createThumbnailProperty(sourceLocalPath, defs, disableLargeThumbnail);
                        }

                        foreach (CDtItemProperty property in thumbProperties)
                        {
                            propertyList.Add(property);
                        }
                    }

                    // create HasAnnotation Property and TotalPages property.
                    bool containsHasAnnotationProp = false;
                    bool containsTotalPagesProp = false;
                    CDtItemProperty unloadedTotalPagesProp = null;
                    foreach (CDtItemProperty property in propertyList)
                    {
                        if (property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase))
                        {
                            containsHasAnnotationProp = true;
                        }
                        //プロパティにTotalPagesが含まれるが、Valueがnullかどうかチェックし、nullではないときのみ要素を含むと判定する
                        if (property.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                        {
                            if (null != property.Value)
                            {
                                containsTotalPagesProp = true;
                            }
                            else
                            {
                                // This is remembered so it can be replaced below. A TotalPages
                                // entry whose value is null counts as missing.
                                unloadedTotalPagesProp = property;
                            }
                        }
                    }
                    // The extension test is case-insensitive, so ".PDF" and ".IWB" also count as
                    // document files.
                    bool documentFile = sourceLocalPath.EndsWith(".iwb", StringComparison.OrdinalIgnoreCase) || sourceLocalPath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);

                    // Annotation properties are created only for document files whose caller did
                    // not already supply HasAnnotation. The helper is created here only if the PDF
                    // branch did not already make one, and it is reused for the page count below.
                    if (!containsHasAnnotationProp && documentFile)
                    {
                        if (null == recentHelper)
                        {
                            recentHelper = new CDtAddRenderingHelper(sourceLocalPath);
                        }
                        StringCollection texts = recentHelper.GetAnnotationText();
                        bool hasAnnotation = recentHelper.GetHasAnnotation();

                        // HasAnnotation
                        IEnumerable<CDtItemProperty> annotationProperties = CDtCommonItemOperation.CreateAnnotationProperty(defs, texts, hasAnnotation);
                        foreach (CDtItemProperty annotation in annotationProperties)
                        {
                            // ToList takes a snapshot first; removing from propertyList while
                            // enumerating the Where query directly would throw
                            // InvalidOperationException. Every existing property with the same
                            // Item is replaced, so duplicates from the caller collapse to one.
                            foreach (CDtItemProperty p in propertyList.Where(x => annotation.Item == x.Item).ToList())
                            {
                                propertyList.Remove(p);
                            }
                            propertyList.Add(annotation);
                        }
                    }

                    // recentHelper is null here for files that are neither .pdf nor .iwb, and for
                    // .iwb files that already carried HasAnnotation.
                    CDtItemProperty totalpagesProperty = CDtCommonItemOperation.CreateTotalPagesPropertry(defs, recentHelper, sourceLocalPath, containsTotalPagesProp);
                    if (totalpagesProperty != null)
                    {
                        // The null-valued placeholder is removed so that only one TotalPages
                        // property is sent.
                        if (unloadedTotalPagesProp != null)
                        {
                            propertyList.Remove(unloadedTotalPagesProp);
                        }
                        propertyList.Add(totalpagesProperty);
                    }
                    return propertyList;
                }
                finally
                {
                    // The helper is disposed even when rendering throws, and this happens before
                    // the lock is released.
                    if (recentHelper != null)
                    {
                        recentHelper.Dispose();
                        recentHelper = null;
                    }

                    s_log.LogComment(LogDomain.MyCabinet, "Lock End. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, sourceLocalPath);
                }
            }   // end of lock statement.
        }

        /// <summary>
        /// Item names are compared exactly and case-sensitively, so one of the three thumbnails in
        /// any other casing does not count.
        /// </summary>
        private static bool containsThumbnailProp(IList<CDtItemProperty> i_properties)
        {
            bool isContains = false;
            foreach (CDtItemProperty prop in i_properties)
            {
                if ((prop.Item == "Selnevel.elroVo.ThumbnailL") || prop.Item == "Selnevel.elroVo.ThumbnailM" || prop.Item == "Selnevel.elroVo.ThumbnailS")
                {
                    isContains = true;
                    break;
                }
            }
            return isContains;
        }

        private static IList<CDtItemProperty> createThumbnailProperty(string sourcelocalPath, CDtCabinetItemPropertyDefinition def, bool disableLargeThumbnail)
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Source={0},DisableLargeThumbnail={1}", sourcelocalPath, disableLargeThumbnail);
            List<CDtItemProperty> properties = new List<CDtItemProperty>();
            CDtThumbnailCreator creator = new CDtThumbnailCreator();
            ImageSource large_thumb = null;
            ImageSource middle_thumb = null;
            ImageSource small_thumb = null;

            try
            {
                // The large 256x256 thumbnail is skipped when the cabinet disables it. The 96x96
                // and 48x48 sizes are always requested.
                if (!disableLargeThumbnail)
                {
                    large_thumb = creator.GetThumbnailSource(sourcelocalPath, new System.Drawing.Size(256, 256));                   
                }
                middle_thumb = creator.GetThumbnailSource(sourcelocalPath, new System.Drawing.Size(96, 96));
                small_thumb = creator.GetThumbnailSource(sourcelocalPath, new System.Drawing.Size(48, 48));
            }
            catch (FileNotFoundException)
            {
                // A missing source file is reported as an item-not-found error. Other exceptions
                // from thumbnail creation propagate unchanged.
                throw CDtItemNotFoundException.NewInstance(string.Format(CultureInfo.CurrentCulture, "Couldn't find target. targetPath={0}", sourcelocalPath));
            }

            if (large_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = large_thumb
                };
                // When the cabinet does not define the property, it is null and the thumbnail of
                // this size is dropped.
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailL");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }

            if (middle_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = middle_thumb
                };
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailM");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }

            if (small_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = small_thumb
                };
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailS");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }
            s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            return properties;
        }

        private static IList<CDtItemProperty> createPDFThumbnailProperty(CDtPDFThumbnailSet i_pdfThumbnail, CDtCabinetItemPropertyDefinition def, bool disableLargeThumbnail)
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "DisableLargeThumbnail={0}", disableLargeThumbnail);
            List<CDtItemProperty> properties = new List<CDtItemProperty>();

            if (i_pdfThumbnail == null)
            {
                return properties; //中身が空のリストを返す（上位メソッドでIsPDFThumbnailFromOS=true時をケアするため）
            }

            ImageSource large_thumb = null;
            ImageSource middle_thumb = null;
            ImageSource small_thumb = null;

            // Large PDF thumbnails follow the same disable rule as OS thumbnails. A null bitmap in
            // the set simply omits that size.
            if (!disableLargeThumbnail)
            {
                large_thumb = i_pdfThumbnail.BigBmp;
            }
            middle_thumb = i_pdfThumbnail.MiddleBmp;
            small_thumb = i_pdfThumbnail.SmallBmp;
            
            if (large_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = large_thumb
                };
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailL");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }

            if (middle_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = middle_thumb
                };
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailM");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }

            if (small_thumb != null)
            {
                CDtThumbnail value = new CDtThumbnail()
                {
                    Thumbnail = small_thumb
                };
                CDtItemProperty p = getPropertyOrDefault(def, "Selnevel.elroVo.ThumbnailS");
                if (p != null)
                {
                    p.Value = value;
                    properties.Add(p);
                }
            }

            s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            return properties;
        }

        private static CDtItemProperty getPropertyOrDefault(CDtCabinetItemPropertyDefinition def, string propertyName)
        {
            CDtItemProperty property = null;
            // Any exception from the definition lookup means "not defined". Callers must handle
            // the null result, as the thumbnail builders do.
            try
            {
                property = def.GetBasicItemProperty(propertyName);
            }
            catch
            {
                //nop
            }
            return property;
        }

        /// <summary>
        /// Connect the client to the remote file system.
        /// Client connect command expects this method to throw an exception when the remote system is unavailable.
        /// </summary>
        [CDtApiIdAttribute("DMN", "38")]
        public void Connect()
        {
            // The connection group must be set first; the cabinet check and the definition request
            // rely on it.
            m_environment.SetConnectionGroupName();

            //ConnectionGroupNameの設定後から使えることが保障されている処理を実施する.
            m_environment.CheckCabinetExists();

            // The result is discarded. The call is made so that Connect throws when the cabinet's
            // definitions cannot be read.
            GetItemPropertyDefinitions();
        }

        /// <summary>
        /// Disconnect the client from the remote file system.
        /// Before disconnecting the windows explorer will call this function enumerate any files that are open
        /// on the file system and call the Mark* functions on those files to indicate that the user is in the process of saving/closing the files.
        /// </summary>
        [CDtApiIdAttribute("DMN", "39")]
        public void Disconnect()
        {
            //Disconnect処理では接続情報を切断する
            AuthObject = null;
            m_environment.Clear();
        }
#endregion

#region internal class

        /// <summary>
        /// This holds the per-size data that createThumbnailInformationProperty writes into the
        /// thumbnail information XML.
        /// </summary>
        internal class thumbnailInfo
        {
            public string thumbnailType;
            public string fileName;
            public string imageFileExtension;
            /// <summary>
            /// This is the size in bytes of the encoded image before Base64.
            /// </summary>
            public long originalFileSize;
            /// <summary>
            /// This is the length of the Base64 string actually sent, about four thirds of
            /// originalFileSize.
            /// </summary>
            public long encodedFileSize;
            public DateTime updateTime;
            public string encodingFormat;
            /// <summary>
            /// Only entries with this set are written into the information XML.
            /// </summary>
            public bool isDataExist;
        }
#endregion
    }
}       
