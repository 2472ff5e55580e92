/*
 * Deletes one Document row by its DocumentId with a single parameterized statement. The static
 * COMMAND initializer can use TABLE_NAME even though it is declared later, because a const is
 * fixed at compile time; a static readonly field would still be null at that point.
 */
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// ドキュメントテーブルを削除する.
    /// </summary>
    public class CDtDeleteDoc : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        /// <summary>ドキュメント削除クエリ.</summary>
        private static readonly string COMMAND = DaoUtility.WHERE(DaoUtility.DELETE(new StringBuilder(), TABLE_NAME))
            .Append(CDtCreateDocTable.Columns.DocumentId).Append("=@").Append(CDtCreateDocTable.Columns.DocumentId).ToString();

        /// <summary>ドキュメントテーブルの名前.</summary>
        private const string TABLE_NAME = "Document";

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CDtDeleteDoc() : base(true) { }

        /// <summary>
        ///  <see cref="CommandText"/> を取得する.
        /// </summary>
        /// <value><see cref="CommandText"/></value>
        public override string CommandText { get { return COMMAND; } }

        /// <summary>
        /// <see cref="CDtDbmItemInfo"/> のnew.
        /// </summary>
        /// <returns>null</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default parameter object exists, so the caller must assign Parameters; otherwise
            // SetDbParameters throws ArgumentNullException.
            return null;
        }

        /// <summary>
        /// パラメータ作成.
        /// </summary>
        protected override void CreateParameters()
        {
            // The DbType comes from the Document column-type table indexed by the DocumentId enum
            // value, so the parameter matches the column's declared type.
            ParameterAdd("@" + CDtCreateDocTable.Columns.DocumentId, CDtCreateDocTable.COLUMNES_TYPE[(int)CDtCreateDocTable.Columns.DocumentId]);
        }

        /// <summary>
        /// パラメータセット.
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション.</param>
        /// <param name="parameters">パラメータ.</param>
        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            if (dbParameters == null)
            {
                throw new System.ArgumentNullException("dbParameters");
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            // Index 0 is @DocumentId, the only parameter created.
            dbParameters[0].Value = parameters.DocumentId;
        }
    }
}
