/*
 * Disables user input to the modeless windows of an owner, given as a WPF Window or as a native
 * handle, for as long as an instance lives. The constructor looks up the owner's modeless window
 * handles once, keeps that list, and disables each window. Dispose re-enables exactly that stored
 * list, so the intended use is a using block around the code that needs the other windows locked.
 * If no owner can be resolved, the list is null and neither step does anything.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Internal
{
    /// <summary>
    /// ウィンドウが対話型処理操作禁止とするクラス
    /// </summary>
    public class CDtDisableModelessWindow : IDisposable
    {
        /// <summary>
        /// モードレスオーナーウィンドウ
        /// </summary>
        private Window m_ownerWindow;
        /// <summary>
        /// モードレスウィンドウのリスト
        /// </summary>
        private IList<IntPtr> m_modelessWindowList;
        /// <summary>
        /// モードレスオーナーウィンドウのHandle
        /// </summary>
        private IntPtr m_ownerWindowHandle = IntPtr.Zero;

        /// <summary>
        /// コンストラクタ(モーダルウインドウのオーナー)
        /// </summary>
        /// <param name="owner">モードレスオーナーウィンドウ</param>
        internal CDtDisableModelessWindow(Window owner)
        {
            //=============================================
            // ローカル変数初期化
            //=============================================
            m_ownerWindow = owner;
            //=============================================
            // モードレスウィンドウを操作不可にする
            //=============================================
            disableModelessWindow();
        }

        /// <summary>
        /// コンストラクタ(モードレスウィンドウのオーナー)
        /// </summary>
        /// <param name="owner">モードレスオーナーウィンドウのHandle</param>
        internal CDtDisableModelessWindow(IntPtr owner)
        {
            //=============================================
            // ローカル変数初期化
            //=============================================
            m_ownerWindowHandle = owner;
            //=============================================
            // モードレスウィンドウを操作不可にする
            //=============================================
            disableModelessWindow();
        }

        /// <summary>
        /// Object.Disposeに似せたメソッド
        /// </summary>
        public void Dispose()
        {
            // Re-enables the stored windows; the list is not cleared, so a second Dispose repeats
            // the enable calls on the same handles.
            Dispose(true);
            // Tells the runtime not to run a finalizer for this instance, since cleanup has
            // already been done here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing)に似せたメソッド
        /// </summary>
        /// <param name="disposing">オーバーライドメソッドにおいて、mangedとunmangedの解放処理を判定するためのフラグ</param>
        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false, nothing is re-enabled, so windows disabled by the
            // constructor stay disabled unless Dispose() is called.
            if (disposing)
            {
                //=============================================
                // モードレスウィンドウを操作許可にする
                //=============================================
                enableModelessWindow();
            }
        }

        /// <summary>
        /// モードレスウィンドウを操作不可にする
        /// </summary>
        private void disableModelessWindow()
        {
            // 自身のモードレスウィンドウのHandleリストを取得する
            m_modelessWindowList = getModelessWindowList();

            // The list is null when neither owner form was set, for example a null Window or
            // IntPtr.Zero.
            if (m_modelessWindowList != null)
            {
                // 自身のモードレスウィンドウリストで、操作不可にする
                foreach (var modelessWindow in m_modelessWindowList)
                {
                    // Zero handles in the list are skipped in both loops.
                    if (modelessWindow != IntPtr.Zero)
                    {
                        // The Win32 EnableWindow call with false blocks mouse and keyboard input
                        // to that window.
                        NativeMethods.EnableWindow(modelessWindow, false);
                    }
                }
            }

        }

        /// <summary>
        /// モードレスウィンドウを操作許可にする
        /// </summary>
        private void enableModelessWindow()
        {
            // Uses the list captured in the constructor rather than querying again, so windows
            // opened later are left untouched and the same windows disabled earlier are enabled
            // here.
            if (m_modelessWindowList != null)
            {
                // 自身のモードレスウィンドウリストで、操作許可にする
                foreach (var modelessWindow in m_modelessWindowList)
                {
                    if (modelessWindow != IntPtr.Zero)
                    {
                        NativeMethods.EnableWindow(modelessWindow, true);
                    }
                }
            }
        }

        /// <summary>
        /// 自身のモードレスウィンドウのHandleリストを取得する
        /// </summary>
        /// <returns>モードレスウィンドウのHandleリスト</returns>
        private IList<IntPtr> getModelessWindowList()
        {
            // The Window owner is checked first; with neither owner set, null is returned.
            IList<IntPtr> result = null;
            // モーダルウィンドウが対象
            if (m_ownerWindow != null)
            {
                // モードレスウィンドウリスト取得
                result = CDtCommonUIControlsUtility.GetModelessWindowList(m_ownerWindow);
            }
            // モードレスウィンドウが対象
            else if (m_ownerWindowHandle != IntPtr.Zero)
            {
                // モードレスウィンドウリスト取得
                result = CDtCommonUIControlsUtility.GetModelessWindowList(m_ownerWindowHandle);
            }

            return result;
        }
    }
}
