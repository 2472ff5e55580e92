/*
 * Looks up one document by its location and file name and copies its row into the shared
 * Parameters object. SetDbParameters splits Parameters.Path into a directory and a leaf name. The
 * statement matches these against Folder.EncodedAbsLocation and Document.FileLeafName, joining the
 * two tables on FolderId. Read takes only the first row: it reads six fixed columns
 * unconditionally and the eleven following ones only when they are not NULL. A second pass over
 * those eleven records each present value in ExtendProperties under its column name, and the bool
 * result tells whether a row was found.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using System.IO;

using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    using DaoUtility = Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL.DaoUtility;

    /// <summary>
    /// 文書を取得する SQL。
    /// </summary>
    public class CDtSelectDoc : CDtDaoCommandQuery<CDtCmdSelect.OutParam, bool>
    {
        // コマンド
        static readonly string COMMAND = DaoUtility.AND(
                                          DaoUtility.AND(
                                           DaoUtility.WHERE(
                                            DaoUtility.FROM(
                                             DaoUtility.SELECT(new StringBuilder())
                                                       .Append("d.").Append("DocumentId")
                                                .Append(",").Append("d.").Append("FileAttributes")
                                                .Append(",").Append("d.").Append("FileSize")
                                                .Append(",").Append("d.").Append("Created")
                                                .Append(",").Append("d.").Append("Modified")
                                                .Append(",").Append("d.").Append("ExtendedInfoState")
                                                .Append(",").Append("d.").Append("HasAnnotation")
                                                .Append(",").Append("d.").Append("TotalPages")
                                                .Append(",").Append("d.").Append("HasMemo")
                                                .Append(",").Append("d.").Append("Memo")
                                                .Append(",").Append("d.").Append("MemoColor")
                                                .Append(",").Append("d.").Append("ConvertCategory1")
                                                .Append(",").Append("d.").Append("ConvertCategory2")
                                                .Append(",").Append("d.").Append("ConvertCategory3")
                                                .Append(",").Append("d.").Append("ConvertTag")
                                                .Append(",").Append("d.").Append("ConvertAuthor")
                                                .Append(",").Append("d.").Append("ConvertComment")
                                              )         .Append("Folder ").Append(" f,")
                                                        .Append("Document").Append(" d")
                                             )          .Append(" f.").Append("FolderId").Append("=d.").Append("FolderId")
                                            )           .Append("f.").Append("EncodedAbsLocation").Append("=@").Append("EncodedAbsLocation")
                                           )            .Append("d.").Append("FileLeafName").Append("=@").Append("FileLeafName").ToString();

        /// <summary>
        /// <see cref="CDtSelectDoc"/> の新しいインスタンスを初期化する。
        /// </summary>
        public CDtSelectDoc() : base(false) { }

        /// <summary>
        /// 発行するコマンドテキストを取得する。
        /// </summary>
        override public string CommandText
        {
            // Column order in the SELECT list must match the colIndex sequence in Read, which
            // reads by position, not by name.
            get { return COMMAND; }
        }

        /// <summary>
        /// Creates no parameter object; Read fills the inherited Parameters object.
        /// </summary>
        protected override CDtCmdSelect.OutParam NewParameters()
        {
            return null;
        }

        /// <summary>
        /// パラメータを作成する。
        /// </summary>
        protected override void CreateParameters()
        {
            // WHERE文で使用するパラメータ
            ParameterAdd("@EncodedAbsLocation", System.Data.DbType.String);
            // SetDbParameters fills the parameters by position, so this order (location first,
            // leaf name second) must stay in step with it.
            ParameterAdd("@FileLeafName", System.Data.DbType.String);
        }

        /// <summary>
        /// SQLパラメータにデータを設定する。
        /// </summary>
        /// <param name="dbParameters">設定先のSQLパラメータ。</param>
        /// <param name="parameters">設定するデータ。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtCmdSelect.OutParam parameters)
        {
            // When either argument is null nothing is assigned, leaving both parameter values as
            // they were.
            if (dbParameters == null) return;
            if (parameters == null) return;

            // WHERE文で使用するパラメータを変更する
            dbParameters[0].Value = Path.GetDirectoryName(parameters.Path);
            // For a Path of C:\Docs\a.pdf the two values are C:\Docs and a.pdf, and the directory
            // text is what gets compared with EncodedAbsLocation.
            dbParameters[1].Value = Path.GetFileName(parameters.Path);
        }

        /// <summary>
        /// 取得データの取得処理を実行する。
        /// </summary>
        /// <param name="r">取得データ。</param>
        /// <returns>読み込んだ数。</returns>
        protected override bool Read(DbDataReader r)
        {
            if (r == null) throw new ArgumentNullException("r");

            // 取得データ分ループ
            if (r.Read())
            {
                // Writes go straight into the inherited Parameters object, so the fields for NULL
                // columns below keep whatever values they held before this call.
                CDtCmdSelect.OutParam outParam = Parameters;
                int colIndex = 0;
                
                // Columns 0 to 5 are read without NULL checks, so the query relies on them always
                // being populated.
                outParam.DocumentId = r.GetInt64(colIndex++);
                outParam.FileAttributes = r.GetInt32(colIndex++);
                outParam.FileSize = r.GetInt64(colIndex++);
                outParam.Created = r.GetInt64(colIndex++);
                outParam.Modified = r.GetInt64(colIndex++);
                // The stored Int64 is cast directly to DtExtendedInfoState, whatever its numeric
                // value.
                outParam.ExtendedInfoState = (DtExtendedInfoState)r.GetInt64(colIndex++);
                
                // Marks column 6, the first of the eleven optional columns, so the second pass can
                // restart from it.
                int beginOfUserExtend = colIndex;
                
                // Each optional column is assigned only when it is non-NULL, but colIndex advances
                // in every case so that later positions stay aligned.
                if (!r.IsDBNull(colIndex)) outParam.HasAnnotation = r.GetBoolean(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.TotalPages = r.GetInt64(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.HasMemo = r.GetBoolean(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.Memo = r.GetString(colIndex);
                colIndex++;
                
                // The memo colour is stored as a string and is converted by
                // CDtDbmUtility.ColorFromArgb before being kept.
                if (!r.IsDBNull(colIndex)) outParam.MemoColor = CDtDbmUtility.ColorFromArgb(r.GetString(colIndex));
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertCategory1 = r.GetString(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertCategory2 = r.GetString(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertCategory3 = r.GetString(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertTag = r.GetString(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertAuthor = r.GetString(colIndex);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ConvertComment = r.GetString(colIndex);
                colIndex++;
                
                // Rewinds to column 6 to walk the same optional columns again, this time only to
                // decide which ones get a dictionary entry.
                colIndex = beginOfUserExtend;
                // A fresh dictionary is made for each found row, so entries from an earlier lookup
                // never carry over.
                outParam.ExtendProperties = new Dictionary<string, object>();
                
                // Keys come from the reader's column names and values from the fields set in the
                // first pass, so a NULL column gets no entry at all. For example, if only Memo and
                // ConvertTag are non-NULL, the dictionary holds exactly two entries.
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.HasAnnotation);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.TotalPages);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.HasMemo);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.Memo);
                colIndex++;
                
                // The entry holds the converted colour, not the raw string read from the database.
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.MemoColor);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertCategory1);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertCategory2);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertCategory3);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertTag);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertAuthor);
                colIndex++;
                
                if (!r.IsDBNull(colIndex)) outParam.ExtendProperties.Add(r.GetName(colIndex), outParam.ConvertComment);
                colIndex++;
                
                // Any further matching rows are left unread; only the first one is used.
                return true;
            }

            // With no matching row Parameters is left untouched, including ExtendProperties.
            return false;
        }
    }
}
