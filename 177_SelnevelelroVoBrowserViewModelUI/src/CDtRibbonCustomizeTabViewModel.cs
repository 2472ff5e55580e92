/*
 * Ribbon tab view model for the customization tab. Its id comes from the caller, and its group
 * list starts empty and is created once on first read.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;


namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Ribbonカスタマイズタブ(RibbonTabViewModel)のクラスです。
    /// </summary>
    public class CDtRibbonCustomizeTabViewModel : CDtRibbonTabViewModelBase
    {
        #region - Private変数 -
        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを保持します。
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList;
        #endregion - Private変数 -

        #region 初期化

        /// <summary>
        /// CDtRibbonCustomizeTabViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        /// <param name="i_id">コンテキストタブのID。</param>
        public CDtRibbonCustomizeTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel,string i_id) 
                : base(i_ownerViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The id is taken from the caller as given, with no check, so one class can stand
                // for different customization tabs.
                RibbonTabID = i_id;
              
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
            get
            {
                // This class adds no groups. It only creates an empty collection once, and that
                // collection is handed out on every read, so any groups come from whoever fills
                // it.
                if (m_ribbonGroupList == null)
                {
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();
                }

                return m_ribbonGroupList;
            }
        }
        #endregion - プロパティ -
    }   // end CDtRibbonCustomizeTabViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
