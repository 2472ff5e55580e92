using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// Provide a update operation for DMS items.
	/// </summary>
	internal class CDtItemListClient
	{
		internal static CDtLogging s_log = new CDtLogging();
		public CDtClientEnvironment ClientEnvironment { get; set; }

		/// <summary>
		/// Prevents creating a client without an environment, since every operation reads from it.
		/// </summary>
		private CDtItemListClient()
		{

		}

		public CDtItemListClient(CDtClientEnvironment i_environment)
		{
			ClientEnvironment = i_environment;
		}

		/// <summary>
		/// Retrieve items information from DMS
		/// </summary>
		/// <param name="i_folder">specified folder</param>
		/// <param name="i_requestingProperties">retrieve property</param>
		/// <param name="i_thumbnail">retrieve thumbnails</param>
		/// <param name="i_maxCount">maximum retrieve count</param>
		/// <param name="io_pagingKey">key for next retrieve</param>
		/// <returns>List of items information</returns>
		public IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string io_pagingKey)
		{
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_folder);

			var isCancel = false;

			return this.GetItemListEngine(null, i_folder, i_requestingProperties, i_thumbnail, i_maxCount, ref io_pagingKey, ref isCancel);
		}

		/// <summary>
		/// Retrieve items information from DMS
		/// </summary>
		/// <param name="condition">specified condition</param>
		/// <param name="target">specified target folder</param>
		/// <param name="extensionReq">retrieve property</param>
		/// <param name="thumbnailReq">retrieve thumbnails</param>
		/// <param name="maxCount">maximum retrieve count</param>
		/// <param name="pagingKey">key for next retrieve</param>
		/// <param name="io_cancel">cancel process</param>
		/// <returns>List of items information</returns>
		protected IList<CDtItem> GetItemListEngine(CDtSearchCondition condition, CDtItem target,
			IList<CDtItemProperty> extensionReq, CDtThumbnailsRequest thumbnailReq,
			int maxCount, ref string pagingKey, ref bool io_cancel)
		{
			ValidateListsSearch(target, maxCount);

			IList<CDtItem> items = new List<CDtItem>();

			// A maxCount of zero returns an empty list without calling the server and leaves the
			// paging key unchanged.
			if (maxCount > 0)
			{
				XmlNode listItems = null;

				// load parameters from session
				string cabID = this.ClientEnvironment.GUID;

				// make query
				XmlNode query = CreateQueryNode(condition);

				s_log.LogComment(2u,
					"FullTextQueryXML=[" + query.OuterXml + "]");

				XmlNode viewFields = CDtXmlQueryFactory.CreateViewFieldsNode(getEvaluatedBasicProperties(thumbnailReq), extensionReq);

				// NumberFormatInfo's defaults keep the count in plain digits whatever the current
				// culture is.
				string Count = maxCount.ToString(new NumberFormatInfo());
			
				string folderitempath = CDtItemParser.GetPathFromSite(target, this.ClientEnvironment);
				// The query is scoped to the folder path, and the path is given a trailing slash
				// first, so "/lib/a" becomes "/lib/a/".
				if(!folderitempath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
				{
					folderitempath = folderitempath + "/";
				}

				XmlNode queryOption = CreateQueryOptionsNode(folderitempath, pagingKey);

				// retrieving.
				listItems = GetListItemsNode(cabID, query, viewFields, Count, queryOption, ref io_cancel);

				var itemNodes = CDtXmlParser.ParseListItems(listItems);
				if (itemNodes.Count == 0)
				{
					ValidateExistingTargetFolder(target);
				}

				var iterator = new CDtItemPropertyIterator(
					this.ClientEnvironment, extensionReq);

				foreach (XmlNode anItem in itemNodes)
				{
					iterator.SetNode(anItem);

					CDtItem item = this.ToItem(iterator);

					if (item != null)
					{
						items.Add(item);
					}

				}
				XmlNode queryResultsNode = CDtXmlParser.ParseListItemsData(listItems);

				// The server's next-position value is handed back through the ref parameter. The
				// caller passes it in again to get the following page.
				pagingKey = CDtXmlParser.GetAttributeValue(queryResultsNode, "ListItemCollectionPositionNext");

			}
			return items;
		}

		/// <summary>
		/// Call static method is forbit for unit test.
		/// This virtual method refactord for testing.
		/// </summary>
		/// <param name="target"></param>
		protected virtual void ValidateExistingTargetFolder(CDtItem target)
		{
			try
			{
				// An empty page may mean the folder is gone. Reading the folder's own properties
				// throws CDtItemNotFoundException in that case, which is left to propagate.
				// Argument errors, such as asking for the cabinet root's properties, are only
				// logged so that an empty library still lists as empty.
				GetItemProperties(null, null, target);
			}
			catch (CDtArgumentException ie)
			{
				s_log.LogComment(2u,
					"Ignore Exception : method={0} : ex={1} : message={2}",
					MethodBase.GetCurrentMethod().Name,
					ie.GetType().Name,
					ie.Message);
			}
		}

		/// <summary>
		/// Call static method is forbit for unit test.
		/// This virtual method refactord for testing.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="maxCount"></param>
		protected virtual void ValidateListsSearch(CDtItem target, int maxCount)
		{
			if (target != null)
			{
				if (!DtItemType.FOLDER.Equals(target.FileType) &&
					!DtItemType.LIBRARY.Equals(target.FileType))
				{
					throw CDtArgumentException.NewInstance(
						"Expected i_item is folder type but i_item =:" + target);
				}
			}

			if (maxCount < 0)
			{
				throw CDtArgumentException.NewInstance(
					"Expected i_maxCount >=0 but i_maxCount =:" + maxCount);
			}
		}

		/// <summary>
		/// Call static method is forbit for unit test.
		/// This virtual method refactord for testing.
		/// </summary>
		/// <param name="condition"></param>
		/// <returns></returns>
		protected virtual XmlNode CreateQueryNode(CDtSearchCondition condition)
		{
			return CDtXmlQueryFactory.CreateQueryNode();
		}

		/// <summary>
		/// Call static method is forbit for unit test.
		/// This virtual method refactord for testing.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="pagingKey"></param>
		/// <returns></returns>
		protected virtual XmlNode CreateQueryOptionsNode(string target, string pagingKey)
		{
			return CDtXmlQueryFactory.CreateQueryOptionsNode(target, pagingKey);
		}

		/// <summary>
		/// Call Web Service method is forbit for unit test.
		/// This virtual method refactord for testing.
		/// </summary>
		/// <param name="cabID"></param>
		/// <param name="query"></param>
		/// <param name="viewFields"></param>
		/// <param name="maxCountString"></param>
		/// <param name="queryOption"></param>
		/// <param name="io_cancel"></param>
		/// <returns></returns>
		protected virtual XmlNode GetListItemsNode(string cabID, XmlNode query, XmlNode viewFields, string maxCountString, XmlNode queryOption, ref bool io_cancel)
		{
			return this.ClientEnvironment.WebServiceCommunicator.GetListItemsNode(ClientEnvironment.SitePath, cabID,
				null, query, viewFields, maxCountString, queryOption, null);
		}

		/// <summary>
		/// Retrieve properties of the specified item
		/// </summary>
		/// <param name="i_item">specified item path</param>
		/// <param name="i_requestingProperties">items attribute</param>
		/// <param name="i_thumbnail">thumbnail</param>
		/// <returns>List of item information</returns>
		/// <exception cref = "CDtArgumentException">If the specified parameter is invalid.</exception>
		/// <exception cref = "CDtItemNotFoundException">If the specified item does not exist.</exception>
		/// <exception cref = "CDtDMSConnectException">If the error occurred when we connect DM-Sever.</exception>
		public IList<CDtItemProperty> GetItemProperties(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnail,
			CDtItem i_item)
		{
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_item);

			#region check server type

			// When the server cannot deliver large thumbnails, the request is turned into a
			// medium-only one for the query, and the caller's large and medium flags are kept here
			// so they can be put back after the fetch.
			bool is_thumb_L = false;
			bool is_thumb_M = false;
			if (i_thumbnail != null && i_thumbnail.Thumbnails_L)
			{
				if (!this.ClientEnvironment.CanConnectInfo.IsThumbnailSizeL)
				{
					is_thumb_L = true;
					is_thumb_M = i_thumbnail.Thumbnails_M;
					i_thumbnail.Thumbnails_L = false;
					i_thumbnail.Thumbnails_M = true;
				}
			}
			#endregion


			XmlNode item = GetItemNode(i_requestingProperties, i_thumbnail, i_item);

			IList<CDtItemProperty> props = new List<CDtItemProperty>();
			var iterator = new CDtItemPropertyIterator(
				this.ClientEnvironment, i_requestingProperties);
			iterator.SetNode(item);
			while (iterator.MoveNext())
			{
				props.Add(iterator.Current);
			}

			#region get properties
			CDtItemProperty fileType = null;
			CDtItemProperty location = null;
			CDtItemProperty checkoutUser = null;
			CDtItemProperty midiumThumbnail = null;
			CDtItemProperty largeThumbnail = null;
			foreach (CDtItemProperty prop in props)
			{
				if (prop.Item == "Selnevel.elroVo.FileType")
				{
					fileType = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.Location")
				{
					location = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.CheckoutUser")
				{
					checkoutUser = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.ThumbnailM")
				{
					midiumThumbnail = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.ThumbnailL")
				{
					largeThumbnail = prop;
				}
			}
			
			
			//set url and path
			location.Value = i_item.Location;

			CDtItemProperty isCheckout = this.ClientEnvironment.BasicItemProperties.SingleOrDefault(p => p.CanonicalName.Equals("Selnevel.elroVo.IsCheckout"));
			#endregion

			#region Convert VS35Server's thumbnail to VS50ClientConst.
			if (is_thumb_L)
			{
				if (midiumThumbnail != null && largeThumbnail != null)
				{
					var mediumData = midiumThumbnail.Value as CDtThumbnail;
					var largeData = largeThumbnail.Value as CDtThumbnail;
					convertThumbnailMidiumToLarge(mediumData, largeData);
				}

				// The caller's request object was changed in place above, so its original flags
				// are restored here once the large thumbnail has been filled from the medium one.
				i_thumbnail.Thumbnails_L = true;
				i_thumbnail.Thumbnails_M = is_thumb_M;
			}
			#endregion




			// The checkout flag is derived rather than read. It is true only when CheckoutUser
			// holds a non-empty name.
			if (isCheckout != null && checkoutUser != null)
			{
				string fileNameOrFolderName = checkoutUser.Value as string;
				if (!string.IsNullOrEmpty(fileNameOrFolderName))
				{
					isCheckout.Value = true;
				}
				else
				{
					isCheckout.Value = false;
				}
			}

			IList<CDtItemProperty> filteredProps = null;
			// Folders lose their file-only properties and files lose FolderColor, so each type
			// only shows fields that apply to it.
			if ((DtItemType)fileType.Value == DtItemType.FOLDER)
			{
				// Remove file only properties to folder.
				filteredProps = removeFileOnlyProperties(props);
			}
			else
			{
				// Remove folder only properties to file.
				filteredProps = removeFolderOnlyProperties(props);
			}

			return filteredProps;
		}

		/// <summary>
		/// Retrieve the specified item
		/// </summary>
		/// <param name="i_item">specified item path</param>
		/// <param name="i_requestingProperties">items attribute</param>
		/// <param name="i_thumbnail">thumbnail</param>
		/// <returns>List of item information</returns>
		/// <exception cref = "CDtArgumentException">If the specified parameter is invalid.</exception>
		/// <exception cref = "CDtItemNotFoundException">If the specified item does not exist.</exception>
		/// <exception cref = "CDtDMSConnectException">If the error occurred when we connect DM-Sever.</exception>
		public CDtItem GetItem(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnail,
			CDtItem i_item)
		{
			// Trailing slashes are ignored, so "/sites/lib/" and "/sites/lib" both count as the
			// cabinet. The caller's item is then marked as CABINET.
			if (this.ClientEnvironment.CabinetPath.TrimEnd('/').Equals(i_item.Location.TrimEnd('/')))
			{
				 i_item.FileType = DtItemType.LIBRARY;
			}

			if (i_item.FileType == DtItemType.LIBRARY)
			{
				return this.getLibraryItem(i_item);
			}
			else
			{
				IList<CDtItemProperty> props = this.GetItemProperties(i_requestingProperties, i_thumbnail, i_item);
				return this.convertItem(props);
			}
		}

		private CDtItem convertItem(IList<CDtItemProperty> props)
		{
			CDtItemProperty fileRef = null;
			CDtItemProperty fileType = null;
			CDtItemProperty location = null;
			CDtItemProperty checkoutUser = null;
			CDtItemProperty isCheckout = null;
			foreach (CDtItemProperty prop in props)
			{
				if (prop.Item == "Selnevel.elroVo.FileRef")
				{
					fileRef = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.FileType")
				{
					fileType = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.Location")
				{
					location = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.CheckoutUser")
				{
					checkoutUser = prop;
				}
				else if (prop.Item == "Selnevel.elroVo.IsCheckout")
				{
					isCheckout = prop;
				}
			}

			// The item's full path is the web application path, a '/' and the server's FileRef. It
			// also replaces the Location value.
			string itemPath = this.ClientEnvironment.WebAppPath + Path.AltDirectorySeparatorChar + fileRef.Value.ToString();

			//set url and path
			if (location != null)
			{
				location.Value = itemPath;
			}

			if (isCheckout != null && checkoutUser != null)
			{
				string fileNameOrFolderName = checkoutUser.Value as string;
				if (!string.IsNullOrEmpty(fileNameOrFolderName))
				{
					isCheckout.Value = true;
				}
				else
				{
					isCheckout.Value = false;
				}
			}

			IList<CDtItemProperty> filteredProps = null;
			CDtItem value = null;
			// Only FILE and FOLDER are accepted here, and any other type from the server is raised
			// as a DMS error.
			if (DtItemType.FILE.Equals(fileType.Value))
			{
				value = new CDtFileItem(itemPath);

				// Remove file only properties to folder.
				filteredProps = removeFolderOnlyProperties(props);
			}
			else if (DtItemType.FOLDER.Equals(fileType.Value))
			{
				value = new CDtFolderItemNewDM(itemPath);


				// Remove folder only properties to file.
				filteredProps = removeFileOnlyProperties(props);
			}
			else
			{
				throw CDtDMSException.NewInstance(
					"Invalid value on DMS. [" + fileType.CanonicalName + ":=" + fileType + "]. Expected 0(FILE) or 1(FOLDER). itemURL= " + itemPath);
			}

			// Properties are sorted onto the item by their kind, basic or extended.
			foreach (CDtItemProperty prop in filteredProps)
			{
				if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
				{
					value.BasicProperties.Add(prop);
				}
				else
				{
					value.ExtendProperties.Add(prop);
				}
			}
			return value;
		}



		private static IList<CDtItemProperty> removeFileOnlyProperties(IList<CDtItemProperty> props)
		{
			IList<CDtItemProperty> newProps = new List<CDtItemProperty>();
			foreach (CDtItemProperty prop in props)
			{
				if (!isFileOnlyProperty(prop))
				{
					newProps.Add(prop);
				}
			}
			return newProps;
		}

		private static bool isFileOnlyProperty(CDtItemProperty prop)
		{
			// For a folder this drops the file-only basic fields and every extended property
			// except FolderColor, so a folder never carries other extended properties.
			bool isBasicProp = prop.Item == "Selnevel.elroVo.FileSize"
					|| prop.Item == "Selnevel.elroVo.CurrentVersion"
					|| prop.Item == "Selnevel.elroVo.CheckinComment"
					|| prop.Item == "Selnevel.elroVo.CheckoutUser"
					|| prop.Item == "Selnevel.elroVo.IsCheckout"
					|| prop.Item == "Selnevel.elroVo.IsMyCheckoutFile";

			bool isExtendProp = prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY
					&& prop.Item != "Selnevel.elroVo.FolderColor";

			return isBasicProp || isExtendProp;
		}



		private static IList<CDtItemProperty> removeFolderOnlyProperties(IList<CDtItemProperty> props)
		{
			IList<CDtItemProperty> newProps = new List<CDtItemProperty>();
			foreach (CDtItemProperty prop in props)
			{
				if (!isFolderOnlyProperty(prop))
				{
					newProps.Add(prop);
				}
			}
			return newProps;
		}

		private static bool isFolderOnlyProperty(CDtItemProperty prop)
		{
			return prop.Item == "Selnevel.elroVo.FolderColor";
		}

		/// <summary>
		/// Retrieve ID of the specified item
		/// </summary>
		/// <param name="i_item">specified item path</param>
		/// <returns>Item ID</returns>
		/// <exception cref = "CDtArgumentException">If the specified parameter is invalid.</exception>
		/// <exception cref = "CDtItemNotFoundException">If the specified item does not exist.</exception>
		/// <exception cref = "CDtDMSConnectException">If the error occurred when we connect DM-Sever.</exception>
		public string GetID(CDtItem i_item)
		{
			// The ID is fetched only once and then cached on the item. If several Id properties
			// come back, the last one wins. If none come back, the ID stays as it was.
			if (string.IsNullOrEmpty(i_item.ID))
			{
				// takes ID from DM
			foreach (var id in
					this.GetItemProperties(null, null, i_item).Where
					(delegate(CDtItemProperty property)
						{
							return "Selnevel.elroVo.Id".Equals(property.Item);
						}))
				{
					i_item.ID = id.Value.ToString();
				}
			}
			return i_item.ID;
		}

		/// <summary>
		/// Update properties of the specified item
		/// </summary>
		/// <param name="i_item">specified item path</param>
		/// <param name="i_properties">specified updating item attribute</param>
		/// <exception cref = "CDtArgumentException">If the specified parameter is invalid.</exception>
		/// <exception cref = "CDtItemNotFoundException">If the specified item does not exist.</exception>
		/// <exception cref = "CDtDMSConnectException">If the error occurred when we connect DM-Sever.</exception>
		public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_item);
			CDtArgumentValidator.ValidateArgument(i_properties);
			CDtArgumentValidator.ValidateUpdatePropertiesArgument(i_properties);

			// Work on a copy, because the steps below remove entries and the caller's list must
			// stay unchanged.
			IList<CDtItemProperty> remainingProperties = new List<CDtItemProperty>(i_properties);

			// The ID is read before any rename, while the item is still at its old location.
			string itemId = remainingProperties.Any(x => x.Item != "Selnevel.elroVo.Name" && x.Item != "Selnevel.elroVo.FolderColor") ? GetID(i_item) : null;
			string newLocation = getNewLocation(i_item, remainingProperties);

			cutAnnotationString(remainingProperties);

			// If only the name or the colour was requested, nothing is left to send and no batch
			// update is made.
			if (0 < remainingProperties.Count)
			{
				XmlElement updates = CDtXmlQueryFactory.CreateBatchUpdate(newLocation, itemId, remainingProperties, this.ClientEnvironment.ServerDateInfo);
				parseReturnNode(this.ClientEnvironment.WebServiceCommunicator.UpdateListItemsNode(
					this.ClientEnvironment.SitePath, this.ClientEnvironment.GUID, updates));
			}
		}

		private string getNewLocation(CDtItem item, IList<CDtItemProperty> properties)
		{
			string newLocation = item.Location;

			// Name and folder colour go through a separate operation that returns the item's new
			// name. The location is rebuilt from the parent URL and that name, and both properties
			// are removed so the batch update does not send them a second time. SingleOrDefault
			// throws if either property appears more than once.
			CDtItemProperty newName = properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Name");
			CDtItemProperty folderColor = properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FolderColor");

			IList<CDtItemProperty> quickProperties = new List<CDtItemProperty>();
			if (newName != null) quickProperties.Add(newName);
			if (folderColor != null) quickProperties.Add(folderColor);

			if (0 < quickProperties.Count)
			{
				string tempFolderName = new CDtCustomItemOperationClient(this.ClientEnvironment).UpdateItemProperties(item, quickProperties);
				string parentFolderURL = CDtItemParser.GetParentItemUrl(item);
				newLocation = parentFolderURL + Path.AltDirectorySeparatorChar + tempFolderName;

				foreach (CDtItemProperty x in quickProperties)
				{
					properties.Remove(x);
				}
				
			}
			return newLocation;
		}

		private static void cutAnnotationString(IList<CDtItemProperty> properties)
		{
			CDtItemProperty tagCommentProperty =
				properties.SingleOrDefault(
					x => x.Item == "Selnevel.elroVo.Annotation");

			if (tagCommentProperty != null)
			{
				string orignTagComment = tagCommentProperty.Value as string;
				if (orignTagComment == null)
				{
					tagCommentProperty.Value = string.Empty;
				}
				else
				{
					StringBuilder sb = new StringBuilder();
					// Empty lines are dropped and at most the first 100 lines are kept, each
					// ending in a newline. For example "a\r\n\r\nb" is stored as "a\r\nb\r\n", and
					// a null value is stored as an empty string.
					string[] lines = orignTagComment.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
					int maxLineCount = Math.Min(100, lines.Length);
					for (int index = 0; index < maxLineCount; index++)
					{
						sb.AppendLine(lines[index]);
					}

					tagCommentProperty.Value = sb.ToString();
				}
			}
		}

		/// <summary>
		/// Convert propertyreader to item.
		/// </summary>
		/// <param name="iterator">property reader</param>
		/// <returns>Item information.</returns>
		protected CDtItem ToItem(CDtItemPropertyIterator iterator)
		{
			iterator.Reset();
			IList<CDtItemProperty> props = new List<CDtItemProperty>();
			while (iterator.MoveNext())
			{
				CDtItemProperty prop = iterator.Current;
				props.Add(prop);
			}

			return this.convertItem(props);
		}

		#region FormServer

		/// <summary>
		/// Get item property information.
		/// </summary>
		/// <param name="i_item">Specified item path.</param>
		/// <returns>XML item</returns>
		/// <exception cref = "CDtArgumentException">When the argument is invalid.</exception>
		/// <exception cref = "CDtItemNotFoundException">When the property doesn't exist</exception>
		/// <exception cref = "CDtDMSConnectException">When failed the connection.</exception>
		internal XmlNode GetItemNode(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnail,
			CDtItem i_item)
		{
			// The cabinet root is not a list item, so its properties cannot be read through this
			// query.
			if (this.ClientEnvironment.CabinetPath.TrimEnd('/').Equals(i_item.Location.TrimEnd('/')))
			{
				throw CDtArgumentException.NewInstance("Couldnt get Cabinet Property. Expected file or folder argument, but item=" + i_item.Location);
			}

			XmlNode query = CDtXmlQueryFactory.CreateQueryNode(i_item);

			XmlNode viewFields = CDtXmlQueryFactory.CreateViewFieldsNode(getEvaluatedBasicProperties(i_thumbnail), i_requestingProperties);

			//folderURL is this.ClientEnvironment.WebAppPath + i_item.Location (Parent folder)
			string folderURL = CDtItemParser.GetParentPathFromSite(i_item, this.ClientEnvironment);

			if (!folderURL.EndsWith("/", StringComparison.OrdinalIgnoreCase))
			{
				folderURL = folderURL + "/";
			}

			XmlNode queryOption = CDtXmlQueryFactory.CreateQueryOptionsNode(folderURL);

			XmlNode listItems;
			
			listItems = this.ClientEnvironment.WebServiceCommunicator.GetListItemsNode(
				this.ClientEnvironment.SitePath, this.ClientEnvironment.GUID,
				null, query, viewFields, null, queryOption, null);

			var itemNodes = CDtXmlParser.ParseListItems(listItems);
			//complete the lose item node (if it is same item)
			if (itemNodes.Count == 0)
			{
				throw CDtItemNotFoundException.NewInstance(
					string.Format(CultureInfo.CurrentCulture, "Specified item doesn't exist. [url=\"{0}\"]",
					i_item.Location));
			}
			else
			{
				return CDtXmlParser.ParseListItem(itemNodes, i_item);
			}
		}

		/// <summary>
		///  Parse the response XML for the processing result.
		/// </summary>
		/// <param name="i_node">XML</param>

		/// <exception cref = "CDtDMSException">When other than the following returns.</exception>
		/// <exception cref = "CDtItemNotFoundException">When processing result code error.[0x81020016, 0x81020020, 0x81020030]</exception>
		/// <exception cref = "CDtItemLockedException">When procssing result code error.[0x80070021, 0x81020036]</exception>
		/// <exception cref = "CDtDuplicatedException">When processing result code error.[0x8107090d, 0x81020067]</exception>
		/// <exception cref = "CDtArgumentException">When procssing result code error.[0x82000002]</exception>
		/// <exception cref = "CDtDMSArgumentException">When procssing result code error.[0x81020073, 0x800700ce, 0x8007007b, 0x81020018]</exception>
		/// <exception cref = "CDtDMSDataModifiedException">When procssing result code error.[0x81020014]</exception>
		private static void parseReturnNode(XmlNode i_node)
		{
			XmlNode result = CDtXmlParser.ParseResultNode(i_node);

			// "0x00000000" is the only result treated as success. Any code not listed below is
			// raised as a general DMS error with the response XML wrapped inside.
			switch (result.InnerText)
			{
				case "0x81020016":
				case "0x81020020":
				case "0x81020030":
					throw CDtItemNotFoundException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));
				case "0x80070021":
				case "0x81020036":
					throw CDtItemLockedException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));
				case "0x8107090d":
				case "0x81020067":
					throw CDtDuplicatedException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));
				case "0x82000002":
					throw CDtArgumentException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));

				case "0x81020073":
				case "0x800700ce":
				case "0x8007007b":
				case "0x81020018":
					throw CDtDMSArgumentException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));

				case "0x81020014":
					throw CDtDMSDataModifiedException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));

				case "0x00000000":
					break;
				default:
					throw CDtDMSException.NewInstance(result.InnerText, CDtDMSException.NewInstance(i_node.OuterXml));
			}
		}

		private IList<CDtItemProperty> getEvaluatedBasicProperties(CDtThumbnailsRequest req)
		{
			CDtArgumentValidator.ValidateArgument(ref req);

			IList<CDtItemProperty> basicProps = this.ClientEnvironment.BasicItemProperties;
			IList<CDtItemProperty> result = new List<CDtItemProperty>(basicProps.Count);
			// Each property is cloned without its value, so the shared definitions in the
			// environment are never changed. Thumbnail fields that were not requested are then
			// removed from the query.
			foreach (CDtItemProperty prop in basicProps)
			{
				result.Add(prop.CloneExceptValue());
			}

			CDtItemProperty thumbnail_L = result.FirstOrDefault(x => "Selnevel.elroVo.ThumbnailL".Equals(x.Item));
			if (thumbnail_L != null && !req.Thumbnails_L)
			{
				result.Remove(thumbnail_L);
			}

			CDtItemProperty thumbnail_M = result.FirstOrDefault(x => "Selnevel.elroVo.ThumbnailM".Equals(x.Item));
			if (thumbnail_M != null && !req.Thumbnails_M)
			{
				result.Remove(thumbnail_M);
			}

			CDtItemProperty thumbnail_S = result.FirstOrDefault(x => "Selnevel.elroVo.ThumbnailS".Equals(x.Item));
			if (thumbnail_S != null && !req.Thumbnails_S)
			{
				result.Remove(thumbnail_S);
			}
			return result;
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
		internal static System.Drawing.Bitmap convertImageSourceToBitmap(BitmapSource bs)
		{
			if (bs == null) { return null; }

			// The WPF image is saved to PNG and read back to get a System.Drawing bitmap that can
			// be resized.
			BitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bs));
			Bitmap bitmap;
			using (MemoryStream stream = new MemoryStream())
			{
				encoder.Save(stream);
				stream.Seek(0, SeekOrigin.Begin);
				using (Bitmap streamBitmap = new Bitmap(stream))
				{
					bitmap = new Bitmap(streamBitmap);
				}
			}
			return bitmap;
		}

		private static System.Drawing.Size convertThumbnailSizeMidiumToLarge(System.Drawing.Size sourceSize)
		{
			// Medium thumbnails are scaled by 256/96 and truncated, for example 60x45 becomes
			// 160x120 and 96x72 becomes 256x192. Each side is capped at 256 on its own, so 120x90
			// gives 256x240 and the aspect ratio is not kept once a cap applies.
			double scaleVsThumbnailM_toVsThumbnailL = (double)256 / 96;
			int newHeight = (int)(sourceSize.Height * scaleVsThumbnailM_toVsThumbnailL);
			int newWidth = (int)(sourceSize.Width * scaleVsThumbnailM_toVsThumbnailL);

			if (newHeight > 256)
			{
				newHeight = 256;
			}

			if (newWidth > 256)
			{
				newWidth = 256;
			}

			return new System.Drawing.Size(newWidth, newHeight);
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
		private static BitmapSource createBitmapSourceFromBitmap(System.Drawing.Bitmap bitmap)
		{
			if (bitmap == null) return null;

			// GetHbitmap creates a GDI handle that the caller owns. The finally block deletes it
			// even when the conversion throws.
			IntPtr handle = bitmap.GetHbitmap();
			try
			{
				BitmapSource returnValue = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
					handle, IntPtr.Zero, System.Windows.Int32Rect.Empty,
					System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
				// Freezing makes the image read-only so it can be used from other threads.
				returnValue.Freeze();
				return returnValue;
			}
			finally
			{
				// Release GDI object
				NativeMethods.DeleteObject(handle);
			}
		}



		private static void convertThumbnailMidiumToLarge(CDtThumbnail midiumData, CDtThumbnail largeData)
		{
			if (midiumData != null)
			{
				// Only BitmapSource thumbnails can be converted. Any other kind leaves the large
				// thumbnail unchanged.
				BitmapSource vs35MthumbnailImage = midiumData.Thumbnail as BitmapSource;

				// Skip if thumbnail type is not BitmapSource
				if (vs35MthumbnailImage != null)
				{
					// VS35_Mthumbnail(60x45) ==> Bitmap ==> Resize to 160x120 ==> BitmapSource
					using (System.Drawing.Bitmap bitmap = convertImageSourceToBitmap(vs35MthumbnailImage))
					{

						System.Drawing.Size sizeVS50 = convertThumbnailSizeMidiumToLarge(bitmap.Size);
						// VS50_Lthumbnail(160x120) = resize (60x45)
						using (System.Drawing.Bitmap vs50Lthumbnaildata = new System.Drawing.Bitmap(bitmap, sizeVS50))
						{
							// VS50_Lthumbnail(160x120) --> BitmapSource
							BitmapSource bitmapSource = createBitmapSourceFromBitmap(vs50Lthumbnaildata);

							var newLargeData = new CDtThumbnail();

							newLargeData.Thumbnail = bitmapSource;
							largeData.Thumbnail = bitmapSource;
						}
					}
				}
			}
		}
		#endregion

		private CDtItem getLibraryItem(CDtItem i_item)
		{
			CDtLibraryItem lib = new CDtLibraryItem(i_item.Location);
			
			if (i_item.FileType == DtItemType.LIBRARY)
			{
				// The library's properties come from the environment rather than from the server.
				// If none are set, the library item keeps the properties it was created with.
				IList<CDtItemProperty> props = this.ClientEnvironment.CabinetProperties;
				if( props != null)
				{
					lib.BasicProperties.Clear();
					lib.ExtendProperties.Clear();
					foreach (CDtItemProperty prop in props)
					{
						if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
						{
							lib.BasicProperties.Add(prop);
						}
						else if(prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
						{
							lib.ExtendProperties.Add(prop);
						}
					}
				}
			}

			return lib;
		}

	}
}
