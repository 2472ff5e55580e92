/*
 * Builds the command that downloads a file and shows it in a preview window. The base constructor
 * receives the logic view model, the command parameter, the navigation directory and the worker
 * from getBusinessWorker(). This body then records the target preview window, picks the executing
 * agent from the command parameter, packs the item, directory and item state into m_parameter, and
 * routes the worker's completion to runWorkerCompletedDownloadFileHandler.
 */
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Info:プレビューウィンドウへダウンロードしたファイルを表示させるコマンドクラス
    /// </summary>
    public partial class CDtPreviewDownloadFileCommand
    {
        #region Constructors
        /// <summary>
        ///コンストラクタ (ページ指定のコンストラクタから呼ばれる)
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報(View Model)</param>
        /// <param name="i_commandParameter">コマンドパラーメータ</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation対象のディレクトリ</param>
        /// <param name="i_item">プレビュー対象のアイテム</param>
        /// <param name="i_previewWindow">プレビューウィンドウの種別</param>
        /// <param name="i_itemStatus">プレビュー対象のアイテムの状態</param>
        private CDtPreviewDownloadFileCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem,
            IDtViewItemInfo i_item, DtPreviewWindow i_previewWindow,
            DtPreviewItemStatus i_itemStatus) :
            base(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, getBusinessWorker())
        {
            // Start and end are logged in try/finally, so the end entry is written even when a
            // step below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // プレビュー先のウィンドウ、実行するエージェント、ワーカーに渡す引数
                m_previewWindowType = i_previewWindow;
                // The agent is chosen from the same logic view model and command parameter that
                // were handed to the base constructor.
                ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
                // This constructor always passes false as the third argument.
                m_parameter = new CDtPreviewDownloadFileParameter(i_item, i_navigationPaneDirectoryItem, false, i_itemStatus);

                // The handler is subscribed once per instance, after the base constructor has
                // supplied Worker. Each completed run of this command's worker therefore ends in
                // runWorkerCompletedDownloadFileHandler.
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(runWorkerCompletedDownloadFileHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion
    }
}
