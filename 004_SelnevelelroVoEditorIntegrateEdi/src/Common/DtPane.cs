namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// エディタメインウィンドウのペイン (フォーカス位置)
    /// </summary>
    public enum DtPane
    {
        /// <summary>なし</summary>
        None,

        /// <summary>メインウィンドウ</summary>
        MainWindow,

        /// <summary>リボン</summary>
        Ribbon,

        /// <summary>ナビゲーションペイン</summary>
        NavigationPane,

        /// <summary>作業ウィンドウ</summary>
        WorkPane,

        /// <summary>プロパティペイン</summary>
        PropertyPane,

        /// <summary>注釈のコメント (テキストノート) 入力欄</summary>
        TextNotePane,
    }
}
