namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索の ActionCommand
    /// </summary>
    public interface IDtSearchActionCommand
    {
        /// <summary>
        /// キャンセル時にファイルリストのクリアを要求するか否か
        /// </summary>
        bool RequestClearFileList { get; set; }
    }
}
