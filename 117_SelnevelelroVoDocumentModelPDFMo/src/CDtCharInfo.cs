/*
 * Pairs a character's four-corner outline (Quad) with a flag telling whether the character runs
 * horizontally; a new instance has Quad null and the flag false until the caller sets them.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 文字情報
    /// </summary>
    public class CDtCharInfo
    {
        #region public methods

        /// <summary>
        /// イニシャライザ
        /// </summary>
        public CDtCharInfo()
        {
        }

        /// <summary>
        /// 四角情報
        /// </summary>
        public CDtQuad Quad { get; set; }

        /// <summary>
        /// 横文字
        /// </summary>
        public bool isHorizonCharcter { get; set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Quad is written through its own ToString, and a null Quad prints as an empty value.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Quad: {0}, isHorizonCharcter: {1}",
                Quad,
                isHorizonCharcter);
        }
        #endregion public methods
    }
}
