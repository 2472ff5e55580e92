/*
 * Shows a Windows Forms folder browser from a WPF application. CDtWindowWrapper turns a window
 * handle into an IWin32Window, and CDtFormsFolderBrowserDialogInfo carries the settings in and the
 * chosen folder out. The singleton helper's ShowDialog runs DoFolderDialog on the WPF
 * application's dispatcher thread. DoFolderDialog creates a new application domain and builds a
 * CDtAnotherDomainDialog there, copies the settings in and shows the dialog. It copies
 * SelectedFolder back on OK and unloads the domain. ShowDialogNoAnotherDomain instead shows the
 * dialog in the current domain and refuses a second call while one is open.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Interop;
using System.Reflection;
using System.Security.Permissions;
using System.Security.Policy;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// ウィンドウハンドルをIWin32Windowとして扱うためのクラスです。
	/// </summary>
	[Serializable]
	public class CDtWindowWrapper : IWin32Window
	{
		/// <summary>
		/// このウィンドウのウィンドウハンドル。
		/// </summary>
		private IntPtr m_hwnd = IntPtr.Zero;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="handle">格納するウィンドウハンドル</param>
		public CDtWindowWrapper(IntPtr handle)
		{
			// The handle is stored without checks. Because the class is Serializable, the wrapper
			// is copied by value when it is passed into another domain.
			this.m_hwnd = handle;
		}

		/// <summary>
		/// プロパティ: 格納されたウィンドウハンドル
		/// </summary>
		public IntPtr Handle
		{
			get { return this.m_hwnd; }
		}
	}

	/// <summary>
	/// フォルダダイアログの設定情報を保持する情報クラスです。
	/// </summary>
	[Serializable]
	public class CDtFormsFolderBrowserDialogInfo
	{
		/// <summary>
		/// オーナー情報
		/// </summary>
		internal IWin32Window m_formsOwnerWindow;

		/// <summary>
		/// オーナーWindow
		/// </summary>
		[NonSerialized]
		private Window m_wpfOwnerWindow;

		/// <summary>
		/// オーナーを設定、取得します。
		/// </summary>
		public Window WPFOwnerWindow
		{
			set
			{
				// The WPF window itself is NonSerialized; only this handle wrapper goes into
				// another domain. The handle is taken at assignment time, so the window needs a
				// handle by then.
				this.m_wpfOwnerWindow = value;
				// Window確認前提で、直接情報抽出
				this.m_formsOwnerWindow = new CDtWindowWrapper(new WindowInteropHelper(value).Handle);
			}

			get
			{
				return this.m_wpfOwnerWindow;
			}
		}

		/// <summary>
		/// 初期選択フォルダを設定、取得します。
		/// </summary>
		public string DefaultFolder { set; get; }

		/// <summary>
		/// 選択フォルダ格納するための情報
		/// </summary>
		public string SelectedFolder { set; get; }

		/// <summary>
		/// メッセージを設定、取得します。
		/// </summary>
		public string Description { set; get; }

		/// <summary>
		/// ルートフォルダを設定、取得します。
		/// </summary>
		public DtCsIdl RootFolder { set; get; }

		/// <summary>
		/// 初期化
		/// </summary>
		public CDtFormsFolderBrowserDialogInfo()
		{
			this.DefaultFolder = null;
			this.SelectedFolder = null;
			this.Description = null;
			// Desktop is the default root when no other root is set.
			this.RootFolder = DtCsIdl.Desktop;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="i_defaultFolder">初期フォルダ</param>
		public CDtFormsFolderBrowserDialogInfo(string i_defaultFolder)
		{
			this.DefaultFolder = i_defaultFolder;
			this.SelectedFolder = null;
			this.Description = null;
			this.RootFolder = DtCsIdl.Desktop;
		}
	}

	/// <summary>
	/// フォルダダイアログの制御を行うことを目的としたクラスです。
	/// </summary>
	[Serializable]
	public class CDtFormsFolderBrowserDialogHelper
	{
		/// <summary>
		/// 唯一インスタンス
		/// </summary>
		private static CDtFormsFolderBrowserDialogHelper s_instance = null;

		/// <summary>
		/// ロック情報
		/// </summary>
		private static object s_lockObject = new object();

		/// <summary>
		/// ダイアログ表示中フラグ
		/// </summary>
		private static bool s_isShowDialog = false;

		/// <summary>
		/// SingletonなのでGetInstanceで取得する
		/// </summary>
		/// <returns>すでにあればインスタンスを返す</returns>
		public static CDtFormsFolderBrowserDialogHelper GetInstance()
		{
			// The lock ensures concurrent first calls create only one instance.
			lock (s_lockObject)
			{
				if (s_instance == null)
				{
					s_instance = new CDtFormsFolderBrowserDialogHelper();
				}

				return s_instance;
			}
		}

		/// <summary>
		/// ダイアログ表示中フラグ
		/// </summary>
		public static bool IsShowDialog
		{
			get
			{
				// Only ShowDialogNoAnotherDomain sets and clears this flag.
				return s_isShowDialog;
			}
		}

		/// <summary>
		/// SingletonなのでGetInstanceで取得する
		/// </summary>
		private CDtFormsFolderBrowserDialogHelper()
		{
		}

		/// <summary>
		///  フォルダ選択ダイアログを表示します。
		/// </summary>
		/// <param name="io_folderInfo">フォルダ情報</param>
		/// <returns>ダイアログの結果</returns>
		public DialogResult ShowDialog(CDtFormsFolderBrowserDialogInfo io_folderInfo)
		{
			DialogResult returnValue;
			// Needs a running WPF Application, since Application.Current is dereferenced directly.
			if (System.Windows.Application.Current.Dispatcher.CheckAccess() == true)
			{
				returnValue = this.DoFolderDialog(io_folderInfo);
			}
			else
			{
				DoFolderDialogDelegate dlgt = new DoFolderDialogDelegate(DoFolderDialog);
				// Invoke blocks until DoFolderDialog has finished on the dispatcher thread and
				// returns its result as an object, which is cast back.
				returnValue = (DialogResult)System.Windows.Application.Current.Dispatcher.Invoke(dlgt, io_folderInfo);
			}

			return returnValue;
		}

		/// <summary>
		/// フォルダ選択ダイアログを表示します。
		/// NOTE:現在呼び出しは廃止されており、基本的にAPI利用禁止
		/// </summary>
		/// <param name="io_folderInfo">フォルダ情報</param>
		/// <returns>ダイアログの結果</returns>
		public DialogResult ShowDialogSTA(CDtFormsFolderBrowserDialogInfo io_folderInfo)
		{
			// Runs on the calling thread without any dispatcher marshalling.
			return this.DoFolderDialog(io_folderInfo);
		}

		/// <summary>
		/// フォルダ選択ダイアログを表示します。
		/// NOTE:現在呼び出しは廃止されており、基本的にAPI利用禁止
		/// </summary>
		/// <param name="io_folderInfo">フォルダ情報</param>
		/// <returns>ダイアログの結果</returns>
		public DialogResult ShowDialogNoAnotherDomain(CDtFormsFolderBrowserDialogInfo io_folderInfo)
		{
			DialogResult returnValue = DialogResult.Cancel;

			// While another call is inside the try below, this returns Cancel at once without
			// showing a dialog.
			if (s_isShowDialog == true)
			{
				return returnValue;
			}

			if (io_folderInfo == null)
			{
				return returnValue;
			}

			s_isShowDialog = true;
			try
			{
				using (FolderBrowserDialog fbd = new FolderBrowserDialog())
				{
					// ダイアログのrootFolderメンバをSpecialFolderにキャストして値の設定
					fbd.GetType().GetField("rootFolder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fbd, (Environment.SpecialFolder)io_folderInfo.RootFolder);

					if (!string.IsNullOrEmpty(io_folderInfo.DefaultFolder))
					{
						fbd.SelectedPath = io_folderInfo.DefaultFolder;
					}

					if (!string.IsNullOrEmpty(io_folderInfo.Description))
					{
						fbd.Description = io_folderInfo.Description;
					}

					if (io_folderInfo.m_formsOwnerWindow == null)
					{
						returnValue = fbd.ShowDialog();
					}
					else
					{
						returnValue = fbd.ShowDialog(io_folderInfo.m_formsOwnerWindow);
					}

					if (returnValue == DialogResult.OK)
					{
						// OKボタンが押下された場合
						io_folderInfo.SelectedFolder = fbd.SelectedPath;
					}
				}
			}
			catch (Exception)
			{
				// Any exception becomes Cancel; the finally block then clears the flag so later
				// calls can show a dialog again.
				returnValue = DialogResult.Cancel;
			}
			finally
			{
				s_isShowDialog = false;
			}

			return returnValue;
		}

		/// <summary>
		/// 別のアプリケーションドメインでフォルダ選択ダイアログを表示します。
		/// </summary>
		/// <param name="io_folderInfo">フォルダ情報</param>
		/// <returns>ダイアログの結果</returns>
		private DialogResult DoFolderDialog(CDtFormsFolderBrowserDialogInfo io_folderInfo)
		{
			DialogResult returnValue = DialogResult.Cancel;
			AppDomain curDomain = null;
			try
			{
				// A fresh domain is created on each call, with no evidence or setup passed.
				curDomain = AppDomain.CreateDomain("DtFBDomain", null, null);
				// Returns a proxy, so the property assignments below are calls into the other
				// domain.
				var anotherDomainFolderBrowserDialog = (CDtAnotherDomainDialog)curDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, typeof(CDtAnotherDomainDialog).FullName);
				anotherDomainFolderBrowserDialog.DefaultFolder = io_folderInfo.DefaultFolder;
				anotherDomainFolderBrowserDialog.Description = io_folderInfo.Description;
				anotherDomainFolderBrowserDialog.RootFolder = io_folderInfo.RootFolder;
				// A null owner makes the other domain show an unowned dialog.
				returnValue = anotherDomainFolderBrowserDialog.ShowDialog(io_folderInfo.m_formsOwnerWindow);
				if (returnValue == DialogResult.OK)
				{
					// OKボタンが押下された場合
					io_folderInfo.SelectedFolder = anotherDomainFolderBrowserDialog.SelectedFolder;
				}

				return returnValue;
			}
			catch (Exception)
			{
				// Any failure, including domain creation, returns Cancel and leaves SelectedFolder
				// unchanged.
				return DialogResult.Cancel;
			}
			finally
			{
				if (curDomain != null)
				{
					// Unloads the domain on success and on failure, after the return value has
					// been fixed.
					AppDomain.Unload(curDomain);
				}
			}
		}

		/// <summary>
		/// フォルダダイアログのユーティリティ実行用デリゲート
		/// </summary>
		/// <param name="i_folderInfo">フォルダダイアログに設定する情報</param>
		/// <returns>フォルダブラウザダイアログボックスの処理の結果</returns>
		private delegate DialogResult DoFolderDialogDelegate(CDtFormsFolderBrowserDialogInfo i_folderInfo);
	}
}
