using System.Windows.Controls;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// 指定のインデックスのアイテムを表示位置までスクロールできる VirtualizingStackPanel。
	/// 仮想化でまだコンテナが作られていないアイテムのコンテナを作らせるために使います。
	/// </summary>
	public class CDtVirtualizingStackPanel : VirtualizingStackPanel
	{
		/// <summary>
		/// 指定のインデックスのアイテムを表示位置までスクロールします。
		/// </summary>
		/// <param name="i_index">アイテムのインデックス。</param>
		public void BringIntoView(int i_index)
		{
			BringIndexIntoView(i_index);
		}
	}
}
