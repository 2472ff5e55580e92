/*
 * Holds one import log entry as a WPF-bindable object: status, document identity, location, file
 * and metadata paths, notification time and a comment. Every settable property follows one
 * pattern: compare the new value with the backing field, return if equal, otherwise store it and
 * raise PropertyChanged with the property's name. FileIconImageSource is the only derived member.
 * It reads the stored file path on each access and is not announced when FilePath changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.IO;
using Selnevel.elroVo.TaskTray.Utility;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    public class CDtLogObjectImport : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A no-op without subscribers. Otherwise it passes this entry and the given name to each
        /// handler, and that literal name must match the property for a binding to update.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private LogStatusType m_status;

        public LogStatusType Status
        {
            get
            {
                return m_status;
            }
            set
            {
                // Returning early on an equal status avoids a notification for an assignment that
                // changes nothing.
                if (m_status == value)
                {
                    return;
                }
                m_status = value;
                OnPropertyChanged("Status");
            }
        }

        private string m_documentID;

        public string DocumentID
        {
            get
            {
                return m_documentID;
            }
            set
            {
                // Strings compare by value, so assigning an equal but distinct string instance is
                // ignored and raises no event.
                if (m_documentID == value)
                {
                    return;
                }
                m_documentID = value;
                OnPropertyChanged("DocumentID");
            }
        }

        private string m_documentName;

        public string DocumentName
        {
            get
            {
                return m_documentName;
            }
            set
            {
                if (m_documentName == value)
                {
                    return;
                }
                m_documentName = value;
                OnPropertyChanged("DocumentName");
            }
        }

        private string m_location;

        public string Location
        {
            get
            {
                return m_location;
            }
            set
            {
                if (m_location == value)
                {
                    return;
                }
                m_location = value;
                OnPropertyChanged("Location");
            }
        }

        private string m_filePath;

        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                if (m_filePath == value)
                {
                    return;
                }
                m_filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        private string m_metaDataPath;

        public string MetaDataPath
        {
            get
            {
                return m_metaDataPath;
            }
            set
            {
                if (m_metaDataPath == value)
                {
                    return;
                }
                m_metaDataPath = value;
                OnPropertyChanged("MetaDataPath");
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
                // DateTime equality compares ticks only. Two times with equal ticks but different
                // Kind therefore count as the same and raise nothing.
                if (m_notificationTime == value)
                {
                    return;
                }
                m_notificationTime = value;
                OnPropertyChanged("NotificationTime");
            }
        }

        private string m_comment;

        public string Comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                if (m_comment == value)
                {
                    return;
                }
                m_comment = value;
                OnPropertyChanged("Comment");
            }
        }

        public ImageSource FileIconImageSource
        {
            get
            {
                // The icon is looked up from m_filePath exactly as stored. Unauthorized-access and
                // I/O failures turn into null, leaving the list's icon slot blank, while other
                // exceptions reach the caller.
                try
                {
                    return CDtIconManager.Instance.GetSmallIconFromFilePath(this.m_filePath, null);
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
    }
}
