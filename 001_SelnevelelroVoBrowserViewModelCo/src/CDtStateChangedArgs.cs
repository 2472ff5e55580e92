/*
 * Carries a window's state before and after a change. Both values are fixed at construction. There
 * are two log forms: a longer ToString that includes the type name and a short command log string.
 */
using Selnevel.elroVo.Browser.Common;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtStateChangedArgs

    /// <summary>ステートチェンジコマンドに渡すパラメータ</summary>
    public class CDtStateChangedArgs : IDtCommandArgs
    {

        #region プロパティ

        /// <summary>変更前ウィンドウステート</summary>
        private WindowState m_oldWindowState;

        /// <summary>変更前ウィンドウステート</summary>
        public WindowState OldWindowState
        {
            get { return m_oldWindowState; }
        }

        /// <summary>変更後ウィンドウステート</summary>
        private WindowState m_newWindowState;

        /// <summary>変更後ウィンドウステート</summary>
        public WindowState NewWindowState
        {
            get { return m_newWindowState; }
        }

        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        /// <param name="i_oldWindowState">変更前ウィンドウステート</param>
        /// <param name="i_newWindowState">変更後ウィンドウステート</param>
        public CDtStateChangedArgs(WindowState i_oldWindowState, WindowState i_newWindowState)
        {
            // The states are stored only here; neither property has a setter.
            m_oldWindowState = i_oldWindowState;
            m_newWindowState = i_newWindowState;
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public override string ToString()
        {
            // base.ToString() is object's implementation, which appends the full type name. For
            // example, "OldWindowState:Normal NewWindowState:Maximized
            // base:Selnevel.elroVo.Browser.ViewModel.Common.CDtStateChangedArgs".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                "OldWindowState:{0} NewWindowState:{1} base:{2}",
                OldWindowState, NewWindowState, base.ToString());
        }

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // The command log form drops the type name, giving for example "Old:Maximized
            // New:Minimized".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                "Old:{0} New:{1}", OldWindowState, NewWindowState);
        }

        #endregion
    }

    #endregion
}
