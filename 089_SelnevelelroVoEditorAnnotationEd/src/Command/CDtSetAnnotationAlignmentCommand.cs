/*
 * Moves a set of annotations on one page as a single undoable step, with grouped annotations
 * taking the move point of their group. The constructor copies four lists. DoAction merges group
 * members into the per-annotation lists and passes them to the PDF model facade. Undo and redo
 * replay the facade's own history. The group list is kept after DoAction so that undo and redo can
 * choose group drawing mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Command
{
	/// <summary>
	/// アノテ−ション整列コマンド管理
	/// </summary>
	[CLSCompliant(false)]
	public class CDtSetAnnotationAlignmentCommand : CDtAnnotationUndoRedoCommand
	{
		#region Constants

		/// <summary>
		/// Prefix for the undo and redo log entries; DoAction logs under a literal name instead.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtSetAnnotationAlignmentCommand";
		#endregion Constants

		#region Fields

		/// <summary>
		/// Paired by index with m_targetAnnotationMovePoint: the annotation at position n is given
		/// the point at position n. The constructor does not check that the counts match.
		/// </summary>
		private IList<uint> m_targetAnnotationIDList = null;
		private IList<Point> m_targetAnnotationMovePoint = null;
		/// <summary>
		/// Paired by index with m_targetGroupMovePoint: every ID in group i is given point i.
		/// Unlike the other three lists, DoAction does not release it, because undo and redo test
		/// whether it is empty.
		/// </summary>
		private IList<Selnevel.elroVo.Editor.Annotation.DataConvert.CDtGroupInfo> m_targetGroupInfoList = null;
		private IList<Point> m_targetGroupMovePoint = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtSetAnnotationAlignmentCommand class.
		/// </summary>
		private CDtSetAnnotationAlignmentCommand()
			: this(string.Empty, null, null, -1, null, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CDtSetAnnotationAlignmentCommand class.
		/// </summary>
		/// <param name="i_modeKey">モードキー</param>
		/// <param name="i_documentViewModel">表示モデルに依存しないドキュメンデータ</param>
		/// <param name="i_pdfModelFacade">PDFモデルのファサードクラス</param>
		/// <param name="i_pageNumber">アクティブページ</param>
		/// <param name="i_annotationIDList">移動対象のアノテ−ションのIDリスト</param>
		/// <param name="i_annotationMovePointList">アノテ−ションの移動ポイント</param>
		/// <param name="i_groupInfoList">グループ化情報</param>
		/// <param name="i_groupMovePointList">移動ポイント</param>
		public CDtSetAnnotationAlignmentCommand(string i_modeKey,
												CDtDocumentViewModel i_documentViewModel,
												CDtPDFModelFacade i_pdfModelFacade, int i_pageNumber, IList<uint> i_annotationIDList, IList<Point> i_annotationMovePointList, IList<Selnevel.elroVo.Editor.Annotation.DataConvert.CDtGroupInfo> i_groupInfoList, IList<Point> i_groupMovePointList)
			: base(i_modeKey, i_documentViewModel, i_pdfModelFacade, i_pageNumber)
		{
			// All four lists are required, but empty lists pass; an empty group list makes undo
			// and redo report per-annotation IDs instead of group drawing mode.
			if(i_annotationIDList == null)
			{
				CDtDefines.LOGGER.LogError("i_annotationIDListにnullは渡せません", i_annotationIDList);
				throw new ArgumentNullException("i_annotationIDList");
			}

			if(i_annotationMovePointList == null)
			{
				CDtDefines.LOGGER.LogError("i_annotationMovePointListにnullは渡せません", i_annotationMovePointList);
				throw new ArgumentNullException("i_annotationMovePointList");
			}

			if(i_groupInfoList == null)
			{
				CDtDefines.LOGGER.LogError("i_groupInfoListにnullは渡せません", i_groupInfoList);
				throw new ArgumentNullException("i_groupInfoList");
			}

			if(i_groupMovePointList == null)
			{
				CDtDefines.LOGGER.LogError("i_groupMovePointListにnullは渡せません", i_groupMovePointList);
				throw new ArgumentNullException("i_groupMovePointList");
			}

			// The lists are copied so that later changes to the caller's lists do not alter what
			// this command moves.
			this.m_targetAnnotationIDList = new List<uint>(i_annotationIDList);
			this.m_targetAnnotationMovePoint = new List<Point>(i_annotationMovePointList);
			this.m_targetGroupInfoList = new List<Selnevel.elroVo.Editor.Annotation.DataConvert.CDtGroupInfo>(i_groupInfoList);
			this.m_targetGroupMovePoint = new List<Point>(i_groupMovePointList);
		}
		#endregion Constructors
		/// <summary>
		/// 実行を行います。
		/// </summary>
		/// <param name="i_parameter">アクションに渡されるパラメータ</param>
		/// <returns>Undo Redo時に必要な結果</returns>
		public override CDtUndoRedoEditResult DoAction(object i_parameter)
		{
			CDtAnnotationUndoRedoCommandResult undoRedoResult = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtSetAnnotationAlignmentCommand.DoAction", "Argument1 = {0}", i_parameter);

				// Works on copies so the stored lists are not grown by the group merge below.
				var annotationIDList = new List<uint>(this.m_targetAnnotationIDList);
				var annotationMovePointList = new List<Point>(this.m_targetAnnotationMovePoint);

				if(this.m_targetGroupInfoList != null && this.m_targetGroupMovePoint != null)
				{
					var count = this.m_targetGroupInfoList.Count;
					for(var i = 0; i < count; i++)
					{
						// Group members already listed individually keep their own point; the
						// others are appended with their group's point. Example: IDs [3], points
						// [P1] and one group with IDs [3, 5] and point G0 give IDs [3, 5] and
						// points [P1, G0]. An ID in two groups takes the point of the first group
						// listed.
						foreach(var annotationId in this.m_targetGroupInfoList[i].IDList)
						{
							if(!annotationIDList.Contains(annotationId))
							{
								annotationIDList.Add(annotationId);
								annotationMovePointList.Add(m_targetGroupMovePoint[i]);
							}
						}
					}
				}
				//アノテ−ションの移動
				var undoAnnotationList = this.PdfModelFacade.MoveAnnotations(TargetPageNumber, annotationIDList, annotationMovePointList);
				// The annotation list returned by the facade is wrapped with the mode key and page
				// for the undo/redo handling.
				undoRedoResult = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, this.TargetPageNumber, undoAnnotationList);
			}
			finally
			{
				// The ID and point lists are cleared and dropped whether or not the move
				// succeeded, so a second DoAction on the same instance finds them null.
				if(this.m_targetAnnotationIDList != null)
				{
					this.m_targetAnnotationIDList.Clear();
				}
				this.m_targetAnnotationIDList = null;

				if(this.m_targetAnnotationMovePoint != null)
				{
					this.m_targetAnnotationMovePoint.Clear();
				}
				this.m_targetAnnotationMovePoint = null;

				if(this.m_targetGroupMovePoint != null)
				{
					this.m_targetGroupMovePoint.Clear();
				}
				this.m_targetGroupMovePoint = null;

				CDtDefines.LOGGER.LogFunctionEnd("CDtSetAnnotationAlignmentCommand.DoAction", "Return = {0}", undoRedoResult);
			}
			return undoRedoResult;
		}

		/// <summary>
		/// Undoを行います。
		/// </summary>
		/// <returns>Undoの結果。</returns>
		protected override CDtUndoRedoEditResult undo()
		{
			CDtAnnotationUndoRedoCommandResult undoResult = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".undo");

				//Undo
				IList<CDtAbstractAnnotationInfo> redoAnnotationList = null;
				var undoReult = PdfModelFacade.Undo(true, out redoAnnotationList);

				// The facade's annotation list is reversed on a copy before being reported; redo
				// passes its list through in the order received.
				var redoAnnotationReverse = new List<CDtAbstractAnnotationInfo>(redoAnnotationList);
				redoAnnotationReverse.Reverse();

				// With groups present, the result carries group drawing mode instead of a page ID
				// list; otherwise the IDs for the target page are taken from the facade's undo
				// result.
				if(m_targetGroupInfoList != null && 0 < m_targetGroupInfoList.Count)
				{
					undoResult = new CDtAnnotationUndoRedoCommandResult(
																		ModeKey, TargetPageNumber, redoAnnotationReverse, DtGroupDrawingMode.Group);
				}
				else
				{
					var operateResult = undoReult.GetAnnotationIDList(TargetPageNumber);
					undoResult = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, redoAnnotationReverse, operateResult);
				}
				return undoResult;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".undo", "Return = {0}", undoResult);
			}
		}

		/// <summary>
		/// Redoを処理います。
		/// </summary>
		/// <returns>Redoの結果。</returns>
		protected override CDtUndoRedoEditResult redo()
		{
			CDtAnnotationUndoRedoCommandResult redoResult = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".redo");

				//Redo
				IList<CDtAbstractAnnotationInfo> redoAnnotationList = null;
				CDtPDFModelUndoRedoResult redoReult = PdfModelFacade.Redo(true, out redoAnnotationList);

				// Same choice as in undo: group drawing mode when any group was aligned, else the
				// IDs the facade reports for the target page.
				if(m_targetGroupInfoList != null && 0 < m_targetGroupInfoList.Count)
				{
					redoResult = new CDtAnnotationUndoRedoCommandResult(ModeKey, TargetPageNumber, redoAnnotationList, DtGroupDrawingMode.Group);
				}
				else
				{
					var operateResult = redoReult.GetAnnotationIDList(TargetPageNumber);
					redoResult = new CDtAnnotationUndoRedoCommandResult(this.ModeKey, TargetPageNumber, redoAnnotationList, operateResult);
				}
				return redoResult;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".redo", "Return = {0}", redoResult);
			}
		}
	}
}
