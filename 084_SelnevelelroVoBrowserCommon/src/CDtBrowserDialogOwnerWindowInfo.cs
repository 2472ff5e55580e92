/*
 * Holds the owner for browser dialogs as a WPF Window, a raw window handle stored as a 64-bit
 * number, or both, and exposes that handle to WinForms through IWin32Window. Every constructor
 * first resets both values through InitializeInfo. The Window constructor also tries to read the
 * window's native handle, so both values end up set once the window has one. ShowBrowserDialog
 * uses the numeric handle whenever it is non-zero and falls back to the Window only when it is
 * zero.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using WinForms = System.Windows.Forms;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// Browserで生成するダイアログのオーナーとなるウィンドウ情報クラス。
	/// このクラスのインスタンスを使用してダイアログを表示することで、
	/// クラス内に保持しているオーナー情報のいずれかを用いてオーナーとなるウィンドウを設定する。
	/// (指定した用途に適した情報を自動で選択して適用するという意図のため FACADE を適用)
	/// </summary>
	public class CDtBrowserDialogOwnerWindowInfo : WinForms.IWin32Window
	{
		/// <summary>
		/// オーナーウィンドウを取得します
		/// </summary>
		public Window OwnerWindow 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// オーナーウィンドウのウィンドウハンドルを格納した変数です。
		/// (ただし、OwnerWindowが正しくアプリとして表示されるウィンドウではない場合、
		///  ownerとして適切なウィンドウとは扱われない。この場合は OwnerWindowHandle に
		///  正しくアプリとして表示されているウィンドウのハンドルが設定されていれば、
		///  OwnerWindowHandle を使って、ウィンドウの親子関係を結ぶ。)
		/// </summary>
		public long OwnerWindowHandle 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// 親ウィンドウのウィンドウハンドルを取得します。
		/// Window.ShowDialog にて ownerとしてIntPtrを使った場合に、ここで取得できるウィンドウハンドルを使うと便利です。
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				IntPtr ownerHandle = IntPtr.Zero;
				// A zero handle returns IntPtr.Zero without any conversion.
				if(OwnerWindowHandle != 0)
				{
					try
					{
						// In a 32-bit process a value above the 32-bit range throws
						// OverflowException; the error is logged and Handle returns IntPtr.Zero.
						ownerHandle = new IntPtr(OwnerWindowHandle);
					}
					catch(OverflowException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
					}
				}
				return ownerHandle;
			}
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public CDtBrowserDialogOwnerWindowInfo()
		{
			this.InitializeInfo();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_ownerWindow">WPF用ウィンドウオブジェクト</param>
		public CDtBrowserDialogOwnerWindowInfo(Window i_ownerWindow) : this()
		{
			this.OwnerWindow = i_ownerWindow;
			try
			{
				// WindowInteropHelper reports IntPtr.Zero until the window's native window exists,
				// and in that case OwnerWindowHandle stays 0.
				IntPtr ext_windoIntPtrow = new WindowInteropHelper(this.OwnerWindow).Handle;
				if (System.IntPtr.Zero != ext_windoIntPtrow)
				{
					HwndSource hwndSrc = HwndSource.FromHwnd(ext_windoIntPtrow);
					this.OwnerWindowHandle = hwndSrc.Handle.ToInt64();
				}
			}
			catch (Exception ex)
			{
				// An InvalidOperationException is dropped without logging, leaving the handle at
				// 0; any other exception is logged.
				if( !(ex is InvalidOperationException) )
				{
					CDtDefines.Logger.LogErrorException(ex);
				}
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_windowHandle">WindowsAPIで使用するウィンドウハンドル</param>
		public CDtBrowserDialogOwnerWindowInfo(long i_windowHandle) : this()
		{
			this.OwnerWindowHandle = i_windowHandle;
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="i_ownerWindowInfo">コピー先の CDtBrowserDialogOwnerWindowInfo</param>
		public CDtBrowserDialogOwnerWindowInfo(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo) : this()
		{
			if (i_ownerWindowInfo != null)
			{
				this.OwnerWindow = i_ownerWindowInfo.OwnerWindow;
				this.OwnerWindowHandle = i_ownerWindowInfo.OwnerWindowHandle;
			}
		}

		/// <summary>
		/// ブラウザダイアログを表示するためのヘルパメソッド
		/// </summary>
		/// <param name="io_browserDialog">ブラウザダイアログにキャストできる要素</param>
		/// <returns>ブラウザダイアログの応答結果</returns>
		public DtBrowserDialogResult ShowBrowserDialog(IDtBrowserDialog io_browserDialog)
		{
			DtBrowserDialogResult result = DtBrowserDialogResult.None;
			// メモ：Office連携時に 親オーナー情報が不正なものとして設定狩りしてしまう場面がありうるので、
			//       WindoHandle が優先的に親オーナー情報として使われる設計にしてあります。
			//       正しく设定できていて万全ならOwnerWindow を見る必要はないわけです。
			if (0 != this.OwnerWindowHandle)
			{
				result = CDtBrowserUtility.ShowBrowserDialogForOfficeToolBar(io_browserDialog, this.OwnerWindowHandle);
			}
			else if (null != io_browserDialog)
			{
				result = io_browserDialog.ShowBrowserDialog(this.OwnerWindow);
			}

			return result;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void InitializeInfo()
		{
			this.OwnerWindow = null;
			this.OwnerWindowHandle = 0;
		}
	}
}
