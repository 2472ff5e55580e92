namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 現在ページを変更できるかどうかを問い合わせる処理
    /// </summary>
    /// <returns>変更できる場合 true</returns>
    public delegate bool CanChangeCurrentPageIndexHandler();
}
