/*
 * Ribbon tab view model for the preview tab. It shows four cached groups and is visible only while
 * its id is in Status.ModalTabIds. On each read, IsVisible compares the current state with the
 * state from the previous read. When the tab goes from hidden to visible, IsVisible marks the tab
 * selected and raises IsSelected so the view switches to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Ribbon"RibbonPreview"タブ(RibbonTabViewModel)のクラスです。
    /// </summary>
    public class CDtRibbonPreviewTabViewModel : CDtRibbonTabViewModelBase
    {

        #region - Private変数 -

        /// <summary>
        /// このRibbonTabに含まれるRibbonGroupのリストを保持します。
        /// </summary>
        private ObservableCollection<RibbonGroup> m_ribbonGroupList;

        /// <summary>
        /// 旧可視設定状態を保持します。
        /// </summary>
        private bool m_oldIsVisible;

        /// <summary>
        /// タブの選択状態を保持します。
        /// </summary>
        private bool m_isSelected;
        #endregion - Private変数 -

        #region 初期化
        /// <summary>
        /// CDtRibbonPreviewTabViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        public CDtRibbonPreviewTabViewModel(IDtBrowserInnerViewModel i_ownerViewModel) 
                : base(i_ownerViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // This fixed id is matched against ModalTabIds, not ContextTabIds, when IsVisible
                // works out visibility.
                RibbonTabID = "RibbonPreviewTabKey";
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
                if (m_ribbonGroupList == null)
                {
                    // Filled once in order: undo/redo, Police, edit, then edit-close. A value that
                    // is not a RibbonGroup is added as null.
                    m_ribbonGroupList = new ObservableCollection<RibbonGroup>();

                    // RibbonGroupViewModel (Undo/Redo)追加
                    m_ribbonGroupList.Add(RibbonTabResource["PREVIEW_RIBBONTAB_EDIT_UNDOREDO_GROUP"] as RibbonGroup);
                    // RibbonGroupViewModel (Police)追加
                    m_ribbonGroupList.Add(RibbonTabResource["PREVIEW_RIBBONTAB_EDIT_POLICE_GROUP"] as RibbonGroup);
                    // RibbonGroupViewModel 編集追加
                    m_ribbonGroupList.Add(RibbonTabResource["PREVIEW_RIBBONTAB_EDIT_GROUP"] as RibbonGroup);
                    // RibbonGroupViewModel 編集終了
                    m_ribbonGroupList.Add(RibbonTabResource["PREVIEW_RIBBONTAB_EDIT_CLOSE_GROUP"] as RibbonGroup);
                }

                return m_ribbonGroupList;
            }
        }

        /// <summary>
        /// 可視設定を管理するプロパティです
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                // The tab counts as visible exactly when RibbonTabID is listed in ModalTabIds.
                bool visibleStatus = Status.ModalTabIds.Contains(RibbonTabID);

                if (visibleStatus)
                {
                    // 非表示から表示に変わった場合はタブを選択状態にする
                    if (!m_oldIsVisible)
                    {
                        // Runs only on a hidden-to-visible change between two reads. For example,
                        // the first read with the id present finds m_oldIsVisible false, so the
                        // tab is selected and IsSelected is announced. The next read finds true
                        // and does nothing. After a read with the id absent, the next read with it
                        // present selects the tab again.
                        IsSelected = true;
                        // The IsSelected setter raises no notification itself, so this call is
                        // what tells the view that the tab should be selected.
                        this.NotifyPropertyChanged("IsSelected");
                    }
                }
                // Recorded on every read, so a change is detected only if IsVisible is read while
                // the id is absent. If the id is removed and added back with no read in between,
                // the tab is not selected again.
                m_oldIsVisible = visibleStatus;

                return visibleStatus;
            }   // end get

            // The setter is empty, so visibility cannot be assigned from outside. Bindings that
            // write to IsVisible have no effect.
            set
            {
                // setは定義しない
            }   // end set
        }

        /// <summary>
        /// タブの選択状態を管理するプロパティです
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }

            set
            {
                // Stores the value without raising PropertyChanged. Changes made here reach the
                // view only through the notification raised by IsVisible.
                m_isSelected = value;
            }
        }

        #endregion - プロパティ -
    }   // end CDtRibbonPreviewTabViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
