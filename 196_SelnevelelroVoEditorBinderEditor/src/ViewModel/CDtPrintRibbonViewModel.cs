/*
 * Supplies the binder print ribbon tab through IDtRibbonTabViewModel under a fixed tab key. Its
 * group list is built lazily from a resource dictionary that the owner hands in through
 * SetRibbonTabResource. That call must come before RibbonGroupList is first read. The list is
 * built once and cached, so a later resource change does not reach it. The constructor only stores
 * the status view model and the shared component, which are exposed read-only.
 */
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// Binder編集機能のRibbonの情報を保持するViewModel
    /// </summary>
    public class CDtPrintRibbonViewModel : CDtViewModelBase, IDtRibbonTabViewModel
    {
        /// <summary>ログを出力する際のクラス名文字列</summary>
        private const string CLASS_NAME = "CDtPrintRibbonViewModel";

        /// <summary>タブを識別する固有キー</summary>
        private const string BINDER_RIBBONTAB_KEY = "BinderRibbonTab";

        #region メンバ変数
        /// <summary>バインダ状態情報管理ViewModel</summary>       
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>Binder編集機能全体で使用するViewModelコンポーネント</summary>
        private CDtBinderViewModelComponent m_binderViewModelComponent;

        /// <summary>タブを表示するか否か</summary>
        private bool _isVisible;

        /// <summary>
        /// Binderリボンを構成するRibbonGroupを管理するリスト
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;

        /// <summary>
        /// Binderリボンを定義するResource
        /// </summary>
        private ResourceDictionary _ribbonTabResource;
        #endregion // メンバ変数

        #region プロパティ
        /// <summary>
        /// Binder編集機能全体で使用するViewModelコンポーネント
        /// </summary>
        public CDtBinderViewModelComponent Component
        {
            // Lets ribbon bindings reach the shared component directly; the stored reference is
            // returned unchanged.
            get { return m_binderViewModelComponent; }
        }
        #endregion プロパティ

        #region IDtRibbonTabViewModel 実装

        /// <inheritdoc/>
        public string RibbonTabID
        {
            // The key is a constant, so every instance reports the same tab ID.
            get { return BINDER_RIBBONTAB_KEY; }
            // Any assignment, including one from a two-way binding, throws
            // InvalidOperationException.
            set { throw new InvalidOperationException(); }
        }

        /// <inheritdoc/>
        public bool IsVisible
        {
            get { return _isVisible; }
            // Plain field store, with no change notification raised when visibility changes.
            set { _isVisible = value; }
        }

        /// <inheritdoc/>
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                // Built on first read only, so RibbonTabResource must already be set. If it is
                // null, the indexer below throws NullReferenceException.
                if( _ribbonGroupList == null )
                {
                    // Six groups in this fixed order. Because of the as cast, an entry that is not
                    // a RibbonGroup becomes a null element in the list instead of throwing.
                    _ribbonGroupList = new ObservableCollection<RibbonGroup>()
                    {
                        RibbonTabResource["BinderModeRibbon_GROUP_TEMPLATE"] as RibbonGroup,
                        RibbonTabResource["BinderModeRibbon_GROUP_PAPER"] as RibbonGroup,
                        RibbonTabResource["BinderModeRibbon_GROUP_COLOR"] as RibbonGroup,
                        RibbonTabResource["BinderModeRibbon_GROUP_PRINT_STYLE"] as RibbonGroup,
                        RibbonTabResource["BinderModeRibbon_GROUP_STAPLE"] as RibbonGroup,
                        RibbonTabResource["BinderModeRibbon_GROUP_VIEW"] as RibbonGroup
                    };
                    // Raised once, from inside the getter, at the moment the list is first built.
                    base.NotifyPropertyChanged("RibbonGroupList");
                }

                return _ribbonGroupList;
            }
        }

        /// <inheritdoc/>
        public ResourceDictionary RibbonTabResource
        {
            // Null until SetRibbonTabResource runs; no change notification is raised when it is
            // set.
            get { return _ribbonTabResource; }
        }
        #endregion IDtRibbonTabViewModel 実装

        /// <summary>
        /// BinderStatusViewModelへのアクセサ
        /// </summary>
        public CDtBinderStatusViewModel BinderStatusViewModel
        {
            get { return m_binderStatusViewModel; }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtPrintRibbonViewModel()
        {
            // コードは記述しない

        }

        /// <summary>
        /// コンストラクタ
        /// 各インスタンスを初期化し、親ViewModelから渡されたメンバ変数をセットする
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ状態情報管理ViewModel</param>
        /// <param name="i_binderViewModelComponent">Binder編集機能全体で使用するViewModelコンポーネント</param>
        internal CDtPrintRibbonViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent)
            : this()
        {
            try
            {
                // The try/finally keeps the start and end log entries paired.
                CDtDefines.Logger.LogFunctionStart("CDtPrintRibbonViewModel.コンストラクタ", "Argument1 = {0} : Argument2 = {1}" , i_binderStatusViewModel , i_binderViewModelComponent);

                // メンバ変数を初期化する
                m_binderStatusViewModel = i_binderStatusViewModel;
                // Stored without null checks; the BinderStatusViewModel and Component accessors
                // return these references unchanged.
                m_binderViewModelComponent = i_binderViewModelComponent;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintRibbonViewModel.コンストラクタ");
            }
        }

        /// <summary>
        /// 本オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>本オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Adds nothing to the base class representation.
            return base.ToString();
        }

        /// <summary>
        /// BinderリボンのResourceを設定する
        /// </summary>
        /// <param name="i_ribbonTabResource">BinderリボンのResource</param>
        internal void SetRibbonTabResource(ResourceDictionary i_ribbonTabResource)
        {
            // Replacing the dictionary after RibbonGroupList has been built leaves the cached
            // groups untouched, since the list is never rebuilt.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintRibbonViewModel.SetRibbonTabResource", "Argument1 = {0}" , i_ribbonTabResource);

                // BinderリボンのResourceを格納する
                _ribbonTabResource = i_ribbonTabResource;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintRibbonViewModel.SetRibbonTabResource");
            }
        }
    }
}
