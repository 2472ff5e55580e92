/*
 * The entry point for external-access imports. It validates the command line, chooses a controller
 * by access type, and gives that controller the event that shuts the import application down. The
 * constructor subscribes this class's own terminationExternalAccess handler to a private event,
 * and that event's delegate is what the Binder editor and Browser controllers receive and invoke
 * when they finish. StartExternalAccess shuts the application down itself whenever no controller
 * was started: when the analyzer is null, when the additional file is missing, or when the access
 * type is anything other than DocumentBinder or Browser.
 */
using System;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses
{
    /// <summary>
    /// 外部連携機能のInstance管理クラス
    /// </summary>
    public class CDtExternalAccessManager
    {
        #region Event

        /// <summary>
        /// 外部アクセス終了イベント
        /// </summary>
        private event EventHandler terminationExternalAccessEvent;
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtExternalAccessManager()
        {
            // The subscription must happen here, before StartExternalAccess passes the event on.
            // Controllers receive the delegate value as it is at that moment, so a handler added
            // later would not reach them.
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //外部アクセス終了イベントを登録する
                this.terminationExternalAccessEvent += terminationExternalAccess;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// 外部アクセスを開始する
        /// </summary>
        /// <param name="i_commandLineAnalyzer">コマンドラインアナライザ</param>
        /// <param name="i_accessType">外部アクセスタイプ</param>
        public void StartExternalAccess(CDtCommandLineAnalyzer i_commandLineAnalyzer,
            DtExternalAccessType i_accessType)
        {
            //外部アクセス処理が実行されたか判定するフラグ
            //trueの場合は、条件に一致し正常に実行されたという判定
            var isExecuted = false;

            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_commandLineAnalyzer, i_accessType);

                //引数の値チェック
                if (i_commandLineAnalyzer == null)
                {
                    // Returns without throwing. isExecuted is still false, so the finally shuts
                    // the application down.
                    var argumentNullException = new ArgumentNullException("i_commandLineAnalyzer");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", argumentNullException.Message);
                    return;
                }

                //ファイルの存在チェックを行う
                if (!CDtFileUtilities.IsFileExists(i_commandLineAnalyzer.AditionalFilePath))
                {
                    //ファイルが存在しない場合は以降の処理を行わない
                    CDtBusinessProcess.MessageBox_FileNotFound(null);
                    // IsFileExists also returns false for null, empty or malformed paths, so those
                    // cases come here too. The user is told, the error is logged, and the finally
                    // ends the application.
                    var fileNotFoundException = new System.IO.FileNotFoundException(i_commandLineAnalyzer.AditionalFilePath);
                    CDtLoggerUtilies.s_Logger.LogError("{0}", fileNotFoundException.Message);
                    return;
                }

                // Only these two values start a controller. For any other value the switch does
                // nothing and the finally ends the application.
                switch (i_accessType)
                {
                    //[Binderエディタインポート]起動時
                    case DtExternalAccessType.DocumentBinder:
                        {
                            //処理が実行された
                            isExecuted = true;

                            //ドキュメントバインダーを起動するコントローラを生成する
                            var binderEditorController = new CDtBinderEditorController(i_commandLineAnalyzer, this.terminationExternalAccessEvent);

                            //ドキュメントバインダーの起動を開始させる
                            binderEditorController.StartBinderEditorAccess();
                        }
                        // isExecuted was set before the controller was built. An exception from
                        // the Binder controller therefore skips the shutdown in the finally and
                        // reaches the caller.
                        break;

                    //Browser連携起動時
                    case DtExternalAccessType.Browser:
                        {
                            //処理が実行された
                            isExecuted = true;

                            //ファイルを編集して保存とは文字列を含んでいる可能性がある
                            //編集ファイル名を書き換える
                            i_commandLineAnalyzer.ReplaceEditDocumentName();

                            //Browser連携を起動するコントローラを生成する
                            var browserController = new CDtBrowserController(i_commandLineAnalyzer, this.terminationExternalAccessEvent);

                            //Browser連携の起動を開始させる
                            browserController.StartBrowserAccess();
                        }
                        // StartBrowserAccess returns once a worker is started or a dialog is
                        // handed off, so the manager does not wait. Shutdown comes later through
                        // the event.
                        break;
                }
            }
            finally
            {
                //処理が実行されなかった場合は終了する
                if (!isExecuted)
                {
                    // Called directly rather than through the event, with this manager as the
                    // sender.
                    this.terminationExternalAccess(this, EventArgs.Empty);
                }

                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポーターアプリ終了処理メソッド
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">イベント引数</param>
        private void terminationExternalAccess(object i_sender, EventArgs i_e)
        {
            // The same handler serves the direct call above and every controller's invocation of
            // the event. Each path runs the shutdown command of the current application view model
            // with a null parameter.
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                //WiP ImportDestinationApplicationを閉じる
                CDtImportDestinationApplication.ApplicationCurrentViewModel.ApplicationShutdownCommand.Execute(null);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
