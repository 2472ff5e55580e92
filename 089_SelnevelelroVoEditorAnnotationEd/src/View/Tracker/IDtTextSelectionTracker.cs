using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
	/// <summary>
	/// IDtTextSelectionTracker
	/// </summary>
	internal interface IDtTextSelectionTracker
	{
		/// <summary>
		/// AdornedElement
		/// </summary>
		UIElement AdornedElement { get; }

		/// <summary>
		/// SelectedTextSettings
		/// </summary>
		CDtTextSelectionPropertySettings SelectedTextSettings { get; set; }
	}
}
