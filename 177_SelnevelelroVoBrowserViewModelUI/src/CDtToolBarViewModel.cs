/*
 * Holds the list of button descriptions a toolbar shows, creating it on first access of Buttons
 * and emptying it on Dispose; the owner view model is passed to the base class, which rejects
 * null.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    public class CDtToolBarViewModel : CDtUIViewModelBase, IDisposable
    {
        #region メンバ変数
        /// <summary>ツールバーバークラス</summary>
        private Collection<CDtToolBarButtonInfo> m_buttons = null;
        #endregion

        #region プロパティ
        /// <summary> UI表示するボタンのリストを返却します。</summary>
        public Collection<CDtToolBarButtonInfo> Buttons
        {
            get
            {
                // Created on first read, so the getter never returns null and every caller shares
                // one collection.
                if (m_buttons == null)
                {
                    m_buttons = new Collection<CDtToolBarButtonInfo>();
                }
                return m_buttons;
            }
        }
        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">ツールバーViewModelの親要素のViewModel</param>
        public CDtToolBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {

        }

        #endregion

        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void Dispose(bool i_disposing)
        {
            // Clears only an existing list, so disposal creates nothing; reading Buttons
            // afterwards returns the same, now empty, list.
            if (i_disposing
                && m_buttons != null)
            {
                m_buttons.Clear();
            }
        }
        #endregion
    }
}
