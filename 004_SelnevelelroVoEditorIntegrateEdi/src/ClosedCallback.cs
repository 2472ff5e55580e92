using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// エディタ終了時のコールバック
    /// </summary>
    /// <param name="sender">終了したエディタ</param>
    /// <param name="dmsFileData">編集していたDMSファイル情報</param>
    public delegate void ClosedCallback(object sender, CDtDMSFileData dmsFileData);
}
