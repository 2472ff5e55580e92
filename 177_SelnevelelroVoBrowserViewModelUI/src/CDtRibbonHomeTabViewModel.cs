/*
 * Supplies the ribbon tab whose ID is "RibbonHomeTabKey". The constructor sets that ID between
 * logged start and end entries. RibbonGroupList builds the five home groups from RibbonTabResource
 * on its first read and returns the same collection afterwards. IsVisible is not overridden, so
 * visibility is left to CDtRibbonTabViewModelBase.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// リボンメニューで使用するViewModel用のクラスです。
    /// </summary>
    public class CDtRibbonHomeTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Null until RibbonGroupList is first read, then reused for every later read.
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList = null;

        /// <summary>
        /// リボンメニューの情報を保持するViewModel用のクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel（DtBrowserMainWindowViewModel）</param>
        public CDtRibbonHomeTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // The finally block writes the end log entry even if setting the tab ID throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonHomeTabKey";
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// リボンの情報を取得します。
        /// </summary>
        public override ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get 
            {
                if (m_ribbonGroupList == null)
                {
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();
                    // Groups appear in the order added, and the as cast puts null in the list for
                    // any resource value that is not a RibbonGroup.
                    m_ribbonGroupList.Add(RibbonTabResource["HOME_RIBBONTAB_CLIPBOARD_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["HOME_RIBBONTAB_ORGANIZE_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["HOME_RIBBONTAB_OPEN_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["HOME_RIBBONTAB_CONVERT_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["HOME_RIBBONTAB_EDIT_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList; 
            }
        }
    }
}
