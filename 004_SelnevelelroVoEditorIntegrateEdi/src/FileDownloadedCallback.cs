namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ファイルダウンロード時のコールバック
    /// </summary>
    /// <param name="sender">ダウンロードしたエディタ</param>
    /// <param name="i_saveFilePath">ダウンロード先パス</param>
    public delegate void FileDownloadedCallback(object sender, string i_saveFilePath);
}
