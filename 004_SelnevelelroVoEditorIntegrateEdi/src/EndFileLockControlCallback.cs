namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ファイルロック制御を終了するコールバック
    /// </summary>
    public delegate void EndFileLockControlCallback();
}
