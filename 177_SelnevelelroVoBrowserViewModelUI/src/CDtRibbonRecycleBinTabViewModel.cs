/*
 * Supplies the ribbon tab whose ID is "RibbonRecycleBinTabKey". Its one recycle-bin group is built
 * from RibbonTabResource on the first read of RibbonGroupList and cached. IsVisible reports the
 * tab as shown only while Status.ContextTabIds contains its ID, and in that case it passes the
 * value through the base property.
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
    public class CDtRibbonRecycleBinTabViewModel : CDtRibbonTabViewModelBase
    {
        /// <summary>
        /// Stays null until RibbonGroupList is read, and the same instance is returned afterwards.
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList = null;

        /// <summary>
        /// リボンメニューの情報を保持するViewModel用のクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel（DtBrowserMainWindowViewModel）</param>
        public CDtRibbonRecycleBinTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // Logging the end in finally keeps start and end entries paired even when the body
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                RibbonTabID = "RibbonRecycleBinTabKey";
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
                    // A resource value that is not a RibbonGroup becomes a null entry rather than
                    // an exception.
                    m_ribbonGroupList.Add(RibbonTabResource["RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP"] as RibbonGroup);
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

                // Missing from the context list means hidden, without touching base.IsVisible.
                visible = Status.ContextTabIds.Contains(RibbonTabID);
                if (visible == true)
                {
                    base.IsVisible = visible;

                    // The base getter's answer after the write decides the result.
                    visible = base.IsVisible;
                }

                return visible;
            }
            // Writes have no effect, because the getter alone determines visibility.
            set
            {
            }
        }
    }
}
