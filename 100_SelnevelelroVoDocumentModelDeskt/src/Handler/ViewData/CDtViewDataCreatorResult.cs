/*
 * Holds the kind and payload of a view data creation result, both publicly settable and starting
 * as None and null.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData
{
    /// <summary>
    /// 処理結果クラス
    /// </summary>
    internal class CDtViewDataCreatorResult
    {
        /// <summary>
        /// 処理結果種別
        /// </summary>
        public DtViewDataCreatorResultKind ResultKind { get; set; }

        /// <summary>
        /// 処理結果情報
        /// </summary>
        public Object ResultData { get; set; }

        /// <summary>
        /// 処理結果クラスコンストラクタ
        /// </summary>
        public CDtViewDataCreatorResult()
        {
            ResultKind = DtViewDataCreatorResultKind.None;
            ResultData = null;
        }

        /// <summary>
        /// ViewDataクラスの情報を返す
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            // The default object ToString returns the full type name, so a fresh instance gives
            // "Base:
            // Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData.CDtViewDataCreatorResult
            // ResultKind: None ResultData: ", and a null ResultData formats as empty.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} ResultKind: {1} ResultData: {2}", base.ToString(), ResultKind, ResultData);
        }
    }
}
