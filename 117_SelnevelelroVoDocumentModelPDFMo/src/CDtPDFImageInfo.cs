/*
 * Holds logo data, namely a file path, raw bytes and a kind, plus a read-only flag. ToString
 * reports only the path and the flag.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtPDFImageInfo.
    /// </summary>
    public class CDtPDFImageInfo
    {
        #region Public
        /// <summary>
        /// ロゴパスを取得、設定します。
        /// </summary>
        public string LogoFilePath { get; set; }

        /// <summary>
        /// 読み込みのみを取得、設定します。
        /// </summary>
        public bool ReadOnly { get; set; }
        #endregion

        /// <summary>
        /// ロゴのメモリデータを取得、設定します。
        /// </summary>
        public byte[] LogoMemory { get; set; }

        /// <summary>
        /// ロゴの種類を取得、設定します。
        /// </summary>
        public DtLogoKinds LogoKind { get; set; }

        #region Method (Public)

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFImageInfo()
        {
            // Only the path and the flag get values here. LogoMemory stays null and LogoKind keeps
            // its enum's default value until they are assigned.
            this.LogoFilePath = string.Empty;
            this.ReadOnly = false;
        }
        #endregion
        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder content = new StringBuilder();

            content.Append("LogoFilePath : {0} ");
            content.Append("ReadOnly : {1} ");

            // Placeholders {0} and {1} match the two arguments by position, and the current
            // culture formats the boolean.
            return string.Format(
                                CultureInfo.CurrentCulture,
                                content.ToString(),
                                this.LogoFilePath,
                                this.ReadOnly);
        }
        #endregion
        #endregion
    }
}
