/*
 * Supplies the ribbon tab whose ID is "RibbonMyTrayTabKey", with a single edit group built lazily
 * from RibbonTabResource. Its IsVisible getter shows the tab only while Status.ContextTabIds
 * contains that ID. Unlike the fax and search tabs, it keeps no previous visibility and changes no
 * selection.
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
    public class CDtRibbonMyTrayTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Filled on the first read of RibbonGroupList and returned unchanged afterwards.
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList = null;

        /// <summary>
        /// リボンメニューの情報を保持するViewModel用のクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel（DtBrowserMainWindowViewModel）</param>
        public CDtRibbonMyTrayTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonMyTrayTabKey";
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
                    // The as cast adds null if the resource value is not a RibbonGroup.
                    m_ribbonGroupList.Add(RibbonTabResource["MYTRAY_RIBBONTAB_EDIT_GROUP"] as RibbonGroup);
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

                // When the ID is absent, the base property is not written and false is returned no
                // matter what base.IsVisible holds.
                visible = Status.ContextTabIds.Contains(RibbonTabID);
                if (visible == true)
                {
                    base.IsVisible = visible;

                    // Returns what the base getter reports after the write, not the local true.
                    visible = base.IsVisible;
                }

                return visible;
            }
            // Assignments are ignored, and visibility is recomputed on each read.
            set
            {
            }
        }
    }
}
