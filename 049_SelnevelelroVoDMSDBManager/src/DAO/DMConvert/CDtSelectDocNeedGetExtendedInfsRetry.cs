/*
 * Pages through documents whose extended-info state is neither NotProcessed nor Unsupported,
 * mapping each row to a CDtInsertExtendedInfs.Param the same way as the first-pass query. Callers
 * fill Param.Limit and Param.Offset. CreateParameters declares @Limit then @Offset, and
 * SetDbParameters writes them by index in that same order. Read relies on the nine columns in
 * COMMAND staying in their listed order.
 */
using System;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Collections.ObjectModel;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using System.Data;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// 属性情報取得が必要なドキュメントを取得するクラスです。
    /// </summary>
    public class CDtSelectDocNeedGetExtendedInfsRetry : CDtDaoCommandQuery<CDtSelectDocNeedGetExtendedInfsRetry.Param, Collection<CDtInsertExtendedInfs.Param>>
    {
        #region テーブル名
        /// <summary>
        /// テーブル名
        /// </summary>
        private const string TABLE_NAME = "Document";
        #endregion
        #region コンストラクタ
        /// <summary>
        /// CDtSelectDocNeedGetExtendedInfsRetryを初期化します。
       /// </summary>
        public CDtSelectDocNeedGetExtendedInfsRetry() : base(false) { }
        #endregion

        public override string CommandText
        {
            get { return COMMAND; }
        }

        #region Parameter
        protected override CDtSelectDocNeedGetExtendedInfsRetry.Param NewParameters()
        {
            return new Param();
        }

        protected override void CreateParameters()
        {
            base.ParameterAdd("@Limit", System.Data.DbType.Int32);
            // Declared second, so it is index 1 in the collection; swapping these lines would swap
            // the values that SetDbParameters writes.
            base.ParameterAdd("@Offset", System.Data.DbType.Int32);
        }
        #endregion

        #region Property
        public DtExtendedInfoState SelectState
        {
            get;
            set;
        }

        /// <summary>
        /// 引数のパラメータをDbParameterCollectionにセットします。
        /// </summary>
        /// <param name="dbParameters">
        ///     CreateCommand()で生成したDbParameterCollection
        /// </param>
        /// <param name="parameters">パラメータの値をまとめたParam</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            //引数チェック
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            int index = 0;

            // Index 0 receives Limit and index 1 receives Offset. For example, Limit 50 with
            // Offset 100 skips the first 100 matching rows and returns up to the next 50.
            dbParameters[index++].Value = parameters.Limit;
            dbParameters[index++].Value = parameters.Offset;

            s_logger.LogDbParameters(this.GetType().Name, dbParameters);
        }
        #endregion

        #region Read
        protected override Collection<CDtInsertExtendedInfs.Param> Read(System.Data.Common.DbDataReader r)
        {
            //引数チェック
            if (r == null)
            {
                throw new System.ArgumentNullException("r");
            }

            Collection<CDtInsertExtendedInfs.Param> retList = new Collection<CDtInsertExtendedInfs.Param>();
            //結果セットには SQLで指定したカラムの順番に値が設定される
            while (r.Read())
            {
                CDtInsertExtendedInfs.Param param = new CDtInsertExtendedInfs.Param();
                param.DocumentId = r.GetInt64(0);
                // Joins the folder location from column 2 with the leaf name from column 1 into
                // one path.
                param.Path = System.IO.Path.Combine(r.GetString(2), r.GetString(1));
                param.FileExtension = r.GetString(3);
                param.Created = r.GetInt64(4);
                param.Modified = r.GetInt64(5);
                param.FileSize = r.GetInt64(6);
                param.FileAttributes = r.GetInt32(7);
                param.ExtendedInfs = new CDtExtendedInfo();
                // State comes back as the stored Int64 and is cast directly to
                // DtExtendedInfoState, so any stored value passes through unchanged.
                param.ExtendedInfs.State = (DtExtendedInfoState)r.GetInt64(8);
                retList.Add(param);
            }
            //戻り値
            return retList;
        }
        #endregion

        #region Private Method
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        private static readonly string COMMAND =
            DaoUtility.OFFSET(
            DaoUtility.LIMIT(
            DaoUtility.AND(
            DaoUtility.AND(
            DaoUtility.WHERE(
            DaoUtility.FROM(
            DaoUtility.SELECT(new System.Text.StringBuilder())
            .Append("d.").Append(CDtCreateDocTable.Columns.DocumentId).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.FileLeafName).Append(",")
            .Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.FileExtension).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.Created).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.Modified).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.FileSize).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.FileAttributes).Append(",")
            .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState))
          .Append("Document").Append(" d,")
          .Append("Folder").Append(" f"))
          .Append(" d.").Append(CDtCreateDocTable.Columns.FolderId).Append("=f.").Append(CDtCreateFolderTable.Columns.FolderId))
          .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("!=").Append((long)DtExtendedInfoState.Unsupported))
          .Append("d.").Append(CDtCreateDocTable.Columns.ExtendedInfoState).Append("!=").Append((long)DtExtendedInfoState.NotProcessed))
          .Append("@Limit"))
          .Append("@Offset")
          .ToString();
        #endregion

        #region パラメータクラス
        #region Param
        /// <summary>
        /// SQLのパラメータにセットする値をまとめたクラス
        /// </summary>
        public class Param
        {
            /// <summary>
            /// Param を初期化します。
            /// </summary>
            public Param()
            {
            }


            /// <summary>
            /// Maximum number of rows returned per call.
            /// </summary>
            public int Limit
            {
                get;
                set;
            }

            /// <summary>
            /// Number of matching rows skipped before the page starts; 0 gives the first page.
            /// </summary>
            public int Offset
            {
                get;
                set;
            }
        }
        #endregion
        #endregion
    }
}
