/*
 * Extends a Windows Forms SaveFileDialog by making the dialog window taller and moving this user
 * control into the added strip at its bottom. ShowDialog hooks the owner window, which is the WPF
 * owner's HwndSource or a hidden helper window when there is no owner. The first WM_ENTERIDLE that
 * the modal dialog sends gives onEnterIdle the dialog handle, and onEnterIdle then calls
 * attachDialog. attachDialog resizes the dialog, subclasses it so the control is detached on
 * WM_DESTROY, and subclasses the child hook dialog so CDN_TYPECHANGE becomes EventFilterChanged.
 * m_dialogHandle is the shared state: it is non-zero only while the control is attached, and every
 * exit path ends in detachControl, which resets it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CommonFileDialog
{
    /// <summary>
    /// 標準の保存ダイアログ（旧形式）の下部に、このユーザーコントロールを埋め込んで表示する基底クラス。
    /// </summary>
    /// <remarks>
    /// ダイアログのオーナーに届く WM_ENTERIDLE でダイアログのハンドルを知り、ダイアログを
    /// コントロールの高さだけ広げて、その下部にコントロールを子ウィンドウとして置く。
    /// ファイルの種類の変更（CDN_TYPECHANGE）は <see cref="EventFilterChanged"/> で通知する。
    /// </remarks>
    public class CDtFileDialogExtend : Forms.UserControl
    {
        #region Constants

        /// <summary>モーダルダイアログがアイドル状態になった</summary>
        private const int WM_ENTERIDLE = 0x0121;

        /// <summary>コモンコントロールの通知</summary>
        private const int WM_NOTIFY = 0x004E;

        /// <summary>ウィンドウの破棄</summary>
        private const int WM_DESTROY = 0x0002;

        /// <summary>WM_ENTERIDLE の送り元がダイアログボックス</summary>
        private const int MSGF_DIALOGBOX = 0;

        /// <summary>ファイルの種類が変更された（CDN_FIRST - 6）</summary>
        private const int CDN_TYPECHANGE = -607;

        /// <summary>OKボタンのID</summary>
        private const int IDOK = 1;

        /// <summary>ファイルの種類のコンボボックスのID (cmb1)</summary>
        private const int ID_FILTER_COMBO = 0x0470;

        /// <summary>コンボボックスの選択インデックスの取得</summary>
        private const int CB_GETCURSEL = 0x0147;

        /// <summary>SetWindowPos: 位置を変えない</summary>
        private const uint SWP_NOMOVE = 0x0002;

        /// <summary>SetWindowPos: Zオーダーを変えない</summary>
        private const uint SWP_NOZORDER = 0x0004;

        /// <summary>SetWindowPos: アクティブにしない</summary>
        private const uint SWP_NOACTIVATE = 0x0010;

        /// <summary>ダイアログのウィンドウクラス名</summary>
        private const string DIALOG_CLASS_NAME = "#32770";

        #endregion

        #region Fields

        /// <summary>OKボタンを有効にするかどうか</summary>
        private bool m_isEnableOkButton = true;

        /// <summary>表示中のダイアログのハンドル（表示していなければIntPtr.Zero）</summary>
        private IntPtr m_dialogHandle = IntPtr.Zero;

        /// <summary>ダイアログ本体のサブクラス（破棄の検知）</summary>
        private CDtWindowHook m_dialogHook;

        /// <summary>フックダイアログのサブクラス（ファイルの種類の変更の検知）</summary>
        private CDtWindowHook m_notifyHook;

        #endregion

        #region Events

        /// <summary>
        /// ファイルの種類（フィルタ）が変更されたときに発生する。Index は1から始まるフィルタ番号。
        /// </summary>
        public event EventHandler<FilterChangedEventArgs> EventFilterChanged;

        #endregion

        #region Properties

        /// <summary>
        /// 埋め込み先の保存ダイアログ
        /// </summary>
        protected Forms.SaveFileDialog CommonFileDialog { get; set; }

        /// <summary>
        /// 表示時のオーナーウィンドウ（オーナーなしで表示した場合はnull）
        /// </summary>
        public Window Owner { get; private set; }

        /// <summary>
        /// 保存ダイアログのファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                // Reading is allowed before the dialog is created and returns an empty string;
                // only the setter insists on a dialog.
                return (this.CommonFileDialog != null) ? this.CommonFileDialog.FileName : string.Empty;
            }
            set
            {
                if (this.CommonFileDialog == null)
                {
                    throw new InvalidOperationException("CommonFileDialog is not created.");
                }
                this.CommonFileDialog.FileName = value;
            }
        }

        /// <summary>
        /// 保存ダイアログのOKボタンを有効にするかどうか。表示中に変更するとすぐに反映する。
        /// </summary>
        public bool FileDlgEnableOkBtn
        {
            get
            {
                return m_isEnableOkButton;
            }
            set
            {
                // The value is stored first, because applyOkButtonState reads the field. If no
                // dialog is showing, it is applied later at the end of attachDialog.
                m_isEnableOkButton = value;
                applyOkButtonState();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 保存ダイアログをモーダルで表示する
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ（nullの場合はオーナーなし）</param>
        /// <returns>[保存]で閉じられた場合true、それ以外はfalse</returns>
        /// <exception cref="InvalidOperationException">CommonFileDialog が作成されていない</exception>
        public bool? ShowDialog(Window i_owner)
        {
            // A derived class must create CommonFileDialog before showing; otherwise nothing is
            // hooked or logged.
            if (this.CommonFileDialog == null)
            {
                throw new InvalidOperationException("CommonFileDialog is not created.");
            }

            CDtDefines.Logger.LogFunctionStart("CDtFileDialogExtend.ShowDialog", "Argument1 = {0}", new object[] { i_owner });
            Forms.DialogResult result = Forms.DialogResult.None;
            HwndSource ownerSource = null;
            HwndSourceHook ownerSourceHook = null;
            CDtWindowHook ownerWindowHook = null;
            SafeWindowHandle ownerWindowHandle = null;
            try
            {
                // Owner is kept after the dialog closes; it is replaced only by the next call.
                this.Owner = i_owner;

                // 埋め込むコントロールのハンドルを先に作成しておく
                this.CreateControl();

                IntPtr ownerHandle = IntPtr.Zero;
                if (i_owner != null)
                {
                    // If the owner yields no HwndSource, ownerSource stays null and the
                    // helper-window branch below runs instead.
                    ownerHandle = new WindowInteropHelper(i_owner).Handle;
                    ownerSource = HwndSource.FromHwnd(ownerHandle);
                }

                // The hook has to be in place before ShowDialog, because the dialog is modal and
                // WM_ENTERIDLE arrives only while ShowDialog is blocking.
                if (ownerSource != null)
                {
                    // オーナーに届く WM_ENTERIDLE でダイアログを捕まえる
                    ownerSourceHook = new HwndSourceHook(
                        (IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
                        {
                            // The hook never sets handled and always returns zero, so the owner
                            // still handles WM_ENTERIDLE itself.
                            if (msg == WM_ENTERIDLE)
                            {
                                onEnterIdle(wParam, lParam);
                            }
                            return IntPtr.Zero;
                        });
                    ownerSource.AddHook(ownerSourceHook);
                    // WindowWrapper turns the raw handle into a Forms owner, which makes the WPF
                    // window the dialog's owner and the receiver of WM_ENTERIDLE.
                    result = this.CommonFileDialog.ShowDialog(new WindowWrapper(ownerHandle));
                }
                else
                {
                    // オーナーがない場合は、メッセージ受信用のダミーウィンドウをオーナーにする
                    ownerWindowHook = new CDtWindowHook((ref Forms.Message m) =>
                    {
                        if (m.Msg == WM_ENTERIDLE)
                        {
                            onEnterIdle(m.WParam, m.LParam);
                        }
                    });
                    // The helper window is created with ownerWindowHook, whose handler calls the
                    // same onEnterIdle, so both branches attach the control the same way.
                    ownerWindowHandle = SafeWindowHandle.CreateWindowHandle(ownerWindowHook);
                    result = this.CommonFileDialog.ShowDialog(new WindowWrapper(ownerWindowHandle.DangerousGetHandle()));
                }

                // Cancel, closing the window, or any result other than OK gives false; the
                // declared bool? is never null here.
                return result == Forms.DialogResult.OK;
            }
            finally
            {
                // Cleanup runs even if ShowDialog throws, so the owner never keeps a hook that
                // points at this instance.
                if (ownerSource != null && ownerSourceHook != null)
                {
                    ownerSource.RemoveHook(ownerSourceHook);
                }
                if (ownerWindowHook != null)
                {
                    // The hook is released before the helper window handle is disposed.
                    ownerWindowHook.ReleaseHandle();
                }
                if (ownerWindowHandle != null)
                {
                    ownerWindowHandle.Dispose();
                }
                // This detaches the control even if the dialog's WM_DESTROY was never seen; if it
                // was already detached, detachControl does nothing because m_dialogHandle is zero.
                detachDialog();
                CDtDefines.Logger.LogFunctionEnd("CDtFileDialogExtend.ShowDialog", "Return = {0}", new object[] { result });
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースも解放する場合true</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // A dialog still attached at dispose time gets its subclasses removed first,
                    // so they do not call back into a disposed control.
                    detachDialog();
                    if (this.CommonFileDialog != null)
                    {
                        this.CommonFileDialog.Dispose();
                        this.CommonFileDialog = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// オーナーに WM_ENTERIDLE が届いたときの処理。初回だけダイアログにコントロールを埋め込む。
        /// </summary>
        /// <param name="i_wParam">アイドルになったウィンドウの種類</param>
        /// <param name="i_lParam">アイドルになったダイアログのハンドル</param>
        private void onEnterIdle(IntPtr i_wParam, IntPtr i_lParam)
        {
            // WM_ENTERIDLE repeats while the dialog waits for input. Only the first one from a
            // dialog box (wParam MSGF_DIALOGBOX, non-zero lParam) is used; once m_dialogHandle is
            // set, later messages are ignored.
            if (m_dialogHandle != IntPtr.Zero || i_wParam.ToInt32() != MSGF_DIALOGBOX || i_lParam == IntPtr.Zero)
            {
                return;
            }

            // The handle is recorded before attaching, so a failed attach is not retried on the
            // next idle message; ShowDialog's cleanup resets it.
            m_dialogHandle = i_lParam;
            try
            {
                attachDialog();
            }
            catch (Exception ex)
            {
                // 埋め込みに失敗しても保存ダイアログ自体は使えるようにする
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// ダイアログを広げて下部にコントロールを置き、通知を受けるサブクラスを設定する
        /// </summary>
        private void attachDialog()
        {
            // Both rectangles are read before resizing. windowRect gives the outer size to
            // enlarge, and clientRect gives the old client bottom where the control goes.
            NativeMethods.RECT clientRect;
            NativeMethods.RECT windowRect;
            NativeMethods.GetClientRect(m_dialogHandle, out clientRect);
            NativeMethods.GetWindowRect(m_dialogHandle, out windowRect);

            // ダイアログをコントロールの高さだけ広げる
            NativeMethods.SetWindowPos(m_dialogHandle, IntPtr.Zero, 0, 0,
                windowRect.Right - windowRect.Left,
                windowRect.Bottom - windowRect.Top + this.Height,
                SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE);

            // 広げた部分（元のクライアント領域の下）にコントロールを置く
            NativeMethods.SetParent(this.Handle, m_dialogHandle);
            // Client coordinates of the new parent: if the old client area was 584x361, the
            // control is placed at y=361, 584 wide and 80 high.
            NativeMethods.SetWindowPos(this.Handle, IntPtr.Zero, 0, clientRect.Bottom,
                clientRect.Right - clientRect.Left, this.Height, SWP_NOZORDER | SWP_NOACTIVATE);
            // The control is shown only after it is reparented and placed, and detachControl hides
            // it again.
            this.Visible = true;

            // ダイアログが閉じるときにコントロールを切り離す（サブクラスは WM_NCDESTROY で自動的に外れる）
            m_dialogHook = new CDtWindowHook((ref Forms.Message m) =>
            {
                // The handler runs before base.WndProc, so the control is taken out of the dialog
                // during WM_DESTROY, before the dialog's default processing continues.
                if (m.Msg == WM_DESTROY)
                {
                    detachControl();
                }
            });
            // AssignHandle subclasses the live dialog window; from here on every dialog message
            // passes through the handler above.
            m_dialogHook.AssignHandle(m_dialogHandle);

            // ファイルの種類の変更はフックダイアログ（ダイアログ内の子ダイアログ）に通知される
            IntPtr notifyHandle = NativeMethods.FindWindowEx(m_dialogHandle, IntPtr.Zero, DIALOG_CLASS_NAME, null);
            if (notifyHandle != IntPtr.Zero)
            {
                m_notifyHook = new CDtWindowHook((ref Forms.Message m) =>
                {
                    // The lParam null check comes before getNotifyCode, because getNotifyCode
                    // reads memory through that pointer.
                    if (m.Msg == WM_NOTIFY && m.LParam != IntPtr.Zero && getNotifyCode(m.LParam) == CDN_TYPECHANGE)
                    {
                        onTypeChanged();
                    }
                });
                m_notifyHook.AssignHandle(notifyHandle);
            }

            // This applies a FileDlgEnableOkBtn value that was set before the dialog appeared.
            applyOkButtonState();
        }

        /// <summary>
        /// サブクラスを解除し、コントロールをダイアログから切り離す
        /// </summary>
        private void detachDialog()
        {
            // The notify hook is released before the dialog hook, and detachControl runs last so
            // it still sees the dialog handle that it clears.
            if (m_notifyHook != null)
            {
                m_notifyHook.ReleaseHandle();
                m_notifyHook = null;
            }
            if (m_dialogHook != null)
            {
                m_dialogHook.ReleaseHandle();
                m_dialogHook = null;
            }
            detachControl();
        }

        /// <summary>
        /// ダイアログと一緒にコントロールが破棄されないよう、コントロールを親から外す
        /// </summary>
        private void detachControl()
        {
            // If m_dialogHandle is zero, nothing was attached, so the control is left where it is.
            if (m_dialogHandle != IntPtr.Zero)
            {
                // Visible and Handle are touched only when a handle exists, so detaching never
                // creates a handle as a side effect.
                if (this.IsHandleCreated)
                {
                    this.Visible = false;
                    // A zero parent makes the control top-level again and hidden, so it is not
                    // destroyed together with the dialog.
                    NativeMethods.SetParent(this.Handle, IntPtr.Zero);
                }
                m_dialogHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// ファイルの種類が変更されたときの処理。選択されたフィルタ番号（1から）を通知する。
        /// </summary>
        private void onTypeChanged()
        {
            // The filter combo is a child of the main dialog, not of the hook dialog that received
            // the notification, so it is looked up through m_dialogHandle.
            IntPtr filterCombo = NativeMethods.GetDlgItem(m_dialogHandle, ID_FILTER_COMBO);
            if (filterCombo == IntPtr.Zero)
            {
                return;
            }

            int selectedIndex = NativeMethods.SendMessage(filterCombo, CB_GETCURSEL, IntPtr.Zero, IntPtr.Zero).ToInt32();
            // CB_GETCURSEL returns -1 when nothing is selected; no event is raised then.
            if (selectedIndex < 0)
            {
                return;
            }

            EventHandler<FilterChangedEventArgs> handler = this.EventFilterChanged;
            if (handler != null)
            {
                FilterChangedEventArgs args = new FilterChangedEventArgs();
                // The combo index is zero-based and the event is one-based: the third filter,
                // index 2, is reported as Index 3.
                args.Index = selectedIndex + 1;
                handler(this, args);
            }
        }

        /// <summary>
        /// 表示中のダイアログのOKボタンに有効/無効を反映する
        /// </summary>
        private void applyOkButtonState()
        {
            // Before attach, or after detach, the value is only stored in the field.
            if (m_dialogHandle == IntPtr.Zero)
            {
                return;
            }

            IntPtr okButton = NativeMethods.GetDlgItem(m_dialogHandle, IDOK);
            if (okButton != IntPtr.Zero)
            {
                // The return value of EnableWindow (the previous state) is not needed.
                NativeMethods.EnableWindow(okButton, m_isEnableOkButton);
            }
        }

        /// <summary>
        /// WM_NOTIFY の NMHDR から通知コードを取得する
        /// </summary>
        /// <param name="i_nmhdr">NMHDR へのポインタ</param>
        /// <returns>通知コード</returns>
        private static int getNotifyCode(IntPtr i_nmhdr)
        {
            // NMHDR { HWND hwndFrom; UINT_PTR idFrom; UINT code; }
            return Marshal.ReadInt32(i_nmhdr, IntPtr.Size * 2);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// ウィンドウメッセージを受けるデリゲート
        /// </summary>
        /// <param name="m">メッセージ</param>
        private delegate void WindowMessageHandler(ref Forms.Message m);

        /// <summary>
        /// ウィンドウをサブクラス化し、メッセージを既定の処理の前に受け取るクラス
        /// </summary>
        private sealed class CDtWindowHook : Forms.NativeWindow
        {
            /// <summary>メッセージを受けるデリゲート</summary>
            private readonly WindowMessageHandler m_handler;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_handler">メッセージを受けるデリゲート</param>
            public CDtWindowHook(WindowMessageHandler i_handler)
            {
                // A null handler would throw on the first message in WndProc; every caller in this
                // class passes a lambda.
                m_handler = i_handler;
            }

            /// <summary>
            /// ウィンドウプロシージャ
            /// </summary>
            /// <param name="m">メッセージ</param>
            protected override void WndProc(ref Forms.Message m)
            {
                // The handler sees the message before default processing and cannot suppress it,
                // because base.WndProc always runs next.
                m_handler(ref m);
                base.WndProc(ref m);
            }
        }

        #endregion
    }
}
