/*
 * Provides a hidden native window that only exists to receive window messages. A caller creates
 * the object, calls Initialize to create the zero-sized window handle with a fixed caption, and
 * later calls Dispose to destroy the handle. m_disposed guards both the release and any further
 * Initialize calls.
 */
using System;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// A NativeWindow subclass with a standard dispose pattern. The finalizer, Dispose and
	/// Dispose(bool) all lead to a single DestroyHandle call.
	/// </summary>
	internal class CDtMessageReceiverWindow : NativeWindow, IDisposable
	{
		#region 定数

		//--------------------------
		//	Parameter
		//--------------------------
		private const string WINDOW_CAPTION = "WriterLibraryFileConvert_MessageReceiver";

		#endregion

		#region フィールド

		/// <summary>
		/// Set once the handle has been destroyed. After that, Initialize throws and Dispose does
		/// nothing.
		/// </summary>
		private bool m_disposed;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtMessageReceiverWindow()
		{
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

				//--------------------------
				//	Initialize
				//--------------------------
				m_disposed = false;
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion

		#region デストラクタ

		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtMessageReceiverWindow()
		{
			// The finalizer passes false, so only the handle is destroyed and no managed resources
			// are touched.
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

				//--------------------------
				//	Release
				//--------------------------
				Dispose( false );
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion

		#region privateメソッド

		#region 解放処理

		/// <summary>
		/// 解放処理
		/// </summary>
		public void Dispose()
		{
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

				// 解放
				Dispose( true );
				// The finalizer is suppressed after explicit disposal, so the release runs only
				// once.
				GC.SuppressFinalize( this );
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}
		}
		/// <summary>
		/// 解放処理
		/// </summary>
		/// <param name="i_disposing">リソースを明示的に開放するか</param>
		protected virtual void Dispose( bool i_disposing )
		{
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Argument1 = {0}", i_disposing );

				// Repeated Dispose calls are ignored after the first one.
				if ( ! m_disposed )
				{
					if ( i_disposing )
					{
						// 解放
					}

					// DestroyHandle runs for both the explicit and the finalizer path, since the
					// window handle is a native resource.
					DestroyHandle();

					// Set last, so a failure in DestroyHandle leaves the object marked as not
					// disposed.
					m_disposed = true;
				}
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}

		}

		#endregion

		#endregion

		#region 内部メソッド

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

				//形式検査
				verifyAccessBeforeDispose();

				// ウィンドウオプション構造体
				CreateParams param = new CreateParams();

				// The window gets a fixed caption, a null class name, zero size and position 0,0,
				// so it never shows on screen.
				param.Caption = WINDOW_CAPTION;
				param.ClassName = null;
				param.ClassStyle = 0x0021;
				param.ExStyle = 0;
				param.Height = 0;
				param.Width = 0;
				param.X = 0;
				param.Y = 0;

				// ウィンドウ作成
				CreateHandle( param );
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion

		#region 形式検査

		/// <summary>
		/// 形式検査
		/// </summary>
		private void verifyAccessBeforeDispose()
		{
			// Any use after Dispose is logged and rejected with ObjectDisposedException.
			if (m_disposed)
			{
				//--------------------------
				//	Logging
				//--------------------------
				string objName = this.GetType().FullName;
				System.ObjectDisposedException exception = new System.ObjectDisposedException(objName);
				CDtDefines.LOGGER.LogError( "{0}, InnerException : {1}", exception.Message, exception.InnerException );

				throw exception;
			}
		}

		#endregion
	}
}
