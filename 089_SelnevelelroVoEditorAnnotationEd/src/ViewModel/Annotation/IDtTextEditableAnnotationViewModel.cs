using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
	/// <summary>
	/// IDtTextEditableAnnotationViewModel
	/// </summary>
	internal interface IDtTextEditableAnnotationViewModel
	{
		/// <summary>
		/// 編集中かどうか
		/// </summary>
		bool IsEditing { get; }

		/// <summary>
		/// テキスト編集開始
		/// </summary>
		/// <param name="i_caretIndex">キャレットの位置</param>
		/// <param name="i_selectionStartIndex">選択開始インデックス</param>
		/// <param name="i_expandableArea">拡張可能範囲</param>
		void StartTextEdit( int i_caretIndex, int i_selectionStartIndex, Rect i_expandableArea );

		/// <summary>
		/// テキスト編集完了
		/// </summary>
		void CompleteTextEdit();
	}
}
