namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// CDtMultiSelectTreeView を持つウィンドウのインターフェース。
	/// ツリービューはこのウィンドウのツリー情報から範囲選択・選択状態を扱います。
	/// </summary>
	public interface IDtMultiSelectTreeViewWindow
	{
		/// <summary>
		/// ツリービューに表示している全ツリー情報を取得します。
		/// </summary>
		CDtMultiSelectTreeViewItemList TreeViewData
		{
			get;
		}
	}
}
