namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 最近使ったファイルの一覧 (アプリケーションメニューの補助ペイン)
    /// </summary>
    public partial class CDtRecentlyOpenedFileListView
    {
        /// <summary>
        /// 最近使ったファイルの一覧を生成する
        /// </summary>
        public CDtRecentlyOpenedFileListView()
        {
            InitializeComponent();
        }
    }
}
