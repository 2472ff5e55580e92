namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロトコルハンドラ補助クラス (CDtProtocolHandlerCommonHelper) が CDtRestrictDataHelper の入力チェックに渡す
    /// 呼出し元Index (エラーコードのクラス番号を取るスタックフレームの位置)。
    /// </summary>
    internal static class CDtBrowserProtocolType
    {
        /// <summary>
        /// ファイルのアップロード: 0 がエラーコード管理、1 が入力チェック、2 が CDtProtocolHandlerCommonHelper、
        /// 3 が CDtProtocolHandlerHelper、4 がルートアイテム (CDtAbstractRootItemInfo)、5 がそれを呼んだコマンドのクラス。
        /// </summary>
        public const int File = 5;
    }
}
