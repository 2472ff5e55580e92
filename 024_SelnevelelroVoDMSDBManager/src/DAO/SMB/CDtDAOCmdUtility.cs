/*
 * Builds SQL text for document searches and CrawlState updates. UpdateExcludeState maps a settings
 * file's name to a CrawlState bit and returns a ready-to-run update command for the folder that
 * holds the file. The Create...Sentence methods return or extend WHERE fragments for the
 * Document–Folder join. The common fragment filters out attribute-flagged, temporary and recycled
 * entries and leaves a {0} placeholder for the root folder. The exclude and hidden fragments
 * append further folder conditions to a caller's builder, passing each location through
 * escapeQuote first.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// Doc検索や、非対象フォルダであるかをチェックするDAOのパラメータ作成ユーティリティクラス
    /// </summary>
    public static class CDtDAOCmdUtility
    {
        /// <summary>
        /// UpdateCrawStateコマンド作成
        /// </summary>
        /// <param name="path">除外設定ファイルパス</param>
        /// <param name="isBitOn">Bitの ON / OFF を指定する</param>
        /// <returns>対象コマンド</returns>
        public static CDtUpdateParentFolderCrawl UpdateExcludeState(string path, bool isBitOn)
        {
            // An empty table name makes createUpdateCrawlCommand use the overload with the default
            // table.
            return UpdateExcludeState(path, isBitOn, string.Empty);
        }

        /// <summary>
        /// UpdateCrawStateコマンド作成
        /// </summary>
        /// <param name="path">除外設定ファイルパス</param>
        /// <param name="isBitOn">Bitの ON / OFF を指定する</param>
        /// <param name="tableName">テーブル名</param>
        /// <returns>対象コマンド</returns>
        public static CDtUpdateParentFolderCrawl UpdateExcludeState(string path, bool isBitOn, String tableName)
        {
            // スキップ設定ファイルの存在チェックを行う

            string iwuName = System.IO.Path.GetFileName(path);

            // Names are compared with case-sensitive ordinal equality, so "Exclude.iwu" matches
            // none of the branches.
            if (iwuName.Equals("exclude.iwu"))
            {
                // The command is built only when the file's directory exists; the file itself is
                // not checked.
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                {
                    // Each recognized name selects its own bit: exclude.iwu 1, dt.iwu 2, dtFax.iwu
                    // 4, dtConverter.iwu 8. Because the bits differ, several can be set on one
                    // folder at the same time.
                    int crawlState = 1;
                  return createUpdateCrawlCommand(path, isBitOn, tableName, crawlState);
                }
            }
            else if (iwuName.Equals("dtFax.iwu"))
            {
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                {
                    int crawlState = 4;
                    return createUpdateCrawlCommand(path, isBitOn, tableName, crawlState);
                }
            }
            else if (iwuName.Equals("dtConverter.iwu"))
            {
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                {
                    int crawlState = 8;

                    return createUpdateCrawlCommand(path, isBitOn, tableName, crawlState);
                }
            }
            else if(iwuName.Equals("dt.iwu"))
            {
                if(System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
                {
                    int crawlState = 2;

                    return createUpdateCrawlCommand(path, isBitOn, tableName, crawlState);
                }
            }
            // Reached for an unrecognized name or a missing directory, so callers must expect
            // null.
            return null;
        }

        /// <summary>
        /// Crawlingします.
        /// </summary>
        /// <param name="path">パス.</param>
        /// <param name="isBitOn">BitをON にするか.</param>
        /// <param name="tableName">テーブル名</param>
        /// <param name="crawlState">ステータスを変更する値.</param>
        /// <returns>クロールコマンド.</returns>
        private static CDtUpdateParentFolderCrawl createUpdateCrawlCommand(string path, bool isBitOn, string tableName, int crawlState)
        {
            // 設定ファイルがあるFolderをDBFolderに登録した、Modified Crawlを更新する
            string dir = System.IO.Path.GetDirectoryName(path);

            string command = string.Empty;
            // A null or empty table name falls back to the three-argument overload, which targets
            // Folder.
            if (!string.IsNullOrEmpty(tableName))
            {
                command = CDtUpdateParentFolderCrawl.CreateQuery(isBitOn, dir, crawlState, tableName);
            }
            else
            {
                command = CDtUpdateParentFolderCrawl.CreateQuery(isBitOn, dir, crawlState);
            }
            // The SQL is already fully formatted, so the command needs no DB parameters.
            return new CDtUpdateParentFolderCrawl(command);
        }

        /// <summary>
        /// Docに登録するDBの共通の問い合わせ文? 条件
        /// </summary>
        /// <returns>共通文.</returns>
        public static string CreateSelectDocCommonSentence()
        {
            // Both attribute tests keep only rows whose FileAttributes value has bit 2 clear, one
            // test for the folder and one for the document.
            string crawlAnd = new StringBuilder().Append(" and ").Append(" f.").Append("FileAttributes").Append(" &  ").Append(2).Append(" = 0 ").ToString();
            string docAnd = new StringBuilder().Append(" and ").Append(" d.").Append("FileAttributes").Append(" &  ").Append(2).Append(" = 0 ").ToString();
            // COLLATE NOCASE makes the name and extension tests case-insensitive in SQLite, so
            // "THUMBS.DB" and "TMP" are excluded too.
            string fileAnd = new StringBuilder().Append(" and ").Append(" d.").Append("FileLeafName").Append(" COLLATE NOCASE ").Append(" != 'Thumbs.db' ").ToString();
            string fileExt = new StringBuilder().Append(" and ").Append("d.").Append("FileExtension")
                .Append(" COLLATE NOCASE ")

                .Append(" NOT IN ").Append("(").Append("'tmp','~lock','iwaefo','iwx','iwn','iwu'").Append(")").ToString();
            // {0} is left for the caller's string.Format. With {0}=C:\a, the folder C:\a and
            // anything under C:\a\ match, but C:\ab does not. Folders ending in \$Recycler.DT, or
            // lying under one, are dropped.
            string loc = new StringBuilder().Append(" and ")
                .Append("(")
                .Append("f.").Append("EncodedAbsLocation").Append(" = ").Append("\"").Append("{0}").Append("\"")

                .Append(" OR ")
                .Append("f.").Append("EncodedAbsLocation").Append(" LIKE ").Append("\"").Append("{0}").Append("\\").Append("%").Append("\"")
                .Append(")")
                .Append(" and not ")
                .Append("(")
                .Append("f.").Append("EncodedAbsLocation").Append(" LIKE ").Append("\"").Append("%\\$Recycler.DT").Append("\"").Append(" OR ")
                .Append("f.").Append("EncodedAbsLocation").Append(" LIKE ").Append("\"").Append("%\\$Recycler.DT").Append("\\").Append("%").Append("\"")
                .Append(")").ToString();

            // Returns FROM ... INNER JOIN ... ON followed by all the conditions, so the caller
            // prepends its SELECT list and formats in the root path.
            return new StringBuilder().Append(" FROM ").Append("Document").Append(" d ")
                .Append(" INNER JOIN ").Append("Folder ").Append(" f ").Append(" ON ").Append("d.").Append("FolderId").Append(" = ").Append("f.").Append("FolderId").Append(crawlAnd)
                .Append(docAnd)
                .Append(fileAnd)
                .Append(fileExt).Append(loc).ToString();
        }

        /// <summary>
        /// クローリング非対象フォルダを問い合わせ文に付ける
        /// </summary>
        /// <param name="i_nonCrawlList">クローリング対象外フォルダデータ.</param>
        /// <param name="buf">文字列作成.</param>
        /// <returns>クローリング対象外フォルダデータ.</returns>
        public static StringBuilder CreateExcludeFolderSentence(IDictionary<string, int> i_nonCrawlList, StringBuilder buf)
        {
            // A null dictionary adds nothing. Only the keys are read; the int values are ignored.
            if (i_nonCrawlList != null)
            {
                // Each key adds two AND conditions: the folder must not equal the key and must not
                // lie under key\. E.g. key C:\x excludes C:\x and C:\x\y but keeps C:\xy.
                foreach (string i in i_nonCrawlList.Keys)
                {
                    // 末尾にパスセパレーターがなく、別Folderでもなく、パスが一致してない

                    buf = buf.Append(" and ").Append("(").Append(" not ").Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" = ").Append("\"").Append(escapeQuote(i)).Append("\"").Append(" )")
                        .Append(" and ").Append("(").Append(" not ").Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" like ").Append("\"").Append(escapeQuote(i)).Append("\\").Append("%").Append("\"").Append(" )");
                }
            }

            return buf;
        }

        /// <summary>
        /// 指定フォルダ以下ではない問い合わせを付ける
        /// </summary>
        /// <param name="i_hiddenFolderList">晒すフォルダリスト.</param>
        /// <param name="o_buf">文字列作成.</param>
        /// <returns>指定フォルダ以下ではない問い合わせ.</returns>
        public static StringBuilder CreateHiddenFolderSentence(IList<CDtItem> i_hiddenFolderList, StringBuilder o_buf)
        {
            // If either argument is null, nothing is appended and o_buf is returned as given.
            if (i_hiddenFolderList != null && o_buf != null)
            {
                foreach (CDtItem item in i_hiddenFolderList)
                {
                    // Only descendants are excluded: with C:\h, the folder C:\h itself still
                    // matches, while C:\h\sub does not.
                    o_buf = o_buf.Append(" and ").Append("f.").Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(" NOT LIKE ")
                        .Append("\"").Append(escapeQuote(item.EncodedAbsLocation)).Append("\\").Append("%").Append("\"");
                }
            }
            return o_buf;
        }

        /// <summary>
        /// 二重引用符で囲む値の引用符をエスケープする.
        /// </summary>
        /// <param name="value">値.</param>
        /// <returns>エスケープ後の値.</returns>
        private static string escapeQuote(string value)
        {
            // Doubling the quote keeps a value inside the double-quoted literal, e.g. a"b becomes
            // a""b; null is returned unchanged.
            return value == null ? value : value.Replace("\"", "\"\"");
        }
    }
}
