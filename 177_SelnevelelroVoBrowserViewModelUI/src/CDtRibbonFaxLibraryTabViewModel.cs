/*
 * Supplies the ribbon tab whose ID is "RibbonFaxLibraryTabKey". RibbonGroupList builds its four
 * groups from RibbonTabResource once and caches them. IsVisible decides visibility from whether
 * Status.ContextTabIds holds the tab ID. Reading IsVisible has side effects: it stores each result
 * in m_oldIsVisible, and when visibility turns from false to true it sets IsSelected and raises a
 * change notification for it, so the tab becomes selected as it appears.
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
    public class CDtRibbonFaxLibraryTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Null until the first read of RibbonGroupList, then returned unchanged on every later
        /// read.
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
        public CDtRibbonFaxLibraryTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonFaxLibraryTabKey";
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
                    // Groups appear in the order they are added, and the as cast adds null for any
                    // resource value that is not a RibbonGroup.
                    m_ribbonGroupList.Add(RibbonTabResource["FAXLIBRARY_RIBBONTAB_RESEND_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["FAXLIBRARY_RIBBONTAB_HISTORY_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["FAXLIBRARY_RIBBONTAB_FILTER_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["FAXLIBRARY_RIBBONTAB_REPAIR_GROUP"] as RibbonGroup);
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

                // A tab whose ID is not in the context list is hidden, and base.IsVisible is then
                // left unwritten.
                visible = Status.ContextTabIds.Contains(RibbonTabID);
                if (visible == true)
                {
                    base.IsVisible = visible;

                    // The result is whatever the base getter reports after the write.
                    visible = base.IsVisible;

                    // Successive reads giving false, true, true raise the IsSelected notification
                    // only on the second read, because m_oldIsVisible is already true by the
                    // third.
                    if ((visible == true) && (m_oldIsVisible == false))
                    {
                        // ModeSwitching中でも、画面Updateを行うためにIsSelectedの値を変更する。
                        IsSelected = true;

                        // 通知により、IsSelectedが更新され、Selectedがtrueとなる
                        NotifyPropertyChanged("IsSelected");
                    }
                }

                // This runs on every read, including hidden ones, so hiding and then re-showing
                // the tab selects it again.
                m_oldIsVisible = visible;

                return visible;
            }
            // Assignments are ignored, because visibility comes only from the getter.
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
            // The write raises no notification of its own; the IsVisible getter raises one
            // explicitly.
            set { m_isSelected = value; }
        }
    }
}
