using System.Windows;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// PopupVisibleAction
	/// </summary>
	/// <param name="i_popoupThumb">アノテーションサム</param>
	/// <param name="i_popupViewModel">ポップアップViewModel</param>
	/// <param name="i_isLogicalFocus">フォーカス</param>
	internal delegate void PopupVisibleAction( CDtAbstractAnnotationThumb i_popoupThumb, ViewModel.Annotation.CDtAbstractAnnotationViewModel i_popupViewModel, bool i_isLogicalFocus );
}
