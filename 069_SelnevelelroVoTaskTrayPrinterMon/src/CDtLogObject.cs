/*
 * Defines the in-memory log entries for print jobs, sent faxes and received faxes. Each raises
 * PropertyChanged when a property actually changes, so bound views can refresh. The abstract base
 * holds the printer name, completion time and status shared by all three, and each subclass passes
 * itself as the type argument; CDtLogFilesHandler relies on that to cast an entry of type T to its
 * base. String setters ignore null, trim trailing whitespace and notify only on a real change. The
 * base constructor writes its fields directly and skips those rules.
 */
namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    using System;
    using System.ComponentModel;
    using Selnevel.elroVo.TaskTray.Gadget;
    using LogStatusType = Selnevel.elroVo.TaskTray.DocumentMonitor.LogStatusType;

    /// <summary>
    /// 印刷ログを表すクラスで INotifyPropertyChanged を実装します。
    /// </summary>
    public abstract class CDtLogObject<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        protected CDtLogObject()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_printer">プリンタ名</param>
        /// <param name="i_completionTime">印刷開始時刻</param>
        /// <param name="i_status">ステータス</param>
        protected CDtLogObject(string i_printer, DateTime i_completionTime, LogStatusType i_status)
        {
            // Fields are assigned directly here, so there is no trimming, no null check and no
            // PropertyChanged, unlike the setters. A null printer is stored as null.
            m_printer = i_printer;
            m_completionTime = i_completionTime;
            m_status = i_status;
        }

        /// <summary>
        /// プリンタ名。
        /// </summary>
        public string Printer
        {
            get { return m_printer; }
            set
            {
                // Null is ignored rather than stored, so the previous value stays.
                if (null == value)
                    return;

                // The comparison is made after trimming. With "Printer1" stored, assigning
                // "Printer1  " raises no event; assigning "Printer2 " stores "Printer2" and raises
                // one.
                string newValue = value.TrimEnd();
                if (m_printer == newValue)
                    return;

                m_printer = newValue;
                OnPropertyChanged("Printer");
            }
        }
        /// <summary>
        /// 印刷完了時刻。
        /// </summary>
        public DateTime CompletionTime
        {
            get { return m_completionTime; }
            set
            {
                // DateTime equality compares ticks only, so a value with the same ticks but a
                // different Kind counts as unchanged and is not stored.
                if (m_completionTime == value)
                    return;

                m_completionTime = value;
                OnPropertyChanged("CompletionTime");
            }
        }
        /// <summary>
        /// ステータス
        /// </summary>
        public LogStatusType Status
        {
            get { return m_status; }
            set
            {
                // Assigning the current status raises nothing.
                if (m_status == value)
                    return;

                m_status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// プロパティのオブジェクトで変更が生じた場合に発生する。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知処理。
        /// </summary>
        /// <param name="propertyName">変更したプロパティ名</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The event is raised only when a handler is attached. The sender is the entry itself
            // and the property name is passed as a string, so each name given must match the real
            // property name for bindings to refresh.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string m_printer;
        /// <summary>
        /// Starts at DateTime.MinValue. An entry read without a time keeps it, and UpdateLogs sees
        /// it as older than any retention window and removes it.
        /// </summary>
        private DateTime m_completionTime;
        private LogStatusType m_status;
    }

    /// <summary>
    /// 印刷ログを表すクラスで INotifyPropertyChanged を実装します。
    /// </summary>
    public class CDtLogObjectPrint : CDtLogObject<CDtLogObjectPrint>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtLogObjectPrint()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_printer">プリンタ名</param>
        /// <param name="i_completionTime">印刷開始時刻</param>
        /// <param name="i_status">ステータス</param>
        /// <param name="i_documentName">文書名</param>
        public CDtLogObjectPrint(string i_printer, DateTime i_completionTime, LogStatusType i_status, string i_documentName)
            : base(i_printer, i_completionTime, i_status)
        {
            // Assigned through the property, so null is ignored and trailing whitespace is
            // trimmed, unlike the fields set by the base constructor.
            DocumentName = i_documentName;
        }

        /// <summary>
        /// 文書名。
        /// </summary>
        public string DocumentName
        {
            get { return m_documentName; }
            set
            {
                if (null == value)
                    return;

                // Same null, trim and change-only rules as Printer.
                string newValue = value.TrimEnd();
                if (m_documentName == newValue)
                    return;

                m_documentName = newValue;
                OnPropertyChanged("DocumentName");
            }
        }

        /// <summary>
        /// See base.
        /// </summary>
        /// <returns>See base.</returns>
        public override string ToString()
        {
            // Builds one semicolon-separated line. The time is formatted with the invariant
            // culture so the text does not depend on machine settings.
            var builder = new System.Text.StringBuilder();
            builder.Append("Status:").Append(Status.ToString()).Append(";");
            builder.Append("DocumentName:").Append(DocumentName).Append(";");
            builder.Append("Printer:").Append(Printer).Append(";");
            builder.Append("CompletionTime:").Append(CompletionTime.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(";");

            return builder.ToString();
        }
        private string m_documentName;
    }
    /// <summary>
    /// FAX送信ログを表すクラスで INotifyPropertyChanged を実装します。
    /// </summary>
    public class CDtLogObjectFaxSend : CDtLogObject<CDtLogObjectFaxSend>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtLogObjectFaxSend()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_printer">プリンタ名</param>
        /// <param name="i_completionTime">印刷開始時刻</param>
        /// <param name="i_status">ステータス</param>
        /// <param name="i_documentName">文書名</param>
        /// <param name="i_dial">ダイヤル番号</param>
        /// <param name="i_destinationName">送信先名</param>
        /// <param name="i_companyName">宛先会社名</param>
        /// <param name="i_departmentName">宛先部署名</param>
        public CDtLogObjectFaxSend(string i_printer, DateTime i_completionTime, LogStatusType i_status, string i_documentName, string i_dial, string i_destinationName, string i_companyName, string i_departmentName)
            : base(i_printer, i_completionTime, i_status)
        {
            // All five strings pass through their setters, so nulls are skipped and values
            // trimmed.
            DocumentName = i_documentName;
            Dial = i_dial;
            DestinationName = i_destinationName;
            CompanyName = i_companyName;
            DepartmentName = i_departmentName;
        }

        /// <summary>
        /// 文書名。
        /// </summary>
        public string DocumentName
        {
            get { return m_documentName; }
            set
            {
                if (null == value)
                    return;

                // Same null, trim and change-only rules as Printer; the other string properties
                // here follow the same pattern.
                string newValue = value.TrimEnd();
                if (m_documentName == newValue)
                    return;

                m_documentName = newValue;
                OnPropertyChanged("DocumentName");
            }
        }
        /// <summary>
        /// ダイヤル番号。
        /// </summary>
        public string Dial
        {
            get { return m_dial; }
            set
            {
                if (null == value)
                    return;

                string newValue = value.TrimEnd();
                if (m_dial == newValue)
                    return;

                m_dial = newValue;
                OnPropertyChanged("Dial");
            }
        }

        /// <summary>
        /// 宛先名。
        /// </summary>
        public string DestinationName
        {
            get { return m_destinationName; }
            set
            {
                if (null == value)
                    return;

                string newValue = value.TrimEnd();
                if (m_destinationName == newValue)
                    return;

                m_destinationName = newValue;
                OnPropertyChanged("DestinationName");
            }
        }

        /// <summary>
        /// 宛先会社名
        /// </summary>
        public string CompanyName
        {
            get { return m_companyName; }
            set
            {
                if (null == value)
                    return;

                string newValue = value.TrimEnd();
                if (m_companyName == newValue)
                    return;

                m_companyName = newValue;
                OnPropertyChanged("CompanyName");
            }
        }

        /// <summary>
        /// 宛先部署名
        /// </summary>
        public string DepartmentName
        {
            get { return m_departmentName; }
            set
            {
                if (null == value)
                    return;

                string newValue = value.TrimEnd();
                if (m_departmentName == newValue)
                    return;

                m_departmentName = newValue;
                OnPropertyChanged("DepartmentName");
            }
        }

        /// <summary>
        /// See base.
        /// </summary>
        /// <returns>See base.</returns>
        public override string ToString()
        {
            // Includes status, document, printer, time and dial; the three destination fields do
            // not appear in this text.
            var builder = new System.Text.StringBuilder();
            builder.Append("Status:").Append(Status.ToString()).Append(";");
            builder.Append("DocumentName:").Append(DocumentName).Append(";");
            builder.Append("Printer:").Append(Printer).Append(";");
            builder.Append("CompletionTime:").Append(CompletionTime.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(";");
            builder.Append("Dial:").Append(m_dial).Append(";");

            return builder.ToString();
        }
        private string m_documentName;
        private string m_dial;
        private string m_destinationName;
        private string m_companyName;
        private string m_departmentName;
    }

    /// <summary>
    /// FAX受信ログを表すクラスで INotifyPropertyChanged を実装します。
    /// </summary>
    public class CDtLogObjectFaxReceive : CDtLogObject<CDtLogObjectFaxReceive>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtLogObjectFaxReceive()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_printer">プリンタ名</param>
        /// <param name="i_completionTime">FAX受信開始時刻</param>
        /// <param name="i_status">ステータス</param>
        public CDtLogObjectFaxReceive(string i_printer, DateTime i_completionTime, LogStatusType i_status)
            : base(i_printer, i_completionTime, i_status)
        { }

        /// <summary>
        /// See base.
        /// </summary>
        /// <returns>See base.</returns>
        public override string ToString()
        {
            // Labels the time ReceiveTime, matching the element name used in the receive log file.
            var builder = new System.Text.StringBuilder();
            builder.Append("Status:").Append(Status.ToString()).Append(";");
            builder.Append("ReceiveTime:").Append(CompletionTime.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(";");
            builder.Append("Printer:").Append(Printer).Append(";");

            return builder.ToString();
        }
    }
}
