/*
 * Corrects the images of a list of pages on a thread of its own and reports progress and the final
 * result through bound properties and a callback. RunAsync resets the progress values and starts
 * imageCorrectWorker. The worker builds a correction parameter from the stored settings, begins
 * correction through the image document core and hands the executor to imageCorrect, which gets,
 * corrects and replaces each page in turn. The worker then ends correction and invokes
 * CompleteAction on every path. Document model calls are wrapped in delegates run by
 * CDtModelTaskFactory.RunNew on the document model's task scheduler, while CorrectImage is called
 * directly on the worker thread.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    internal class CDtImageCorrectProcessingViewModel : CDtProcessingViewModel
    {
        #region 定数
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCorrectProcessingViewModel.";
        #endregion // 定数

        #region プロパティ
        /// <summary>
        /// 処理完了アクションの取得/設定
        /// </summary>
        /// <remarks>
        /// 処理完了アクションの引数には CDtImageCorrectResult を渡す。
        /// </remarks>
        public Action<object> CompleteAction
        {
            get;
            set;
        }
        #endregion // プロパティ

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタを抑制するプライベートコンストラクタ
        /// </summary>
        private CDtImageCorrectProcessingViewModel()
            : base(DtProcessingType.None, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageCorrectProcessingViewModel(CDtCommonStatusViewModel i_commonStatusViewModel)
            : base(DtProcessingType.ImageCorrect, i_commonStatusViewModel)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName,
                                                   "Argument1 = {0}",
                                                   "i_commonStatusViewModel"
                                                   );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // コンストラクタ

        #region メソッド
        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            // The literal text "CompleteAction" is written in place of the delegate, so the output
            // does not show whether a callback is set.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "CompleteAction", "CompleteAction"
            );
        }

        /// <summary>
        /// 補正処理を非同期に実行
        /// </summary>
        public void RunAsync(CDtImageCorrectRunAsyncArgs i_args)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("RunAsync");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName,
                                                   "Argument1 = {0}",
                                                   i_args
                                                   );

                // i_args must not be null, because its page list is read directly. Progress starts
                // at 0 out of the page count, so three target pages give 0 of 3. updateProgress
                // later overwrites both values with what the executor reports.
                this.ProcessMaxValue = i_args.TargetPageIndexes.Count;
                this.ProcessValue = 0;
                this.CanCancel = true;
                #endregion // Log

                // Each call starts its own thread. The apartment state is set to STA before Start
                // because .NET allows it to be set only then. The thread is a foreground thread by
                // default, so the process keeps running until the worker ends.
                Thread asyncThread = new Thread(this.imageCorrectWorker);
                asyncThread.SetApartmentState(ApartmentState.STA);
                asyncThread.Name = "Image Correct Thread";
                asyncThread.Start(i_args);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
        }
        #endregion // メソッド

        #region Private Method
        /// <summary>
        /// 補正作業用スレッドワーカー
        /// </summary>
        private void imageCorrectWorker(object i_args)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("imageCorrectWorker");
            // resultValue is declared outside the try so that the catch can adjust it and the
            // outer finally can pass it to CompleteAction on any path.
            CDtImageCorrectResult resultValue = null;
            #endregion // Log

            try
            {
                #region Log
                CDtDefines.Logger.LogLocalFunctionStart(logClassName,
                                                        "Argument1 = {0}",
                                                        i_args
                                                        );
                #endregion // Log

                // A null or wrongly typed argument throws here. The catch then turns this into a
                // new result with ThrowException, and CompleteAction still runs.
                CDtImageCorrectRunAsyncArgs argX = i_args as CDtImageCorrectRunAsyncArgs;
                if (argX == null)
                {
                    throw new InvalidOperationException("パラメーターの指定が不正なため処理を中止します。");
                }

                // 編集ダイアログパラメーターの構築
                CDtImageCorrectSettingConfigurator configurator = new CDtImageCorrectSettingConfigurator();
                // A fresh configurator supplies the default parameter for the chosen correction
                // process. The page list, the base class's cancellation token and the progress
                // callback are attached to it next. CancellationTokenSource is null until
                // Initialize has run; in that case reading Token throws and the run ends with
                // ThrowException.
                var parameter = configurator.CreateDefaultImageCorrectParameter(argX.CorrectProcess);
                parameter.SetPageIndexList(argX.TargetPageIndexes);
                parameter.CancelToken = CancellationTokenSource.Token;
                parameter.ProgressChangedAction = new Action<int, int, bool>(this.updateProgress);

                // 画像補正実行オブジェクト
                IDtImageCorrectExecutor executor = null;

                try
                {
                    //--------------------------------------------------------------------------------//

                    // カーソルクリック(回転)操作高速化のため
                    // 補正開始前にメソッドを呼んでjpegフォーマットを退避する
                    Action beginActionX = delegate
                    {
                        // The compression format is set before BeginImageCorrect is called.
                        // executor is assigned only inside this delegate.
                        this.ImageDocumentCore.SetImageCompressionFormat(configurator.ImageCompressionFormat);
                        executor = this.ImageDocumentCore.ImageCorrect.BeginImageCorrect(parameter);
                    };

                    // If executor is still null, or its initialization did not report Success, the
                    // page loop is skipped. The finally block still calls EndImageCorrect with
                    // that executor.
                    CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, beginActionX);

                    // View updates are turned off only for the page loop, and the finally block
                    // turns them back on even if imageCorrect throws.
                    this.CommonStatusViewModel.CanUpdateView = false;
                    if (executor != null && executor.CanInitialized == DtCorrectImageResult.Success)
                    {
                        this.imageCorrect(executor, parameter);
                    }
                }
                finally
                {
                    //--------------------------------------------------------------------------------//
                    this.CommonStatusViewModel.CanUpdateView = true;

                    // 後始末

                    Action endActionX = delegate
                    {
                        // EndImageCorrect supplies the result that is passed to CompleteAction. It
                        // runs even when imageCorrect threw, so in that case the catch below finds
                        // resultValue already set and only overwrites its Result code.
                        resultValue = this.ImageDocumentCore.ImageCorrect.EndImageCorrect(executor);
                    };

                    CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, endActionX);
                }
            }
            catch (Exception ex)
            {
                // For example, if ReplaceImage throws OutOfMemoryException, the inner finally
                // still ends correction and sets resultValue, and here its Result becomes
                // OtherMemoryError; any other exception gives ThrowException. If EndImageCorrect
                // itself threw, resultValue is still null and a new result is created.
                CDtDefines.Logger.LogErrorException(ex);

                if (resultValue == null)
                {
                    resultValue = new CDtImageCorrectResult();
                }

                if (ex is OutOfMemoryException)
                {
                    resultValue.Result = DtCorrectImageResult.OtherMemoryError;
                }
                else
                {
                    resultValue.Result = DtCorrectImageResult.ThrowException;
                }
            }
            finally
            {
                // AllowEndProcess is raised before CompleteAction is invoked, and both run on the
                // worker thread. CompleteAction receives null if EndImageCorrect returned null
                // without throwing.
                this.AllowEndProcess = true;

                if (this.CompleteAction != null)
                {
                    this.CompleteAction(resultValue);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
        }

        /// <summary>
        /// 補正本体処理
        /// </summary>
        private void imageCorrect(
            IDtImageCorrectExecutor i_imageCorrectExecutor,
            CDtImageCorrectParameter i_parameter)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("imageCorrect");
            #endregion // Log

            try
            {
                #region Log
                CDtDefines.Logger.LogLocalFunctionStart(logClassName,
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        i_imageCorrectExecutor, i_parameter
                                                        );
                #endregion // Log

                // Pages are processed in the order of PageIndexList. If the image fetch, the
                // correction or the replacement of any page does not return Success, the whole
                // loop stops and later pages are left untouched.
                foreach (var pageIndex in i_parameter.PageIndexList)
                {
                    //--------------------------------------------------------------------------------//
                    // 補正対象ページ画像データの取得
                    CDtImageCorrectInputData pageImageData = null;
                    Action getImageActionX = delegate
                    {
                        pageImageData = i_imageCorrectExecutor.GetImage(pageIndex);
                    };

                    // pageImageData is captured by the delegate, so only GetImage inside it sets
                    // the value. A null or non-Success result ends the loop.
                    CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, getImageActionX);

                    if (pageImageData == null)
                    {
                        break;
                    }
                    else if (pageImageData.Result != DtCorrectImageResult.Success)
                    {
                        break;
                    }

                    //--------------------------------------------------------------------------------//
                    // 画像補正実処理
                    var originalImageFormat = pageImageData.ImageFormat;
                    CDtImageCorrectOutputData correctOutputData = null;

                    // Only pages that carry an image are corrected. For a page whose HasImage is
                    // false, correctOutputData stays null, replacement is skipped and the loop
                    // moves on to the next page.
                    if (pageImageData != null
                        && pageImageData.Result == DtCorrectImageResult.Success
                        && pageImageData.HasImage)
                    {
                        // CorrectImage runs directly on this worker thread, not through the task
                        // scheduler. It receives the parameter that carries the cancellation token
                        // and the progress callback.
                        correctOutputData = i_imageCorrectExecutor.CorrectImage(pageIndex, pageImageData, i_parameter);

                        if (correctOutputData == null)
                        {
                            break;
                        }
                        else if (correctOutputData.Result != DtCorrectImageResult.Success)
                        {
                            break;
                        }
                    }

                    // The delegate above captures this variable, so clearing it drops the
                    // reference to the input image before the replacement step.
                    pageImageData = null;

                    //--------------------------------------------------------------------------------//
                    // 補正済み画像の置換処理
                    DtCorrectImageResult replaceResult = default(DtCorrectImageResult);

                    if (correctOutputData != null
                        && correctOutputData.Result == DtCorrectImageResult.Success
                        && correctOutputData.HasImage)
                    {
                        Action replaceActionX = delegate
                        {
                            // The replacement keeps the page's original image format and applies
                            // the rotation angle that the correction reported.
                            replaceResult = i_imageCorrectExecutor.ReplaceImage(pageIndex, correctOutputData,
                                                                                originalImageFormat,
                                                                                correctOutputData.RotateAngle);
                        };

                        CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, replaceActionX);

                        //--------------------------------------------------------------------------------//
                        // 後処理
                        correctOutputData.ClearImage();

                        // ClearImage has already run at this point, so the corrected image data is
                        // released whether or not the replacement succeeded.
                        if (replaceResult != DtCorrectImageResult.Success)
                        {
                            break;
                        }
                    }

                    //--------------------------------------------------------------------------------//
                    correctOutputData = null;
                    //--------------------------------------------------------------------------------//
                }
            }
            finally
            {
                // Dispatcher.FromThread returns a dispatcher only if one was created on this
                // thread during correction. Queuing a shutdown and then calling Dispatcher.Run
                // pumps that queue until the shutdown is processed, so Run returns and the
                // dispatcher is shut down before the thread ends.
                Dispatcher diq = Dispatcher.FromThread(Thread.CurrentThread);
                if (null != diq)
                {
                    diq.BeginInvokeShutdown(DispatcherPriority.Normal);		// Dispatcherを終了させます。
                    Dispatcher.Run();			// ディスパッチャのメッセージ ポンピング ループを作成して起動します。
                }

                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
        }
        #endregion // Private Method

        #region Callback
        /// <summary>
        /// プログレス更新
        /// </summary>
        private void updateProgress(
            int i_currentValue,
            int i_maxValue,
            bool i_canCancel)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("updateProgress");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logClassName,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_currentValue, i_maxValue, i_canCancel
                                                        );
            #endregion // Log

            // These values come from the executor's progress callback and replace the ones set by
            // RunAsync. Each setter raises PropertyChanged only when its value changes.
            this.ProcessMaxValue = i_maxValue;
            this.ProcessValue = i_currentValue;
            this.CanCancel = i_canCancel;

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // Callback
    }
}
