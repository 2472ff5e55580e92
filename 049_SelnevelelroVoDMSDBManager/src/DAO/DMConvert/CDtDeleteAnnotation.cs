/*
 * Deletes every Annotation row for one document id. The parameter is a plain long: NewParameters
 * gives -1 as the default, CreateParameters declares @DocumentId, and SetDbParameters writes the
 * value before the statement held in COMMAND runs.
 */
using System;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System.Data.Common;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// 注釈ファイル削除クラスです。
    /// </summary>
    public class CDtDeleteAnnotation : CDtDaoCommandNonQuery<long>
    {
        #region テーブル名
        /// <summary>
        /// テーブル名
        /// </summary>
        private const string TABLE_NAME = "Annotation";
        #endregion
        #region コンストラクタ
        /// <summary>
        /// CDtDeleteAnnotationを初期化します。
       /// </summary>
        public CDtDeleteAnnotation() : base(false) { }
        #endregion
        #region Property

        /// <summary>
        /// SQL文を返します
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
        #endregion

        #region Parameter
        /// <summary>
        /// パラメータクラスを作成します
        /// </summary>
        protected override long NewParameters()
        {
            // The id stays at -1 until the caller supplies a real one.
            return -1;
        }
        protected override void CreateParameters()
        {
            // The parameter's DbType is taken from the first entry of the annotation table's
            // column types.
            base.ParameterAdd("@" + CDtCreateAnnotationTable.Columns.DocumentId, AT[0]);
        }
        #endregion

        #region SetDbParameters
        #region Find

        /// <summary>
        /// 引数のパラメータをDbParameterCollectionにセットします。
       /// </summary>
        /// <param name="dbParameters">
        ///     CreateCommand()で生成したDbParameterCollection
        /// </param>
        /// <param name="parameters">引数のパラメータ</param>
        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, long parameters)
        {
            //引数チェック
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }

            int index = 0;

            // Position 0 is the single @DocumentId parameter declared in CreateParameters.
            dbParameters[index++].Value = parameters;

            s_logger.LogDbParameters(this.GetType().Name, dbParameters);
        }
        #endregion
        #endregion

        #region Private Method
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        private static readonly System.Data.DbType[] AT = CDtCreateAnnotationTable.COLUMNES_TYPE;
        private static readonly string COMMAND
            = DaoUtility.WHERE(DaoUtility.DELETE(new System.Text.StringBuilder(), TABLE_NAME))
            .Append(CDtCreateAnnotationTable.Columns.DocumentId)
            .Append("=")
            .Append("@").Append(CDtCreateAnnotationTable.Columns.DocumentId)
            .Append(";").ToString();
        #endregion
    }
}
