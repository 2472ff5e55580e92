/*
 * Adapts the base protocol handler to fax documents. When View330 is present, item reads go
 * through attribute searches. Uploads are filed into year/month/day folders under the cabinet
 * root, and deletes prune emptied parent folders up to that root. Grouping search items are
 * expanded into virtual child folders by group-by searches; each child carries a narrower
 * condition and the next grouping property. Uploads and property updates append a record to the
 * crawl store under a static lock. AddItemsWatcher fills m_changedManageTable, which the
 * update-XML change handler reads to re-search changed names and raise each watcher's event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// Faxプロトコルハンドラアダプタ
	/// </summary>
	public class CDtFaxProtocolHandlerAdapter : CDtProtocolHandlerAdapter, IDtFaxProtocolHandler
	{
		/// <summary>ロガー定義</summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("DMF");
		/// <summary>NotifyXmlロックオブジェクト</summary>
		private static object s_watcherLockObj = new object();
		/// <summary>CrawlXmlロックオブジェクト</summary>
		private static object s_crawlXmlLockObj = new object();
		/// <summary>保存対象のSearchItem及びWatcherセット集合</summary>
		private IDictionary<CDtItem, CDtItemsWatcherSet> m_changedManageTable;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_view">activeXのビューインスタンス</param>
		/// <param name="i_addInFullName">AddIn種別</param>
		/// <param name="i_addInVersion">アドインのバージョン</param>
		public CDtFaxProtocolHandlerAdapter(object i_view, string i_addInFullName, string i_addInVersion)
			: base(i_view, i_addInFullName, i_addInVersion)
		{
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
			// The table holds one entry per distinct grouping: AddItemsWatcher and
			// RemoveItemsWatcher find entries with EqualsGroupByCondition rather than the
			// dictionary's own key equality, so registering an equal grouping again replaces that
			// entry's watcher set instead of adding a second entry.
			m_changedManageTable = new Dictionary<CDtItem, CDtItemsWatcherSet>();
			s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		#region IDtProtocolHandler メソッド

		/// <summary>
		/// キャビネットへコネクトします
		/// </summary>
		public new void Connect()
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
			try
			{
				// The base connection is opened first; the property-definition lookup that follows
				// runs against the cabinet it connected.
				base.Connect();
				//取得可能プロパティを取得、チェック
				CDtItem targetItem = new CDtItem(CabinetPath, DtItemType.SYSTEM)
				                     	{
				                     		ID = "Selnevel.elroVo.Fax"
				                     	};
				// Loads property definitions for a SYSTEM item at the cabinet path with the fax
				// ID; the returned value is not kept, so the call only loads or checks them, and
				// any exception it raises makes Connect fail.
				GetItemPropertyDefinitions(targetItem);
			}
			catch (System.Exception e)
			{
				// Failures from either step are logged with the method and rethrown unchanged with
				// their original stack.
				WriteLog(e, MethodBase.GetCurrentMethod());
				throw;
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// アイテムを取得します
		/// </summary>
		/// <param name="i_requestingProperties">取得するプロパティのリストです。</param>
		/// <param name="i_thumbnailsRequest">サムネイルファイルパスを取得する時のみ指定します。</param>
		/// <param name="i_item">アイテムの実体情報です。</param>
		/// <returns>取得したアイテムです。</returns>
		/// <exception cref="CDtArgumentException">引数が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public override CDtItem GetItem(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtItem i_item)
		{
			// The null check comes before the start log because that log reads FileLeafName.
			if (i_item == null)
			{
				throw CDtArgumentException.NewInstance("i_item is null");
			}
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_item.FileLeafName={0}", i_item.FileLeafName);
			CDtItem resultItem = null;

			// The single-file search is used only when View330 exists, the item is a plain FILE
			// that is not already a CDtFaxItem, and the caller requested no specific properties.
			// In every other case, and when the search finds nothing, the base lookup below
			// produces the result.
			if (View330 != null
			    && i_item.FileType == DtItemType.FILE
			    && !(i_item is CDtFaxItem)
			    && i_requestingProperties == null)
			{
				//直接ファイルを指定されたときは属性検索で1つずつとる必要があるため
				CDtSearchCondition condition = new CDtSearchCondition();
				// Builds an Equals term on the FaxFileName extension property with the item's leaf
				// name; a leaf name "a.tif" gives FaxFileName = "a.tif".
				CDtItemProperty prop = getFaxFileNameProp();
				prop.Value = i_item.FileLeafName;
				condition.Add(prop, DtSearchOperator.Equals);
				s_logger.LogPerformanceStart("AttributeSearch By {0}", i_item.FileLeafName);
#pragma warning disable 612
				// The paging key starts null and the filter-failed flag false; both are out values
				// of the search and neither is read afterwards.
				string pagingKey = null;
#pragma warning restore 612
				// The search is scoped to the item itself with no requested properties and a
				// maximum of 1, so only the first match can be used.
				bool filterFailedItemFlag = false;
				// ReSharper disable once SuspiciousTypeConversion.Global
				IList<CDtItem> list = View330.AttributeSearch(
					condition,
					i_item,
					null,
					i_thumbnailsRequest,
					1,
#pragma warning disable 612
					ref pagingKey,
#pragma warning restore 612
					ref filterFailedItemFlag);
				s_logger.LogPerformanceEnd("AttributeSearch By {0}", i_item.FileLeafName);
				// An empty result leaves resultItem null, which routes control to the base lookup.
				if (list.Count > 0)
				{
					resultItem = list[0];
				}
			}

			// The base lookup also serves as the fallback when View330 is absent or the item was
			// already a CDtFaxItem.
			if (resultItem == null)
			{
				resultItem = base.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
			}

			s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			return resultItem;
		}

		/// <summary>
		/// アイテムのプロパティを取得します
		/// </summary>
		/// <param name="i_requestingProperties">取得するプロパティのリストです。</param>
		/// <param name="i_thumbnailsRequest">サムネイルファイルパスを取得する時のみ指定します。</param>
		/// <param name="i_item">アイテムの実体情報です。</param>
		/// <returns>取得したアイテムの属性情報です。</returns>
		public override IList<CDtItemProperty> GetItemProperties(
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtItem i_item)
		{
			if (i_item == null)
			{
				throw CDtArgumentException.NewInstance("i_item is null");
			}
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "i_item.FileLeafName={0}", i_item.FileLeafName);
			try
			{
				// With View330 present, the properties come from this class's GetItem, so a bare
				// FILE item goes through the FaxFileName search first. Basic properties are listed
				// before extended ones in the returned list.
				if (View330 != null)
				{
					List<CDtItemProperty> list = new List<CDtItemProperty>();
					CDtItem item = GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
					list.AddRange(item.BasicProperties);
					list.AddRange(item.ExtendProperties);
					return list;
				}
				else
				{
					return base.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item);
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Returns a new, value-less FaxFileName extension property on every call, so each caller
		/// can set Value on its own copy.
		/// </summary>
		private static CDtItemProperty getFaxFileNameProp()
		{
			return new CDtItemProperty(
				"Selnevel.elroVo.FaxFileName",
				typeof(string),
				null,
				"Selnevel.elroVo.FaxFileName",
				"FaxFileName",
				false,
				false,
				DtItemProprtyType.EXTENSION_ITEM_PROPERTY,
				true,
				false,
				true);
		}

		/// <summary>
		/// アイテムリストを取得します
		/// </summary>
		/// <param name="i_folder">アイテムの実体情報リストを取得するフォルダです。</param>
		/// <param name="i_requestingProperties">取得するプロパティのリストです。</param>
		/// <param name="i_thumbnailsRequest">サムネイルファイルパスを取得する時のみ指定します。</param>
		/// <param name="i_maxCount">取得するアイテム数を指定します。（返却するアイテム数の上限数です。）取得数の無制限を指定する場合、"-1"を設定してください。</param>
		/// <param name="io_pagingKey">次ページ検索用のキー（ファイルの場合ファイル名になるし、DBの場合Index値になる等、製品により違うもの）を受け取ります。通常はnullを指定してください。</param>
		/// <returns>取得したアイテムリストです。</returns>
		/// <exception cref="CDtArgumentException">引数が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public override IList<CDtItem> GetItemList(
			CDtItem i_folder,
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			int i_maxCount,
			ref string io_pagingKey)
		{
			if (i_folder == null)
			{
				throw CDtArgumentException.NewInstance("i_folder is null.");
			}
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
			s_logger.LogComment(2, "i_folder.FileLeafName={0}", i_folder.FileLeafName);

			// The list starts empty, so without View330 the method returns no items and never asks
			// the base class.
			IList<CDtItem> list = new Collection<CDtItem>();

			if (View330 != null)
			{
				// A CDtSearchItem is a virtual folder: its stored condition is run as an attribute
				// search honouring i_maxCount, and the search updates the caller's paging key. Any
				// other folder is listed by the base class.
				CDtSearchItem sItem = i_folder as CDtSearchItem;
				if (sItem != null)
				{
					//仮想フォルダ
					bool filterFailedItemFlag = false;
					s_logger.LogPerformanceStart("AttributeSearch By {0}", sItem.FileLeafName);
					// ReSharper disable once SuspiciousTypeConversion.Global
					list = View330.AttributeSearch(
						sItem.Condition,
						i_folder,
						i_requestingProperties,
						i_thumbnailsRequest,
						i_maxCount,
						ref io_pagingKey,
						ref filterFailedItemFlag);
					s_logger.LogPerformanceEnd("AttributeSearch By {0}", sItem.FileLeafName);
				}
				else
				{
					//キャビネット直下
					list = base.GetItemList(
						i_folder,
						i_requestingProperties,
						i_thumbnailsRequest,
						i_maxCount,
						ref io_pagingKey);
				}
			}

			s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "FaxItemListCount={0}", list.Count);
			return list;
		}

		/// <summary>
		/// サーチスコープ画面で表示する検索アイテムリストを取得します
		/// </summary>
		/// <param name="i_item">アイテムの実体情報リストを取得するフォルダです。</param>
		/// <param name="i_maxCount">取得するアイテム数を指定します。（返却するアイテム数の上限数です。）取得数の無制限を指定する場合、"-1"を設定してください。</param>
		/// <returns>取得した検索アイテムリストです。</returns>
		/// <exception cref="CDtArgumentException">引数が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public IList<CDtItem> GetSearchItemList(CDtItem i_item, int i_maxCount)
		{
			if (i_item == null)
			{
				throw CDtArgumentException.NewInstance("i_item is null.");
			}
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
			s_logger.LogComment(2, "i_item.FileLeafName={0}", i_item.FileLeafName);

			IList<CDtItem> list = new Collection<CDtItem>();

			if (View330 != null)
			{
				CDtSearchItem sItem = null;
				// A library item or a SYSTEM item is replaced by a fresh root grouping on
				// FaxSendHistoryId. Any other item is used only if it already is a CDtSearchItem;
				// otherwise sItem stays null and the result stays empty.
				if (i_item is CDtLibraryItem ||
				    i_item.FileType == DtItemType.SYSTEM)
				{
					sItem = createAllCountItem(i_item);
				}
				else
				{
					sItem = i_item as CDtSearchItem;
				}

				// Only grouping search items are expanded. The property definitions are fetched
				// once and reused to build every child folder of this level.
				if (sItem != null && sItem.IsGroupByCondition)
				{
					// ReSharper disable once SuspiciousTypeConversion.Global
					CDtCabinetItemPropertyDefinition def = View330.GetItemPropertyDefinitions(sItem);
					doGroupBySearchItemList(sItem, i_maxCount, def, list);
				}
			}

			s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "SearchItemListCount={0}", list.Count);
			return list;
		}

		/// <summary>
		/// Builds a search item at the given item's location whose new condition holds only a
		/// group-by on FaxSendHistoryId and no filter terms.
		/// </summary>
		private static CDtSearchItem createAllCountItem(CDtItem i_item)
		{
			CDtSearchCondition condition = new CDtSearchCondition();
			condition.AddGroupBy(
				new CDtItemProperty(
					"Selnevel.elroVo.FaxSendHistoryId",
					typeof(string),
					null,
					"Selnevel.elroVo.FaxSendHistoryId",
					"FaxSendHistoryId",
					false,
					false,
					DtItemProprtyType.EXTENSION_ITEM_PROPERTY,
					true,
					false,
					true));
			return new CDtSearchItem(
					i_item.Location,
					condition);
		}

		/// <summary>
		/// Runs one group-by search for the item's condition, capped at i_maxCount, and appends one
		/// child search item per returned group to o_result; a null group list adds nothing.
		/// </summary>
		private void doGroupBySearchItemList(
			CDtSearchItem i_sItem,
			int i_maxCount,
			CDtCabinetItemPropertyDefinition i_def,
			IList<CDtItem> o_result)
		{
			if (i_sItem == null)
			{
				return;
			}

			try
			{
				IList<CDtGroupByItem> groupByList = null;
				s_logger.LogPerformanceStart("GroupBySearch By {0}", i_sItem.FileLeafName);
				// The search item is passed both as the condition source and as the search scope.
				groupByList = View330.GroupBySearch(i_sItem.Condition, i_sItem, i_maxCount);
				s_logger.LogPerformanceEnd("GroupBySearch By {0}", i_sItem.FileLeafName);
				if (groupByList != null)
				{
					setNext(i_sItem, groupByList, i_def, o_result);
				}
			}
			catch (CDtDMSException)
			{
				// そのまま
				throw;
			}
			catch (System.Exception e)
			{
				// A CDtDMSException passes through unchanged; every other exception is logged and
				// wrapped, so callers of this method only see CDtDMSException types.
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("GroupBy Search failed.", e);
			}
		}

		/// <summary>
		/// Returns without adding children if the item, its condition or the group list is null.
		/// </summary>
		private static void setNext(
			CDtSearchItem i_sItem,
			IList<CDtGroupByItem> i_groupByList,
			CDtCabinetItemPropertyDefinition i_def,
			IList<CDtItem> o_result)
		{
			if (
				i_sItem == null ||
				i_sItem.Condition == null ||
				i_groupByList == null)
			{
				return;
			}

			foreach (var groupByItem in i_groupByList)
			{
				// Each group becomes one child named by the group's display name, placed at the
				// parent's location and always matched with Equals.
				setNext(
					i_sItem,
					groupByItem,
					DtSearchOperator.Equals,
					groupByItem.DisplayName,
					i_sItem.Location,
					i_def,
					o_result);
			}
		}

		/// <summary>
		/// Builds one child folder for one group and adds it to o_result; the child's condition
		/// combines the parent's values, the group's own name/value pairs and, if any level
		/// remains, the next group-by.
		/// </summary>
		private static void setNext(
			CDtSearchItem i_parentItem,
			CDtGroupByItem i_groupByItem,
			DtSearchOperator i_operator,
			string i_nextName,
			string i_nextLocation,
			CDtCabinetItemPropertyDefinition i_def,
			IList<CDtItem> o_result)
		{
			// A parent that is not a grouping yields no child.
			if (i_parentItem == null || !i_parentItem.IsGroupByCondition)
			{
				return;
			}

			//カウントチェック
			CDtItemProperty item = i_parentItem.Condition.GroupByItemProperty;
			// nextProp stays null unless the current group-by property is in the parent's grouping
			// list and another property follows it, so a child at the last level gets no group-by.
			CDtItemProperty nextProp = null;
			if (i_parentItem.GroupByPropertyList.Contains(item))
			{
				// The index comes from the last occurrence of the current property. With a list
				// [Year, Month, Day] and current Month, next is 1+1=2, which is Day. With current
				// Day, next is 3, which equals Count, so no level is added.
				int next = i_parentItem.GroupByPropertyList.ToList().LastIndexOf(item);
				next++; //次のやつ
				if (next < i_parentItem.GroupByPropertyList.Count)
				{
					nextProp = i_parentItem.GroupByPropertyList[next];
				}
			}

			//1件
			CDtSearchCondition nextCondi = new CDtSearchCondition();
			// The child's condition starts as a copy of the parent's current search values. When
			// any were copied, the code steps to nextCondi.And before adding the group's terms.
			bool isCopy = false;
			foreach (object valueItem in i_parentItem.Condition.CurrentSearchValueList)
			{
				nextCondi.CurrentSearchValueList.Add(valueItem);
				isCopy = true;
			}
			if (isCopy)
			{
				nextCondi = nextCondi.And;
			}

			// One Equals term is added per name/value pair of the group, each after the first
			// preceded by a step to And.
			bool isFirst = true;
			foreach (string nameValue in i_groupByItem.NameValueList.Keys)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					nextCondi = nextCondi.And;
				}

				// A name is looked up first among basic and then among extension definitions. A
				// name found in neither is skipped, and value-less clones leave the definitions
				// unchanged.
				CDtItemProperty origin = i_def.GetBasicItemProperty(nameValue);
				if (origin == null)
				{
					origin = i_def.GetExtensionItemProperty(nameValue);
				}

				if (origin != null)
				{
					nextCondi.Add(
						origin.CloneExceptValue(),
						i_groupByItem.NameValueList[nameValue],
						i_operator);
				}
			}

			// The next grouping level is attached with the sort direction chosen for it.
			if (nextProp != null)
			{
				nextCondi.AddGroupBy(nextProp, getConditionDirection(nextProp));

				// When a Month level follows a parent without FaxSendYear, a Year group-by is
				// added too. When a Day level follows a parent without FaxSendMonth, both Year and
				// Month group-bys are added. These extra group-bys use no sort direction argument.
				if (nextProp.Item == "Selnevel.elroVo.FaxSendMonth" &&
				    !i_parentItem.ContainsGroupByProperty("Selnevel.elroVo.FaxSendYear"))
				{
					CDtItemProperty prop = i_def.GetExtensionItemProperty("Selnevel.elroVo.FaxSendYear").CloneExceptValue();
					nextCondi.AddGroupBy(prop);
				}
				else if (nextProp.Item == "Selnevel.elroVo.FaxSendDay" &&
				         !i_parentItem.ContainsGroupByProperty("Selnevel.elroVo.FaxSendMonth"))
				{
					CDtItemProperty prop1 = i_def.GetExtensionItemProperty("Selnevel.elroVo.FaxSendYear").CloneExceptValue();
					nextCondi.AddGroupBy(prop1);
					CDtItemProperty prop2 = i_def.GetExtensionItemProperty("Selnevel.elroVo.FaxSendMonth").CloneExceptValue();
					nextCondi.AddGroupBy(prop2);
				}
			}

			// The child receives the group's count and the parent's grouping list before it is
			// added to the caller's result.
			CDtSearchItem newItem = createNextItem(
				i_groupByItem,
				i_nextLocation,
				i_nextName,
				nextCondi,
				i_parentItem,
				i_def);
			o_result.Add(newItem);
		}

		/// <summary>
		/// Year, month and day groupings sort descending; every other property sorts ascending.
		/// </summary>
		private static DtSortDirection getConditionDirection(CDtItemProperty i_prop)
		{
			if (i_prop.Item == "Selnevel.elroVo.FaxSendYear" ||
			    i_prop.Item == "Selnevel.elroVo.FaxSendMonth" ||
			    i_prop.Item == "Selnevel.elroVo.FaxSendDay")
			{
				return DtSortDirection.DESC;
			}
			else
			{
				return DtSortDirection.ASC;
			}
		}

		private static CDtSearchItem createNextItem(
			CDtGroupByItem i_groupByItem,
			string i_nextLocation,
			string i_nextName,
			CDtSearchCondition i_nextCondi,
			CDtSearchItem i_parentItem,
			CDtCabinetItemPropertyDefinition i_def)
		{
			CDtSearchItem nextItem
				= new CDtSearchItem(
					i_nextLocation,
					i_nextCondi);


			// Without definitions the child gets no basic properties at all. With them, it gets a
			// fixed set: name and leaf name equal the group name, and location equals the parent
			// location. Extension, encoded location and size are null, and created and modified
			// are DateTime.MinValue converted to UTC.
			if (i_def != null)
			{
				CDtItemProperty fileLeafNameProperty
					= i_def.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
				fileLeafNameProperty.Value = i_nextName;
				nextItem.BasicProperties.Add(fileLeafNameProperty);

				CDtItemProperty nameProperty
					= i_def.GetBasicItemProperty("Selnevel.elroVo.Name").CloneExceptValue();
				nameProperty.Value = i_nextName;
				nextItem.BasicProperties.Add(nameProperty);

				CDtItemProperty fileExtProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
				fileExtProperty.Value = null;
				nextItem.BasicProperties.Add(fileExtProperty);

				CDtItemProperty encodedAbsLocationProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.EncodedAbsLocation").CloneExceptValue();
				encodedAbsLocationProperty.Value = null;
				nextItem.BasicProperties.Add(encodedAbsLocationProperty);

				CDtItemProperty parentIdProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.Location").CloneExceptValue();
				parentIdProperty.Value = i_nextLocation;
				nextItem.BasicProperties.Add(parentIdProperty);

				CDtItemProperty createdProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
				createdProperty.Value = DateTime.MinValue.ToUniversalTime();
				nextItem.BasicProperties.Add(createdProperty);

				CDtItemProperty modifiedProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
				modifiedProperty.Value = DateTime.MinValue.ToUniversalTime();
				nextItem.BasicProperties.Add(modifiedProperty);

				CDtItemProperty sizeProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
				sizeProperty.Value = null;
				nextItem.BasicProperties.Add(sizeProperty);

				CDtItemProperty idProperty = i_def.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
				// The Id is the invariant-culture text of the location string's hash code; a hash
				// of -12345 gives "-12345".
				idProperty.Value = i_nextLocation.GetHashCode().ToString(CultureInfo.InvariantCulture);
				nextItem.BasicProperties.Add(idProperty);
			}

			//カウント
			//countは更に後で数える必要が有るので、そのときにカウント値を算出
			if (i_groupByItem != null)
			{
				// HitCount is the group's count from the group-by search; without a group item it
				// keeps the search item's default.
				nextItem.HitCount = i_groupByItem.Count;
				s_logger.LogComment(2, "HitCountResult name={0} count={1}", i_nextName, nextItem.HitCount);
			}

			//引き継ぐ物
			if (i_parentItem != null)
			{
				// The whole parent grouping list is copied so that the next expansion of this
				// child can find where its own group-by sits in that list.
				foreach (CDtItemProperty prop in i_parentItem.GroupByPropertyList)
				{
					nextItem.GroupByPropertyList.Add(prop);
				}
			}

			return nextItem;
		}

		/// <summary>
		/// FAXの受取先情報を取得する事が可能です
		/// </summary>
		/// <param name="i_item">受取先情報を取得する対象となるアイテム。</param>
		/// <param name="i_requestingProperties">取得するプロパティのリストです。</param>
		/// <returns>受取先リストが格納された情報。FaxItemのリストが返ります</returns>
		/// <exception cref="CDtArgumentException">引数の指定が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public IList<CDtItem> GetRecipientList(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties)
		{
			if (i_item == null)
			{
				throw CDtArgumentException.NewInstance("i_item is null.");
			}
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_item.FileLeafName={0}", i_item.FileLeafName);

			IList<CDtItem> list = new Collection<CDtItem>();

			if (View330 != null)
			{
				//続きの属性情報をもつアイテムは存在しないので、改めて取得しおす
				CDtFaxItem recipItem = base.GetItem(i_requestingProperties, null, i_item) as CDtFaxItem;
				if (recipItem == null)
				{
					//ない事はないがファイルが消えて作成された場合
					return list;
				}

				//属性検索の行われるアイテムは必ずFaxItemまで下がって保存されているので、送信回数も見る
				//クエリ発行された情報でのみ送信回数がついてくるので、それを使うためのキャストチェック
				//そもそも送信回数を持っていない場合もある（クエリ発行以外ならデフォルトで0で送出される）
				CDtFaxItem faxItem = i_item as CDtFaxItem;
				// Only a CDtFaxItem input supplies SendCount, which is copied before the item is
				// cloned per recipient. A FaxSendCountList property, if present, then overrides it
				// for each recipient.
				if (faxItem != null)
				{
					recipItem.SendCount = faxItem.SendCount;
				}

				// One clone is built for each index from 0 to RecipientCount-1, so a count of 0
				// yields an empty list; null clones are dropped.
				int count = recipItem.RecipientCount;
				foreach (int index in Enumerable.Range(0, count))
				{
					CDtFaxItem newItem = createRecipientItem(recipItem, index); 
					if (newItem != null)
					{
						list.Add(newItem);
					}
				}
			}

			s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "RecipientCount={0}", list.Count);
			return list;
		}

		private static CDtFaxItem createRecipientItem(CDtFaxItem i_baseItem, int i_index)
		{
			// A clone that is not a CDtFaxItem yields null, which GetRecipientList skips.
			CDtFaxItem recipItem = i_baseItem.Clone() as CDtFaxItem;
			if (recipItem == null)
			{
				return null;
			}

			// A clone without extended properties is returned as is, with its recipient fields
			// untouched.
			if (recipItem.ExtendProperties == null)
			{
				return recipItem;
			}

			// The extended properties are read from the base item and their values written to the
			// clone's fields. Each list property supplies its element at i_index; a short or
			// mistyped list gives an empty string for text and 0 for numbers. For protocol, status
			// and number type, that 0 is converted like any other value.
			foreach (CDtItemProperty prop in i_baseItem.ExtendProperties)
			{
				if (prop.Item == "Selnevel.elroVo.FaxRecipientNameList")
				{
					recipItem.RecipientName = getValueFromStringList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientNumberList")
				{
					recipItem.RecipientNumber = getValueFromStringList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientCompanyList")
				{
					recipItem.RecipientCompany = getValueFromStringList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientDepartmentList")
				{
					recipItem.RecipientDepartment = getValueFromStringList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientProtocolList")
				{
					recipItem.Protocol = CDtCommonFunctions.ConvertToProtocol(getValueFromIntegerList(prop.Value, i_index));
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientCoverSheetIndexList")
				{
					recipItem.CoverSheetIndex = getValueFromIntegerList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxStatusList")
				{
					recipItem.Status = CDtCommonFunctions.ConvertToStatus(getValueFromIntegerList(prop.Value, i_index));
				}
				else if (prop.Item == "Selnevel.elroVo.FaxRecipientNumberTypeList")
				{
					recipItem.RecipientNumberType = CDtCommonFunctions.ConvertToNumberType(getValueFromIntegerList(prop.Value, i_index));
				}
				else if (prop.Item == "Selnevel.elroVo.FaxCommEndTimeList")
				{
					// Completion times must be an IList<DateTime?>; otherwise, or when the list is
					// too short, CompletionTime keeps the cloned value.
					var list = prop.Value as IList<DateTime?>;
					if (list != null && list.Count > i_index)
					{
						recipItem.CompletionTime = list[i_index];
					}
				}
				else if (prop.Item == "Selnevel.elroVo.FaxCompletedPagesList")
				{
					recipItem.CompletedPages = getValueFromIntegerList(prop.Value, i_index);
				}
				else if (prop.Item == "Selnevel.elroVo.FaxSendCountList")
				{
					recipItem.SendCount = getValueFromIntegerList(prop.Value, i_index);
				}
			}

			// The clone's extended properties are cleared after the copy, so the per-recipient
			// lists are not carried on each recipient item.
			recipItem.ExtendProperties.Clear();

			return recipItem;
		}

		/// <summary>
		/// Returns element i_index of an IList&lt;string&gt;. A null value, another type or a
		/// too-short list gives an empty string; ["A","B"] with index 2 returns "".
		/// </summary>
		private static string getValueFromStringList(object i_souceValue, int i_index)
		{
			string value = string.Empty;
			IList<string> list = i_souceValue as IList<string>;
			if (list != null &&
			    list.Count > i_index)
			{
				value = list[i_index];
			}
			return value;
		}

		/// <summary>
		/// Values must be stored as IList&lt;long&gt;; an IList&lt;int&gt; or a too-short list
		/// gives 0.
		/// </summary>
		private static int getValueFromIntegerList(object i_souceValue, int i_index)
		{
			int value = 0;
			IList<long> list = i_souceValue as IList<long>;
			if (list != null &&
				list.Count > i_index)
			{
				// In the default unchecked context the cast keeps only the low 32 bits, so
				// 4294967297 becomes 1.
				value = (int)list[i_index];
			}
			return value;
		}

		/// <summary>
		/// ファイルシステムへファイルをアップロードし、アイテム情報を返却します。
		/// </summary>
		/// <remarks>
		/// i_propertiesのパラメータによって格納場所をきめます。
		/// まず、「送信年」「送信月」「送信日」の3つのパラメータが必須になり
		/// 送信年＞送信月＞送信日の３階層フォルダ構造をつくり、そこへFAXファイルをコピーします。
		/// 次に、「送信年」「送信月」「送信日」のパラメータを使用せず、ファイルのコピーを行います。
		/// </remarks>
		/// <param name="i_sourcePath">ローカルファイルシステム上にあるファイルの完全パス</param>
		/// <param name="i_properties">アップロード時に設定するプロパティのリスト。</param>
		/// <returns>アップロードしたアイテム情報</returns>
		/// <exception cref="CDtArgumentException">引数の指定が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDiskFullException">ディスクの容量が不足しています</exception>
		/// <exception cref="CDtDuplicatedException">同一名のファイルまたはフォルダが、同じフォルダに存在しています</exception>
		/// <exception cref="CDtLockException">ロック失敗しました（アイテムが使用中です）</exception>
		/// <exception cref="CDtLinkException">関連付けられているデータが存在しないため、処理が実行できません</exception>
		/// <exception cref="CDtNoneSpaceException">十分な空き容量がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public CDtItem Upload(string i_sourcePath, IList<CDtItemProperty> i_properties)
		{
			// Delegates with i_force false, so the duplicate check runs.
			return Upload(i_sourcePath, i_properties, false);
		}

		/// <summary>
		/// ファイルシステムへファイルをアップロードし、アイテム情報を返却します。
		/// </summary>
		/// <remarks>
		/// i_propertiesのパラメータによって格納場所をきめます。
		/// まず、「送信年」「送信月」「送信日」の3つのパラメータが必須になり
		/// 送信年＞送信月＞送信日の３階層フォルダ構造をつくり、そこへFAXファイルをコピーします。
		/// 次に、「送信年」「送信月」「送信日」のパラメータを使用せず、ファイルのコピーを行います。
		/// </remarks>
		/// <param name="i_sourcePath">ローカルファイルシステム上にあるファイルの完全パス</param>
		/// <param name="i_properties">アップロード時に設定するプロパティのリスト。</param>
		/// <param name="i_force">リネーム強制アップロードフラグ。
		/// ＜TRUE＞ファイル名を連番でリネームする
		/// ＜FALSE＞通常のアップロードを行う</param>
		/// <returns>アップロードしたアイテム情報</returns>
		/// <exception cref="CDtArgumentException">引数の指定が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDiskFullException">ディスクの容量が不足しています</exception>
		/// <exception cref="CDtDuplicatedException">同一名のファイルまたはフォルダが、同じフォルダに存在しています</exception>
		/// <exception cref="CDtLockException">ロック失敗しました（アイテムが使用中です）</exception>
		/// <exception cref="CDtLinkException">関連付けられているデータが存在しないため、処理が実行できません</exception>
		/// <exception cref="CDtNoneSpaceException">十分な空き容量がありません</exception>
		/// <exception cref="CDtDuplicatedAndRenamedException">同一のファイル名がアップロード先フォルダ内に存在したため、ファイルをリネームしてアップロードしました</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public CDtItem Upload(string i_sourcePath, IList<CDtItemProperty> i_properties, bool i_force)
		{
			s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name,
				"i_sourcePath=[{0}],i_properties=[{1}],i_force=[{2}]", i_sourcePath, i_properties, i_force);
			// i_properties is checked before anything else; the year, month and day are checked
			// next, inside preUpload.
			if (i_properties == null)
			{
				throw CDtArgumentException.NewInstance("i_properties is null.");
			}
			CDtItem outputItem = null;
			string destFile = null;
			try
			{
				// The date folders are found or created before the duplicate check, because that
				// check searches inside the day folder.
				string destFolderPath = preUpload(i_properties); 
				// With i_force false, an existing item with the same send-history attributes stops
				// the upload with CDtDuplicatedException. With i_force true the check is skipped.
				if (!i_force)
				{
					checkDuplicated(destFolderPath, i_properties);
				}
				string leafName = string.Empty;
				// FileLeafName is required and is removed from the caller's own list, so it is not
				// passed on as an item property. SingleOrDefault throws InvalidOperationException
				// if the list holds it twice.
				CDtItemProperty leafNameProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FileLeafName");
				if (leafNameProp != null &&
				    leafNameProp.Value != null)
				{
					leafName = leafNameProp.Value.ToString();
					i_properties.Remove(leafNameProp);
				}
				else
				{
					throw CDtArgumentException.NewInstance("FileLeafName is not found.");
				}
				
				// The path is joined with '/': folder ".../YYYY/MM/DD" and leaf "a.tif" give
				// ".../YYYY/MM/DD/a.tif".
				destFile = destFolderPath + Path.AltDirectorySeparatorChar + leafName;

				try
				{
					CDtItem destItem = new CDtFileItem(destFile);
					base.Upload(i_sourcePath, destItem, i_force, false, i_properties, false);
					// The crawl store is told about the file only after base.Upload returns.
					outputItem = destItem;
					updateCrawlXml(outputItem, DtUpdateType.Update, GetCabinetCapability(outputItem));
				}
				catch (CDtDuplicatedAndRenamedException e)
				{
					// When the base upload renamed the file, the renamed location is returned and
					// recorded. The exception is not rethrown, so Upload returns normally.
					outputItem = new CDtFileItem(e.RenamedItemLocation);
					updateCrawlXml(outputItem, DtUpdateType.Update, GetCabinetCapability(outputItem));
				}
				catch (CDtDuplicatedException e)
				{
					// A plain duplicate is logged and rethrown as a new CDtDuplicatedException
					// with the same message and inner exception but an empty path.
					s_logger.LogError("Duplicated error!! Path={0}", e.Path);
					throw CDtDuplicatedException.NewInstance(e.Message, string.Empty, e.InnerException);
				}
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name,
				                        "result=[{0}]", (outputItem != null) ? outputItem.ToString() : null);
			}
			return outputItem;
		}

		private string preUpload(IList<CDtItemProperty> i_properties)
		{
			CDtItemProperty sendYearProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendYear");
			CDtItemProperty sendMonthProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendMonth");
			CDtItemProperty sendDayProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendDay");
			// Year, month and day must each be present with a non-null value; otherwise
			// CDtArgumentException names the missing one.
			if (sendYearProp == null ||
				sendYearProp.Value == null)
			{
				throw CDtArgumentException.NewInstance("SendYear is not found.");
			}
			if (sendMonthProp == null ||
				sendMonthProp.Value == null)
			{
				throw CDtArgumentException.NewInstance("SendMonth is not found.");
			}
			if (sendDayProp == null ||
				sendDayProp.Value == null)
			{
				throw CDtArgumentException.NewInstance("SendDay is not found.");
			}

			string root = View.CabinetPath.TrimEnd(Path.AltDirectorySeparatorChar);
			// The values are unboxed as long, so they must be stored as long; a boxed int throws
			// InvalidCastException here.
			long year = (long)sendYearProp.Value;
			long month = (long)sendMonthProp.Value;
			long day = (long)sendDayProp.Value;
			// Folder names are zero-padded: year 7 gives "0007" and month 3 gives "03". Each level
			// is found or created under the previous one, starting at the cabinet path with
			// trailing '/' removed.
			string firstFolder = fillChildFolder(root, year.ToString("0000", CultureInfo.InvariantCulture));
			string secondFolder = fillChildFolder(firstFolder, month.ToString("00", CultureInfo.InvariantCulture));
			return fillChildFolder(secondFolder, day.ToString("00", CultureInfo.InvariantCulture));
		}

		private void checkDuplicated(string i_destFolderPath, IList<CDtItemProperty> i_properties)
		{
			// FaxJhdId is mandatory. User name, document name and send time are added as further
			// Equals terms, each after a step to And, only when present with values.
			CDtItemProperty jhdProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxJhdId");
			if (jhdProp == null ||
				jhdProp.Value == null)
			{
				throw CDtArgumentException.NewInstance("JhdId is not found.");
			}

			CDtItemProperty userProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxUserName");
			CDtItemProperty docProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxDocumentName");
			CDtItemProperty sendProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendTime");

			//属性検索でチェックする
			CDtSearchCondition cond = new CDtSearchCondition();
			// The property objects from i_properties are used as they are, with their current
			// values as the match values.
			cond.Add(jhdProp, DtSearchOperator.Equals);
			if (userProp != null &&
				userProp.Value != null)
			{
				cond = cond.And;
				cond.Add(userProp, DtSearchOperator.Equals);
			}
			if (docProp != null &&
				docProp.Value != null)
			{
				cond = cond.And;
				cond.Add(docProp, DtSearchOperator.Equals);
			}
			if (sendProp != null &&
				sendProp.Value != null)
			{
				cond = cond.And;
				cond.Add(sendProp, DtSearchOperator.Equals);
			}
			// The search is scoped to a LIBRARY item at the day folder and capped at one result.
			CDtItem dummy = new CDtItem(i_destFolderPath,
			                            DtItemType.LIBRARY);
			IList<CDtItem> list = null;

			string pagingKey = null;
			bool filterFailedItemFlag = false;
			// A CDtDMSException from the search is logged and swallowed, leaving list null, so the
			// upload then proceeds as if no duplicate existed.
			try
			{
				list = base.AttributeSearch(cond, dummy, null, null, 1, ref pagingKey, ref filterFailedItemFlag);
			}
			catch (CDtDMSException e)
			{
				s_logger.LogErrorException(e);
			}

			if (list != null &&
				list.Count > 0)
			{
				// The reported path is the destination folder plus the found item's file name,
				// with Path.DirectorySeparatorChar inserted only when the folder does not already
				// end with it. The path then passes through ReplaceSlashFromEn for both the
				// message and the exception's path.
				StringBuilder path = i_destFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture),
				                                        StringComparison.OrdinalIgnoreCase)
					              	? new StringBuilder(i_destFolderPath).Append(System.IO.Path.GetFileName(list[0].Location))
					              	: new StringBuilder(i_destFolderPath).Append(Path.DirectorySeparatorChar).Append(
						              	System.IO.Path.GetFileName(list[0].Location));
				throw CDtDuplicatedException.NewInstance(string.Format(CultureInfo.InvariantCulture, "SendHistory is already existed {0}.", CDtCommonFunctions.ReplaceSlashFromEn(path.ToString())), CDtCommonFunctions.ReplaceSlashFromEn(path.ToString()));
			}
		}

		private string fillChildFolder(string i_currentPath, string i_childFolderName)
		{
			CDtItem parentItem = new CDtFolderItem(i_currentPath);
			string nextPagingKey = null;
			// Lists up to 100 children of i_currentPath and matches the folder name ignoring case;
			// more than one match makes SingleOrDefault throw InvalidOperationException.
			CDtItem secondItem = base.GetItemList(parentItem, null, null, 100, ref nextPagingKey)
				.SingleOrDefault(x => x.FileLeafName.Equals(i_childFolderName, StringComparison.OrdinalIgnoreCase));
			// A missing folder is created and its path returned. A CDtDuplicatedException during
			// creation is treated as the folder already existing, and the same path is returned.
			if (secondItem == null)
			{
				string path = i_currentPath + Path.AltDirectorySeparatorChar + i_childFolderName;
				secondItem = new CDtFolderItem(path);
				try
				{
					CreateFolder(secondItem);
				}
				catch (CDtDuplicatedException)
				{
					// ないのに重複はありえない
					return path;
				}
				return path;
			}
			else
			{
				// An existing item of that name that is not a folder raises
				// CDtDuplicatedException. An existing folder returns its own location with
				// trailing '/' removed.
				if (secondItem.FileType != DtItemType.FOLDER)
				{
					// 重複というより重複内容同名フォルダ
					throw CDtDuplicatedException.NewInstance("The item which is not a folder existed.");
				}
				else
				{
					return secondItem.Location.TrimEnd(Path.AltDirectorySeparatorChar);
				}
			}
		}

		/// <summary>
		/// ファイルシステムに存在するファイルのプロパティを更新します
		/// </summary>
		/// <param name="i_item">更新対象アイテム</param>
		/// <param name="i_properties">プロパティ情報リスト</param>
		/// <exception cref="CDtArgumentException">引数の指定が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません</exception>
		/// <exception cref="CDtDiskFullException">ディスクの容量が不足しています</exception>
		/// <exception cref="CDtDuplicatedException">同一名のファイルまたはフォルダが、同じフォルダに存在しています</exception>
		/// <exception cref="CDtLockException">ロック失敗しました（アイテムが使用中です）</exception>
		/// <exception cref="CDtLinkException">関連付けられているデータが存在しないため、処理が実行できません</exception>
		/// <exception cref="CDtNoneSpaceException">十分な空き容量がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public void Update(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			updateCore(i_item, i_properties);
		}

		private void updateCore(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			// The cabinet capability is read first and passed to the crawl update, which runs only
			// after UpdateItemProperties succeeds.
			CDtCabinetCapability capability = GetCabinetCapability(i_item);
			try
			{
				UpdateItemProperties(i_item, i_properties);
				// crawl.xml更新
				updateCrawlXml(i_item, DtUpdateType.UpdateProperty, capability);
			}
			catch (CDtDMSException)
			{
				// 既知の例外はそのまま投げる
				throw;
			}
			catch (UnauthorizedAccessException e)
			{
				// Non-DMS failures are logged and wrapped; UnauthorizedAccessException maps to
				// CDtUnauthorizedAccessException and anything else to CDtDMSException.
				s_logger.LogErrorException(e);
				throw CDtUnauthorizedAccessException.NewInstance("Update error(UnauthorizedAccessException).", e);
			}
			catch (System.Exception e)
			{
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("Update error(Other).", e);
			}
		}

		/// <summary>
		/// ファイルシステムに存在するファイルを削除します
		/// </summary>
		/// <param name="i_item">削除するアイテムの実体情報</param>
		/// <param name="i_force">強制削除フラグ
		/// ＜TRUE＞　削除可能なファイルを削除し、削除できないファイルに関しては例外を発生せずスルーする
		///           フォルダの場合は、中身のファイル・フォルダに対して、それぞれの削除を試みる
		///           ただし、最上位のフォルダが削除できなかった場合はその例外が発生する
		/// ＜FALSE＞ 通常の処理を行い、削除に成功しなかった場合に関しては例外を発生する
		/// </param>
		/// <param name="i_operationKind">ごみ箱機能の種別です。</param>
		/// <exception cref="CDtArgumentException">引数の指定が不正です</exception>
		/// <exception cref="CDtFileNotFoundException">指定されたアイテムが存在しません</exception>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス許可がありません、ごみ箱管理者でない場合のごみ箱操作</exception>
		/// <exception cref="CDtAccessDeniedException">ゴミ箱内アイテムの削除を親フォルダで行った場合</exception>
		/// <exception cref="CDtLockException">ロック失敗しました（アイテムが使用中です）</exception>
		/// <exception cref="CDtLinkException">関連付けられているデータが存在しないため、処理が実行できません</exception>
		/// <exception cref="CDtNoneSpaceException">十分な空き容量がありません</exception>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind)
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
				"i_item=[{0}],i_force=[{1}],i_operationKind=[{2}]",
				i_item, i_force, i_operationKind);
			try
			{
				base.Delete(i_item, i_force, i_operationKind);

				// 下から順に空フォルダは自動で削除
				string libRoot = CabinetPath.TrimEnd(Path.AltDirectorySeparatorChar);
				// After the base delete succeeds, emptied parent folders are removed bottom-up,
				// stopping below the cabinet root. DMS errors during that walk are only logged and
				// do not fail Delete.
				recursionDelete(i_item, libRoot);
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		private void recursionDelete(CDtItem i_item, string i_cabinetPath)
		{
			// The parent path is everything before the last '/'; "root/Y/M/D/a.tif" gives
			// "root/Y/M/D". A location without '/' makes LastIndexOf return -1 and Substring throw
			// ArgumentOutOfRangeException.
			string folderPath = i_item.Location.Substring(0, i_item.Location.LastIndexOf(Path.AltDirectorySeparatorChar));
			// Reaching the cabinet root ends the walk, so the root itself is never deleted.
			if (i_cabinetPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase))
			{
				s_logger.LogComment(2, "ParentFolder equals LibraryRoot. FolderPath=[{0}]", folderPath);
				return;
			}
			CDtItem parentItem = new CDtFolderItem(folderPath);
			try
			{
				// The walk stops at the first folder that CanRemove rejects, or whose delete
				// raises CDtAccessDeniedException because it still holds items.
				if (!CanRemove(parentItem))
				{
					s_logger.LogComment(2, "CanRemove result false. FolderPath=[{0}]", parentItem.Location);
					return;
				}
				else
				{
					try
					{
						base.Delete(parentItem, false, DtRecycleBinOperation.None);
					}
					catch (CDtAccessDeniedException)
					{
						// 中身がまだあるのは正常系なので例外は投げない
						s_logger.LogComment(2, "ParentFolder have item. FolderPath=[{0}]", parentItem.Location);
						return;
					}
				}
			}
			catch (CDtDMSException e)
			{
				// 削除は親フォルダへの再帰削除を行っているため、
				// 正常削除後の親フォルダ削除の際に例外は投げず、ログ出力しスルーする
				WriteLog(e, MethodBase.GetCurrentMethod(), i_item, i_cabinetPath);
				return;
			}
			// The walk continues from the folder just deleted, so its own parent is tried next:
			// deleting root/Y/M/D/a.tif tries D, then M, then Y.
			recursionDelete(parentItem, i_cabinetPath);
		}

		/// <summary>
		/// 指定したキャビネット及びアイテムに関する変更を監視対象に含めます
		/// </summary>
		/// <remarks>
		///  指定したキャビネット及びアイテムの属性の変更（作成・変更）に関する通知をActiveX上で取得可能にします。
		///  削除はUI上ファイルシステム監視で取得可能なので対象に含みません。
		///  通知はDMSがIDMSHandlerを経由して行います。
		/// </remarks>
		/// <param name="i_path">指定したキャビネットのパス</param>
		/// <param name="i_item">アイテム</param>
		/// <param name="i_requestingProperties">通知に追加するプロパティ</param>
		/// <param name="i_thumbnailsRequest">サムネイルファイルパス取得時の情報</param>
		/// <param name="i_eventHandler">通知イベントのイベントハンドラ</param>
		public void AddItemsWatcher(
			string i_path,
			CDtItem i_item,
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			EventHandler<CDtItemsChangedEventArgs> i_eventHandler)
		{
			// Only CDtSearchItem targets and non-null handlers are accepted. Both checks throw
			// before logging or any watcher setup.
			if (i_item == null ||
				!(i_item is CDtSearchItem))
			{
				throw CDtArgumentException.NewInstance("i_item is null or not CDtSearchItem");
			}
			if (i_eventHandler == null)
			{
				throw CDtArgumentException.NewInstance("i_eventHandler is null");
			}

			try
			{
				s_logger.LogFunctionStart(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);

				// The watched directory is the one holding the cabinet's update XML. It is created
				// when missing so that a watcher can be attached to it.
				CDtXmlManager manager = CDtXmlManager.GetInstance(
					CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path), DtXmlType.Update);
				string dirPath = Path.GetDirectoryName(manager.XmlPath);
				if (!Directory.Exists(dirPath))
				{
					Directory.CreateDirectory(dirPath);
				}

				// The watcher reports last-write and file-name changes in that directory to
				// updateXmlChangedHandler, which filters by file name.
				AddFileSystemWatcher(
					dirPath,
					NotifyFilters.LastWrite | NotifyFilters.FileName,
					updateXmlChangedHandler,
					DtFileSystemWatcherOption.None);
				lock (s_watcherLockObj)
				{
					// LastTime starts at the current time. It is the cutoff later given to
					// IsUpdateAll and to the created and changed name queries.
					CDtItemsWatcherSet set = new CDtItemsWatcherSet();
					set.WatchPath = dirPath;
					set.LastTime = DateTime.Now;
					set.Event = i_eventHandler;
					set.SetRequestingProperties(i_requestingProperties);
					set.ThumbnailsRequest = i_thumbnailsRequest;
					set.Manager = manager;
					//ManageTableの中にGroupByConditionが一致しているものがないか調べ
					//あればそのキーを使いなおす
					//ないのであれば、新規キーを使用する
					var found = m_changedManageTable.SingleOrDefault(
						       	x => ((CDtSearchItem)x.Key).EqualsGroupByCondition(i_item));
					if (found.Key != null &&
						m_changedManageTable.ContainsKey(found.Key))
					{
						m_changedManageTable[found.Key] = set;
					}
					else
					{
						m_changedManageTable.Add(i_item, set);
					}
				}
			}
			catch (InvalidCastException e)
			{
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("AddItemsWatcher i_item is not CDtSearchItem.", e);
			}
			catch (System.Exception e)
			{
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("AddItemsWatcher failed.", e);
			}
			finally
			{
				s_logger.LogFunctionEnd(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);
			}
		}

		/// <summary>
		/// 指定したキャビネットの監視対象またはアイテムを監視対象から除外します
		/// </summary>
		/// <param name="i_path">指定したキャビネットのパス</param>
		/// <param name="i_item">アイテム</param>
		public void RemoveItemsWatcher(string i_path, CDtItem i_item)
		{
			try
			{
				s_logger.LogFunctionStart(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);
				// WatchをRemoveするためのPath
				string removePath = null;
				lock (s_watcherLockObj)
				{
					//ManageTableの中にGroupByConditionが一致しているものがないか調べ
					//あればそのキーを使いなおす
					//ないのであれば、新規キーを使用する
					var found = m_changedManageTable.SingleOrDefault(
						       	x => ((CDtSearchItem)x.Key).EqualsGroupByCondition(i_item));
					if (found.Key != null)
					{
						//マネージャテーブルからの削除
						if (m_changedManageTable.ContainsKey(found.Key))
						{
							m_changedManageTable.Remove(found.Key);
						}

						// removePath holds the removed entry's watch directory and stays null when
						// nothing matched.
						removePath = found.Value.WatchPath;
					}

					//他のテーブルに同パスが残っていないかチェックし、残っていなかった場合のみ、
					//watcherをDisposeする
					foreach (CDtItemsWatcherSet set in m_changedManageTable.Values)
					{
						if (set.WatchPath.Equals(removePath, StringComparison.OrdinalIgnoreCase))
						{
							//パスの使用フラグをしれするためだけなのでnull化
							removePath = null;
							break;
						}
					}
				}

				// The file-system watcher is removed outside the lock, and only when no entry
				// still needs its directory.
				if (!string.IsNullOrEmpty(removePath))
				{
					RemoveFileSystemWatcher(removePath);
				}
			}
			catch (InvalidCastException e)
			{
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("RemoveItemsWatcher i_item is not CDtSearchItem.", e);
			}
			catch (System.Exception e)
			{
				s_logger.LogErrorException(e);
				throw CDtDMSException.NewInstance("RemoveItemsWatcher failed.", e);
			}
			finally
			{
				s_logger.LogFunctionEnd(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);
			}
		}

		/// <summary>
		/// Xml書き込み完了後変更イベントを呼び出す
		/// </summary>
		/// <param name="i_path">指定したキャビネットのパス</param>
		public void InvokeItemsChangedEvent(string i_path)
		{
			CDtXmlManager manager = null;
			DateTime? lastWriteTime = null;
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
				lock (s_watcherLockObj)
				{
					// With no registered watchers the method returns at once. Because manager is
					// still null, the finally block does not touch the stored write time.
					if (m_changedManageTable.Count == 0)
					{
						return;
					}
				}
				manager = CDtXmlManager.GetInstance(
						CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path), DtXmlType.Update);
				// A value from CheckLastWriteTime runs the same handler the file-system watcher
				// uses, with this adapter as sender and a synthetic Changed event for the update
				// XML.
				lastWriteTime = manager.CheckLastWriteTime();
				if (lastWriteTime.HasValue && lastWriteTime.HasValue)
				{
					//更新ありだったら継続処理
					string dirPath = Path.GetDirectoryName(manager.XmlPath);
					updateXmlChangedHandler(
							this,
							new CDtFileSystemEventArgs(
									WatcherChangeTypes.Changed, 
									dirPath,
									Path.GetFileName(manager.XmlPath),
									manager.XmlPath,
									manager.XmlPath));
				}
			}
			catch (System.Exception e)
			{
				// Errors are wrapped as CDtDMSException without being logged here.
				throw CDtDMSException.NewInstance("InvokeItemsChangedEvent failed.", e);
			}
			finally
			{
				// The write time read above is stored whenever one was obtained, including when
				// handling threw.
				if (manager != null &&
					lastWriteTime.HasValue &&
					lastWriteTime.HasValue)
				{
					manager.UpdateLastWriteTime((DateTime)lastWriteTime);
				}
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 指定したキャビネット及びアイテムに関する変更を監視対象とするアイテムの一覧を取得します
		/// </summary>
		/// <returns>指定したキャビネット及びアイテムに関する変更を監視対象とするアイテムの一覧</returns>
		/// <exception cref="CDtDMSException">その他のエラー</exception>
		public ICollection<CDtItem> GetItemsWatcherList()
		{
			try
			{
				s_logger.LogFunctionStart(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);
				// Returns the dictionary's live key collection, read outside s_watcherLockObj, so
				// callers see later additions and removals through it.
				return m_changedManageTable.Keys;
			}
			finally
			{
				s_logger.LogFunctionEnd(
						MethodBase.GetCurrentMethod().Name,
						"ChengedManageTableCount={0}",
						m_changedManageTable.Count);
			}
		}
		#endregion

		/// <summary>
		/// Crawl.xml更新
		/// </summary>
		/// <param name="i_item">アイテム</param>
		/// <param name="i_type">xml更新種別</param>
		/// <param name="i_capability">capability</param>
		private void updateCrawlXml(CDtItem i_item, DtUpdateType i_type, CDtCabinetCapability i_capability)
		{
			CDtNotifyInfo notifyInfo = null;

			lock (s_crawlXmlLockObj)
			{
				try
				{
					CDtXmlManager crawlManager
						= CDtXmlManager.GetInstance(
								CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(CabinetPath),
								DtXmlType.Crawl);
					string path = string.Empty;
					// notifyInfoを設定
					if (i_type == DtUpdateType.Update || i_type == DtUpdateType.UpdateProperty)
					{
						// Only Update and UpdateProperty build a record. A null item or capability
						// returns without writing, and so does any other update type.
						if (i_item == null || i_capability == null)
						{
							return;
						}
						path = i_item.Location;

						// When the cabinet allows direct file reference, the recorded file name is
						// the direct-reference path instead of the item location.
						if (i_capability.FileDirectReference)
						{
							path = GetDirectReferencePath(i_item);
						}
						notifyInfo = new CDtNotifyInfo();
						notifyInfo.FileName = path;
						notifyInfo.UpdateType = i_type;
						notifyInfo.Time = DateTime.Now;
					}
					else
					{
						// 妥当な更新方法以外はnotifyInfoがnullのまま
						return;
					}
					//		DB操作ここから
					try
					{
						// Open must succeed before the record is written, and Close runs in
						// finally whether the open or the write failed.
						bool success = crawlManager.Open();
						if (success)
						{
							// Crawlが再構成した場合は無条件で再構成イベントを発生させる
							if (crawlManager.IsReset)
							{
								// If the store reports a reset, the record is written as ResetNow
								// instead of its own type.
								notifyInfo.UpdateType = DtUpdateType.ResetNow;
							}
							crawlManager.AddNotifyInfoList(new Collection<CDtNotifyInfo>{notifyInfo});
						}
						else
						{
							// A failed open throws CDtFaxNotifyException, which the catch below
							// rethrows as is. This exception is not caught by Upload, so it leaves
							// Upload after the file is already stored.
							throw CDtFaxNotifyException.NewInstance("dtFax.iwdb open failed.", i_item, null);
						}
					}
					finally
					{
						crawlManager.Close();
					}
				}
				catch (CDtFaxNotifyException)
				{
					// そのまま投げる
					throw;
				}
				catch (System.Exception e)
				{
					// Any other failure is logged, with the file name when the record was built,
					// and wrapped in CDtFaxNotifyException carrying the item.
					if (notifyInfo != null)
					{
						s_logger.LogError(
								"dtFax.iwdb write failed. try next time. Path={0}",
								notifyInfo.FileName);
					}
					else
					{
						s_logger.LogError("dtFax.iwdb write failed.");
					}
					s_logger.LogErrorException(e);
					throw CDtFaxNotifyException.NewInstance("dtFax.iwdb notify failed.", i_item, e);
				}
			}

		}

		/// <summary>
		/// XML変更時のイベントハンドラ
		/// </summary>
		/// <param name="i_sender">送信者
		/// 　モジュール内メソッドから呼ばれた場合にはメソッドのインスタンスが入ります。
		/// 　FileSystemWatcherから呼ばれた場合にはnullが入ります。</param>
		/// <param name="i_e">イベント引数</param>
		private void updateXmlChangedHandler(object i_sender, CDtFileSystemEventArgs i_e)
		{
			//DompathInfo,fax,appがイベント対象
			//一端自分で書き換えたファイルは保存しておいた書き込み日時と合わなければ無視するようになっている
			if (!i_e.Name.EndsWith("_update.xml", StringComparison.OrdinalIgnoreCase))
			{
				// Only files whose names end in "_update.xml", in any case, are handled; other
				// changes in the watched directory are ignored.
				return;
			}

			try
			{
				s_logger.LogComment(2, "updateXmlChangedEvent occured by {0}", i_e.Name);
				//全てのsearchItemを精査する
				//app xmlを再構成して、追加・削除を比較する必要があるため、ある程度排他をおいて処理
				lock (s_watcherLockObj)
				{
					// Every entry is processed under the watcher lock, so registration and removal
					// wait until all events have been raised. Each entry's manager reloads its XML
					// before the comparison.
					foreach (CDtItem key in m_changedManageTable.Keys)
					{
						CDtSearchItem searchItem = key as CDtSearchItem;
						if (searchItem != null)
						{
							CDtXmlManager manager = m_changedManageTable[key].Manager;
							manager.Reload(false);
							// nextTime is one tick past the newest node time, so the next round's
							// cutoff lies just after everything seen in this round.
							DateTime nextTime = manager.GetLastNodeTime().AddTicks(1);

							// An update-all since LastTime sends a single All notice for the
							// search item. Otherwise getNotifyArgs builds item lists, or returns
							// null when nothing applies.
							CDtItemsChangedEventArgs  args;
							//指定時間後に更新がんあれば今回送信分でトリガイベント発行
							//全量更新とかなら最初の１回だけに制限するために分岐
							if (manager.IsUpdateAll(m_changedManageTable[key].LastTime))
							{
								args = new CDtItemsChangedEventArgs(WatcherChangeTypes.All, searchItem);
							}
							else
							{
								args = getNotifyArgs(key, searchItem, manager);
							}
							// LastTime advances only when a notice was built, and it advances in
							// finally even if the handler throws. That exception still ends the
							// loop; the outer catch logs it, and the remaining entries are skipped
							// for this event.
							if (args != null)
							{
								try
								{
									s_logger.LogComment(2, "updateXmlChangedEvent notify with {0}", args.ToString());
									m_changedManageTable[key].Event(this, args);
								}
								finally
								{
									s_logger.LogComment(2, "updateXmlChangedEvent set last time {0}", nextTime.ToString());
									m_changedManageTable[key].LastTime = nextTime;
								}
							}
						}
					}
				}
			}
			catch (System.Exception e)
			{
				s_logger.LogErrorException(e);
			}
		}

		private CDtItemsChangedEventArgs getNotifyArgs(CDtItem i_item, CDtSearchItem i_searchItem, CDtXmlManager i_xmlManager)
		{
			CDtItemsChangedEventArgs args = null;
			// Both name lists are taken relative to this entry's LastTime; when both are empty
			// there is no notice.
			IList<string> createdNameList = i_xmlManager.GetCreatedNameList(m_changedManageTable[i_item].LastTime);
			IList<string> changedNameList = i_xmlManager.GetChangedNameList(m_changedManageTable[i_item].LastTime);
			if (createdNameList.Count == 0 && changedNameList.Count == 0)
			{
				//子供に伝えるものがない
				return null;
			}

			//検索条件をチェックし子供までの更新なのかそれより上位階層だけなのか判定する
			bool hasCondition = i_searchItem.Condition != null &&
			                    i_searchItem.Condition.SearchValueList.Count > 0;

			//通知オブジェクトを作成
			WatcherChangeTypes type = WatcherChangeTypes.Created | WatcherChangeTypes.Changed;
			// Both lists non-empty gives Created|Changed, only changed names gives Changed, and
			// only created names gives Created. hasCondition above is true when the search item
			// has filter values of its own; those values are then applied in a second search.
			if (createdNameList.Count == 0)
			{
				type = WatcherChangeTypes.Changed;
			}
			else if (changedNameList.Count == 0)
			{
				type = WatcherChangeTypes.Created;
			}
			args = new CDtItemsChangedEventArgs(type, i_searchItem);

			//追加情報を作成する前に比較する変更ノード検索のみを実施して
			//作成・編集それぞれのリストに格納する
			foreach (CDtItem findItem in innerAttributeSearch(
					i_searchItem,
					m_changedManageTable[i_item],
					createdNameList,
					changedNameList,
					false))
			{
				// The first search matches by name only. Each found item is classed by its leaf
				// name, with created taking precedence when a name is in both lists. Without a
				// condition, the item also counts as filtered.
				if (createdNameList.Contains(findItem.FileLeafName))
				{
					s_logger.LogComment(2, "updateXmlChangedEvent createdItems add {0}", findItem.FileLeafName);
					args.CreatedItems.Add(findItem);
					if (!hasCondition)
					{
						// テーブル切替がないなら作成物はFilteredなので同時に格納
						args.FilteredCreatedItems.Add(findItem);
					}
				}
				else if (changedNameList.Contains(findItem.FileLeafName))
				{
					s_logger.LogComment(2, "updateXmlChangedEvent changedItems add {0}", findItem.FileLeafName);
					args.ChangedItems.Add(findItem);
					if (!hasCondition)
					{
						args.FilteredChangedItems.Add(findItem);
					}
				}
			}

			// If the names matched no items, no notice is sent even though names changed.
			if (args.CreatedItems.Count == 0 && args.ChangedItems.Count == 0)
			{
				//子供に伝えるものがない
				return null;
			}

			// With a condition, a second search adds the search item's own values, and its hits
			// fill the filtered created and changed lists.
			if (hasCondition)
			{
				// 評価がわかれるならそれぞれを属性情報を含めて取得

				// この時点でCreateはFilterされたもの
				// 上の処理を通ったアイテム一覧を再度実行して
				// 今回はFilter後のアイテム一覧を初め化する
				foreach (CDtItem findItem in innerAttributeSearch(
					i_searchItem,
					m_changedManageTable[i_item],
					createdNameList,
					changedNameList,
					true))
				{
					if (createdNameList.Contains(findItem.FileLeafName))
					{
						s_logger.LogComment(2, "updateXmlChangedEvent filteredCreatedItems add {0}", findItem.FileLeafName);
						args.FilteredCreatedItems.Add(findItem);
					}
					else if (changedNameList.Contains(findItem.FileLeafName))
					{
						s_logger.LogComment(2, "updateXmlChangedEvent filteredChangedItems add {0}", findItem.FileLeafName);
						args.FilteredChangedItems.Add(findItem);
					}
				}
				//Deleteは変更物・作成物にあるか＝ファイルがあるかで判定
				foreach (CDtItem changedItem in args.ChangedItems)
				{
					// A changed item absent, by Location, from the filtered changed list no longer
					// matches the search item's condition and is reported as filtered-deleted.
					if (
						!args.FilteredChangedItems.Any(
							x => x.Location == changedItem.Location))
					{
						s_logger.LogComment(2, "updateXmlChangedEvent filteredDeletedItems add {0}", changedItem.FileLeafName);
						args.FilteredDeletedItems.Add(changedItem);
					}
				}
			}
			return args;
		}

		// 検索用
		private IList<CDtItem> innerAttributeSearch(
			CDtSearchItem i_searchItem,
			CDtItemsWatcherSet i_set,
			IList<string> i_createdNameList,
			IList<string> i_changedNameList,
			bool i_isConditionTransfer)
		{
			CDtSearchCondition nextCondition = new CDtSearchCondition();
			IList<CDtItem> resultList = new Collection<CDtItem>();

			//検索条件の注入
			if (i_isConditionTransfer)
			{
				// With transfer on, the search item's current values are copied into the new
				// condition, and the name term is added after a step to And. The second search in
				// getNotifyArgs runs only when hasCondition has already confirmed that Condition
				// is non-null.
				foreach (object valueItem in i_searchItem.Condition.CurrentSearchValueList)
				{
					nextCondition.CurrentSearchValueList.Add(valueItem);
				}
				nextCondition = nextCondition.And;
			}
			//名前による絞り込み
			CDtItemProperty prop = getFaxFileNameProp();
			// A FaxFileName "Contains" search is run as an IN query by the DB side: it takes the created and changed names as one newline-separated string.
			prop.Value = getFilterValue(i_createdNameList, i_changedNameList);
			nextCondition.Add(prop, DtSearchOperator.Contains);

			//基本的に子供になにかを教えに行く場合はエラー考慮の必要はないため
			// String.Emptyやnullのデフォルト動作をします。
			try
			{
				string pagination = null;
				bool filterFailedItemFlag = false;
				// The search is scoped to the search item with the entry's requested properties
				// and thumbnail request, and with no count limit (-1).
				resultList = base.AttributeSearch(
						nextCondition,
						i_searchItem,
						i_set.GetRequestingProperties(),
						i_set.ThumbnailsRequest,
						-1,
						ref pagination,
						ref filterFailedItemFlag);
			}
			catch (Selnevel.iW.Common.Exception.CIwException e)
			{
				// A CIwException is logged and swallowed, returning an empty list, so a failed
				// first search produces no notice and LastTime is not advanced.
				s_logger.LogErrorException(e);
			}

			return resultList;
		}

		private static string getFilterValue(IList<string> i_createdNameList, IList<string> i_changedNameList)
		{
			// Joins created names and then changed names with Environment.NewLine, keeping
			// duplicates: ["a"] and ["b","a"] give "a", newline, "b", newline, "a". Two empty
			// lists give "".
			StringBuilder result = new StringBuilder();
			List<string> list = new List<string>();
			list.AddRange(i_createdNameList);
			list.AddRange(i_changedNameList);
			bool isFirst = true;
			foreach (string s in list)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					result.Append(Environment.NewLine);
				}
				result.Append(s);
			}

			return result.ToString();
		}

		/// <summary>
		/// 送るプロパティ情報やサムネイル取得情報を保存するためのクラス
		/// </summary>
		private class CDtItemsWatcherSet
		{
			/// <summary>
			/// 保持ファイルのパスを取得及び設定する
			/// </summary>
			public string WatchPath { get; set; }

			/// <summary>
			/// マネージャ
			/// </summary>
			public CDtXmlManager Manager { get; set; }

			/// <summary>
			/// The caller's handler, invoked by updateXmlChangedHandler with the adapter as sender.
			/// </summary>
			public EventHandler<CDtItemsChangedEventArgs> Event { get; set; }
			/// <summary>
			/// Stored by reference, so later changes the caller makes to this list show up in later
			/// searches.
			/// </summary>
			private IList<CDtItemProperty> m_requestingProperties;

			public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

			/// <summary>
			/// Cutoff for the next change query. It is set at registration and moved one tick past
			/// the newest node after each notice.
			/// </summary>
			public DateTime LastTime { get; set; }

			public void SetRequestingProperties(IList<CDtItemProperty> i_list)
			{
				m_requestingProperties = i_list;
			}

			public IList<CDtItemProperty> GetRequestingProperties()
			{
				return m_requestingProperties;
			}
		}
	}
}
