/*
 * Pairs a plug-in DLL path with its Pre or Post order, as parsed from one FilterPlugIn element.
 */
namespace Selnevel.elroVo.JobManager.Import
{
    public class CDtPluginProperty
    {
        #region "プロパティ"
        /// <summary>
        /// PlugInタイプを取得/設定する
        /// </summary>
        public DtOrderType Order { get; set; }

        /// <summary>
        /// PlugIn DLLファイルのパスを取得/設定する
        /// </summary>
        public string PluginPath { get; set; }
        #endregion
    }
}
