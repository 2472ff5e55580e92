namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プレビューパネルの所有者（プレビュー制御）のインターフェース
	/// </summary>
	/// <remarks>
	/// CDtPreviewInnerPanel がスクロール・ページ送りを所有者へ委ねるために呼ぶ。
	/// </remarks>
	public interface IDtPreviewOwnerControl
	{
		/// <summary>
		/// ページ単位のスクロール処理をオーバーライドするか
		/// </summary>
		bool IsOverridePageScroll { get; }

		/// <summary>
		/// ページのPopup位置を設定する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		void SetPagePopup(double i_offset);

		/// <summary>
		/// 同一ページで移動した横座標を保存する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		void SharingHorizontalOffset(double i_offset);

		/// <summary>
		/// 同一ページで移動した縦座標を保存する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		void SharingVerticalOffset(double i_offset);

		/// <summary>
		/// 次ページに切り替える
		/// </summary>
		/// <returns>切り替えたか</returns>
		bool PageDown();

		/// <summary>
		/// 前ページに切り替える
		/// </summary>
		/// <returns>切り替えたか</returns>
		bool PageUp();

		/// <summary>
		/// 可動域内で、スクロール対象のオフセット値を得る
		/// </summary>
		/// <param name="i_desiredOffset">要求するオフセット値</param>
		/// <param name="i_specialScrolling">特殊スクロールか</param>
		/// <returns>要求したオフセット値に近い値</returns>
		double GetScrollPosition(double i_desiredOffset, bool i_specialScrolling);

		/// <summary>
		/// 表示可能なようにオフセット値を補正する
		/// </summary>
		/// <param name="i_desiredOffset">StackPanelの測定結果の値</param>
		/// <returns>補正済みの値</returns>
		double AdjustInPage(double i_desiredOffset);

		/// <summary>
		/// 現在のページの縦オフセット値を得る
		/// </summary>
		/// <param name="i_offset">全体に対するオフセット値</param>
		/// <returns>オフセット値</returns>
		double GetPageVerticalOffset(double i_offset);
	}
}
