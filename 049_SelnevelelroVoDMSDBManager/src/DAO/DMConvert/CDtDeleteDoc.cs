/*
 * Deletes one Document row by DocumentId with a parameterized DELETE built once when the type
 * loads. This class supplies the SQL, declares its single parameter and fills it from the item
 * info.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
	/// <summary>
	///  Documentの削除.
	/// </summary>
	public class CDtDeleteDoc : CDtDaoCommandNonQuery<CDtDbmItemInfo>
	{
		private const string TABLE_NAME = "Document";

		private static readonly String COMMAND
			= DaoUtility.DELETE(new StringBuilder(), TABLE_NAME)
			.WHERE()
			.Append(CDtCreateDocTable.Columns.DocumentId)
			.Append("=@").Append(CDtCreateDocTable.Columns.DocumentId)
			.ToString();

		/// <summary>
		/// プロパティを指定して、生成.
		/// </summary>
		public CDtDeleteDoc()
			: base(true)
		{ }

		/// <summary>
		/// コマンド.
		/// </summary>
		public override string CommandText { get { return COMMAND; } }

		/// <summary>
		/// パラメータ生成用オブジェクト生成.
		/// </summary>
		protected override CDtDbmItemInfo NewParameters()
		{
			// Parameters starts with no object here, so callers assign one before executing.
			return null;
		}

		/// <summary>
		/// DBのパラメータを作成.
		/// </summary>
		protected override void CreateParameters()
		{
			// The parameter's type comes from the first slot of the column type table, so
			// DocumentId must stay the first Document column.
			ParameterAdd("@" + CDtCreateDocTable.Columns.DocumentId, CDtCreateDocTable.COLUMNES_TYPE[0]);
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

			// Slot 0 is the only parameter declared in CreateParameters.
			dbParameters[0].Value = parameters.DocumentId;
		}
	}
}
