/*
 * View model for one entry in the recently opened file list. The constructor copies name, place,
 * description and pin state from a file info, and loads a large icon only for .pdf and .iwb names.
 * Two commands are created on first access and reused after that. The pin command asks the manager
 * to store the new state before updating the bound Pinned value. The remove command hands its
 * parameter to the manager, and the list view model rebuilds only when the manager raises Updated.
 */
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    public class CDtRecentlyOpenedFileViewModel : CDtViewModelBase
    {
        private  CDtRecentlyOpenedFileManager m_RecentlyOpenedFileManager;
        /// <summary>
        /// FileName, FilePlace and Description are copied once in the constructor and are not
        /// refreshed if RecentlyOpenedFileInfo is replaced later.
        /// </summary>
        public string FileName { get; }
        public string FilePlace { get; }
        public DtRecentlyOpenedFileType FileType { get; }

        private bool _Pinned;
        public bool Pinned
        {
            get
            {
                return this._Pinned;
            }
            set
            {
                if (this._Pinned != value)
                {
                    this._Pinned = value;
                    this.NotifyPropertyChanged("Pinned");
                }
            }
        }
        public string Description { get; }
        public ImageSource IconSource { get; }

        private CDtRecentlyOpenedFileInfo m_RecentlyOpenedFileInfo;
        /// <summary>
        /// Its value is what changePinStateExecute passes to SetPin, so replacing it changes which
        /// info gets pinned.
        /// </summary>
        public CDtRecentlyOpenedFileInfo RecentlyOpenedFileInfo
        {
            get { return this.m_RecentlyOpenedFileInfo; }
            set { this.m_RecentlyOpenedFileInfo = value; }
        }

        internal CDtRecentlyOpenedFileViewModel(CDtRecentlyOpenedFileInfo fileInfo, CDtRecentlyOpenedFileManager recentlyOpenedFileManager)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                this.RecentlyOpenedFileInfo = fileInfo;

                this.m_RecentlyOpenedFileManager = recentlyOpenedFileManager;
                // A null fileInfo throws here; the finally block still logs the end of the
                // constructor.
                this.FileName = this.RecentlyOpenedFileInfo.FileName;
                this.FilePlace = this.RecentlyOpenedFileInfo.FilePlace;
                this.Description = this.RecentlyOpenedFileInfo.Description;

                // FileIconの取得.
                if (CDtExtensions.IsMatchExtension(this.FileName, ".pdf") || CDtExtensions.IsMatchExtension(this.FileName, ".iwb"))
                {
                    // Names with any other extension leave IconSource null.
                    this.IconSource = CDtFileIconManager.Instance.GetLargeIconFromFileType(this.FileName);
                }

                // Pinned
                this.Pinned = this.RecentlyOpenedFileInfo.Pin;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        private CDtRelayCommand m_ChangePinStateCommand;
        /// <summary>
        /// The command is created on first access and the same instance is returned after that.
        /// </summary>
        public ICommand ChangePinStateCommand
        {
            get
            {
                if (m_ChangePinStateCommand == null)
                {
                    m_ChangePinStateCommand = new CDtIntegrateRelayCommand(this.changePinStateExecute);
                }

                return m_ChangePinStateCommand;
            }
        }
        private void changePinStateExecute(object obj)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("changePinStateExecute"));

                // The new state is passed to SetPin before Pinned changes, so if SetPin throws,
                // the bound pin state keeps its old value.
                bool newPinState = !this.Pinned;
                m_RecentlyOpenedFileManager.SetPin(this.RecentlyOpenedFileInfo, newPinState);
                this.Pinned = newPinState;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("changePinStateExecute"));
            }
        }

        private CDtRelayCommand m_RemoveRecentlyOpenedFileCommand;
        /// <summary>
        /// The command is created on first access and reused; it removes whatever info is passed as
        /// its parameter.
        /// </summary>
        public CDtRelayCommand RemoveRecentlyOpenedFileCommand
        {
            get
            {
                if (m_RemoveRecentlyOpenedFileCommand == null)
                {
                    m_RemoveRecentlyOpenedFileCommand = new CDtIntegrateRelayCommand(this.removeRecentlyOpenedFileExecute);
                }

                return m_RemoveRecentlyOpenedFileCommand;
            }
        }
        private void removeRecentlyOpenedFileExecute(object obj)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("removeRecentlyOpenedFileExecute"));

                // Only a CDtRecentlyOpenedFileInfo parameter is acted on; null or any other type
                // does nothing. This entry's own info is not used here.
                CDtRecentlyOpenedFileInfo info = obj as CDtRecentlyOpenedFileInfo;
                if (info != null)
                {
                    m_RecentlyOpenedFileManager.RemoveFileInfo(info);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("removeRecentlyOpenedFileExecute"));
            }
        }
    }
}
