/*
 * Wraps one folder watcher and holds the state it needs. Initialize copies the application name
 * and hot folder config from the manager and creates the CDtHotFolderWatcherAll, passing this
 * instance so the watcher can reach the flags and config exposed here. Start and ExecuteOnce only
 * forward to the watcher's WatchFirst and WatchEveryFolderOnce, and they do nothing until
 * Initialize has run with a non-null manager. RequestShutdown only raises a flag, while
 * ShutdownCompleted raises ShutdownCompletedEvent for any subscribers. Dispose disposes the
 * watcher once, and the finalizer path leaves it alone.
 */
using System;
using System.Reflection;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.HotFolder.Unit;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
	/// <summary>
	/// メインホットフォルダ
	/// </summary>
	/// <remarks>
    /// EDI及びWEB発注書の取り込みを行います。
	/// </remarks>
	public class CDtHotFolderMain : IDisposable
    {
		#region - 定数 -
		/// <summary> モジュールID </summary>
		private const string s_moduleId = "HFN";
        #endregion

		#region - メンバ変数 -
		/// <summary> ログユーティリティクラス </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary> アプリケーションの名称 </summary>
        private string m_applicationName;
        
        /// <summary> インスタンスの破棄が既に行われているかを示します。</summary>
		private bool m_disposed;

		/// <summary> ホットフォルダの本体 </summary>
		private CDtHotFolderMain m_hotFolderMain;

        /// <summary> フォルダ監視クラス </summary>
        private CDtHotFolderWatcherAll m_folderWatcher;

        /// <summary> ホットフォルダコンフィグ </summary>
        private DT_HOT_FOLDER_CONFIG m_hotFolderConfig;
        
        /// <summary> ポーリング中かどうか </summary>
        private bool m_isHotFolderUploading;

        /// <summary> シャットダウンが要求されているかどうか </summary>
        private bool m_isShutdownRequesting;
		#endregion

		#region - プロパティ -
		/// <summary>
		/// アプリケーションの名称
		/// </summary>
        public string ApplicationName
        {
            get
            {
                return this.m_applicationName;
            }
            set
            {
                this.m_applicationName = value;
            }
        }

        /// <summary>
        /// 取込中フラグ
        /// </summary>
        /// <remarks>
        /// 取り込み中かどうかを示すフラグです。
        /// </remarks>
        public bool IsHotFolderUploading
        {
            // A plain flag with no logic behind it; nothing in this class sets it, so its value
            // comes only from callers of the setter.
            get
            {
                return m_isHotFolderUploading;
            }
            set
            {
                m_isHotFolderUploading = value;
            }
        }               

        /// <summary>
        /// シャットダウン中フラグ
        /// </summary>
        /// <remarks>
        /// シャットダウン処理中かどうかを示すフラグです。
        /// </remarks>
        public bool IsShutdownRequesting
        {
            get
            {
                return m_isShutdownRequesting;
            }
            set
            {
                m_isShutdownRequesting = value;
            }
        }

        /// <summary>
        /// フォルダ監視クラス
        /// </summary>
        /// <remarks>
        /// ローカルフォルダ監視クラスです。
        /// </remarks>
        public CDtHotFolderWatcherAll FolderWatcher
        {
            get
            {
                return m_folderWatcher;
            }
        }
        /// <summary>
        /// DT_HOT_FOLDER_CONFIGオブジェクト
        /// </summary>
        internal DT_HOT_FOLDER_CONFIG HotFolderConfig
        {
            get
            {
                return m_hotFolderConfig;
            }
        }
        #endregion
        
        #region - コンストラクタ -
        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtHotFolderMain()
		{
            // Keeps a reference to this same instance; Initialize hands it to the watcher's
            // constructor, so the watcher and this class share the flags and config exposed by the
            // properties here.
            m_hotFolderMain = this;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; it
        /// passes false so the watcher, a managed object, is not touched from the finalizer thread.
        /// </summary>
        ~CDtHotFolderMain()
        {
            this.Dispose(false);
        }

        #endregion

        #region - IDisposable -
        /// <summary>
        /// プールアクセス中に割り当てられたすべてのアンマネージリソースを解放し、
        /// 必要に応じ、プールアクセス中に割り当てられたすべてのマネージリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Once managed cleanup has run there is nothing left for the finalizer to do, so it is
            // taken off the finalization queue.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// プールアクセス中に割り当てられたリソースを解放します。
        /// </summary>
        /// <param name="disposing">
        /// マネージ オブジェクトとアンマネージ オブジェクトを解放する場合は true、
        /// それ以外の場合は false
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The flag makes repeated calls harmless: the watcher is disposed at most once, on
                // the first call, and only if that call passes true.
                if (this.m_disposed == false)
                {
                    if (disposing && this.m_folderWatcher != null)
                    {
                        this.m_folderWatcher.Dispose();
                    }
                    this.m_disposed = true;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        
        #region - 公開メソッド -
        /// <summary>
        /// 初期化
        /// </summary>
        /// <remarks>
        /// ホットフォルダ毎に必要なオブジェクトの生成や初期化を行います。
        /// </remarks>
        /// <param name="i_hotFolderManager">ホットフォルダマネージャ</param>
        public void Initialize(CDtHotFolderManager i_hotFolderManager)
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// With a null manager nothing is assigned and m_folderWatcher stays null, so Start
				// and ExecuteOnce then silently do nothing.
				if(i_hotFolderManager != null)
				{
					this.m_applicationName = i_hotFolderManager.ApplicationName;
					this.m_hotFolderConfig = i_hotFolderManager.HotFolderConfig;

					//ローカルフォルダ監視クラスを生成
					this.m_folderWatcher = new CDtHotFolderWatcherAll(this.m_hotFolderMain);
				}
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
		/// ホットフォルダによる取込処理の開始
		/// </summary>
		/// <remarks>
		/// 「ホットフォルダコンフィグ」が参照する「ユーザフォルダ情報XML」に記録されている
		/// 対象案件の参照パスのフォルダ監視を行い、取り込み対象の発注書ファイルを検出した場合は、
		/// 取込処理を行い、完了したらシャットダウンファイルを生成します。
		/// </remarks>
		public void Start()
		{
			// Guards against calls made before Initialize; a second call simply calls WatchFirst
			// again, because no state here records that watching has already begun.
			if(this.m_folderWatcher != null)
			{
				//各ユーザフォルダの初期監視を開始
				this.m_folderWatcher.WatchFirst();
			}
		}

        /// <summary>
        /// ホットフォルダによる取込処理の1回実行
        /// </summary>
        /// <remarks>
        /// 「ホットフォルダコンフィグ」が参照する「ユーザフォルダ情報XML」に記録されている
        /// 対象案件の参照パスのフォルダ監視を1回だけ行い、取り込み対象の受注書ファイルを検出した場合は、
        /// 取込処理を行い、完了したらシャットダウンファイルを生成します。
        /// </remarks>
        public void ExecuteOnce()
		{
			// Same guard as Start; the watcher runs one pass over every folder instead of
			// beginning continuous watching.
			if(this.m_folderWatcher != null)
			{
				//対象ユーザフォルダの監視を1回だけ実行
				this.m_folderWatcher.WatchEveryFolderOnce();
			}
		}

		/// <summary>
		/// シャットダウンの要求
		/// </summary>
		public void RequestShutdown()
		{
			// Only sets the flag; it is read back through IsShutdownRequesting on this same
			// instance, which is the one handed to the watcher.
			this.m_isShutdownRequesting = true;
		}

		/// <summary>
		/// シャットダウンの完了
		/// </summary>
		public void ShutdownCompleted()
		{
			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// The null check skips raising the event when no handler is subscribed; handlers
				// receive this instance as sender and empty event data.
				if(this.ShutdownCompletedEvent != null)
				{
					this.ShutdownCompletedEvent(this, EventArgs.Empty);
				}
			}
			finally
			{
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region - 公開イベント -
		/// <summary>
		/// シャットダウン完了イベント
		/// </summary>
		/// <remarks>
        /// 各ユーザフォルダのシャットダウンが完了したときに、通知されるイベントです。
		/// </remarks>
		public event System.EventHandler ShutdownCompletedEvent;
		#endregion
    }
}
