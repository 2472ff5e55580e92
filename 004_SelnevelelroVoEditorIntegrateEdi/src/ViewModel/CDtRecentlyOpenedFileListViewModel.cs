/*
 * Keeps a bindable list of view models for recently opened files, built from the file manager. The
 * constructor subscribes to the manager's Updated event and then builds the list once. Each
 * Updated event rebuilds the whole list from the manager's current file infos, capped at LIST_MAX
 * entries. The new collection then replaces the property, which raises a change notification. Each
 * entry gets the same manager, so its pin and remove commands talk to the same source that feeds
 * this list.
 */
using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    public class CDtRecentlyOpenedFileListViewModel : CDtViewModelBase
    {
        private CDtRecentlyOpenedFileManager m_RecentlyOpenedFileManager;

        /// <summary>
        /// Upper bound on shown entries; infos past the thirtieth in the manager's order are
        /// dropped.
        /// </summary>
        private const int LIST_MAX = 30;

        private ObservableCollection<CDtRecentlyOpenedFileViewModel> _RecentlyOpenedFiles;       
        public IList<CDtRecentlyOpenedFileViewModel> RecentlyOpenedFiles
        {
            get { return this._RecentlyOpenedFiles; }
            private set
            {
                if (_RecentlyOpenedFiles != value)
                {
                    // The only caller passes an ObservableCollection, so the cast keeps the same
                    // reference.
                    _RecentlyOpenedFiles = value as ObservableCollection<CDtRecentlyOpenedFileViewModel>;
                    this.NotifyPropertyChanged("RecentlyOpenedFiles");
                }
            }
        }

        internal CDtRecentlyOpenedFileListViewModel(CDtRecentlyOpenedFileManager recentlyOpenedFileManager)
        {
            m_RecentlyOpenedFileManager = recentlyOpenedFileManager;
            // After this subscription, every Updated event from the manager rebuilds the list; the
            // call below fills it for the first time.
            m_RecentlyOpenedFileManager.Updated += recentlyOpenedFilesUpdateEvent;
            applyRecentlyOpenedFiles();
        }

        private void recentlyOpenedFilesUpdateEvent(object sender, System.EventArgs args)
        {
            applyRecentlyOpenedFiles();
        }

        /// <summary>
        /// Apply the changed recently opened file that on referring to the manager.
        /// </summary>
        private void applyRecentlyOpenedFiles()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("applyRecentlyOpenedFiles"));

                System.Collections.ObjectModel.Collection<CDtRecentlyOpenedFileInfo> fileInfos = m_RecentlyOpenedFileManager.GetRecentlyOpenedFileList();

                // A new collection is built each time, so bindings see one property change and not
                // many item changes; the old entry view models are discarded.
                IList<CDtRecentlyOpenedFileViewModel> recentlyOpenedFiles = new ObservableCollection<CDtRecentlyOpenedFileViewModel>();

                foreach (CDtRecentlyOpenedFileInfo info in fileInfos)
                {
                    CDtRecentlyOpenedFileViewModel viewModel = new CDtRecentlyOpenedFileViewModel(info, m_RecentlyOpenedFileManager);
                    recentlyOpenedFiles.Add(viewModel);

                    // The check runs after Add, so the list never exceeds LIST_MAX; for example,
                    // 45 infos give the first 30.
                    if (recentlyOpenedFiles.Count >= LIST_MAX)
                    {
                        break;
                    }
                }

                // Apply
                RecentlyOpenedFiles = recentlyOpenedFiles;
            }
            finally
            {
                // Runs in finally, so the end log is written even if the manager or an entry
                // constructor throws.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("applyRecentlyOpenedFiles"));
            }
        }
    }
}
