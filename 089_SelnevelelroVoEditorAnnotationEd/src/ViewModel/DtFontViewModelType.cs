using System.Windows;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// DtFontViewModelType
	/// </summary>
	public enum DtFontViewModelType
	{
		/// <summary>
		/// Font
		/// </summary>
		Font,
		/// <summary>
		/// PopupFont
		/// </summary>
		PopupFont
	}
}
