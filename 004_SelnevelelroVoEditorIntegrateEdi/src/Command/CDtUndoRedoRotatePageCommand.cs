/*
 * Rotates a set of pages as an undoable command. DoAction queues a task on the document model's
 * scheduler that calls RotatePages with the indexes and angle from CDtRotatePageArgs, and returns
 * a PageRotate result. That result carries the args' ChangeEventArgs. Undo and redo go through the
 * base class's UndoPage and RedoPage. Unlike the delete and import commands, this one does not set
 * IsStopViewUpdate.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
	/// <summary>
	/// 回転操作を行う機能クラス。
	/// </summary>
	public class CDtUndoRedoRotatePageCommand : CDtUndoRedoEditPageCommand
	{
		/// <summary>
		/// インスタンスを初期化する。
		/// </summary>
		/// <param name="i_modeKey">モードキー</param>
		/// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
		public CDtUndoRedoRotatePageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
			: base(i_modeKey, i_documentViewModel)
		{
			// Must be registered in the constructor; the base UndoAction and RedoAction invoke the
			// delegates without a null check.
			base.InitializeUndoRedo(this.undo, this.redo);
		}
		/// <summary>
		/// 編集操作を行う。
		/// </summary>
		/// <param name="i_parameter">編集に使用する引数。</param>
		/// <returns>操作結果を格納した CDtUndoRedoEditResult オブジェクト。</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:MDispose オブジェクトを破棄してから、そのオブジェクトに対するすべての参照がスコープ外になるようにします", Justification = "参照を返すだけのため")]
		public override CDtUndoRedoEditResult DoAction(object i_parameter)
		{
			CDtRotatePageArgs args = i_parameter as CDtRotatePageArgs;
			CDtModelTaskFactory.RunNew(base.DocumentViewModel.DocumentModel.TaskScheduler, this.taskAction, args);
			// args is dereferenced here, so a parameter that is not CDtRotatePageArgs throws. When
			// the caller left ChangeEventArgs null, the base Do replaces it with
			// LastNotifyDocumentChange.
			return new CDtUndoRedoEditResult(this.ModeKey, DtCommandKind.PageRotate, args.ChangeEventArgs);
		}

		private CDtUndoRedoEditResult undo()
		{
			// Rotation is undone through the model's page-level undo, with the result tagged
			// PageRotate.
			return CDtUndoRedoEditPageCommand.UndoPage(this.ModeKey, DtCommandKind.PageRotate, this.DocumentViewModel);
		}
		private CDtUndoRedoEditResult redo()
		{
			return CDtUndoRedoEditPageCommand.RedoPage(this.ModeKey, DtCommandKind.PageRotate, this.DocumentViewModel);
		}
		/// <summary>
		/// タスクで行う処理。
		/// </summary>
		/// <param name="i_args">アクションの引数。</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void taskAction(object i_args)
		{
			try
			{
				CDtRotatePageArgs args = i_args as CDtRotatePageArgs;
				// The initial instance is replaced by the out argument and not used afterwards.
				CDtChangeResultSet changeResultSet = new CDtChangeResultSet();
				this.DocumentViewModel.DocumentModel.RotatePages(args.RotatePageIndexes, args.Angle, out changeResultSet);
			}
			catch (Exception)
			{
				// Rethrown unchanged, keeping the original stack trace.
				throw;
			}
		}
	}
	/// <summary>
	/// 回転操作に使用する引数。
	/// </summary>
	public class CDtRotatePageArgs : EventArgs
	{
		/// <summary>
		/// Stored as passed and exposed only through a getter; the list itself is not copied, so
		/// its contents can still change.
		/// </summary>
		private IList<int> _rotatePageIndexes;

		/// <summary>
		/// インスタンス初期化。
		/// </summary>
		/// <param name="i_rotatePageIndexes">ページインデックスのリスト。</param>
		/// <param name="i_angle">回転方向</param>
		public CDtRotatePageArgs(IList<int> i_rotatePageIndexes, DtRotateAngle i_angle)
		{
			this._rotatePageIndexes = i_rotatePageIndexes;
			this.Angle = i_angle;
		}

		/// <summary>
		/// 回転したページのインデックスのリストを取得する。
		/// </summary>
		public IList<int> RotatePageIndexes
		{
			get { return this._rotatePageIndexes; }
		}

		/// <summary>
		/// 回転方向を取得または設定する。
		/// </summary>
		public DtRotateAngle Angle { get; set; }

		/// <summary>
		/// 編集した変更内容を取得または設定する。
		/// </summary>
		public CDtChangeEventArgs ChangeEventArgs { get; set; }
	}
}
