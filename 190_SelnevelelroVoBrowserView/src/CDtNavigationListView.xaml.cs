namespace Selnevel.elroVo.Browser.View
{
	using System.Windows;
	using System.Windows.Controls;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.CommonUI.Controls;

	/// <summary>
	/// Interaction logic for CDtNavigationListView.xaml.
	/// ナビゲーションペインのリストビュー.
	/// </summary>
	public partial class CDtNavigationListView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CDtNavigationListView"/> class.
		/// コンストラクタ.
		/// </summary>
		public CDtNavigationListView()
		{
			// No code-behind beyond initialisation; the behaviour of this view lives in the hosted
			// CDtCommonListView.
			this.InitializeComponent();
		}
	}
}
