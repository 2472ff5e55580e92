namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Photo_Importで使用するパラメータ指定列挙型です。
    /// </summary>
    public enum DtImportType
    {
        /// <summary>
        /// 指定なし。
        /// </summary>
        None,

        /// <summary>
        /// 通常のファイル選択ダイアログを利用したインポート
        /// </summary>
        Normal,

        /// <summary>
        /// 名前を付けて保存ダイアログを利用したインポート。
        /// </summary>
        SaveFileDialog,

        /// <summary>
        /// フォルダ選択ダイアログを利用したインポート。
        /// </summary>
        FolderBrowserDialog,

        /// <summary>
        /// スキャン機能を利用したインポート。
        /// </summary>
        Scan,

        /// <summary>
        /// ブラウザ画面で選択したファイルの情報を利用したインポート。
        /// </summary>
        FileContents,

        /// <summary>
        /// ブラウザ画面で選択した変換済みファイルの情報を利用したインポート。
        /// </summary>
        Convert,

        /// <summary>
        /// ブラウザ画面の内容で上書きするインポート。ブラウザで明示的にインポート先を選択できる場合。
        /// </summary>
        OverwriteOriginalFileBrowserLib,

        /// <summary>
        /// 同名のファイルがブラウザ画面の内容で上書きするインポート。
        /// </summary>
        OverwriteSameFileNameBrowserLib,

        /// <summary>
        /// 名前も内容も違うファイルのみインポート。
        /// </summary>
        NotOverwriteBrowserLib
    }
}
