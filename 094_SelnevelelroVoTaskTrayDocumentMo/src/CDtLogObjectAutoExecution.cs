/*
 * Holds one log entry for an automatic execution of a file, in a form that WPF bindings can watch.
 * Each settable property stores into a private field and raises PropertyChanged only when the
 * value really changes. FilePath is not stored; it is rebuilt on every read from FolderPath and
 * FileName. FileIconImageSource derives its icon from that rebuilt path, so both derived members
 * need the folder and file name set first, and neither raises a change notification of its own.
 */
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    public class CDtLogObjectAutoExecution : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. The names are passed as literal strings, so
        /// each must match its property's name for a binding to refresh.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ImageSource FileIconImageSource
        {
            get
            {
                // Access and I/O failures from the icon lookup become null, so an unreadable or
                // missing file shows no icon instead of breaking the binding. Any other exception
                // still propagates.
                try
                {
                    return Browser.Common.CDtIconManager.Instance.GetSmallIconFromFilePath(this.FilePath, null);
                }
                catch (UnauthorizedAccessException)
                {
                    return null;
                }
                catch (IOException)
                {
                    return null;
                }
            }
        }

        private string m_fileName;

        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                // Assigning the current value returns early, so listeners are not told of a
                // non-change. String equality here compares by value.
                if (m_fileName == value)
                {
                    return;
                }
                m_fileName = value;
                OnPropertyChanged("FileName");
            }
        }

        private string m_folderPath;

        public string FolderPath
        {
            get
            {
                return m_folderPath;
            }
            set
            {
                if (m_folderPath == value)
                {
                    return;
                }
                m_folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        public string FilePath
        {
            get
            {
                // Path.Combine throws ArgumentNullException if either field is still null, so
                // FolderPath and FileName must both be set before FilePath is read.
                string temp = System.IO.Path.Combine(this.m_folderPath, this.m_fileName);
                // When the folder string is a well-formed URI, relative or absolute, it is first
                // turned into a local path. That path is combined with the file name, and the
                // result is turned back into location form. Otherwise the plain combined path from
                // above is returned.
                if (System.Uri.IsWellFormedUriString(this.m_folderPath, System.UriKind.RelativeOrAbsolute))
                {
                    temp = Browser.ViewModel.Logic.CDtAbstractItemWrapperHelper.ConvertToLocation(System.IO.Path.Combine(Browser.ViewModel.Logic.CDtAbstractItemWrapperHelper.ConvertToLocalPath(this.m_folderPath), this.m_fileName));
                }
                return temp;
            }
        }

        private string m_autoExecutionType;

        public string AutoExecutionType
        {
            get
            {
                return m_autoExecutionType;
            }
            set
            {
                if (m_autoExecutionType == value)
                {
                    return;
                }
                m_autoExecutionType = value;
                OnPropertyChanged("AutoExecutionType");
            }
        }

        /// <summary>
        /// Starts as a fresh result object rather than null, so ExecutionResult can be read before
        /// any assignment.
        /// </summary>
        private CDtAutoExecutionResult m_executionResult = new CDtAutoExecutionResult();

        public CDtAutoExecutionResult ExecutionResult
        {
            get
            {
                return m_executionResult;
            }
            set
            {
                if (m_executionResult == value)
                {
                    return;
                }
                m_executionResult = value;
                OnPropertyChanged("ExecutionResult");
            }
        }

        private DateTime m_notificationTime;

        public DateTime NotificationTime
        {
            get
            {
                return m_notificationTime;
            }
            set
            {
                if (m_notificationTime == value)
                {
                    return;
                }
                m_notificationTime = value;
                OnPropertyChanged("NotificationTime");
            }
        }
    }
}
