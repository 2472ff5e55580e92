using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
	/// <summary>
	/// IDtAppraisableFocusingTracker
	/// </summary>
	internal interface IDtAppraisableFocusingTracker
	{
		/// <summary>
		/// AppraiseFocusableElementHandlerを登録する
		/// </summary>
		/// <param name="i_handler">AppraiseFocusableElementHandler</param>
		void SetAppraiseFocusableElement( AppraiseFocusableElementHandler i_handler );

		/// <summary>
		/// IInputElementのLostFocusを実行する
		/// </summary>
		/// <param name="i_focus">IInputElement</param>
		void EmulateFocusLost( IInputElement i_focus );
	}
}
