using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 黒塗機能　文字の黒塗り（削除処理）を提供する。
    /// </summary>
    public interface IDtBlackOut
    {
        /// <summary>
        /// 黒塗範囲（コンテントストリームから削除）を作成する
        /// </summary>
        /// <param name="i_pageNumber"></param>
        /// <param name="hDQuadArray"></param>
        /// <param name="i_RedactColor"></param>
        void CreateRedaction(int i_pageNumber, CDtQuad[] hDQuadArray, int i_RedactColor);

        /// <summary>
        /// 黒塗範囲（コンテントストリームから削除）をクリアする
        /// </summary>
        void ClearRedactions();

        /// <summary>
        /// 黒塗り適用
        /// </summary>
        /// <returns>処理が成功したPage1開始indexの配列</returns>
        IList<int> ApplyRedactions();

        /// <summary>
        /// 黒塗範囲適用可能かどうか判断する。
        /// </summary>
        /// <returns></returns>
        bool CanApplyRedaction();
    }
}
