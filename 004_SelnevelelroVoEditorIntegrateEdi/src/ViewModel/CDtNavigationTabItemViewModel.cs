/*
 * Backs one tab of the navigation pane: it holds the tab's content, ID, title and header image
 * path, raising change notifications for all but the ID. When the tab's LoadedCommand runs with
 * the TabItem, it asks a supplied delegate for command bindings and adds them to that tab.
 * Bindings are added once: the flag is set only after the delegate returns a collection, so later
 * loads retry until that succeeds and add nothing after it.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// ナビゲーションPane各タブアイテムのViewModelのベースクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtNavigationTabItemViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Becomes true only after a non-null binding collection has been added, which stops the
        /// same bindings being added on each later load.
        /// </summary>
        private bool m_settledCommandBindings = false;
        private GetNavigationTabCommandBindingsHandler _GetNavigationTabCommandBindingsHandler;
        private string _navigationTabID;
        private FrameworkElement _content;
        private string _tabItemTitle;
        private string _tabItemHeaderImagePath;
        /// <summary>
        /// Created on first access to LoadedCommand and reused afterwards.
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtNavigationTabItemViewModel()
        {
            // This constructor only logs; the handler stays null, so LoadedCommand never adds any
            // bindings.
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName);
            try
            {
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_content">表示するコンテンツ</param>
        /// <param name="getNavigationTabCommandBindingsHandler">Commandの取得用デリゲート</param>
        /// <param name="i_navigationTabID">タブアイテムID</param>
        /// <param name="i_tabItemTitle">表示するタイトル</param>
        /// <param name="i_tabItemHeaderImagePath">表示するタイトルのImageパス</param>
        public CDtNavigationTabItemViewModel(FrameworkElement i_content, GetNavigationTabCommandBindingsHandler getNavigationTabCommandBindingsHandler, string i_navigationTabID, string i_tabItemTitle, string i_tabItemHeaderImagePath)
        {
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_content, i_navigationTabID, i_tabItemTitle, i_tabItemHeaderImagePath);
            try
            {
                this.Content = i_content;
                _GetNavigationTabCommandBindingsHandler = getNavigationTabCommandBindingsHandler;
                //delegateが取得できない状態で処理が進むと、次回以降の取得ができなくなる
                m_settledCommandBindings = false;
                // NavigationTabID raises no change notification, unlike the other properties set
                // here.
                this.NavigationTabID = i_navigationTabID;
                this.TabItemTitle = i_tabItemTitle;
                this.TabItemHeaderImagePath = i_tabItemHeaderImagePath;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        #region プロパティ
        /// <summary>
        /// タブアイテムID
        /// </summary>
        public string NavigationTabID
        {
            get
            {
                return _navigationTabID;
            }
            set
            {
                _navigationTabID = value;
            }
        }

        /// <summary>
        /// ナビゲーションパネル用のUserControlの取得と設定
        /// </summary>
        public FrameworkElement Content
        {
            get { return _content; }
            set
            {
                this._content = value;
                NotifyPropertyChanged("Content");
            }
        }

        /// <summary>
        /// タブアイテムのタイトルの取得
        /// </summary>
        public string TabItemTitle
        {
            get { return _tabItemTitle; }
            private set
            {
                this._tabItemTitle = value;
                NotifyPropertyChanged("TabItemTitle");
            }
        }

        /// <summary>
        /// タブアイテムのイメージパスの取得
        /// </summary>
        public string TabItemHeaderImagePath
        {
            get { return _tabItemHeaderImagePath; }
            private set
            {
                this._tabItemHeaderImagePath = value;
                NotifyPropertyChanged("TabItemHeaderImagePath");
            }
        }

        #endregion
        #region コマンド

        /// <summary>
        /// ロードコマンド
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // The command is bound to loadedExecute; other arguments are passed as they
                    // stand.
                    _loadedCommand = new CDtIntegrateRelayCommand(this.loadedExecute, false);
                }
                return _loadedCommand;
            }
        }
        /// <summary>
        /// ロードコマンドを実行するメソッド
        /// </summary>
        /// <param name="parameter">コマンドに渡される引数</param>
        private void loadedExecute(object parameter)
        {
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0}", parameter);
            try
            {
                // The parameter is expected to be the TabItem; if it is not and the delegate
                // returns bindings, adding them throws on the null reference.
                TabItem ti = parameter as TabItem;

                //設定されていない場合は取得を行う
                if (_GetNavigationTabCommandBindingsHandler != null && !m_settledCommandBindings)
                {
                    //Commandを取得する
                    CommandBindingCollection coll = _GetNavigationTabCommandBindingsHandler();
                    // A null collection leaves the flag false, so the next load asks the delegate
                    // again.
                    if (coll != null)
                    {
                        foreach (CommandBinding cb in coll)
                        {
                            //取得したCommandをTabItemに追加する。
                            ti.CommandBindings.Add(cb);
                        }
                        //デリゲートインスタンスから、Commandが取得できた場合のみ、
                        //フラグを設定
                        //これを行うことにより、Commandが上書きを防げるようになる
                        m_settledCommandBindings = true;
                    }
                }
            }
            finally
            {
                // Logged in a finally block, so the end entry is written even when adding bindings
                // throws.
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }
        #endregion

    }
}
