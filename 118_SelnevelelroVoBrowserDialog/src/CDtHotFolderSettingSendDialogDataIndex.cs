namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 送信ホットフォルダ設定ダイアログ (CDtHotFolderSettingSendDialog) の
    /// IndividualData (object[]) の要素位置
    /// </summary>
    public enum CDtHotFolderSettingSendDialogDataIndex
    {
        /// <summary>送信ホットフォルダリスト (IList&lt;CDtHotFolderPathSet&gt;)</summary>
        HFLIST = 0,
        /// <summary>フォルダ有無確認デリゲート (FolderCheckDelegate)</summary>
        FOLDERCHECKDELEGATE = 1,
        /// <summary>変更前の送信元フォルダパス (新規の場合は空文字)</summary>
        BEFORE_SOURCEPATH = 2,
        /// <summary>変更前の送信先フォルダパス (新規の場合は空文字)</summary>
        BEFORE_DESTPATH = 3,
        /// <summary>ロジックビューモデル (CDtLogicViewModel)</summary>
        LOGIC_VIEW_MODEL = 4,
    }
}
