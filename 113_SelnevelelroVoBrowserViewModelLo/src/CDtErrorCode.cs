namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ライブラリ管理 (CDtLibraryManager) が例外に付けるエラーコードのうち、ブラウザが判定するもの。
    /// </summary>
    internal static class CDtErrorCode
    {
        /// <summary>
        /// アドレス解決APIの失敗で、HRESULT からコードを作れなかったときの固定コード
        /// (CDtLibraryManager の UNEXP_ERRORCODE)。エラーコード表に対応するプロパティがないため、
        /// 呼出し元は固定のメッセージを出します。
        /// </summary>
        public const int EM_DIS_GET_FAIL_API = 0x000FFFFF;
    }
}
