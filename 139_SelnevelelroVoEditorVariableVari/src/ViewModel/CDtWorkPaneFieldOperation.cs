using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// ワークペインフィールド操作クラス
    /// </summary>
    public class CDtWorkPaneFieldOperation
    {
        /// <summary>
        /// Entry point to every other object this class uses: the edit status (mode, selection
        /// counts, property panel), the variable library, the document view model and the edit
        /// interface manager. It is assigned once in the constructor.
        /// </summary>
        private CDtVariableStatusViewModel m_variableStatusViewModel = null;

        /// <summary>
        /// The pane's elements, in their stacking order. Every loop in this class skips entries
        /// that are not CDtUIField or that have no CDtUIFieldViewModel as DataContext. The GoOrder
        /// methods pass indices in this list to the library as the new order, so list order and
        /// library order must move together.
        /// </summary>
        private ObservableCollection<UIElement> m_fieldCollection = null;

        /// <summary>
        /// Helper that creates new fields on the same status view model and collection. Each call
        /// passes UIFieldViewModelPropertyChanged so that added fields route their events here, the
        /// same way loaded fields do.
        /// </summary>
        private CDtWorkPaneFieldAddOperation m_addOperation = null;

        /// <summary>
        /// True only while SelectFieldCollection changes selection in bulk. UIFieldIsSelected reads
        /// it so that a field selected as part of a batch does not deselect the others and does not
        /// rebuild the property panel once per field. The panel is refreshed once after the batch
        /// instead.
        /// </summary>
        internal bool IsAreaSelect = false;

        /// <summary>
        /// When true, lostFocusUIField skips saving rich text when a field loses selection. The
        /// constructor and the end of RestoreFields reset it to false.
        /// </summary>
        internal bool IsUndo = false;

        /// <summary>
        /// When true, SelectFields and AddFieldOperateMouse take their rectangle from SelectField's
        /// canvas position and size instead of from the mouse point.
        /// </summary>
        internal bool IsDragging = false;

        /// <summary>
        /// 矩形選択で選択状態になったフィールド
        /// </summary>
        internal CDtSelectField SelectField = null;

        /// <summary>
        /// Depth of the LoadFields reloads started by CreateRichTextBoxFromXaml after a parse
        /// failure. Only the call that brings it back to zero logs the exception and shows the
        /// message. If a reload reaches this path again and fails, the inner failure stays quiet
        /// and the outermost failure reports once.
        /// </summary>
        private int m_needCreateRichTextBoxErrorMessageCounter = 0;
        /// <summary>
        /// ワークペインのsetter
        /// </summary>
        /// <param name="i_VariableStatusViewModel">ステータスViewModel</param>
        /// <param name="i_fieldCollection">フィールドコレクション</param>
        public CDtWorkPaneFieldOperation(
            CDtVariableStatusViewModel i_VariableStatusViewModel,
            ObservableCollection<UIElement> i_fieldCollection)
        {
            // Every logged method here uses the same pattern: it logs entry inside try and exit in
            // finally, so the exit entry is written even when the body returns early or throws.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_VariableStatusViewModel, i_fieldCollection);

                m_variableStatusViewModel = i_VariableStatusViewModel;

                m_fieldCollection = i_fieldCollection;

                // The add helper gets the same collection instance, so the fields it creates land
                // directly in the pane list that this class iterates.
                m_addOperation = new CDtWorkPaneFieldAddOperation(i_VariableStatusViewModel, i_fieldCollection);

                // A new operation object starts with saving on focus loss enabled.
                IsUndo = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ワークペインにフィールドを読み込む
        /// </summary>
        public void LoadFields()
        {
            // Rebuilds the pane for the current page. It records the selected field IDs, releases
            // and removes the old UI elements, reads the page's fields from the library on the
            // model task scheduler, and creates a UI element for each one. It then reselects by ID
            // and restores the property panel that belongs to the operation mode. Any exception is
            // caught and shown as a message, so callers never see it thrown.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // When no page is current (index below zero), nothing changes: the old elements
                // and the selection are left as they are.
                if (m_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex < 0)
                {
                    return;
                }

                // Selected IDs are captured before the elements are torn down and reselected after
                // the rebuild, so the selection survives a reload. For example, if fields "A" and
                // "C" were selected and only "A" still exists on the page, only "A" is selected
                // again.
                List<string> selectedFieldIdList = ClearSelectedField();

                // Must run after the IDs are read, because it clears the collection they are read
                // from.
                initializeLoadFields();

                // These locals are written inside the action and read after RunNew, so the code
                // relies on the action having finished when RunNew returns.
                Collection<CDtField> fieldCollection = null;
                bool isSet = false;
                DtFieldKind kind = DtFieldKind.None;
                // Reads the current page's field list from the library. In a non-select mode it
                // also records which field kind the property panel was prepared for. A non-select
                // mode other than the two add modes still sets isSet, with kind left at None.
                Action action = new Action(() =>
                {
                    fieldCollection = m_variableStatusViewModel.VariableLib.VariableDocument.VariablePageCollection[
                               m_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].GetFieldCollection();
                    if (m_variableStatusViewModel.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject)
                    {
                        if (m_variableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.AddTextField)
                        {
                            kind = DtFieldKind.Text;
                        }
                        else if (m_variableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.AddImageField)
                        {
                            kind = DtFieldKind.Image;
                        }
                        isSet = true;
                    }
                    return;
                });

                // The document view model is cast to CDtOutputDocumentViewModel to reach its
                // document model's task scheduler, so it must be of that type.
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)m_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel)
                    .DocumentModel.TaskScheduler, action);

                // In an add mode, the panel's current values are copied into tempfpVM before the
                // panel is cleared, so the defaults chosen for the next field survive the reload
                // and can be put back at the end.
                CDtFieldPropertyViewModel tempfpVM = null;
                if (isSet)
                {
                    tempfpVM = new CDtFieldPropertyViewModel();
                    tempfpVM.SetFieldPropertyVMProperty(m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel, kind);
                }
                // The panel is cleared before any field is created or reselected, so panel
                // handlers do not fire against stale fields during loading.
                m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = null;
                // 現在のページのフィールドコレクションからワークペインにフィールドを読み込む
                foreach (CDtField libField in fieldCollection)
                {
                    // Fields of a kind other than text or image come back null and get no UI
                    // element. The library order becomes the pane order.
                    CDtUIField uiField = loadFieldFromLibrary(libField);
                    if (uiField != null)
                    {
                        m_fieldCollection.Add(uiField);
                        // Forces a layout pass right after insertion, so later code that reads
                        // ActualWidth or ActualHeight on this element sees measured values.
                        uiField.UpdateLayout();
                    }
                }
                // IDs that no longer exist on the page are ignored. Selecting runs
                // SetEditStatusFieldProperty, which may rebuild the panel.
                SelectFieldCollection(selectedFieldIdList, true);
                // In select mode the panel is cleared even if reselection just filled it. In an
                // add mode the saved copy is restored so the next add uses the same settings.
                if (m_variableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.SelectObject)
                {
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = null;
                }
                else
                {
                    // 編集画面初期化のためのプロパティ操作
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = tempfpVM;
                }
                // Refreshes the selected text and image counts and the DB insert button label for
                // the rebuilt pane.
                CountSelectedField();
            }
            catch (Exception e)
            {
                // Exceptions are handed to loadFieldsExceptionHandle and not rethrown, so a failed
                // load leaves a partly built pane and a message, not an exception.
                loadFieldsExceptionHandle(e);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Detaches and disposes each UI field's view model before the collection is cleared. Clear
        /// on an ObservableCollection raises Reset, not Remove, and FieldCollectionChanged releases
        /// resources only on Remove, so without this loop the old view models would keep their
        /// handlers.
        /// </summary>
        private void initializeLoadFields()
        {
            //子UIから必要箇所のみリソースを解放する
            foreach (UIElement tempComponent in m_fieldCollection)
            {
                CDtUIField tempField = tempComponent as CDtUIField;
                if (tempField != null)
                {
                    releaseUIFieldResources(tempField);
                }
            }
            m_fieldCollection.Clear();
        }

        /// <summary>
        /// Logs every exception. It shows a message box only when the status view model is not
        /// already handling an unhandled exception, which avoids a second dialog on top of that
        /// handling.
        /// </summary>
        private void loadFieldsExceptionHandle(Exception ex)
        {
            // Out-of-memory failures get their own message ID. All other exceptions share a second
            // one.
            if (ex is CDtOutOfMemoryException)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(ex);

                if (!m_variableStatusViewModel.IsOnUnhandledException)
                {
                    // Out Of Memory例外への対処は全体メッセージで表示する。
                    CDtShowMessageBox.ShowMessageBox("MG_VRE_0002", "MG_VRE_0002");
                    return;
                }
            }
            else
            {
                CDtVariableEditorDefines.Logger.LogErrorException(ex);

                if (!m_variableStatusViewModel.IsOnUnhandledException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_VRE_0003", "MG_VRE_0003");
                }
            }
        }

        /// <summary>
        /// DBSettingDialogViewModel　PropertyChangedイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの送信者を表すオブジェクト</param>
        /// <param name="i_event">イベントのデータ</param>
        public void DBSettingDialogViewModelPropertyChanged(
            object i_sender, PropertyChangedEventArgs i_event)
        {
            // When the selected database record changes, the fields are redrawn from the new
            // record. Unselected text fields get their preview text again, while selected ones
            // keep their editing view. Image fields redraw regardless of selection. A null event,
            // or any other property name, does nothing.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_sender, i_event);
                if (i_event == null)
                {
                    return;
                }
                string sPropertyName = i_event.PropertyName;
                switch (sPropertyName)
                {
                    case "SelectedRecordNumber":
                        // 選択中テキストフィールドのプロパティパネルを表示する。                        
                        foreach (UIElement tempComponent in m_fieldCollection)
                        {
                            CDtUIField tempField = tempComponent as CDtUIField;
                            if (tempField != null)
                            {
                                CDtUIFieldViewModel uiFieldVM = tempField.DataContext as CDtUIFieldViewModel;
                                if (uiFieldVM == null)
                                {
                                    continue;
                                }
                                if (uiFieldVM is CDtUITextFieldViewModel)
                                {
                                    // A selected text field is being edited, so replacing its
                                    // content with preview text would overwrite what the user sees
                                    // while editing.
                                    if (!uiFieldVM.IsSelected)
                                    {
                                        (uiFieldVM as CDtUITextFieldViewModel).DisplayPreviewText();
                                    }
                                }
                                else if (uiFieldVM is CDtUIImageFieldViewModel)
                                {
                                    (uiFieldVM as CDtUIImageFieldViewModel).DisplayFieldImage(false);
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールド追加Add処理（初回クリック時）を行う。
        /// </summary>
        /// <param name="i_pageCanvas">ページ描画Canvas</param>
        internal void AddFieldOperateMouse(Canvas i_pageCanvas)
        {
            // Creates one field where the user clicked or dragged in an add mode, registers it in
            // the library, and then returns to select mode. The whole add sits between
            // StartUndoRedoFieldProperty and EndUndoRedoFieldProperty.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_pageCanvas);

                // Undo/Redoバッファを開始する
                m_variableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                double x;
                double y;
                double width;
                double height;

                // A drag rectangle counts only when it is wider and taller than 1. Anything
                // smaller is treated as a click at the mouse point with the default size for the
                // kind. A drawn size is raised to the minimum field size, for example a drawn
                // width below FIELD_WIDTH_MIN becomes FIELD_WIDTH_MIN.
                if (IsDragging && SelectField.Width > 1 && SelectField.Height > 1)
                {
                    x = Canvas.GetLeft(SelectField);
                    y = Canvas.GetTop(SelectField);
                    width = Math.Max(CDtVariableEditorDefines.FIELD_WIDTH_MIN, SelectField.Width);
                    height = Math.Max(CDtVariableEditorDefines.FIELD_HEIGHT_MIN, SelectField.Height);
                }
                else
                {
                    // The position is read relative to the page canvas, so the new field's
                    // top-left corner lands on the click point in canvas coordinates.
                    Point mousePoint = Mouse.GetPosition(i_pageCanvas);
                    x = mousePoint.X;
                    y = mousePoint.Y;

                    switch (m_variableStatusViewModel.EditStatusViewModel.OperationMode)
                    {
                        case DtOperationModes.AddTextField:
                            width = CDtVariableEditorDefines.TEXT_FIELD_WIDTH_DEFAULT;
                            height = CDtVariableEditorDefines.TEXT_FIELD_HEIGHT_DEFAULT;
                            break;
                        case DtOperationModes.AddImageField:
                            width = CDtVariableEditorDefines.IMAGE_FIELD_WIDTH_DEFAULT;
                            height = CDtVariableEditorDefines.IMAGE_FIELD_HEIGHT_DEFAULT;
                            break;
                        // Outside the two add modes the size is zero. No UI field is created
                        // further down in that case.
                        default:
                            width = 0;
                            height = 0;
                            break;
                    }
                }
                Rect rect = new Rect(x, y, width, height);

                CDtUIField tempUIField = null;

                // The mode decides the UI field type. Any other mode leaves tempUIField null, so
                // nothing is added, but the undo bracket is still closed and the mode is still set
                // back to select.
                switch (m_variableStatusViewModel.EditStatusViewModel.OperationMode)
                {
                    case DtOperationModes.AddTextField:
                        // フィールド種類が文字列フィールドの場合文字列UIフィールドを作成する。
                        tempUIField = new CDtUITextField(m_variableStatusViewModel.EditStatusViewModel,
                            m_variableStatusViewModel.VariableLib.VariableDataBase,
                            m_variableStatusViewModel.VariableEditIFManager);
                        break;
                    case DtOperationModes.AddImageField:
                        // フィールド種類が画像フィールドの場合、画像UIフィールドを作成する。
                        tempUIField = new CDtUIImageField(m_variableStatusViewModel.EditStatusViewModel,
                            m_variableStatusViewModel.VariableLib.VariableDataBase,
                            m_variableStatusViewModel.VariableEditIFManager);
                        break;
                    default:
                        break;          //何もしない
                }

                // The field gets the panel's current property view model, which holds the defaults
                // set when the add mode was entered, and UIFieldViewModelPropertyChanged as its
                // handler.
                if (tempUIField != null)
                {
                    //　フィールド情報を初期化してフィールドライブラリに登録する。
                    m_addOperation.AddFieldToLibrary(rect, tempUIField,
                        m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel,
                        UIFieldViewModelPropertyChanged);
                }

                // Closes the undo bracket before the mode changes. Clearing Mouse.OverrideCursor
                // afterwards returns cursor control to the individual elements.
                m_variableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();

                // 追加モードを終了し、選択モードにする
                m_variableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;
                //カーソルを元に戻す
                Mouse.OverrideCursor = null;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ドキュメントにドラッグされた場合、呼び出される。
        /// </summary>
        /// <param name="i_rect">フィールドの位置、サイズ</param>
        /// <param name="i_dbFieldText">フィールドデータ</param>
        internal void AddTextFieldInsertDBField(Rect i_rect, string i_dbFieldText)
        {
            // Creates a text field at the given rectangle containing the given DB field text. The
            // work is done by the add helper, which also gets the shared handler.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_rect, i_dbFieldText);

                m_addOperation.AddTextFieldInsertDBField(i_rect, i_dbFieldText, UIFieldViewModelPropertyChanged);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 矩形選択時、矩形内にあるフィールドを選択状態にする。
        /// </summary>
        internal void SelectFields()
        {
            // Adds to the selection every field lying completely inside the drag rectangle. Fields
            // that are already selected stay selected and are not looked at again.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // Without a drag there is no rectangle to test, and SelectField would not describe
                // one.
                if (!IsDragging)
                {
                    return;
                }

                // Only unrotated canvas bounds are compared, on both sides. A rotated field is
                // therefore tested by its unrotated box.
                Rect rect = new Rect(Canvas.GetLeft(SelectField),
                                     Canvas.GetTop(SelectField),
                                     SelectField.Width,
                                     SelectField.Height);

                List<string> selectIdList = new List<string>();
                foreach (UIElement uiElement in m_fieldCollection)
                {
                    CDtUIField uiField = uiElement as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && !uiFieldVM.IsSelected)
                        {
                            Rect fieldRect = new Rect(Canvas.GetLeft(uiField),
                                             Canvas.GetTop(uiField),
                                             uiField.Width,
                                             uiField.Height);
                            // Containment must be complete. With a rectangle of 0,0,50,50, a field
                            // at 10,10 sized 20x20 is selected, while a field at 40,40 sized 20x20
                            // only overlaps and is not.
                            if (rect.Contains(fieldRect))
                            {
                                selectIdList.Add(uiFieldVM.FieldID);
                            }
                        }
                    }
                }
                // Passing true also rebuilds the property panel once for the new selection.
                SelectFieldCollection(selectIdList, true);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 選択中のフィールドをクリアする。
        /// </summary>
        /// <returns>選択解除したフィールドID一覧</returns>
        internal List<string> ClearSelectedField()
        {
            // Deselects every selected field and returns their IDs, so that callers such as
            // LoadFields can restore the selection later. With nothing selected it returns an
            // empty list and nothing changes.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // While this flag is set, SetEditStatusFieldProperty does not rebuild the panel
                // for the partly cleared selection. The finally block resets it even if
                // deselection throws.
                m_variableStatusViewModel.EditStatusViewModel.IsClearingField = true;

                List<string> fieldIdList = new List<string>();
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField tempField = tempComponent as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM =
                            tempField.DataContext as CDtUIFieldViewModel;

                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            fieldIdList.Add(uiFieldVM.FieldID);
                        }
                    }
                }
                // Deselection does not refresh the panel. The handlers that react to each field's
                // change deal with that.
                SelectFieldCollection(fieldIdList, false);

                return fieldIdList;
            }
            finally
            {
                m_variableStatusViewModel.EditStatusViewModel.IsClearingField = false;
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドのカーソルを変更する
        /// </summary>
        internal void ChangeFieldBorderCursor()
        {
            // Sets the cursor of the eight resize handles on every field for the current mode. In
            // select mode each handle shows its resize direction: the TopLeft and BottomRight
            // corners get NWSE, TopRight and BottomLeft get NESW, Top and Bottom get NS, and Left
            // and Right get WE. In an add mode every handle shows the cross cursor, so pointing at
            // an existing field still reads as placing a new one.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // Only the add modes use this value on the handles. In modes other than select or
                // add it stays null, which clears the handle's own cursor.
                Cursor clickCursol = null;
                switch (m_variableStatusViewModel.EditStatusViewModel.OperationMode)
                {
                    case DtOperationModes.SelectObject:
                        clickCursol = Cursors.SizeAll;
                        break;
                    case DtOperationModes.AddTextField:
                    case DtOperationModes.AddImageField:
                        clickCursol = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
                        break;
                    default:
                        break;
                }

                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField field = tempComponent as CDtUIField;
                    if (field != null)
                    {
                        bool isMoveCursor = false;
                        if (m_variableStatusViewModel.EditStatusViewModel.OperationMode == DtOperationModes.SelectObject)
                        {
                            isMoveCursor = true;
                        }
                        // アドべーナーからカーソル情報を取得
                        FrameworkElement adornerControl = UIUtility.GetFieldAdornerControl(field);
                        if (adornerControl != null)
                        {
                            Thumb tl = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "TopLeft");
                            if (tl != null)
                            {
                                tl.Cursor = isMoveCursor ? Cursors.SizeNWSE : clickCursol;
                            }
                            Thumb t = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "Top");
                            if (t != null)
                            {
                                t.Cursor = isMoveCursor ? Cursors.SizeNS : clickCursol;
                            }
                            Thumb tr = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "TopRight");
                            if (tr != null)
                            {
                                tr.Cursor = isMoveCursor ? Cursors.SizeNESW : clickCursol;
                            }
                            Thumb bl = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "BottomLeft");
                            if (bl != null)
                            {
                                bl.Cursor = isMoveCursor ? Cursors.SizeNESW : clickCursol;
                            }
                            Thumb b = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "Bottom");
                            if (b != null)
                            {
                                b.Cursor = isMoveCursor ? Cursors.SizeNS : clickCursol;
                            }
                            Thumb br = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "BottomRight");
                            if (br != null)
                            {
                                br.Cursor = isMoveCursor ? Cursors.SizeNWSE : clickCursol;
                            }
                            Thumb l = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "Left");
                            if (l != null)
                            {
                                l.Cursor = isMoveCursor ? Cursors.SizeWE : clickCursol;
                            }
                            Thumb r = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(adornerControl, "Right");
                            if (r != null)
                            {
                                r.Cursor = isMoveCursor ? Cursors.SizeWE : clickCursol;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 移動キャンセル時に呼び出される。
        /// </summary>
        internal void UIFieldMoveCancel()
        {
            // Undoes the visual offset of a move that was cancelled. During a drag the offset
            // lives only in the BorderLine margin, so setting that margin back to zero returns the
            // outline to the field's real position without touching the library.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);
                for (int i = 0; i < m_fieldCollection.Count; i++)
                {
                    CDtUIField uiField = m_fieldCollection[i] as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;

                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            Thumb border = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(uiField, "BorderLine");
                            if (border != null)
                            {
                                border.Margin = new Thickness(0);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 選択フィールドの文字列フィールド数と画像フィールド数をカウントする。
        /// </summary>
        internal void CountSelectedField()
        {
            // Counts the selected text and image fields, stores both counts on the edit status,
            // and picks the label of the DB insert button from them.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                CDtUIImageFieldViewModel imageField = null;
                int textFieldCount = 0;
                int imageFieldCount = 0;
                foreach (UIElement component in m_fieldCollection)
                {
                    CDtUIField field = component as CDtUIField;
                    if (field == null)
                    {
                        continue;
                    }
                    CDtUIFieldViewModel fieldVM = field.DataContext as CDtUIFieldViewModel;
                    if (fieldVM == null)
                    {
                        continue;
                    }
                    if (!fieldVM.IsSelected)
                    {
                        continue;
                    }
                    if (field is CDtUITextField)
                    {
                        textFieldCount++;
                    }
                    else if (field is CDtUIImageField)
                    {
                        imageFieldCount++;
                        // Holds the last selected image field seen. It matters only when exactly
                        // one image field is selected.
                        imageField = field.DataContext as CDtUIImageFieldViewModel;
                    }
                }
                m_variableStatusViewModel.EditStatusViewModel.SelectedTextFieldCount = textFieldCount;
                m_variableStatusViewModel.EditStatusViewModel.SelectedImageFieldCount = imageFieldCount;

                string dbInsertBtnText;
                // One label is used only when the selection is exactly one image field that
                // already has a DB field set. For example, one such image and no text gives the
                // first label, while one image plus one text field, or two images, gives the
                // other.
                if ((textFieldCount == 0) && (imageFieldCount == 1) &&
                    (imageField != null) && (imageField.IsSettingDBField()))
                {
                    dbInsertBtnText = CDtViewProperties.WindowResourceDictionary["GL_VRE_0005_0003"] as string;
                }
                else
                {
                    dbInsertBtnText = CDtViewProperties.WindowResourceDictionary["GL_VRE_0005_0012"] as string;
                }
                m_variableStatusViewModel.EditStatusViewModel.DBInsertBtnText = dbInsertBtnText;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// UIフィールドドラッグ開始時に呼び出される。
        /// </summary>
        internal void UIFieldDragStarted()
        {
            // Starting a drag on one field starts it on every selected field, so a multi-selection
            // moves as a group.
            try
            {

                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField uiField = tempComponent as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            uiField.DragStartedField();
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// UIフィールドドラッグ時に呼び出される。
        /// </summary>
        /// <param name="sender">ドラッグしたUIフィールド</param>
        internal void UIFieldDragDelta(object sender)
        {
            // Handles one drag step. The sender's view model carries the DragDeltaEventArgs of the
            // handle being dragged. The border thumb means a move of all selected fields, and any
            // other thumb means a resize. The view then auto-scrolls if the mouse is near the pane
            // edge.
            try
            {

                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     sender);

                // The sender must be a CDtUIFieldViewModel whose DragDeltaEventArgs has been set,
                // and the event source must be a Thumb.
                CDtUIFieldViewModel uiFieldVM = sender as CDtUIFieldViewModel;
                DragDeltaEventArgs args = uiFieldVM.DragDeltaEventArgs;

                Thumb thumb = args.Source as Thumb;
                if (thumb.Name == "BorderLine")
                {
                    UIFieldDragDeltaMove(uiFieldVM, args);
                }
                else
                {
                    // A resize receives only the event args, so it affects the handle's own field
                    // and not the other selected fields.
                    CDtTextUtility.UIFieldDragDeltaResize(args);
                }
                // Auto-scrolling runs on every step, so holding the mouse near an edge keeps
                // scrolling while the drag continues.
                AutoScroll(thumb);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// UIフィールドドラッグ移動時に呼び出される。
        /// </summary>
        /// <param name="i_uiFieldVM">ドラッグしたUIフィールド</param>
        /// <param name="args">ドラック時に必要な情報</param>
        internal void UIFieldDragDeltaMove(CDtUIFieldViewModel i_uiFieldVM, DragDeltaEventArgs args)
        {
            // Moves every selected field by the drag step. The step is accumulated in each field's
            // BorderLine margin rather than in its canvas position, and UIFieldDragComplete later
            // turns it into a real position.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     args);
                // 選択中のUIフィールド全て
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField uiField = tempComponent as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            Thumb border = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(uiField, "BorderLine");
                            if (border != null)
                            {
                                // The current margin is the offset built up so far during this
                                // drag. The new step is added to it.
                                double left = border.Margin.Left;
                                double top = border.Margin.Top;

                                // 角度補正後の移動後座標を算出
                                double angle = i_uiFieldVM.FieldPropertySizePositionViewModel.FieldAngle - uiFieldVM.FieldPropertySizePositionViewModel.FieldAngle;

                                // 変化量から回転前の座標変化量に戻す
                                double adjustHorizontalChange = args.HorizontalChange * Math.Cos((angle) * Math.PI / 180) + args.VerticalChange * Math.Cos((90 + angle) * Math.PI / 180);
                                // The step arrives in the dragged field's rotated frame and is
                                // turned into this field's frame by the angle difference a: h' =
                                // h·cos a − v·sin a and v' = h·sin a + v·cos a. For example, if
                                // the dragged field is at 90° and this field is at 0°, then a is
                                // 90 and a step of (10, 0) becomes (0, 10), which is straight down
                                // on screen for both fields. If a is 0 the step is unchanged.
                                double adjustVerticalChange = args.HorizontalChange * Math.Sin((angle) * Math.PI / 180) + args.VerticalChange * Math.Sin((90 + angle) * Math.PI / 180);

                                double toleft = left + adjustHorizontalChange;
                                double totop = top + adjustVerticalChange;
                                // The opposite right and bottom margins cancel the left and top
                                // ones, so the border shifts without changing size.
                                border.Margin = new Thickness(toleft, totop, -toleft, -totop);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        ///  UIフィールドのプロパティのサイズおよび配置を更新する。
        /// </summary>
        /// <param name="uiField">フィールドのUI要素</param>
        internal void UpdateFieldPositionPropertyViewModel(CDtUIField uiField)
        {
            // Refreshes a field's size and position properties after a change. For a text field
            // its position property is recomputed first. If the panel is showing and exactly one
            // field is selected, the values are copied into the panel.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     uiField);

                // The DataContext must be a CDtUIFieldViewModel here, because the cast is direct.
                if (((CDtUIFieldViewModel)uiField.DataContext).FieldKind == DtFieldKind.Text)
                {
                    (uiField.DataContext as CDtUITextFieldViewModel).SetPositionProperty();
                }
                // フィールド設定ウィンドウに表示されている場合
                if ((m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null) &&
                    (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1))
                {
                    //フレームワークにフィールド設定ウィンドウ上の値を一時退避する。
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.
                    SetFieldPropertySizePositionVMProperty(((CDtUIFieldViewModel)uiField.DataContext).FieldPropertySizePositionViewModel);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドを選択状態にする。
        /// </summary>
        /// <param name="i_fieldIdList">フィールドIDリスト</param>
        /// <param name="i_isSelect">選択状態を有効にするかどうか</param>
        internal void SelectFieldCollection(List<string> i_fieldIdList, bool i_isSelect)
        {
            // Selects or deselects the fields whose IDs are in the list. A null or empty list
            // returns at once, with no flag change and no panel refresh. IDs that match no element
            // are ignored, and an ID listed twice selects the field only once because each element
            // is tested once.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_fieldIdList, i_isSelect);

                if (i_fieldIdList == null || i_fieldIdList.Count == 0)
                {
                    return;
                }

                // Set for the whole batch so that UIFieldIsSelected, running for each changed
                // field, does not clear the other selected fields or rebuild the panel per field.
                IsAreaSelect = true;
                Collection<CDtUIField> selectField = new Collection<CDtUIField>();
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField uiField = tempComponent as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        // Matching elements are gathered first and changed in a second loop, in
                        // pane order.
                        if (uiFieldVM != null && i_fieldIdList.Contains(uiFieldVM.FieldID))
                        {
                            selectField.Add(uiField);
                        }
                    }
                }
                foreach (CDtUIField uiField in selectField)
                {
                    CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                    if (i_isSelect)
                    {
                        uiFieldVM.SelectedUIField(uiField);
                    }
                    else
                    {
                        uiFieldVM.UnSelectedUIField();
                    }
                }
                // When selecting, the panel is rebuilt once for the new selection. Deselection
                // leaves the panel to the other handlers.
                IsAreaSelect = false;
                if (i_isSelect)
                {
                    SetEditStatusFieldProperty();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// UIフィールドキー操作時に呼び出される。
        /// </summary>
        internal void UIFieldKeyMovement()
        {
            // Moves all selected fields by one arrow-key step and writes the new positions to
            // their view models, to the library and, when exactly one field is selected, to the
            // panel. The whole batch sits in one undo-redo property bracket.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                // 親画面からキー操作されたイベントを
                // 選択中のUIフィールドに適用する。
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField uiField = tempComponent as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            // Holding Ctrl uses the smaller step FIELD_KEY_MINMOVEMENT. Otherwise
                            // the step is FIELD_KEY_MOVEMENT.
                            double keyMovementPixel;
                            if (CDtUIUtility.IsCtrlKeyDown())
                            {
                                keyMovementPixel = CDtVariableEditorDefines.FIELD_KEY_MINMOVEMENT;
                            }
                            else
                            {
                                keyMovementPixel = CDtVariableEditorDefines.FIELD_KEY_MOVEMENT;
                            }

                            // 移動位置を取得する。
                            double x = Canvas.GetLeft(uiField);
                            double y = Canvas.GetTop(uiField);
                            double? dblX = null;
                            double? dblY = null;

                            // The keys are read from the live keyboard state, so two arrows held
                            // together move the field diagonally. Up stops at minus the field
                            // height, where the field sits just above the page. For example, with
                            // y = 3, a step of 10 and height 20, y becomes max(−7, −20) = −7. Once
                            // y reaches −20 the guard fails and Up leaves y unset.
                            if (Keyboard.IsKeyDown(Key.Up) && y > -uiField.ActualHeight)
                            {
                                // 「↑」キーの場合、移動位置を－（keyMovementPixel）移動させる。ただし、座標は常時-フィールド高さ未満にしない。
                                dblY = Math.Max(y - keyMovementPixel, -uiField.ActualHeight);
                            }
                            // Down stops at the page height. For example, with y = 595, a step of
                            // 10 and a page height of 600, y becomes min(605, 600) = 600.
                            if (Keyboard.IsKeyDown(Key.Down) &&
                                y < m_variableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight)
                            {
                                // 「↓」キーの場合、移動位置を＋（keyMovementPixel）移動させる。ただし、座標は常時ページの高さを超えないようにする。
                                dblY = Math.Min(y + keyMovementPixel,
                                    m_variableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight);
                            }
                            // Left is limited to minus the field width, the same way Up is limited
                            // to minus the height.
                            if (Keyboard.IsKeyDown(Key.Left) && x > -uiField.ActualWidth)
                            {
                                // 「←」キーの場合、移動位置を－（keyMovementPixel）移動させる。ただし、座標は常時-フィールド幅未満にしない。
                                dblX = Math.Max(x - keyMovementPixel, -uiField.ActualWidth);
                            }
                            // Right is limited to the page width. At that limit the guard fails
                            // and no X value is produced.
                            if (Keyboard.IsKeyDown(Key.Right) &&
                                x < m_variableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth)
                            {
                                // 「→」キーの場合、移動位置を＋（keyMovementPixel）移動させる。ただし、座標は常時ページの幅を超えないようにする。
                                dblX = Math.Min(x + keyMovementPixel,
                                    m_variableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth);
                            }

                            // If no key yields a value, for example because every pressed key is
                            // already at its limit, the field is left untouched. A null axis
                            // passed to SetPosition keeps that axis unchanged.
                            if (dblY != null || dblX != null)
                            {
                                uiField.SetPosition(dblX, dblY);
                                if (dblX != null)
                                {
                                    uiFieldVM.FieldPropertySizePositionViewModel.PositionX = (double)dblX;
                                }
                                if (dblY != null)
                                {
                                    uiFieldVM.FieldPropertySizePositionViewModel.PositionY = (double)dblY;
                                }

                                // バリアブルドキュメントにフィールドの位置情報を設定する。
                                uiFieldVM.SetPostionPropertyToLibrary();

                                // フィールド設定ウィンドウに表示されている場合
                                if ((m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null) &&
                                    (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1))
                                {
                                    //フレームワークにフィールド設定ウィンドウ上の値を一時退避する。
                                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.
                                    SetFieldPropertySizePositionVMProperty(uiFieldVM.FieldPropertySizePositionViewModel);
                                }
                            }
                        }
                    }
                }

                m_variableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// UIフィールドプロパティのサイズ変更を反映する。
        /// </summary>
        /// <param name="i_sender">サイズ変更したUIフィールド</param>
        internal void ChangeUIFieldPropertySizePosition(object i_sender)
        {
            // Applies a size, position or angle entered in the property panel to the UI element
            // that has the sender's field ID. A sender that is not a field view model is ignored.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_sender);

                CDtUIFieldViewModel uiFieldVM = i_sender as CDtUIFieldViewModel;
                if (uiFieldVM == null)
                {
                    return;
                }

                // The element is looked up by ID in the current pane, so the field must be on the
                // displayed page.
                CDtUIField field = getUIField(uiFieldVM.FieldID);
                field.SetPosition(uiFieldVM.FieldPropertySizePositionViewModel.GetFieldPositionRect());
                field.SetAngle(uiFieldVM.FieldPropertySizePositionViewModel.FieldAngle);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドライブラリから要素を削除する。
        /// </summary>
        internal void DeleteFieldToLibrary()
        {
            // Deletes every selected field from the library and from the pane.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);
                // The loop runs from the end so that RemoveAt does not shift the indices of
                // entries not yet visited. For example, with selected entries at 1 and 3 out of 5,
                // entry 3 is removed first and entry 1 is still at index 1.
                for (int i = m_fieldCollection.Count - 1; i >= 0; i--)
                {
                    CDtUIField tempField = m_fieldCollection[i] as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = tempField.DataContext as CDtUIFieldViewModel;

                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            // 現在のページのフィールドコレクションから
                            // 選択中のフィールドを削除する
                            uiFieldVM.UnSelectedUIField();

                            // バリアブルライブラリから削除する
                            m_variableStatusViewModel.DeleteField(uiFieldVM.LibField);

                            // The element is removed only after it has been deselected and removed
                            // from the library. If FieldCollectionChanged is attached, the Remove
                            // event then releases the element's view model.
                            m_fieldCollection.RemoveAt(i);
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドの順序を最前面に変更する
        /// </summary>
        internal void GoOrderMostFrontField()
        {
            // Moves the selected fields to the end of the pane list, which is the front per the
            // summary, keeping their relative order. The library is told each field's target index
            // before the list entry moves. All of it runs inside one undo-redo group.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.VariableEditIFManager.StartUndoRedoGroup();

                int bottomIndex = m_fieldCollection.Count - 1;
                // Walking from the end, j counts the selected fields already placed, so the target
                // is bottomIndex − j. Example with [A,B,C,D,E] and B, D selected: D goes to 4,
                // giving [A,B,C,E,D]; B goes to 3, giving [A,C,E,B,D]. Moves only shift entries
                // that have already been visited, so the indices still to visit stay valid.
                for (int i = bottomIndex, j = 0; i >= 0; i--)
                {
                    CDtUIField uiField = m_fieldCollection[i] as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            int insertTopIndex = bottomIndex - j;
                            // A field already at its target still has its order written to the
                            // library, but the list is not moved.
                            if (i == insertTopIndex)
                            {
                                // 現在のterm番号と移動後のterm番号が同じ場合はバリアブルライブラリ内のフィールド情報だけを編集する
                                changeFieldOrderToVariableLib(uiFieldVM, i);
                                j++;
                            }
                            else
                            {
                                changeFieldOrderToVariableLib(uiFieldVM, insertTopIndex);

                                // 選択中のフィールドが一番下にくるように
                                // フィールドコレクション内のフィールドを移動させる
                                m_fieldCollection.Move(i, insertTopIndex);
                                j++;
                            }
                        }
                    }
                }

                m_variableStatusViewModel.VariableEditIFManager.EndUndoRedoGroup();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドの順序を最背面に変更する
        /// </summary>
        internal void GoOrderMostBackField()
        {
            // Moves the selected fields to the start of the pane list, the back, keeping their
            // relative order. It mirrors GoOrderMostFrontField and runs inside one undo-redo
            // group.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.VariableEditIFManager.StartUndoRedoGroup();

                int bottomIndex = m_fieldCollection.Count - 1;
                // Walking from the start, j is the next free slot at the front. Example with
                // [A,B,C,D,E] and B, D selected: B goes to 0, giving [B,A,C,D,E]; D goes to 1,
                // giving [B,D,A,C,E]. Each move shifts only entries at indices already passed, so
                // the walk stays correct.
                for (int i = 0, j = 0; i <= bottomIndex; i++)
                {
                    CDtUIField uiField = m_fieldCollection[i] as CDtUIField;
                    if (uiField != null)
                    {
                        CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                        if (uiFieldVM != null && uiFieldVM.IsSelected)
                        {
                            int insertTopIndex = j;
                            if (i == insertTopIndex)
                            {
                                // 現在のterm番号と移動後のterm番号が同じ場合はバリアブルライブラリ内のフィールド情報だけを編集する
                                changeFieldOrderToVariableLib(uiFieldVM, i);
                                j++;
                            }
                            else
                            {
                                // The library receives the target index before the list move, so
                                // both use the same order.
                                changeFieldOrderToVariableLib(uiFieldVM, insertTopIndex);

                                // 選択中のフィールドが先頭にくるように
                                // フィールドコレクション内のフィールドを移動させる
                                m_fieldCollection.Move(i, insertTopIndex);
                                j++;
                            }
                        }
                    }
                }

                m_variableStatusViewModel.VariableEditIFManager.EndUndoRedoGroup();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドの順序を 1つ前面に変更する
        /// </summary>
        internal void GoOrderFrontField()
        {
            // Moves each selected field one step toward the end of the list, the front, inside one
            // undo-redo group. Walking from the end means a field that has just moved is not
            // reached again in the same call.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.VariableEditIFManager.StartUndoRedoGroup();

                int bottomIndex = m_fieldCollection.Count - 1;
                // Example with [A,B,C,D] and B, C selected: C swaps with D, giving [A,B,D,C]; then
                // B swaps with D, giving [A,D,B,C]. Both fields moved one step.
                for (int i = bottomIndex; i >= 0; i--)
                {
                    CDtUIField uiField = m_fieldCollection[i] as CDtUIField;
                    if (uiField == null)
                    {
                        continue;
                    }
                    CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                    if (uiFieldVM == null || !uiFieldVM.IsSelected)
                    {
                        continue;
                    }
                    // The last field cannot go further forward. Only its library order is written
                    // again.
                    if (m_fieldCollection.Count - 1 == i)
                    {
                        // バリアブルライブラリ内のフィールド情報を編集する
                        changeFieldOrderToVariableLib(uiFieldVM, i);
                    }
                    else
                    {
                        int underNo = i + 1;
                        CDtUIField underUIField = m_fieldCollection[underNo] as CDtUIField;
                        if (underUIField != null)
                        {
                            CDtUIFieldViewModel underUIFieldVM = underUIField.DataContext as CDtUIFieldViewModel;
                            // If the next field is also selected, this one stays, which keeps a
                            // selected block together. For example, in [A,B,C] with B and C
                            // selected, C is last and stays, so B stays as well.
                            if (underUIFieldVM != null && underUIFieldVM.IsSelected)
                            {
                                // 下のフィールドが選択中なら操作しない
                                changeFieldOrderToVariableLib(uiFieldVM, i);
                                continue;
                            }
                        }
                        changeFieldOrderToVariableLib(uiFieldVM, underNo);
                        // An entry after this one that is not a UI field is swapped like an
                        // unselected field.
                        m_fieldCollection.Move(i, underNo);
                    }
                }
                m_variableStatusViewModel.VariableEditIFManager.EndUndoRedoGroup();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドの順序を 1つ背面に変更する
        /// </summary>
        internal void GoOrderBackField()
        {
            // Moves each selected field one step toward the start of the list, the back, inside
            // one undo-redo group. It mirrors GoOrderFrontField but walks from the start.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.VariableEditIFManager.StartUndoRedoGroup();

                // Example with [A,B,C,D] and B, C selected: B swaps with A, giving [B,A,C,D]; then
                // C swaps with A, giving [B,C,A,D].
                for (int i = 0; i < m_fieldCollection.Count; i++)
                {
                    CDtUIField uiField = m_fieldCollection[i] as CDtUIField;
                    if (uiField == null)
                    {
                        continue;
                    }
                    CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                    if (uiFieldVM == null || !uiFieldVM.IsSelected)
                    {
                        continue;
                    }
                    // The first field cannot go further back. Only its library order is written
                    // again.
                    if (i == 0)
                    {
                        // バリアブルライブラリ内のフィールド情報を編集する
                        changeFieldOrderToVariableLib(uiFieldVM, i);
                    }
                    else
                    {
                        int overNo = i - 1;
                        CDtUIField overUIField = m_fieldCollection[overNo] as CDtUIField;
                        if (overUIField != null)
                        {
                            CDtUIFieldViewModel overUIFieldVM = overUIField.DataContext as CDtUIFieldViewModel;
                            // If the previous field is also selected, this one stays, so a
                            // selected block at the start does not split apart.
                            if (overUIFieldVM != null && overUIFieldVM.IsSelected)
                            {
                                // 上のフィールドが選択中なら操作しない
                                changeFieldOrderToVariableLib(uiFieldVM, i);
                                continue;
                            }
                        }
                        changeFieldOrderToVariableLib(uiFieldVM, overNo);
                        // A swap with the previous entry moves that entry to i. The walk continues
                        // at i + 1, which this swap did not touch.
                        m_fieldCollection.Move(i, overNo);
                    }
                }
                m_variableStatusViewModel.VariableEditIFManager.EndUndoRedoGroup();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドのset focusableを変更する。
        /// </summary>
        /// <param name="i_focusable">フィールドのフォーカスを変更するか</param>
        internal void FocusableFieldCollection(bool i_focusable)
        {
            // Sets whether every field's inner controls can take keyboard focus. Text and image
            // fields change different parts, and other elements are untouched.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_focusable);

                for (int i = 0; i < m_fieldCollection.Count; i++)
                {
                    // フィールドタイプの取得。
                    focusableField(i, i_focusable);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 編集中のフィールドを取得する。
        /// </summary>
        /// <returns>編集中のフィールド</returns>
        internal FrameworkElement GetFocusedUIField()
        {
            // Returns the first selected field that contains keyboard focus, or null if the list
            // is null or no selected field has focus. The log records the result in finally.
            FrameworkElement focusedField = null;
            try
            {

                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                if (m_fieldCollection != null)
                {
                    foreach (UIElement tempComponent in m_fieldCollection)
                    {
                        CDtUIField uiField = tempComponent as CDtUIField;
                        if (uiField != null)
                        {
                            CDtUIFieldViewModel uiFieldVM = uiField.DataContext as CDtUIFieldViewModel;
                            if (uiFieldVM == null)
                            {
                                continue;
                            }

                            // Both conditions are needed: a field can be selected without having
                            // focus, for example after a rectangle selection.
                            if (uiFieldVM.IsSelected && uiField.IsKeyboardFocusWithin)
                            {
                                focusedField = uiField;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "focusedField: {0}", focusedField);
            }
            return focusedField;
        }

        /// <summary>
        /// 編集中のフィールドを一式保存する
        /// </summary>
        internal void FixEditing()
        {
            // Saves the rich text of the selected text fields. Image fields and unselected fields
            // are skipped.
            foreach (UIElement tempComponent in m_fieldCollection)
            {
                FrameworkElement field = tempComponent as FrameworkElement;
                if (field != null)
                {
                    CDtUITextFieldViewModel uiFieldVM = field.DataContext as CDtUITextFieldViewModel;
                    if (uiFieldVM != null && uiFieldVM.IsSelected)
                    {
                        // A true result means the parse failed and the pane has already been
                        // reloaded, so the loop stops instead of touching elements from before the
                        // reload.
                        if (SaveRichTextBox(uiFieldVM))
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// フィールドの順番を前後関係を入れ替える。
        /// </summary>
        /// <param name="i_uiFieldVM">対象のフィールドViewModel</param>
        /// <param name="i_insertNo">変更先のフィールドの順番</param>
        private void changeFieldOrderToVariableLib(CDtUIFieldViewModel i_uiFieldVM, int i_insertNo)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_uiFieldVM, i_insertNo);
                // The index is the position the field will take in m_fieldCollection, so the
                // library order follows the pane order.
                m_variableStatusViewModel.ChangeFieldOrder(i_uiFieldVM.LibField, i_insertNo);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }

        }

        /// <summary>
        /// スクロールバーのオートスクロール
        /// </summary>
        /// <param name="thumb">フィールド（のスランブ）</param>
        private static void AutoScroll(Thumb thumb)
        {
            // Edge-triggered scrolling for drags. When the mouse is within SCROLL_ADJUST_VALUE of
            // an edge of the ancestor ScrollViewer named WorkPaneScrollViewer, the view scrolls
            // SCROLL_VALUE toward that edge. For example, in a viewer 800 wide a mouse at x = 780
            // is at or beyond 770, so the view scrolls 10 to the right. Horizontal and vertical
            // are checked independently, so a corner scrolls both ways.
            const double SCROLL_ADJUST_VALUE = 30;
            const double SCROLL_VALUE = 10;
            ScrollViewer viewer = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(thumb, typeof(ScrollViewer), "WorkPaneScrollViewer") as ScrollViewer;
            Point mousePoint = Mouse.GetPosition(viewer);
            if ((mousePoint.X >= viewer.ActualWidth - SCROLL_ADJUST_VALUE))
            {
                viewer.ScrollToHorizontalOffset(viewer.HorizontalOffset + SCROLL_VALUE);
            }
            else if (mousePoint.X <= SCROLL_ADJUST_VALUE)
            {
                viewer.ScrollToHorizontalOffset(viewer.HorizontalOffset - SCROLL_VALUE);
            }
            if ((mousePoint.Y >= viewer.ActualHeight - SCROLL_ADJUST_VALUE))
            {
                viewer.ScrollToVerticalOffset(viewer.VerticalOffset + SCROLL_VALUE);
            }
            else if (mousePoint.Y <= SCROLL_ADJUST_VALUE)
            {
                viewer.ScrollToVerticalOffset(viewer.VerticalOffset - SCROLL_VALUE);
            }
        }

        /// <summary>
        /// フィールド情報からUIフィールドを取得する。
        /// </summary>
        /// <param name="i_fieldID">フィールドID</param>
        /// <returns>UIフィールド</returns>
        private CDtUIField getUIField(string i_fieldID)
        {
            // Linear search by field ID. It returns the first match, or null if no element on the
            // pane has that ID.
            CDtUIField resultField = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_fieldID);
                // 現在のフィールドから
                // フィールドIDと等しいフィールドを探す
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField tempField = tempComponent as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel uiFieldVm = tempField.DataContext as CDtUIFieldViewModel;

                        if (uiFieldVm != null && i_fieldID == uiFieldVm.FieldID)
                        {
                            resultField = tempField;
                            break;
                        }
                    }
                }

                return resultField;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", resultField);
            }
        }

        /// <summary>
        /// フィールドのFocusableを変更する。
        /// </summary>
        /// <param name="i_index">編集フィールドのコレクションのインデックス</param>
        /// <param name="i_focusable">フィールドのフォーカスを変更するか</param>
        private void focusableField(int i_index, bool i_focusable)
        {
            // Sets Focusable on the two inner parts of a text field (content and border) or of an
            // image field (frame and area). The properties are written only when at least one
            // differs from the requested value.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_index, i_focusable);

                if (m_fieldCollection[i_index] is CDtUITextField)
                {
                    CDtUITextField uiTextField = m_fieldCollection[i_index] as CDtUITextField;
                    if (uiTextField.ContentUI.Focusable != i_focusable || uiTextField.FieldBorder.Focusable != i_focusable)
                    {
                        uiTextField.ContentUI.Focusable = i_focusable;
                        uiTextField.FieldBorder.Focusable = i_focusable;
                    }
                }
                else if (m_fieldCollection[i_index] is CDtUIImageField)
                {
                    CDtUIImageField uiImageField = m_fieldCollection[i_index] as CDtUIImageField;
                    if (uiImageField.ImageFrame.Focusable != i_focusable || uiImageField.ImageArea.Focusable != i_focusable)
                    {
                        uiImageField.ImageFrame.Focusable = i_focusable;
                        uiImageField.ImageArea.Focusable = i_focusable;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Creates the UI element for one library field: it places it from the stored position,
        /// attaches the library field to its view model, applies the rotation, and subscribes
        /// UIFieldViewModelPropertyChanged. It returns null for unknown kinds, or when the element
        /// has no CDtUIFieldViewModel as DataContext.
        /// </summary>
        private CDtUIField loadFieldFromLibrary(CDtField i_field)
        {
            CDtUIField resultField = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_field);

                CDtUIField tempField = null;

                switch (i_field.FieldKind)
                {
                    case DtFieldKind.Text:
                        // 対象フィールドが文字列フィールドの場合は、文字列UIフィールドを作成し、Canvasに配置する。
                        tempField = new CDtUITextField(m_variableStatusViewModel.EditStatusViewModel,
                            m_variableStatusViewModel.VariableLib.VariableDataBase,
                            m_variableStatusViewModel.VariableEditIFManager);
                        break;
                    case DtFieldKind.Image:
                        // 対象フィールドが画像フィールドの場合は、画像UIフィールドを作成し、Canvasに配置する。
                        tempField = new CDtUIImageField(m_variableStatusViewModel.EditStatusViewModel,
                            m_variableStatusViewModel.VariableLib.VariableDataBase,
                            m_variableStatusViewModel.VariableEditIFManager);
                        break;
                    default:
                        break;
                }

                // Kinds other than text and image get no element, and LoadFields skips them.
                if (tempField == null)
                {
                    return null;
                }

                CDtFieldProperty fieldProperty = i_field.GetProperty();

                // Stored values are in points and are truncated to int before conversion to device
                // pixels, so a left edge of 10.7 pt is placed as 10 pt.
                double uiFieldPositionX = CIwUnitConverter.PtToDevPixel((int)fieldProperty.FieldPositionSetting.Left);
                double uiFieldPositionY = CIwUnitConverter.PtToDevPixel((int)fieldProperty.FieldPositionSetting.Top);
                double uiFieldWidth = CIwUnitConverter.PtToDevPixel((int)fieldProperty.FieldPositionSetting.Width);
                double uiFieldHeight = CIwUnitConverter.PtToDevPixel((int)fieldProperty.FieldPositionSetting.Height);

                // The position is set before the library field is attached, and the rotation
                // afterwards, in this order.
                tempField.SetPosition(uiFieldPositionX, uiFieldPositionY, uiFieldWidth, uiFieldHeight);
                CDtUIFieldViewModel uiFieldVM = tempField.DataContext as CDtUIFieldViewModel;
                if (uiFieldVM == null)
                {
                    return null;
                }

                // UIフィールドのDataContext属性にVariableライブラリ要素を登録する。
                uiFieldVM.SetFieldLibrary(i_field);

                // 回転属性を設定する。
                tempField.SetAngle(fieldProperty.FieldPositionSetting.Angle);

                // This subscription is the one releaseUIFieldResources removes, so every loaded
                // field must pass through that method to drop its link to this object.
                uiFieldVM.PropertyChanged += new PropertyChangedEventHandler(UIFieldViewModelPropertyChanged);
                resultField = tempField;

                return resultField;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", resultField);
            }
        }

        /// <summary>
        /// UIフィールド選択時に呼び出される。
        /// </summary>
        /// <param name="sender">操作したUIフィールド</param>
        private void UIFieldIsSelected(object sender)
        {
            // Runs when a field's selection changes. A plain click replaces the selection,
            // Ctrl-click or a bulk operation adds to it. Afterwards the counts are refreshed,
            // focus is moved to the pane when nothing is left selected, the field switches to edit
            // or preview display, and the panel is rebuilt unless a bulk operation is running.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     sender);

                CDtUIFieldViewModel uiFieldVM = sender as CDtUIFieldViewModel;

                // 操作したUIフィールド以外のフィールドを
                // 選択状態から解除する。
                int index = 0;
                List<string> fieldIdList = new List<string>();
                for (int i = 0; i < m_fieldCollection.Count; i++)
                {
                    CDtUIField tempField = m_fieldCollection[i] as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel tempUIFieldVM = tempField.DataContext as CDtUIFieldViewModel;

                        // The sender's own index is remembered for the focus calls below. If the
                        // sender is not found, index stays 0. Other selected fields are collected
                        // for deselection only when the sender has just become selected, no bulk
                        // operation is running and Ctrl is not held.
                        if (tempUIFieldVM.FieldID.Equals(uiFieldVM.FieldID))
                        {
                            index = i;
                            continue;
                        }

                        //フィールドを新規に選択した場合は同時に選択状態になったフィールドをクリアする
                        if (uiFieldVM.IsSelected && !IsAreaSelect && !CDtUIUtility.IsCtrlKeyDown())
                        {
                            //非選択フィールドの場合では処理を行わない
                            if (!tempUIFieldVM.IsSelected)
                            {
                                continue;
                            }
                            fieldIdList.Add(tempUIFieldVM.FieldID);
                        }
                    }
                }
                SelectFieldCollection(fieldIdList, false);

                // The counts must be current before the SelectedFieldCount check below.
                CountSelectedField();

                // フィールドの選択状態を
                // 解除した場合フォーカスを入れる。
                if (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 0)
                {
                    // With nothing selected, focus goes to the enclosing ScrollViewer so that keys
                    // stop reaching a field, and both the editing field and the panel are cleared.
                    ScrollViewer viewer = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(uiFieldVM.FieldElement, typeof(ScrollViewer)) as ScrollViewer;
                    if (viewer != null)
                    {
                        viewer.Focus();
                    }
                    m_variableStatusViewModel.EditStatusViewModel.EditingField = null;
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = null;
                }

                if (uiFieldVM.IsSelected)
                {
                    gotFocusUIField(index);
                }
                else
                {
                    lostFocusUIField(index);
                }

                // The text document's page padding is set again from the field's size and position
                // settings whenever selection changes.
                if (uiFieldVM.FieldKind == DtFieldKind.Text)
                {
                    (uiFieldVM as CDtUITextFieldViewModel).FieldTextBox.Document.PagePadding = uiFieldVM.FieldPropertySizePositionViewModel.FieldPadding;
                }

                // 文字列UIフィールドの選択行を変更したときにプロパティパネルを更新する。
                if (!IsAreaSelect)
                {
                    // During a bulk operation SelectFieldCollection rebuilds the panel once at the
                    // end instead.
                    SetEditStatusFieldProperty();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドがフォーカスを獲得した時に呼び出される。
        /// </summary>
        /// <param name="i_fieldIndex">フィールドインデックス</param>
        private void gotFocusUIField(int i_fieldIndex)
        {
            // Switches a text field to its editing display when it becomes selected. If any of its
            // property sub view models is missing, SetProperty fills them. Image fields need
            // nothing here.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_fieldIndex);

                CDtUIField tempUIField = m_fieldCollection[i_fieldIndex] as CDtUIField;
                if (tempUIField == null)
                {
                    return;
                }

                // UIフィールドが文字列UIフィールドだった場合
                if (tempUIField.DataContext is CDtUITextFieldViewModel)
                {
                    CDtUITextFieldViewModel uiFieldVM = tempUIField.DataContext as CDtUITextFieldViewModel;
                    uiFieldVM.DisplayEditingText();
                    if (uiFieldVM.FieldPropertyTextViewModel == null ||
                        uiFieldVM.FieldPropertyArrangementViewModel == null ||
                        uiFieldVM.FieldPropertyDecorationViewModel == null ||
                        uiFieldVM.FieldPropertyTextViewModel == null ||
                        uiFieldVM.FieldPropertySizePositionViewModel == null)
                    {
                        uiFieldVM.SetProperty();
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドがフォーカスを失った時に呼び出される。
        /// </summary>
        /// <param name="i_fieldIndex">フィールドインデックス</param>
        private void lostFocusUIField(int i_fieldIndex)
        {
            // Saves a text field's rich text when it loses selection, then shows its preview text.
            // An index past the end of the list returns without action.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                     i_fieldIndex);


                // The list can be shorter than when the index was taken, for example after a
                // reload.
                if (i_fieldIndex >= m_fieldCollection.Count)
                {
                    return;
                }

                CDtUIField tempUIField = m_fieldCollection[i_fieldIndex] as CDtUIField;
                if (tempUIField == null)
                {
                    return;
                }

                // UIフィールドが文字列フィールドだった場合
                if (tempUIField.DataContext is CDtUITextFieldViewModel)
                {
                    CDtUITextFieldViewModel uiFieldVM = tempUIField.DataContext as CDtUITextFieldViewModel;
                    // Saving is skipped while IsUndo is set, so the editor's text is not written
                    // back over library content that an undo is restoring.
                    if (!IsUndo)
                    {
                        if (SaveRichTextBox(uiFieldVM))
                        {
                            // A true result comes only from a XAML parse failure, after the pane
                            // has already been reloaded, so the old view model is not touched
                            // further.
                            return;
                        }
                    }
                    // Field property handlers are detached before showing the preview, so the
                    // panel no longer follows this field.
                    uiFieldVM.UnSetFieldPropertyChanged();
                    // 文字列UIフィールドの非編集中のテキストを表示する。
                    uiFieldVM.DisplayPreviewText();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 文字列フィールドの編集内容(RTB)を保存する
        /// </summary>
        /// <param name="uiTextFieldVM">文字列フィールドのUIフィールドViewModel</param>
        /// <returns>フィールドの保存時にエラーが発生した場合</returns>
        private bool SaveRichTextBox(CDtUITextFieldViewModel uiTextFieldVM)
        {
            // Saves a text field's rich text to the library only when it differs from what is
            // stored. It compares the document XAML, the opacity and the decoration settings. It
            // returns true if either the stored or the new XAML fails to parse, and false when
            // nothing changed or the save succeeded.
            CDtTextFieldProperty oldTextFieldProperty = (CDtTextFieldProperty)uiTextFieldVM.LibTextField.GetProperty();
            string oldRTBXamlString = oldTextFieldProperty.RTBXamlString;

            RichTextBox tempmpRTB = null;
            bool io_isError = false;
            bool isError = false;
            // 旧RTBのXAMLからRTB復元
            tempmpRTB = CreateRichTextBoxFromXaml(oldRTBXamlString, ref io_isError);
            // If the stored XAML fails to parse, nothing is compared or saved, and the failure is
            // returned.
            isError = io_isError;
            if (!io_isError)
            {
                // 旧RTB XAML: RTBから復元したリッチテキストボックスのXAMLを取得
                string oldTempXaml = XamlWriter.Save(tempmpRTB.Document);
                // 新RTB XAML: 処理ドキュメントのRTB保存から取り出したリッチテキストボックスのXAMLを取得
                string newTempXaml = XamlWriter.Save(uiTextFieldVM.FieldTextBox.Document);

                // 旧RTB XAML,新RTB XAMLからXML宣言を消す(各XAMLのXML宣言が異なるため)
                string re_oldXaml = oldTempXaml.Replace(" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"", "");
                // 新RTB XAMLからXML宣言を消す
                newTempXaml = newTempXaml.Replace(" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"", "");

                //RTB プロパティ比較データ
                CDtFieldPropertyDecorationViewModel tempPropertyDecorationViewModel =
                    new CDtFieldPropertyDecorationViewModel();
                // The stored decoration settings, plus the opacity of the rebuilt box, form the
                // baseline that the field's current decoration is compared against.
                tempPropertyDecorationViewModel.SetFieldDecorationSetting(uiTextFieldVM.LibTextField.GetProperty().FieldDecorationSetting);
                // Opacity comes from the box rebuilt from the stored XAML, because that is where
                // the saved opacity lives.
                tempPropertyDecorationViewModel.AllOpacity = tempmpRTB.Opacity;
                // RTB XAMLが異なる場合(本文に差分が発生したと判断。XAMLに本文は保存される)
                if ((re_oldXaml != newTempXaml) ||
                    (tempmpRTB.Opacity != uiTextFieldVM.FieldTextBox.Opacity) ||
                    (!uiTextFieldVM.FieldPropertyDecorationViewModel.IsSameProperty(tempPropertyDecorationViewModel)))
                {
                    // The new document XAML is parsed once as a check before anything is written.
                    // A failure sets io_isError, and the save is abandoned.
                    CreateRichTextBoxFromXaml(newTempXaml, ref io_isError);
                    if (io_isError)
                    {
                        isError = true;
                    }
                    else
                    {
                        // If an undo buffer is already being filled by the caller, the writes join
                        // it. Otherwise they form their own group.
                        if (!(m_variableStatusViewModel.EditStatusViewModel.IsAddingUndoBuffer))
                        {
                            m_variableStatusViewModel.VariableEditIFManager.StartUndoRedoGroup();
                        }

                        //XAMLを文字列形式で保存する。
                        string rtbXaml = XamlWriter.Save(uiTextFieldVM.FieldTextBox);
                        //バリアブルライブラリに文字列形式データを登録する。
                        m_variableStatusViewModel.VariableEditIFManager.
                            SetStringRTBXaml(uiTextFieldVM.LibTextField, rtbXaml);

                        //バリアブルライブラリにフィールドの表示属性を登録する。
                        m_variableStatusViewModel.VariableEditIFManager.SetFieldDecorationSetting(uiTextFieldVM.LibTextField,
                            uiTextFieldVM.FieldPropertyDecorationViewModel.GetFieldDecorationSetting());

                        if (!(m_variableStatusViewModel.EditStatusViewModel.IsAddingUndoBuffer))
                        {
                            m_variableStatusViewModel.VariableEditIFManager.EndUndoRedoGroup();
                        }
                    }
                }
            }
            // The saved string is the XAML of the whole RichTextBox, not only of its document,
            // which is why the stored form is rebuilt as a RichTextBox above.
            return isError;
        }

        /// <summary>
        /// XAMLからリッチテキストボックスを作成する。
        /// </summary>
        private RichTextBox CreateRichTextBoxFromXaml(string i_xaml, ref bool io_isError)
        {
            // Parses XAML into a RichTextBox. It returns null if the root element is not a
            // RichTextBox. Only a XamlParseException is caught, and other exceptions propagate.
            RichTextBox result = null;
            // The string is encoded as UTF-8 bytes for the reader. The stream is disposed when the
            // block ends.
            using (MemoryStream fileStream = new MemoryStream(new UTF8Encoding().GetBytes(i_xaml)))
            {
                try
                {
                    result = XamlReader.Load(fileStream) as RichTextBox;
                }
                catch (XamlParseException ex)
                {
                    //UndoRedo中のバッファを破棄する
                    m_variableStatusViewModel.VariableEditIFManager.CancelUndoRedoBuffer();
                    // After a parse failure the pending undo buffer is discarded and the pane is
                    // rebuilt from the library. The counter marks the reload as nested, so a
                    // failure inside it does not show a second message.
                    try
                    {
                        m_needCreateRichTextBoxErrorMessageCounter++;
                        //remake page
                        LoadFields();
                    }
                    finally
                    {
                        m_needCreateRichTextBoxErrorMessageCounter--;
                    }
                    // Only the outermost failure logs and shows the message, as explained at the
                    // counter field.
                    if (m_needCreateRichTextBoxErrorMessageCounter == 0)
                    {
                        CDtVariableEditorDefines.Logger.LogErrorException(ex);
                        CDtShowMessageBox.ShowMessageBox("MG_VRE_0025", CDtVariableEditorDefines.GetMessageID("MG_VRE_0025"));
                    }
                    // The flag is only ever set to true here and never reset, so callers must pass
                    // it in as false.
                    io_isError = true;
                }
            }
            return result;
        }

        /// <summary>
        /// UIフィールドドラッグ完了時に呼び出される。
        /// </summary>
        private void UIFieldDragComplete()
        {
            // Finishes a drag for every selected field inside one undo-redo property bracket. A
            // field whose BorderLine margin is nonzero while Ctrl is held is duplicated at the
            // offset, and the original stays in place. Any other field is moved or resized to its
            // new bounds. If copies were made, the selection is replaced by the copies.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                m_variableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                List<string> duplicateFieldIdList = new List<string>();
                // The count is read once, before the loop.
                int count = m_fieldCollection.Count;
                for (int i = 0; i < count; i++)
                {
                    CDtUIField tempField = m_fieldCollection[i] as CDtUIField;
                    if (tempField == null)
                    {
                        continue;
                    }
                    CDtUIFieldViewModel uiFieldVM = tempField.DataContext as CDtUIFieldViewModel;

                    if (uiFieldVM == null || !uiFieldVM.IsSelected)
                    {
                        continue;
                    }

                    // The field is told first that its drag has ended, before its offset is read.
                    tempField.DragCompletedField();
                    Thumb border = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<Thumb>(tempField, "BorderLine");
                    if (border == null)
                    {
                        continue;
                    }
                    // A Ctrl-drop with zero offset is a plain drop and goes to
                    // changeSizeOrMoveUIField.
                    if (CDtUIUtility.IsCtrlKeyDown() && border.Margin != new Thickness(0))
                    {
                        // 移動中にctrlが押されていたときフィールドを複製する
                        string fieldId = duplicateUIField(tempField, border.Margin);
                        if (!string.IsNullOrEmpty(fieldId))
                        {
                            duplicateFieldIdList.Add(fieldId);
                        }
                    }
                    else
                    {
                        changeSizeOrMoveUIField(tempField, border.Margin);
                    }
                    // The margin goes back to zero in both cases, so the outline sits on the
                    // field's real position again.
                    border.Margin = new Thickness(0);
                }
                // Copies become the selection, so a following drag or key move acts on them.
                if (duplicateFieldIdList.Count > 0)
                {
                    ClearSelectedField();
                    SelectFieldCollection(duplicateFieldIdList, true);
                }

                m_variableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// UIフィールドを複製し、ライブラリに登録する
        /// </summary>
        /// <param name="i_uiField">対象フィールド</param>
        /// <param name="i_margin">マージン</param>
        /// <returns>追加したフィールドID</returns>
        private string duplicateUIField(CDtUIField i_uiField, Thickness i_margin)
        {
            // Creates a copy of a field shifted by the drag offset and registers it in the
            // library. It returns the new field ID, or null when the offset is zero or the field
            // has no size and position view model.
            string result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_uiField, i_margin);

                // A zero offset would place the copy exactly on the original.
                if (i_margin.Left == 0 && i_margin.Top == 0)
                {
                    return null;
                }

                CDtUIFieldViewModel uiFieldVM = i_uiField.DataContext as CDtUIFieldViewModel;
                if (uiFieldVM == null || uiFieldVM.FieldPropertySizePositionViewModel == null)
                {
                    return null;
                }

                double FieldAngle = uiFieldVM.FieldPropertySizePositionViewModel.FieldAngle;
                // The margin is in the field's rotated frame, and the formula turns it into canvas
                // coordinates: x += mL·cos θ − mT·sin θ and y += mL·sin θ + mT·cos θ. For example,
                // at θ = 0 the copy sits at left + mL, top + mT. At θ = 90 it sits at left − mT,
                // top + mL. The copy takes the original's unrotated width and height.
                double x = Canvas.GetLeft(i_uiField) + i_margin.Left * Math.Cos(FieldAngle * Math.PI / 180) + i_margin.Top * Math.Cos((90 + FieldAngle) * Math.PI / 180);
                double y = Canvas.GetTop(i_uiField) + i_margin.Left * Math.Sin(FieldAngle * Math.PI / 180) + i_margin.Top * Math.Sin((90 + FieldAngle) * Math.PI / 180);
                Rect rect = new Rect(x, y, i_uiField.Width, i_uiField.Height);

                // 複製元フィールドのプロパティをもとに、複製先フィールドのプロパティを作る
                CDtFieldPropertyViewModel fpVM = new CDtFieldPropertyViewModel();
                // The copy's properties come from the original's view model. For a text field, the
                // XAML of its content is also passed so the copy gets the same text.
                fpVM.SetFieldPropertyFromFieldViewModel(uiFieldVM);
                string rtbXaml = null;
                if (uiFieldVM.FieldKind == DtFieldKind.Text)
                {
                    rtbXaml = XamlWriter.Save((i_uiField as CDtUITextField).ContentUI);
                }

                // The call goes through CopyFieldToLibrary on this class, which also clears
                // IsLoadingField.
                result = this.CopyFieldToLibrary(rect, uiFieldVM.FieldKind, fpVM, rtbXaml);

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// UIフィールドのサイズ/位置のライブラリだけを変更する
        /// </summary>
        /// <param name="i_uiField">対象フィールド</param>
        /// <param name="i_margin">マージン</param>
        private void changeSizeOrMoveUIField(CDtUIField i_uiField, Thickness i_margin)
        {
            // Writes a field's final bounds after a drag to the UI, its view model, the library
            // and, when exactly one field is selected, the panel. It returns without changes when
            // there is no offset and the size and position already match the view model.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_uiField, i_margin);

                CDtUIFieldViewModel uiFieldVM = i_uiField.DataContext as CDtUIFieldViewModel;
                if (uiFieldVM == null || uiFieldVM.FieldPropertySizePositionViewModel == null)
                {
                    return;
                }

                CDtFieldPropertySizePositionViewModel sizePosition = uiFieldVM.FieldPropertySizePositionViewModel;
                // This early return keeps an unchanged click-release from writing to the library.
                if (i_margin.Left == 0 && i_margin.Top == 0 &&
                    i_uiField.Width == sizePosition.Width && i_uiField.Height == sizePosition.Height &&
                    Canvas.GetLeft(i_uiField) == sizePosition.PositionX && Canvas.GetTop(i_uiField) == sizePosition.PositionY)
                {
                    return;
                }
                // 選択中のフィールドが何もしていない又は大きさは同じなのに少し動かした場合UIフィールドのLeft,Topにnullが入る場合がある。
                // もしくは移動の潰しの場合、移動をさせたくないためマージンから座標を算出する
                double FieldAngle = sizePosition.FieldAngle;
                // Same rotated-frame conversion as in duplicateUIField. For a resize the margin is
                // zero, so x and y stay at the current canvas position and only the size is
                // updated.
                double x = Canvas.GetLeft(i_uiField) + i_margin.Left * Math.Cos(FieldAngle * Math.PI / 180) + i_margin.Top * Math.Cos((90 + FieldAngle) * Math.PI / 180);
                double y = Canvas.GetTop(i_uiField) + i_margin.Left * Math.Sin(FieldAngle * Math.PI / 180) + i_margin.Top * Math.Sin((90 + FieldAngle) * Math.PI / 180);

                // Width and height are read from ActualWidth and ActualHeight after repositioning.
                i_uiField.SetPosition(x, y);
                // UIフィールドのプロパティのX座標を変更する。
                sizePosition.PositionX = x;
                // UIフィールドのプロパティのY座標を変更する。
                sizePosition.PositionY = y;
                // UIフィールドのプロパティに幅を変更する。
                sizePosition.Width = i_uiField.ActualWidth;
                // UIフィールドのプロパティに高さを変更する。
                sizePosition.Height = i_uiField.ActualHeight;

                // バリアブルドキュメントにフィールドの位置情報を設定する。
                uiFieldVM.SetPostionPropertyToLibrary();

                // フィールド設定ウィンドウに表示されている場合
                if ((m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null) &&
                    (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1))
                {
                    //フレームワークにフィールド設定ウィンドウ上の値を一時退避する。
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.
                    SetFieldPropertySizePositionVMProperty(uiFieldVM.FieldPropertySizePositionViewModel);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Undoes what loadFieldFromLibrary set up: it clears a text field's preview, unsubscribes
        /// the shared handler, disposes the view model and clears DataContext. A second call on the
        /// same element finds no view model and returns.
        /// </summary>
        private void releaseUIFieldResources(CDtUIField tempField)
        {
            CDtUIFieldViewModel tempFieldVM = tempField.DataContext as CDtUIFieldViewModel;

            if (tempFieldVM == null)
            {
                return;
            }

            if (tempFieldVM.FieldKind == DtFieldKind.Text)
            {
                ((CDtUITextFieldViewModel)tempFieldVM).ClearPreviewText();
            }

            // A new delegate for the same instance method compares equal to the subscribed one, so
            // this removes the subscription made when the field was loaded.
            tempFieldVM.PropertyChanged -= new PropertyChangedEventHandler(UIFieldViewModelPropertyChanged);
            tempFieldVM.Dispose();
            // Clearing DataContext detaches the disposed view model from the element.
            tempField.DataContext = null;
        }

        /// <summary>
        /// アライン設定の効果の基準点を取得する
        /// </summary>
        /// <param name="alignType">アラインの種類</param>
        private double GetBaseline(DtAlignTypes alignType)
        {
            // Computes the common line for an alignment from the selected fields' unrotated canvas
            // bounds: the smallest top or left edge, the largest bottom or right edge, or the
            // midpoint of the span for the center types.
            double baseLine = 0;
            // With nothing selected, min and max keep these start values, but FieldAlignSet then
            // has no selected field to move. Alignment types not listed give 0.
            double min = Double.MaxValue;
            double max = Double.MinValue;
            foreach (UIElement component in m_fieldCollection)
            {
                CDtUIField tempField = component as CDtUIField;
                if (tempField != null)
                {
                    CDtUIFieldViewModel tempUIFieldVM = tempField.DataContext as CDtUIFieldViewModel;
                    if (tempUIFieldVM != null && tempUIFieldVM.IsSelected)
                    {
                        switch (alignType)
                        {
                            case DtAlignTypes.Top:
                                min = Math.Min(Canvas.GetTop(tempField), min);
                                break;
                            case DtAlignTypes.Bottom:
                                max = Math.Max(Canvas.GetTop(tempField) + tempField.ActualHeight, max);
                                break;
                            case DtAlignTypes.Left:
                                min = Math.Min(Canvas.GetLeft(tempField), min);
                                break;
                            case DtAlignTypes.Right:
                                max = Math.Max(Canvas.GetLeft(tempField) + tempField.ActualWidth, max);
                                break;
                            case DtAlignTypes.HorizontalCenter:
                                min = Math.Min(Canvas.GetLeft(tempField), min);
                                max = Math.Max(Canvas.GetLeft(tempField) + tempField.ActualWidth, max);
                                break;
                            case DtAlignTypes.VerticalCenter:
                                min = Math.Min(Canvas.GetTop(tempField), min);
                                max = Math.Max(Canvas.GetTop(tempField) + tempField.ActualHeight, max);
                                break;
                            default:
                                // 処理なし
                                break;
                        }
                    }
                }
            }
            // Example for HorizontalCenter: one field at left 10, width 20 and another at left 50,
            // width 40 give min 10 and max 90, so the line is (10 + 90) / 2 = 50.
            switch (alignType)
            {
                case DtAlignTypes.Top:
                case DtAlignTypes.Left:
                    baseLine = min;
                    break;
                case DtAlignTypes.Bottom:
                case DtAlignTypes.Right:
                    baseLine = max;
                    break;
                case DtAlignTypes.HorizontalCenter:
                case DtAlignTypes.VerticalCenter:
                    baseLine = (min + max) / 2;
                    break;
            }
            return baseLine;
        }

        #region Align

        /// <summary>
        /// 選択中のフィールドを整列する
        /// </summary>
        /// <param name="i_parameter">整列の種類</param>
        internal void FieldAlignSet(object i_parameter)
        {
            // Aligns every selected field to the line from GetBaseline, changing only the axis
            // that the type concerns. It writes positions to the UI, the view models, the library
            // and, when exactly one field is selected, the panel, all inside one undo-redo
            // property bracket.
            DtAlignTypes objectAlignTypes = DtAlignTypes.Top;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.'
                    + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // The parameter must be a boxed DtAlignTypes value. The default value set above is
                // only what the finally log shows if the cast fails.
                objectAlignTypes = (DtAlignTypes)i_parameter;
                m_variableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();
                double baselinePosition = GetBaseline(objectAlignTypes);
                foreach (UIElement component in m_fieldCollection)
                {
                    CDtUIField tempField = component as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel tempUIFieldVM = tempField.DataContext as CDtUIFieldViewModel;
                        if (tempUIFieldVM != null && tempUIFieldVM.IsSelected)
                        {
                            double? left = null;
                            double? top = null;
                            switch (objectAlignTypes)
                            {
                                case DtAlignTypes.Top:
                                    top = baselinePosition;
                                    break;
                                case DtAlignTypes.Bottom:
                                    top = baselinePosition - tempField.ActualHeight;
                                    break;
                                case DtAlignTypes.Left:
                                    left = baselinePosition;
                                    break;
                                case DtAlignTypes.Right:
                                    left = baselinePosition - tempField.ActualWidth;
                                    break;
                                case DtAlignTypes.HorizontalCenter:
                                    left = baselinePosition - tempField.ActualWidth / 2;
                                    break;
                                case DtAlignTypes.VerticalCenter:
                                    top = baselinePosition - tempField.ActualHeight / 2;
                                    break;
                            }
                            // Positions use the field's actual size, the same values GetBaseline
                            // measured.
                            tempField.SetPosition(left, top);
                            if (left != null)
                            {
                                tempUIFieldVM.FieldPropertySizePositionViewModel.PositionX = (double)left;
                            }
                            if (top != null)
                            {
                                tempUIFieldVM.FieldPropertySizePositionViewModel.PositionY = (double)top;
                            }
                            // バリアブルドキュメントにフィールドの位置情報を設定する。
                            tempUIFieldVM.SetPostionPropertyToLibrary();

                            // フィールド設定ウィンドウに表示されている場合
                            if ((m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel != null) &&
                                (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 1))
                            {
                                //フレームワークにフィールド設定ウィンドウ上の値を一時退避する。
                                m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.
                                    SetFieldPropertySizePositionVMProperty(tempUIFieldVM.FieldPropertySizePositionViewModel);
                            }
                        }
                    }
                }
                m_variableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();
            }
            finally
            {
                // IsLoadingField is cleared whatever happened, and the align type is written to
                // the command log.
                m_variableStatusViewModel.EditStatusViewModel.IsLoadingField = false;
                CDtVariableEditorDefines.Logger.LogCommand("CDtWorkPaneFieldOperation." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("FieldAlignSet"), "AlignType={0}", objectAlignTypes);

                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        #region SetStatus

        /// <summary>
        /// 編集状態からフィールドの情報を取得し、フィールド選択状態を更新する。
        /// </summary>
        internal void SetEditStatusFieldProperty()
        {
            // Rebuilds the property panel from the selected fields. In select mode only, it counts
            // the selection, hides the panel when nothing is selected, and otherwise copies the
            // first field's properties and merges in the rest. Each field's property handlers are
            // re-attached between SetPropertyChangedStart and SetPropertyChangedEnd.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // In add modes the panel shows the defaults for the next field, and those must not
                // be replaced by the selection.
                if (m_variableStatusViewModel.EditStatusViewModel.OperationMode != DtOperationModes.SelectObject)
                {
                    return;
                }

                CountSelectedField();

                //選択したフィールドが無い場合
                if (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount == 0)
                {
                    // フィールド設定ウインドウのハンドラを全て削除する
                    m_variableStatusViewModel.EditStatusViewModel.UnSetPropertyChange();
                    // フィールド設定ウインドウを非表示にする
                    m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = null;
                    return;
                }

                // During ClearSelectedField the selection is only partly cleared, so building a
                // panel from it would be wasted. The rebuild is skipped until clearing ends.
                if (m_variableStatusViewModel.EditStatusViewModel.IsClearingField &&
                   (m_variableStatusViewModel.EditStatusViewModel.SelectedFieldCount > 0))
                {
                    return;
                }

                // デフォルトプロパティ参照中フラグ
                m_variableStatusViewModel.EditStatusViewModel.IsLoadingField = true;
                // IsLoadingField stays true while the panel is filled and is reset in finally.
                // Each selected text field refreshes its own properties first, and every field's
                // handlers are detached before the panel is filled.
                Collection<CDtUIFieldViewModel> uiTextFieldViewModelCollection = new Collection<CDtUIFieldViewModel>();
                foreach (UIElement tempComponent in m_fieldCollection)
                {
                    CDtUIField tempField = tempComponent as CDtUIField;
                    if (tempField != null)
                    {
                        CDtUIFieldViewModel tempUIFieldVM =
                            tempField.DataContext as CDtUIFieldViewModel;

                        if (tempUIFieldVM != null && tempUIFieldVM.IsSelected)
                        {
                            // UIフィールドが文字列UIフィールドだった場合
                            if (tempUIFieldVM.FieldKind == DtFieldKind.Text)
                            {
                                // 選択されたRichTextBoxのプロパティよりワークアプリケーションプロパティを設定する。
                                ((CDtUITextFieldViewModel)tempUIFieldVM).SetProperty();
                            }
                            uiTextFieldViewModelCollection.Add(tempUIFieldVM);
                            tempUIFieldVM.UnSetFieldPropertyChanged();
                        }
                    }
                }

                // The panel is created when missing. When it already exists, its old handlers are
                // removed before refilling.
                if (uiTextFieldViewModelCollection.Count > 0)
                {
                    // ワークアプリケーションプロパティが設定されていなければ新規に生成する
                    if (m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel == null)
                    {
                        m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel =
                            new CDtFieldPropertyViewModel();
                    }
                    else
                    {
                        // フィールド設定ウインドウのハンドラを全て削除する。
                        m_variableStatusViewModel.EditStatusViewModel.UnSetPropertyChange();
                    }

                    // UIフィールドのプロパティ変更イベントを登録する。
                    m_variableStatusViewModel.EditStatusViewModel.SetPropertyChangedStart();
                    // The first field sets every value and later fields are merged in, so with
                    // several fields selected the panel shows their combined values. Each field's
                    // handlers are re-attached right after it is added.
                    for (int i = 0; i < uiTextFieldViewModelCollection.Count; i++)
                    {
                        if (i == 0)
                        {
                            m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.
                                SetFieldPropertyFromFieldViewModel(uiTextFieldViewModelCollection[i]);
                        }
                        else
                        {
                            m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.
                                MergeFromFieldViewModel(uiTextFieldViewModelCollection[i]);
                        }
                        uiTextFieldViewModelCollection[i].SetFieldPropertyChanged();
                    }
                    m_variableStatusViewModel.EditStatusViewModel.SetPropertyChangedEnd();
                }

                m_variableStatusViewModel.EditStatusViewModel.SetTabVisibility();

                // A final notification for all properties lets bound controls pick up every value
                // at once.
                m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel.NotifyAllPropertyChanged();
            }
            finally
            {
                m_variableStatusViewModel.EditStatusViewModel.IsLoadingField = false;
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 編集状態の操作モードの変更時のハンドラ
        /// </summary>
        internal void EditStatusChangedOperationMode()
        {
            // Reacts to an operation mode change: it clears the selection, resets handle cursors
            // for the new mode, and sets the panel to default properties for the kind about to be
            // added, or hides it in select and other modes.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null, null);

                // The selection is cleared before the panel is replaced, so the deselection
                // handlers act on the old panel.
                ClearSelectedField();
                ChangeFieldBorderCursor();
                // Each add mode gets a fresh property view model with defaults for its kind.
                // AddFieldOperateMouse later hands that view model to the new field.
                switch (m_variableStatusViewModel.EditStatusViewModel.OperationMode)
                {
                    case DtOperationModes.AddTextField:
                        {
                            CDtFieldPropertyViewModel tempFieldPropertyViewModel = new CDtFieldPropertyViewModel();
                            tempFieldPropertyViewModel.SetDefaultFieldProperty(DtFieldKind.Text);
                            m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = tempFieldPropertyViewModel;
                            break;
                        }
                    case DtOperationModes.AddImageField:
                        {
                            CDtFieldPropertyViewModel tempFieldPropertyViewModel = new CDtFieldPropertyViewModel();
                            tempFieldPropertyViewModel.SetDefaultFieldProperty(DtFieldKind.Image);
                            m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = tempFieldPropertyViewModel;
                            break;
                        }
                    case DtOperationModes.SelectObject:
                    default:
                        m_variableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = null;
                        break;
                }

                m_variableStatusViewModel.EditStatusViewModel.SetTabVisibility();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }


        #endregion

        #region ViewModelHandle

        /// <summary>
        /// UIフィールドViewModel　PropertyChangedイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの送信者を表すオブジェクト</param>
        /// <param name="i_event">イベントのデータ</param>
        internal void UIFieldViewModelPropertyChanged(
            object i_sender, PropertyChangedEventArgs i_event)
        {
            // Single handler subscribed on every UI field view model. It dispatches on the
            // property name, and names not listed are ignored. The sender is the view model that
            // raised the event.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     i_sender, i_event);

                // The event args must not be null here, unlike in the DB setting handler.
                string strPropertyName = i_event.PropertyName;
                switch (strPropertyName)
                {
                    case "IsSelected":
                        UIFieldIsSelected(i_sender);
                        break;
                    case "DragStarted":
                        UIFieldDragStarted();
                        break;
                    case "DragDelta":
                        UIFieldDragDelta(i_sender);
                        break;
                    case "DragComplete":
                        UIFieldDragComplete();
                        break;
                    case "KeyMovement":
                        UIFieldKeyMovement();
                        break;
                    case "FieldMoveCancel":
                        UIFieldMoveCancel();
                        break;
                    case "FieldPropertySizePosition":
                        ChangeUIFieldPropertySizePosition(i_sender);
                        break;
                    case "Decide": //確定ボタンが押下された場合
                        // Decide saves only a text field that is still selected. Its error result
                        // is not used here, because a failed parse has already reloaded the pane.
                        CDtUITextFieldViewModel tempVM = i_sender as CDtUITextFieldViewModel;
                        if (tempVM != null && tempVM.IsSelected)
                        {
                            //編集中のフィールドを保存する
                            SaveRichTextBox(tempVM);
                        }
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        /// <summary>
        /// フィールドの情報からフィールドを初期化してフィールドライブラリに登録する。
        /// </summary>
        /// <param name="i_rect">フィールド位置・大きさ</param>
        /// <param name="i_fieldKind">フィールド種類</param>
        /// <param name="i_fpVM">フィールドPropertyViewModel</param>
        /// <param name="i_rtbXaml">デフォルト文字フィールドのXAML(なければnull)</param>
        /// <returns>追加したフィールドのフィールドID</returns>
        internal string CopyFieldToLibrary(Rect i_rect, DtFieldKind i_fieldKind, CDtFieldPropertyViewModel i_fpVM, string i_rtbXaml)
        {
            // Registers a copy of a field with the given rectangle, kind, properties and optional
            // text XAML, through the add helper. It returns the new ID, and IsLoadingField is
            // cleared in finally.
            string result = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                     i_rect, i_fieldKind, i_fpVM, i_rtbXaml);

                // The shared handler is passed so the copy routes its events here like any other
                // field.
                result = m_addOperation.CopyFieldToLibrary(i_rect, i_fieldKind, i_fpVM, i_rtbXaml, UIFieldViewModelPropertyChanged);
                return result;
            }
            finally
            {
                m_variableStatusViewModel.EditStatusViewModel.IsLoadingField = false;
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                     "Return = {0}",
                     result);
            }
        }

        /// <summary>
        /// フィールド情報からフィールドを復元する。
        /// </summary>
        /// <param name="objectCollection">対象のフィールド</param>
        internal void RestoreFields(Collection<object> objectCollection)
        {
            // Rebuilds the pane after an undo or redo and selects the restored fields. If they are
            // on another page, that page is displayed first. IsUndo is cleared in finally however
            // the method ends.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.'
                      + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", objectCollection);

                // The pane is reloaded from the library before anything is selected, so the
                // elements reflect the restored state.
                LoadFields();

                // An empty collection means nothing was restored, and whatever the reload
                // reselected is cleared.
                if (objectCollection.Count == 0)
                {
                    ClearSelectedField();
                    return;
                }

                {
                    // Entries that are not CDtField contribute no ID.
                    List<string> fieldIdList = new List<string>();
                    foreach (var obj in objectCollection)
                    {
                        CDtField field = obj as CDtField;
                        if (field != null)
                        {
                            fieldIdList.Add(field.FieldID);
                        }
                    }

                    //変更しなければいけないページ番号
                    int changePageIndex = -1;
                    //選択したオブジェクトの操作より、元々表示していたページとは、異なるページを表示する必要が出てきた場合
                    Action action = new Action(() =>
                    {
                        // Only the first entry is looked up, so fields restored on other pages are
                        // not selected. The search runs on the model task scheduler, and
                        // changePageIndex stays −1 if no page holds the field.
                        CDtField field = objectCollection[0] as CDtField;
                        for (int i = 0; i < m_variableStatusViewModel.VariableLib.VariableDocument.VariablePageCollection.Count; i++)
                        {
                            if (m_variableStatusViewModel.VariableLib.VariableDocument.VariablePageCollection[i].GetFieldCollection().Contains(field))
                            {
                                changePageIndex = i;
                                break;
                            }
                        }
                        return;
                    });
                    CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)m_variableStatusViewModel
                        .CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler, action);

                    // The page is switched only when it differs from the one shown. The loop below
                    // then reads m_fieldCollection as it is after the switch.
                    if (changePageIndex != -1 && m_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != changePageIndex)
                    {
                        //該当する場所へと、表示ページを変更する
                        m_variableStatusViewModel.CommonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(changePageIndex);
                    }

                    //ページ変更後のフィールド取得
                    List<string> newFieldIdList = new List<string>();
                    // Each restored element gets a layout pass before selection, so its measured
                    // size is current.
                    CDtUIField restoredField = null;
                    foreach (UIElement tempComponent in m_fieldCollection)
                    {
                        CDtUIField tempField = tempComponent as CDtUIField;
                        if (tempField != null)
                        {
                            CDtUIFieldViewModel uiFieldVm = tempField.DataContext as CDtUIFieldViewModel;

                            if (uiFieldVm != null && fieldIdList.Contains(uiFieldVm.FieldID))
                            {
                                newFieldIdList.Add(uiFieldVm.FieldID);
                                restoredField = tempField;
                                restoredField.UpdateLayout();
                            }
                        }
                    }
                    // IDs that are not on the displayed page match no element and are ignored.
                    SelectFieldCollection(newFieldIdList, true);
                    // With exactly one restored field, it also becomes the editing field.
                    if (newFieldIdList.Count == 1)
                    {
                        m_variableStatusViewModel.EditStatusViewModel.EditingField = restoredField;
                    }
                }
            }
            finally
            {
                IsUndo = false;
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.'
                     + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// フィールドコレクションの編集時のハンドラ
        /// </summary>
        internal void FieldCollectionChanged(
          object sender, NotifyCollectionChangedEventArgs e)
        {
            // Releases the view models of UI fields removed from the pane list. Only Remove is
            // handled. Clear raises Reset, which does nothing here, which is why
            // initializeLoadFields releases the elements before clearing.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                     sender, e);

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:        //追加の場合
                        break;
                    // OldItems is checked for null before iterating, and entries that are not UI
                    // fields are skipped.
                    case NotifyCollectionChangedAction.Remove:     //削除の場合
                        if (e.OldItems != null)
                        {
                            foreach (UIElement model in e.OldItems)
                            {
                                CDtUIField uiField = model as CDtUIField;
                                if (uiField != null)
                                {
                                    releaseUIFieldResources(uiField);
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Asks each field's adorner layer to redraw, so the selection handles follow the fields
        /// after they move or resize. Fields without an adorner layer are skipped.
        /// </summary>
        internal void UpdateUIFieldAdorner()
        {

            foreach (UIElement tempComponent in m_fieldCollection)
            {
                CDtUIField tempField = tempComponent as CDtUIField;
                if (tempField != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(tempField);
                    if (layer != null)
                    {
                        layer.Update();
                    }
                }
            }
        }


    }
}
