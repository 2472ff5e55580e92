namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// コマンドの進捗ダイアログなどを表示する (UIスレッドで呼び出す)。
    /// </summary>
    public delegate void ShowBrowserDialogDelegate();
}
