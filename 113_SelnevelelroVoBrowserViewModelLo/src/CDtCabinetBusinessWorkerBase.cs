namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;

    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;

    /// <summary>
    /// Cabinet worder base
    /// </summary>
    public class CDtCabinetBusinessWorkerBase : System.ComponentModel.BackgroundWorker
    {
        /// <summary>
        /// i_ownerWindowInfo
        /// </summary>
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;

        /// <summary>
        /// Gets or sets the target cabinet.
        /// </summary>
        /// <value>The target cabinet.</value>
        public CDtCabinet Cabinet { get; set; }

        /// <summary>
        /// 選択されたノードを求める際に使用します。
        /// </summary>
        /// <value>The root node.</value>
        [CLSCompliant(false)]
        public IDtRootItemInfo RootNode { get; set; }

        /// <summary>
        /// View item information list.
        /// </summary>
        /// <value>The view item information list.</value>
        public CDtViewItemInfoList ViewItemInfoList { get; set; }

        /// <summary>
        /// Gets or sets the logic view model.
        /// </summary>
        /// <value>The logic view model.</value>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        /// <value>The command parameter.</value>
        public CDtCommandParameter CommandParameter { get; set; }

        /// <summary>
        /// Dialog owner window information
        /// </summary>
        /// <value>The owner window information.</value>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            get
            {
                // Created lazily, so this getter never returns null.
                if (m_ownerWindowInfo == null)
                {
                    m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();
                }

                return m_ownerWindowInfo;
            }

            set
            {
                m_ownerWindowInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the plug in data manager.
        /// </summary>
        /// <value>The plug in data manager.</value>
        public CDtCabinetPlugInDataManager CabinetPlugInDataManager { get; set; }

        /// <summary>
        /// Gets the worker processes
        /// </summary>
        protected virtual DtWorkerProcessType WorkerProcesses
        {
            get
            {
                // Subclasses override this to name their process. SetErrorMessage passes it on to
                // choose the error text, and None is the default.
                return DtWorkerProcessType.None;
            }
        }

        /// <summary>
        /// Initialize instance
        /// </summary>
        public CDtCabinetBusinessWorkerBase()
        {
            // Cancellation must stay enabled, because the command's Cancel checks
            // WorkerSupportsCancellation and does nothing when it is false.
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Set error message
        /// </summary>
        /// <param name="i_exception"> 例外オブジェクト </param>
        /// <param name="o_resultData">結果データ</param>
        /// <param name="args">引数</param>
        protected void SetErrorMessage(Exception i_exception, ref CDtResultData o_resultData, params object[] args)
        {
            // The exception is logged before the result data is filled, so it is recorded even if
            // building the message fails.
            CDtDefines.Logger.LogErrorException(i_exception);

            // ワーカー処理名
            DtWorkerProcessType workerProcesses = this.WorkerProcesses;
            // The result data is passed by ref and filled through CDtMessageDataCommon. The extra
            // args go on to the message unchanged.
            CDtMessageDataCommon.SetErrorMessage(i_exception, workerProcesses, ref o_resultData, null, args);
        }
    }

    /// <summary>
    /// Exception of CDtCabinetBusinessWorkerBase
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCabinetBusinessWorkerException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCabinetBusinessWorkerException" /> class.
        /// </summary>
        public CDtCabinetBusinessWorkerException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CDtCabinetBusinessWorkerException" /> class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CDtCabinetBusinessWorkerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CDtCabinetBusinessWorkerException" /> class with a
        /// specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public CDtCabinetBusinessWorkerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CDtCabinetBusinessWorkerException"/> class with a
        /// specified error message and information.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="moduleId">The module id that describes the error.</param>
        /// <param name="returnCode">The id that describes the error.</param>
        public CDtCabinetBusinessWorkerException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CDtCabinetBusinessWorkerException" /> class with a
        /// specified error message and information, and a reference to the
        /// inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">The module id that describes the error.</param>
        /// <param name="i_returnCode">The id that describes the error.</param>
        public CDtCabinetBusinessWorkerException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
