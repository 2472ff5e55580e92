/*
 * Defines the insert commands that write crawled documents and folders into the TempDocument and
 * TempFolder tables, each with SQL built once by its base class's CreateSQL. It also defines an
 * exception type that carries no data.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{    
    using Exception = System.Exception;
    #region CDtFindDataInsert

    /// <summary>
    /// Document(Create)
    /// </summary>
    public class CDtFindDataInsertTempDoc : CDtFindDataInsertDoc
    {
        /// <summary>
        /// The document SQL is built from both the temp folder table and the temp document table
        /// names.
        /// </summary>
        private const string F_TABLE_NAME = "TempFolder";
        private const string TABLE_NAME = "TempDocument";

        /// <summary>
        /// COMMAND
        /// </summary>
        private static readonly string COMMAND = CreateSQL(F_TABLE_NAME, TABLE_NAME);

        /// <summary>
        /// SQLコマンド文字列
        /// </summary>
        public override string CommandText
        {
            // Every instance returns the same string, built once by the static initializer before
            // the class is first used.
            get { return COMMAND; }
        }
    }

    /// <summary>
    /// Folder(Create)
    /// </summary>
    public class CDtFindDataInsertTempFolder : CDtFindDataInsertFolder
    {
        private const string TABLE_NAME = "TempFolder";

        /// <summary>
        /// COMMAND
        /// </summary>
        private static readonly string COMMAND = CreateSQL(TABLE_NAME);

        /// <summary>
        /// SQLコマンド文字列
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
    }

    #endregion

    #region 例外

    /// <summary>
    /// Carries no message or data of its own; only its type tells it apart.
    /// </summary>
    [Serializable()]
    public class CDtBreakException : Exception
    {
        public CDtBreakException()
            : base()
        {
        }
    }

    #endregion

}
