/*
 * Shows a shell preview handler for a file inside a Windows Forms panel hosted in the WPF preview
 * area. Once StartPreviewThread has run, the handler's COM calls run on a dedicated STA thread
 * with its own dispatcher; before that they run on the caller's thread. PreviewFile queues a path
 * and synchronously invokes PreviewFileOnThread, which keeps only the newest path and releases the
 * current handler. It then rejects .msg files the registry rules out, and creates, initializes and
 * shows the handler. Size, window-state and display changes are routed to setRect.
 * TerminatePreview releases the handler, shuts the dispatcher down and joins the thread.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
	public partial class CDtPreviewHost : IDisposable
	{
		/// <summary>
		/// True while a handler is loaded; it becomes false again after UnloadPreview or after a
		/// failed load.
		/// </summary>
		public bool IsUsePreviewHandler
		{
			get
			{
				return ( m_iPreview != null );
			}
		}

		#region メンバー変数

		/// <summary>
		/// Set only after initialization succeeds in LoadPreviewHandler and cleared in
		/// UnloadPreview; loading and unloading are serialized by m_lockObject.
		/// </summary>
		private IPreviewHandler m_iPreview;
		private System.Windows.Forms.Panel m_panel = new System.Windows.Forms.Panel();
		private System.Threading.Thread m_Thread;
		/// <summary>
		/// Handle of m_panel, created on the constructing thread and later passed to SetWindow as
		/// the window the handler draws into.
		/// </summary>
		private IntPtr m_hwnd;
		/// <summary>
		/// Dispatcher of the preview thread; null until PreviewThread starts and again after its
		/// loop ends, and while null every marshaling method runs its work inline on the caller's
		/// thread.
		/// </summary>
		private System.Windows.Threading.Dispatcher m_dispatcher;
		/// <summary>
		/// Written under lock(this) in setRect and passed by ref to SetWindow and SetRect.
		/// </summary>
		private RECT m_previewRect;
		/// <summary>
		/// Pending paths, guarded by lock(this); PreviewFileOnThread uses only the last one.
		/// </summary>
		private Queue m_fileList = new Queue();
		private object m_lockObject = new object();

		/// <summary>
		/// Screen metrics recorded just before the last DoPreview, compared in setRect to detect a
		/// display change since then.
		/// </summary>
		private double m_doPreviewPrimaryScreenWidth;
		private double m_doPreviewPrimaryScreenHeight;
		private double m_doPreviewVirtualScreenWidth;
		private double m_doPreviewVirtualScreenHeight;
		/// <summary>
		/// Screen metrics last seen by the constructor or the display-change handler.
		/// </summary>
		private double m_primaryScreenWidth;
		private double m_primaryScreenHeight;
		private double m_virtualScreenWidth;
		private double m_virtualScreenHeight;
		//回り込み対策で、WindowsAppFolderをGetDLLDirectoryした後でSetDLLDirectoryをCallしなければならない
		private static class NativeMethods
		{
			[DllImport( "Kernel32.dll", CharSet = CharSet.Unicode )]
			internal static extern uint GetDllDirectory( uint nBufferLength, StringBuilder lpBuffer );

			[DllImport( "Kernel32.dll", CharSet = CharSet.Unicode )]
			internal static extern uint SetDllDirectory( StringBuilder lpPathName );

			[DllImport( "shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false )]
			internal static extern void SHCreateItemFromParsingName
			(
			  [In][MarshalAs( UnmanagedType.LPWStr )]
            string pszPath,
			  [In]                       IntPtr pbc,
			  [In][MarshalAs( UnmanagedType.LPStruct )]
            Guid riid,
			  [Out][MarshalAs( UnmanagedType.Interface, IidParameterIndex = 2 )]
            out IShellItem ppv
			);
		}
		/// <summary>
		/// Capacity of the GetDllDirectory buffer; the same value is passed as its length.
		/// </summary>
		private const uint MAX_PATH_LENGTH = 247;

		#endregion

		/// <summary>
		/// Office versions checked by isOfficeOutlook, in array order.
		/// </summary>
		private readonly string[] REGISTRY_KEY_VERSION = { "16.0", "15.0", "14.0", "12.0", "11.0" };
		private const string REGISTRY_KEY_MAIL_CLIENT = @"SOFTWARE\Clients\Mail";
		private const string DEFAULT_MAIL_CLIENT = @"Microsoft Outlook";
		private const string IID_ISHELL_ITEM = "43826d1e-e718-42ee-bc55-a1e261c37bfe";
		private const string REGISTRY_KEY_6432OFFICE = @"SOFTWARE\Wow6432Node\Microsoft\Office\";
		private const string REGISTRY_KEY_OUTLOOK = @"\Outlook\InstallRoot";
		/// <summary>
		/// The unchecked cast turns the HRESULT into the negative int that COMException.ErrorCode
		/// reports.
		/// </summary>
		private const int RPC_E_CALL_REJECTED = unchecked((int)0x80010109);

		private delegate DtResultType PreviewDelegate();
		private delegate void ReleasePreviewDelegate();
		private delegate void SetRectDelegate( int i_width, int i_height );
		private delegate void ShowMessageBoxDelegate( CDtMessageData messageData );

		/// <summary>
		/// Volatile because OnWindowStateChanged writes it and the size handler reads it.
		/// </summary>
		private volatile System.Windows.WindowState m_windowState;


		private bool m_disposed = false;

		#region 表示処理
		/// <summary>
		/// Reading Handle creates the panel's window on the constructing thread. The screen metrics
		/// are stored so the first display change has something to compare against.
		/// </summary>
		public CDtPreviewHost()
		{
			this.InitializeComponent();
			this.m_panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			//2012拡張 プレビュー時はスクロールバー表示
			this.m_panel.AutoScroll = true ;
			this.m_previewArea.Child = this.m_panel;
			this.m_hwnd = this.m_panel.Handle;
			this.m_previewArea.SizeChanged += new SizeChangedEventHandler( previewAreaSizeChangedEventHandler );

			m_primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
			m_primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
			m_virtualScreenHeight = SystemParameters.VirtualScreenHeight;
			m_virtualScreenWidth = SystemParameters.VirtualScreenWidth;
			// 【要件】解像度が変更されたときに！
			SystemEvents.DisplaySettingsChanged +=new EventHandler(displaySettingsChangedEventHandler);
		}

		#region イベントハンドラ
		/// <summary>
		/// A minimized window gets a zero rectangle; otherwise the panel's size is truncated to int
		/// and sent on to setRect.
		/// </summary>
		private void previewAreaSizeChangedEventHandler( object sender, SizeChangedEventArgs e )
		{
			if ( this.m_windowState == WindowState.Minimized )
			{
				this.resize( 0, 0 );
				return;
			}

			// 解像度変更時には問題ないが、Preview読み込みの初回はWindowsFormHostのサイズが変わらないので、Panelから取得する
			this.resize( (int)this.m_previewArea.Child.Width, (int)this.m_previewArea.Child.Height );
		}
		private void dispatcherShutdownFinishedEventHandler( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Runs on the preview thread when its dispatcher starts shutting down, so the handler is
		/// unloaded on the thread that loaded it.
		/// </summary>
		private void dispatcherShutdownStartedEventHandler( object sender, EventArgs e )
		{
			// スレッドが終了する前にリリース
			this.ReleasePreviewOnThread();
		}
		/// <summary>
		/// Acts only when a primary or virtual screen size differs from the stored values, which
		/// are then updated so repeated events with the same sizes do nothing. The message is shown
		/// only while a handler is loaded, and is posted without waiting when the preview thread is
		/// running.
		/// </summary>
		private void displaySettingsChangedEventHandler( object sender, EventArgs e )
		{
			double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
			double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
			double virtualScreenHeight = SystemParameters.VirtualScreenHeight;
			double virtualScreenWidth = SystemParameters.VirtualScreenWidth;

			// プレビュー解除
			if( m_virtualScreenHeight != virtualScreenHeight ||
				m_virtualScreenWidth != virtualScreenWidth ||
				m_primaryScreenHeight != primaryScreenHeight ||
				m_primaryScreenWidth != primaryScreenWidth )
			{
				m_primaryScreenWidth = primaryScreenWidth;
				m_primaryScreenHeight = primaryScreenHeight;
				m_virtualScreenWidth = virtualScreenWidth;
				m_virtualScreenHeight = virtualScreenHeight;
				if( m_iPreview != null )
				{

					var messageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_BSR_0013", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) );
					if( m_dispatcher != null )
					{
						m_dispatcher.BeginInvoke( new ShowMessageBoxDelegate( ShowMessageBox ),
						System.Windows.Threading.DispatcherPriority.Normal, new object[] { messageData });
					}
					else
					{
						this.ShowMessageBox(messageData);
					}
				}
			}
		}
		private void ShowMessageBox( CDtMessageData messageData )
		{
			CDtBrowserMessageBoxHelper.ShowMessageBox( messageData );
		}

		/// <summary>
		/// The caller blocks until the preview thread processes the queue at Background priority.
		/// If two paths are queued before that, the first call to run previews only the second
		/// path; the other call then finds the queue empty and gets Failure.
		/// </summary>
		public DtResultType PreviewFile( string filePath )
		{
			lock ( this )
			{
				m_fileList.Enqueue( filePath );
			}
			if( m_dispatcher != null )
			{
				return (DtResultType)m_dispatcher.Invoke( new PreviewDelegate( this.PreviewFileOnThread ),
				System.Windows.Threading.DispatcherPriority.Background, null );
			}
			else
			{
				return this.PreviewFileOnThread();
			}
		}

		/// <summary>
		/// Clearing the queue first stops a path that is queued but not yet processed from being
		/// previewed after this release.
		/// </summary>
		public void ReleasePreview()
		{
			lock ( this )
			{
				m_fileList.Clear();
			}
			if( m_dispatcher != null )
			{
				m_dispatcher.Invoke( new ReleasePreviewDelegate( this.ReleasePreviewOnThread ),
				System.Windows.Threading.DispatcherPriority.Normal, null );
			}
			else
			{
				this.ReleasePreviewOnThread();
			}
		}

		/// <summary>
		/// Shutdown is only posted, so Join is what waits. During shutdown ShutdownStarted calls
		/// ReleasePreviewOnThread again, which does nothing once m_iPreview is null. This must be
		/// called from a thread other than the preview thread, since it joins that thread.
		/// </summary>
		public void TerminatePreview()
		{
			ReleasePreview();

			if( m_dispatcher != null )
			{
				m_dispatcher.BeginInvokeShutdown( DispatcherPriority.Normal );
			}
			//スレッドの終了を待つ
			if( m_Thread != null )
			{
				m_Thread.Join();
				m_Thread = null;
			}
		}

		/// <summary>
		/// A second call does nothing while the thread object exists. m_dispatcher is assigned
		/// later by the new thread, so calls made right after this may still run inline.
		/// </summary>
		public void StartPreviewThread()
		{
			if( m_Thread == null )
			{
				m_Thread = new Thread( PreviewThread );
				m_Thread.SetApartmentState( ApartmentState.STA );
				m_Thread.Name = "Browser.PreviewThread";
				m_Thread.Start();
			}
		}

		/// <summary>
		/// The state is stored even with no handler loaded, so the size handler can use it later.
		/// </summary>
		internal void OnWindowStateChanged( WindowState i_state )
		{
			this.m_windowState = i_state;
			if( m_iPreview == null )
			{
				return;
			}

			if( i_state == WindowState.Minimized )
			{
				this.resize( 0, 0 );
				return;
			}

			// 解像度変更時には問題ないが、Preview読み込みの初回はWindowsFormHostのサイズが変わらないので、Panelから取得する
			this.resize( (int)this.m_previewArea.Child.Width, (int)this.m_previewArea.Child.Height );
		}

		/// <summary>
		/// Body of the preview thread: the dispatcher created here receives all later marshaled
		/// calls, and Dispatcher.Run blocks until shutdown. The finally block unhooks the events
		/// and clears m_dispatcher, so calls made after the loop ends run inline.
		/// </summary>
		private void PreviewThread()
		{
			m_dispatcher = Dispatcher.CurrentDispatcher;
			m_dispatcher.ShutdownStarted += this.dispatcherShutdownStartedEventHandler;
			m_dispatcher.ShutdownFinished += this.dispatcherShutdownFinishedEventHandler;

			try
			{
				Dispatcher.Run();
			}
			catch( System.Threading.ThreadAbortException )
			{
				// スレッド終了時
			}
			finally
			{
				m_dispatcher.ShutdownStarted -= this.dispatcherShutdownStartedEventHandler;
				m_dispatcher.ShutdownFinished -= this.dispatcherShutdownFinishedEventHandler;
				m_dispatcher = null;
			}
		}

		/// <summary>
		/// BeginInvoke does not wait, so the rectangle is applied later on the preview thread.
		/// </summary>
		private void resize( int i_width, int i_height )
		{
			if( m_dispatcher != null )
			{
				m_dispatcher.BeginInvoke( new SetRectDelegate( this.setRect ),
				System.Windows.Threading.DispatcherPriority.Background, new object[] { i_width, i_height } );
			}
			else
			{
				this.setRect( i_width, i_height );
			}
		}

		/// <summary>
		/// The rectangle is stored even when no handler is loaded, so the next SetWindow uses the
		/// latest size.
		/// </summary>
		private void setRect( int i_width, int i_height )
		{
			lock ( this )
			{
				m_previewRect.Left = 0;
				m_previewRect.Top = 0;
				m_previewRect.Right = i_width;
				m_previewRect.Bottom = i_height;
			}
			if( m_iPreview != null )
			{
				double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
				double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
				double virtualScreenHeight = SystemParameters.VirtualScreenHeight;
				double virtualScreenWidth = SystemParameters.VirtualScreenWidth;

				// プレビューリサイズ対策
				if( m_doPreviewVirtualScreenHeight != virtualScreenHeight ||
					m_doPreviewVirtualScreenWidth != virtualScreenWidth ||
					m_doPreviewPrimaryScreenHeight != primaryScreenHeight ||
					m_doPreviewPrimaryScreenWidth != primaryScreenWidth )
				{
					m_doPreviewPrimaryScreenHeight = primaryScreenHeight;
					m_doPreviewPrimaryScreenWidth = primaryScreenWidth;
					m_doPreviewVirtualScreenHeight = virtualScreenHeight;
					m_doPreviewVirtualScreenWidth = virtualScreenWidth;
					return;
				}

				try
				{
					m_iPreview.SetRect( ref m_previewRect );
				}
				catch( System.Runtime.InteropServices.COMException error )
				{
					// A COM error from SetRect is only logged; the handler stays loaded.
					CDtDefines.Logger.LogComment( 15u, "SetRect Failed : {0} ErrorCode:{1}", error.ToString(), error.ErrorCode );
				}
				catch( System.Exception error )
				{
					CDtDefines.Logger.LogErrorException( error );
				}
			}
		}
		#endregion

		/// <summary>
		/// result starts as Failure and is changed only to Error, when the .msg check rejects the
		/// path or a step throws. An empty queue leaves it as Failure.
		/// </summary>
		private DtResultType PreviewFileOnThread()
		{
			DtResultType result = DtResultType.Failure;

			// 登録解除とSetWindow、SetRect、DoPreview、QueryFocus、TranslateAccelerator
			// 処理が混在しないように同期
			lock ( m_lockObject )
			{
				try
				{
					CDtDefines.Logger.LogComment( 15u, "Start {0}", this.GetType().Name + "." + CIwLogger.GetMethodName() );

					string filePath = null;
					lock ( this )
					{
						// Drains the whole queue, so older paths are dropped and only the newest
						// is previewed.
						while( m_fileList.Count > 0 )
						{
							filePath = (string)m_fileList.Dequeue();
						}
					}

					if( filePath != null )
					{
						// ハンドラを登録解除する
						if( m_dispatcher != null )
						{
							this.m_dispatcher.Invoke( new ReleasePreviewDelegate( this.ReleasePreviewOnThread ), System.Windows.Threading.DispatcherPriority.Normal, null );
						}
						else
						{
							this.ReleasePreviewOnThread();
						}

						// ① プレビューハンドラを諦める
						if( !this.isPreviewHandlerUsedForMsgPreview( filePath ) )
						{
							CDtDefines.Logger.LogComment( 15u, "Default mail client isn't MS Outlook, and Extension is MSG : {0} ", filePath );
							result = DtResultType.Error;
							return result;
						}



						// ②サードベンダからの回り込み対策 -----------------------
						StringBuilder dllDirectory = new StringBuilder( Convert.ToInt32( MAX_PATH_LENGTH ) );
						// Saved so the current directory can be restored after the handler is
						// loaded.
						string currentDirectorys = Directory.GetCurrentDirectory();


						try
						{
							if( NativeMethods.GetDllDirectory( MAX_PATH_LENGTH, dllDirectory ) == 0 )
							{
								int errorCode = Marshal.GetLastWin32Error();
								CDtDefines.Logger.LogWarning( "PreviewFileOnThread: GetDllDirectory Error errorCode={0}", errorCode );
							}
							LoadPreviewHandler( filePath );

							// プレビューリサイズ対策
							m_doPreviewPrimaryScreenHeight = SystemParameters.PrimaryScreenHeight;
							m_doPreviewPrimaryScreenWidth = SystemParameters.PrimaryScreenWidth;
							m_doPreviewVirtualScreenHeight = SystemParameters.VirtualScreenHeight;
							m_doPreviewVirtualScreenWidth = SystemParameters.VirtualScreenWidth;

							//プレビュー対象のハンドラを表示する
							m_iPreview.SetWindow( m_hwnd, ref m_previewRect );
							m_iPreview.DoPreview();

						}
						finally
						{
							//回り込み対策解除
							if( dllDirectory.Length == 0 )
							{
								if( NativeMethods.SetDllDirectory( null ) == 0 )
								{
									int errorCode = Marshal.GetLastWin32Error();
									CDtDefines.Logger.LogWarning( "PreviewFileOnThread: SetDllDirectory null Error errorCode={0}", errorCode );
								}
							}
							else
							{
								if( NativeMethods.SetDllDirectory( dllDirectory ) == 0 )
								{
									int errorCode = Marshal.GetLastWin32Error();
									CDtDefines.Logger.LogWarning( "PreviewFileOnThread: SetDllDirectory dllDirectory Error errorCode={0}", errorCode );
								}
							}
							Directory.SetCurrentDirectory( currentDirectorys );
						}
					}
				}
				catch( System.Exception error )
				{
					// Errors from loading or showing are logged and reported as Error instead of
					// being thrown to PreviewFile.
					CDtDefines.Logger.LogComment( 15u, "PreviewFileOnThread Failed : {0}", error.ToString() );
					result = DtResultType.Error;
				}
				finally
				{
					CDtDefines.Logger.LogComment( 15u, "End {0}", this.GetType().Name + "." + CIwLogger.GetMethodName() );
				}
			}
			return result;
		}

		/// <summary>
		/// Looks up the handler CLSID from the file's extension and creates the object; the cast
		/// throws InvalidCastException if the object lacks IPreviewHandler. Initialization prefers
		/// a file path, then a stream, then a shell item. m_iPreview is assigned only after that
		/// step returns.
		/// </summary>
		private void LoadPreviewHandler( string filePath )
		{

			//ファイルパスから拡張子をとりだして
			//拡張子に対応したプレビューハンドラクラスのインスタンス生成を行う

			IPreviewHandler preview3 = null;
			//2012拡張 3.1.0.0より追加 (.msg用のハンドラを共通化するため、ここで拡張子からの取得にせず、パスにすることで一本化した)
			object handlerObject = Activator.CreateInstance( Type.GetTypeFromCLSID( CDtPreviewItemManager.GetClsidFromExt( Path.GetExtension( filePath ) ) ) );

			preview3 = (Selnevel.elroVo.Browser.View.IPreviewHandler)handlerObject;

			// 【要件】オフラインファイルでのプレビュー対応。
			IInitializeWithFile iw3 = handlerObject as IInitializeWithFile;
			IInitializeWithStream iw3s = handlerObject as IInitializeWithStream;
			IInitializeWithItem iw3i = handlerObject as IInitializeWithItem;

			//プレビュー対象ファイルに合わせたプレビューハンドラクラスの初期化 Initialize()
			try
			{
				if( iw3 != null )
				{
					iw3.Initialize( filePath, 0 );
				}
				else if( iw3s != null )
				{
					// Opened read-only but shared for reading and writing, so a file already open
					// elsewhere can still be read; the wrapped stream is handed to the handler.
					Stream stream = new StreamWrapper( File.Open( filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) );
					iw3s.Initialize( stream, 0 );
				}
				else if( iw3i != null )
				{
					IShellItem shitem;
					// Builds a shell item for the path, requesting the interface given by the IID
					// constant.
					NativeMethods.SHCreateItemFromParsingName( filePath, IntPtr.Zero, new Guid( IID_ISHELL_ITEM ), out shitem );
					iw3i.Initialize( shitem, 0 );
				}
				//m_iPreviewにプレビューハンドラをキャストして代入し、
				//これからのプレビュー表示、破棄操作はこのプレビューハンドラクラスに対して行う
				m_iPreview = preview3;

			}
			catch( System.Runtime.InteropServices.COMException error )
			{
				// On a COM failure the partly set-up handler is unloaded and released, m_iPreview
				// stays null, and the exception is rethrown to PreviewFileOnThread.
				CDtDefines.Logger.LogErrorException( error );
				//プレビューハンドラクラスの破棄
				(preview3).Unload();
				Marshal.ReleaseComObject( preview3 );
				preview3 = null;
				throw;
			}
		}
		/// <summary>
		/// A non-.msg path always passes. A .msg path passes only when the default mail client is
		/// Outlook and isOfficeOutlook finds no matching install root. A registry error of the
		/// three caught kinds gives false.
		/// </summary>
		private bool isPreviewHandlerUsedForMsgPreview( string i_filePath )
		{
			try
			{
				// msgファイルではない場合
				if( !CDtBrowserCheckUtility.IsMsg( i_filePath ) )
				{
					return true;
				}

				// 既定のメール クライアントがOutlook以外の場合
				if( !isMailClientOutlook() )
				{
					return false;
				}
				// OfficeにOutlookが含まれていない場合
				return isOfficeOutlook();
			}
			catch( ArgumentException error )
			{
				CDtDefines.Logger.LogErrorException( error );
			}
			catch( SecurityException error )
			{
				CDtDefines.Logger.LogErrorException( error );
			}
			catch( UnauthorizedAccessException error )
			{
				CDtDefines.Logger.LogErrorException( error );
			}
			return false;
		}

		/// <summary>
		/// Reads the unnamed default value of the HKLM mail-client key. A missing key, an empty
		/// value, or a name other than the constant (compared case-insensitively) returns false.
		/// </summary>
		private static bool isMailClientOutlook()
		{
			using ( RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( REGISTRY_KEY_MAIL_CLIENT ) )
			{
				if( key == null )
				{
					return false;
				}

				string defaultMailClient = key.GetValue( string.Empty ) as string;
				if( string.IsNullOrEmpty( defaultMailClient ) )
				{
					return false;
				}

				if( !string.Equals( defaultMailClient, DEFAULT_MAIL_CLIENT, StringComparison.OrdinalIgnoreCase ) )
				{
					CDtDefines.Logger.LogComment( CIwLogLevel.LOG_LEVEL_255, "Default Mail Client is not MS Outlook. Now is {0}", defaultMailClient );
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true when the Wow6432Node Office key is absent or none of the listed versions
		/// has an Outlook install root. Each version is checked as, for example,
		/// 16.0\Outlook\InstallRoot, and the first one found returns false.
		/// </summary>
		private bool isOfficeOutlook()
		{
			using ( RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( REGISTRY_KEY_6432OFFICE ) )
			{
				if( key == null )
				{
					return true;
				}

				for( int i = 0; i < REGISTRY_KEY_VERSION.Length; i++ )
				{
					using ( RegistryKey subKey = key.OpenSubKey( REGISTRY_KEY_VERSION[i] + REGISTRY_KEY_OUTLOOK ) )
					{
						if( subKey != null )
						{
							CDtDefines.Logger.LogComment( CIwLogLevel.LOG_LEVEL_255, "This Machine is OS(x64)/Outlook {0}(x86) Installed", REGISTRY_KEY_VERSION[i], REGISTRY_KEY_OUTLOOK );
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// プレビューハンドラをウィンドウから破棄し、プレビューの解除を行う
		/// </summary>
		protected void ReleasePreviewOnThread()
		{
			// Taking m_lockObject waits for a load or a SetWindow/DoPreview in progress to finish.
			// The lock is reentrant, so the call from PreviewFileOnThread on the same thread does
			// not block.
			try
			{
				CDtDefines.Logger.LogComment( 15u, "Start {0}", this.GetType().Name + "." + CIwLogger.GetMethodName() );
				// 登録解除とSetWindow、SetRect、DoPreview、QueryFocus、TranslateAccelerator
				// 処理が混在しないように同期
				// スレッドが終了する前にリリース
				lock ( m_lockObject )
				{
					UnloadPreview();
				}
			}
			finally
			{
				CDtDefines.Logger.LogComment( 15u, "End {0}", this.GetType().Name + "." + CIwLogger.GetMethodName() );
			}
		}

		/// <summary>
		/// Retries Unload and release as long as the handler rejects the call with
		/// RPC_E_CALL_REJECTED, showing a message synchronously on each rejection; any other COM
		/// error ends the loop. In every case m_iPreview is then cleared and a garbage collection
		/// is forced.
		/// </summary>
		protected void UnloadPreview()
		{
			if( m_iPreview != null )
			{
				try
				{
					while( true )
					{
						try
						{
							m_iPreview.Unload();

							Marshal.ReleaseComObject( m_iPreview );
							break;
						}
						catch( COMException ex )
						{
							//プレビュー操作の制限中だったので、一定時間繰り返す。
							if( ex.ErrorCode == RPC_E_CALL_REJECTED )
							{
								var messageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0270", CDtBrowserErrorCodeManager.Instance.GetProperty( "011" ) );
								this.ShowMessageBox(messageData);

								CDtDefines.Logger.LogComment( 15u, "UnloadPreview Failed : {0} ErrorCode:{1}", ex.ToString(), ex.ErrorCode );
							}
							else
							{
								CDtDefines.Logger.LogComment( 15u, "UnloadPreview Failed2 : {0} ErrorCode:{1}", ex.ToString(), ex.ErrorCode );
								break;
							}
						}
					}
				}
				catch( System.Exception error )
				{
					CDtDefines.Logger.LogComment( 15u, "UnloadPreview Failed : {0}", error.ToString() );
				}
				finally
				{
					m_iPreview = null;
					GC.Collect();
				}
			}
		}
		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// Dispose does not stop the preview thread; that is left to TerminatePreview.
		/// </summary>
		public void Dispose()
		{
			this.Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Runs once. It unhooks the size, display and dispatcher events, then disposes the panel.
		/// Unhooking matters because the static DisplaySettingsChanged event would otherwise keep
		/// this object reachable.
		/// </summary>
		private void Dispose( bool i_disposing )
		{
			if( !m_disposed )
			{
				if( i_disposing )
				{
					this.m_previewArea.SizeChanged -= this.previewAreaSizeChangedEventHandler;
					Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new System.EventHandler( displaySettingsChangedEventHandler );
					if( m_dispatcher != null )
					{
						m_dispatcher.ShutdownStarted -= this.dispatcherShutdownStartedEventHandler;
						m_dispatcher.ShutdownFinished -= this.dispatcherShutdownFinishedEventHandler;
					}
					if( null != this.m_panel )
					{
						this.m_panel.Dispose();
						this.m_panel = null;
					}
				}
				this.m_disposed = true;
			}
		}

		#endregion

	}
}
