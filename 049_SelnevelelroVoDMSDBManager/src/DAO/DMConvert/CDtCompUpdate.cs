/*
 * Compares a document's stored size and modification time with the incoming values and rewrites
 * its Document row only when either differs. It runs a lookup by folder path and file name, then,
 * if needed, a full-row update on the same connection.
 */
using System.Data.Common;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.DAO;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
	/// <summary>
	///  Documentのサイズ、更新日時を取得する.
	/// </summary>
	public class CDtCompUpdate : CDtDaoCommandMulti<CDtDbmItemInfo, int>
	{
		/// <summary>
		/// Documentのサイズ、更新日時を取得.
		/// </summary>
		private CDtSelectCompDoc m_comp = new CDtSelectCompDoc();

		/// <summary>
		/// Documentの更新.
		/// </summary>
		private CDtUpdateDoc m_update = new CDtUpdateDoc();

		/// <summary>
		/// プロパティを指定して、生成.
		/// </summary>
		public CDtCompUpdate()
			: base(false)
		{
		}

		/// <summary>
		/// パラメータ生成用オブジェクト生成.
		/// </summary>
		protected override CDtDbmItemInfo NewParameters()
		{
			return null;
		}

		/// <summary>
		/// 実行の詳細.
		/// </summary>
		protected override int AbstruactExecute(DbConnection con)
		{
			// Only the folder part of the location is the lookup key; the leaf name is passed
			// separately.
			m_comp.Parameters.Path = Path.GetDirectoryName(Parameters.EncodedAbsLocation);
			m_comp.Parameters.Name = Parameters.FileLeafName;
			CDtDbmItemInfo r = InternalExecuteInnerCmd<CDtSelectCompDoc.Param, CDtDbmItemInfo>(con, m_comp);
			// Both values must match to skip the update. A newer Modified with the same size still
			// updates, and 0 means nothing was written.
			if (r.Modified == this.Parameters.Modified && r.FileSize == this.Parameters.FileSize)
			{
				return 0;
			}
			else
			{
				// 更新
				m_update.Parameters = this.Parameters;
				// The update is keyed by DocumentId, which the lookup never checks, so Parameters
				// must carry it.
				return InternalExecuteInnerCmd<CDtDbmItemInfo, int>(con, m_update);
			}
		}
	}
}
