using System;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// <para>Historyを表すクラスです。
    /// </para>
    /// </summary>
    [Serializable]
    public class CDtHistoryInfo
    {
        /// <summary>
        /// <para>バージョン情報
        /// </para>
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// <para>作成日時
        /// </para>
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// <para>編集者
        /// </para>
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// <para>ファイルサイズ
        /// </para>
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// <para>チェックインのコメント
        /// </para>
        /// </summary>
        public string CheckinComment { get; set; }

        /// <summary>
        /// <para>バージョンのロケーション
        /// </para>
        /// </summary>
        public string VersionLocation { get; set; }

        /// <summary>
        /// <para>文字列表現。
        /// </para>
        /// </summary>
        /// <returns>文字列表現
        /// </returns>
        public override string ToString()
        {
            // Only Version, Editor and VersionLocation appear, and VersionLocation is printed
            // under the label "VersionUrl".
            return (new System.Text.StringBuilder()
                .Append("Version=").Append(Version).Append(";")
                .Append("Editor=").Append(Editor).Append(";")
                .Append("VersionUrl=").Append(VersionLocation).Append(";")
                .ToString());
        }

        /// <summary>
        /// <para>文字列の終わりの空白や改行などを削除します。
        /// </para>
        /// </summary>
        public void TrimCheckinComment()
        {
            if (!String.IsNullOrEmpty(CheckinComment))
            {
                // Removes trailing whitespace only, so "fixed typo \r\n" becomes "fixed typo".
                // Null and empty comments are left untouched.
                CheckinComment = CheckinComment.TrimEnd();
            }
        }

    }
}
