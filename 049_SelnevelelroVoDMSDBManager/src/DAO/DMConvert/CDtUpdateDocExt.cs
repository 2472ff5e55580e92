/*
 * Updates the extended information of one Document row selected by DocumentId. This covers the
 * annotation flag, page count, memo and its color, three classification fields, tag, author,
 * comment, the extended-info state, and search-normalized copies of the text fields. The SET list
 * is assembled once from nested per-column calls. CreateParameters declares twenty parameters
 * through a local helper that names and types each one from the column enum, and SetDbParameters
 * fills them by position in the same order. The search copies are computed here, so Param carries
 * only the plain text.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Ct = Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.CDtCreateDocTable.Columns;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
	/// <summary>
	///   Document の拡張情報更新.
	/// </summary>
	public class CDtUpdateDocExt : CDtDaoCommandNonQuery<CDtUpdateDocExt.Param>
	{
		private const string TABLE_NAME = "Document";

		private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

		/// <summary>
		/// The innermost call comes first, so the SET list runs from HasAnnotation to
		/// S_ConvertComment: nineteen columns joined by the explicit commas. Adding a column needs
		/// both another call and another separating comma.
		/// </summary>
		private static readonly String COMMAND
			= DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.AppendUpdateCol(DaoUtility.UPDATE_SET(new StringBuilder(), TABLE_NAME), Ct.HasAnnotation).Append(","), Ct.TotalPages).Append(","), Ct.HasMemo).Append(","), Ct.Memo).Append(","), Ct.MemoColor).Append(","), Ct.ConvertCategory1).Append(","), Ct.ConvertCategory2).Append(","), Ct.ConvertCategory3).Append(","), Ct.ConvertTag).Append(","), Ct.ConvertAuthor).Append(","), Ct.ConvertComment).Append(","), Ct.ExtendedInfoState).Append(","), Ct.S_Memo).Append(","), Ct.S_ConvertCategory1).Append(","), Ct.S_ConvertCategory2).Append(","), Ct.S_ConvertCategory3).Append(","), Ct.S_ConvertTag).Append(","), Ct.S_ConvertAuthor).Append(","), Ct.S_ConvertComment)
			.WHERE()
			.Append(Ct.DocumentId)
			.Append("=@").Append(Ct.DocumentId)
			.ToString();

		/// <summary>
		/// プロパティを指定して、生成.
		/// </summary>
		public CDtUpdateDocExt()
			: base(false)
		{
		}

		/// <summary>
		/// コマンド.
		/// </summary>
		public override string CommandText { get { return COMMAND; } }

		/// <summary>
		///   結果.
		/// </summary>
		public class Param
		{
			/// <summary>
			/// ドキュメントID.
			/// </summary>
			public long DocumentId { get; set; }

			/// <summary>
			/// アノテーションを持つかどうか.
			/// </summary>
			public bool? HasAnnotation { get; set; }

			/// <summary>
			/// ページ数.
			/// </summary>
			public long? TotalPages { get; set; }

			/// <summary>
			/// メモを持っているかどうか.
			/// </summary>
			public bool? HasMemo { get; set; }

			/// <summary>
			/// メモ.
			/// </summary>
			public string Memo { get; set; }

			/// <summary>
			/// メモ色.
			/// </summary>
			public string MemoColor { get; set; }

			/// <summary>
			/// 分類１.
			/// </summary>
			public string ConvertCategory1 { get; set; }

			/// <summary>
			/// 分類２.
			/// </summary>
			public string ConvertCategory2 { get; set; }

			/// <summary>
			/// 分類３.
			/// </summary>
			public string ConvertCategory3 { get; set; }

			/// <summary>
			/// Tag.
			/// </summary>
			public string ConvertTag { get; set; }

			/// <summary>
			/// 制作者.
			/// </summary>
			public string ConvertAuthor { get; set; }

			/// <summary>
			/// 備考.
			/// </summary>
			public string ConvertComment { get; set; }

			/// <summary>
			/// 拡張項目の取得状態.
			/// </summary>
			public DtExtendedInfoState ExtendedInfoState { get; set; }
		}

		/// <summary>
		/// パラメータ生成用オブジェクト生成.
		/// </summary>
		protected override Param NewParameters()
		{
			// A fresh Param has DocumentId 0 and every nullable or text field null until the
			// caller sets it.
			return new Param();
		}

		/// <summary>
		/// DBのパラメータを作成.
		/// </summary>
		protected override void CreateParameters()
		{
			// DocumentId is declared first although it comes last in the SQL. SetDbParameters
			// writes by index in this declaration order, so the two lists must change together.
			ParameterAdd(Ct.DocumentId);
			ParameterAdd(Ct.HasAnnotation);
			ParameterAdd(Ct.TotalPages);

			ParameterAdd(Ct.HasMemo);
			ParameterAdd(Ct.Memo);
			ParameterAdd(Ct.MemoColor);

			ParameterAdd(Ct.ConvertCategory1);
			ParameterAdd(Ct.ConvertCategory2);
			ParameterAdd(Ct.ConvertCategory3);
			ParameterAdd(Ct.ConvertTag);
			ParameterAdd(Ct.ConvertAuthor);
			ParameterAdd(Ct.ConvertComment);

			ParameterAdd(Ct.ExtendedInfoState);

			ParameterAdd(Ct.S_Memo);
			ParameterAdd(Ct.S_ConvertCategory1);
			ParameterAdd(Ct.S_ConvertCategory2);
			ParameterAdd(Ct.S_ConvertCategory3);
			ParameterAdd(Ct.S_ConvertTag);
			ParameterAdd(Ct.S_ConvertAuthor);
			ParameterAdd(Ct.S_ConvertComment);
		}

		/// <summary>
		/// 列を指定してDBのパラメータを追加.
		/// </summary>
		private void ParameterAdd(Ct val)
		{
			// Concatenating the enum yields its member name, so Ct.Memo gives "@Memo". Its integer
			// value selects the DbType, so the Columns enum must follow the order of
			// COLUMNES_TYPE.
			base.ParameterAdd("@" + val, DT[(int)val]);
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

			// Slot 0 is DocumentId and slot 19 is S_ConvertComment, the same order as
			// CreateParameters.
			int i = 0;
			dbParameters[i++].Value = parameters.DocumentId;				// @DocumentId
			// A null bool? or long? boxes to a null reference, so unset values reach the parameter
			// as null.
			dbParameters[i++].Value = parameters.HasAnnotation;				// @HasAnnotation
			dbParameters[i++].Value = parameters.TotalPages;				// @TotalPages
			dbParameters[i++].Value = parameters.HasMemo;					// @HasMemo
			dbParameters[i++].Value = parameters.Memo;						// @Memo
			dbParameters[i++].Value = parameters.MemoColor;					// @MemoColor
			dbParameters[i++].Value = parameters.ConvertCategory1;			// @ConvertCategory1
			dbParameters[i++].Value = parameters.ConvertCategory2;			// @ConvertCategory2
			dbParameters[i++].Value = parameters.ConvertCategory3;			// @ConvertCategory3
			dbParameters[i++].Value = parameters.ConvertTag;				// @ConvertTag
			dbParameters[i++].Value = parameters.ConvertAuthor;				// @ConvertAuthor
			dbParameters[i++].Value = parameters.ConvertComment;			// @ConvertComment
			// The enum value is passed as is, typed by the DbType declared for ExtendedInfoState.
			dbParameters[i++].Value = parameters.ExtendedInfoState;			// @ExtendedInfoState
			// Each search column is derived from its plain counterpart at update time, so this
			// command cannot let the two drift apart.
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.Memo); // @S_Memo
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertCategory1);// @S_ConvertCategory1
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertCategory2);// @S_ConvertCategory2
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertCategory3);// @S_ConvertCategory3
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertTag);	// @S_ConvertTag
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertAuthor);// @S_ConvertAuthor
			dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ConvertComment);// @S_ConvertComment
		}
	}
}
