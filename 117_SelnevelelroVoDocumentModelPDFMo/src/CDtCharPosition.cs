/*
 * Locates one character by two indices, TextIndex and CharcterIndex, both zero on construction;
 * ToString formats them with the current culture for logging.
 */
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 文字位置クラス
    /// </summary>
    public class CDtCharPosition
    {
        #region public member
        /// <summary>
        /// イニシャライザ
        /// </summary>
        public CDtCharPosition()
        {
        }

        /// <summary>
        /// TextIndex
        /// </summary>
        public int TextIndex { get; set; }

        /// <summary>
        /// CharcterIndex
        /// </summary>
        public int CharcterIndex { get; set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Both values print as plain integers; for example TextIndex 2 and CharcterIndex 5
            // give "TextIndex: 2 CharcterIndex: 5".
            return string.Format(
                CultureInfo.CurrentCulture,
                "TextIndex: {0} CharcterIndex: {1}",
                TextIndex,
                CharcterIndex);
        }
        #endregion
    }
}
