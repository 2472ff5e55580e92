/*
 * Writes new values into an existing Document row, found by its DocumentId. The SQL text is built
 * once, statically. It is an UPDATE of the Document table whose SET list comes from the Document
 * column array with 1 as the starting argument, followed by a WHERE on DocumentId = @DocumentId.
 * CreateParameters registers one parameter per Document column in column order. SetDbParameters
 * then fills them by position from a CDtDbmItemInfo, so these methods and the arrays in
 * CDtCreateDocTable have to stay in one order.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// UpdateDoc
    /// </summary>
    public class CDtUpdateDoc :
                 CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region Definions
        /// <summary>
        /// Table名
        /// </summary>
        private const string TABLE_NAME = CDtCreateDocTable.TABLE_NAME;
        #endregion
        #region Constructor
        /// <summary>
        /// Construct
        /// </summary>
        public CDtUpdateDoc()
            : base(false)
        {
        }
        #endregion
        #region Define DbCommand
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// ドキュメント列
        /// </summary>
        private static readonly string[] D = CDtCreateDocTable.COLUMNES;
        /// <summary>
        /// ドキュメントの型
        /// </summary>
        private static readonly System.Data.DbType[] DT = CDtCreateDocTable.COLUMNES_TYPE;
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// CommandText
        /// </summary>
        public override string CommandText { get { return COMMAND; } }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// NewParameters
        /// </summary>
        /// <returns></returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // Returns null instead of a new CDtDbmItemInfo, so this command supplies no default
            // parameter object of its own.
            return null;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// InternalCreateParameters
        /// </summary>
        protected override void CreateParameters()
        {
            for (int i = 0; i < D.Length; i++)
            {
                // Each name is "@" plus the column name, with the DbType at the same index. For
                // example, index 0 gives "@DocumentId" as Int64 and index 2 gives "@FileLeafName"
                // as String; fourteen parameters result in all.
                ParameterAdd("@" + D[i], DT[i]);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SetDbParameters
        /// </summary>
        /// <param name="dbParameters"></param>
        /// <param name="parameters"></param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            // A null collection or item raises ArgumentNullException naming the argument, before
            // any value is written.
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }
            // Values are written strictly by position, so i is advanced after each assignment;
            // positions 0 through 10 are filled in the order below and no later ones are touched
            // here.
            int i = 0;

            dbParameters[i++].Value = parameters.DocumentId;
            dbParameters[i++].Value = parameters.FolderId;
            dbParameters[i++].Value = parameters.FileLeafName;
            dbParameters[i++].Value = parameters.Name;
            dbParameters[i++].Value = parameters.FileExtension;
            dbParameters[i++].Value = parameters.FileSize;
            dbParameters[i++].Value = parameters.Created;
            dbParameters[i++].Value = parameters.Modified;
            // Position 8 receives null rather than a field of the item.
            dbParameters[i++].Value = null;
            // The last two positions take CIwString.ToSearchNormalize of the same leaf name and
            // extension already written at positions 2 and 4.
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileLeafName);
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileExtension);
        }
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// SQL文
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.WHERE(DaoUtility.AppendUpdateCols(DaoUtility.UPDATE_SET(new StringBuilder(), TABLE_NAME), CDtUpdateDoc.D, 1))
            .Append(CDtCreateDocTable.Columns.DocumentId).Append("=@").Append(CDtCreateDocTable.Columns.DocumentId)
            .ToString();
        //////////////////////////////////////////////////////////////////////////////////////////////////////////
        #endregion
    }
}
