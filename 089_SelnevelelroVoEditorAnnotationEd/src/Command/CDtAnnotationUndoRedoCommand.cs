using System;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
	/// <summary>
	/// It is an abstract class that manages an Undo/Redo command for annotation.
	/// </summary>
	[CLSCompliant(false)]
	public abstract class CDtAnnotationUndoRedoCommand : CDtUndoRedoEditPageCommand
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtAnnotationUndoRedoCommand class.
		/// </summary>
		private CDtAnnotationUndoRedoCommand()
			: this(string.Empty, null, null, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CDtAnnotationUndoRedoCommand class.
		/// </summary>
		/// <param name="i_modeKey">Mode key information.</param>
		/// <param name="i_documentViewModel">Document view model.</param>
		/// <param name="i_pdfModelFacade">PDF model facade.</param>
		/// <param name="i_targetPageNumber">Page number.</param>
		protected CDtAnnotationUndoRedoCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, CDtPDFModelFacade i_pdfModelFacade, int i_targetPageNumber)
			: base(i_modeKey, i_documentViewModel)
		{
			// A null facade or a negative page throws before any undo or redo is registered.
			if(i_pdfModelFacade == null)
			{
				CDtDefines.LOGGER.LogError("i_pdfModelFacadeにnullは渡せません", i_pdfModelFacade);
				throw new ArgumentNullException("i_pdfModelFacade");
			}

			// Page 0 is accepted; only negative numbers are rejected.
			if(i_targetPageNumber < 0)
			{
				CDtDefines.LOGGER.LogError("i_targetPageNumberに負数は渡せません", i_targetPageNumber);
				throw new ArgumentOutOfRangeException("i_targetPageNumber");
			}

			this._pdfModelFacade = i_pdfModelFacade;
			this.TargetPageNumber = i_targetPageNumber;
			// This registers undo and redo. Since both are abstract, the overrides of the derived
			// class are the ones bound.
			this.InitializeUndoRedo(this.undo, this.redo);
		}

		#endregion Constructors

		#region Fields

		private CDtPDFModelFacade _pdfModelFacade;
		#endregion

		#region Property

		/// <summary>
		/// Access PDF model facade
		/// </summary>
		protected CDtPDFModelFacade PdfModelFacade
		{
			get { return this._pdfModelFacade; }
		}

		/// <summary>
		/// Access target page number
		/// </summary>
		protected int TargetPageNumber
		{
			// The page is set only in the constructor, so it stays the same across doing, undoing
			// and redoing.
			get;
			private set;
		}
		#endregion

		#region Method - CWUndoRedoEditPageCommand.

		/// <summary>
		/// ******アブストラクトメソッド******
		/// core processing to undo
		/// </summary>
		/// <returns>It returns the result of the Undo operation.</returns>
		/// <remarks>It is the abstract method.</remarks>
		protected abstract CDtUndoRedoEditResult undo();

		/// <summary>
		/// ******アブストラクトメソッド******
		/// core processing to redo
		/// </summary>
		/// <returns>It returns the result of the Redo operation.</returns>
		/// <remarks>It is the abstract method.</remarks>
		protected abstract CDtUndoRedoEditResult redo();

		#endregion Method - CWUndoRedoEditPageCommand.
	}
}
