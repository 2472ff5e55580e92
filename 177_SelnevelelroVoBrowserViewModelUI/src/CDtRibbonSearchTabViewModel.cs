/*
 * Supplies the ribbon tab whose ID is "RibbonSearchTabKey", with a display group and a search
 * group built once from RibbonTabResource. IsVisible shows the tab while Status.ContextTabIds
 * holds its ID. Each read also records the result in m_oldIsVisible, and on a false-to-true change
 * it sets IsSelected and raises a notification for it, so reading IsVisible is not free of side
 * effects.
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
    public class CDtRibbonSearchTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Built on the first read of RibbonGroupList and kept for all later reads.
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList = null;

        /// <summary>
        /// 古い可視状態
        /// </summary>
        private bool m_oldIsVisible = false;

        /// <summary>
        /// 選択状態
        /// </summary>
        private bool m_isSelected = false;

        /// <summary>
        /// リボンメニューの情報を保持するViewModel用のクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel（DtBrowserMainWindowViewModel）</param>
        public CDtRibbonSearchTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonSearchTabKey";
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
                    // The display group is listed before the search group, and a value that is not
                    // a RibbonGroup is added as null by the as cast.
                    m_ribbonGroupList.Add(RibbonTabResource["SEARCH_RIBBONTAB_SEARCH_DISPLAY_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["SEARCH_RIBBONTAB_SEARCH_GROUP"] as RibbonGroup);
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

                // If the ID is not in the context list, the tab is hidden and base.IsVisible is
                // not assigned.
                visible = Status.ContextTabIds.Contains(RibbonTabID);
                if (visible == true)
                {
                    base.IsVisible = visible;

                    visible = base.IsVisible;

                    // Selection fires only on a transition: reads giving true, true raise one
                    // notification, while true, false, true raise two.
                    if ((visible == true) && (m_oldIsVisible == false))
                    {
                        // ModeSwitching中でも、画面Updateを行うためにIsSelectedの値を変更する。
                        IsSelected = true;

                        // 通知により、IsSelectedが更新され、Selectedがtrueとなる
                        NotifyPropertyChanged("IsSelected");
                    }
                }

                // Recorded on every read, hidden results included, so the next read can detect a
                // new transition.
                m_oldIsVisible = visible;

                return visible;
            }
            // Assignments are discarded, and visibility is derived in the getter.
            set
            {
            }
        }

        /// <summary>
        /// 選択状態を取得/設定します。
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            // Setting the field raises no change notification; that is left to the IsVisible
            // getter.
            set { m_isSelected = value; }
        }
    }
}
