/*
 * Starts an external annotation conversion tool from the install folder on a background worker and
 * reports failures to the user. When exactly one suitable cabinet or folder item is selected, its
 * address is passed to the tool. The DoWork handler always puts a CDtResultData into e.Result, and
 * the completion handler reads it back to decide whether to show an error box. If another instance
 * of the tool is already running, the command refuses to start one and reports an error instead.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// 注釈変換のCommand
    /// </summary>
    public class CDtAnnotationConvertCommand : CDtCabinetActionCommandBase
    {
        /// <summary>
        /// 注釈コンバートツールの実行ファイル名
        /// </summary>
        private const string ANNOTATION_CONVERT_TOOL_NAME = "elroVo.AnnotationConvertTool.exe";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック共通ViewModel</param>
        /// <param name="i_commandParameter">コマンドラインパラメータ</param>
        public CDtAnnotationConvertCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter ) : base( i_logicViewModel, i_commandParameter, null, getWorkerBase() )
        {
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // Both handlers are attached before the worker starts. The result built in the
                // DoWork handler is the only data the completion handler gets.
                this.Worker.DoWork += this.annotationConvertEventHandler;
                this.Worker.RunWorkerCompleted += this.annotationConvertCompletedEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 別スレッドで実行する注釈付きTIFFの変換処理
        /// </summary>
        /// <param name="sender"><see cref="BackgroundWorker.DoWork"/>のSenderパラメータ</param>
        /// <param name="e"><see cref="BackgroundWorker.DoWork"/>のイベントパラメータ</param>
        private void annotationConvertEventHandler( object sender, System.ComponentModel.DoWorkEventArgs e )
        {
            // Created outside the try so that the finally block can always hand it to e.Result,
            // even after the early return or an exception. Its Result stays as constructed unless
            // an error path sets it.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                ProcessStartInfo p = new ProcessStartInfo();
                // The install path and the executable name are joined with no separator added, so
                // the install path must already end with one.
                p.FileName = CIwAppEnvironment.GetInstallPath() + ANNOTATION_CONVERT_TOOL_NAME;
                // With no parameter or no target list, nothing is launched and no error is
                // reported.
                if( this.CommandParameter != null && this.CommandParameter.TargetItems != null )
                {
                    // Only one instance of the tool is allowed. If one is running, error
                    // MG_FLV_0317 is stored and the method returns; the finally block still sets
                    // e.Result.
                    if( CDtBrowserUtility.IsRunningAnnotationConvertTool() )
                    {
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0317", CDtBrowserErrorCodeManager.Instance.GetProperty( "021" ) );
                        return;
                    }
                    // Only a single selected item can supply an argument. With zero or several
                    // targets, the tool starts with no arguments.
                    if( this.CommandParameter.TargetItems.Count == 1 )
                    {
                        IDtViewItemInfo viewItemInfo = this.CommandParameter.TargetItems[0];
                        CDtCabinet cabinet = viewItemInfo as CDtCabinet;
                        CDtFolderItemWrapper folderItem = viewItemInfo as CDtFolderItemWrapper;
                        CDtSearchItemWrapper searchItem = viewItemInfo as CDtSearchItemWrapper;
                        // An argument is passed only for a cabinet that is not a fax library, or
                        // for a folder item that is not also a search item. Any other single item
                        // starts the tool with no argument.
                        if( ( ( cabinet != null && !cabinet.IsFaxLibrary ) || ( folderItem != null && searchItem == null ) ) )
                        {
                            // A null address becomes empty, and double quotes are removed so the
                            // value cannot close the quoted argument early. For example, an
                            // address of C:\a"b gives the argument string   "C:\ab".
                            p.Arguments = "  \"" + ( viewItemInfo.Address ?? string.Empty ).Replace( "\"", string.Empty ) + "\"";
                        }
                    }

                    // The process is started without waiting for it, so the result reflects only
                    // whether the launch threw, not whether the conversion succeeded.
                    Process.Start( p );
                }
            }
            catch( Exception ex )
            {
                // Any exception, including a failed launch, is logged and turned into error
                // MG_FLV_0019.
                CDtDefines.Logger.LogErrorException( ex );
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) );
            }
            finally
            {
                e.Result = resultData;
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 別スレッドで実行する注釈付きTIFFの変換処理の完了イベントハンドラ
        /// </summary>
        /// <param name="sender"><see cref="System.ComponentModel.BackgroundWorker.RunWorkerCompleted"/>のSenderパラメータ</param>
        /// <param name="e"><see cref="System.ComponentModel.BackgroundWorker.RunWorkerCompleted"/>のイベントパラメータ</param>
        private void annotationConvertCompletedEventHandler( object sender, RunWorkerCompletedEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // This is the object the DoWork handler stored in e.Result in its finally block.
                CDtResultData resultData = e.Result as CDtResultData;
                if( DtResultType.Error.Equals( resultData.Result ) )
                {
                    // Showing the message box here, in the completion handler rather than in
                    // DoWork, keeps the UI work out of the background handler.
                    CDtBrowserMessageBoxHelper.ShowMessageBox( this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// CDtCabinetBusinessWorkerBaseのインスタンスを生成して返す
        /// </summary>
        /// <returns>Base(CDtCabinetBusinessWorkerBase)</returns>
        private static CDtCabinetBusinessWorkerBase getWorkerBase()
        {
            // This must be static because it is called in the constructor's base initializer,
            // where instance members cannot yet be used.
            return new CDtCabinetBusinessWorkerBase();
        }
    }
}
