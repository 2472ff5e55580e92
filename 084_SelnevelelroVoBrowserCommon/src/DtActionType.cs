namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 出力先フォルダへの動作 (<see cref="CDtOutputBarCommon.ShowActionTypeSelectMessageBox"/>)。
    /// </summary>
    public enum DtActionType
    {
        /// <summary>
        /// 選択なし (キャンセル)
        /// </summary>
        None,

        /// <summary>
        /// 移動
        /// </summary>
        Move,

        /// <summary>
        /// コピー
        /// </summary>
        Copy,

        /// <summary>
        /// 名前の変更
        /// </summary>
        Rename,

        /// <summary>
        /// ファイルのコピー (アクションフォルダの初期値)
        /// </summary>
        CopyFile,

        /// <summary>
        /// 実行時に移動かコピーかを選択する (選択メッセージを表示する)
        /// </summary>
        Designation,

        /// <summary>
        /// アクション設定付きで選択を表示する
        /// </summary>
        Setting,

        /// <summary>
        /// ショートカットキーの登録
        /// </summary>
        RegisterShortcutKey,

        /// <summary>
        /// フォルダに対して実行する (外部出力アイコンの実行対象)
        /// </summary>
        Folder,

        /// <summary>
        /// ファイルに対して実行する (外部出力アイコンの実行対象)
        /// </summary>
        File,

        /// <summary>
        /// 印刷する (アクションフォルダ)
        /// </summary>
        Print,

        /// <summary>
        /// ファイルを開いて編集する (アクションフォルダ)
        /// </summary>
        Edit,
    }
}
