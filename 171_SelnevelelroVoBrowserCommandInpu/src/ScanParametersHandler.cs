namespace Selnevel.elroVo.Browser.Command.Input
{
    using Selnevel.elroVo.Browser.ViewModel.Logic;

    /// <summary>
    /// スキャンファイル処理からスキャン情報 (次の開始番号) を呼び出し元へ返すデリゲートです。
    /// </summary>
    /// <param name="i_scanParameters">スキャン情報</param>
    public delegate void ScanParametersHandler(CDtScanParameters i_scanParameters);
}
