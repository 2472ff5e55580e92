/*
 * Updates HasAnnotation, TotalPages and ExtendedInfoState of one Document row, matched by
 * DocumentId, with a single parameterized statement. CreateParameters creates four named
 * parameters whose types come from the Document column-type table. SetDbParameters then fills them
 * by position from a Param, so both methods must list the columns in the same order. The
 * placeholder names in COMMAND and the parameter names are built from the same enum members, which
 * keeps them matching.
 */
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CUtil = Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// アノテーションの有無を更新するクラス.
    /// </summary>
    public class CDtUpdateDocExt : CDtDaoCommandNonQuery<CDtUpdateDocExt.Param>
    {
        /// <summary>アノテーションの有無、トータルページ数を更新する.</summary>
        private static readonly string COMMAND = DaoUtility.WHERE(DaoUtility.UPDATE_SET(new StringBuilder(), TABLE_NAME)
            .Append(CDtCreateDocTable.Columns.HasAnnotation)
            .Append("=@").Append(CDtCreateDocTable.Columns.HasAnnotation)
            .Append(",").Append(CDtCreateDocTable.Columns.TotalPages)
            .Append("=@").Append(CDtCreateDocTable.Columns.TotalPages)
            .Append(",").Append(CDtCreateDocTable.Columns.ExtendedInfoState)
            .Append("=@").Append(CDtCreateDocTable.Columns.ExtendedInfoState))
            .Append(CDtCreateDocTable.Columns.DocumentId)
            .Append("=@").Append(CDtCreateDocTable.Columns.DocumentId).ToString();

        /// <summary>テーブル名.</summary>
        private const string TABLE_NAME = "Document";

        /// <summary>型情報.</summary>
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtUpdateDocExt() : base(false) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// <see cref="CDtUpdateDocExt.Param"/>のnew.
        /// </summary>
        /// <returns><see cref="CDtUpdateDocExt.Param"/>のnewとなります.</returns>
        protected override CDtUpdateDocExt.Param NewParameters()
        {
            // A fresh Param has DocumentId 0, HasAnnotation and TotalPages null, and the default
            // ExtendedInfoState, so the caller sets the values before execution.
            return new CDtUpdateDocExt.Param();
        }

        /// <summary>
        /// パラメータ作成.
        /// </summary>
        protected override void CreateParameters()
        {
            // This order (DocumentId, HasAnnotation, TotalPages, ExtendedInfoState) fixes the
            // indexes SetDbParameters writes to, and it differs from the column order in the SQL
            // text.
            ParameterAdd(CDtCreateDocTable.Columns.DocumentId);
            ParameterAdd(CDtCreateDocTable.Columns.HasAnnotation);
            ParameterAdd(CDtCreateDocTable.Columns.TotalPages);
            ParameterAdd(CDtCreateDocTable.Columns.ExtendedInfoState);
        }

        private void ParameterAdd(CDtCreateDocTable.Columns val)
        {
            ParameterAdd("@"+val, DT[(int)val]);
        }

        /// <summary>
        /// パラメータセット.
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション.</param>
        /// <param name="parameters">パラメータ.</param>
        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, CDtUpdateDocExt.Param parameters)
        {
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            // The running index must follow CreateParameters exactly; reordering one method
            // without the other puts values into the wrong parameters.
            int i = 0;
            dbParameters[i++].Value = parameters.DocumentId;
            // HasAnnotation and TotalPages are nullable, so a null is assigned as the parameter
            // value when the caller leaves them unset.
            dbParameters[i++].Value = parameters.HasAnnotation;
            dbParameters[i++].Value = parameters.TotalPages;
            // The enum value is assigned as it is, under the DbType chosen for that column.
            dbParameters[i++].Value = parameters.ExtendedInfoState;
        }

        /// <summary>
        /// アノテーションの有無、トータルページ数 更新パラメータ.
        /// </summary>
        public class Param
        {
            /// <summary>ドキュメントIdを取得または設定する.</summary>
            /// <value>ドキュメントId.</value>
            public long DocumentId { get; set; }

            /// <summary>アノテーションの有無を取得または設定する.</summary>
            /// <value>アノテーションの有無.</value>
            public Nullable<bool> HasAnnotation { get; set; }

            /// <summary>トータルページ数を取得または設定する.</summary>
            /// <value>トータルページ数.</value>
            public Nullable<long> TotalPages { get; set; }

            /// <summary>拡張情報登録を取得または設定する.</summary>
            /// <value>拡張情報登録.</value>
            public CUtil.DtExtendedInfoState ExtendedInfoState { get; set; }
        }
    }
}
