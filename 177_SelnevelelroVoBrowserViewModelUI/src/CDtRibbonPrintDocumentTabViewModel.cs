/*
 * Ribbon tab view model for the print-document tab. It fixes its tab id and, on first read, builds
 * a cached list of two groups from RibbonTabResource: document creation first, then print.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Ribbon"RibbonPrintDocument"タブ(RibbonTabViewModel)のクラスです。
    /// </summary>
    public class CDtRibbonPrintDocumentTabViewModel : CDtRibbonTabViewModelBase
    {

        #region - Private変数 -

        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを保持します。
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList;

        #endregion - Private変数 -

        #region 初期化

        /// <summary>
        /// CDtRibbonPrintDocumentTabViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        public CDtRibbonPrintDocumentTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel) 
                : base(i_ownerViewModel)
        {
            try
            {
                // Start and end logging wrap the body in try/finally, so the end entry is written
                // even if the body throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // This fixed id, RibbonPrintDocumentTabKey, identifies the print-document tab. It
                // must match wherever that tab is looked up by id.
                RibbonTabID = "RibbonPrintDocumentTabKey";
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
                // Created and filled only on the first read. Every later read returns the same
                // collection with the same two groups.
                if (m_ribbonGroupList == null)
                {
                    // Insertion order below is display order: create-document before print. A
                    // resource value that is not a RibbonGroup is added as null.
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();

                    // RibbonGroupViewModel 文書作成グループを追加
                    m_ribbonGroupList.Add(RibbonTabResource["PRINT_DOCUMENT_RIBBONTAB_CREATE_DOCUMENT_GROUP"] as RibbonGroup);
                    // RibbonGroupViewModel 印刷グループを追加
                    m_ribbonGroupList.Add(RibbonTabResource["PRINT_DOCUMENT_RIBBONTAB_PRINT_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList;
            }
        }

        #endregion - プロパティ -
    }   // end CDtRibbonPrintDocumentTabViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
