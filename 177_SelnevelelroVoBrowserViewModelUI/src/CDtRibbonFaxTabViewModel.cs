/*
 * Ribbon tab view model for the fax tab. It fixes its tab id and, on first read, builds a cached
 * list of three groups from RibbonTabResource: receive, edit and transmit.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// RibbonFAXタブのViewModelです。
    /// </summary>
    public class CDtRibbonFaxTabViewModel : CDtRibbonTabViewModelBase
    {

        #region - Private変数 -

        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを保持します。
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList;

        #endregion - Private変数 -

        #region 初期化

        /// <summary>
        /// CDtRibbonFaxTabViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        public CDtRibbonFaxTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel) 
            : base(i_ownerViewModel)
        {
            try
            {
                // The end-of-function log runs in finally, so it is written even if the assignment
                // below throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // This fixed id, RibbonFaxTabKey, identifies the fax tab. Other code that looks
                // tabs up by id must use the same string.
                RibbonTabID = "RibbonFaxTabKey";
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
                // The list is created and filled only on the first read. Later reads return the
                // same ObservableCollection.
                if (m_ribbonGroupList == null)
                {
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();

                    // Insertion order is display order: receive, edit, then transmit. A resource
                    // value that is not a RibbonGroup is added as null.
                    m_ribbonGroupList.Add(RibbonTabResource["FAX_RIBBONTAB_RECEIVE_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["FAX_RIBBONTAB_EDIT_GROUP"] as RibbonGroup);
                    m_ribbonGroupList.Add(RibbonTabResource["FAX_RIBBONTAB_TRANSMIT_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList;
            }
        }

        #endregion - プロパティ -



    }   // end CDtRibbonFaxTabViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
