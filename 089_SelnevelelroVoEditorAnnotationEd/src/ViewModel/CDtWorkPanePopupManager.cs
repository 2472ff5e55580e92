/*
 * Manages the popup note adorners drawn over the page canvas for popup annotations. It shows each
 * adorner on an adorner layer and keeps it in a dictionary keyed by view model ID. It wires this
 * manager's routed command handlers into each adorner, and it removes adorners one at a time or
 * all together. A drag runs start, then moving steps, then completed or cancel: the start handler
 * sets OperatingType and blocks vertical scrolling, and only completion or cancel resets them.
 * Text edits, moves and resizes are committed through the parent view model's AnnotationEdit.
 * m_isPopupRemoving makes the unloaded handler ignore the manager's own removals.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

#endregion

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	// Popup系の処理をまとめたもの
	// WorkPane系は親となるAnotationStatusからしか参照されない前提のため内部にセットしている
	internal class CDtWorkPanePopupManager
	{
		/// <summary>
		/// Prefixed to every logged function name, so start and end entries from both the internal
		/// and the private methods share one class label.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtWorkPanePopupManager";

		#region fields

		/// <summary>
		/// 作業ペイン系と共有するデータ群
		/// </summary>
		private readonly CDtPaneData m_paneData;

		/// <summary>
		/// アノテーションの親となるView Modelクラス
		/// </summary>
		private CDtAnnotationStatusViewModel m_annotationStatusViewModel;

		/// <summary>
		/// ポップアップ削除中フラグ
		/// </summary>
		private bool m_isPopupRemoving;

		/// <summary>
		/// 表示中のポップアップアドーナを格納する辞書
		/// </summary>
		private IDictionary<uint, CDtPopupAdorner> _displayedPopupAdornerDictionary;

		#endregion

		#region events

		/// <summary>
		/// ポップアップが自主非表示した場合発生するイベント
		/// </summary>
		internal event EventHandler PopupHideByOneselfEvent;

		#endregion

		#region internal property

		/// <summary>
		/// 現在の作業ペイン操作状態取得・設定プロパティ
		/// </summary>
		internal DtOperatingType OperatingType { get; private set; }

		/// <summary>
		/// 表示中のポップアップアドーナを格納する辞書取得プロパティ
		/// </summary>
		internal IDictionary<uint, CDtPopupAdorner> DisplayedPopupAdornerDictionary
		{
			// Every member of the class goes through this getter rather than the backing field, so
			// the field stays null until the first access and then holds the one dictionary for
			// the manager's lifetime.
			get
			{
				if (_displayedPopupAdornerDictionary == null)
				{
					// Keys are annotation view model IDs, with one adorner per ID.
					// ShowPopupAdorner returns early on an existing key, so the Add there never
					// sees a duplicate. Key 0 has a special meaning in FixPopupTextEdit.
					_displayedPopupAdornerDictionary = new Dictionary<uint, CDtPopupAdorner>();
				}

				return _displayedPopupAdornerDictionary;
			}
		}

		#endregion

		#region constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_annotationStatusViewModel">アノテーションの親となるView Modelクラス</param>
		/// <param name="i_paneData">作業ペイン系と共有するデータ群</param>
		internal CDtWorkPanePopupManager(CDtAnnotationStatusViewModel i_annotationStatusViewModel, CDtPaneData i_paneData)
		{
			// The parent supplies selection, common pane state, clipboard data and the edit
			// services used by every handler. Many handlers dereference it without a check, even
			// though CanShowPopupExecute, canMovePopup and canResizePopup test it for null.
			m_annotationStatusViewModel = i_annotationStatusViewModel;
			// Pane data is written here (PopupMovableArea, PopupViewArea) and read for Scale,
			// which becomes each adorner's ViewRatio in adjustedPopupPosition.
			m_paneData = i_paneData;
		}

		#endregion

		#region method internal

		/// <summary>
		/// 全てのポップアップの位置情報を更新する
		/// </summary>
		internal void UpdatePopupPosition()
		{
			// 移動・リサイズ可能領域更新
			m_paneData.PopupMovableArea = m_annotationStatusViewModel.Common.GetManuscriptWorkPaneScrollableArea();
			// 表示可能領域更新
			m_paneData.PopupViewArea = m_annotationStatusViewModel.Common.GetManuscriptWorkPaneGetViewportArea();
			// 位置調整
			adjustedPopupPosition();
		}

		/// <summary>
		/// ポップアップアドーナを表示する
		/// </summary>
		/// <param name="i_isFocused">フォーカス済みか</param>
		/// <param name="i_isMouseCaptured">ダブルクリックによる生成だったか</param>
		/// <param name="i_handleType">マウスキャプチャーしているリサイズハンドルのタイプ</param>
		/// <param name="i_adornedElement">ポップアドナーとして被せるフレームワーク要素</param>
		internal void ShowPopupAdorner(bool i_isFocused, bool i_isMouseCaptured, DtResizeHandleType i_handleType, UIElement i_adornedElement, bool i_checkCanPropertyChange)
		{
			// The try/finally around the body writes the end log entry even when CanChangeProperty
			// or the inner show throws.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					$"{LOG_CLASS_NAME}.ShowPopupAdorner",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					new object[] { i_isFocused, i_isMouseCaptured, i_handleType, i_adornedElement, i_checkCanPropertyChange });

				// Showing is allowed by default. Only when i_checkCanPropertyChange is true is the
				// parent asked through CanChangeProperty. The show command passes true, while the
				// re-show after a finished text edit passes false and skips this check.
				bool canShow = true;
				if (i_checkCanPropertyChange)
				{
					canShow = m_annotationStatusViewModel.CanChangeProperty(true, DtAnnotationPropertyTypes.None);
				}

				// A false result returns quietly with nothing shown and no error. When allowed, a
				// null i_adornedElement falls back to the canvas named PageCanvas found from the
				// current thread's window.
				if (canShow)
				{
					// 被せるUI要素決定
					var adornedElement = i_adornedElement ?? CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(CDtUIUtility.GetCurrentThreadWindow(), "PageCanvas") as UIElement;

					// 被せるUI要素のビューモデル取得
					IList<CDtAbstractAnnotationViewModel> selectedViewModels = m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
					// ビューモデルが存在しない、またはポップアップ以外はビューモデル生成を行わない
					if (selectedViewModels.Count == 1 && selectedViewModels[0].AnnotationType == AnnotationTypes.Popup)
					{
						// Reached only when exactly one annotation is selected and it is a popup.
						// With zero, several or a non-popup selection, nothing is shown. Logical
						// focus is always false from this overload; the other flags pass through
						// unchanged.
						ShowPopupAdorner(selectedViewModels[0], adornedElement, i_isFocused, false, i_isMouseCaptured, i_handleType);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.ShowPopupAdorner");
			}
		}

		/// <summary>
		/// ポップアップアドーナを表示する
		/// </summary>
		/// <param name="i_viewModel">ポップアップアノテーションView Model</param>
		/// <param name="i_adornedElement">ポップアドナーとして被せるフレームワーク要素</param>
		/// <param name="i_isFocused">フォーカス済みか</param>
		/// <param name="i_isLogicalFocus">ロジカルフォーカスをもたせるか</param>
		/// <param name="i_isMouseCaptured">ダブルクリックによる生成だったか</param>
		/// <param name="i_handleType">マウスキャプチャーしているリサイズハンドルのタイプ</param>
		internal void ShowPopupAdorner(CDtAbstractAnnotationViewModel i_viewModel, UIElement i_adornedElement, bool i_isFocused, bool i_isLogicalFocus, bool i_isMouseCaptured, DtResizeHandleType i_handleType)
		{
			// Declared before the try so the catch can undo a half-built adorner. Once it exists,
			// any later failure takes it back out through removePopupAdorner before the exception
			// is rethrown.
			CDtPopupAdorner popupNote = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					$"{LOG_CLASS_NAME}.ShowPopupAdorner",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
					new object[] { i_viewModel, i_adornedElement, i_isFocused, i_isLogicalFocus, i_isMouseCaptured, i_handleType });

				// A second request for an ID that is already displayed is ignored. Repeated show
				// commands therefore neither stack adorners nor make the dictionary Add below
				// throw on a duplicate key.
				if (DisplayedPopupAdornerDictionary.ContainsKey(i_viewModel.ID))
				{
					// 既に表示済み
					return;
				}

				// GetAdornerLayer finds a layer only when the element sits in a visual tree under
				// an adorner decorator. When none is found, the error is logged and thrown before
				// any dictionary, view model or focus state changes.
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(i_adornedElement);
				if (adornerLayer == null)
				{
					InvalidOperationException exception = new InvalidOperationException("Treeに追加してから呼び出してください");
					CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
					throw exception;
				}

				// prevFocus is recorded only when the caller has not already focused and the text
				// note pane is the parent's current focused pane. In every other case it stays
				// null and focus is left wherever the new adorner puts it.
				IInputElement prevFocus = null;
				if (!i_isFocused)
				{
					// 作業中のペインがポップアップペインでなければフォーカスを取得するが、renderCanvasからフォーカスを取得できるのはポップアップペインのみである
					if (m_annotationStatusViewModel.Common.CurrentFocusedPane == DtPane.TextNotePane)
					{
						// Restored at the end of this method, after the adorner is added and laid
						// out.
						prevFocus = Keyboard.FocusedElement;
					}
				}

				// 作成
				popupNote = new CDtPopupAdorner(i_adornedElement, i_isFocused, m_annotationStatusViewModel.ClipboardData);
				// 編集可能かどうか
				i_viewModel.IsPopupTextReadOnly = !m_annotationStatusViewModel.Common.IsEditableDocument;
				// ビューモデル更新
				i_viewModel.IsPopupVisible = true;

				// ポップアップアドーナ登録
				DisplayedPopupAdornerDictionary.Add(i_viewModel.ID, popupNote);

				// ポップアップアドーナにコマンド設定
				setPopupAdornerCommands(popupNote, i_viewModel);

				// スクロール対処
				CommandBinding deferScrollToVerticalOffsetCommand = new CommandBinding();
				// The popup handles ScrollBar's deferred scroll commands itself.
				// canPopupDeferScrollToOffsetExecute only sets Handled and leaves CanExecute
				// false. These commands are therefore stopped and reported as not executable at
				// the popup, and never route on to elements above it.
				deferScrollToVerticalOffsetCommand.Command = ScrollBar.DeferScrollToVerticalOffsetCommand;
				deferScrollToVerticalOffsetCommand.CanExecute += canPopupDeferScrollToOffsetExecute;
				popupNote.CommandBindings.Add(deferScrollToVerticalOffsetCommand);

				// Same handling as the vertical binding, applied to the horizontal offset command.
				CommandBinding deferScrollToHorizontalOffsetCommand = new CommandBinding();
				deferScrollToHorizontalOffsetCommand.Command = ScrollBar.DeferScrollToHorizontalOffsetCommand;
				deferScrollToHorizontalOffsetCommand.CanExecute += canPopupDeferScrollToOffsetExecute;
				popupNote.CommandBindings.Add(deferScrollToHorizontalOffsetCommand);

				// データ設定
				var sourceAsImageSource = Application.Current.TryFindResource("TextNotePopupIconSource") as ImageSource;
				// The icon is looked up by resource key. TryFindResource returns null when the key
				// is absent, and the as cast also gives null for a resource that is not an
				// ImageSource, so the popup can be initialized without an icon.
				popupNote.InitializePopupAdorner(i_viewModel.ID, i_viewModel, sourceAsImageSource);

				// ハンドル関連の設定
				popupNote.SetHandleBinding(m_paneData);

				// The layer gets the adorner only after its commands, data and handle bindings are
				// set. Its ID is already in the dictionary, so any failure from here on is undone
				// by the catch.
				adornerLayer.Add(popupNote);

				// Tells the parent a popup is showing. updatePopupVisible sets this back to false
				// when an adorner is removed.
				m_annotationStatusViewModel.IsPopupView = true;

				// 表示
				// 描画処理を行って FindName から要素のTemplateParts（UserControl_PopupNote.xaml 中の x:name が設定された要素）を取得できるようにする
				UpdatePopupPosition();
				// UpdatePopupPosition has already refreshed the shared areas and clamped every
				// displayed popup, including this new one, before this synchronous layout pass
				// runs.
				i_adornedElement.UpdateLayout();

				// The capture branches are independent. With a double-click and a resize handle
				// both given, SetMouseCapture runs twice, the second time with the handle type.
				if (i_isMouseCaptured)
				{
					// ダブルクリックによるアドナー生成
					popupNote.SetMouseCapture();
				}

				// A handle type other than None means the adorner is being rebuilt while a resize
				// handle was held, as in the re-show after a text edit.
				if (i_handleType != DtResizeHandleType.None)
				{
					// リサイズ中だった場合のアドナー生成
					popupNote.SetMouseCapture(i_handleType);
				}

				// Logical focus is set inside the adorner's own focus scope through FocusManager,
				// which does not move keyboard focus. Focusable is switched off around
				// SetFocusedElement and restored to true afterwards.
				if (i_isLogicalFocus)
				{
					var focusScope = FocusManager.GetFocusScope(popupNote);
					popupNote.Focusable = false;
					FocusManager.SetFocusedElement(focusScope, popupNote);
					popupNote.Focusable = true;
				}

				// Non-null only in the case recorded above. Keyboard focus goes back to the
				// element that held it before the popup appeared.
				if (prevFocus != null)
				{
					System.Windows.Input.Keyboard.Focus(prevFocus);
				}

				return;
			}
			catch (Exception exception)
			{
				// Any exception after creation is logged, and a created adorner is removed. If its
				// ID was registered, the view model's IsPopupVisible and the parent's IsPopupView
				// are reset and PopupHideByOneselfEvent fires. The original exception is then
				// rethrown.
				CDtDefines.LOGGER.LogErrorException(exception);
				// 処理中断
				if (popupNote != null)
				{
					removePopupAdorner(popupNote);
				}

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.ShowPopupAdorner");
			}
		}

		/// <summary>
		/// ポップアップ表示可能かどうかをチェックする
		/// </summary>
		/// <returns>表示可能か</returns>
		internal bool CanShowPopupExecute()
		{
			// Conditions are checked in order and the first failing one gives false. The order is
			// no parent, not in the edit mode named "Annotation", a page count of zero or less,
			// and at least one popup already displayed.
			bool result = false;

			// With no parent, no other condition is evaluated, which keeps the later Common
			// accesses from running.
			if (m_annotationStatusViewModel == null)
			{
				result = false;
			}
			else if (!m_annotationStatusViewModel.Common.IsCurrentEditMode("Annotation"))
			{
				result = false;
			}
			else if (m_annotationStatusViewModel.Common.PageCount <= 0)
			{
				result = false;
			}
			else if (DisplayedPopupAdornerDictionary.Count == 0)
			{
				// 未表示（表示中のポップアップが存在しない）

				// ポップアップ以外のアノテーションは単独グループで処理する必要があるためグループ化されていても処理を分ける必要がある
				// 選択アノテーション（単独）とポップアップアノテーショングループの数取得
				IList<CDtAbstractAnnotationViewModel> selectedAnnotationViewModels = m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
				// Single annotations are fetched with false and groups with true. Only a selection
				// of one item overall, where that item is an annotation and not a group, passes.
				// Example: one popup and no groups gives 1 + 0 == 1 and true, while one popup plus
				// one group gives 2 and false.
				IList<CDtAnnotationGroupViewModel> selectedGroupViewModels = m_annotationStatusViewModel.Selection.GetSelectedGroups(true);

				// 選択されているアノテーションが1つ限りかつグループでない
				if ((selectedAnnotationViewModels.Count + selectedGroupViewModels.Count) == 1 && selectedAnnotationViewModels.Count == 1)
				{
					// ビューモデル取り出し
					var annotationViewModel = selectedAnnotationViewModels[0];
					if ((annotationViewModel.AnnotationType == AnnotationTypes.Popup))
					{
						result = true;
					}
				}
			}

			// A popup that is already displayed makes this false, so the show command is disabled
			// until the displayed popup is removed.
			return result;
		}

		/// <summary>
		/// ポップアップ文字列をフィックスさせる
		/// </summary>
		/// <param name="i_popupID">ポップアップのビューモデルID</param>
		/// <param name="i_parameter">フィックスコマンドに渡されているパラメータ</param>
		internal void FixPopupTextEdit(uint i_popupID, object i_parameter)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart($"{LOG_CLASS_NAME}.FixPopupTextEdit", "Argument1 = {0}", new object[] { i_popupID });
				// An ID of 0 means every displayed popup. Each registered ID is fixed by a
				// recursive call that passes the same parameter on. The keys are copied with
				// ToList first, so removals made while fixing do not break the enumeration. A
				// non-zero ID that is not registered does nothing. A registered popup gets
				// PopupFixTextCommand executed on it only while IsTextEditing is true.
				if (i_popupID == 0)
				{
					// 全ポップアップフィックス
					foreach (uint popupID in DisplayedPopupAdornerDictionary.Keys.ToList())
					{
						// Skipping a key of 0 keeps a recursive call from entering this all-popups
						// branch again.
						if (popupID == 0)
						{
							// ワイルドカードはスキップ
							continue;
						}

						FixPopupTextEdit(popupID, i_parameter);
					}
				}
				else if (DisplayedPopupAdornerDictionary.ContainsKey(i_popupID))
				{
					// 選択ポップアップフィックス
					CDtPopupAdorner popup = DisplayedPopupAdornerDictionary[i_popupID];
					// 文字編集中か
					if (popup.IsTextEditing)
					{
						// フィックスコマンド実行
						CDtPageObjectCommands.PopupFixTextCommand.Execute(i_parameter, popup);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.FixPopupTextEdit");
			}
		}

		/// <summary>
		/// 表示済みポップアップアドーナを削除する
		/// </summary>
		internal void RemovePopupAdorner()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart($"{LOG_CLASS_NAME}.RemovePopupAdorner");

				// Removal starts from the page canvas, not from the dictionary. If no PageCanvas
				// is found, the method returns without changes. A canvas that is not under an
				// adorner layer throws.
				UIElement adornedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(CDtUIUtility.GetCurrentThreadWindow(), "PageCanvas") as UIElement;
				if (adornedElement == null)
				{
					return;
				}

				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);
				// This check runs before the removing flag is raised. The finally block sets the
				// flag to false on every exit path, including this throw and the early return
				// above.
				if (adornerLayer == null)
				{
					InvalidOperationException exception = new InvalidOperationException("Treeに追加してから呼び出してください");
					CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
					throw exception;
				}

				// 削除中フラグアップ
				m_isPopupRemoving = true;

				// 表示中ポップアップアドナー取得（GetAdornersで取得できる配列は引数に与えられたUIElementにより複数存在する）
				Adorner[] adorners = adornerLayer.GetAdorners(adornedElement);
				// The removing flag set above stays true until finally. popupUnloadedExecute, if
				// it runs during this loop, returns at once instead of handling the same adorner
				// again.
				if (adorners != null)
				{
					// 配列に設定されている数分処理を行う
					for (int i = 0; i < adorners.Length; i++)
					{
						// ビューモデルに紐づくポップアップのみ削除
						// ビューモデルは要素の情報に似せて作成しているため似たビューモデルが存在する場合がある
						CDtPopupAdorner popupNote = adorners[i] as CDtPopupAdorner;
						// Only CDtPopupAdorner instances whose ID was still registered are
						// removed; other adorners on the canvas stay. Remove both checks and
						// unregisters, so an ID is handled at most once.
						if (popupNote != null && DisplayedPopupAdornerDictionary.Remove(popupNote.ID))
						{
							// 登録済みポップアップアドーナ削除
							adornerLayer.Remove(adorners[i]);

							// After an adorner leaves the layer, its bindings are cleared and it
							// is terminated. Its view model's IsPopupVisible and the parent's
							// IsPopupView then become false. Unlike removePopupAdorner, this path
							// does not raise PopupHideByOneselfEvent.
							terminatePopupAdorner(popupNote);

							// ビューモデル更新
							updatePopupVisible(popupNote.ID, false);
						}
					}
				}
			}
			finally
			{
				// 削除中フラグを下げる
				m_isPopupRemoving = false;

				CDtDefines.LOGGER.LogFunctionEnd($"{LOG_CLASS_NAME}.RemovePopupAdorner");
			}
		}

		#endregion

		#region method private

		/// <summary>
		/// [PopupUnloadedCommand] ポップアップアドーナ破棄時に発生するコマンド処理
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupUnloadedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			// removePopupAdorner and RemovePopupAdorner raise this flag while they detach
			// adorners, so notifications arriving during those removals are ignored. Only an
			// adorner that unloads outside them reaches the code below.
			if (m_isPopupRemoving)
			{
				// RemovePopupAdornerで削除されている（ほかメソッドから削除されているのもある）
				return;
			}

			// The sender must be the adorner itself. Any other sender, or an adorner whose ID is
			// no longer registered, leaves everything unchanged.
			CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
			if (popup != null)
			{
				// 登録済みの場合は削除する
				if (DisplayedPopupAdornerDictionary.Remove(popup.ID))
				{
					// The event is raised with the adorner as sender before it is detached from
					// the layer or terminated.
					if (PopupHideByOneselfEvent != null)
					{
						PopupHideByOneselfEvent(popup, new EventArgs());
					}

					// 登録済みポップアップアドーナ削除
					Canvas pageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Canvas>(CDtUIUtility.GetCurrentThreadWindow(), "PageCanvas");
					// PageCanvas and its layer are looked up again. If either is missing, the
					// adorner is still unregistered, terminated and marked hidden; it is just not
					// removed from a layer.
					if (pageCanvas != null)
					{
						AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(pageCanvas);
						if (adornerLayer != null)
						{
							adornerLayer.Remove(popup);
						}
					}

					terminatePopupAdorner(popup);

					// ビューモデル更新
					updatePopupVisible(popup.ID, false);
				}
			}
		}

		/// <summary>
		/// ビューモデルのポップアップ可視状態を更新する
		/// </summary>
		/// <param name="i_popupID">ポップアップのビューモデルID</param>
		/// <param name="i_isVisible">可視状態</param>
		private void updatePopupVisible(uint i_popupID, bool i_isVisible)
		{
			// When no view model matches the ID, only the parent's IsPopupView flag is changed.
			CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(i_popupID, false);
			if (viewModel != null)
			{
				viewModel.IsPopupVisible = i_isVisible;
			}

			m_annotationStatusViewModel.IsPopupView = i_isVisible;
		}

		/// <summary>
		/// ポップアップ用コマンド取得
		/// </summary>
		/// <param name="i_command">オペレーション</param>
		/// <returns>コマンド</returns>
		internal CommandBinding GetCommandBinding(ICommand i_command)
		{
			// Maps each known popup command to a new CommandBinding with this manager's handlers.
			// Some bindings get a CanExecute handler and the rest only an Executed handler, and
			// such bindings leave CanExecute to default routing behavior. An unlisted command
			// leaves this null, and null is returned.
			CommandBinding commandBinding = null;

			// Commands are matched with Equals, and every call creates a new binding.
			// setPopupAdornerCommands therefore gives each adorner its own binding instances.
			if (CDtPageObjectCommands.ShowPopupCommand.Equals(i_command))
			{
				// ポップアップ表示
				commandBinding = new CommandBinding(i_command, showPopupExecute, canShowPopupExecute);
			}
			else if (CDtPageObjectCommands.HidePopupCommand.Equals(i_command))
			{
				// ポップアップ非表示
				commandBinding = new CommandBinding(i_command, hidePopupExecute);
			}
			else if (CDtPageObjectCommands.PopupMovePreparingCommand.Equals(i_command))
			{
				// ポップアップ移動・リサイズの準備開始
				commandBinding = new CommandBinding(i_command, popupMovePreparingExecute, canPopupMovePreparingExecute);
			}
			else if (CDtPageObjectCommands.PopupMoveStartedCommand.Equals(i_command))
			{
				// ポップアップ移動開始
				commandBinding = new CommandBinding(i_command, popupMoveStartedExecute, canPopupMoveStartedCommand);
			}
			else if (CDtPageObjectCommands.PopupMovingCommand.Equals(i_command))
			{
				// ポップアップ移動中
				commandBinding = new CommandBinding(i_command, popupMovingExecute, canPopupMovingExecute);
			}
			else if (CDtPageObjectCommands.PopupMoveCompletedCommand.Equals(i_command))
			{
				// ポップアップ移動完了
				commandBinding = new CommandBinding(i_command, popupMoveCompletedExecute, canPopupMoveCompletedExecute);
			}
			else if (CDtPageObjectCommands.PopupMoveCancelCommand.Equals(i_command))
			{
				// ポップアップ移動キャンセル
				commandBinding = new CommandBinding(i_command, popupMoveCancelExecute, canPopupMoveCancelExecute);
			}
			else if (CDtPageObjectCommands.PopupResizeStartedCommand.Equals(i_command))
			{
				// ポップアップリサイズ開始
				commandBinding = new CommandBinding(i_command, popupResizeStartedExecute, canPopupResizeStartedExecute);
			}
			else if (CDtPageObjectCommands.PopupResizingCommand.Equals(i_command))
			{
				// ポップアップリサイズ中
				commandBinding = new CommandBinding(i_command, popupResizingExecute, canPopupResizingExecute);
			}
			else if (CDtPageObjectCommands.PopupResizeCompletedCommand.Equals(i_command))
			{
				// ポップアップリサイズ完了
				commandBinding = new CommandBinding(i_command, popupResizeCompletedExecute, canPopupResizeCompletedExecute);
			}
			else if (CDtPageObjectCommands.PopupResizeCancelCommand.Equals(i_command))
			{
				// ポップアップリサイズキャンセル
				commandBinding = new CommandBinding(i_command, popupResizeCancelExecute, canPopupResizeCancelExecute);
			}
			else if (CDtPageObjectCommands.PopupTextEditStartedCommand.Equals(i_command))
			{
				// ポップアップ文字編集開始
				commandBinding = new CommandBinding(i_command, popupTextEditStartedExecute);
			}
			else if (CDtPageObjectCommands.PopupTextEditCompletedCommand.Equals(i_command))
			{
				// ポップアップ文字編集完了
				commandBinding = new CommandBinding(i_command, popupTextEditCompletedExecute);
			}
			else if (CDtPageObjectCommands.PopupSelectionTextPropertyChangedCommand.Equals(i_command))
			{
				// ポップアップ文字選択領域内文字プロパティ変化
				commandBinding = new CommandBinding(i_command, popupSelectionTextPropertyChangedExecute);
			}
			else if (CDtPageObjectCommands.PopupTextFontPropertyChangeCommand.Equals(i_command))
			{
				// ポップアップ文字編集中のフォントプロパティ変更
				commandBinding = new CommandBinding(i_command, popupTextPropertyChangeExecute, canPopupTextPropertyChangeExecute);
			}
			else if (CDtPageObjectCommands.PopupEnableFunctionFontSettingCommnad.Equals(i_command))
			{
				// ポップアップ文字編集中のリボンフォント欄有効化命令
				commandBinding = new CommandBinding(i_command, popupEnableFunctionFontSettingExecute);
			}
			else if (CDtPageObjectCommands.PopupLinePathConnectCommand.Equals(i_command))
			{
				// ポップアップ線パス接続命令
				commandBinding = new CommandBinding(i_command, popupLinePathConnectExecute);
			}
			else if (CDtPageObjectCommands.PopupLinePathDisconnectCommand.Equals(i_command))
			{
				// ポップアップ線パス切断命令
				commandBinding = new CommandBinding(i_command, popupLinePathDisconnectExecute);
			}
			else if (CDtPageObjectCommands.PopupAdornerUnloadedCommand.Equals(i_command))
			{
				// 自主非表示処理
				commandBinding = new CommandBinding(i_command, popupUnloadedExecute);
			}

			return commandBinding;
		}

		/// <summary>
		/// [ShowPopupCommand] ポップアップ表示処理
		/// 表示可能ならポップアップ表示を行う
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void showPopupExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.showPopupExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// The target is the nearest Canvas found upward from the framework element behind
				// the command source. When none is found, element stays null and ShowPopupAdorner
				// falls back to the PageCanvas lookup.
				var sourceAsFrameworkElement = CDtAnnotationUIUtility.FindFrameworkElement(io_args.Source);
				UIElement element = null;
				if (sourceAsFrameworkElement != null)
				{
					element = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Canvas>(sourceAsFrameworkElement) as UIElement;
				}

				// The show command counts as already focused, with no mouse capture and no resize
				// handle, and it asks the parent whether a property change is allowed.
				ShowPopupAdorner(true, false, DtResizeHandleType.None, element, true);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.showPopupExecute");
			}
		}

		/// <summary>
		/// [ShowPopupCommand] ポップアップ表示可否判定
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">コマンド可否判定の引数</param>
		private void canShowPopupExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			// Forwards CanShowPopupExecute into CanExecute and leaves Handled unchanged, so
			// routing continues past this binding.
			bool result = false;

			// ポップアップ表示可能かどうかチェック
			result = CanShowPopupExecute();

			// 結果格納
			io_args.CanExecute = result;
		}

		/// <summary>
		/// [HidePopupCommand] ポップアップ非表示処理
		/// </summary>
		/// <param name="i_sender">非表示指示があったポップアップアドーナ</param>
		/// <param name="io_args">イベント引数</param>
		private void hidePopupExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.hidePopupExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// When a popup adorner sends the command, only that popup is closed. Any other
				// sender closes every registered popup found on the page canvas through
				// RemovePopupAdorner.
				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// 対象のポップアップだけを非表示にする

					// 対象のビューモデルを虫食った文字編集のフィックスをかける
					var viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popup.ID, false);
					// A changed text is committed through SetPopupTextEdit with true and false
					// before the adorner is destroyed. This happens only when the popup's view
					// model is found and IsTextEdited is true.
					if (viewModel != null && popup.IsTextEdited)
					{
						m_annotationStatusViewModel.AnnotationEdit.SetPopupTextEdit(viewModel.ID, true, false);
					}

					// ポップアップを削除する
					removePopupAdorner(popup);
				}
				else
				{
					RemovePopupAdorner();
				}
			}
			catch (Exception exception)
			{
				// The exception is logged, every annotation is deselected and the exception is
				// rethrown.
				CDtDefines.LOGGER.LogErrorException(exception);
				// 連続犯を考慮してアノテーションを非選択状態にする
				m_annotationStatusViewModel.Selection.UnSelectAll(true);
				// 処理中断
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.hidePopupExecute");
			}
		}

		/// <summary>
		/// [DeferScrollToVerticalOffsetCommand DeferScrollToHorizontalOffsetCommand] スクロール対処
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">判定呼び出しの引数</param>
		private void canPopupDeferScrollToOffsetExecute(object i_sender, CanExecuteRoutedEventArgs io_args) => io_args.Handled = true;

		/// <summary>
		/// [PopupMovePreparingCommand] ポップアップ移動・リサイズ開始準備
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupMovePreparingExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupMovePreparingExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// Preparing a move or resize only commits pending text editing for this popup.
					// The command parameter is passed on to the fix command.
					executePopupMoveOrResizePreparingCommand(popup, io_args.Parameter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupMovePreparingExecute");
			}
		}

		/// <summary>
		/// [PopupMoveStartedCommand] ポップアップ移動処理
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupMoveStartedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				// OperatingType becomes DragMoving and vertical scrolling is blocked. Both are
				// reset only in the finally blocks of the completed and cancel handlers, so every
				// start must be followed by one of them. The adorner is taken from io_args.Source,
				// not from the sender.
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupMoveStartedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });
				// ドラッグ移動中状態にする
				OperatingType = DtOperatingType.DragMoving;

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、移動開始通知を行う
				m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false).StartedPopupMove();
				// 垂直スクロール禁止
				m_annotationStatusViewModel.Common.CanVerticallyScroll = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupMoveStartedExecute");
			}
		}

		/// <summary>
		/// [PopupMovingCommand] ポップアップ移動中
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupMovingExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupMovingExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、移動中通知を行う
				CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false);
				// Each moving step passes the change held in CDtMoveChangeData to the view model's
				// MovePopup. It also passes the movable area last stored by UpdatePopupPosition
				// and the adorner's ViewRatio, which adjustedPopupPosition set from the pane
				// Scale.
				CDtMoveChangeData moveChangeData = io_args.Parameter as CDtMoveChangeData;
				viewModel.MovePopup(moveChangeData.HorizontalChange, moveChangeData.VerticalChange, m_paneData.PopupMovableArea, popupNote.ViewRatio);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupMovingExecute");
			}
		}

		/// <summary>
		/// [PopupMoveCompletedCommand] ポップアップ移動処理
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupMoveCompletedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupMoveCompletedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、移動完了通知を行う
				CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false);
				// 移動量受け取り
				CDtMoveChangeData moveChangeData = viewModel.CompletePopupMove();
				// CompletePopupMove yields the movement amount, or null when nothing changed. Only
				// a non-null result is sent to AnnotationEdit.MovePopup, as a Point made of its
				// horizontal and vertical change.
				if (moveChangeData != null)
				{
					// 変化量があったため、移動アノテーション処理実行
					m_annotationStatusViewModel.AnnotationEdit.MovePopup(viewModel.ID, new Point(moveChangeData.HorizontalChange, moveChangeData.VerticalChange), true);
				}
			}
			catch (Exception exception)
			{
				// Success or failure, finally returns OperatingType to None and re-enables
				// vertical scrolling. On failure the selection is also cleared before the
				// exception is rethrown.
				CDtDefines.LOGGER.LogErrorException(exception);
				// 連続犯を考慮してアノテーションを非選択状態にする
				m_annotationStatusViewModel.Selection.UnSelectAll(true);
				// 処理中断
				throw;
			}
			finally
			{
				// 処理状態を通常にする
				OperatingType = DtOperatingType.None;
				// 垂直スクロール可能にする
				m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupMoveCompletedExecute");
			}
		}

		/// <summary>
		/// [PopupMoveCancelCommand] ポップアップ移動キャンセル
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupMoveCancelExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				// Cancel leaves the rollback to the view model's CancelPopupMove and records no
				// edit. Its finally block restores the idle state exactly as completion does.
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupMoveCancelExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、移動キャンセル通知を行う
				m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false).CancelPopupMove();
			}
			finally
			{
				// 処理状態を通常に戻す
				OperatingType = DtOperatingType.None;
				// 垂直スクロール可能にする
				m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupMoveCancelExecute");
			}
		}

		/// <summary>
		/// [PopupMovePreparingCommand PopupMoveStartedCommand PopupMovingCommand PopupMoveCompletedCommand PopupMoveCancelCommand] ポップアップ移動可能判定
		/// </summary>
		/// <param name="i_sender">判定呼び出し元のOriginalSource</param>
		/// <param name="io_args">判定呼び出しの引数</param>
		private void canPopupMovePreparingExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			// Delegates to canMovePopup, which blocks movement without a parent or in protection
			// mode.
			bool result = false;

			// 移動可能かどうかチェック
			result = canMovePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		/// <summary>
		/// The started, moving, completed and cancel move commands share the same canMovePopup
		/// check; each handler differs only in the command it is bound to.
		/// </summary>
		private void canPopupMoveStartedCommand(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// 移動可能かどうかチェック
			result = canMovePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupMovingExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// 移動可能かどうかチェック
			result = canMovePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupMoveCompletedExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// 移動可能かどうかチェック
			result = canMovePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupMoveCancelExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// 移動可能かどうかチェック
			result = canMovePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		/// <summary>
		/// ポップアップ移動可能判定
		/// </summary>
		/// <returns></returns>
		internal bool canMovePopup()
		{
			// Movement is allowed by default and refused only without a parent or while the
			// parent's Common reports protection mode. canResizePopup applies exactly the same two
			// conditions.
			bool result = true;
			if (m_annotationStatusViewModel == null)
			{
				result = false;
			}
			else if (m_annotationStatusViewModel.Common.IsProtectionMode)
			{
				// 保護モード中
				result = false;
			}

			return result;
		}

		/// <summary>
		/// [PopupResizeStartedCommand] ポップアップリサイズ開始
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupResizeStartedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				// Same as the move start: OperatingType becomes DragResizing and vertical
				// scrolling is blocked until the completed or cancel resize handler's finally
				// block.
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupResizeStartedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// ドラッグリサイズ中状態にする
				OperatingType = DtOperatingType.DragResizing;

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、リサイズ開始通知を行う
				m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false).StartedPopupResize();
				// 垂直スクロール禁止
				m_annotationStatusViewModel.Common.CanVerticallyScroll = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupResizeStartedExecute");
			}
		}

		/// <summary>
		/// [PopupResizingCommand] ポップアップリサイズ中
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupResizingExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupResizingExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、リサイズ中通知を行う
				CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false);
				// ResizePopup receives the change, the view ratio and the dragged handle from
				// CDtResizingCommandData. Unlike MovePopup, which gets only the movable area, it
				// also receives the visible area.
				CDtResizingCommandData resizingData = io_args.Parameter as CDtResizingCommandData;
				viewModel.ResizePopup(resizingData.HorizontalChange, resizingData.VerticalChange, popupNote.ViewRatio, resizingData.HandleType, m_paneData.PopupMovableArea, m_paneData.PopupViewArea);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupResizingExecute");
			}
		}

		/// <summary>
		/// [PopupResizeCompletedCommand] ポップアップリサイズ完了
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupResizeCompletedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupResizeCompletedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、リサイズ完了通知を行う
				CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false);
				viewModel.CompletePopupResize();
				// After CompletePopupResize, the rectangle is read from the view model's PopupX,
				// PopupY, PopupWidth and PopupHeight and passed to AnnotationEdit.ResizePopup.
				// Unlike the move path, nothing checks for a change first.
				Rect rectangle = new Rect(viewModel.PopupX, viewModel.PopupY, viewModel.PopupWidth, viewModel.PopupHeight);
				m_annotationStatusViewModel.AnnotationEdit.ResizePopup(viewModel, rectangle);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// 連続犯を考慮してアノテーションを非選択状態にする
				m_annotationStatusViewModel.Selection.UnSelectAll(true);
				// 処理中断
				throw;
			}
			finally
			{
				// 処理状態を通常に戻す
				OperatingType = DtOperatingType.None;
				// 垂直スクロール可能にする
				m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupResizeCompletedExecute");
			}
		}

		/// <summary>
		/// [PopupResizeCancelCommand] ポップアップリサイズキャンセル
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupResizeCancelExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				// Cancel leaves the rollback to CancelPopupResize and records no edit. Its finally
				// block restores the idle state and scrolling.
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupResizeCancelExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// 対象のポップアップアドーナ取得
				CDtPopupAdorner popupNote = io_args.Source as CDtPopupAdorner;
				// 対象のポップアップアドーナのビューモデルを取得し、リサイズキャンセル通知を行う
				m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupNote.ID, false).CancelPopupResize();
			}
			finally
			{
				// 処理状態を通常に戻す
				OperatingType = DtOperatingType.None;
				// 垂直スクロール可能にする
				m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupResizeCancelExecute");
			}
		}

		/// <summary>
		/// [PopupMovePreparingCommand PopupResizeStartedCommand PopupResizingCommand PopupResizeCompletedCommand PopupResizeCancelCommand] ポップアップリサイズ可能判定
		/// </summary>
		/// <param name="i_sender">判定呼び出し元のOriginalSource</param>
		/// <param name="io_args">判定呼び出しの引数</param>
		private void canPopupResizeStartedExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			// The four resize CanExecute handlers all delegate to canResizePopup.
			bool result = false;

			// リサイズ可能かどうかチェック
			result = canResizePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupResizingExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// リサイズ可能かどうかチェック
			result = canResizePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupResizeCompletedExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// リサイズ可能かどうかチェック
			result = canResizePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		private void canPopupResizeCancelExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			bool result = false;

			// リサイズ可能かどうかチェック
			result = canResizePopup();

			// 結果格納
			io_args.CanExecute = result;
		}

		/// <summary>
		/// ポップアップリサイズ可能判定
		/// </summary>
		/// <returns></returns>
		internal bool canResizePopup()
		{
			// Resizing is refused only without a parent or in protection mode, the same conditions
			// as canMovePopup.
			bool result = true;
			if (m_annotationStatusViewModel == null)
			{
				result = false;
			}
			else if (m_annotationStatusViewModel.Common.IsProtectionMode)
			{
				// 保護モード中
				result = false;
			}

			return result;
		}

		/// <summary>
		/// [PopupTextEditStartedCommand] ポップアップ文字編集開始
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupTextEditStartedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupTextEditStartedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// Only an adorner sender is handled. setCurrentPopupAnnotationSettings just
				// refreshes the text pane from the popup's annotation type, and only when its view
				// model is found and visible.
				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// テキスト編集開始にするだけ
					setCurrentPopupAnnotationSettings(popup);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// 連続犯を考慮してアノテーションを非選択状態にする
				m_annotationStatusViewModel.Selection.UnSelectAll(true);
				// 処理中断
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupTextEditStartedExecute");
			}
		}

		/// <summary>
		/// [PopupTextEditCompletedCommand] ポップアップ文字編集完了
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupTextEditCompletedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupTextEditCompletedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// Work happens only when the sender is an adorner whose view model is found and
				// has its popup visible. Otherwise the command does nothing.
				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// 編集が終了した場合のみ
					CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popup.ID, false);
					// 表示済みの場合にだけ処理する
					if (viewModel != null && viewModel.IsPopupVisible)
					{
						// With changed text, the edited flag is cleared first, the edit is
						// committed and the adorner is shown again. Without changes, only the text
						// pane settings are refreshed.
						if (popup.IsTextEdited)
						{
							// 編集済みだったら確定処理する

							// 編集済みフラグを下ろす
							popup.IsTextEdited = false;

							// CDtViewModel.Edit.SetPopupTextEditを行う前に移動・リサイズしていたかどうか
							bool isMoving = false;
							// These defaults mean no move and no resize handle. They stay in
							// effect when the parameter is not CDtTextEditCompletedCommandData,
							// and in that case SetPopupTextEdit is not called at all.
							DtResizeHandleType resizeHandleType = DtResizeHandleType.None;

							// パラメータを変換する
							var parameter = io_args.Parameter as CDtTextEditCompletedCommandData;
							// The re-show below goes through the selection-based overload with the
							// property check off. It therefore acts only when exactly one popup
							// annotation is selected and that popup's ID is no longer in the
							// dictionary.
							if (parameter != null)
							{
								m_annotationStatusViewModel.AnnotationEdit.SetPopupTextEdit(viewModel.ID, parameter.IsActive, parameter.IsUndo);
								// ポップアップの移動中だったか
								if (parameter.MoveStartingThumbType != null && parameter.MoveStartingThumbType.Equals(typeof(CDtPopupAdorner)))
								{
									// A move counts as in progress only when the thumb type that
									// started the drag is exactly CDtPopupAdorner. That flag
									// becomes the mouse-capture argument of the re-show.
									isMoving = true;
								}

								// リサイズ中だったか
								resizeHandleType = parameter.ResizeStartingHandle;
							}

							// なんか見た目がおかしくなってた時もあったのでこのタイミングで作り直す作業
							ShowPopupAdorner(popup.IsKeyboardFocusWithin, isMoving, resizeHandleType, popup.AdornedElement, false);
						}
						else
						{
							// 編集が終わったが、変化がなかったとき

							// 現在設定中に合わせてテキストペインを設定する
							m_annotationStatusViewModel.SetCurrentAnnotationSettings(viewModel.AnnotationType);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				// 連続犯を考慮してアノテーションを非選択状態にする
				m_annotationStatusViewModel.Selection.UnSelectAll(true);
				// 処理中断
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupTextEditCompletedExecute");
			}
		}

		/// <summary>
		/// [PopupSelectionTextPropertyChangedCommand] ポップアップ選択領域内プロパティ変化
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void popupSelectionTextPropertyChangedExecute(object i_sender, ExecutedRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupSelectionTextPropertyChangedExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// Same refresh as the text edit start handler, but without the catch, so a failure
				// here does not deselect all annotations.
				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// テキスト編集開始にするだけ
					setCurrentPopupAnnotationSettings(popup);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupSelectionTextPropertyChangedExecute");
			}
		}

		/// <summary>
		/// [PopupTextFontPropertyChangeCommand] ポップアップ文字編集中のフォントプロパティ変更判定
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="io_args">イベント引数</param>
		private void canPopupTextPropertyChangeExecute(object i_sender, CanExecuteRoutedEventArgs io_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.canPopupTextPropertyChangeExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_args });

				// The command is enabled only when the current annotation type is Popup and a
				// popup is shown. Alignment changes are then always allowed, and any other
				// property follows IsFunctionFontSetting, which
				// popupEnableFunctionFontSettingExecute keeps up to date.
				bool result = false;

				// フォントプロパティが設定できるかどうかチェック
				if (m_annotationStatusViewModel.CurrentAnnotationType == AnnotationTypes.Popup && m_annotationStatusViewModel.IsPopupView)
				{
					// 設定できるか
					CDtRichTextPropertyChangeEventArgs properyChangeEventArgs = (io_args.Parameter as CDtRichTextPropertyChangeEventArgs);
					if (properyChangeEventArgs != null && properyChangeEventArgs.AnnotationPropertyType == DtAnnotationPropertyTypes.PopupTextAlignment)
					{
						result = true;
					}
					else
					{
						result = m_annotationStatusViewModel.IsFunctionFontSetting;
					}
				}

				// 結果格納
				io_args.CanExecute = result;
				// Handled is set in every case, including when CanExecute is false, so routing
				// stops here and no outer binding can enable the command.
				io_args.Handled = true;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.canPopupTextPropertyChangeExecute");
			}
		}

		/// <summary>
		/// [PopupTextFontPropertyChangeCommand] ポップアップ文字編集中のフォントプロパティ変更
		/// Ribbonのイベント、キーイベントから受理する
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="i_args">イベント引数</param>
		private void popupTextPropertyChangeExecute(object i_sender, ExecutedRoutedEventArgs i_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupTextPropertyChangeExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

				// イベントの発生源を対象のポップアップアドーナとする
				CDtPopupAdorner popup = i_sender as CDtPopupAdorner;
				if (popup != null)
				{
					// 対象のポップアップアドーナのビューモデルを取得し、文字編集中通知を行う
					CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popup.ID, false);
					if (viewModel != null && viewModel.IsPopupVisible)
					{
						CDtRichTextPropertyChangeEventArgs properyChangeEventArgs = i_args.Parameter as CDtRichTextPropertyChangeEventArgs;
						if (properyChangeEventArgs != null)
						{
							bool isEnabled = false;
							// Italic and bold toggle: the new value is the inverse of the current
							// setting read from the rich text view model. Both cases return right
							// after setting and skip the text pane refresh. Example: text that is
							// currently bold has IsBold true, so SetPopupTextProperty(false,
							// IsPopupBold) is called.
							switch (properyChangeEventArgs.AnnotationPropertyType)
							{
								case DtAnnotationPropertyTypes.IsPopupItalic:
									// 現在の斜体設定を反転する
									isEnabled = !viewModel.PopupRichTextBoxViewModel.GetTextPropertySettings().IsItalic;
									viewModel.SetPopupTextProperty(isEnabled, properyChangeEventArgs.AnnotationPropertyType);
									return;
								case DtAnnotationPropertyTypes.IsPopupBold:
									// 現在の太字設定を反転する
									isEnabled = !viewModel.PopupRichTextBoxViewModel.GetTextPropertySettings().IsBold;
									viewModel.SetPopupTextProperty(isEnabled, properyChangeEventArgs.AnnotationPropertyType);
									return;
								// Alignment leaves the switch so that the value carried in the
								// event arguments is applied and the text pane is refreshed. Every
								// other property type returns without any change.
								case DtAnnotationPropertyTypes.PopupTextAlignment:
									break;
								default:
									// 対象外のプロパティは処理しない
									return;
							}

							// テキスト方向を設定する
							viewModel.SetPopupTextProperty(properyChangeEventArgs.AnnotationPropertyValue, properyChangeEventArgs.AnnotationPropertyType);

							// テキストペインの値調整
							m_annotationStatusViewModel.SetCurrentAnnotationSettings(viewModel.AnnotationType);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupTextPropertyChangeExecute");
			}
		}

		/// <summary>
		/// Decides whether the ribbon's font settings are enabled for the sending popup, but only
		/// when its view model is a CDtManuscriptTextAnnotationViewModel. Other view model types,
		/// or a missing view model, leave IsFunctionFontSetting unchanged.
		/// </summary>
		private void popupEnableFunctionFontSettingExecute(object i_sender, ExecutedRoutedEventArgs i_args)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupEnableFunctionFontSettingExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

				var sender = i_sender as CDtPopupAdorner;
				if (sender != null)
				{
					var viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(sender.ID, false);
					if (viewModel != null)
					{
						// While editing, fonts can be set when the text is empty or a range is
						// selected. With text present and a collapsed caret they cannot. Outside
						// editing they can always be set. Example: editing non-empty text with no
						// selection gives false.
						var textNoteViewModel = viewModel as CDtManuscriptTextAnnotationViewModel;

						// テキストノートだけ
						if (textNoteViewModel != null)
						{
							// 現在選択中の文字の属性参照設定に写す
							if (textNoteViewModel.IsEditing)
							{
								// 編集中の判定

								// 文字のプロパティ設定できるかどうか
								if (textNoteViewModel.IsTextEmpty || !textNoteViewModel.IsSelectionEmpty)
								{
									// テキストが空か、選択領域がある
									m_annotationStatusViewModel.IsFunctionFontSetting = true;
								}
								else
								{
									// 選択領域がない場合はセットできない
									m_annotationStatusViewModel.IsFunctionFontSetting = false;
								}
							}
							else
							{
								// 非編集の場合、設定可能
								m_annotationStatusViewModel.IsFunctionFontSetting = true;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupEnableFunctionFontSettingExecute");
			}
		}

		/// <summary>
		/// [PopupLinePathConnectCommand] ポップアップ線パス接続
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="i_eventArgs">イベント引数</param>
		private void popupLinePathConnectExecute(object i_sender, ExecutedRoutedEventArgs i_eventArgs)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupLinePathConnectExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_eventArgs });

				// 対象のポップアップアドーナ取得
				var popup = i_eventArgs.Source as CDtPopupAdorner;
				// Both line path handlers take the adorner from io_args.Source rather than from
				// the sender, and they do nothing when it is not an adorner or has no view model.
				if (popup != null)
				{
					// 対象のポップアップアドーナのビューモデルを取得し、線パス接続処理を行う
					var viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popup.ID, false);
					if (viewModel != null)
					{
						// Connect recalculates the line path with the adorner's current ViewRatio
						// and true. The disconnect handler below passes double.MinValue and false
						// instead.
						viewModel.CalculatePopupLinePath(popup.ViewRatio, true);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupLinePathConnectExecute");
			}
		}

		/// <summary>
		/// [PopupLinePathDisconnectCommand] ポップアップ線パス切断
		/// </summary>
		/// <param name="i_sender">コマンド発火元</param>
		/// <param name="i_eventArgs">イベント引数</param>
		private void popupLinePathDisconnectExecute(object i_sender, ExecutedRoutedEventArgs i_eventArgs)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.popupLinePathDisconnectExecute", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_eventArgs });

				// 対象のポップアップアドーナ取得
				var popup = i_eventArgs.Source as CDtPopupAdorner;
				if (popup != null)
				{
					// 対象のポップアップアドーナのビューモデルを取得し、線パス切断処理を行う
					var viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popup.ID, false);
					if (viewModel != null)
					{
						viewModel.CalculatePopupLinePath(double.MinValue, false);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.popupLinePathDisconnectExecute");
			}
		}

		/// <summary>
		/// ポップアップアドーナ用コマンド設定
		/// </summary>
		/// <param name="i_adorner">対象のポップアップアドーナ</param>
		/// <param name="i_viewModel">引き渡し先</param>
		private void setPopupAdornerCommands(CDtPopupAdorner i_adorner, CDtAbstractAnnotationViewModel i_viewModel)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					$"{LOG_CLASS_NAME}.setPopupAdornerCommands",
					"Argument1 = {0} : Argument2 = {1}",
					new object[] { i_adorner, i_viewModel });

				// 非表示管理
				CommandBinding hidePopupCommand = GetCommandBinding(CDtPageObjectCommands.HidePopupCommand);
				// Each step adds this manager's binding to the adorner's own CommandBindings and
				// stores the matching command on the adorner. The command kept on the adorner then
				// finds its handler in the adorner's bindings.
				i_adorner.CommandBindings.Add(hidePopupCommand);
				i_adorner.HideCommand = CDtPageObjectCommands.HidePopupCommand;

				// ポップアップの移動・リサイズ開始準備
				CommandBinding popupMovePreparingCommand = GetCommandBinding(CDtPageObjectCommands.PopupMovePreparingCommand);
				i_adorner.CommandBindings.Add(popupMovePreparingCommand);
				i_adorner.MoveOrResizePreparingCommand = CDtPageObjectCommands.PopupMovePreparingCommand;

				// ポップアップの移動開始管理
				CommandBinding popupMoveStartedCommand = GetCommandBinding(CDtPageObjectCommands.PopupMoveStartedCommand);
				i_adorner.CommandBindings.Add(popupMoveStartedCommand);
				i_adorner.MoveStartedCommand = CDtPageObjectCommands.PopupMoveStartedCommand;

				// ポップアップの移動中管理
				CommandBinding popupMovingCommand = GetCommandBinding(CDtPageObjectCommands.PopupMovingCommand);
				i_adorner.CommandBindings.Add(popupMovingCommand);
				i_adorner.MovingCommand = CDtPageObjectCommands.PopupMovingCommand;

				// ポップアップの移動完了管理
				CommandBinding popupMoveCompletedCommand = GetCommandBinding(CDtPageObjectCommands.PopupMoveCompletedCommand);
				i_adorner.CommandBindings.Add(popupMoveCompletedCommand);
				i_adorner.MoveCompletedCommand = CDtPageObjectCommands.PopupMoveCompletedCommand;

				// ポップアップの移動キャンセル管理
				CommandBinding popupMoveCancelCommand = GetCommandBinding(CDtPageObjectCommands.PopupMoveCancelCommand);
				i_adorner.CommandBindings.Add(popupMoveCancelCommand);
				i_adorner.MoveCancelCommand = CDtPageObjectCommands.PopupMoveCancelCommand;

				// ポップアップのリサイズ開始管理
				CommandBinding popupResizeStartedCommand = GetCommandBinding(CDtPageObjectCommands.PopupResizeStartedCommand);
				i_adorner.CommandBindings.Add(popupResizeStartedCommand);
				i_adorner.ResizeStartedCommand = CDtPageObjectCommands.PopupResizeStartedCommand;

				// ポップアップのリサイズ中管理
				CommandBinding popupResizingCommand = GetCommandBinding(CDtPageObjectCommands.PopupResizingCommand);
				i_adorner.CommandBindings.Add(popupResizingCommand);
				i_adorner.ResizingCommand = CDtPageObjectCommands.PopupResizingCommand;

				// ポップアップのリサイズ完了管理
				CommandBinding popupResizeCompletedCommand = GetCommandBinding(CDtPageObjectCommands.PopupResizeCompletedCommand);
				i_adorner.CommandBindings.Add(popupResizeCompletedCommand);
				i_adorner.ResizeCompletedCommand = CDtPageObjectCommands.PopupResizeCompletedCommand;

				// ポップアップのリサイズキャンセル管理
				CommandBinding popupResizeCancelCommand = GetCommandBinding(CDtPageObjectCommands.PopupResizeCancelCommand);
				i_adorner.CommandBindings.Add(popupResizeCancelCommand);
				i_adorner.ResizeCancelCommand = CDtPageObjectCommands.PopupResizeCancelCommand;

				// ポップアップのテキスト編集フィックスコマンド
				i_adorner.InitializeTextEditFixCommand(CDtPageObjectCommands.PopupFixTextCommand);

				// ポップアップの文字編集開始管理
				CommandBinding popupTextEditStartedCommand = GetCommandBinding(CDtPageObjectCommands.PopupTextEditStartedCommand);
				// The fix command gets no binding here. It is handed to the adorner through
				// InitializeTextEditFixCommand, and FixPopupTextEdit executes it directly with the
				// adorner as target.
				i_adorner.CommandBindings.Add(popupTextEditStartedCommand);
				i_adorner.TextEditStartedCommand = CDtPageObjectCommands.PopupTextEditStartedCommand;

				// ポップアップの文字編集完了管理
				CommandBinding popupTextEditCompletedCommand = GetCommandBinding(CDtPageObjectCommands.PopupTextEditCompletedCommand);
				i_adorner.CommandBindings.Add(popupTextEditCompletedCommand);
				i_adorner.TextEditCompletedCommand = CDtPageObjectCommands.PopupTextEditCompletedCommand;

				// ポップアップの文字選択領域プロパティ変化管理
				CommandBinding popupSelectionTextPropertyChangedCommand = GetCommandBinding(CDtPageObjectCommands.PopupSelectionTextPropertyChangedCommand);
				i_adorner.CommandBindings.Add(popupSelectionTextPropertyChangedCommand);
				i_adorner.SelectionTextPropertyChangedCommand = CDtPageObjectCommands.PopupSelectionTextPropertyChangedCommand;

				// ポップアップの文字編集中のフォントプロパティ変更管理
				CommandBinding popupTextFontPropertyChangeCommand = GetCommandBinding(CDtPageObjectCommands.PopupTextFontPropertyChangeCommand);
				i_adorner.CommandBindings.Add(popupTextFontPropertyChangeCommand);
				i_adorner.TextFontPropertyChangeCommand = CDtPageObjectCommands.PopupTextFontPropertyChangeCommand;

				// ポップアップの文字編集状態によるリボンフォント欄有効化管理
				CommandBinding popupEnableFunctionFontSettingCommnad = GetCommandBinding(CDtPageObjectCommands.PopupEnableFunctionFontSettingCommnad);
				i_adorner.CommandBindings.Add(popupEnableFunctionFontSettingCommnad);
				i_adorner.EnableFunctionFontSettingCommnad = CDtPageObjectCommands.PopupEnableFunctionFontSettingCommnad;

				// ポップアップ線パス接続安定化コマンド
				CommandBinding popupLinePathConnectCommand = GetCommandBinding(CDtPageObjectCommands.PopupLinePathConnectCommand);
				i_adorner.CommandBindings.Add(popupLinePathConnectCommand);
				i_adorner.PopupLinePathConnectCommand = CDtPageObjectCommands.PopupLinePathConnectCommand;

				// ポップアップ線パス切断安定化管理
				CommandBinding popupLinePathDisconnectCommand = GetCommandBinding(CDtPageObjectCommands.PopupLinePathDisconnectCommand);
				i_adorner.CommandBindings.Add(popupLinePathDisconnectCommand);
				i_adorner.PopupLinePathDisconnectCommand = CDtPageObjectCommands.PopupLinePathDisconnectCommand;

				// ポップアップの自主非表示管理
				CommandBinding popupAdornerUnloadedCommand = GetCommandBinding(CDtPageObjectCommands.PopupAdornerUnloadedCommand);
				// This binding connects popupUnloadedExecute, which unregisters and terminates the
				// adorner only when the notification arrives outside this manager's own removals.
				i_adorner.CommandBindings.Add(popupAdornerUnloadedCommand);
				i_adorner.UnloadedCommand = CDtPageObjectCommands.PopupAdornerUnloadedCommand;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.setPopupAdornerCommands");
			}
		}

		#region executePopupMoveOrResizePreparingCommand(移動・リサイズ準備時)

		/// <summary>
		/// [PopupMovePreparingCommand] ポップアップ移動・リサイズ開始準備(移動・リサイズ準備時)について、文字ブロック編集中だった場合は編集を終了させる
		/// </summary>
		/// <param name="i_adorner">ポップアップアドーナ</param>
		/// <param name="i_parameter">PopupMovePreparingCommand処理への引数</param>
		private void executePopupMoveOrResizePreparingCommand(CDtPopupAdorner i_adorner, object i_parameter)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					$"{LOG_CLASS_NAME}.executePopupMoveOrResizePreparingCommand",
					"Argument1 = {0}",
					new object[] { i_adorner });

				// A null adorner does nothing. Otherwise its ID is passed to FixPopupTextEdit,
				// where an ID of 0 would fix every displayed popup.
				if (i_adorner != null)
				{
					FixPopupTextEdit(i_adorner.ID, i_parameter);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.executePopupMoveOrResizePreparingCommand");
			}
		}

		#endregion executePopupMoveOrResizePreparingCommand(移動・リサイズ準備時)

		#region removePopupAdorner(表示済みポップアップアドーナ削除時)

		/// <summary>
		/// 対象のポップアップアドーナを削除する
		/// </summary>
		/// <param name="i_popupAdorner">対象のポップアップアドーナ</param>
		private void removePopupAdorner(CDtPopupAdorner i_popupAdorner)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.removePopupAdorner", "Argument1 = {0}", new object[] { i_popupAdorner });

				// If the adorned element has no adorner layer, this throws before any state is
				// touched, the same check the show and remove-all paths make.
				AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(i_popupAdorner.AdornedElement);
				if (adornerLayer == null)
				{
					InvalidOperationException exception = new InvalidOperationException("Treeに追加してから呼び出してください");
					CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
					throw exception;
				}

				if (i_popupAdorner != null)
				{
					// 削除中フラグアップ
					m_isPopupRemoving = true;

					// 登録済みの場合は削除する
					if (DisplayedPopupAdornerDictionary.Remove(i_popupAdorner.ID))
					{
						// This single-popup path raises PopupHideByOneselfEvent before detaching,
						// and only when the ID was still registered. An unregistered adorner is
						// neither detached nor terminated.
						if (PopupHideByOneselfEvent != null)
						{
							PopupHideByOneselfEvent(i_popupAdorner, new EventArgs());
						}

						// 登録済みポップアップアドーナ削除
						adornerLayer.Remove(i_popupAdorner);

						// All of this runs with the removing flag raised, so an unload
						// notification during these steps is ignored. finally lowers the flag
						// again even after an exception.
						terminatePopupAdorner(i_popupAdorner);

						// ビューモデル更新
						updatePopupVisible(i_popupAdorner.ID, false);
					}
				}
			}
			finally
			{
				// 削除中フラグを下げる
				m_isPopupRemoving = false;
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.removePopupAdorner");
			}
		}

		#endregion removePopupAdorner(表示済みポップアップアドーナ削除時)

		#region adjustedPopupPosition(全ポップアップアドーナの位置情報登録)

		/// <summary>
		/// 表示中のポップアップの位置を調整する
		/// </summary>
		private void adjustedPopupPosition()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart($"{LOG_CLASS_NAME}.adjustedPopupPosition");

				// Adjusts only the view coordinates of registered adorners. With an empty
				// dictionary, nothing happens.
				if (DisplayedPopupAdornerDictionary.Count > 0)
				{
					foreach (var popupAdorner in DisplayedPopupAdornerDictionary.Values)
					{
						// Every displayed adorner gets the pane Scale as its ViewRatio, even one
						// whose view model is not found in the selection.
						popupAdorner.ViewRatio = m_paneData.Scale;
						CDtAbstractAnnotationViewModel viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(popupAdorner.ID, false);
						if (viewModel != null)
						{
							// プロパティ更新
							popupAdorner.UpdateProperty();

							// A popup being moved or resized keeps its current view position so
							// clamping does not override the drag. Its properties are still
							// refreshed first.
							if (viewModel.IsPopupMoving || viewModel.IsPopupResizing)
							{
								// 移動中かリサイズ中の場合何もしない
								continue;
							}

							// Width and height are divided by Scale to give extents in view units.
							// Example: PopupWidth 200 at Scale 2 gives viewWidth 100.
							double viewWidth = viewModel.PopupWidth / m_paneData.Scale;
							double viewHeight = viewModel.PopupHeight / m_paneData.Scale;

							// 位置調整
							// 幅調整
							if (m_paneData.PopupViewArea.Width < viewWidth)
							{
								// A popup wider than the view area is aligned to its right edge,
								// so its left part lies outside. Example: with area X 0 and Right
								// 300, a viewWidth of 400 gives PopupViewX -100.
								viewModel.PopupViewX = m_paneData.PopupViewArea.Right - viewWidth;
							}
							else  // 可視範囲に対して、自身の領域が
							{
								// Otherwise PopupX is clamped into the range X to Right minus
								// viewWidth. Example: with area X 50, Right 350 and viewWidth 100,
								// PopupX 20 becomes 50. PopupX 300 becomes 250, because 300 + 100
								// exceeds 350. PopupX 120 stays 120.
								if (viewModel.PopupX < m_paneData.PopupViewArea.X)
								{
									viewModel.PopupViewX = m_paneData.PopupViewArea.X;
								}
								else if (m_paneData.PopupViewArea.Right < viewModel.PopupX + viewWidth)
								{
									viewModel.PopupViewX = m_paneData.PopupViewArea.Right - viewWidth;
								}
								else
								{
									viewModel.PopupViewX = viewModel.PopupX;
								}
							}

							// 高さ調整
							if (m_paneData.PopupViewArea.Height < viewHeight)
							{
								// Height follows the same rule with Y, Bottom and viewHeight. Only
								// PopupViewX and PopupViewY are written; PopupX and PopupY stay
								// unchanged.
								viewModel.PopupViewY = m_paneData.PopupViewArea.Bottom - viewHeight;
							}
							else  // 可視範囲に対して、自身の領域が
							{
								if (viewModel.PopupY < m_paneData.PopupViewArea.Y)
								{
									viewModel.PopupViewY = m_paneData.PopupViewArea.Y;
								}
								else if (m_paneData.PopupViewArea.Bottom < viewModel.PopupY + viewHeight)
								{
									viewModel.PopupViewY = m_paneData.PopupViewArea.Bottom - viewHeight;
								}
								else
								{
									viewModel.PopupViewY = viewModel.PopupY;
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd($"{LOG_CLASS_NAME}.adjustedPopupPosition");
			}
		}

		#endregion adjustedPopupPosition(全ポップアップアドーナの位置情報登録)

		#region setCurrentPopupAnnotationSettings(操作開始時にテキストペインを合わせる)

		/// <summary>
		/// ポップアップアドーナの操作開始時にテキストペインを合わせる
		/// </summary>
		/// <param name="i_popupAdorner">ポップアップアドーナ</param>
		private void setCurrentPopupAnnotationSettings(CDtPopupAdorner i_popupAdorner)
		{
			// The view model is looked up by the adorner's ID. Settings are refreshed only when it
			// exists and its popup is visible; otherwise only a warning is logged and nothing is
			// thrown.
			var viewModel = m_annotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(i_popupAdorner.ID, false);
			if (viewModel != null && viewModel.IsPopupVisible)
			{
				// 現在設定中に合わせてテキストペインを設定する
				m_annotationStatusViewModel.SetCurrentAnnotationSettings(viewModel.AnnotationType);
			}
			else
			{
				CDtDefines.LOGGER.LogWarning("ViewModelが取れないため、プロパティペインの更新に失敗");
			}
		}

		#endregion setCurrentPopupAnnotationSettings(操作開始時にテキストペインを合わせる)

		/// <summary>
		/// ポップアップアドーナ終了処理
		/// </summary>
		/// <param name="io_popupAdorner">対象のポップアップアドーナ</param>
		private static void terminatePopupAdorner(CDtPopupAdorner io_popupAdorner)
		{
			// 登録済みポップアップアドーナ削除
			io_popupAdorner.CommandBindings.Clear();
			// CommandBindings are cleared before Terminate, so the adorner keeps no bindings to
			// this manager's handlers once it is being torn down.
			io_popupAdorner.Terminate();
		}

		#endregion method private
	}
}
