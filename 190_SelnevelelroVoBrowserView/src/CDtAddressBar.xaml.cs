/*
 * Sets up the address bar control. The constructor loads the XAML and then gives each of the five
 * navigation button image elements its icon, looked up by file name through
 * CDtBrowserImageUtility.CreateImage. Start and end log entries surround this work. Once the
 * control is loaded, the handler finds the text box inside m_addressBar and limits how many
 * characters it accepts.
 */
namespace Selnevel.elroVo.Browser.View
{
	using System.Drawing.Imaging;
	using System.Windows;
	using System.Windows.Controls;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.Browser.Resource;
	using Selnevel.elroVo.CommonUI.Controls;
	using Selnevel.elroVo.CommonUI.MVVMToolKit;

	/// <summary>
	/// Interaction logic for CDtAddressBar.xaml
	/// アドレスバーとナビゲーションボタンのコンポーネントクラス.
	/// </summary>
	public sealed partial class CDtAddressBar : UserControl
	{
		/// <summary>ディレクトリ1個上階層へ移動ボタン画像名称.</summary>
		private const string DIRECTORY_UP_BUTTON_ICON_NAME = "move_up-s.png";
		/// <summary>再読込ボタン画像名称.</summary>
		private const string RELOAD_BUTTON_ICON_NAME = "refresh-s.png";
		/// <summary>指定したパスへ移動ボタン画像名称.</summary>
		private const string MOVE_BUTTON_ICON_NAME = "move_goto-s.png";
		/// <summary>次の閲覧へ移動ボタン画像名称.</summary>
		private const string FORWARD_BUTTON_ICON_NAME = "move_forward-s.png";
		/// <summary>前の閲覧へ移動ボタン画像名称.</summary>
		private const string BACK_BUTTON_ICON_NAME = "move_back-s.png";

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtAddressBar"/> class.
		/// コンストラクタ.
		/// </summary>
		public CDtAddressBar()
		{
			try {
				// The matching end entry is written in the finally block, so it is logged even
				// when InitializeComponent or an image load throws; the exception itself is not
				// caught here.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
				// This must run before the CreateImage calls, because it assigns the named image
				// fields from the XAML and they are null until then.
				this.InitializeComponent();

				// 各ボタンに適切な画像を作成
				CDtBrowserImageUtility.CreateImage(this.m_forwardImage, FORWARD_BUTTON_ICON_NAME);
				CDtBrowserImageUtility.CreateImage(this.m_backImage, BACK_BUTTON_ICON_NAME);
				CDtBrowserImageUtility.CreateImage(this.m_directoryUpImage, DIRECTORY_UP_BUTTON_ICON_NAME);
				CDtBrowserImageUtility.CreateImage(this.m_reloadImage, RELOAD_BUTTON_ICON_NAME);
				CDtBrowserImageUtility.CreateImage(this.m_moveImage, MOVE_BUTTON_ICON_NAME);
			} finally {
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
			}
		}

		/// <summary>
		/// アドレスバーLoaded時のイベントハンドラ.
		/// アドレス入力を制限する.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="RoutedEventArgs"/></param>
		private void addressBarLoadedEventHandler(object sender, RoutedEventArgs e)
		{
			// 入力制限
			var innerTextBox = CDtViewGetUtility.FindTextBox(this.m_addressBar);
			// FindTextBox may find no text box; in that case the length limit is left as it was.
			if (innerTextBox != null) {
				innerTextBox.MaxLength = CDtBrowserDataFileConstants.ADDRESS_MAX_LENGTH;
			}
		}
	}
}
