/*
 * Looks up a document's FileSize and Modified by joining Document to Folder on FolderId and
 * filtering on the folder's EncodedAbsLocation and the document's FileLeafName. Param carries the
 * folder path and file name. CreateParameters declares the two parameters in the order
 * SetDbParameters fills them by index, and Read takes at most one row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
	/// <summary>
	///  Documentのサイズ、更新日時を取得する共通SQL.
	/// </summary>
	public class CDtSelectCompDoc : CDtDaoCommandQuery<CDtSelectCompDoc.Param, CDtDbmItemInfo>
	{
		private const string TABLE_NAME = "Document";

		private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

		private static readonly System.Data.DbType[] FT = CDtCreateFolderTable.COLUMNES_TYPE;

		/// <summary>
		/// The column order in the SELECT fixes the reader ordinals used in Read: 0 is FileSize and
		/// 1 is Modified.
		/// </summary>
		private static readonly String COMMAND//ファイルサイズ＋日付
			= new StringBuilder()
			.SELECT()
			.Append(" d.").Append(CDtCreateDocTable.Columns.FileSize)
			.Append(",d.").Append(CDtCreateDocTable.Columns.Modified)
			.FROM()
			.Append(TABLE_NAME).Append(" d ,")
			.Append("Folder").Append(" f ")
			.WHERE()
			.Append(" d.").Append(CDtCreateDocTable.Columns.FolderId)
				.Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId)
			.AND()
			.Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
				.Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
			.AND()
			.Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName)
				.Append("=@").Append(CDtCreateDocTable.Columns.FileLeafName)
			.ToString();

		/// <summary>
		/// プロパティを指定して、生成.
		/// </summary>
		public CDtSelectCompDoc()
			: base(false)
		{
		}

		/// <summary>
		/// コマンド.
		/// </summary>
		public override string CommandText { get { return COMMAND; } }

		/// <summary>
		///  結果.
		/// </summary>
		protected override CDtDbmItemInfo Read(DbDataReader r)
		{
			if (r == null)
			{
				throw new ArgumentNullException("r");
			}
			CDtDbmItemInfo info = new CDtDbmItemInfo();
			// Only the first row is read. With no match, the returned info has neither value set,
			// and callers cannot tell that apart from a real row holding the same values.
			if (r.Read())
			{
				// Both columns must be non-NULL integers, since GetInt64 throws on a NULL value;
				// Modified is kept as a 64-bit number, not a date.
				info.FileSize = r.GetInt64(0);
				info.Modified = r.GetInt64(1);
			}
			return info;
		}

		/// <summary>
		/// パラメータ生成用オブジェクト生成.
		/// </summary>
		protected override Param NewParameters()
		{
			return new Param();
		}

		/// <summary>
		/// DBのパラメータを作成.
		/// </summary>
		protected override void CreateParameters()
		{
			// The folder parameter's type comes from a fixed slot of the Folder column types,
			// while the name parameter below indexes by enum value. Both depend on the column type
			// tables keeping their order.
			ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, FT[3]);
			ParameterAdd("@" + CDtCreateDocTable.Columns.FileLeafName, DT[(int)CDtCreateDocTable.Columns.FileLeafName]);
		}

		/// <summary>
		/// DBのパラメータのセット.
		/// </summary>
		protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
		{
			if (dbParameters == null)
			{
				throw new ArgumentNullException("dbParameters");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// Index 0 is the folder path and 1 the file name, matching the declaration order in
			// CreateParameters.
			dbParameters[0].Value = parameters.Path;
			dbParameters[1].Value = parameters.Name;
		}

		/// <summary>
		/// 引数.
		/// </summary>
		public class Param
		{
			/// <summary>
			/// フォルダ名.
			/// </summary>
			public String Path { get; set; }

			/// <summary>
			/// ファイル名.
			/// </summary>
			public String Name { get; set; }
		}
	}
}
