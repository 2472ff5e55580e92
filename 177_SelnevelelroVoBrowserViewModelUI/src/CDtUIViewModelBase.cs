/*
 * Base for control view models that belong to an owner browser view model: the constructor rejects
 * a null owner and keeps it, and Status is read through that owner on each access. It also carries
 * two focus flags, only one of which raises a change notification.
 */
using System;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>Userコントロールのクラスです。</summary>
    public abstract class CDtUIViewModelBase : CDtViewModelBase
    {
        #region 内部変数

        /// <summary>
        /// Status object taken from the owner in the constructor; the Status property returns it
        /// only when no owner is set, which the constructor never allows.
        /// </summary>
        private CDtCommonStatusViewModel m_status;

        private IDtBrowserInnerViewModel m_ownerViewModel;

        private Boolean m_isFocusedMirror;
        private Boolean m_isFocused;
        #endregion

        #region プロパティ

        /// <summary>ステータスを返します。orOwnerViewModelを参照してください。</summary>
        public CDtCommonStatusViewModel Status
        {
            get
            {
                // Reading through the owner means whatever Status the owner returns at call time
                // is seen here, while m_status keeps the object from construction.
                if (this.m_ownerViewModel != null)
                {
                    return this.m_ownerViewModel.Status;
                }
                else
                {
                    return this.m_status;
                }
            }

        }

        /// <summary>ビューモデル要素の親要素のViewModelを返します。</summary>
        public IDtBrowserInnerViewModel OwnerViewModel
        {
            get { return this.m_ownerViewModel; }
        }

        /// <summary>
        /// Stored without a change notification, so bindings are not told when it changes, unlike
        /// IsFocused.
        /// </summary>
        public Boolean IsFocusedMirror
        {
            get { return this.m_isFocusedMirror; }
            set { this.m_isFocusedMirror = value; }
        }
        public Boolean IsFocused
        {
            get { return this.m_isFocused; }
            set
            {
                this.m_isFocused = value;
                NotifyPropertyChanged("IsFocused");
            }
        }

        #endregion
        #region コンストラクタ
        /// <summary>Userコントロールのコンストラクタです。
        /// </summary>
        protected CDtUIViewModelBase(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            if (i_ownerViewModel == null)
            {
                throw new ArgumentNullException("i_ownerViewModel", "i_ownerViewModel is null");
            }
            this.m_ownerViewModel = i_ownerViewModel;
            this.m_status = i_ownerViewModel.Status;
        }
        #endregion
    }
}
