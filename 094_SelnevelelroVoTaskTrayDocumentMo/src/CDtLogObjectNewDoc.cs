/*
 * Represents one new-document notification entry for a WPF log view: status, document name,
 * location, who updated it and when, file path and notification time. Each setter stores its value
 * and raises PropertyChanged only on a real change. FileIconImageSource looks up a small icon from
 * the stored file path on every read. ToString flattens the whole entry into one
 * semicolon-separated line of Name:value pairs.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Media;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    public class CDtLogObjectNewDoc : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Skips the call when nothing is subscribed. Otherwise every handler receives this entry
        /// as sender and the given property name, which must match the property exactly for
        /// bindings to react.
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
                // Enum values compare directly, so setting the status it already has raises no
                // notification.
                if (m_status == value)
                {
                    return;
                }
                m_status = value;
                OnPropertyChanged("Status");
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

        private DateTime m_updateTime;

        public DateTime UpdateTime
        {
            get
            {
                return m_updateTime;
            }
            set
            {
                // UpdateTime and NotificationTime are independent values. Both go through DateTime
                // equality, which looks only at ticks, so a value differing just in Kind is
                // treated as unchanged.
                if (m_updateTime == value)
                {
                    return;
                }
                m_updateTime = value;
                OnPropertyChanged("UpdateTime");
            }
        }

        private string m_updater;

        public string Updater
        {
            get
            {
                return m_updater;
            }
            set
            {
                if (m_updater == value)
                {
                    return;
                }
                m_updater = value;
                OnPropertyChanged("Updater");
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

        public ImageSource FileIconImageSource
        {
            get
            {
                // A file that cannot be accessed or read yields null rather than an exception,
                // leaving the icon empty. Other exception types are not caught here.
                try
                {
                    return CDtIconManager.Instance.GetSmallIconFromFilePath(this.m_filePath, null);
                }
                catch(UnauthorizedAccessException)
                {
                    return null;
                }
                catch(IOException)
                {
                    return null;
                }
            }
        }

        public override string ToString()
        {
            // Fields are written in a fixed order: Status, DocumentName, NotificationTime,
            // UpdateTime, Location, Updater, FilePath, each closed by a semicolon. Both dates use
            // the invariant culture, so the text is the same on any machine. A null string field
            // appends nothing, giving for example "Updater:;".
            return new StringBuilder()
                .Append("Status:").Append(this.m_status.ToString()).Append(";")
                .Append("DocumentName:").Append(this.m_documentName).Append(";")
                .Append("NotificationTime:").Append(this.m_notificationTime.ToString(CultureInfo.InvariantCulture)).Append(";")
                .Append("UpdateTime:").Append(this.m_updateTime.ToString(CultureInfo.InvariantCulture)).Append(";")
                .Append("Location:").Append(this.m_location).Append(";")
                .Append("Updater:").Append(this.m_updater).Append(";")
                .Append("FilePath:").Append(this.m_filePath).Append(";")
                .ToString();
        }
    }
}
