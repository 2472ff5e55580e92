/*
 * Holds ten independent string values, each a private field behind a public property whose getter
 * and setter pass the value through unchanged, with no validation, defaults or change
 * notification. Every field starts as null until a caller assigns it, and no value depends on
 * another, so the properties can be set in any order.
 */
using System.Windows;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	/// <summary>
	/// Declares no constructor, so instances are created with new and no arguments and then filled
	/// through the setters.
	/// </summary>
	public class CDtMainIconResource
    {
        #region Property

        private string m_statusNameNormal;
        public string StatusNameNormal
        {
            get { return this.m_statusNameNormal; }
            set { this.m_statusNameNormal = value; }
        }

        private string m_statusNameNewArrivall;
        public string StatusNameNewArrivall
        {
            get { return this.m_statusNameNewArrivall; }
            set { this.m_statusNameNewArrivall = value; }
        }

        /// <summary>
        /// Stores only a file name string; the setter does not check that the name is non-empty or
        /// that any such file exists.
        /// </summary>
        private string m_iconFileNameUnmonitor;
        public string IconFileNameUnmonitor
        {
            get { return this.m_iconFileNameUnmonitor; }
            set { this.m_iconFileNameUnmonitor = value; }
        }

        private string m_contextNameRunBrowser;
        public string ContextNameRunBrowser
        {
            get { return this.m_contextNameRunBrowser; }
            set { this.m_contextNameRunBrowser = value; }
        }

        private string m_contextNameExit;
        public string ContextNameExit
        {
            get { return this.m_contextNameExit; }
            set { this.m_contextNameExit = value; }
        }

        private string m_contextNameProperty;
        public string ContextNameProperty
        {
            get { return this.m_contextNameProperty; }
            set { this.m_contextNameProperty = value; }
        }

        private string m_contextNameHelp;
        public string ContextNameHelp
        {
            get { return this.m_contextNameHelp; }
            set { this.m_contextNameHelp = value; }
        }

        private string m_contextNameVersion;
        public string ContextNameVersion
        {
            get { return this.m_contextNameVersion; }
            set { this.m_contextNameVersion = value; }
        }

        private string m_contextNameNewDocLog;
        public string ContextNameNewDocLog
        {
            get { return this.m_contextNameNewDocLog; }
            set { this.m_contextNameNewDocLog = value; }
        }

        /// <summary>
        /// Assigning null or an empty string here, as to any property, is stored as given and
        /// returned unchanged by the getter.
        /// </summary>
        private string m_contextNameNewDocWindow;
        public string ContextNameNewDocWindow
        {
            get { return this.m_contextNameNewDocWindow; }
            set { this.m_contextNameNewDocWindow = value; }
        }

        #endregion Property
    }
}
