using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// View model of the annotation convert tool's main window: the library folder to convert,
    /// the conversion options, and the progress of the running CDtAnnotationConvertCommand.
    /// </summary>
    public class CDtMainWindowViewModel : CDtViewModelBase, IDisposable
    {
        #region Private Member-Variable

        /// <summary>
        /// Main window (owner of the tool's dialogs and message boxes).
        /// </summary>
        private readonly Window m_ownerWindow;

        /// <summary>
        /// Library folder whose PDF and binder files are converted.
        /// </summary>
        private string m_folderPath = string.Empty;

        /// <summary>
        /// The commands can run (no conversion is running).
        /// </summary>
        private bool m_canExecuteCommand = true;

        /// <summary>
        /// Number of files handled so far.
        /// </summary>
        private int m_convertFileCount = 0;

        /// <summary>
        /// Number of files found.
        /// </summary>
        private int m_totalFileCount = 1;

        /// <summary>
        /// Name of the file being converted.
        /// </summary>
        private string m_convertFileName = string.Empty;

        /// <summary>
        /// Visibility of the progress.
        /// </summary>
        private Visibility m_progressVisibility = Visibility.Hidden;

        /// <summary>
        /// Remove reader extensions and PDF/A information so that conversion goes on.
        /// </summary>
        private bool m_isConvertContinue = false;

        /// <summary>
        /// Ask for the password of a protected file.
        /// </summary>
        private bool m_isNeedPassword = true;

        /// <summary>
        /// The running conversion (one instance serves one run).
        /// </summary>
        private CDtAnnotationConvertCommand m_annotationConvertCommand = null;

        #endregion Private Member-Variable

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_ownerWindow">main window</param>
        public CDtMainWindowViewModel(Window i_ownerWindow)
        {
            m_ownerWindow = i_ownerWindow;
            ConvertCommand = new CDtRelayCommand(executeConvert, canExecuteConvert);
            CancelCommand = new CDtRelayCommand(executeCancel, canExecuteCancel);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Main window
        /// </summary>
        public Window OwnerWindow
        {
            get { return m_ownerWindow; }
        }

        /// <summary>
        /// Library folder to convert (the tool's first argument)
        /// </summary>
        public string FolderPath
        {
            get { return m_folderPath; }
            set
            {
                m_folderPath = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The commands can run
        /// </summary>
        public bool CanExecuteCommand
        {
            get { return m_canExecuteCommand; }
            set
            {
                m_canExecuteCommand = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Number of files handled so far
        /// </summary>
        public int ConvertFileCount
        {
            get { return m_convertFileCount; }
            set
            {
                m_convertFileCount = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Number of files found
        /// </summary>
        public int TotalFileCount
        {
            get { return m_totalFileCount; }
            set
            {
                m_totalFileCount = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Name of the file being converted
        /// </summary>
        public string ConvertFileName
        {
            get { return m_convertFileName; }
            set
            {
                m_convertFileName = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Visibility of the progress
        /// </summary>
        public Visibility ProgressVisibility
        {
            get { return m_progressVisibility; }
            set
            {
                m_progressVisibility = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Remove reader extensions and PDF/A information so that conversion goes on
        /// </summary>
        public bool IsConvertContinue
        {
            get { return m_isConvertContinue; }
            set
            {
                m_isConvertContinue = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Ask for the password of a protected file
        /// </summary>
        public bool IsNeedPassword
        {
            get { return m_isNeedPassword; }
            set
            {
                m_isNeedPassword = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Starts the conversion of the folder
        /// </summary>
        public ICommand ConvertCommand { get; private set; }

        /// <summary>
        /// Cancels the running conversion
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the cursor of the main window (AppStarting while the conversion runs).
        /// </summary>
        /// <param name="i_cursor">cursor</param>
        public void setExecuteState(Cursor i_cursor)
        {
            if (m_ownerWindow != null)
            {
                m_ownerWindow.Cursor = i_cursor;
            }
        }

        /// <summary>
        /// The main window may close: no conversion is running.
        /// </summary>
        /// <returns>true: may close</returns>
        public bool canCloseMainWindow()
        {
            return CanExecuteCommand;
        }

        /// <summary>
        /// Cancels a running conversion and releases it.
        /// </summary>
        public void Dispose()
        {
            if (m_annotationConvertCommand != null)
            {
                if (m_annotationConvertCommand.IsBusy)
                {
                    m_annotationConvertCommand.CancelAsync();
                }
                m_annotationConvertCommand.Dispose();
                m_annotationConvertCommand = null;
            }
        }

        /// <summary>
        /// Starts a conversion run over FolderPath.
        /// </summary>
        /// <param name="i_parameter">unused</param>
        private void executeConvert(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "FolderPath = {0}", FolderPath);

                if (m_annotationConvertCommand != null)
                {
                    m_annotationConvertCommand.Dispose();
                }
                m_annotationConvertCommand = new CDtAnnotationConvertCommand(this);
                m_annotationConvertCommand.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// A run can start when none is running and a folder is given.
        /// </summary>
        /// <param name="i_parameter">unused</param>
        /// <returns>true: can start</returns>
        private bool canExecuteConvert(object i_parameter)
        {
            return CanExecuteCommand && !String.IsNullOrEmpty(FolderPath);
        }

        /// <summary>
        /// Asks the running conversion to stop (it stops before the next file).
        /// </summary>
        /// <param name="i_parameter">unused</param>
        private void executeCancel(object i_parameter)
        {
            if (m_annotationConvertCommand != null && m_annotationConvertCommand.IsBusy)
            {
                m_annotationConvertCommand.CancelAsync();
            }
        }

        /// <summary>
        /// Cancel is possible while a run is going on.
        /// </summary>
        /// <param name="i_parameter">unused</param>
        /// <returns>true: can cancel</returns>
        private bool canExecuteCancel(object i_parameter)
        {
            return m_annotationConvertCommand != null && m_annotationConvertCommand.IsBusy;
        }

        #endregion Methods
    }
}
