namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 実行区分: プロトコルハンドラ補助クラスが CDtRestrictDataHelper の入力チェックに渡す
    /// 呼出し元Index (エラーコードのクラス番号を取るスタックフレームの位置)。
    /// </summary>
    internal static class CDtExecuteKBN
    {
        /// <summary>
        /// キャビネット内のコピー/移動と属性更新: 0 がエラーコード管理、1 が入力チェック、
        /// 2 が CDtProtocolHandlerCopyMoveHelper (CDtProtocolHandlerPropertyHelper)、3 が CDtProtocolHandlerHelper、
        /// 4 がルートアイテム (CDtAbstractRootItemInfo)、5 がそれを呼んだコマンドのクラス。
        /// </summary>
        public const int CopyMove_InCabinet = 5;
    }
}
