namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 新規作成・開くコマンドが表示するエラーコードの復帰値 (ソースコードエラーコード <see cref="DtErrorCode"/> の値)
    /// </summary>
    internal static class CMessageType
    {
        /// <summary>文書を開く処理の失敗 (開けないファイル、開く処理の例外)</summary>
        internal const int General = (int)DtErrorCode.OpenError;

        /// <summary>新規文書の作成の失敗</summary>
        internal const int Error = (int)DtErrorCode.CreateError;
    }
}
