using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// 取込ダイアログで使われるモジュールＩＤなどを格納する静的クラスです。
	/// </summary>
	internal static class CDtDialogConstants
	{
		#region 定数
		/// <summary>
		/// このモジュールを示すモジュールＩＤです。エラーコード(UFSnnnnn)の頭にも付きます。
		/// </summary>
		public const string MODULE_ID = "UFS";

		/// <summary>
		/// マウス位置が無いことを示す座標です。
		/// </summary>
		public static readonly Point DEFAULT_POINT = new Point(-10000, -10000);
		#endregion

		#region プロパティ
		/// <summary>
		/// ロガー
		/// </summary>
		public static CIwLogger Logger
		{
			get
			{
				if (s_logger == null)
				{
					s_logger = CIwLogManager.GetLogger(MODULE_ID);
				}
				return s_logger;
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// ディスパッチャーに溜まっている処理を実行します。
		/// </summary>
		/// <remarks>
		/// The callers wait in a loop for a modeless dialog or a download; a nested frame that ends
		/// at Background priority lets input and rendering run meanwhile.
		/// </remarks>
		[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
		public static void DoEvents()
		{
			DispatcherFrame frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(exitFrame), frame);
			Dispatcher.PushFrame(frame);
		}

		/// <summary>
		/// フレームを終了します。
		/// </summary>
		/// <param name="i_frame">終了するフレーム</param>
		/// <returns>null</returns>
		private static object exitFrame(object i_frame)
		{
			((DispatcherFrame)i_frame).Continue = false;
			return null;
		}
		#endregion

		#region メンバ変数
		private static CIwLogger s_logger = null;
		#endregion
	}
}
