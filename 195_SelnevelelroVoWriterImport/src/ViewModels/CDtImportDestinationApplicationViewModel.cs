using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Writer.Import.Common.Commands;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.ViewModels
{
    /// <summary>
    /// インポートアプリケーションのViewModelクラス
    /// </summary>
    /// <remarks>
    /// Ends the import (ApplicationShutdownCommand). The file to import is the writer's output,
    /// which the import owns: unless a binder editor has been given it (the binder controller
    /// clears IsDeleteWriterDesignationFile, the editor then reads it), it is deleted when the
    /// import ends.
    /// </remarks>
    public class CDtImportDestinationApplicationViewModel : CDtViewModelBase
    {
        #region Member

        /// <summary>
        /// インポートするファイルのパス
        /// </summary>
        private readonly string m_writerDesignationFilePath;

        /// <summary>
        /// アプリケーション終了コマンド
        /// </summary>
        private ICommand m_applicationShutdownCommand;

        #endregion

        #region Property

        /// <summary>
        /// 終了時にインポートするファイルを削除するか
        /// </summary>
        public bool IsDeleteWriterDesignationFile
        {
            get;
            set;
        }

        /// <summary>
        /// アプリケーション終了コマンド
        /// </summary>
        public ICommand ApplicationShutdownCommand
        {
            get
            {
                if (m_applicationShutdownCommand == null)
                {
                    m_applicationShutdownCommand = new CDtDelegateCommand(executeApplicationShutdown, null);
                }
                return m_applicationShutdownCommand;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_writerDesignationFilePath">インポートするファイルのパス</param>
        public CDtImportDestinationApplicationViewModel(string i_writerDesignationFilePath)
        {
            m_writerDesignationFilePath = i_writerDesignationFilePath;
            this.IsDeleteWriterDesignationFile = true;
        }

        #endregion

        #region Method

        /// <summary>
        /// アプリケーションを終了する
        /// </summary>
        private void executeApplicationShutdown()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "IsDeleteWriterDesignationFile = {0} : FilePath = {1}", this.IsDeleteWriterDesignationFile, m_writerDesignationFilePath);

                if (this.IsDeleteWriterDesignationFile && !string.IsNullOrEmpty(m_writerDesignationFilePath))
                {
                    CDtFileUtilities.DeleteFile(m_writerDesignationFilePath);
                }

                if (Application.Current != null)
                {
                    Application.Current.Shutdown();
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
