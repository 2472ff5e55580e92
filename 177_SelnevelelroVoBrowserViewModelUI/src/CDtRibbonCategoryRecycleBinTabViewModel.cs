/*
 * Ribbon tab view model for the recycle-bin category. It fixes its tab id in the constructor and
 * builds its two groups (recycle bin and filter) from RibbonTabResource on first read. Its
 * visibility comes from whether that id is listed in Status.ContextTabIds, not from assignments to
 * IsVisible.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Ribbon"ゴミ箱"カテゴリタブ(RibbonTabViewModel)のクラスです。
    /// </summary>
    public class CDtRibbonCategoryRecycleBinTabViewModel : CDtRibbonTabViewModelBase
    {

        #region - Private変数 -

        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを保持します。
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList;

        #endregion - Private変数 -


        #region 初期化

        /// <summary>
        /// CDtRibbonCategoryRecycleBinTabViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        public CDtRibbonCategoryRecycleBinTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel) 
                : base(i_ownerViewModel)
        {
            try
            {
                // The start and end log calls sit in try/finally, so the end entry is written even
                // when the body throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // This fixed key is what IsVisible looks for in Status.ContextTabIds. Changing it
                // without changing whoever fills that list would keep the tab hidden.
                RibbonTabID = "RibbonCategoryRecycleBinTabKey";
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion 初期化

        #region - プロパティ -
        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを取得します。
        /// </summary>
        public override ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get {
                // Built once on first read. Later reads return the same collection, so the two
                // groups are looked up only once.
                if (m_ribbonGroupList == null) {
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();
                    // Groups appear in insertion order: recycle bin first, then filter. If a
                    // resource value is not a RibbonGroup, `as` yields null and that null is added
                    // to the list.
                    m_ribbonGroupList.Add(RibbonTabResource["CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList;
            }
        }

        /// <summary>
        /// 可視設定を管理するプロパティです
        /// </summary>
        public override bool IsVisible
        {
            get {
                bool visibleStatus = false;

                // Visible only while RibbonTabID is listed in ContextTabIds. With no match, the
                // method returns false without touching the base state.
                visibleStatus = Status.ContextTabIds.Contains(RibbonTabID);
                if (visibleStatus) {
                    // When the tab is listed, true is pushed into the base setter and the base
                    // getter's value is returned. The result is whatever the base class reports
                    // after being set to true.
                    base.IsVisible = visibleStatus;
                    visibleStatus = base.IsVisible;
                }

                return visibleStatus;
            }   // end get
            
            // The setter is empty, so assignments from bindings are ignored and visibility follows
            // ContextTabIds alone.
            set {
                // setは定義しない
            }   // end set
        }

        #endregion - プロパティ -



    }   // end CDtRibbonCategoryRecycleBinTabViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
