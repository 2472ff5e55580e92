/*
 * A serializable pair of a file path and a file type, forming one entry of the item list that a
 * clipboard copy carries. The parameterless constructor starts with an empty path and
 * DtFileType.None.
 */
using System;
using System.Text;
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// クリップボードにコピーするアイテム情報クラス 
    /// </summary>
    [Serializable]
    public class CDtCopyItemData
    {
        /// <summary>
        /// クリップボードにコピーしたファイルのパス
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// クリップボードにコピーしたファイル種別
        /// </summary>
        public DtFileType FileType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCopyItemData()
        {
            FilePath = "";
            FileType = DtFileType.None;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_fileType">ファイル種別</param>
        public CDtCopyItemData(string i_filePath, DtFileType i_fileType)
        {
            FilePath = i_filePath;
            FileType = i_fileType;
        }

        /// <summary>
        /// 文字列表現を取得します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            StringBuilder retString = new StringBuilder();
            // The output looks like "FilePath [a.txt] FileType [None]", which puts both values on
            // one line.
            retString.Append("FilePath [" + this.FilePath + "]");
            retString.Append(" ");
            retString.Append("FileType [" + this.FileType + "]");

            return retString.ToString();
        }
    }
}
