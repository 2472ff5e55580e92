/*
 * Builds and runs a text search over folders and documents under one cabinet path, then turns each
 * result row into an item object. The constructor bakes the SQL for a fixed number of search terms
 * and an item type into the command, and registers one LIKE parameter per term. SetDbParameters
 * then fills the path and term values by position. Read walks the combined result set, where the
 * value in column 0 tells whether a row is a folder or a document.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.Utility;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{

	/// <summary>
	/// A command that takes a Param and returns one OutParam per matching row; an instance is tied
	/// to the term count and search type given to its constructor.
	/// </summary>
	public class CDtSimpleSearch : CDtDaoCommandQuery<CDtSimpleSearch.Param, IList<CDtSimpleSearch.OutParam>>
	{
		public class Param
		{
			/// <summary>
			/// Not read by the code shown here.
			/// </summary>
			public IList<CDtItemProperty> RequestingProperties{ get; set; }
			/// <summary>
			/// Passed to every SetItem* call in Read to decide how each column value is stored on
			/// the item.
			/// </summary>
			public CDtCabinetItemPropertyDefinition ItemPropertyDefinition{ get; set; }
			/// <summary>
			/// Cabinet path whose folder and all folders below it are searched; converted to a
			/// local path before binding.
			/// </summary>
			public String Path { get; set; }
			/// <summary>
			/// Must hold at least as many entries as the term count passed to the constructor,
			/// since SetDbParameters indexes it from 0 up to that count.
			/// </summary>
			public String[] SearchList { get; set; }
		}

		public class OutParam
		{
			/// <summary>
			/// -1 for folder rows, otherwise the document's id.
			/// </summary>
			public Int64 DocumentId { get; set; }
			public Boolean? HasAnnotation { get; set; }
			/// <summary>
			/// Always 4 for folder rows, which the folder query hard-codes.
			/// </summary>
			public DtExtendedInfoState ExtendedInfoState { get; set; }
			public CDtItem Item { get; set; }
		}

		private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");
		/// <summary>
		/// Column index of the folder's EncodedAbsLocation in both query branches: the document
		/// branch puts it right after every CDtCreateDocTable.COLUMNES column, and the folder
		/// branch must list the same number of columns before it for the UNION to line up.
		/// </summary>
		private static readonly Int32 ENCODED_ABS_LOCATION_INDEX = CDtCreateDocTable.COLUMNES.Length;

		private Int32 m_searchTextCount;

		/// <summary>
		/// The SQL is built before the base constructor runs, so the term count and type cannot
		/// change after construction.
		/// </summary>
		public CDtSimpleSearch(Int32 searchTextCount, DtSearchItemTypeValue searchType)
			: base(false, createSQL(searchTextCount, searchType))
		{
			m_searchTextCount = searchTextCount;
			// Adds the per-term parameters after the base setup, so they follow the two location
			// parameters; SetDbParameters relies on that order when it writes index 2 + i.
			CreateParametersVar();
		}

		public override string CommandText
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// NONE and ALL give the document query UNION the folder query, DOCUMENT gives only the
		/// document query, and FOLDER gives only the folder query. Any other value leaves the
		/// builder empty.
		/// </summary>
		private static string createSQL(Int32 searchTextCount, DtSearchItemTypeValue searchType)
		{
			StringBuilder strb = new StringBuilder();

			switch (searchType)
			{
				case DtSearchItemTypeValue.NONE:
				case DtSearchItemTypeValue.DOCUMENT:
				case DtSearchItemTypeValue.ALL:
					strb.Append(createSQLDocument(searchTextCount));
					break;
				default:
					break;
			}

			if (searchType == DtSearchItemTypeValue.NONE ||
				searchType == DtSearchItemTypeValue.ALL)
			{
				// The UNION goes in only when both halves are appended, so a single-branch search
				// stays a plain SELECT.
				strb.UNION();
			}

			switch (searchType)
			{
				case DtSearchItemTypeValue.NONE:
				case DtSearchItemTypeValue.FOLDER:
				case DtSearchItemTypeValue.ALL:
					strb.Append(createSQLFolder(searchTextCount));
					break;
				default:
					break;
			}
			return strb.ToString();

		}

		/// <summary>
		/// Selects every document column plus the parent folder's location and a null FolderColor,
		/// so the row has the same shape as a folder row. A document matches when its folder is the
		/// search path itself or any folder below it, when its attributes have neither bit value 2
		/// nor 1024 set, when it is not Thumbs.db and not one of the listed extensions (both
		/// compared case-insensitively), and when its ExtendedInfoState is neither 1 nor 131072.
		/// </summary>
		private static StringBuilder createSQLDocument(Int32 searchTextCount)
		{
			StringBuilder strb = new StringBuilder();
			strb.SELECT().AppendCols("d.", CDtCreateDocTable.COLUMNES).
				Append(",f.").
				Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).
				Append(",null as ").
				Append(CDtCreateFolderTable.Columns.FolderColor).
			FROM().Append("Folder").Append(" f,").Append("Document").Append(" d").
			WHERE().Append(" f.").Append(CDtCreateFolderTable.Columns.FolderId)
				.Append("=d.").Append(CDtCreateDocTable.Columns.FolderId).
				AND().
				Append("(").
				Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append("=@").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
				.OR().Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
				.LIKE().Append("@LIKE_").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" ESCAPE '@' ").
				Append(")")
				.AND().Append(" d. ").Append(CDtCreateDocTable.Columns.FileAttributes).Append(" &  ").Append(2).Append(" = 0 ")
				.AND().Append(" d. ").Append(CDtCreateDocTable.Columns.FileAttributes).Append(" &  ").Append(1024).Append(" = 0 ")
				.AND().Append(" d. ").Append(CDtCreateDocTable.Columns.FileLeafName).Append(" COLLATE NOCASE ").Append(" != ").Append("'Thumbs.db'")
				.AND().Append("d.").Append(CDtCreateDocTable.Columns.FileExtension).Append(" COLLATE NOCASE ")
				.NOT_IN().Append("(").Append("'tmp','~lock','iwaefo','iwr','iwu','iwn','iwx'").Append(")")


				.AND().Append("  d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append(" != ").Append(1)
				.AND().Append("  d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append(" != ").Append(131072)
				.AND().Append("d.").Append(CDtCreateDocTable.Columns.DocumentId)
				.IN().Append("(");
			// The per-term subqueries are joined with INTERSECT, so a document must match every
			// term. With two terms the list becomes "(SELECT * FROM (...@LIKE_STRING0...)
			// INTERSECT SELECT * FROM (...@LIKE_STRING1...))". With zero terms nothing is written
			// between the parentheses.
			string sep = string.Empty;
			for (int i = 0; i < searchTextCount; i++)
			{
				strb.Append(sep).Append(createSQLDocumnetIN(i));
				sep = " INTERSECT ";
			}
			strb.Append(")");

			return strb;
		}

		/// <summary>
		/// Returns the ids of documents that match term i in any searchable document column, in an
		/// annotation's text, or in a user index value whose type is System.String. UNION merges
		/// the three sources, so each id appears once. Every LIKE uses the S_ columns and declares
		/// '@' as its escape character.
		/// </summary>
		private static StringBuilder createSQLDocumnetIN(Int32 i)
		{
			return
			new StringBuilder().SELECT().Append("*")
				.FROM().Append("(")
					.SELECT().Append(CDtCreateDocTable.Columns.DocumentId)
					.FROM().Append("Document").Append(" d")
					.WHERE().Append("d.").Append(CDtCreateDocTable.Columns.S_FileLeafName)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_FileExtension)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_Memo)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertCategory1)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertCategory2)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertCategory3)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertTag)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertAuthor)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
					.OR().Append("d.").Append(CDtCreateDocTable.Columns.S_ConvertComment)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
				.UNION().SELECT().Append(CDtCreateAnnotationTable.Columns.DocumentId)
					.FROM().Append("Annotation")
					.WHERE().Append(CDtCreateAnnotationTable.Columns.S_Annotation)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
				.UNION().SELECT().Append(CDtCreateUserIndexTable.Columns.DocumentId)
					.FROM().Append("UserIndex")
					.WHERE().Append(CDtCreateUserIndexTable.Columns.Type)
						.Append(" = 'System.String'")
					.AND().Append(CDtCreateUserIndexTable.Columns.S_Value)
						.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ")
				.Append(")");
		}
		/// <summary>
		/// Produces folder rows in the same column order as document rows. -1 stands in for
		/// DocumentId, 4 for ExtendedInfoState, and null for every document-only column, while
		/// EncodedAbsLocation and FolderColor come last. Only the LIKE pattern on the location is
		/// used, so the search folder itself is never returned, only folders below it.
		/// </summary>
		private static StringBuilder createSQLFolder(Int32 searchTextCount)
		{
			StringBuilder strb =
				new StringBuilder().SELECT().Append(-1L).Append(" as ").Append(CDtCreateDocTable.Columns.DocumentId).Append(",f.").
					Append(CDtCreateFolderTable.Columns.FolderId).Append(",f.").
					Append(CDtCreateFolderTable.Columns.FileLeafName).Append(",f.").
					Append(CDtCreateFolderTable.Columns.Name).Append(", null as ").
					Append(CDtCreateDocTable.Columns.FileExtension).Append(",f.").
					Append(CDtCreateFolderTable.Columns.FileAttributes).Append(", null as ").
					Append(CDtCreateDocTable.Columns.FileSize).Append(",f.").
					Append(CDtCreateFolderTable.Columns.Created).Append(",f.").
					Append(CDtCreateFolderTable.Columns.Modified).Append(", null as ").
					Append(CDtCreateDocTable.Columns.HasAnnotation).Append(", null as ").
					Append(CDtCreateDocTable.Columns.TotalPages).Append(", null as ").
					Append(CDtCreateDocTable.Columns.HasMemo).Append(", null as ").
					Append(CDtCreateDocTable.Columns.Memo).Append(", null as ").
					Append(CDtCreateDocTable.Columns.MemoColor).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertCategory1).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertCategory2).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertCategory3).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertTag).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertAuthor).Append(", null as ").
					Append(CDtCreateDocTable.Columns.ConvertComment).Append(",").
					Append(4L).Append(" as ").
					Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append(",f.").
					Append(CDtCreateFolderTable.Columns.S_FileLeafName).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_FileExtension).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_Memo).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertCategory1).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertCategory2).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertCategory3).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertTag).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertAuthor).Append(", null as ").
					Append(CDtCreateDocTable.Columns.S_ConvertComment).Append(",").
					Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",").
					Append("f.").Append(CDtCreateFolderTable.Columns.FolderColor).Append("").
					FROM().Append("Folder").Append(" f").
					WHERE().Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation)
					.LIKE().Append("@LIKE_").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" ESCAPE '@' ")
				.AND().Append(" f. ").Append(CDtCreateFolderTable.Columns.FileAttributes).Append(" &  ").Append(2).Append(" = 0 ")
				.AND().Append(" f. ").Append(CDtCreateFolderTable.Columns.FileAttributes).Append(" &  ").Append(1024).Append(" = 0 ");

			// Each term is ANDed on the folder's S_FileLeafName, so a folder is returned only when
			// its name contains every term.
			for (int i = 0; i < searchTextCount; i++)
			{
				strb.AND().Append("f.").Append(CDtCreateFolderTable.Columns.S_FileLeafName)
					.LIKE().Append("@LIKE_STRING").Append(i).Append(" ESCAPE '@' ");
			}
			return strb;
		}
		protected override Param NewParameters()
		{
			return new Param();
		}

		protected override void CreateParameters()
		{
			// Bound at index 0 to the exact folder path, and used only by the document query.
			this.ParameterAdd("@" + CDtCreateFolderTable.Columns.EncodedAbsLocation, System.Data.DbType.String);
			// Bound at index 1 to the "path\%" pattern used by both queries.
			this.ParameterAdd("@LIKE_" + CDtCreateFolderTable.Columns.EncodedAbsLocation, System.Data.DbType.String);
		}

		private void CreateParametersVar()
		{
			for (Int32 i = 0; i < m_searchTextCount; i++)
			{
				this.ParameterAdd("@LIKE_STRING" + i, System.Data.DbType.String);
			}
		}
		/// <summary>
		/// Binds values by index rather than name, so the order in which parameters are added has
		/// to stay: exact path, path pattern, then one entry per term. A null collection or a null
		/// Param leaves every value unset.
		/// </summary>
		protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
		{
			if (dbParameters == null)
			{
				return;
			}

			if (parameters == null)
			{
				return;
			}

			//---------> Pathを編集する
			String path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(parameters.Path);
			// Two characters: a volume separator followed by a directory separator, such as ":\"
			// on Windows.
			String volumeSeparatorStr = new String(new char[] { Path.VolumeSeparatorChar, Path.DirectorySeparatorChar });
			if (path != null && path.EndsWith(volumeSeparatorStr, StringComparison.CurrentCulture))
			{
				// Drops only the trailing directory separator from a root path. For example, "C:\"
				// becomes "C:", and the pattern below then becomes "C:\%" rather than "C:\\%".
				path = path.Remove(path.Length - 1);
			}
			dbParameters[0].Value = path;
			String escapedPath = CDtQueryCreater.EscapeValueLIKE(path);
			// Turns "C:\Docs" into "C:\Docs\%", which matches every folder location below C:\Docs
			// at any depth.
			dbParameters[1].Value = (escapedPath + "\\%");


			//---------> 検索語を編集する
			for (int i = 0; i < m_searchTextCount; i++)
			{
				// The term is normalized the same way as the S_ columns it is compared with, then
				// escaped so that any LIKE wildcard characters in it match literally.
				string w_value = CIwString.ToSearchNormalize(parameters.SearchList[i]);

				w_value = CDtQueryCreater.EscapeValueLIKE(w_value);
				// Wrapping the term in % makes it match anywhere in the value; for example, "plan"
				// becomes "%plan%".
				dbParameters[2 + i].Value = "%" + w_value + "%";
			}
		}

		protected override IList<OutParam> Read(DbDataReader r)
		{
			// The end entry sits in finally so it is logged even when reading throws.
			s_logger.LogComment(2u, "CDtSimpleSearch: Start Read");
			try
			{
				return Read(r, Parameters.ItemPropertyDefinition);
			}
			finally
			{
				s_logger.LogComment(2u, "CDtSimpleSearch: End Read");
			}
		}

		/// <summary>
		/// Kept static and internal so rows of the same layout can be read with any property
		/// definition. A null reader throws, and the result list is empty when there are no rows.
		/// </summary>
		internal static IList<OutParam> Read(DbDataReader r, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
		{
			if (r == null)
			{
				throw new ArgumentNullException("r");
			}

			var pd = i_itemPropertyDefinition;

			IList<OutParam> result = new List<OutParam>();


			while (r.Read())
			{
				CDtItem item = null;

				Int64 documentId = r.GetInt64(0);
				// Read before the branch because both folder and document rows carry the location
				// at this index.
				String encodedAbsLocation = r.GetString(ENCODED_ABS_LOCATION_INDEX);
				String fileLeafName = r.GetString(2);

				String location = null;

				// -1 in column 0 marks a row from the folder query; its location is the folder's
				// own path.
				if (documentId == -1L)
				{
					location = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(encodedAbsLocation);
					item = new CDtFolderItem(location);
				}
				else
				{
					// A document's location is its folder path joined with its file name. Because
					// the variable is overwritten, the EncodedAbsLocation property below holds the
					// full file path.
					encodedAbsLocation = System.IO.Path.Combine(encodedAbsLocation, fileLeafName);
					location = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(encodedAbsLocation);
					item = new CDtFileItem(location);
				}

				// Built from the location string's hash code, so two rows with the same location
				// get the same id string.
				String iId = location.GetHashCode().ToString(CultureInfo.InvariantCulture);
				CDtDbmUtility.SetItemBasicProperties(item, iId, "Selnevel.elroVo.Id", pd);
				CDtDbmUtility.SetItemBasicProperties(item, encodedAbsLocation, "Selnevel.elroVo.EncodedAbsLocation", pd);
				CDtDbmUtility.SetItemBasicProperties(item, location, "Selnevel.elroVo.Location", pd);
				CDtDbmUtility.SetItemBasicProperties(item, fileLeafName, "Selnevel.elroVo.FileLeafName", pd);
				{
					// Columns are read in the order the queries list them: 3 Name, 4
					// FileExtension, 5 FileAttributes (skipped), 6 FileSize, 7 Created, 8
					// Modified, 9 HasAnnotation, and so on up to 19 ConvertComment. Null columns
					// are skipped, which is how folder rows leave document-only properties unset.
					Int32 readerCnt = 3;
					if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemBasicProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.Name", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemBasicProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.FileExtension", pd); }
					readerCnt++; readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemBasicProperties(item, r.GetInt64(readerCnt), "Selnevel.elroVo.FileSize", pd); }
					// Created and Modified are stored as Windows file-time ticks and are read as
					// UTC.
					readerCnt++; if (!r.IsDBNull(readerCnt)) { DateTime created = DateTime.FromFileTimeUtc(r.GetInt64(readerCnt)); CDtDbmUtility.SetItemBasicProperties(item, created, "Selnevel.elroVo.Created", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { DateTime modified = DateTime.FromFileTimeUtc(r.GetInt64(readerCnt)); CDtDbmUtility.SetItemBasicProperties(item, modified, "Selnevel.elroVo.Modified", pd); }
					Boolean? hasAnnotation = null;
					readerCnt++; if (!r.IsDBNull(readerCnt)) { hasAnnotation = r.GetBoolean(readerCnt); CDtDbmUtility.SetItemExtendProperties(item, hasAnnotation.Value, "Selnevel.elroVo.HasAnnotation", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetInt64(readerCnt), "Selnevel.elroVo.TotalPages", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetBoolean(readerCnt), "Selnevel.elroVo.HasMemo", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.Memo", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { Color? memoColor = CDtDbmUtility.ColorFromArgb(r.GetString(readerCnt)); CDtDbmUtility.SetItemExtendProperties(item, memoColor, "Selnevel.elroVo.MemoColor", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertCategory1", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertCategory2", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertCategory3", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertTag", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertAuthor", pd); }
					readerCnt++; if (!r.IsDBNull(readerCnt)) { CDtDbmUtility.SetItemExtendProperties(item, r.GetString(readerCnt), "Selnevel.elroVo.ConvertComment", pd); }
					readerCnt++;
					// Read without a null check; folder rows supply the literal 4 here.
					DtExtendedInfoState extendedInfoState = (DtExtendedInfoState)r.GetInt32(readerCnt);
					readerCnt++;
					// Jumps past the S_ search columns, which Read does not use; the next
					// increment lands on FolderColor, the column right after EncodedAbsLocation.
					readerCnt = ENCODED_ABS_LOCATION_INDEX;
					readerCnt++;
					//FolderColor
					{
						// Document rows select a null FolderColor, so only folder rows get this
						// property.
						if (!r.IsDBNull(readerCnt)) { Color? folderColor = CDtDbmUtility.ColorFromArgb(r.GetString(readerCnt)); CDtDbmUtility.SetItemExtendProperties(item, folderColor, "Selnevel.elroVo.FolderColor", pd); }
						readerCnt++;
					}
					OutParam oParam = new OutParam() { DocumentId = documentId, HasAnnotation = hasAnnotation, ExtendedInfoState = extendedInfoState, Item = item };
					result.Add(oParam);
				}
			}
			return result;
		}
	}
}
