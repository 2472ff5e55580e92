namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ファイルを開く ActionCommand
    /// </summary>
    public interface IDtFileOpenActionCommand
    {
        /// <summary>
        /// ファイルを開く前のツリー展開 (パスデコード) を中止する
        /// </summary>
        void CancelAddressExpand();

        /// <summary>
        /// 指定した場所がこのコマンドの開く対象か否か
        /// </summary>
        /// <param name="i_location">場所</param>
        /// <returns>開く対象なら true</returns>
        bool EqualFileOpenTarget(string i_location);
    }
}
