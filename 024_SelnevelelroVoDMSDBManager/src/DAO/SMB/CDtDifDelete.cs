/*
 * Holds one fixed multi-statement SQL text that removes live rows no longer present in the temp
 * crawl tables. A document is removed when its folder location and file name pair exists in Folder
 * and Document but not in TempFolder and TempDocument; its Annotation and Thumbnail rows go first,
 * then the Document row. Folders whose location is absent from TempFolder are deleted next.
 * Finally, documents whose folder row no longer exists are removed together with their annotations
 * and thumbnails.
 */
namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
	using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

	using System.Text;

	/// <summary>
	/// 差分クロール削除処理クラス
	/// </summary>
	public class CDtDifDelete : CDtDaoCommandNonQuery
	{
		/// <summary>
		/// <see cref="CDtDifDelete"/> クラスの新しいインスタンスを初期化する。
		/// </summary>
		public CDtDifDelete()
			: base(false)
		{
		}

		/// <summary>
		/// SQL文を取得する。
		/// </summary>
		public override string CommandText
		{
			get
			{
				// The text is built once by the static initializers and returned unchanged. The
				// delDoc subquery joins Document, so the Document delete must follow the
				// Annotation and Thumbnail deletes; otherwise those would find no matching ids.
				// Because pairs are compared, a file moved from folder /a to /b counts as deleted
				// at /a. The delDoc2 statements run after the Folder delete to catch documents
				// orphaned by it.
				return COMMAND;
			}
		}

		/// <summary>SQL文作成途中のドキュメント情報削除用Where句</summary>
		private static readonly StringBuilder delDoc = new StringBuilder().SELECT().Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).
				FROM().Append("Folder").Append(" f,").Append("Document").Append(" d,").Append("(").
				SELECT().Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName).
				FROM().Append("Folder").Append(" f,").Append("Document").Append(" d").
				WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).
				EXCEPT().
				SELECT().Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",d.").Append(CDtCreateFolderTable.Columns.FileLeafName).
				FROM().Append("TempFolder").Append(" f,").Append("TempDocument").Append(" d").
				WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).Append(") t ").
				WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).
				AND().Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).
				AND().Append(" d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append("=t.").Append(CDtCreateDocTable.Columns.FileLeafName);

		/// <summary>SQL文作成途中のドキュメント情報削除用Where句</summary>
		private static readonly StringBuilder delDoc2 = new StringBuilder().SELECT().Append(CDtCreateDocTable.Columns.DocumentId).
		FROM().Append("Document").Append(" d").LEFT().OUTER().JOIN().Append("Folder").Append(" f").
		ON().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).
		WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId).IS_NULL();

		/// <summary>SQL文</summary>
		private static readonly string COMMAND = new StringBuilder().
				DELETE("Annotation").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc).Append(");").
				DELETE("Thumbnail").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc).Append(");").
				DELETE("Document").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc).Append(");").
				DELETE("Folder").WHERE().Append(CDtCreateFolderTable.Columns.FolderId).IN().Append("(").
				SELECT().Append("f.").Append(CDtCreateFolderTable.Columns.FolderId).
				FROM().Append("Folder").Append(" f,").Append("(").
				SELECT().Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).FROM().Append("Folder").
				EXCEPT().
				SELECT().Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).FROM().Append("TempFolder").Append(") t").
				WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=t.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).
				Append(");").
				DELETE("Annotation").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc2).Append(");").
				DELETE("Thumbnail").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc2).Append(");").
				DELETE("Document").WHERE().Append(CDtCreateDocTable.Columns.DocumentId).IN().Append("(").Append(delDoc2).Append(");").
				ToString();
	}
}
