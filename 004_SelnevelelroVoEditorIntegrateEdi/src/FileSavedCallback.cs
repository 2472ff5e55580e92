using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ファイル保存時のコールバック
    /// </summary>
    /// <param name="sender">保存したエディタ</param>
    /// <param name="dmsFileData">保存したDMSファイル情報 (DMSでない場合は null)</param>
    /// <param name="i_saveFilePath">保存先パス</param>
    /// <param name="i_isSaveAs">名前を付けて保存の場合 true</param>
    public delegate void FileSavedCallback(object sender, CDtDMSFileData dmsFileData, string i_saveFilePath, bool i_isSaveAs);
}
