/*
 * Supplies the ribbon tab whose ID is "RibbonShareLibraryTabKey". The constructor sets the ID
 * inside logged start and end calls. RibbonGroupList creates the five share-library groups from
 * RibbonTabResource on its first read and hands back that same collection afterwards. IsVisible is
 * true only while Status.ContextTabIds contains the ID, and then it is routed through the base
 * property.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// リボンメニューで使用するViewModel用のクラスです。
    /// </summary>
    public class CDtRibbonShareLibraryTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Null before the first read of RibbonGroupList, and cached from then on.
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList = null;

        /// <summary>
        /// リボンメニューの情報を保持するViewModel用のクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel（DtBrowserMainWindowViewModel）</param>
        public CDtRibbonShareLibraryTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // The end log entry is written in finally, so it appears even if the body throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonShareLibraryTabKey";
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
                    // The order of these adds is the order of the groups, and the as cast adds
                    // null for any value that is not a RibbonGroup.
                    m_ribbonGroupList.Add(RibbonTabResource["SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["SHARELIBRARY_RIBBONTAB_MANAGE_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["SHARELIBRARY_RIBBONTAB_FOLDER_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList; 
            }
        }

        /// <summary>
        /// 可視状態を取得/設定します。
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                bool visible = false;

                // An ID absent from the context list yields false without writing base.IsVisible.
                visible = Status.ContextTabIds.Contains(RibbonTabID);
                if (visible == true)
                {
                    base.IsVisible = visible;

                    // The value returned is what the base getter yields after the write.
                    visible = base.IsVisible;
                }

                return visible;
            }
            // Any assignment is ignored, because the getter recomputes visibility each time.
            set
            {
            }
        }
    }
}
