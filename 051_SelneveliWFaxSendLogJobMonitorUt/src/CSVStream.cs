/*
 * Configures the Visual Basic TextFieldParser for this program's CSV data: Shift_JIS text,
 * comma-separated fields, lines starting with the '#' token treated as comments and skipped, and
 * whitespace trimmed from each field.
 */
using System.IO;
using System.Text;
using Microsoft.VisualBasic.FileIO;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// CSVファイル用ストリームライブラリクラス
    /// </summary>
    public class CSVStream : TextFieldParser
    {
        #region メンバー変数

        /// <summary>
        /// Shift JISの文字コード
        /// </summary>
        private const string ENCODING_SHIFT_JIS = "Shift_JIS";

        /// <summary>
        /// デリミッタ
        /// </summary>
        private const string DELIMITER = ",";

        /// <summary>
        /// 先頭文字で「未取得」
        /// </summary>
        private const string NO_DATA_PREFIX = "#";

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付き コンストラクタ
        /// </summary>
        /// <param name="csvStream">CSVファイルのストリーム</param>
        public CSVStream(Stream csvStream) : base(csvStream, Encoding.GetEncoding(ENCODING_SHIFT_JIS))
        {
            // CSVファイル用の各種プロパティを設定
            this.TextFieldType = FieldType.Delimited;
            // Both constructors must apply the same four settings. With TrimWhiteSpace on, a field
            // written as " 123 " is returned as "123".
            this.SetDelimiters(DELIMITER);
            this.CommentTokens = new string[] { NO_DATA_PREFIX };
            this.TrimWhiteSpace = true;
        }

        /// <summary>
        /// 引数付き コンストラクタ
        /// </summary>
        /// <param name="csvFilePath">CSVファイルのパス</param>
        public CSVStream(string csvFilePath) : base(csvFilePath, Encoding.GetEncoding(ENCODING_SHIFT_JIS))
        {
            // CSVファイル用の各種プロパティを設定
            this.TextFieldType = FieldType.Delimited;
            // Applies the same settings as the Stream constructor, but this one opens the file at
            // the given path for reading.
            this.SetDelimiters(DELIMITER);
            this.CommentTokens = new string[] { NO_DATA_PREFIX };
            this.TrimWhiteSpace = true;
        }
        #endregion
    }
}
