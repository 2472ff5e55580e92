/*
 * Holds the display strings for the tray icon: a name for each of seven monitoring states, the
 * icon file name to show in each state, and the labels of six context menu entries. Every value is
 * a plain string behind a get/set property, with no default and no checking. Whatever fills the
 * object decides what it holds, and a value that was never set reads back as null. ToString writes
 * the values one per line under Japanese section headings for diagnostic output.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// アイコンリソースのクラスです。
    /// </summary>
    public class CDtMainIconResource
    {
        /// <summary>
        /// 正常：監視なしのステータス名
        /// </summary>
        private string m_statusNameUnmonitor;

        /// <summary>
        /// 正常：印刷可のステータス名
        /// </summary>
        private string m_statusNamePrintable;

        /// <summary>
        /// 異常のステータス名
        /// </summary>
        private string m_statusNameError;

        /// <summary>
        /// 警告のステータス名
        /// </summary>
        private string m_statusNameWarning;

        /// <summary>
        /// 取得中のステータス名
        /// </summary>
        private string m_statusNameGettingStatus;

        /// <summary>
        /// オフラインのステータス名
        /// </summary>
        private string m_statusNameOffline;

        /// <summary>
        /// 監視不能のステータス名
        /// </summary>
        private string m_statusNameImpossible;

        /// <summary>
        /// 監視なしのアイコンファイル名
        /// </summary>
        private string m_iconFileNameUnmonitor;

        /// <summary>
        /// 印刷可のアイコンファイル名
        /// </summary>
        private string m_iconFileNamePrintable;

        /// <summary>
        /// 異常のアイコンファイル名
        /// </summary>
        private string m_iconFileNameError;

        /// <summary>
        /// 警告のアイコンファイル名
        /// </summary>
        private string m_iconFileNameWarning;

        /// <summary>
        /// 取得中のアイコンファイル名
        /// </summary>
        private string m_iconFileNameGettingStatus;
        
        /// <summary>
        /// オフラインのアイコンファイル名
        /// </summary>
        private string m_iconFileNameOffline;

        /// <summary>
        /// 監視不能のアイコンファイル名
        /// </summary>
        private string m_iconFileNameMonitorUnable;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNameExit;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNameProperty;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNameHelp;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNameVersion;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNametLog;

        /// <summary>
        /// コンテキストメニューの名前
        /// </summary>
        private string m_contextNamePrinterList;

        #region プロパティ
        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameUnmonitor
        {
            // Returns the last value assigned, or null if nothing was assigned, since the field
            // has no initializer and the empty constructor sets nothing.
            get { return m_statusNameUnmonitor; }
            // Any string is accepted, including null or empty, and nothing checks that a state
            // name differs from the other six.
            set { m_statusNameUnmonitor = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNamePrintable
        {
            // Name for the printable state; IconFileNamePrintable holds its icon, but nothing in
            // this class links the two values.
            get { return m_statusNamePrintable; }
            set { m_statusNamePrintable = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameError
        {
            // Error state name; it is stored independently of IconFileNameError, so each must be
            // filled on its own.
            get { return m_statusNameError; }
            set { m_statusNameError = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameWarning
        {
            // Warning state name, stored as given with no trimming or length limit.
            get { return m_statusNameWarning; }
            set { m_statusNameWarning = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameGettingStatus
        {
            // Name for the state while status is being fetched; like the others, it must be
            // assigned before use or it reads as null.
            get { return m_statusNameGettingStatus; }
            set { m_statusNameGettingStatus = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameOffline
        {
            // Offline state name; ToString prints it after the Impossible entry, not in field
            // order.
            get { return m_statusNameOffline; }
            set { m_statusNameOffline = value; }
        }

        /// <summary>
        /// ステータス名プロパティ
        /// </summary>
        public string StatusNameImpossible
        {
            // ToString prints this value under the label m_statusNameMonitorUnable, so log output
            // uses that label rather than this property's name.
            get { return m_statusNameImpossible; }
            set { m_statusNameImpossible = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameUnmonitor
        {
            // Stored exactly as given; this class neither turns the file name into a path nor
            // checks that the file exists.
            get { return m_iconFileNameUnmonitor; }
            set { m_iconFileNameUnmonitor = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNamePrintable
        {
            // Setting a new value raises no change notification, because the class only stores
            // strings.
            get { return m_iconFileNamePrintable; }
            set { m_iconFileNamePrintable = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameError
        {
            get { return m_iconFileNameError; }
            set { m_iconFileNameError = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameWarning
        {
            get { return m_iconFileNameWarning; }
            set { m_iconFileNameWarning = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameGettingStatus
        {
            // Icon for the fetching state, held like every other icon name as a bare string.
            get { return m_iconFileNameGettingStatus; }
            set { m_iconFileNameGettingStatus = value; }
        }
        
        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameOffline
        {
            // Offline icon name; like the Offline state name, ToString prints it after the
            // MonitorUnable entry.
            get { return m_iconFileNameOffline; }
            set { m_iconFileNameOffline = value; }
        }

        /// <summary>
        /// アイコンファイル名プロパティ
        /// </summary>
        public string IconFileNameMonitorUnable
        {
            // Sits alongside StatusNameImpossible; ToString labels both of them with
            // MonitorUnable.
            get { return m_iconFileNameMonitorUnable; }
            set { m_iconFileNameMonitorUnable = value; }
        }

        /// <summary>
        /// 終了プロパティ
        /// </summary>
        public string ContextNameExit
        {
            // Holds only the label text of the Exit entry; no menu action is attached in this
            // class.
            get { return m_contextNameExit; }
            set { m_contextNameExit = value; }
        }
        
        /// <summary>
        /// プロパティメニュー名プロパティ
        /// </summary>
        public string ContextNameProperty
        {
            // Menu label for the Property entry, stored without validation.
            get { return m_contextNameProperty; }
            set { m_contextNameProperty = value; }
        }

        /// <summary>
        /// ヘルプメニュー名プロパティ
        /// </summary>
        public string ContextNameHelp
        {
            get { return m_contextNameHelp; }
            set { m_contextNameHelp = value; }
        }

        /// <summary>
        /// バージョンメニュー名プロパティ
        /// </summary>
        public string ContextNameVersion
        {
            get { return m_contextNameVersion; }
            set { m_contextNameVersion = value; }
        }
        
        /// <summary>
        /// ログメニュー名プロパティ
        /// </summary>
        public string ContextNameLog
        {
            // Backed by m_contextNametLog, which ToString prints under the label
            // m_contextNameJobLog.
            get { return m_contextNametLog; }
            set { m_contextNametLog = value; }
        }

        /// <summary>
        /// プリンタ一覧メニュー名プロパティ
        /// </summary>
        public string ContextNamePrinterList
        {
            // No change notification is raised, so a menu already built from the old value is not
            // told of a new one.
            get { return m_contextNamePrinterList; }
            set { m_contextNamePrinterList = value; }
        }
        
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMainIconResource()
        {

        }
        /// <summary>
        /// オバーライドしているToStringメソッド
        /// </summary>
        /// <returns>メンバー変数の一連の情報</returns>
        public override String ToString()
        {
            // Builds one string by concatenation, where a null field adds nothing after its label,
            // so an unfilled object still prints every label with an empty value. Lines are
            // separated by \n only, and the final entry has no trailing newline.
            String s_ret = ":::MainIconResource:::\n"
                           + "ステータス名：\n"
                           + "m_statusNameUnmonitor:" + m_statusNameUnmonitor + "\n"
                           + "m_statusNamePrintable:" + m_statusNamePrintable + "\n"
                           + "m_statusNameError:" + m_statusNameError + "\n"
                           + "m_statusNameWarning:" + m_statusNameWarning + "\n"
                           + "m_statusNameGettingStatus:" + m_statusNameGettingStatus + "\n"
                           + "m_statusNameMonitorUnable:" + m_statusNameImpossible + "\n"
                           + "m_statusNameOffline:" + m_statusNameOffline + "\n"
                           + "アイコンファイル名：\n"
                           + "m_iconFileNameUnmonitor:" + m_iconFileNameUnmonitor + "\n"
                           + "m_iconFileNamePrintable:" + m_iconFileNamePrintable + "\n"
                           + "m_iconFileNameError:" + m_iconFileNameError + "\n"
                           + "m_iconFileNameWarning:" + m_iconFileNameWarning + "\n"
                           + "m_iconFileNameGettingStatus:" + m_iconFileNameGettingStatus + "\n"
                           + "m_iconFileNameMonitorUnable:" + m_iconFileNameMonitorUnable + "\n"
                           + "m_iconFileNameOffline:" + m_iconFileNameOffline + "\n"
                           + "コンテキストメニュー名\n"
                           + "m_contextNameJobLog:" + m_contextNametLog + "\n"
                           + "m_contextNameHelp:" + m_contextNameHelp + "\n"
                           + "m_contextNameVersion:" + m_contextNameVersion + "\n"
                           + "m_contextNameExit:" + m_contextNameExit;

            // The text is rebuilt on each call and nothing is cached, so it reflects the field
            // values at the moment of the call.
            return (s_ret);
        }

    }
}
