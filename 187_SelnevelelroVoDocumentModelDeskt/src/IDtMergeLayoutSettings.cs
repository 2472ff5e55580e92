using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// レイアウト合成設定アクセスインターフェイスクラスを表現する。
    /// </summary>
    public interface IDtMergeLayoutSettings
    {
        /// <summary>
        /// 寄せの設定の取得
        /// </summary>
        /// <returns>寄せの設定</returns>
        CDtHFSettings GetHFSettings();

        /// <summary>
        /// 寄せ設定を設定する
        /// </summary>
        /// <param name="i_hfSettings">寄せ設定</param>
        void SetHFSettings(CDtHFSettings i_hfSettings);
    }
}
