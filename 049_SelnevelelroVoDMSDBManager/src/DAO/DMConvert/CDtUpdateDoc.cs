/*
 * Rewrites a whole Document row selected by DocumentId. One parameter is declared per entry of the
 * Document column list, in order and typed from the matching type table. SetDbParameters fills
 * them by position: file fields from the item, search-normalized copies of leaf name and
 * extension, a constant in one slot and null in the rest.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
	/// <summary>
	///   Document更新.
	/// </summary>
	public class CDtUpdateDoc : CDtDaoCommandNonQuery<CDtDbmItemInfo>
	{
		private const string TABLE_NAME = "Document";

		private static readonly string[] D = CDtCreateDocTable.COLUMNES;

		private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

		/// <summary>
		/// The column list is passed with a start value of 1, while DocumentId, its first entry, is
		/// used in the WHERE clause.
		/// </summary>
		private static readonly String COMMAND
			= DaoUtility.AppendUpdateCols(
				DaoUtility.UPDATE_SET(new StringBuilder(), TABLE_NAME),
				D, 1)
			.WHERE()
			.Append(CDtCreateDocTable.Columns.DocumentId)
			.Append("=@").Append(CDtCreateDocTable.Columns.DocumentId)
			.ToString();

		/// <summary>
		/// プロパティを指定して、生成.
		/// </summary>
		public CDtUpdateDoc()
			: base(false)
		{
		}

		/// <summary>
		/// コマンド.
		/// </summary>
		public override string CommandText { get { return COMMAND; } }

		/// <summary>
		/// パラメータ生成用オブジェクト生成.
		/// </summary>
		protected override CDtDbmItemInfo NewParameters()
		{
			// Parameters begins without an object, so callers assign the item info before
			// executing.
			return null;
		}

		/// <summary>
		/// DBのパラメータを作成.
		/// </summary>
		protected override void CreateParameters()
		{
			// D and DT are indexed together, so the two tables must have the same length and
			// order.
			for (int i = 0; i < D.Length; ++i)
			{
				ParameterAdd("@" + D[i], DT[i]);
			}
		}

		/// <summary>
		/// DBのパラメータのセット.
		/// </summary>
		protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
		{
			if (dbParameters == null)
			{
				throw new ArgumentNullException("dbParameters");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// Thirty slots are written in column order, so the column list must hold at least
			// thirty entries. Each slot's meaning is its position; for example, slot 6 is
			// FileSize.
			int i = 0;
			dbParameters[i++].Value = parameters.DocumentId;				// @DocumentId
			dbParameters[i++].Value = parameters.FolderId;					// @FolderId
			dbParameters[i++].Value = parameters.FileLeafName;				// @FileLeafName
			dbParameters[i++].Value = parameters.Name;						// @Name
			dbParameters[i++].Value = parameters.FileExtension;				// @FileExtension
			dbParameters[i++].Value = parameters.FileAttributes;			// @FileAttributes
			dbParameters[i++].Value = parameters.FileSize;					// @FileSize
			dbParameters[i++].Value = parameters.Created;					// @Created
			dbParameters[i++].Value = parameters.Modified;					// @Modified
			// Slots 9 to 19 get null on every update instead of values from the item.
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			// Slot 20 is always set to 1, whatever the input.
			dbParameters[i++].Value = 1;
			// The search copies in slots 21 and 22 are derived here from the same item values, so
			// they stay in step with FileLeafName and FileExtension.
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileLeafName);// @S_FileLeafName
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileExtension);// @S_FileExtension
			// Slots 23 to 29 are also left null.
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
			dbParameters[i++].Value = null;
		}
	}
}
