/*
 * Carries out annotation editing for one editor: property and author changes, text edits, moves,
 * resizes, duplication, copy, cut and paste, deletion, grouping, z-order, alignment and page-image
 * snipping. Most edits read the current selection from the selection manager, build a command with
 * the shared document view model and PDF model facade, run it with Do, and add it to the shared
 * undo/redo manager only when the result carries the expected list. Text-related commands receive
 * editTextExceptionHandler, and a beginTextEdit/endTextEdit pair around them uses the
 * m_callEditTextExceptionHandler flag to block recording and show a warning. Copy, cut and paste
 * share the clipboard data manager, the temporary copy document prepared in the constructor, and
 * three fields that count repeated pastes of the same data on the same page. Many edit failures
 * clear the selection before rethrowing, or delete a temporary e-seal when one is being edited.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
	/// <summary>
	/// 注釈編集マネージャー
	/// </summary>
	internal class CDtAnnotationEditManager
	{
		#region private定数
		/// <summary>
		/// クラス名定数
		/// </summary>
		private const string CLASS_NAME = "CDtAnnotationEditManager.";

		/// <summary>
		/// Copy用ダミー文書名称
		/// </summary>
		private const string COPY_DATA_DOCUMENT_NAME = "ClipActuallyStore.pdf";

		/// <summary>
		/// Set to true by editTextExceptionHandler when a text-editing command reports an
		/// exception, and read and cleared by endTextEdit. beginTextEdit clears it before each
		/// guarded command, so a report left over from an earlier operation cannot block the
		/// current one.
		/// </summary>
		private bool m_callEditTextExceptionHandler = false;
		#endregion private定数

		#region privateメンバー
		/// <summary>
		/// エディターID
		/// </summary>
		private string m_editorID = String.Empty;

		/// <summary>
		/// PDF編集を使用する為のネイティブラッパ
		/// </summary>
		private CDtDocumentViewModel m_documentViewModel;

		/// <summary>
		/// PDFModelへの窓口-Facade
		/// </summary>
		private CDtPDFModelFacade m_pdfModelFacade;

		/// <summary>
		/// Undo-Redo操作マネージャ
		/// </summary>
		private CDtUndoRedoManager m_undoRedoManager;

		/// <summary>
		/// 注釈の選択マネージャ―
		/// </summary>
		private CDtSelectionManager m_selectionManager;
		#region コピー&ペースト、カット&ペースト制御用フィールド
		/// <summary>
		/// 1つ前の貼り付けデータ(2回目のペーストかどうかを判定するため)
		/// </summary>
		private NameValueCollection m_previousClipData;

		/// <summary>
		/// 1つ前の貼り付けページ(2回目のペーストかどうかを判定するため)
		/// </summary>
		private int m_previousPastePage;

		/// <summary>
		/// ペーストを実行した回数
		/// </summary>
		private int m_doPasteCount;

		/// <summary>
		/// 貼り付けデータ種別取得
		/// </summary>
		private CDtClipboardData m_clipDataManager;
		#endregion
		#endregion privateメンバー

		#region 生成/破棄
		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtAnnotationEditManager()
		{
		}

		/// <summary>
		/// 初期化コンストラクタ
		/// </summary>
		/// <param name="i_pdfModelFacade">編集操作を行うモデルのインタフェース</param>
		/// <param name="i_commonFacade">コマンドマネージャのフェイサード</param>
		/// <param name="i_selectionManager">選択操作を行うマネージャー</param>
		/// <param name="i_clipDataManager">クリップボードデータ管理</param>
		internal CDtAnnotationEditManager(CDtPDFModelFacade i_pdfModelFacade, CDtCommonStatusFacade i_commonFacade,
			CDtSelectionManager i_selectionManager, CDtClipboardData i_clipDataManager)
		{
			// All four collaborators are checked before anything is stored, so no half-built
			// manager is left behind. Any null argument is logged and raised as
			// ArgumentNullException, and the finally block still writes the end-of-function log on
			// that path.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CDtAnnotationEditManager",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_pdfModelFacade, i_commonFacade, i_selectionManager });

				if (i_pdfModelFacade == null)
				{
					CDtDefines.LOGGER.LogError("i_pdfModelFacadeにnullは渡せません", new object[] { i_pdfModelFacade });
					throw new System.ArgumentNullException("i_pdfModelFacade");
				}

				if (i_commonFacade == null)
				{
					CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません", new object[] { i_commonFacade });
					throw new System.ArgumentNullException("i_commonFacade");
				}

				if (i_selectionManager == null)
				{
					CDtDefines.LOGGER.LogError("i_selectionManagerにnullは渡せません", new object[] { i_selectionManager });
					throw new System.ArgumentNullException("i_selectionManager");
				}

				if (i_clipDataManager == null)
				{
					CDtDefines.LOGGER.LogError("i_clipDataManagerにnullは渡せません", new object[] { i_clipDataManager });
					throw new System.ArgumentNullException("i_clipDataManager");
				}

				this.m_callEditTextExceptionHandler = false;

				//引数を記憶する
				m_pdfModelFacade = i_pdfModelFacade;
				// The document view model, the undo/redo manager and the editor ID are taken from
				// the common facade once. Every command built later receives this same view model,
				// and every command is recorded in this same undo/redo manager.
				m_documentViewModel = i_commonFacade.GetDocumentViewModel();
				m_undoRedoManager = i_commonFacade.GetUndoRedoManager();
				m_selectionManager = i_selectionManager;
				m_clipDataManager = i_clipDataManager;
				//コピー作成用の文書作成
				CDtAnnotationCopyInfo.Initialize(
					Path.Combine(CDtUtility.GetLocalTempPathAndCreateFolder("Annotation"), COPY_DATA_DOCUMENT_NAME));
				//コピー&ペースト、カット&ペースト制御用フィールドの初期化
				m_previousClipData = null;
				// -1 matches no page index, so the first paste after construction always sees a
				// page change. With the count at 0 and no previous clip data, PasteAnnotation
				// raises the count to 1 and then resets it to 0, so the first paste is passed 0.
				m_previousPastePage = -1;
				m_doPasteCount = 0;
				//エディターIDを取得する
				m_editorID = i_commonFacade.GetEditorID();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CDtAnnotationEditManager", null);
			}
		}
		#endregion 生成/破棄

		#region イベント処理

		/// <summary>
		/// 注釈属性を設定する
		/// </summary>
		/// <param name="i_setProperty">
		/// 各注釈により格納するオブジェクトが異なる
		/// テキスト・・・フォントデータ
		/// フォームフィールド・・・Visibilityの値
		/// </param>
		/// <param name="i_propertyType">設定する属性種類</param>
		/// <param name="i_targetPageIndex">ターゲットページINDEX</param>
		/// <param name="i_residentWindowManager">常駐ウインドウマネージャ</param>
		/// <returns>注釈のレイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> SetAnnotationPropertyData(object i_setProperty, DtAnnotationPropertyTypes
			i_propertyType, int i_targetPageIndex, CDtResidentWindowManager i_residentWindowManager)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "SetAnnotationPropertyData",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_setProperty, i_propertyType, i_targetPageIndex });

				// The property change is applied to all selected annotations through one command,
				// so the whole change becomes a single undo step.
				IList<CDtAbstractAnnotationViewModel> viewModels = m_selectionManager.GetSelectedAnnotations(false);
				// beginTextEdit has to run before the command executes. The command holds
				// editTextExceptionHandler, and endTextEdit afterwards reads the flag that handler
				// sets to decide whether the result is accepted.
				beginTextEdit();
				CDtSetAnnotationPropertyCommand command = new CDtSetAnnotationPropertyCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageIndex,
					i_setProperty, i_propertyType, viewModels, i_residentWindowManager, editTextExceptionHandler);
				CDtAnnotationUndoRedoCommandResult commandResult =
					command.Do(null) as CDtAnnotationUndoRedoCommandResult;
				// endTextEdit is evaluated first and therefore always clears the flag. The command
				// is recorded only when no text-edit exception was reported and an update list
				// came back. Otherwise null is returned even though Do has already run, and
				// endTextEdit has shown its warning if the handler fired.
				if (endTextEdit() && commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					viewModelList = commandResult.UpdateAnnotationInfoList;
					m_undoRedoManager.AddCommand(command);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "SetAnnotationPropertyData",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// 選択状態になっている注釈の作成者名を一括変更する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_commonAuthorName">作成者名</param>
		/// <returns>注釈編集による結果（注釈GUIデータ操作結果）</returns>
		internal CDtAnnotationEditResult SetAnnotationAuthorName(int i_pageNumber, string i_commonAuthorName)
		{
			CDtAnnotationEditResult result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "SetAnnotationAuthorName",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_pageNumber, i_commonAuthorName });

				// selectionIDList holds only directly selected annotations. Annotations reached
				// through selected groups are added to selectionDrawInfoList only, so they get the
				// new author but are not listed among the selected IDs of the result.
				IList<uint> selectionIDList = new List<uint>();
				IList<CDtAbstractAnnotationDrawingInfo> selectionDrawInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
				//選択中の注釈リストを作成
				foreach (CDtAbstractAnnotationViewModel vm in m_selectionManager.GetSelectedAnnotations(false))
				{
					CDtAbstractAnnotationDrawingInfo drawingInfo = vm.GetAnnotationDrawingInfo();
					if (drawingInfo != null)
					{
						selectionIDList.Add(drawingInfo.ID);
						selectionDrawInfoList.Add(drawingInfo);
					}
				}
				//選択中のグループリストを作成
				IList<CDtAnnotationGroupViewModel> selectedGroupList = m_selectionManager.GetSelectedGroups(true);
				IList<CDtGroupInfo> selectedGroupInfoList = null;
				// GetSelectedGroups may return null. In that case selectedGroupInfoList stays
				// null, and that null is what the command receives.
				if (selectedGroupList != null)
				{
					selectedGroupInfoList = new List<CDtGroupInfo>();
					foreach (CDtAnnotationGroupViewModel vm in selectedGroupList)
					{
						foreach(CDtAbstractAnnotationDrawingInfo drawing in vm.GetChildDrawingInfoList())
						{
							selectionDrawInfoList.Add(drawing);
						}

						CDtGroupInfo groupInfo = vm.GetGroupInfo();
						if (groupInfo != null)
						{
							selectedGroupInfoList.Add(groupInfo);
						}
					}
				}
				//フォームフィールド以外の作成者名を変更
				IList<CDtAbstractAnnotationInfo> SetInfoList = new List<CDtAbstractAnnotationInfo>();
				IList<CDtAbstractAnnotationDrawingInfo> updatedDrawingList = new List<CDtAbstractAnnotationDrawingInfo>();
				foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in selectionDrawInfoList)
				{
					// Form fields keep their author. They are not sent to the command and are
					// collected in updatedDrawingList, which becomes the last argument of the edit
					// result.
					if (drawingInfo.AnnotationType == AnnotationTypes.FormField)
					{
						updatedDrawingList.Add(drawingInfo);
						continue;
					}

					//収集した注釈GUIデータに、作成者名変更の指定を行う：
					drawingInfo.Author = i_commonAuthorName;

					//収集したテキストスタンプ注釈データが文字列のみの場合はスタンプサイズ指定属性を再設定
					CDtTextStampAnnotationDrawingInfo textStampDraw = drawingInfo as CDtTextStampAnnotationDrawingInfo;
					if (textStampDraw != null)
					{
						DtTextStampSizings stampSizings = DtTextStampSizings.SpecifiedFontSize;
						// A text stamp gets outer-size sizing only when both box dimensions are
						// non-zero. For example, BoxWidth 120 with BoxHeight 0 falls back to
						// SpecifiedFontSize.
						if (textStampDraw.BoxWidth != 0 && textStampDraw.BoxHeight != 0)
						{
							stampSizings = DtTextStampSizings.SpecifiedOuterSize;
						}
						textStampDraw.StampSizings = stampSizings;
					}

					//収集したスタンプ注釈データのスタンプサイズ指定属性を再設定
					CDtStampAnnotationDrawingInfo stampDraw = drawingInfo as CDtStampAnnotationDrawingInfo;
					if (stampDraw != null)
					{
						// Among plain stamp drawings, only the HorizontalTextStampV410 type is
						// forced to font-size sizing. Other stamp types keep whatever sizing they
						// already had.
						if (drawingInfo.AnnotationType == AnnotationTypes.HorizontalTextStampV410)
						{
							stampDraw.StampSizings = DtTextStampSizings.SpecifiedFontSize;
						}
					}

					//収集した注釈GUIデータを1つのリストにする
					CDtAbstractAnnotationInfo info = CDtAnnotationInfoConverter.ConvertToPDFAnnotationInfo(drawingInfo);
					// The drawing infos are changed in place and then converted to model info. The
					// command receives only the converted list, never the drawing objects.
					SetInfoList.Add(info);
				}

				//指定したGUIデータ情報のリストに設定を行う
				CDtSetAuthorNameCommand command = new CDtSetAuthorNameCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade,
					i_pageNumber, selectedGroupInfoList, SetInfoList);
				CDtAnnotationUndoRedoCommandResult commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					IList<CDtAbstractAnnotationInfo> groupList = commandResult.UpdateAnnotationInfoList;
					DtGroupDrawingMode drawMode = DtGroupDrawingMode.GroupInnerSelect;
					// The result uses Group draw mode as soon as at least one group was selected.
					// It uses GroupInnerSelect otherwise, including when GetSelectedGroups
					// returned null.
					if (selectedGroupList != null && 0 < selectedGroupList.Count)
					{
						drawMode = DtGroupDrawingMode.Group;
					}

					result = new CDtAnnotationEditResult(null, drawMode,
						selectionIDList, groupList, updatedDrawingList);
					// The command is recorded only after a successful result. A null result or a
					// missing update list leaves the history untouched and returns null.
					m_undoRedoManager.AddCommand(command);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "SetAnnotationAuthorName",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// テキスト注釈の編集時は、GUIに対する文字列・キャレット位置等を更新する
		/// </summary>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_viewModels">選択されている注釈のビューモデルのリスト</param>
		/// <param name="i_isUndo">Undo動作させるかどうか</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> SetAnnotationTextEdit(int i_targetPageNumber, IList<CDtAbstractAnnotationViewModel> i_viewModels, bool i_isUndo)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "SetAnnotationTextEdit",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_targetPageNumber, i_viewModels, i_isUndo });

				// Clears the text-exception flag before the command runs, so that the endTextEdit
				// check below reflects only this command.
				beginTextEdit();
				CDtEditAnnotationTextCommand command = new CDtEditAnnotationTextCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber, i_viewModels, editTextExceptionHandler);
				CDtAnnotationUndoRedoCommandResult commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;
				if (endTextEdit() && commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					viewModelList = commandResult.UpdateAnnotationInfoList;
					m_undoRedoManager.AddCommand(command);

					//Undo動作
					if (i_isUndo)
					{
						// With i_isUndo the command is first recorded and then undone at once
						// through the manager. The undo acts on the most recent entry, which is
						// the command just added, and the caller receives the undo's update list
						// instead of the edit's.
						commandResult = m_undoRedoManager.Undo() as CDtAnnotationUndoRedoCommandResult;
						viewModelList = commandResult.UpdateAnnotationInfoList;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure clears the whole selection before the exception is rethrown, so the
				// caller gets the exception with nothing left selected.
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "SetAnnotationTextEdit",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// テキスト注釈の編集時は、GUIに対する文字列・キャレット位置等を更新する
		/// </summary>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_viewModel">注釈のビューモデル</param>
		/// <param name="i_isUndo">Undo動作させるかどうか</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> SetPopupTextEdit(int i_targetPageNumber, CDtAbstractAnnotationViewModel i_viewModel, bool i_isUndo)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "SetPopupTextEdit",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_targetPageNumber, i_viewModel, i_isUndo });

				// The single popup view model is wrapped in a list because the text command takes
				// a list. No beginTextEdit/endTextEdit pair surrounds this command, so a report to
				// editTextExceptionHandler does not stop it from being recorded. The flag that
				// report sets is cleared by the next beginTextEdit.
				IList<CDtAbstractAnnotationViewModel> viewModels = new List<CDtAbstractAnnotationViewModel>() { i_viewModel };
				CDtEditAnnotationTextCommand command = new CDtEditAnnotationTextCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber, viewModels, editTextExceptionHandler);
				CDtAnnotationUndoRedoCommandResult commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					viewModelList = commandResult.UpdateAnnotationInfoList;
					m_undoRedoManager.AddCommand(command);

					//Undo動作
					if (i_isUndo)
					{
						commandResult = m_undoRedoManager.Undo() as CDtAnnotationUndoRedoCommandResult;
						viewModelList = commandResult.UpdateAnnotationInfoList;
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "SetPopupTextEdit",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// 注釈の文字列編集開始を行う
		/// </summary>
		/// <param name="i_pageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_annotationID">対象注釈のID</param>
		/// <param name="i_caretIndex">左クリック入力カーソル位置(キャレット位置・選択開始位置)</param>
		/// <returns>編集開始結果 Trueなら開始する</returns>
		internal bool StartTextEdit(int i_pageNumber, uint i_annotationID, int i_caretIndex)
		{
			// Without a separate selection start, the selection collapses to the caret, so editing
			// starts with an empty selection at i_caretIndex.
			return this.StartTextEdit(i_pageNumber, i_annotationID, i_caretIndex, i_caretIndex);
		}

		/// <summary>
		/// 注釈の文字列編集開始を行う
		/// </summary>
		/// <param name="i_pageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_annotationID">対象注釈のID</param>
		/// <param name="i_caretIndex">キャレット位置</param>
		/// <param name="i_selectionStartIndex">選択開始位置</param>
		/// <returns>編集開始結果 Trueなら開始する</returns>
		internal bool StartTextEdit(int i_pageNumber, uint i_annotationID, int i_caretIndex, int i_selectionStartIndex)
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "StartTextEdit",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_pageNumber, i_annotationID, i_caretIndex, i_selectionStartIndex });

				// Editing can start only for a selected annotation whose view model is
				// text-editable. An unselected ID or a non-text type gives null here, and the
				// method returns false without touching the view.
				IDtTextEditableAnnotationViewModel viewmodel = m_selectionManager.GetSelectedAnnotationViewModelFromID(i_annotationID)
					as IDtTextEditableAnnotationViewModel;
				if (viewmodel != null)
				{
					// The page rectangle is the crop box with rotation applied (see
					// getUIPageRect). It is handed to the view model together with the caret and
					// the selection start.
					Rect pageRect = getUIPageRect(i_pageNumber);
					viewmodel.StartTextEdit(i_caretIndex, i_selectionStartIndex, pageRect);
					result = true;
				}
			}
			catch (InvalidOperationException ex)
			{
				// An InvalidOperationException from the lookup, the page query or the view model
				// is logged and swallowed, leaving result false. Any other exception type
				// propagates.
				CDtDefines.LOGGER.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "StartTextEdit",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択している注釈・グループの個数が操作できる個数内かを判定する
		/// </summary>
		/// <param name="i_operation">判定したい操作機能種別</param>
		/// <returns>機能の使用可否(有効か無効かを返す)</returns>
		internal bool CheckCapabilityOfSelectedCount(DtAnnotationCapabilities i_operation)
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CheckCapabilityOfSelectedCount",
					"Argument1 = {0}", new object[] { i_operation });

				//選択した注釈の個数を取得する
				DtAnnotationCapabilities capability = DtAnnotationCapabilities.None;
				// Annotation and group counts are added together for every count test below. The
				// requested operation is a flag set, so one call can test several operations at
				// once.
				int selectedCount = m_selectionManager.GetSelectedAnnotationCount(false);
				int selectedGroupCount = m_selectionManager.GetSelectedGroupCount();
				//移動操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.Move) && selectedCount + selectedGroupCount < 1)
				{
					// Each of Move, Resize, Delete, Copy and ChangeZOrder is blocked only when
					// nothing at all is selected, that is when the annotation count plus the group
					// count is 0.
					capability = DtAnnotationCapabilities.Move;
				}
				//リサイズ操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.Resize) && selectedCount + selectedGroupCount < 1)
				{
					capability = DtAnnotationCapabilities.Resize;
				}
				//削除操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.Delete) && selectedCount + selectedGroupCount < 1)
				{
					capability = DtAnnotationCapabilities.Delete;
				}
				//コピー操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.Copy) && selectedCount + selectedGroupCount < 1)
				{
					capability = DtAnnotationCapabilities.Copy;
				}
				//重なり順(前面へ移動・一つ前面へ移動・背面へ移動・一つ背面へ移動)操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.ChangeZOrder) && selectedCount + selectedGroupCount < 1)
				{
					capability = DtAnnotationCapabilities.ChangeZOrder;
				}
				//グループ化操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.CreateGroup))
				{
					//注釈個数をグループ内で判定する
					if (m_selectionManager.IsGroupInnerSelect())
					{
						// While the selection is inside a group, CreateGroup is always blocked,
						// whatever the count.
						capability = DtAnnotationCapabilities.CreateGroup;
					}
					else
					{
						if (selectedCount + selectedGroupCount <= 1)
						{
							capability = DtAnnotationCapabilities.CreateGroup;
						}
					}
				}
				//グループ解除操作が出来るか判定する
				if (i_operation.HasFlag(DtAnnotationCapabilities.CancelGroup) && !m_selectionManager.IsGroupInnerSelect()
					&& selectedGroupCount <= 0)
				{
					// CancelGroup is blocked when the selection is at top level and no group is
					// selected. Inside a group this check never blocks it.
					capability = DtAnnotationCapabilities.CancelGroup;
				}

				// capability only keeps the last test that tripped, but only its being None
				// matters: true means no requested operation was blocked by the count. Example:
				// CreateGroup at top level with one annotation and one group gives 1 + 1 = 2,
				// which is not <= 1, so the result is true. With a single annotation the test
				// trips and the result is false.
				if (capability == DtAnnotationCapabilities.None)
				{
					result = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CheckCapabilityOfSelectedCount",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択中の注釈が機能と一致しているかを判定する
		/// </summary>
		/// <param name="i_operation">制御したい操作機能種別</param>
		/// <param name="i_isAllCapability">選択した注釈数が複数ある際、どれかの注釈で機能が有効ならTrueなら
		/// 全て無効の場合のみTrue/有効の場合のみTrue</param>
		/// <returns>機能の使用可否(有効か無効かを返す)</returns>
		internal bool CheckSelectedCapability(DtAnnotationCapabilities i_operation, bool i_isAllCapability)
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CheckSelectedCapability",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_operation, i_isAllCapability });

				//選択した注釈の個数とフラグをチェックするための変数
				bool haveCapability = false;
				// checkCapability is the value that settles the answer early. In all-mode
				// (i_isAllCapability true) the first annotation without the capability stops the
				// loop with false. In any-mode the first annotation with it stops the loop with
				// true.
				bool checkCapability = true;
				if (i_isAllCapability)
				{
					checkCapability = false;
				}

				//選択した注釈のViewModelリストを収集する
				IList<CDtAbstractAnnotationViewModel> viewList = m_selectionManager.GetSelectedAnnotations(false);
				//個数を取っておく
				int viewCount = viewList.Count;
				for (int index = 0; index < viewCount; index++)
				{
					// haveCapability only records that the loop ran, meaning at least one
					// annotation is selected. It is not itself a capability result.
					haveCapability = true;
					//機能・権限のチェックを行う
					result = CDtAnnotationUIUtility.CheckAnnotationCapability(viewList[index], i_operation);
					//判定結果が確定したら、break
					if (result == checkCapability)
					{
						break;
					}
				}

				// isAnnotationJudge decides whether groups get a say. In all-mode that happens
				// when every annotation passed or none is selected; in any-mode, when no
				// annotation passed. Example in all-mode: with three annotations and the second
				// failing, the loop stops at index 1 with false, haveCapability is true, groups
				// are not consulted, and false is returned.
				bool isAnnotationJudge = false;
				if (i_isAllCapability)
				{
					//機能を持っている
					if (result
						//選択した注釈が0個
						|| (!result && !haveCapability))
					{
						isAnnotationJudge = true;
					}
				}
				else
				{
					//機能を持っていない
					if (!result)
					{
						isAnnotationJudge = true;
					}
				}

				//選択しているグループ数を判定する
				int groupCount = m_selectionManager.GetSelectedGroups(true).Count;
				// When groups are consulted, their answer replaces the annotation result outright.
				// Without selected groups the annotation result stands; in all-mode with nothing
				// selected at all, that result is false.
				if (isAnnotationJudge)
				{
					if (0 < groupCount)
					{
						//選択したグループの機能を判定する
						result = CheckSelectedGroupCapability(i_operation, true, i_isAllCapability);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CheckSelectedCapability",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択中のグループが機能と一致しているかを判定する
		/// </summary>
		/// <param name="i_operation">制御したい操作機能種別</param>
		/// <param name="i_exceptInnerSelect">グループ内選択中は、判定から外す(全選択のみ対象)</param>
		/// <param name="i_isAllCapability">選択したグループ数が複数ある際、どれかのグループで機能が有効ならTrueなら
		/// 全て無効の場合のみTrue/有効の場合のみTrue</param>
		/// <returns>機能の使用可否(有効か無効かを返す)</returns>
		internal bool CheckSelectedGroupCapability(DtAnnotationCapabilities i_operation, bool i_exceptInnerSelect, bool i_isAllCapability)
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CheckSelectedGroupCapability",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_operation, i_exceptInnerSelect, i_isAllCapability });

				//選択したグループの個数とフラグをチェックするための変数
				bool checkCapability = true;
				// Uses the same early stop as CheckSelectedCapability. In all-mode the first group
				// without the capability ends the loop with false; in any-mode the first group
				// with it ends the loop with true.
				if (i_isAllCapability)
				{
					checkCapability = false;
				}

				//選択したグループのViewModelリストを収集する
				IList<CDtAnnotationGroupViewModel> viewModelList = m_selectionManager.GetSelectedGroups(i_exceptInnerSelect);
				//個数を取っておく
				int viewModelCount = viewModelList.Count;
				// An empty group selection never enters the loop and leaves result false in both
				// modes.
				for (int index = 0; index < viewModelCount; index++)
				{
					//機能・権限のチェックを行う
					result = CDtAnnotationUIUtility.CheckGroupCapability(viewModelList[index], i_operation);
					//判定結果が確定したら、break
					if (result == checkCapability)
					{
						break;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CheckSelectedGroupCapability",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択中の注釈が配置機能できるかをチェックする
		/// </summary>
		/// <returns>機能の使用可否(有効か無効かを返す)</returns>
		internal bool CanChangeAnnotationAlignment()
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CanChangeAnnotationAlignment", null);

				//移動できる注釈数をカウントし2個以上になれば「有効」
				int haveCapabilityCount = 0;

				//選択した注釈のViewModelリストを収集する
				IList<CDtAbstractAnnotationViewModel> viewModelList = m_selectionManager.GetSelectedAnnotations(false);
				//個数を取っておく
				int viewCount = viewModelList.Count;
				// Counts movable items across loose annotations first and then groups, stopping at
				// 2, and each movable group counts as one item. Example: one movable annotation
				// plus one movable group gives true, while a single group with many members gives
				// false.
				for (int index = 0; index < viewCount; index++)
				{
					//機能・権限のチェックを行う
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(viewModelList[index], DtAnnotationCapabilities.Move))
					{
						haveCapabilityCount = haveCapabilityCount + 1;
						//移動できる注釈数が2個以上になる場合はtrue
						if (2 <= haveCapabilityCount)
						{
							result = true;
							break;
						}
					}
				}

				if (!result)
				{
					// Groups are only examined when the annotations alone did not reach two, and
					// the count carries over from the annotation loop.
					IList<CDtAnnotationGroupViewModel> selectedGroupList = m_selectionManager.GetSelectedGroups(true);
					//選択したグループのViewModelリストを収集する
					int groupViewCount = selectedGroupList.Count;
					for (int index = 0; index < groupViewCount; index++)
					{
						//機能・権限のチェックを行う
						if (CDtAnnotationUIUtility.CheckGroupCapability(selectedGroupList[index], DtAnnotationCapabilities.Move))
						{
							haveCapabilityCount = haveCapabilityCount + 1;
							//移動できる注釈数が2個以上になる場合はtrue
							if (2 <= haveCapabilityCount)
							{
								result = true;
								break;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CanChangeAnnotationAlignment",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 注釈移動をする
		/// </summary>
		/// <param name="i_pageNumber">ページナンバー</param>
		/// <param name="i_annotationViewModelList">移動対象の注釈GUIデータ</param>
		/// <param name="i_groupViewModelList">移動対象のグループのGUIデータ</param>
		/// <param name="i_movedPosition">移動先の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult MoveAnnotation(int i_pageNumber, IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
			IList<CDtAnnotationGroupViewModel> i_groupViewModelList, Point i_movedPosition)
		{
			CDtAnnotationEditResult result = null;
			bool isTemporaryESeal = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MoveAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_pageNumber, i_annotationViewModelList, i_groupViewModelList,i_movedPosition });

				string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;
				// A selected temporary e-seal switches the command to signature mode and changes
				// how failures are handled below.
				if (m_selectionManager.IsTemporaryESealSelected(false))
				{
					annotationEdit = CDtDefines.SIGNATURE_MODE_KEY;
					isTemporaryESeal = true;
				}

				// getMovableTargetData splits the selection into movable IDs, movable groups and
				// unmovable drawings. As a side effect, it removes the moving views of each
				// movable group from the selection manager.
				CDtSelectedData movableData = getMovableTargetData(i_annotationViewModelList, i_groupViewModelList);
				// If nothing movable remains, no command runs and null is returned. Unmovable
				// items never reach the command.
				if (0 < movableData.MovableAnnotationIDs.Count || 0 < movableData.GroupInfoList.Count)
				{
					CDtMoveAnnotationCommand command = new CDtMoveAnnotationCommand(
						annotationEdit, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
						movableData.MovableAnnotationIDs, movableData.GroupInfoList, i_movedPosition);
					IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						annotationInfoList = commandResult.UpdateAnnotationInfoList;
					}

					if (annotationInfoList != null)
					{
						m_undoRedoManager.AddCommand(command);
						// The draw mode comes from whether any moved annotation belongs to a group
						// and from the list of moved groups. The unmovable drawings are passed
						// into the result unchanged.
						DtGroupDrawingMode drawMode = CDtAnnotationUIUtility.GetGroupDrawingMode(
							movableData.IsBelongsToGroup, movableData.GroupInfoList);

						result = new CDtAnnotationEditResult(movableData.GroupInfoList, drawMode,
							movableData.MovableAnnotationIDs, annotationInfoList, movableData.UnMovableDrawingInfoList);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				// For a temporary e-seal the failure deletes the seal through
				// DeleteTemporaryESeal, which records its own undo step, instead of clearing the
				// selection. The exception is rethrown either way.
				if (isTemporaryESeal)
				{
					DeleteTemporaryESeal(i_pageNumber);
				}
				else
				{
					m_selectionManager.UnSelectAll(true);
				}

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MoveAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 吹き出しをMoveする
		/// </summary>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_movedPopupID">移動する吹き出し注釈のID</param>
		/// <param name="i_movedPosition">移動先の座標</param>
		/// <returns>移動した注釈編集結果</returns>
		internal IList<CDtAbstractAnnotationInfo> MovePopup(int i_targetPageNumber, uint i_movedPopupID, Point i_movedPosition)
		{
			IList<CDtAbstractAnnotationInfo> annotationInfoList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MovePopup",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_targetPageNumber, i_movedPopupID, i_movedPosition });

				// The popup is identified only by its ID. The step is recorded only when an update
				// list comes back. There is no catch here, so failures propagate without the
				// selection being cleared.
				CDtMovePopupCommand command = new CDtMovePopupCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber,
					i_movedPopupID, i_movedPosition);
				CDtAnnotationUndoRedoCommandResult commandResult =
					command.Do(null) as CDtAnnotationUndoRedoCommandResult;
				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					annotationInfoList = commandResult.UpdateAnnotationInfoList;
					m_undoRedoManager.AddCommand(command);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MovePopup",
					"Return = {0}", new object[] { annotationInfoList });
			}

			return annotationInfoList;
		}

		/// <summary>
		/// 注釈位置にDuplicateする
		/// </summary>
		/// <param name="i_pageNumber">ページナンバー</param>
		/// <param name="i_annotationViewModelList">Duplicate対象の注釈GUIデータ</param>
		/// <param name="i_groupViewModelList">Duplicate対象のグループのGUIデータ</param>
		/// <param name="i_movedPosition">Duplicate先の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult DuplicateAnnotation(int i_pageNumber, IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
			IList<CDtAnnotationGroupViewModel> i_groupViewModelList, Point i_movedPosition)
		{
			CDtAnnotationEditResult result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".DuplicateAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_pageNumber, i_annotationViewModelList, i_groupViewModelList, i_movedPosition });

				// Like MoveAnnotation, this overload first drops unmovable items and does nothing
				// when neither a movable annotation nor a movable group remains.
				CDtSelectedData movableData = getMovableTargetData(i_annotationViewModelList, i_groupViewModelList);
				if (0 < movableData.MovableAnnotationIDs.Count || 0 < movableData.GroupInfoList.Count)
				{
					CDtDuplicateAnnotationCommand command = new CDtDuplicateAnnotationCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
						movableData.MovableAnnotationIDs, movableData.GroupInfoList, movableData.IsBelongsToGroup,
						i_movedPosition);
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					// Both an update list and the list of new IDs are required. The IDs of the
					// duplicates, not those of the sources, become the selection in the result,
					// while unmovable source drawings are passed through unchanged.
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null
						&& commandResult.SelectedAnnotationIDList != null)
					{
						IList<CDtAbstractAnnotationInfo> annotationInfoList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
						DtGroupDrawingMode drawMode = CDtAnnotationUIUtility.GetGroupDrawingMode(
							movableData.IsBelongsToGroup, movableData.GroupInfoList);
						IList<uint> duplicatedIDs = commandResult.SelectedAnnotationIDList;

						result = new CDtAnnotationEditResult(movableData.GroupInfoList, drawMode,
							duplicatedIDs, annotationInfoList, movableData.UnMovableDrawingInfoList);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".DuplicateAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 注釈位置・サイズにDuplicateする
		/// </summary>
		/// <param name="i_pageNumber">ページナンバー</param>
		/// <param name="i_annotationViewModelList">Duplicate対象の注釈GUIデータ</param>
		/// <param name="i_groupViewModelList">Duplicate対象のグループのGUIデータ</param>
		/// <param name="i_resizeHandleType">Resizeを行うハンドルの方向</param>
		/// <param name="i_resizedPosition">Resize後の座標</param>
		/// <param name="i_ptCalloutPosition">引き出し線の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult DuplicateAnnotation(int i_pageNumber, IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
			IList<CDtAnnotationGroupViewModel> i_groupViewModelList, DtResizeHandleType i_resizeHandleType,
			Point i_resizedPosition, List<Point> i_ptCalloutPosition)
		{
			CDtAnnotationEditResult result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".DuplicateAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
					new object[] { i_pageNumber, i_annotationViewModelList, i_groupViewModelList,
					i_resizeHandleType, i_resizedPosition, i_ptCalloutPosition });

				// This overload duplicates with a resize. It takes its drawing only from the first
				// movable ID, looked up among the selected view models, and passes no group list
				// to the command.
				CDtSelectedData movableData = getMovableTargetData(i_annotationViewModelList, i_groupViewModelList);
				CDtAbstractAnnotationDrawingInfo drawingInfo = null;
				CDtRichTextData richTextData = null;
				if (0 < movableData.MovableAnnotationIDs.Count)
				{
					CDtAbstractAnnotationViewModel viewModel = m_selectionManager.GetSelectedAnnotationViewModelFromID(movableData.MovableAnnotationIDs[0]);
					if (viewModel != null)
					{
						// The looked-up view model is expected to be a text memo annotation, since
						// its rich text and its on-screen width and height are read straight from
						// the cast result.
						CDtTextMemoAnnotationViewModel view = viewModel as CDtTextMemoAnnotationViewModel;
						richTextData = new CDtRichTextData();
						richTextData.RichTextDrawData = view.RichTextDrawData;
						richTextData.TextboxActualHeight = view.Height;
						richTextData.TextboxActualWidth = view.Width;
						drawingInfo = viewModel.GetAnnotationDrawingInfo();
					}
				}
				if (drawingInfo != null)
				{
					// The text-exception flag is cleared just before the command runs. The
					// endTextEdit check below then decides, together with both result lists,
					// whether the step is recorded.
					beginTextEdit();
					CDtDuplicateAnnotationCommand command = new CDtDuplicateAnnotationCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
						drawingInfo, movableData.MovableAnnotationIDs,
						movableData.IsBelongsToGroup, i_resizeHandleType, i_resizedPosition, richTextData, i_ptCalloutPosition, editTextExceptionHandler);
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					// When a text-edit exception was reported, endTextEdit shows its warning and
					// returns false, so the duplicate is not recorded and null is returned.
					if (endTextEdit() && commandResult != null && commandResult.UpdateAnnotationInfoList != null
						&& commandResult.SelectedAnnotationIDList != null)
					{
						IList<CDtAbstractAnnotationInfo> annotationInfoList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
						DtGroupDrawingMode drawMode = CDtAnnotationUIUtility.GetGroupDrawingMode(
							movableData.IsBelongsToGroup, movableData.GroupInfoList);
						IList<uint> duplicatedIDs = commandResult.SelectedAnnotationIDList;

						result = new CDtAnnotationEditResult(movableData.GroupInfoList, drawMode,
							duplicatedIDs, annotationInfoList, movableData.UnMovableDrawingInfoList);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".DuplicateAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択中の注釈を一時文書へコピーし、クリップボードに登録する
		/// 選択中の注釈は、グループも含めてコピーする
		/// </summary>
		/// <param name="i_pageNumber">ページ格納位置INDEX</param>
		internal void CopyAnnotation(int i_pageNumber)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CopyAnnotation", null);

				//コピー情報はkey:Z_Order/value:ID
				Dictionary<int, uint> annoDic = new Dictionary<int, uint>();
				//選択中の注釈からCopy可能なIDとZ_Orderを収集する
				foreach (CDtAbstractAnnotationViewModel annoViewModel in m_selectionManager.GetSelectedAnnotations(false))
				{
					// Only items that pass the Copy capability are collected. The dictionary maps
					// each ZIndex to its annotation ID, so two collected items with the same
					// ZIndex make Add throw an ArgumentException.
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(annoViewModel, DtAnnotationCapabilities.Copy))
					{
						annoDic.Add(annoViewModel.ZIndex, annoViewModel.ID);
					}
				}
				//選択中のグループからCopy可能なIDとZ_Orderを収集する
				List<CDtGroupInfo> groupList = new List<CDtGroupInfo>();
				foreach (CDtAnnotationGroupViewModel groupViewModel in m_selectionManager.GetSelectedGroups(true))
				{
					if (CDtAnnotationUIUtility.CheckGroupCapability(groupViewModel, DtAnnotationCapabilities.Copy))
					{
						// A copyable group is copied whole. Its GroupInfo goes into groupList, and
						// every child ID joins the ZIndex map under the ZIndex of the child's own
						// drawing info.
						CDtGroupInfo info = groupViewModel.GetGroupInfo();
						groupList.Add(info);
						foreach (uint id in info.IDList)
						{
							CDtAbstractAnnotationDrawingInfo drawing = groupViewModel.GetChildDrawingInfo(id);
							annoDic.Add(drawing.ZIndex, id);
						}
					}
				}

				//収集した個数をチェック(0個は対象無し)
				if (0 < annoDic.Count)
				{
					//ID情報は、Z_Order順に保存する為、IDが順不同になる
					List<int> zOrdinalList = new List<int>(annoDic.Keys);
					// Sorting the ZIndex keys ascending orders the IDs from lowest to highest
					// ZIndex. Example: {5: 12, 2: 40, 9: 7} yields the IDs [40, 12, 7].
					zOrdinalList.Sort();
					IList<uint> IDCollection = new List<uint>();
					foreach (int value in zOrdinalList)
					{
						IDCollection.Add(annoDic[value]);
					}
					//一時保存領域への注釈抽出する
					string temporaryDocumentPath = CDtAnnotationCopyInfo.TemporaryDocumentPath;
					// The model writes the ordered annotations and the groups into the temporary
					// document prepared in the constructor, with this editor's ID passed along.
					// The clip data it returns is what goes onto the clipboard.
					CDtAnnotationCopyInfo annotationCopyInfo = m_pdfModelFacade.CopyAnnotation(i_pageNumber, IDCollection,
						groupList, temporaryDocumentPath, m_editorID);
					//Copy結果をDataFormatに含める(Ctrl + V用)
					if (!m_clipDataManager.SetHandleableData(DtHandlingDataFormats.CopiedAnnotationDataFormat,
						annotationCopyInfo.ClipData))
					{
						// When the clipboard manager refuses the data, a message is shown and the
						// method returns before the paste state is touched.
						CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0032,
							CDtEditorAnnotationMessageDefine.EANO44100);
						return;
					}
					// A successful copy sets the last paste page to the copy's page and the count
					// to 0. A first paste on that same page is therefore not seen as a page change
					// and receives count 1. Nothing happens at all when no copyable item is
					// selected.
					m_previousPastePage = i_pageNumber;
					m_doPasteCount = 0;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CopyAnnotation", null);
			}
		}

		/// <summary>
		/// 一時保存している注釈データから、指定ページに貼り付ける
		/// </summary>
		/// <param name="i_pageNumber">ペースト先のページINDEX</param>
		/// <param name="i_dataFormat">ハンドル種別</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> PasteAnnotation(int i_pageNumber, DtHandlingDataFormats i_dataFormat)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "PasteAnnotation",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_pageNumber, i_dataFormat });

				// This always reads the copied-annotation format, whatever i_dataFormat says; that
				// argument is only logged.
				object data = m_clipDataManager.GetHandlingData(DtHandlingDataFormats.CopiedAnnotationDataFormat);
				if (data != null)
				{
					CDtAnnotationCopyInfo annotationCopyInfo = new CDtAnnotationCopyInfo();
					annotationCopyInfo.ClipData = data;
					//保存先のファイルが残っていなければ、リターン
					if (!annotationCopyInfo.IsExistsActuallyStore())
					{
						// If the temporary document named by the clipboard data no longer exists,
						// nothing is pasted, no message is shown and null is returned. The paste
						// count has not been changed at this point.
						return viewModelList;
					}
					//実際の貼り付けデータが詰まっている
					NameValueCollection saveClipData = annotationCopyInfo.ClipData as NameValueCollection;
					//貼り付け情報の比較(2回目かどうか)
					bool isValueChanged = false;
					// The count stops at int.MaxValue instead of overflowing to a negative value.
					if (m_doPasteCount < int.MaxValue)
					{
						m_doPasteCount++;
					}
					// Only the keys of the new clip data are compared. A key that is missing from
					// the previous data reads as null there and counts as a change. A changed
					// entry restarts the count at 1 and marks the data as changed.
					if (m_previousClipData != null)
					{
						//コピー情報が変わっていたら、ペーストの回数も1回にする
						foreach (string key in saveClipData.Keys)
						{
							if (!saveClipData[key].Equals(m_previousClipData[key]))
							{
								m_doPasteCount = 1;
								isValueChanged = true;
								break;
							}
						}
					}
					else
					{
						// With no earlier successful paste, the data always counts as changed.
						isValueChanged = true;
					}

					// The stored document path and the copying editor's ID are read from the
					// clipboard entry itself, not from this manager's fields.
					string actuallyStoreTempDocumentPath = saveClipData[CDtAnnotationCopyInfo.CLIPDATA_NAMEVALUE_ACTUALLY_STORE];
					//Copyを行ったエディターID
					string clipEditorID = saveClipData[CDtAnnotationCopyInfo.CLIPDATA_NAMEVALUE_EDITOR_ID];
					//オフスクリーンを置き換えるかどうか
					bool needReplaceOffscreenToChild = true;
					//貼り付け先の判定によって操作を変える
					if (String.Equals(m_editorID, clipEditorID))
					{
						//コピー情報が変わり、カット操作の場合は、1回目のペーストにする
						if (isValueChanged && !String.IsNullOrEmpty(saveClipData[CDtAnnotationCopyInfo.CLIPDATA_NAMEVALUE_CUT_OPERATION]))
						{
							// Pasting right after a cut in this editor: the cut set the page to -1
							// and the count to 0. The first paste raises the count to 1, then
							// resets it to 0 here because of the changed data and the non-empty
							// cut entry, and again through the page test. A second paste of the
							// same data on the same page passes 1.
							m_doPasteCount = 0;
						}
						//貼り付けページ、回数の比較(2回目かどうか)
						if (m_previousPastePage != i_pageNumber)
						{
							// Any page different from the last successful paste or copy page
							// starts the count again at 0.
							m_doPasteCount = 0;
						}
						//コピーデータのファイルパスが設定済みの場合は置き換えない
						if (m_pdfModelFacade.GetPdfCopyDataState() == DtPdfCopiedDataState.Annotation)
						{
							// When the model reports annotation copy data (its file path is set),
							// needReplaceOffscreenToChild is turned off. This check applies only
							// to data copied in this editor. Data from another editor always keeps
							// it on.
							needReplaceOffscreenToChild = false;
						}
					}
					//別のエディターでコピーした場合
					else
					{
						//コピー情報が変わった場合は、1回目のペーストにする
						if (isValueChanged)
						{
							// For data copied in another editor, only a change of data or of page
							// resets the count. The cut entry is not examined, and
							// needReplaceOffscreenToChild stays true.
							m_doPasteCount = 0;
						}
						else if (m_previousPastePage != i_pageNumber)
						{
							m_doPasteCount = 0;
						}
					}

					//貼り付けコマンド
					CDtPasteAnnotationCommand command = new CDtPasteAnnotationCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
						saveClipData, needReplaceOffscreenToChild, m_doPasteCount, actuallyStoreTempDocumentPath);
					// Example after CopyAnnotation on page 2 in this editor: the first paste on
					// page 2 raises the count to 1, the data is new, there is no cut and the page
					// matches, so 1 is passed. A second paste of the same data on page 2 passes 2.
					// A following paste on page 3 passes 0.
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					//成功したら描画情報を返す
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						// Only a successful paste becomes the reference for the next one. A failed
						// command leaves the previous data and page as they were, although the
						// count incremented above is kept.
						viewModelList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
						//次回のペースト操作用に保存する
						m_previousClipData = saveClipData;
						m_previousPastePage = i_pageNumber;
					}
				}
				else
				{
					// When the clipboard holds no copied-annotation data, an error message is
					// shown and null is returned.
					CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0034,
					CDtEditorAnnotationMessageDefine.EANO44800);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "PasteAnnotation",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// 指定した注釈・グループを、同じ座標で指定ページへ貼り付ける
		/// </summary>
		/// <param name="i_sourcePage">貼り付け元ページ格納位置INDEX</param>
		/// <param name="i_annotationIDList">貼り付けする注釈のIDリスト</param>
		/// <param name="i_groupInfoList">貼り付けするグループのIDリスト</param>
		/// <param name="i_targetPageList">貼り付け先ページのINDEXリスト</param>
		internal void SubsequentPagesPasteAnnotation(int i_sourcePage, IList<uint> i_annotationIDList, IList<CDtGroupInfo> i_groupInfoList, IList<int> i_targetPageList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "SubsequentPagesPasteAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_sourcePage, i_annotationIDList, i_groupInfoList, i_targetPageList });

				// A null target page list does nothing. Any non-null command result is enough to
				// record the step; unlike most edits no update list is checked, and nothing is
				// returned to the caller.
				if (i_targetPageList != null)
				{
					CDtSubsequentPagesPasteAnnotationCommand command = new CDtSubsequentPagesPasteAnnotationCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_sourcePage,
						i_annotationIDList, i_groupInfoList, i_targetPageList);
					CDtAnnotationUndoRedoCommandResult commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

					if (commandResult != null)
					{
						m_undoRedoManager.AddCommand(command);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "SubsequentPagesPasteAnnotation", null);
			}
		}

		/// <summary>
		/// 指定した注釈を切り取り、クリップボードに登録する
		/// </summary>
		/// <param name="i_pageNumber">ページ格納位置INDEX</param>
		/// <param name="i_annotationIDList">切り取りする注釈のIDリスト</param>
		/// <param name="i_groupInfoList">切り取りするグループのIDリスト</param>
		/// <returns>注釈編集結果</returns>
		internal IList<CDtAbstractAnnotationInfo> CutAnnotation(int i_pageNumber, IList<uint> i_annotationIDList, IList<CDtGroupInfo> i_groupInfoList)
		{
			IList<CDtAbstractAnnotationInfo> result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CutAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_pageNumber, i_annotationIDList, i_groupInfoList });

				// The cut command receives this editor's ID, and after Do it exposes the clip data
				// it produced through AnnotationCopyInfo.
				CDtCutAnnotationCommand command = new CDtCutAnnotationCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
					i_annotationIDList, i_groupInfoList, m_editorID);
				CDtAnnotationUndoRedoCommandResult commandResult = command.Do(null) as CDtAnnotationUndoRedoCommandResult;

				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					//コピー&ペースト、カット&ペースト制御用フィールドの初期化
					m_previousPastePage = -1;
					// The paste state is reset before the clipboard is written. The -1 page makes
					// the next paste see a page change, so that paste starts at count 0.
					m_doPasteCount = 0;
					//Copy結果をDataFormatに含める(Ctrl + V用)
					if (!m_clipDataManager.SetHandleableData(DtHandlingDataFormats.CopiedAnnotationDataFormat,
						command.AnnotationCopyInfo.ClipData))
					{
						// If the clipboard refuses the data, the cut is reverted with
						// command.Undo, a message is shown, the command is not recorded and null
						// is returned.
						command.Undo();
						CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0033,
							CDtEditorAnnotationMessageDefine.EANO44500);
						return result;
					}
					// The step is recorded only after the clip data is on the clipboard, so an
					// undoable cut always has pasteable data behind it at the moment it is
					// recorded.
					m_undoRedoManager.AddCommand(command);
					result = commandResult.UpdateAnnotationInfoList;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CutAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 貼り付け可能かを判定する
		/// </summary>
		/// <param name="i_dataFormat">ハンドル種別</param>
		/// <returns>使用可否</returns>
		internal bool CanPasteAnnotation(DtHandlingDataFormats? i_dataFormat)
		{
			bool result = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CanPasteAnnotation",
					"Argument1 = {0}", new object[] { i_dataFormat });

				// The check for i_dataFormat, which may be null, is left to the clipboard data
				// manager. The end log here omits the return value.
				result = m_clipDataManager.ContainsHandleableData(i_dataFormat);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CanPasteAnnotation", null);
			}

			return result;
		}

		/// <summary>
		/// ページ画像を切り取り、クリップボードに登録する
		/// </summary>
		/// <param name="i_pageNumber">ページ格納位置INDEX</param>
		/// <param name="i_snipRect">切り取り範囲</param>
		/// <param name="i_vertexGeometry">画像を切り抜く際のトリミング形状</param>
		/// <param name="i_resolution">スナップ解像度</param>
		/// <returns>Snip&Paste正否判定</returns>
		internal bool SnipPageImage(int i_pageNumber, Rect i_snipRect, Geometry i_vertexGeometry, int i_resolution)
		{
			bool isCopy = false;
			System.Drawing.Bitmap bitmap = null;
			// Large pixel buffers are dropped by setting the locals to null, and a collection is
			// forced at several stages: before starting, after each buffer is no longer needed,
			// and in the finally block.
			GC.Collect();

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "SnipPageImage",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_pageNumber, i_snipRect, i_vertexGeometry, i_resolution });

				//Snipは常に1倍で
				double magnification = 1.0d;
				// The snip is always rendered at magnification 1.0, and only i_resolution varies.
				// A null image ends the method with false and nothing registered.
				object obj = m_pdfModelFacade.SnippedImage(i_pageNumber, i_snipRect, magnification, i_resolution);
				//トリミング操作が必要かの判定
				if (obj != null)
				{
					//トリミング操作が必要な場合
					if (i_vertexGeometry != null)
					{
						//新トリミング操作開始

						BitmapImage cutSorceImg = obj as BitmapImage;
						// Masking requires the snip to be a BitmapImage. Its pixel size and DPI
						// are reused for the mask so that both buffers line up pixel for pixel.
						int cutW = cutSorceImg.PixelWidth;
						int cutH = cutSorceImg.PixelHeight;
						double cutBitmapDPIx = cutSorceImg.DpiX;
						double cutBitmapDPIy = cutSorceImg.DpiY;
						// The stride is the byte width of one row. For example, 200 pixels at 32
						// bits per pixel give 200 × 4 = 800 bytes, and the buffer holds 800 ×
						// height bytes.
						int cutStride = cutW * (cutSorceImg.Format.BitsPerPixel / 8);
						System.Array cutArray = Array.CreateInstance(typeof(byte), cutStride * cutH);
						// An all-zero Int32Rect tells CopyPixels to copy the whole bitmap.
						cutSorceImg.CopyPixels(new Int32Rect(0, 0, 0, 0), cutArray, cutStride, 0);

						cutSorceImg = null;//Imgを開放
						obj = null;//Imgを開放
						GC.Collect();

						DrawingVisual targetVisual = new DrawingVisual();
						using (DrawingContext dctx = targetVisual.RenderOpen())
						{
							// The geometry is filled white with no pen. Pixels inside the shape
							// become opaque in the mask, and pixels outside stay fully
							// transparent.
							dctx.DrawGeometry(Brushes.White, null, i_vertexGeometry);
						}
						// The mask is rendered as Pbgra32 at the snip's size and DPI, so each
						// pixel is four bytes with alpha last.
						RenderTargetBitmap rtb = new RenderTargetBitmap(cutW, cutH, cutBitmapDPIx, cutBitmapDPIy, PixelFormats.Pbgra32);
						rtb.Render(targetVisual);
						// Freezing makes the rendered mask read-only before its pixels are copied
						// out.
						rtb.Freeze();
						targetVisual = null;

						// The mask stride is computed the same way as the snip stride. With equal
						// sizes and four bytes per pixel, both arrays have the same length and the
						// same index for each alpha byte.
						int typeStride = rtb.PixelWidth * (rtb.Format.BitsPerPixel / 8);
						System.Array typeArray = Array.CreateInstance(typeof(byte), typeStride * rtb.PixelHeight);
						rtb.CopyPixels(new Int32Rect(0, 0, 0, 0), typeArray, typeStride, 0);

						rtb = null;//Imgを開放

						//トリミング形状のアルファ値が0なら、画像のアルファ値も0にしてしまう
						for (long typeArrayIndex = 3; typeArrayIndex < typeArray.Length; typeArrayIndex += 4)
						{
							// Indexes 3, 7, 11 and so on are the alpha bytes of pixels 0, 1, 2 in
							// BGRA order. Where the mask is transparent, the snip's alpha is set
							// to 0, and all colour bytes stay as they were. The same indexes are
							// written in cutArray, so the snip must also be four bytes per pixel
							// for them to land on alpha.
							if ((byte)typeArray.GetValue(typeArrayIndex) == 0)
							{
								cutArray.SetValue((byte)0, typeArrayIndex);
							}
						}

						typeArray = null;//Imgを開放
						GC.Collect();

						//作業用Bitmapを作成する。

						bitmap = new System.Drawing.Bitmap(cutW, cutH, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
						// The GDI+ bitmap gets the snip's DPI so its physical size is kept. Its
						// 32bppArgb layout stores each pixel as B, G, R, A in memory, which
						// matches the masked buffer byte for byte.
						bitmap.SetResolution((float)(cutBitmapDPIx), (float)(cutBitmapDPIy));
						System.Drawing.Imaging.BitmapData data_New = bitmap.LockBits(
							 new System.Drawing.Rectangle(0, 0, cutW, cutH),
								 System.Drawing.Imaging.ImageLockMode.WriteOnly,
									  System.Drawing.Imaging.PixelFormat.Format32bppArgb);
						// A straight copy into the locked scan lines works because a 32-bit row of
						// width × 4 bytes is already 4-byte aligned, so the GDI+ stride equals
						// cutStride.
						System.Runtime.InteropServices.Marshal.Copy((byte[])cutArray, 0,
							data_New.Scan0, ((byte[])cutArray).Length);
						bitmap.UnlockBits(data_New);
						cutArray = null;//Imgを開放
						GC.Collect();
						// The masked GDI+ bitmap replaces the original image as the object
						// registered below. Without a geometry, the image from the model is
						// registered as it is.
						obj = bitmap;
					}//新トリミング処理終了

					//保存先にIDataObjectを登録する
					isCopy = m_clipDataManager.SetHandleableData(DtHandlingDataFormats.ImageAnnotationFormat, obj);
				}
			}
			finally
			{
				// The working bitmap belongs to this method and is disposed here on every path,
				// including after it has been handed to SetHandleableData.
				if (bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
				GC.Collect();

				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "SnipPageImage",
					"Return = {0}", new object[] { isCopy });
			}

			return isCopy;
		}

		/// <summary>
		/// 注釈の座標・サイズを指定する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_targetViewModel">Resizeする座標を計算するために使用する注釈GUIデータ</param>
		/// <param name="i_size">Resize後のサイズ</param>
		/// <returns>注釈編集結果</returns>
		public CDtAnnotationEditResult ResizeAnnotation(int i_pageNumber, CDtAbstractAnnotationViewModel i_targetViewModel, Size i_size)
		{
			CDtAnnotationEditResult result = null;

			IList<CDtAbstractAnnotationDrawingInfo> drawInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".ResizeAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_pageNumber, i_targetViewModel, i_size });

				//編集操作の種別
				string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;
				//シグネチャ(直押し・仮押し)が選択されているかを判定
				if (m_selectionManager.IsTemporaryESealSelected(false))
				{
					// A selected temporary e-seal makes this overload do nothing and return null.
					// The handle-based overload instead switches to signature mode.
					return result;
				}

				//注釈 描画パラメータ
				CDtAbstractAnnotationDrawingInfo drawingInfo = null;
				if (i_targetViewModel != null)
				{
					drawingInfo = i_targetViewModel.GetAnnotationDrawingInfo();
				}

				if (drawingInfo != null)
				{
					//Resize操作一覧リストのIDを取る為、選択中の注釈を取得する
					drawInfoList = getSelectedTargetDrawingInfo(DtAnnotationCapabilities.None);

					// The command resizes the target drawing to i_size. drawInfoList, taken
					// beforehand from the selection, is used only to build the result and the
					// out-of-page fallback.
					CDtResizeAnnotationCommand command = new CDtResizeAnnotationCommand(
						annotationEdit, m_documentViewModel, m_pdfModelFacade, i_pageNumber, drawingInfo, i_size);
					IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						annotationInfoList = commandResult.UpdateAnnotationInfoList;
					}

					if (annotationInfoList != null)
					{
						m_undoRedoManager.AddCommand(command);
						result = resizeAnnotationEditResult(annotationInfoList, drawInfoList);
					}
				}
			}
			catch (CDtOperateOutOfPageException ex)
			{
				// A resize that would leave the page is not rethrown. A warning is shown, the
				// selected drawings are read back from the model with GetAnnotationOnWholeGroup,
				// and they are returned with an empty resized list. resizeAnnotationEditResult
				// therefore lists every selected drawing as not resized.
				CDtDefines.LOGGER.LogErrorException(ex);

				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0098,
				CDtEditorAnnotationMessageDefine.WANO46003);

				IList<uint> selectedIDSList = drawInfoList.Select(a => a.ID).ToList();
				IList<CDtAbstractAnnotationDrawingInfo> orginalList = m_pdfModelFacade.GetAnnotationOnWholeGroup(i_pageNumber, selectedIDSList, true);
				result = resizeAnnotationEditResult(new List<CDtAbstractAnnotationInfo>(), orginalList);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".ResizeAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 注釈の座標を指定する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_targetViewModel">Resizeする座標を計算するために使用する注釈GUIデータ</param>
		/// <param name="i_resizeHandleType">Resizeを行うハンドルの方向</param>
		/// <param name="i_resizedPosition">Resize後の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult ResizeAnnotation(int i_pageNumber, CDtAbstractAnnotationViewModel i_targetViewModel,
			DtResizeHandleType i_resizeHandleType, Point i_resizedPosition)
		{
			CDtAnnotationEditResult result = null;

			bool isTemporaryESeal = false;

			IList<CDtAbstractAnnotationDrawingInfo> drawInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".ResizeAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_targetViewModel, i_pageNumber, i_resizeHandleType, i_resizedPosition });

				//編集操作の種別
				string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;
				//シグネチャ選択の場合、編集操作を変える
				if (m_selectionManager.IsTemporaryESealSelected(false))
				{
					// A temporary e-seal is resized in signature mode. It also changes the failure
					// handling below, so that the seal is deleted instead of the selection being
					// cleared.
					annotationEdit = CDtDefines.SIGNATURE_MODE_KEY;
					isTemporaryESeal = true;
				}

				//Resize座標を計算する為のRect
				Rect rect = Rect.Empty;
				CDtAbstractAnnotationDrawingInfo drawingInfo = null;
				if (i_targetViewModel != null)
				{
					// The rectangle from before the drag is given to the command together with the
					// handle and the new position. It stays Rect.Empty when no target view model
					// is given, and in that case no command runs.
					drawingInfo = i_targetViewModel.GetAnnotationDrawingInfo();
					//Resize前のRect値
					rect = i_targetViewModel.GetBeforeResizeRect();
				}

				if (drawingInfo != null)
				{
					//Resize操作一覧リストのIDを取る為、選択中の注釈を取得する
					drawInfoList = getSelectedTargetDrawingInfo(DtAnnotationCapabilities.None);

					CDtResizeAnnotationCommand command = new CDtResizeAnnotationCommand(annotationEdit,
						m_documentViewModel, m_pdfModelFacade, i_pageNumber, drawingInfo,
						i_resizeHandleType, i_resizedPosition, rect);
					IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						annotationInfoList = commandResult.UpdateAnnotationInfoList;
					}

					if (annotationInfoList != null)
					{
						m_undoRedoManager.AddCommand(command);
						result = resizeAnnotationEditResult(annotationInfoList, drawInfoList);
					}
				}
			}
			catch (CDtOperateOutOfPageException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0098,
				CDtEditorAnnotationMessageDefine.WANO46003);

				IList<uint> selectedIDSList = drawInfoList.Select(a => a.ID).ToList();
				IList<CDtAbstractAnnotationDrawingInfo> orginalList = m_pdfModelFacade.GetAnnotationOnWholeGroup(i_pageNumber, selectedIDSList, true);
				result = resizeAnnotationEditResult(new List<CDtAbstractAnnotationInfo>(), orginalList);
			}
			catch (CDtVerticalTextException ex)
			{
				// Vertical-text failures show a warning, clear the selection and return null
				// without rethrowing. On this path a temporary e-seal is not deleted.
				CDtDefines.LOGGER.LogErrorException(ex);
				CDtMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0112,
				CDtEditorAnnotationMessageDefine.WANO31004);
				m_selectionManager.UnSelectAll(true);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				// For a temporary e-seal the failure deletes the seal through
				// DeleteTemporaryESeal, which records its own undo step, instead of clearing the
				// selection. The exception is then rethrown.
				if (isTemporaryESeal)
				{
					DeleteTemporaryESeal(i_pageNumber);
				}
				else
				{
					m_selectionManager.UnSelectAll(true);
				}

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".ResizeAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// テキスト注釈の座標を指定する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_targetViewModel">Resizeする座標を計算するために使用する注釈GUIデータ</param>
		/// <param name="i_resizeHandleType">Resizeを行うハンドルの方向</param>
		/// <param name="i_resizedPosition">Resize後の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult ResizeTextAnnotation(int i_pageNumber,
			CDtAbstractAnnotationViewModel i_targetViewModel,
			DtResizeHandleType i_resizeHandleType, Point i_resizedPosition)
		{
			CDtAnnotationEditResult result = null;

			//編集操作の種別
			string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;

			IList<CDtAbstractAnnotationDrawingInfo> drawInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".ResizeTextAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_pageNumber, i_targetViewModel, i_resizeHandleType, i_resizedPosition });

				CDtAbstractAnnotationDrawingInfo drawingInfo = null;
				CDtRichTextData richTextData = null;
				if (i_targetViewModel != null)
				{
					drawingInfo = i_targetViewModel.GetAnnotationDrawingInfo();
					richTextData = new CDtRichTextData();
					// The target is expected to be a text annotation view model, since its rich
					// text data and its on-screen width and height are read straight from the cast
					// result.
					CDtTextAnnotationViewModel view = i_targetViewModel as CDtTextAnnotationViewModel;
					richTextData.RichTextDrawData = view.RichTextDrawData;
					richTextData.TextboxActualHeight = view.Height;
					richTextData.TextboxActualWidth = view.Width;
				}

				if (drawingInfo != null)
				{
					// The text-exception flag is cleared before the selection is read and the
					// command is built. The endTextEdit call after Do then reports only failures
					// from this resize.
					beginTextEdit();

					//Resize操作一覧リストのIDを取る為、選択中の注釈を取得する
					drawInfoList = getSelectedTargetDrawingInfo(DtAnnotationCapabilities.None);

					// richTextData carries the current rich text and the on-screen text box size
					// into the command, together with editTextExceptionHandler.
					CDtResizeAnnotationCommand command = new CDtResizeAnnotationCommand(annotationEdit,
						m_documentViewModel, m_pdfModelFacade, i_pageNumber, drawingInfo,
						i_resizeHandleType, i_resizedPosition, richTextData, editTextExceptionHandler);
					IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					// Recording depends on endTextEdit and on the command returning an update
					// list.
					if (endTextEdit())
					{
						if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
						{
							annotationInfoList = commandResult.UpdateAnnotationInfoList;

							m_undoRedoManager.AddCommand(command);
							result = resizeAnnotationEditResult(annotationInfoList, drawInfoList);
						}
					}
				}
			}
			catch (CDtOperateOutOfPageException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0098,
				CDtEditorAnnotationMessageDefine.WANO46003);

				//Resize操作リストのIDを取得し、再描画要求用の情報を収集する
				IList<uint> selectedIDSList = drawInfoList.Select(a => a.ID).ToList();
				IList<CDtAbstractAnnotationDrawingInfo> orginalList = m_pdfModelFacade.GetAnnotationOnWholeGroup(i_pageNumber, selectedIDSList, true);
				result = resizeAnnotationEditResult(new List<CDtAbstractAnnotationInfo>(), orginalList);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".ResizeTextAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 注釈の座標を指定する
		/// </summary>
		/// <param name="i_pageNumber">対象ページのINDEX</param>
		/// <param name="i_targetViewModel">Resizeする座標を計算するために使用する注釈GUIデータ</param>
		/// <param name="i_resizeHandleType">Resizeを行うハンドルの方向</param>
		/// <param name="i_resizedPosition">Resize後の座標</param>
		/// <param name="i_ptCalloutPosition">引き出し線の座標</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult ResizeAnnotation(int i_pageNumber, CDtAbstractAnnotationViewModel i_targetViewModel,
			DtResizeHandleType i_resizeHandleType, Point i_resizedPosition, List<Point> i_ptCalloutPosition)
		{
			CDtAnnotationEditResult result = null;

			//編集操作の種別
			string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;

			IList<CDtAbstractAnnotationDrawingInfo> drawInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".ResizeAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					new object[] { i_pageNumber, i_targetViewModel, i_resizeHandleType, i_resizedPosition, i_ptCalloutPosition });

				CDtAbstractAnnotationDrawingInfo drawingInfo = null;
				CDtRichTextData richTextData = null;
				if (i_targetViewModel != null)
				{
					richTextData = new CDtRichTextData();
					// This overload expects a text memo annotation. The rich text and size are
					// read before the drawing info, and the callout points are passed through to
					// the command as they are.
					CDtTextMemoAnnotationViewModel view = i_targetViewModel as CDtTextMemoAnnotationViewModel;
					richTextData.RichTextDrawData = view.RichTextDrawData;
					richTextData.TextboxActualHeight = view.Height;
					richTextData.TextboxActualWidth = view.Width;
					drawingInfo = i_targetViewModel.GetAnnotationDrawingInfo();
				}

				if (drawingInfo != null)
				{
					beginTextEdit();

					//Resize操作一覧リストのIDを取る為、選択中の注釈を取得する
					drawInfoList = getSelectedTargetDrawingInfo(DtAnnotationCapabilities.None);

					// The command receives the callout points along with the handle, the new
					// position and the rich text data. Recording then depends on endTextEdit and
					// on the update list, as in ResizeTextAnnotation.
					CDtResizeAnnotationCommand command = new CDtResizeAnnotationCommand(annotationEdit,
						m_documentViewModel, m_pdfModelFacade, i_pageNumber, drawingInfo,
						i_resizeHandleType, i_resizedPosition, richTextData, i_ptCalloutPosition, editTextExceptionHandler);
					IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					// Recording depends on endTextEdit and the update list, as in ResizeTextAnnotation.
					if (endTextEdit())
					{
						if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
						{
							annotationInfoList = commandResult.UpdateAnnotationInfoList;

							m_undoRedoManager.AddCommand(command);
							result = resizeAnnotationEditResult(annotationInfoList, drawInfoList);
						}
					}
				}
			}
			catch (CDtOperateOutOfPageException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0098,
				CDtEditorAnnotationMessageDefine.WANO46003);

				//Resize操作リストのIDを取得し、再描画要求用の情報を収集する
				IList<uint> selectedIDSList = drawInfoList.Select(a => a.ID).ToList();
				IList<CDtAbstractAnnotationDrawingInfo> orginalList = m_pdfModelFacade.GetAnnotationOnWholeGroup(i_pageNumber, selectedIDSList, true);
				result = resizeAnnotationEditResult(new List<CDtAbstractAnnotationInfo>(), orginalList);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".ResizeAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 注釈の座標を指定する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_targetViewModel">Resizeする座標を計算するために使用する注釈GUIデータ</param>
		/// <param name="i_resizedVerteces">Resizeを指定座標(任意線・任意多角形注釈のみ)</param>
		/// <param name="i_residentWindowManager">常駐ウインドウマネージャ</param>
		/// <returns>注釈編集結果</returns>
		internal CDtAnnotationEditResult ResizeAnnotation(int i_pageNumber, CDtAbstractAnnotationViewModel i_targetViewModel,
			IList<Point> i_resizedVerteces, CDtResidentWindowManager i_residentWindowManager)
		{
			CDtAnnotationEditResult result = null;

			IList<CDtAbstractAnnotationDrawingInfo> drawInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".ResizeAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_targetViewModel, i_pageNumber, i_resizedVerteces });

				//編集操作の種別
				string annotationEdit = CDtDefines.ANNOTATION_MODE_KEY;
				//シグネチャ(直押し・仮押し)が選択されているかを判定
				if (m_selectionManager.IsTemporaryESealSelected(false))
				{
					// As in the size-based overload, a selected temporary e-seal makes vertex
					// edits do nothing and return null.
					return result;
				}

				//Resize操作一覧リストのIDを取る為、選択中の注釈を取得する
				drawInfoList = getSelectedTargetDrawingInfo(DtAnnotationCapabilities.None);

				// Vertex edits use the property command with VerticesPosition on the one target
				// view model, not the resize command. editTextExceptionHandler is passed, but
				// there is no beginTextEdit/endTextEdit pair, so that flag does not decide whether
				// the step is recorded.
				CDtSetAnnotationPropertyCommand command = new CDtSetAnnotationPropertyCommand(
					annotationEdit, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
					i_resizedVerteces, DtAnnotationPropertyTypes.VerticesPosition,
					new List<CDtAbstractAnnotationViewModel>() { i_targetViewModel }, i_residentWindowManager, editTextExceptionHandler);
				IList<CDtAbstractAnnotationInfo> annotationInfoList = null;
				CDtAnnotationUndoRedoCommandResult commandResult =
					command.Do(null) as CDtAnnotationUndoRedoCommandResult;
				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					annotationInfoList = commandResult.UpdateAnnotationInfoList;
				}

				if (annotationInfoList != null)
				{
					m_undoRedoManager.AddCommand(command);
					result = resizeAnnotationEditResult(annotationInfoList, drawInfoList);
				}
			}
			catch (CDtOperateOutOfPageException ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0098,
				CDtEditorAnnotationMessageDefine.WANO46003);

				IList<uint> selectedIDSList = drawInfoList.Select(a => a.ID).ToList();
				IList<CDtAbstractAnnotationDrawingInfo> orginalList = m_pdfModelFacade.GetAnnotationOnWholeGroup(i_pageNumber, selectedIDSList, true);
				result = resizeAnnotationEditResult(new List<CDtAbstractAnnotationInfo>(), orginalList);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".ResizeAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		///吹き出しをResizeする
		/// </summary>
		/// <param name="i_pageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_targetViewModel">対象となる吹き出しのGUIデータ</param>
		/// <param name="i_resizedArea">リサイズした範囲を表す矩形</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> ResizePopup(int i_pageNumber, CDtAbstractAnnotationViewModel i_targetViewModel, Rect i_resizedArea)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "ResizePopup",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_pageNumber, i_targetViewModel, i_resizedArea });

				// The popup's current drawing info and the new area go to the popup resize
				// command. On success the step is recorded and the update list returned; on
				// failure the selection is cleared and the exception rethrown.
				CDtAbstractAnnotationDrawingInfo drawingInfo = i_targetViewModel.GetAnnotationDrawingInfo();
				CDtResizePopupCommand command = new CDtResizePopupCommand(
					CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
					drawingInfo, i_resizedArea);
				CDtAnnotationUndoRedoCommandResult commandResult =
					command.Do(null) as CDtAnnotationUndoRedoCommandResult;
				if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
				{
					viewModelList = commandResult.UpdateAnnotationInfoList;
					m_undoRedoManager.AddCommand(command);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				m_selectionManager.UnSelectAll(true);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "ResizePopup",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// 注釈を削除する
		/// </summary>
		/// <param name="i_pageNumber">ページINDEX</param>
		/// <param name="i_deleteAnnotationIDList">削除対象の注釈IDリスト</param>
		/// <param name="i_isGroupDelete">グループ時の削除操作かどうか(グループ削除時=True)</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> DeleteAnnotation(int i_pageNumber, IList<uint> i_deleteAnnotationIDList, bool i_isGroupDelete)
		{
			IList<CDtAbstractAnnotationInfo> result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".DeleteAnnotation",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					new object[] { i_pageNumber, i_deleteAnnotationIDList, i_isGroupDelete });
				
				// A null or empty ID list does nothing and returns null.
				if (i_deleteAnnotationIDList != null)
				{
					if (0 < i_deleteAnnotationIDList.Count)
					{
						CDtDeleteAnnotationCommand command = new CDtDeleteAnnotationCommand(
							CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_pageNumber,
							i_deleteAnnotationIDList, i_isGroupDelete);
						CDtAnnotationUndoRedoCommandResult commandResult =
							command.Do(null) as CDtAnnotationUndoRedoCommandResult;
						// Success here is judged by SelectedAnnotationInfoList, not by
						// UpdateAnnotationInfoList as in most other edits, and that list is what
						// the caller receives.
						if (commandResult != null && commandResult.SelectedAnnotationInfoList != null)
						{
							result = commandResult.SelectedAnnotationInfoList;
							m_undoRedoManager.AddCommand(command);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".DeleteAnnotation",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

		/// <summary>
		/// 選択しているtemporary サインを削除する
		/// </summary>
		/// <param name="i_pageNumber">対象ページ格納位置INDEX</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> DeleteTemporaryESeal(int i_pageNumber)
		{
			IList<CDtAbstractAnnotationInfo> viewModelList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".DeleteTemporaryESeal",
					"Argument1 = {0}", new object[] { i_pageNumber });

				//削除可能な選択中の注釈IDリストを収集
				IList<uint> deleteList = getSelectedTargetData(DtAnnotationCapabilities.Delete);
				// The IDs come from the whole selection filtered by the Delete capability, and
				// eligible groups contribute all their child IDs.
				if (deleteList != null)
				{
					if (0 < deleteList.Count)
					{
						// The deletion runs in signature mode and is never treated as a group
						// delete. Like DeleteAnnotation, it succeeds only when a
						// SelectedAnnotationInfoList comes back.
						CDtDeleteAnnotationCommand command = new CDtDeleteAnnotationCommand(
							CDtDefines.SIGNATURE_MODE_KEY, m_documentViewModel, m_pdfModelFacade,
							i_pageNumber, deleteList, false);
						CDtAnnotationUndoRedoCommandResult commandResult =
							command.Do(null) as CDtAnnotationUndoRedoCommandResult;
						if (commandResult != null && commandResult.SelectedAnnotationInfoList != null)
						{
							viewModelList = commandResult.SelectedAnnotationInfoList;
							m_undoRedoManager.AddCommand(command);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".DeleteTemporaryESeal",
					"Return = {0}", new object[] { viewModelList });
			}

			return viewModelList;
		}

		/// <summary>
		/// 直押し認印を削除する
		/// </summary>
		/// <param name="i_pageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_deleteImmediatelyESealID">削除する直押し認印のID</param>
		internal void DeleteImmediatelyESeal(int i_pageNumber, uint i_deleteImmediatelyESealID)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".DeleteImmediatelyESeal",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_pageNumber, i_deleteImmediatelyESealID });

				// This goes straight to the model facade without a command. Nothing is added to
				// the undo/redo history and nothing is returned.
				m_pdfModelFacade.DeleteImmediatelySignature(i_pageNumber, i_deleteImmediatelyESealID);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".DeleteImmediatelyESeal", null);
			}
		}

		/// <summary>
		/// 選択中の注釈をグループ化する
		/// </summary>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> CreateAnnotationGroup(int i_targetPageNumber)
		{
			IList<CDtAbstractAnnotationInfo> abstractAnnotationInfoList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CreateAnnotationGroup",
					"Argument1 = {0}", new object[] { i_targetPageNumber });

				//注釈ID：作成するGroup
				IList<CDtAbstractAnnotationViewModel> annotationVMList = m_selectionManager.GetSelectedAnnotations(false);
				// The selected annotations are filtered by the CreateGroup capability.
				List<uint> targetList = new List<uint>();

				//選択中の注釈からCreate可能なIDを収集する
				foreach (CDtAbstractAnnotationViewModel annoViewModel in annotationVMList)
				{
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(annoViewModel,
						DtAnnotationCapabilities.CreateGroup))
					{
						targetList.Add(annoViewModel.ID);
					}
				}

				//選択中のグループからCreate可能なIDを収集する
				foreach (CDtAnnotationGroupViewModel groupViewModel in m_selectionManager.GetSelectedGroups(true))
				{
					if (CDtAnnotationUIUtility.CheckGroupCapability(groupViewModel, DtAnnotationCapabilities.CreateGroup))
					{
						// An eligible selected group contributes every child ID. The target list
						// can therefore mix loose annotation IDs with the children of several
						// groups.
						targetList.AddRange(groupViewModel.GetChildIDList());
					}
				}

				// With no eligible IDs, no command runs and null is returned.
				if (0 < targetList.Count)
				{
					CDtCreateAnnotationGroupCommand command = new CDtCreateAnnotationGroupCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber,
						targetList);
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						abstractAnnotationInfoList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CreateAnnotationGroup",
					"Return = {0}", new object[] { abstractAnnotationInfoList });
			}

			return abstractAnnotationInfoList;
		}

		/// <summary>
		/// 選択中の注釈のグループ化を解除する
		/// </summary>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> CancelAnnotationGroup(int i_targetPageNumber)
		{
			IList<CDtAbstractAnnotationInfo> abstractAnnotationInfoList = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "CancelAnnotationGroup",
					"Argument1 = {0}", new object[] { i_targetPageNumber });

				IList<CDtAbstractAnnotationViewModel> annotationVMList = m_selectionManager.GetSelectedAnnotations(false);
				// The same gathering as CreateAnnotationGroup, but filtered by the CancelGroup
				// capability.
				List<uint> targetList = new List<uint>();

				//選択中の注釈からCancel可能なIDを収集する
				foreach (CDtAbstractAnnotationViewModel annoViewModel in annotationVMList)
				{
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(annoViewModel,
						DtAnnotationCapabilities.CancelGroup))
					{
						targetList.Add(annoViewModel.ID);
					}
				}

				//選択中のグループからCancel可能なIDを収集する
				foreach (CDtAnnotationGroupViewModel groupViewModel in m_selectionManager.GetSelectedGroups(true))
				{
					if (CDtAnnotationUIUtility.CheckGroupCapability(groupViewModel, DtAnnotationCapabilities.CancelGroup))
					{
						// An eligible group contributes all its child IDs, so the cancel command
						// receives member IDs rather than group IDs.
						targetList.AddRange(groupViewModel.GetChildIDList());
					}
				}

				if (0 < targetList.Count)
				{
					CDtCancelAnnotationGroupCommand command = new CDtCancelAnnotationGroupCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber,
						targetList);
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						abstractAnnotationInfoList = commandResult.UpdateAnnotationInfoList;
						//Undo機能上の動作制御（Undo実施が可能になる）
						m_undoRedoManager.AddCommand(command);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "CancelAnnotationGroup",
					"Return = {0}", new object[] { abstractAnnotationInfoList });
			}

			return abstractAnnotationInfoList;
		}

		/// <summary>
		/// 選択中の注釈の重なり順序を変更する
		/// </summary>
		/// <param name="i_changeOrderType">変更順序種別</param>
		/// <param name="i_errorCode">対象無し時のエラーコード</param>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <param name="i_selectedDrawingInfoInGroup">グループ内選択中の情報</param>
		/// <returns>レイアウト情報リスト</returns>
		internal IList<CDtAbstractAnnotationInfo> ChangeAnnotationOrder(OrderType i_changeOrderType, string i_errorCode,
			int i_targetPageNumber, IList<CDtAbstractAnnotationDrawingInfo> i_selectedDrawingInfoInGroup)
		{
			IList<CDtAbstractAnnotationInfo> abstractAnnotationInfoList = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "ChangeAnnotationOrder",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
					new object[] { i_changeOrderType, i_errorCode, i_targetPageNumber, i_selectedDrawingInfoInGroup });

				//フォームフィールド以外
				IList<CDtAbstractAnnotationViewModel> annotationVMList = m_selectionManager.GetSelectedAnnotations(false)
					.Where(annotation => annotation.AnnotationType != AnnotationTypes.FormField).ToList();
				// Form fields are dropped before anything else. When only form fields are selected
				// and nothing is chosen inside a group, the method does no work and returns null.
				// i_errorCode is only logged.
				IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList =
					annotationVMList.Select(annotation => annotation.GetAnnotationDrawingInfo()).ToList();

				// Work starts when either loose non-form-field annotations or drawings selected
				// inside a group exist.
				if (0 < drawingInfoList.Count || (i_selectedDrawingInfoInGroup != null && 0 < i_selectedDrawingInfoInGroup.Count))
				{
					//ID情報を「選択する注釈対象」へ詰める
					IList<uint> targetList = new List<uint>();
					if (drawingInfoList != null)
					{
						foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in drawingInfoList)
						{
							targetList.Add(drawingInfo.ID);
						}
					}
					IList<CDtAbstractAnnotationDrawingInfo> refCenternlist = new List<CDtAbstractAnnotationDrawingInfo>(drawingInfoList);

					//グループ内の情報を「選択する注釈対象」へ詰める
					IList<CDtPDFGroupInfo> groupInfoList = new List<CDtPDFGroupInfo>();
					if (i_selectedDrawingInfoInGroup != null)
					{
						foreach (CDtAbstractAnnotationDrawingInfo selectedDrawingInGroup in i_selectedDrawingInfoInGroup)
						{
							if (selectedDrawingInGroup.GroupInfo != null)
							{
								refCenternlist.Add(selectedDrawingInGroup);

								CDtPDFGroupInfo groupInfo = null;
								// Consecutive in-group drawings with the same group ID share one
								// entry, and a new entry starts whenever the ID changes. Example:
								// group IDs A, A, B, A for drawings 1, 2, 3, 4 give three entries:
								// A{1, 2}, B{3}, A{4}.
								int backIndex = groupInfoList.Count - 1;
								if (0 <= backIndex)
								{
									groupInfo = groupInfoList[backIndex];
									if (groupInfo.ID == selectedDrawingInGroup.GroupInfo.ID)
									{
										groupInfo.IDList.Add(selectedDrawingInGroup.ID);
									}
									else
									{
										groupInfo = null;
									}
								}
								if (groupInfo == null)
								{
									// Each entry is a new CDtPDFGroupInfo that holds only the
									// selected members of that run, not the whole group.
									groupInfo = new CDtPDFGroupInfo(selectedDrawingInGroup.GroupInfo.ID, new List<uint>() { selectedDrawingInGroup.ID });
									groupInfoList.Add(groupInfo);
								}
							}
						}
					}
					//重なり順変更の対象となる単独注釈のID
					IList<uint> groupTargetList = annotationVMList.Where(annotation => annotation.AnnotationType != AnnotationTypes.FormField)
						.Select(annotation => annotation.ID).ToList();

					//重なり順変更を実行する
					CDtSetAnnotationOrderCommand command = new CDtSetAnnotationOrderCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade,
						i_targetPageNumber, groupTargetList, groupInfoList, i_changeOrderType);
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;
					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						abstractAnnotationInfoList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "ChangeAnnotationOrder",
					"Return = {0}", new object[] { abstractAnnotationInfoList });
			}

			return abstractAnnotationInfoList;
		}
		#endregion イベント処理

		#region プラグインからのアクセス用パブリックメソッド
		/// <summary>
		/// 貼り付け対象のデータフォーマット取得
		/// </summary>
		/// <returns>注釈貼り付けのデータフォーマット</returns>
		internal DtHandlingDataFormats GetHandlingFormat()
		{
			// Returns the data format that the clipboard data manager reports for pasting.
			return m_clipDataManager.GetHandlingFormat();
		}

		/// <summary>
		/// ハンドル取得する
		/// </summary>
		/// <param name="i_formats">ハンドル種別</param>
		/// <returns>注釈貼り付け情報</returns>
		internal object GetHandlingData(DtHandlingDataFormats i_formats)
		{
			// Passes the request straight to the clipboard data manager without logging.
			return m_clipDataManager.GetHandlingData(i_formats);
		}

		/// <summary>
		/// 選択中の注釈の配置処理を行う
		/// </summary>
		/// <param name="i_changeAlignmentType">変更配置種別</param>
		/// <param name="i_targetPageNumber">対象ページ格納位置INDEX</param>
		/// <returns>レイアウト情報リスト</returns>
		internal CDtAnnotationEditResult ChangeAnnotationAlignment(DtAnnotationAlignment i_changeAlignmentType, int i_targetPageNumber)
		{
			CDtAnnotationEditResult result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "ChangeAnnotationAlignment",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_changeAlignmentType, i_targetPageNumber });

				//選択中の注釈
				IList<CDtAbstractAnnotationViewModel> selectedViewModelList = m_selectionManager.GetSelectedAnnotations(false);

				//移動可能な注釈のみ
				IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList =
					selectedViewModelList.Where(annotation => annotation.IsMovable)
					.Select(annotation => annotation.GetAnnotationDrawingInfo()).ToList();
				// Groups take part only when at least one is selected and the selection is not
				// inside a group. Otherwise selectedGroupVMList stays an empty list and
				// groupedDrawInfoList stays null.
				IList<CDtAnnotationGroupViewModel> selectedGroupVMList = new List<CDtAnnotationGroupViewModel>();
				List<CDtAbstractAnnotationDrawingInfo> groupedDrawInfoList = null;
				int groupCount = m_selectionManager.GetSelectedGroupCount();
				bool isGroupInnerSelect = m_selectionManager.IsGroupInnerSelect();
				//グループの配置をするかどうかの確認
				if (0 < groupCount && !isGroupInnerSelect)
				{
					selectedGroupVMList = m_selectionManager.GetSelectedGroups(false);
					groupedDrawInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
					foreach (CDtAnnotationGroupViewModel viewModel in selectedGroupVMList)
					{
						groupedDrawInfoList.AddRange(viewModel.GetChildDrawingInfoList());
					}
				}

				if (0 < drawingInfoList.Count || (groupedDrawInfoList != null && 0 < groupedDrawInfoList.Count))
				{
					// The alignment line is computed from the bounding box of loose and grouped
					// drawings together, so both share one reference edge or centre. Loose
					// drawings count only if movable, while group members count whatever their
					// group's movability.
					List<CDtAbstractAnnotationDrawingInfo> pageRectDrawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>(drawingInfoList);
					if (groupedDrawInfoList != null)
					{
						pageRectDrawingInfoList.AddRange(groupedDrawInfoList);
					}

					// Each loose drawing's offset below is the distance from its own edge or
					// centre to this point along the chosen axis.
					Point alignmentPoint = getAlignmentPoint(
						i_targetPageNumber, pageRectDrawingInfoList, i_changeAlignmentType);

					IList<uint> targetList = new List<uint>();
					IList<Point> pointList = new List<Point>();

					//移動する注釈を列挙し処理する
					foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in drawingInfoList)
					{
						//注釈Rect
						Rect annotationRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
						//注釈のoffset位置を測定する
						Point offsetPoint = getAnnotationOffsetToAlignmentLine(i_changeAlignmentType, annotationRect, alignmentPoint);
						//targetList:注釈のIDを追加する
						targetList.Add(drawingInfo.ID);
						//pointList:注釈のX,Y(移動距離値)を追加する
						pointList.Add(offsetPoint);
					}

					IList<CDtGroupInfo> groupInfoList = new List<CDtGroupInfo>();
					IList<Point> groupedPointList = new List<Point>();

					if (groupedDrawInfoList != null)
					{
						//移動するグループを列挙し処理する
						foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in groupedDrawInfoList)
						{
							if (drawingInfo.GroupInfo != null)
							{
								CDtGroupInfo targetInfo = null;
								//drawingInfoで同じグループが連続していることを利用する
								int backIndex = groupInfoList.Count - 1;
								// Consecutive drawings of the same group are folded into the last
								// entry, and a change of group ID starts a new entry.
								if (0 <= backIndex)
								{
									targetInfo = groupInfoList[backIndex];
									if (targetInfo.ID == drawingInfo.GroupInfo.ID)
									{
										targetInfo.IDList.Add(drawingInfo.ID);
									}
									else
									{
										targetInfo = null;
									}
								}

								if (targetInfo == null)
								{
									// A new entry is the drawing's own GroupInfo object. Each
									// group's offset is then taken from that GroupInfo's own X, Y,
									// Width and Height, not from its members' drawings.
									groupInfoList.Add(drawingInfo.GroupInfo);
								}
							}
						}

						for (int groupIndex = 0; groupIndex < groupInfoList.Count; groupIndex++)
						{
							//グループRect
							Rect groupRect = new Rect(groupInfoList[groupIndex].X, groupInfoList[groupIndex].Y, groupInfoList[groupIndex].Width, groupInfoList[groupIndex].Height);
							//グループのoffset位置を測定する
							Point groupPoint = getAnnotationOffsetToAlignmentLine(i_changeAlignmentType, groupRect, alignmentPoint);
							//groupedPointList:グループのX,Y(移動距離値)を追加する
							groupedPointList.Add(groupPoint);
						}
					}

					//編集用のコマンドの設定
					CDtSetAnnotationAlignmentCommand command = new CDtSetAnnotationAlignmentCommand(
						CDtDefines.ANNOTATION_MODE_KEY, m_documentViewModel, m_pdfModelFacade, i_targetPageNumber, targetList, pointList,
						groupInfoList, groupedPointList);

					//EditResultに格納する値を取得
					CDtAnnotationUndoRedoCommandResult commandResult =
						command.Do(null) as CDtAnnotationUndoRedoCommandResult;

					// The command moves loose annotations by pointList and groups by
					// groupedPointList, index for index. The step is recorded only when an update
					// list comes back.
					IList<CDtAbstractAnnotationInfo> editedAnnotationInfoList = null;

					if (commandResult != null && commandResult.UpdateAnnotationInfoList != null)
					{
						editedAnnotationInfoList = commandResult.UpdateAnnotationInfoList;
						m_undoRedoManager.AddCommand(command);
					}

					//編集結果を作成する
					if (editedAnnotationInfoList != null)
					{
						// The result is built by running getMovableTargetData again on the full
						// selection. That helper also calls RemoveAnnotationGroupMovingViews for
						// each movable group. When the command gave no update list, null is
						// returned.
						result = getAnnotationAlignmentResult(selectedViewModelList,
							selectedGroupVMList, editedAnnotationInfoList);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "ChangeAnnotationAlignment",
					"Return = {0}", new object[] { result });
			}

			return result;
		}
		#endregion プラグインからのアクセス用パブリックメソッド

		#region イベント処理補助用メソッド

		/// <summary>
		/// 注釈編集結果を返す
		/// </summary>
		/// <param name="resizedAnnotationInfoList">リサイズが完了した注釈GUIデータ</param>
		/// <param name="selectedDrawingInfoList">リサイズ実行時に選択していた注釈GUIデータ</param>
		/// <returns>注釈編集結果</returns>
		private CDtAnnotationEditResult resizeAnnotationEditResult(IList<CDtAbstractAnnotationInfo> resizedAnnotationInfoList,
			IList<CDtAbstractAnnotationDrawingInfo> selectedDrawingInfoList)
		{
			CDtAnnotationEditResult result = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".resizeAnnotationEditResult",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { resizedAnnotationInfoList, selectedDrawingInfoList });

				//描画情報の編集を行うモードを設定
				DtGroupDrawingMode refreshMode = DtGroupDrawingMode.Group;
				// Group mode is used unless the selection is inside a group.
				if (m_selectionManager.IsGroupInnerSelect())
				{
					refreshMode = DtGroupDrawingMode.GroupInnerSelect;
				}

				//Resize処理を行った注釈のID(Annotation)
				IList<uint> resizedID = resizedAnnotationInfoList.Cast<CDtAbstractAnnotationInfo>()
					.Select(annotation => annotation.AnnotationID).ToList();

				//Resize処理を行っていない注釈対象を収集する
				IList<uint> selectedAllIDs = new List<uint>();
				IList<CDtAbstractAnnotationDrawingInfo> selectedAllDrawInfo = new List<CDtAbstractAnnotationDrawingInfo>();
				foreach(CDtAbstractAnnotationDrawingInfo drawingInfo in selectedDrawingInfoList)
				{
					// Example: the selected drawings have IDs 5, 6 and 7 and the model returned 6
					// as resized. Then selectedAllIDs is [5, 6, 7] and selectedAllDrawInfo holds
					// the drawings of 5 and 7. With an empty resized list, as in the out-of-page
					// fallback, every selected drawing lands in selectedAllDrawInfo.
					if (!resizedID.Contains(drawingInfo.ID))
					{
						selectedAllDrawInfo.Add(drawingInfo);
					}
					//全選択Idを詰める
					selectedAllIDs.Add(drawingInfo.ID);
				}

				//更新系返却とし、注釈編集結果を返す
				result = new CDtAnnotationEditResult(null, refreshMode, selectedAllIDs,
					resizedAnnotationInfoList, selectedAllDrawInfo);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".resizeAnnotationEditResult",
					"Return = {0}", new object[] { result });
			}

			return result;
		}

        /// <summary>
        /// Passed to text-related commands as their exception callback. It only raises the flag and
        /// returns true, and the warning and the veto on recording come later in endTextEdit.
        /// </summary>
        private bool editTextExceptionHandler(Exception i_ex)
        {
			m_callEditTextExceptionHandler = true;
            return true;
        }

		/// <summary>
		/// Must be called before a guarded command runs, so that only that command's reports are
		/// seen by endTextEdit.
		/// </summary>
		private void beginTextEdit()
		{
			m_callEditTextExceptionHandler = false;
		}

		/// <summary>
		/// Returns false, clears the flag and shows the vertical-text warning when
		/// editTextExceptionHandler fired since the last beginTextEdit. Otherwise it returns true
		/// and shows nothing.
		/// </summary>
		private bool endTextEdit()
		{
			bool result = true;
			if (m_callEditTextExceptionHandler)
			{
				result = false;
				m_callEditTextExceptionHandler = false;
				CDtShowMessageBox.ShowMessageBox(CDtEditorAnnotationMessageDefine.MG_ANO_0112, CDtEditorAnnotationMessageDefine.WANO31004);
			}
			return result;
		}

		/// <summary>
		/// 選択中注釈データ群から、移動対象となる注釈リストを返す
		/// グループが選択されていた場合は、グループ対象となっている注釈リストを返す
		/// 移動対象となる注釈リストは、ロックをしていない注釈を示す
		/// </summary>
		/// <param name="i_annotationVMList">注釈のビューモデルリスト</param>
		/// <param name="i_groupVMList">グループのビューモデルリスト</param>
		private CDtSelectedData getMovableTargetData(IList<CDtAbstractAnnotationViewModel> i_annotationVMList,
			IList<CDtAnnotationGroupViewModel> i_groupVMList)
		{
			CDtSelectedData selectedData = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "getMovableTargetData",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_annotationVMList, i_groupVMList });

				//収集データ
				selectedData = new CDtSelectedData();

				//ロックをしていなければ移動対象
				//注釈のID
				IList<uint> movableAnnotationList = new List<uint>();
				IList<CDtAbstractAnnotationDrawingInfo> unMovableDrawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
				// Once any movable annotation belongs to a group, isBelongsToGroup becomes true
				// and stays true for the rest of the loop.
				bool isBelongsToGroup = false;
				foreach (CDtAbstractAnnotationViewModel viewModel in i_annotationVMList)
				{
					//注釈がロックをしていなければ移動対象
					if (viewModel.IsMovable)
					{
						movableAnnotationList.Add(viewModel.ID);
						if (!isBelongsToGroup)
						{
							isBelongsToGroup = viewModel.BelongsToGroup;
						}

					}
					else
					{
						// An unmovable annotation is returned through its drawing info, so the
						// caller can pass it back unchanged.
						CDtAbstractAnnotationDrawingInfo drawingInfo = viewModel.GetAnnotationDrawingInfo();
						unMovableDrawingInfoList.Add(drawingInfo);
					}
				}

				//グループ情報
				IList<CDtGroupInfo> groupInfoList = new List<CDtGroupInfo>();
				foreach (CDtAnnotationGroupViewModel groupViewModel in i_groupVMList)
				{
					//グループが移動可能かの確認
					if (groupViewModel.IsMovable)
					{
						// Gathering removes each movable group's moving views from the selection
						// manager as a side effect, before any command runs, and does so in every
						// caller: MoveAnnotation, both DuplicateAnnotation overloads and
						// getAnnotationAlignmentResult.
						m_selectionManager.RemoveAnnotationGroupMovingViews(groupViewModel);
						groupInfoList.Add(groupViewModel.GetGroupInfo());
					}
					else
					{
						// An unmovable group contributes all its children as unmovable drawings,
						// and a null child list is skipped.
						IList<CDtAbstractAnnotationDrawingInfo> innerDrawingInfoList = groupViewModel.GetChildDrawingInfoList();
						if (innerDrawingInfoList != null)
						{
							foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in innerDrawingInfoList)
							{
								unMovableDrawingInfoList.Add(drawingInfo);
							}
						}
					}
				}

				// The default instance created above is only what gets logged if gathering throws.
				// On success it is replaced by one holding the collected lists.
				selectedData = new CDtSelectedData(movableAnnotationList, groupInfoList, unMovableDrawingInfoList, isBelongsToGroup);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "getMovableTargetData",
					"Return = {0}", new object[] { selectedData });
			}

			return selectedData;
		}

		/// <summary>
		/// 選択中の注釈を取得する
		/// </summary>
		/// <param name="i_checkCapabilities">取得するか判定する機能一覧</param>
		/// <returns>選択中の注釈IDの一覧</returns>
		private IList<uint> getSelectedTargetData(DtAnnotationCapabilities i_checkCapabilities)
		{
			List<uint> resultList = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "getSelectedTargetData",
					"Argument1 = {0}", new object[] { i_checkCapabilities });

				// Annotations and groups are both filtered by i_checkCapabilities. An eligible
				// group contributes all its child IDs, so the result can hold more IDs than there
				// are selected items.
				resultList = new List<uint>();
				//選択中の注釈を取得
				IList<CDtAbstractAnnotationViewModel> annotationViewModelList = m_selectionManager.GetSelectedAnnotations(false);
				//選択中のグループを取得
				IList<CDtAnnotationGroupViewModel> groupViewModelList =
					m_selectionManager.GetSelectedGroups(true);
				//グループと合わせて収集する
				foreach (CDtAbstractAnnotationViewModel annotationViewModel in annotationViewModelList)
				{
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(annotationViewModel, i_checkCapabilities))
					{
						resultList.Add(annotationViewModel.ID);
					}
				}
				foreach (CDtAnnotationGroupViewModel groupViewModel in groupViewModelList)
				{
					if (CDtAnnotationUIUtility.CheckGroupCapability(groupViewModel, i_checkCapabilities))
					{
						IList<uint> annotationIDList = groupViewModel.GetChildIDList();
						resultList.AddRange(annotationIDList);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "getSelectedTargetData",
					"Return = {0}", new object[] { resultList });
			}

			return resultList;
		}

		/// <summary>
		/// 選択中の注釈を取得する
		/// </summary>
		/// <param name="i_checkCapabilities">取得するか判定する機能一覧</param>
		/// <returns>選択中の注釈描画情報の一覧</returns>
		private IList<CDtAbstractAnnotationDrawingInfo> getSelectedTargetDrawingInfo(DtAnnotationCapabilities i_checkCapabilities)
		{
			List<CDtAbstractAnnotationDrawingInfo> resultList = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + "getSelectedTargetDrawingInfo",
					"Argument1 = {0}", new object[] { i_checkCapabilities });

				// This is the drawing-info version of getSelectedTargetData, with the same
				// filtering and the same expansion of eligible groups into their children. The
				// resize methods call it with DtAnnotationCapabilities.None.
				resultList = new List<CDtAbstractAnnotationDrawingInfo>();
				//選択中の注釈を取得
				IList<CDtAbstractAnnotationViewModel> annotationViewModelList = m_selectionManager.GetSelectedAnnotations(false);
				//選択中のグループを取得
				IList<CDtAnnotationGroupViewModel> groupViewModelList = m_selectionManager.GetSelectedGroups(true);
				//グループと合わせて収集する
				foreach (CDtAbstractAnnotationViewModel annotationViewModel in annotationViewModelList)
				{
					if (CDtAnnotationUIUtility.CheckAnnotationCapability(annotationViewModel, i_checkCapabilities))
					{
						CDtAbstractAnnotationDrawingInfo drawingInfo = annotationViewModel.GetAnnotationDrawingInfo();
						resultList.Add(drawingInfo);
					}
				}
				foreach (CDtAnnotationGroupViewModel groupViewModel in groupViewModelList)
				{
					if (CDtAnnotationUIUtility.CheckGroupCapability(groupViewModel, i_checkCapabilities))
					{
						IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = groupViewModel.GetChildDrawingInfoList();
						resultList.AddRange(drawingInfoList);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + "getSelectedTargetDrawingInfo",
					"Return = {0}", new object[] { resultList });
			}

			return resultList;
		}

		/// <summary>
		/// 回転を加味したクロップボックスのページRect値を返す
		/// </summary>
		/// <param name="i_pageNumber">目的ページのINDEX</param>
		/// <returns>ページRect値</returns>
		private Rect getUIPageRect(int i_pageNumber)
		{
			Rect rect = Rect.Empty;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".getUIPageRect",
					"Argument1 = {0}", new object[] { i_pageNumber });

				// Asks the model for the crop box with the page rotation applied. The result is
				// used as the page bounds when text editing starts.
				rect = m_pdfModelFacade.GetCropBoxAddedRotatePx(i_pageNumber);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".getUIPageRect",
					"Return = {0}", new object[] { rect });
			}

			return rect;
		}

		/// <summary>
		/// 配置する座標を返す
		/// </summary>
		/// <param name="i_targetPageNumber">ページナンバー</param>
		/// <param name="i_updateAnnotationDrawingInfoList">GUI描画配置情報リスト</param>
		/// <param name="i_changeAlignmentType">配置方針</param>
		/// <returns>配置する座標(GUI位置換算)</returns>
		private Point getAlignmentPoint(int i_targetPageNumber,
			IList<CDtAbstractAnnotationDrawingInfo> i_updateAnnotationDrawingInfoList, DtAnnotationAlignment i_changeAlignmentType)

		{
			//描画情報リスト全体を囲む領域
			Rect drawingAreaYMax = Rect.Empty;
			//各注釈の領域
			List<Rect> drawings = null;
			// WPF Rect.Union on an empty rectangle takes over the other rectangle, so starting
			// from Rect.Empty gives the bounding box of all drawings. Example: (10, 20, 30, 40)
			// and (100, 50, 20, 10) give a box from X 10 to 120 and from Y 20 to 60.
			if (i_updateAnnotationDrawingInfoList != null)
			{
				drawings = i_updateAnnotationDrawingInfoList
					.Select(annotation => new Rect(annotation.X, annotation.Y, annotation.Width, annotation.Height)).ToList();
				if (0 < drawings.Count)
				{
					for (int index = 0; index < drawings.Count; index++)
					{
						drawingAreaYMax.Union(drawings[index]);
					}
				}

			}

			//配置方針に合わせた座標を求める
			Point addRectRatio = new Point();
			// Only the coordinate on the chosen axis is set, and the other stays 0. With the box
			// above, Left gives X 10, HorizontalCenter gives 10 + 110 / 2 = 65, Right gives 120,
			// Top gives Y 20, VerticalCenter gives 40 and Bottom gives 60.
			switch (i_changeAlignmentType)
			{
				case DtAnnotationAlignment.Left:
					addRectRatio.X = drawingAreaYMax.Left;
					break;
				case DtAnnotationAlignment.HorizontalCenter:
					addRectRatio.X = drawingAreaYMax.Left + drawingAreaYMax.Width / 2;
					break;
				case DtAnnotationAlignment.Right:
					addRectRatio.X = drawingAreaYMax.Right;
					break;
				case DtAnnotationAlignment.Top:
					addRectRatio.Y = drawingAreaYMax.Top;
					break;
				case DtAnnotationAlignment.VerticalCenter:
					addRectRatio.Y = drawingAreaYMax.Top + drawingAreaYMax.Height / 2;
					break;
				case DtAnnotationAlignment.Bottom:
					addRectRatio.Y = drawingAreaYMax.Bottom;
					break;
			}

			//ページRect値
			Rect pageRect = m_pdfModelFacade.GetUIPageRect(i_targetPageNumber);

			//全て直線・折れ線注釈の場合は、ページ領域を拡張する
			if (i_updateAnnotationDrawingInfoList.All(a =>
				a.AnnotationType == AnnotationTypes.Line || a.AnnotationType == AnnotationTypes.Polyline))
			{
				double minWidth = drawings.Min(a => a.Width);
				double minHeight = drawings.Min(a => a.Height);
				double inflationWidthRatio = 0;
				double inflationHeightRatio = 0;
				switch (i_changeAlignmentType)
				{
					case DtAnnotationAlignment.Left:
					case DtAnnotationAlignment.Right:
						inflationWidthRatio = minWidth;
						break;
					case DtAnnotationAlignment.HorizontalCenter:
						inflationWidthRatio = minWidth / 2;
						break;
					case DtAnnotationAlignment.Top:
					case DtAnnotationAlignment.Bottom:
						inflationHeightRatio = minHeight;
						break;
					case DtAnnotationAlignment.VerticalCenter:
						inflationHeightRatio = minHeight / 2;
						break;
				}
				pageRect.Inflate(inflationWidthRatio, inflationHeightRatio);
			}

			// Only a point outside the page, possibly enlarged, is moved. Rect.Contains counts
			// points on the edge as inside.
			if (!pageRect.Contains(addRectRatio))
			{
				addRectRatio = adjustAlignmentPointInnerRect(i_changeAlignmentType, addRectRatio, pageRect);
			}
			return addRectRatio;
		}

		/// <summary>
		/// 配置作成時、ページRect内に座標を内部に収める
		/// </summary>
		/// <param name="i_changeAlignmentType">対象変更配置種別</param>
		/// <param name="i_alignmentPoint">アライメントポイント</param>
		/// <param name="i_pageRect">ページRect値</param>
		/// <returns>ページRect内に収めた座標</returns>
		private static Point adjustAlignmentPointInnerRect(DtAnnotationAlignment i_changeAlignmentType,
			Point i_alignmentPoint, Rect i_pageRect)
		{
			// Each axis is clamped to the page edge it crossed. Example: Right alignment with X
			// left of the page gives X = Left + 2, and Left alignment with X past the right edge
			// gives X = Right − 2. Other types are clamped exactly to the edge.
			double X = i_alignmentPoint.X;
			double Y = i_alignmentPoint.Y;
			//端に配置した注釈がページ外にならないよう、配置方針によりオフセット2を加える

			//X軸を収める
			if (i_alignmentPoint.X < i_pageRect.Left)
			{
				X = i_pageRect.Left;
				if (i_changeAlignmentType == DtAnnotationAlignment.Right)
				{
					X = X + 2;
				}
			}
			else if (i_pageRect.Right < i_alignmentPoint.X)
			{
				X = i_pageRect.Right;
				if (i_changeAlignmentType == DtAnnotationAlignment.Left)
				{
					X = X - 2;
				}
			}

			//Y軸を収める
			if (i_alignmentPoint.Y < i_pageRect.Top)
			{
				Y = i_pageRect.Top;
				if (i_changeAlignmentType == DtAnnotationAlignment.Bottom)
				{
					Y = Y + 2;
				}
			}
			else if (i_pageRect.Bottom < i_alignmentPoint.Y)
			{
				Y = i_pageRect.Bottom;
				if (i_changeAlignmentType == DtAnnotationAlignment.Top)
				{
					Y = Y - 2;
				}
			}

			return new Point(X, Y);
		}

		/// <summary>
		/// 配置をする指定アライメント(指定線)に配置する為の移動距離を返す
		/// </summary>
		/// <param name="i_changeAlignmentType">配置方針</param>
		/// <param name="i_annotationRect">GUI描画領域(注釈GUIデータから作成したRect値)</param>
		/// <param name="i_alignmentPoint">移動後の座標</param>
		/// <returns>注釈の移動距離</returns>
		private static Point getAnnotationOffsetToAlignmentLine(DtAnnotationAlignment i_changeAlignmentType,
			Rect i_annotationRect, Point i_alignmentPoint)
		{
			double baseX = 0;
			double baseY = 0;
			// The base is the point of the rectangle that must land on the alignment line: its
			// left edge, centre or right edge for horizontal types, and its top, centre or bottom
			// for vertical types.
			switch (i_changeAlignmentType)
			{
				case DtAnnotationAlignment.Left:
					baseX = i_annotationRect.X;
					break;
				case DtAnnotationAlignment.HorizontalCenter:
					baseX = i_annotationRect.X + i_annotationRect.Width / 2;
					break;
				case DtAnnotationAlignment.Right:
					baseX = i_annotationRect.X + i_annotationRect.Width;
					break;
				case DtAnnotationAlignment.Top:
					baseY = i_annotationRect.Y;
					break;
				case DtAnnotationAlignment.VerticalCenter:
					baseY = i_annotationRect.Y + i_annotationRect.Height / 2;
					break;
				case DtAnnotationAlignment.Bottom:
					baseY = i_annotationRect.Y + i_annotationRect.Height;
					break;
			}

			// Example: Right alignment with a rectangle at X 10 and width 30 gives baseX 40, and
			// an alignment X of 120 gives an X offset of 80. The base on the other axis stays 0,
			// so that component equals the alignment point's own coordinate on that axis.
			return new Point()
			{
				X = i_alignmentPoint.X - baseX,
				Y = i_alignmentPoint.Y - baseY
			};
		}

		/// <summary>
		/// 配置処理の編集対象結果を返却する
		/// </summary>
		/// <param name="i_annotationVMList">選択中の注釈のビューモデルリスト</param>
		/// <param name="i_groupVMList">選択中のグループのビューモデルリスト</param>
		/// <param name="i_editedAnnotationInfoList">編集後の注釈情報リスト</param>
		private CDtAnnotationEditResult getAnnotationAlignmentResult(
			IList<CDtAbstractAnnotationViewModel> i_annotationVMList, IList<CDtAnnotationGroupViewModel> i_groupVMList,
			IList<CDtAbstractAnnotationInfo> i_editedAnnotationInfoList)
		{
			// The movable and unmovable split is worked out again from the selection as it stands
			// after the command, and the draw mode comes from it the same way as in
			// MoveAnnotation.
			CDtSelectedData selectedData = getMovableTargetData(i_annotationVMList, i_groupVMList);
			DtGroupDrawingMode refreshMode = CDtAnnotationUIUtility.GetGroupDrawingMode(selectedData.IsBelongsToGroup, selectedData.GroupInfoList);
			return new CDtAnnotationEditResult(selectedData.GroupInfoList, refreshMode,
				selectedData.MovableAnnotationIDs, i_editedAnnotationInfoList, selectedData.UnMovableDrawingInfoList);
		}
		#endregion イベント処理補助用メソッド

		#region 内部クラス
		/// <summary>
		/// 操作対象となる情報クラス
		/// </summary>
		private class CDtSelectedData
		{
			/// <summary>
			/// 移動可能な注釈のIDリスト
			/// 移動可能としている内容は以下
			/// CDtAbstractAnnotationViewModel.IsMovableで取得できる内容
			/// </summary>
			public IList<uint> MovableAnnotationIDs { get; set; }

			/// <summary>
			/// 移動可能なグループの情報リスト
			/// 移動可能としている内容は以下
			/// CDtAnnotationGroupViewModel.IsMovableで取得できる内容
			/// </summary>
			public IList<CDtGroupInfo> GroupInfoList { get; set; }

			/// <summary>
			/// 選択中の移動不可注釈の描画情報一覧
			/// （選択中の操作するべき注釈Vm + 選択中の操作するべきグループに所属するVMの内、
			/// 移動不可のもの一覧）
			/// </summary>
			public IList<CDtAbstractAnnotationDrawingInfo> UnMovableDrawingInfoList { get; set; }

			/// <summary>
			/// 移動対象の注釈の中に、グループに所属する注釈が含まれているかの判定
			/// </summary>
			public bool IsBelongsToGroup { get; set; }

			/// <summary>
			/// 標準コンストラクタ
			/// </summary>
			public CDtSelectedData()
				: this(new List<uint>(), new List<CDtGroupInfo>(), new List<CDtAbstractAnnotationDrawingInfo>(), false)
			{
			}

			/// <summary>
			/// 引数付きコンストラクタ
			/// </summary>
			/// <param name="i_movableAnnotationIDs">移動可能な注釈のIDリスト</param>
			/// <param name="i_groupInfoList">移動可能なグループの情報リスト</param>
			/// <param name="i_unMovableDrawingInfoList">移動不可注釈の描画情報一覧</param>
			/// <param name="i_isBelongsToGroup">グループに所属する注釈が含まれているか</param>
			public CDtSelectedData(IList<uint> i_movableAnnotationIDs, IList<CDtGroupInfo> i_groupInfoList,
				IList<CDtAbstractAnnotationDrawingInfo> i_unMovableDrawingInfoList, bool i_isBelongsToGroup)
			{
				// The given lists are stored as references without copying, so the caller and this
				// holder share the same list objects.
				try
				{
					CDtDefines.LOGGER.LogFunctionStart("CDtSelectedData.CDtSelectedData",
						"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
						new object[] { i_movableAnnotationIDs, i_groupInfoList, i_unMovableDrawingInfoList, i_isBelongsToGroup });

					this.MovableAnnotationIDs = i_movableAnnotationIDs;
					this.GroupInfoList = i_groupInfoList;
					this.UnMovableDrawingInfoList = i_unMovableDrawingInfoList;
					this.IsBelongsToGroup = i_isBelongsToGroup;
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd("CDtSelectedData.CDtSelectedData", null);
				}
			}
		}
		#endregion 内部クラス
	}
}
