namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// エディタプロセスが扱うライセンスの種類
    /// </summary>
    internal enum DtEditorProcessLicenseType
    {
        /// <summary>エディタ起動</summary>
        LaunchEditor,

        /// <summary>出力 (印刷等)</summary>
        Output,
    }
}
