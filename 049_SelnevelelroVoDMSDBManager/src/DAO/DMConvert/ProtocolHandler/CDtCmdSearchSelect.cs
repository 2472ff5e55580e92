/*
 * Fills in the extended information of one search-result item. Folders get nothing. When the state
 * lacks ExtendedCompleted, file items may receive OS thumbnails and the call returns. Otherwise
 * the requested thumbnail sizes and user-index values are read through two inner commands and
 * written back onto the item. A single OutParam is handed to both inner commands as their
 * parameters and collects their results, and SetParam must be called before execution.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
	/// <summary>
	///  検索結果の拡張情報取得DAO.
	/// </summary>
	public class CDtCmdSearchSelect : AbstractDaoSql<CDtCmdSearchSelect.Param, CDtCmdSelect.OutParam>
	{
		private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");
		/// <summary>
		/// Both inner commands are reused by every execution, and each run overwrites their
		/// Parameters with the current OutParam.
		/// </summary>
		private CDtSelectThumbnail m_selectThumbnail = new CDtSelectThumbnail();
		private CDtSelectUserIndex m_selectUserIndex = new CDtSelectUserIndex();
		///1.プロパティを持たないでインスタンスを生成
		public CDtCmdSearchSelect()
			: base(false)
		{ }
		/// <summary>
		/// 新規の引数を得る.
		/// </summary>
		protected override Param NewParameters()
		{
			return new Param();
		}

		/// <summary>
		/// 引数の設定.
		/// </summary>
		public void SetParam(
			long i_id
		  , bool? i_hasAnnotation
		  , DtExtendedInfoState i_extendedInfoState
		  , CDtItem i_item
		  , IList<CDtItemProperty> i_requestingProperties
		  , CDtThumbnailsRequest i_thumbnailsRequest
		  , CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
		{
			// Only references are stored. Item must be non-null, and RequestingProperties must be
			// non-null for non-folder items whose state has ExtendedCompleted, because both are
			// dereferenced during execution.
			Parameters.Id = i_id;
			Parameters.HasAnnotation = i_hasAnnotation;
			Parameters.ExtendedInfoState = i_extendedInfoState;
			Parameters.Item = i_item;
			Parameters.RequestingProperties = i_requestingProperties;
			Parameters.ThumbnailsRequest = i_thumbnailsRequest;
			Parameters.ItemPropertyDefinition = i_itemPropertyDefinition;
		}

		/// <summary>
		/// 引数定義.
		/// </summary>
		public class Param
		{
			internal long Id { get; set; }

			internal bool? HasAnnotation { get; set; }

			internal DtExtendedInfoState ExtendedInfoState { get; set; }

			internal CDtItem Item { get; set; }

			internal IList<CDtItemProperty> RequestingProperties { get; set; }

			internal CDtThumbnailsRequest ThumbnailsRequest { get; set; }

			internal CDtCabinetItemPropertyDefinition ItemPropertyDefinition { get; set; }
		}

		/// <summary>
		/// realy.
		/// </summary>
		protected internal override CDtCmdSelect.OutParam ExecuteInnerTran(DbConnection con)
		{
			s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name
					, "{0} - DbConnection : {1}", this.GetType().Name, (con != null ? this.DbName : "null"));
			var outdata = new CDtCmdSelect.OutParam();
			// The state is copied first so that early returns still carry it.
			outdata.ExtendedInfoState = Parameters.ExtendedInfoState;

			//フォルダの場合は検索しない
			if (Parameters.Item.FileType == DtItemType.FOLDER)
			{
				// A folder comes back with only the state set.
				return outdata;
			}

			//DBMデータを使わない場合
			if (!outdata.ExtendedInfoState.HasFlag(DtExtendedInfoState.ExtendedCompleted))
			{
				s_logger.LogComment(2u, " This state is not use DBData.");
				// Only file items can get OS thumbnails; other kinds return with just the state.
				var fileItem = Parameters.Item as CDtFileItem;

				if (fileItem != null
					&& !CDtDbmUtility.UseThumbnailsFromDBM(
								fileItem.FileExtension, outdata.ExtendedInfoState)
					)
				{	// 非使用の場合
					// OS thumbnails are written straight onto the item, not into outdata, and only
					// when DBM thumbnails are not used for this extension and state.
					CDtOSThumbnailUtilities.SettingThumbnail(fileItem, Parameters.ThumbnailsRequest, Parameters.ItemPropertyDefinition);
				}
				return outdata;
			}

			// DocumentId and HasAnnotation are set only on this path, before the inner commands
			// receive outdata as their parameters.
			outdata.DocumentId = this.Parameters.Id;
			outdata.HasAnnotation = this.Parameters.HasAnnotation;

			// Keyed by each property's Item. A repeated key makes Add throw, after the clone has
			// already been added to the item.
			var reqExtProp = new Dictionary<String, CDtItemProperty>();
			foreach (CDtItemProperty prop in Parameters.RequestingProperties)
			{
				if (!CDtCmdSelect.ContainsDBColumnTable(prop))
				{	
					// 拡張情報で取得する場合
					if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
					{
						// 列 UserIndex0-4 取得用
						CDtItemProperty reqExtPropClone = prop.CloneExceptValue();
						// The same clone goes onto the item and into the dictionary, so values set
						// later through the dictionary show on the item.
						Parameters.Item.ExtendProperties.Add(reqExtPropClone);
						reqExtProp.Add(reqExtPropClone.Item, reqExtPropClone);
					}
				}
			}

			// サムネイルを取得
			setThumbnail(con, Parameters.ThumbnailsRequest, outdata);
			// 列 UserIndex0-4 を取得
			setUserIndex(con, reqExtProp, outdata);
			// 取得した拡張情報を、発行元に格納
			setExtensionData(Parameters.Item, outdata, reqExtProp, Parameters.ItemPropertyDefinition);
			
			return outdata;
		}
		#region ExecuteLocal

		/// <summary>
		/// サムネイルの取得.
		/// </summary>
		private void setThumbnail(DbConnection con, CDtThumbnailsRequest i_thumbnailsRequest, CDtCmdSelect.OutParam io_data)
		{
			if (i_thumbnailsRequest == null)
			{
				return;
			}
			// Each requested size is a separate query. For example, requesting L and S gives two
			// queries, and ThumbnailM stays null.
			if (i_thumbnailsRequest.Thumbnails_L)
			{
				io_data.ThumbnailL = getThumbnail(con, io_data, 'L');
			}
			if (i_thumbnailsRequest.Thumbnails_M)
			{
				io_data.ThumbnailM = getThumbnail(con, io_data, 'M');
			}
			if (i_thumbnailsRequest.Thumbnails_S)
			{
				io_data.ThumbnailS = getThumbnail(con, io_data, 'S');
			}
		}

		/// <summary>
		/// thum.
		/// </summary>
		private CDtThumbnail getThumbnail(DbConnection con, CDtCmdSelect.OutParam io_data, Char i_size)
		{
			using (this.InternalConnectedCmd(con, m_selectThumbnail))
			{
				// Size is set on the shared OutParam before it becomes the query's parameters, and
				// its Thumbnail is read back after each query.
				io_data.Size = i_size;
				m_selectThumbnail.Parameters = io_data;
				this.InternalExecuteParam(m_selectThumbnail);
			}

			// No bytes for this size means no thumbnail object.
			if (io_data.Thumbnail == null)
			{
				return (null);
			}

			var thumbnail = new CDtThumbnail
			{
				Thumbnail = CDtThumbnailUtility.ByteArrayToImageSource(io_data.Thumbnail)
			};
			// A frozen WPF image can be read from other threads; TryFreeze decides whether
			// freezing is possible.
			CDtThumbnailUtility.TryFreeze(thumbnail.Thumbnail);
			return (thumbnail);
		}

		/// <summary>
		/// ユーザー定義項目の取得
		/// </summary>
		private void setUserIndex(DbConnection con, Dictionary<String, CDtItemProperty> i_reqExtProp, CDtCmdSelect.OutParam io_data)
		{
			// The user-index query runs even when no extension property was requested.
			using (this.InternalConnectedCmd(con, m_selectUserIndex))
			{
				m_selectUserIndex.Parameters = io_data;
				this.InternalExecuteParam(m_selectUserIndex);
			}

			// リクエスト指定したものだけを返す
			if (io_data.UserIndexes != null && io_data.UserIndexes.Count > 0)
			{
				// Only requested keys survive. For example, values for A, B and C with only B
				// requested leave just B, and an empty request leaves an empty dictionary; null or
				// empty results are left untouched.
				var newUserIndex = new Dictionary<String, Object>();
				foreach (var reqExtPropKeyValue in i_reqExtProp)
				{
					Object vaule;
					if (io_data.UserIndexes.TryGetValue(reqExtPropKeyValue.Key, out vaule))
					{
						newUserIndex.Add(reqExtPropKeyValue.Key, vaule);
					}
				}
				io_data.UserIndexes = newUserIndex;
			}
		}

		/// <summary>
		/// 取得した拡張情報を、発行元に格納.
		/// </summary>
		private static void setExtensionData(CDtItem io_item, CDtCmdSelect.OutParam io_data, Dictionary<String, CDtItemProperty> i_reqExtProp,
											CDtCabinetItemPropertyDefinition i_propertyDefinition)
		{
			// Each thumbnail is stored as a basic item property under a fixed name per size.
			if (io_data.ThumbnailL != null)
			{
				CDtDbmUtility.SetItemBasicProperties(io_item, io_data.ThumbnailL, "Selnevel.elroVo.ThumbnailL", i_propertyDefinition);
			}
			if (io_data.ThumbnailM != null)
			{
				CDtDbmUtility.SetItemBasicProperties(io_item, io_data.ThumbnailM, "Selnevel.elroVo.ThumbnailM", i_propertyDefinition);
			}
			if (io_data.ThumbnailS != null)
			{
				CDtDbmUtility.SetItemBasicProperties(io_item, io_data.ThumbnailS, "Selnevel.elroVo.ThumbnailS", i_propertyDefinition);
			}

			if (io_data.UserIndexes != null && io_data.UserIndexes.Count > 0)
			{
				foreach (var item in io_data.UserIndexes)
				{
					CDtItemProperty prop;
					// Values land in the clones added to the item earlier, so the item receives
					// them without a further copy.
					if (i_reqExtProp.TryGetValue(item.Key, out prop))
					{
						prop.Value = item.Value;
					}
				}
			}
		}

		#endregion ExecuteLocal
	}
}
