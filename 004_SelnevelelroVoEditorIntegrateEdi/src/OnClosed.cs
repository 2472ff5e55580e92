using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// メインウィンドウ終了時のコールバック
    /// </summary>
    /// <param name="dmsFileData">編集していたDMSファイル情報</param>
    public delegate void OnClosed(CDtDMSFileData dmsFileData);
}
