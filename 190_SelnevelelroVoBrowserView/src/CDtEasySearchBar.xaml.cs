namespace Selnevel.elroVo.Browser.View
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.Browser.Resource;

	/// <summary>
	/// Interaction logic for CDtEasySearchBar.xaml
	/// キーワード検索用コンポーネント.
	/// </summary>
	public sealed partial class CDtEasySearchBar : UserControl
	{
		/// <summary>検索ボタン画像名称.</summary>
		private const string SEARCH_BUTTON_ICON_NAME = "search_do-s.png";

		#region 初期テキスト
		/// <summary>
		/// IME ON状態で右フローした際に、また大文字入力がでないようにする対策その１.
		/// 入力文字が大文字のみOKでそれ以外は未定義値が設定される.
		/// IME内で大文字入力された場合、未定義値は入力前の入力文字とみなされる.
		/// 上記条件に合致する値にて初期表示を行うことで、回避する.
		/// </summary>
		private static string SEARCH_INITIAL_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0001_0003");
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtEasySearchBar"/> class.
		/// コンストラクタ.
		/// </summary>
		public CDtEasySearchBar()
		{
			try {
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
				this.InitializeComponent();

				// 画像を作成
				try {
					CDtBrowserImageUtility.CreateRibbonImage(this.m_searchImage, SEARCH_BUTTON_ICON_NAME);

					// An IOException from the image load above skips this and the rest of the
					// block: text, colours and tooltips then stay at their defaults. The text
					// comes from a static field read once, so every search bar shows the same
					// value.
					this.m_searchTextBox.Text = SEARCH_INITIAL_TEXT; // 検索テキストに初期表示をする.
					this.m_searchTextBox.Background = Brushes.AliceBlue; // 既定色
					this.m_searchTextBox.Foreground = Brushes.DimGray; // 文字色

					// ツールチップを設定
					CDtViewUtility.SetToolTipText("GL_SEA_0001_0002", this.m_searchTextBox);
					CDtViewUtility.SetToolTipText("GL_SEA_0001_0001", this.m_searchButton);
				} catch (System.IO.IOException e) {
					// Only IOException is caught; other exceptions still leave the constructor,
					// after the end log in finally.
					CDtDefines.Logger.LogErrorException(e);
				}
			} finally {
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), null, null);
			}
		}

		/// <summary>
		/// Gets 検索テキストボックスコンポーネント.
		/// </summary>
		public ComboBox SearchTextBox
		{
			get { return this.m_searchTextBox; }
		}

		/// <summary>
		/// 検索テキストボックスがLoadedされた時のイベントハンドラ.
		/// 文字入力を制限する.
		/// </summary>
		/// <param name="sender">sender<see cref="object"/></param>
		/// <param name="e">e<see cref="RoutedEventArgs"/></param>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		private void searchTextBoxLoadedHandler(object sender, RoutedEventArgs e)
		{
			// 入力制限
			var innerTextBox = CDtViewGetUtility.FindTextBox(this.m_searchTextBox);
			if (innerTextBox != null) {
				// Set here because the inner TextBox of the editable ComboBox only exists after
				// its template is applied.
				innerTextBox.MaxLength = CDtBrowserDataFileConstants.SEARCH_KEYWORD_MAX_LENGTH;

				// The text changed command hooks the text box it is set on; the ComboBox's binding resolved before
				// the template made this box, so it is bound here as well (the command is still read from the ComboBox).
				innerTextBox.SetBinding(CDtComboBoxBehavior.TextChangedCommandProperty, "TextChangedCommand");
			}
		}
	}
}
