/*
 * Code-behind for a WPF user control built from its XAML. The constructor only runs
 * InitializeComponent to load that markup, and ToString overrides the inherited text with a
 * prefix.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
	public partial class CDtAnimationSaveControl : UserControl
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary> 
		public CDtAnimationSaveControl()
		{
			// 初期化処理
			InitializeComponent();
		}
		/// <summary>
		/// オブジェクトの文字列表現を返します。
		/// </summary>
		/// <remarks>オーバーライドしないと、型名が返却される</remarks>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			// Example: a base result of "X" becomes "Base:X". Only this prefix is added to the
			// base class's text.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
		}
		#endregion
	}
 }
