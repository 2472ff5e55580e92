/*
 * A WPF Window base class for browser dialogs that is configured from CDtDialogData. The
 * constructor copies the title, the icon and a Closed handler, and picks the owner either as a
 * visible WPF Window or as a native handle kept in OwnerWindowHandle. ShowDialog attaches that
 * handle through WindowInteropHelper when no WPF owner is set, chooses between centring on the
 * owner and centring on the screen, and returns Result rather than Window.DialogResult. Close sets
 * a flag so that later Show and ShowDialog calls do nothing.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ダイアログベースクラス
    /// </summary>
    public class CDtDialogBase : Window
    {
        #region プロパティ

        /// <summary>
        /// ダイアログによって処理された結果を取得または設定します。
        /// </summary>
        public DtBrowserDialogResult Result { get; set; }

        /// <summary>
        /// ダイアログの呼出し元ウィンドウを取得または設定しますします。
        /// </summary>
        public Int64 OwnerWindowHandle { get; private set; }

        /// <summary>
        /// ダイアログの処理結果。
        /// </summary>
        public new bool? DialogResult { get; set; }

        #endregion プロパティ

        #region イベントハンドラ

        /// <summary>
        /// Closedイベントハンドラー
        /// </summary>
        private EventHandler m_closedEventHandler = null;
        #endregion

        #region フィールド

        /// <summary>
        /// ダイアログを閉じるフラグ
        /// </summary>
        private bool m_isCloseFlag = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDialogBase()
            : base()
		{
		}

		/// <summary>
		/// コンストラクタ(CDtDialogDataを引数に取る）
		/// </summary>
		/// <param name="i_data">ダイアログ情報クラス</param>
		public CDtDialogBase(CDtDialogData i_data)
			: base()
		{
            // Every exception in the setup is swallowed, so the dialog is still created, with any
            // settings after the failing step left unapplied.
            try
            {
				// This assigns the new DialogResult property, which hides Window.DialogResult, so
				// it does not close the window and is allowed before the dialog is shown.
				this.DialogResult = false;
				if (i_data != null)
				{
					//タイトル設定
					if (!string.IsNullOrEmpty(i_data.Title))
					{
						this.Title = i_data.Title;
					}
					//アイコン設定
					if (i_data.Icon != null)
					{
						this.Icon = i_data.Icon;
					}
					//親ウィンドウ設定
					if (i_data.Owner != null)
					{
						// 指定されたウィンドウが閉じようとしている場合。
						if(i_data.Owner.IsVisible)
						{
							// An Owner that is not visible is ignored, and the handle and
							// owner-info branches below are not tried, so the dialog ends up with
							// no owner.
							this.Owner = i_data.Owner;
						}
					}
					else if (i_data.OwnerWindowHandle != 0)
                    {
                        // A non-zero handle is kept only as a number here; ShowDialog turns it
                        // into the native owner.
                        this.OwnerWindowHandle = i_data.OwnerWindowHandle;
                    }
                    else if (i_data.BrowserDialogOwnerWindowInfo != null)
                    {
						//ここのデータによって、Ownerか、OwnerWindowHandleを使った設定になる。

						if (i_data.BrowserDialogOwnerWindowInfo.OwnerWindow != null &&
							i_data.BrowserDialogOwnerWindowInfo.OwnerWindow.IsVisible)
						{
							this.Owner = i_data.BrowserDialogOwnerWindowInfo.OwnerWindow;
						}
						else if(i_data.BrowserDialogOwnerWindowInfo.OwnerWindowHandle != 0)
                        {
                            // A visible WPF Window wins over the handle; the handle is used only
                            // when that Window is missing or hidden.
                            this.OwnerWindowHandle = i_data.BrowserDialogOwnerWindowInfo.OwnerWindowHandle;
                        }
					}
					//Dialog Resultイベントのハンドラ
					if (i_data.ClosedEventHandler != null)
					{
						this.Closed += i_data.ClosedEventHandler;
						// Kept so RemoveClosedEventHandler can detach exactly this delegate later.
						m_closedEventHandler = i_data.ClosedEventHandler;
					}

					//読み込んだらアクティブにする
					this.Loaded += loadedEventHandler;

				}
			}
            catch
            {
            }
		}
		#endregion コンストラクタ
		// 読み込まれた時に、アクティブにする
		private void loadedEventHandler(object sender, RoutedEventArgs e)
		{
			// Subscribed only by the CDtDialogData constructor with non-null data, so dialogs
			// created otherwise are not activated on load.
			Activate();
		}


		#region メソッド

		#region オーバーライド

		/// <summary>
		/// ダイアログボックス（専用ではない、モードレス）を表示する
		/// </summary>
		public new void Show()
        {
            // Once Close has been called, the dialog is never shown again.
            if (m_isCloseFlag == true)
            {
                return;
            }
            this.ShowInTaskbar = true;
            this.setWindowStartupLocation();
            base.Show();
        }

		/// <summary>
		/// ダイアログをモーダルウィンドウとして表示します。
		/// ダイアログ表示中は、呼出し元ウィンドウを操作することができません。
		/// </summary>
		/// <returns>ダイアログによって処理された結果</returns>
		public new DtBrowserDialogResult ShowDialog()
        {
            if (m_isCloseFlag == true)
            {
                // A closed dialog returns whatever Result already holds, without showing anything.
                return this.Result;
            }
            this.ShowInTaskbar = false;
            //つまりオーナーウィンドウがある場合
            if (this.Owner != null)
            {
                this.setWindowStartupLocation();
            }
            else
            {
                bool isCanStartupLocationCenterOwner = false;
                if (this.OwnerWindowHandle != 0)
                {
                    // The native owner is set before the window is shown, which is when an owner
                    // relationship takes effect.
                    WindowInteropHelper helper = new WindowInteropHelper(this);
                    try
                    {
                        // new IntPtr(Int64) throws OverflowException in a 32-bit process when the
                        // value does not fit, which is caught below; centring then falls back to
                        // the screen.
                        helper.Owner = new IntPtr(this.OwnerWindowHandle);
                        //Browserのダイアログを呼出し元ウィンドウの中央に表示させるかどうかを判定させる
                        isCanStartupLocationCenterOwner = CDtBrowserUtility.CanStartupLocationCenterOwner(helper.Owner);
                    }
                    catch (OverflowException oe)
                    {

                        CDtDefines.Logger.LogErrorException(oe);
                    }
                }
                this.setWindowStartupLocation(isCanStartupLocationCenterOwner);
            }
            base.ShowDialog();
            CDtDefines.Logger.LogCommand(false, this.ToString(), "Result[{0}] DialogResult[{1}]", this.Result, this.DialogResult);
            // The base class never assigns Result, so derived dialogs must set it before closing
            // or the default value is returned.
            return this.Result;
        }
        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public new void Close()
        {
            // The flag is set before base.Close, so even if closing is cancelled, Show and
            // ShowDialog will refuse to display the dialog afterwards.
            this.m_isCloseFlag = true;
            base.Close();
        }

        /// <summary>
        /// Closedイベントを解除する
        /// </summary>
        public void RemoveClosedEventHandler()
        {
            if (m_closedEventHandler != null)
            {
                // Only the handler supplied through CDtDialogData is removed; other Closed
                // subscribers stay attached.
                this.Closed -= m_closedEventHandler;
            }
        }

        /// <summary>
        /// ウィンドウ表示位置を設定する
        /// </summary>
        private void setWindowStartupLocation()
        {
            // An Owner that is set but hidden falls back to CenterScreen, as does a dialog with no
            // Owner.
            if (this.Owner != null && this.Owner.IsVisible == true)
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// ウィンドウ表示位置を設定する
        /// </summary>
        private void setWindowStartupLocation(bool i_canCenterOwner)
        {
            if (i_canCenterOwner == true)
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
        }
        #endregion オーバーライド

        #endregion メソッド

    }
}
