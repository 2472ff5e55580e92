using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    internal class CDtWorkPaneAnnotationManager : IDisposable
    {
#region Constant & Read-only Variable

        private const string LOG_CLASS_NAME = "CDtWorkPaneAnnotationManager";

#endregion Constant & Read-only Variable

#region Private Variables

        private bool m_disposed = false;
        private readonly CDtPaneData m_paneData;
        private CDtAnnotationStatusViewModel m_annotationStatusViewModel;

        private Type m_reservedCaptureThumbType;
        private DtResizeHandleType m_reservedCaptureHadleType;

        private CDtLogicalFocusedAnnotationTracer _logicalFocusedAnnotationTracer;

        private CDtAnnotationOperatingExecutorBase m_moveExecutor;
        private CDtAnnotationOperatingExecutorBase m_resizeExecutor;
        private CDtAnnotationOperatingExecutorBase m_textEditExecutor;

        private IList<CDtAbstractThumb> _annotationCollection;
        private readonly CDtAnnotationTerminateSupporter m_annotationTerminateSupporter = new CDtAnnotationTerminateSupporter();

#endregion Private Variables

#region Property

        /// <summary>
        /// Gets annotation reference collection.
        /// </summary>
        public IList<CDtAbstractThumb> AnnotationCollection
        {
            get
            {
                if (_annotationCollection == null)
                {
                    _annotationCollection = new ObservableCollection<CDtAbstractThumb>();
                    (_annotationCollection as ObservableCollection<CDtAbstractThumb>).CollectionChanged += m_annotationTerminateSupporter.AnnotationCollectionChanged;
                }
                return _annotationCollection;
            }
        }

        /// <summary>
        /// Gets or sets DeleteExcuting.
        /// </summary>
        internal bool DeleteExcuting { get; set; }

        /// <summary>
        /// Gets the current operating type.
        /// </summary>
        internal DtOperatingType OperatingType { get; private set; }

        /// <summary>
        /// 現在ページポインタを取得/設定します。
        /// </summary>
        internal CDtAbstractThumb CurrentPageObject { get; set; }

        /// <summary>
        /// 注釈選択論理フォーカス情報管理オブジェクト取得
        /// </summary>
        internal CDtLogicalFocusedAnnotationTracer LogicalFocusedAnnotationTracer
        {
            get
            {
                if (_logicalFocusedAnnotationTracer == null)
                {
                    _logicalFocusedAnnotationTracer = new CDtLogicalFocusedAnnotationTracer();
                }

                return _logicalFocusedAnnotationTracer;
            }
        }

        /// <summary>
        /// 電子印鑑選択ﾓｰﾄﾞ中かどうか。
        /// </summary>
        internal bool IsDuringTemporaryMode { get; set; }

#endregion Property

#region Method - Public

        /// <summary>
        /// CDtWorkPaneAnnotationManagerの新しいインスタンスを生成
        /// </summary>
        /// <param name="i_annotationStatusViewModel">注釈状態管理対象ビューのビューモデルインスタンス</param>
        /// <param name="i_paneData">ページ管理ビューモデルが保持する、デインスタンスであるビューが保持する各種値</param>
        internal CDtWorkPaneAnnotationManager(CDtAnnotationStatusViewModel i_annotationStatusViewModel, CDtPaneData i_paneData)
        {
            m_annotationStatusViewModel = i_annotationStatusViewModel;
            m_paneData = i_paneData;
            
            DeleteExcuting = false;
            OperatingType = DtOperatingType.None;
        }

        /// <summary>
        /// アンマネージ ﾘｿｰｽの解放、または、ﾘｾｯﾄに関連付けられているﾒｿｯﾄﾞを呼び出します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#if !__WIN_8_1__
        /// <summary>
        /// 注釈選択終了時の処理
        /// </summary>
        /// <param name="i_changeSelectedEventCallRequest">選択状態変更イベント発行要求</param>
        /// <param name="i_changeSelectedEventUserData">選択状態変更イベントに付加するユーザーデータ</param>
        /// <param name="i_isFocus">フォーカス変更が要求されている</param>
        /// <param name="i_targetAnnotationID">フォーカス対象オブジェクトID</param>
        /// <param name="i_showPopupCallback">ポップアップ表示処理へのコールバック</param>
        internal void AnnotationSelectionCompleted(DtChangeSelectedEventCallRequest i_changeSelectedEventCallRequest, object i_changeSelectedEventUserData, bool i_isFocus, uint? i_targetAnnotationID, PopupVisibleAction i_showPopupCallback)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtWorkPaneAnnotationManager.AnnotationSelectionCompleted",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_changeSelectedEventCallRequest,
                    i_changeSelectedEventUserData,
                    i_isFocus,
                    i_targetAnnotationID,
                    i_showPopupCallback);

                uint changedID = 0;
                if (i_targetAnnotationID.HasValue == true)
                {
                    changedID = i_targetAnnotationID.Value;
                }

                SetViewInfoForAnnotationSelectionChanged(i_isFocus, changedID, i_showPopupCallback);

                bool isCurrentInsertMode = m_annotationStatusViewModel.IsCurrentInsertMode;
                if (m_annotationStatusViewModel.CurrentEditMode == DtEditMode.InsertFavoriteAnnotation)
                {
                    isCurrentInsertMode = false;
                }

                if ((isCurrentInsertMode == false)
                    || (m_annotationStatusViewModel.AnnotationEdit.IsInsertSequence == false)
                    || (m_annotationStatusViewModel.CurrentAnnotationType == AnnotationTypes.Underline))
                {
                    Dispatcher dispatcher = m_annotationStatusViewModel.UI.Dispatcher;
                    switch (i_changeSelectedEventCallRequest)
                    {
                    case DtChangeSelectedEventCallRequest.Asynchronous:
                        dispatcher.BeginInvoke(new Action<AnnotationTypes>(Call_ChangeSelectedEvent), i_changeSelectedEventUserData);
                        break;
                    case DtChangeSelectedEventCallRequest.AsynchronousForThumb:
                        dispatcher.BeginInvoke(new Action<bool>(Call_ChangeSelectedEventForThumb), i_changeSelectedEventUserData);
                        break;
                    case DtChangeSelectedEventCallRequest.Synchronous:
                        dispatcher.Invoke(new Action<AnnotationTypes>(Call_ChangeSelectedEvent), i_changeSelectedEventUserData);
                        break;
                    case DtChangeSelectedEventCallRequest.SynchronousForThumb:
                        dispatcher.Invoke(new Action<bool>(Call_ChangeSelectedEventForThumb), i_changeSelectedEventUserData);
                        break;
                    case DtChangeSelectedEventCallRequest.None:
                    default:
                        m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                        break;
                    }
                }
                else if ((isCurrentInsertMode == true) && (m_annotationStatusViewModel.AnnotationEdit.IsInsertSequence == true))
                {
                    m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(changedID);
                }
                else
                {
                    m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.AnnotationSelectionCompleted");
            }
        }
#endif

#if !__WIN_8_1__
        /// <summary>
        /// AnnotationCollecionの内容を注釈選択状態の更新結果に従い更新します。
        /// </summary>
        /// <param name="i_views">注釈選択状態を新たに反映するViewのコレクション</param>
        /// <param name="i_changedData">注釈選択状態の更新情報</param>
        internal void SelectedAnnotationChanged(IEnumerable<CDtAbstractThumb> i_views, IEnumerable<CDtSelectionResult> i_changedData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.SelectedAnnotationChanged", "Argument1 = {0} : Argument2 = {1}", i_views, i_changedData);

                IDictionary<CDtSelectionResult, IList<CDtAbstractThumb>> actionResult = createSelectionResultDictionary(i_views, i_changedData);

                foreach (CDtSelectionResult result in actionResult.Keys)
                {
                    DtAnnotationSelectionChangedAction action = result.Action;
                    if (action == DtAnnotationSelectionChangedAction.Add)
                    {
                        IList<CDtAbstractThumb> changedViews = null;
                        if ((result != null)
                            && (actionResult.ContainsKey(result) == true))
                        {
                            changedViews = actionResult[result];
                        }

                        if (changedViews == null)
                        {
                            changedViews = new List<CDtAbstractThumb>();
                        }

                        addAnnotationThumbOnSelectedAnnotationChanged(changedViews);
                    }
                    else if (action == DtAnnotationSelectionChangedAction.Remove)
                    {
                        removeAnnotationThumbOnSelectedAnnotationChanged(result.IDList, result.Target);
                    }
                    else if (action == DtAnnotationSelectionChangedAction.Reset)
                    {
                        CDtAbstractThumb temporaryESealThumb = GetTemporaryESealThumb();
                        if (temporaryESealThumb != null)
                        {
                            IsDuringTemporaryMode = false;
                            temporaryESealThumb.LostFocus -= new RoutedEventHandler(temporaryThumbLostFocusEventHandler);
                            temporaryESealThumb.PreviewKeyDown -= new KeyEventHandler(temporaryThumbPrevKeyDownEventHandler);
                        }

                        IList<CDtAbstractThumb> changedViews = null;
                        if ((result != null) && (actionResult.ContainsKey(result) == true))
                        {
                            changedViews = actionResult[result];
                        }

                        if (changedViews == null)
                        {
                            changedViews = new List<CDtAbstractThumb>();
                        }

                        foreach (CDtAbstractThumb baseThumb in changedViews)
                        {
                            baseThumb.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(thumbPreviewLostKeyboardFocusEventHandler);
                        }

                        for (int i = AnnotationCollection.Count - 1; 0 <= i; --i)
                        {
                            if (AnnotationCollection[i] != null)
                            {
                                AnnotationCollection.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.SelectedAnnotationChanged");
            }
        }
#endif

#if !__WIN_8_1__
        /// <summary>
        /// 注釈挿入状態を解除する
        /// </summary>
        internal void CancelAnnotationInsertState()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.CancelAnnotationInsertState");

                if (m_annotationStatusViewModel != null)
                {
                    m_annotationStatusViewModel.CancelAddAnnotation();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.CancelAnnotationInsertState");
            }
        }
#endif

        /// <summary>
        /// 現在の注釈表示位置から最小IDの存在するオブジェクトを取得する
        /// </summary>
        /// <returns>注釈表示位置に配置された最小IDのViewのインスタンス</returns>
        internal CDtAbstractThumb GetFirstTabIndexObject()
        {
            CDtAbstractThumb firstTabIndex = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetFirstTabIndexObject");

                CDtAbstractViewModel selectedFirstTabIndexObject = m_annotationStatusViewModel.Selection.GetFirstTabIndexObject(m_annotationStatusViewModel.Common.CurrentPageIndex);
                if (selectedFirstTabIndexObject != null)
                {
                    if (selectedFirstTabIndexObject is CDtAbstractAnnotationViewModel)
                    {
                        IList<CDtAbstractAnnotationThumb> annotationThumbs = GetAnnotationThumbs(selectedFirstTabIndexObject.ID);
                        if ((annotationThumbs != null) && (0 < annotationThumbs.Count))
                        {
                            firstTabIndex = annotationThumbs[0];
                        }
                    }
                    else if (selectedFirstTabIndexObject is CDtAnnotationGroupViewModel)
                    {
                        firstTabIndex = GetGroupThumbs(selectedFirstTabIndexObject.ID);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetFirstTabIndexObject", "Return = {0}", firstTabIndex);
            }
            return firstTabIndex;
        }

        /// <summary>
        /// IsKeyboardFocusWithinがtrueの位置情報を保持するthumbオブジェクト取得
        /// </summary>
        /// <returns>フォーカスを保持する注釈のThumb</returns>
        internal CDtAbstractAnnotationThumb GetFocusedSelectedAnnotationThumb()
        {
            CDtAbstractAnnotationThumb focusedAnnotationThumb = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetFocusedSelectedAnnotationThumb");

                for (int i = 0; i < AnnotationCollection.Count; ++i)
                {
                    CDtAbstractAnnotationThumb thumb = AnnotationCollection[i] as CDtAbstractAnnotationThumb;
                    if ((thumb != null) && (thumb.IsKeyboardFocusWithin == true))
                    {
                        focusedAnnotationThumb = thumb;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetFocusedSelectedAnnotationThumb", "Return = {0}", focusedAnnotationThumb);
            }
            return focusedAnnotationThumb;
        }

        /// <summary>
        /// IsKeyboardFocusWithinがtrueの位置情報を保持するthumbオブジェクト取得
        /// </summary>
        /// <returns>フォーカスを保持するグループのThumb</returns>
        internal CDtAbstractThumb GetFocusedSelectedGroupThumb()
        {
            CDtAbstractThumb focusedGroupThumb = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetFocusedSelectedGroupThumb");

                for (int i = 0; i < AnnotationCollection.Count; ++i)
                {
                    CDtAbstractThumb thumb = AnnotationCollection[i];
                    if ((thumb != null) && (thumb.IsKeyboardFocusWithin == true))
                    {
                        focusedGroupThumb = thumb;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetFocusedSelectedGroupThumb", "Return = {0}", focusedGroupThumb);
            }

            return focusedGroupThumb;
        }

        /// <summary>
        /// IsKeyboardFocusWithinがtrueの位置情報を保持するthumbオブジェクト取得
        /// </summary>
        /// <returns>フォーカスを保持する注釈またはグループのThumb</returns>
        internal CDtAbstractThumb GetFocusedSelectedAnnotationOrGroupThumb()
        {
            CDtAbstractThumb thumb = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetFocusedSelectedAnnotationOrGroupThumb");

                thumb = GetFocusedSelectedAnnotationThumb();
                if (thumb == null)
                {
                    thumb = GetFocusedSelectedGroupThumb();
                }
                return thumb;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetFocusedSelectedAnnotationOrGroupThumb", "Return = {0}", thumb);
            }
        }

        /// <summary>
        /// AnnotationCollecionから特定の注釈Thumb（複数）を取得
        /// </summary>
        /// <param name="i_id">注釈Thumbを取得するための注釈ID</param>
        /// <returns>一致するIDの注釈Thumb（検索されなかった場合はnull）</returns>

        internal IList<CDtAbstractAnnotationThumb> GetAnnotationThumbs(uint i_id)
        {
            List<CDtAbstractAnnotationThumb> annotationThumbs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetAnnotationThumbs", "Argument1 = {0}", i_id);

                annotationThumbs = new List<CDtAbstractAnnotationThumb>();
                foreach (CDtAbstractThumb baseAnnotation in AnnotationCollection)
                {
                    CDtAbstractAnnotationThumb thumb = baseAnnotation as CDtAbstractAnnotationThumb;
                    if ((thumb != null) && (thumb.ID.Equals(i_id) == true))
                    {
                        annotationThumbs.Add(thumb);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetAnnotationThumbs", "Return = {0}", annotationThumbs);
            }
            return annotationThumbs;
        }

        /// <summary>
        /// AnnotationCollecionから特定の注釈Thumbを取得
        /// </summary>
        /// <param name="i_id">注釈Thumbを取得するための注釈ID</param>
        /// <returns>グループのviewオブジェクト</returns>
        internal CDtAnnotationGroupThumb GetGroupThumbs(uint i_id)
        {
            CDtAnnotationGroupThumb groupThumb = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetGroupThumbs", "Argument1 = {0}", i_id);

                foreach (CDtAbstractThumb baseAnnotation in AnnotationCollection)
                {
                    CDtAnnotationGroupThumb thumb = baseAnnotation as CDtAnnotationGroupThumb;
                    if ((thumb != null) && (thumb.ID.Equals(i_id) == true))
                    {
                        groupThumb = thumb;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetGroupThumbs", "Return = {0}", groupThumb);
            }
            return groupThumb;
        }

        /// <summary>
        /// 注釈が選択状態を変更される際の処理
        /// </summary>
        /// <param name="i_doResetCurrentAnnotationSettings">各種設定変更の可否</param>
        /// <param name="i_currentPageObject">操作対象のCDtAbstractThumbクラスのインスタンス</param>
        internal void Call_ChangeSelectedEventForThumb(bool i_doResetCurrentAnnotationSettings, CDtAbstractThumb i_currentPageObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.Call_ChangeSelectedEventForThumb", "Argument1 = {0} : Argument2 = {1}", i_doResetCurrentAnnotationSettings, i_currentPageObject);

                if (i_currentPageObject != null)
                {
                    CurrentPageObject = i_currentPageObject;
                }
                else
                {
                    CurrentPageObject = findCurrentPageObject();
                }

                AnnotationTypes type = 0;

                bool doResetCurrentAnnotationSettings = i_doResetCurrentAnnotationSettings;
                IList<CDtAnnotationGroupViewModel> selectedGroups = m_annotationStatusViewModel.Selection.GetSelectedGroups(true);
                if (selectedGroups != null && 0 < selectedGroups.Count)
                {
                    doResetCurrentAnnotationSettings = true;
                }

                if (doResetCurrentAnnotationSettings == false)
                {
                    CDtAbstractAnnotationThumb thumb = CurrentPageObject as CDtAbstractAnnotationThumb;
                    if (thumb != null)
                    {
                        type = thumb.AnnotationType;
                        m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(thumb.ID);
                    }

                    if (type == AnnotationTypes.Link
                        || type == AnnotationTypes.None)
                    {
                        m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                    }
                }
                else
                {
                    m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                }

                m_annotationStatusViewModel.SetCurrentAnnotationSettings(type);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.Call_ChangeSelectedEventForThumb");
            }
        }

        /// <summary>
        /// 注釈が選択状態を変更される際の処理
        /// </summary>
        /// <param name="i_doResetCurrentAnnotationSettings">各種設定変更の可否</param>
        internal void Call_ChangeSelectedEventForThumb(bool i_doResetCurrentAnnotationSettings)
        {
            Call_ChangeSelectedEventForThumb(i_doResetCurrentAnnotationSettings, null);
        }

        /// <summary>
        /// 注釈が選択状態を変更される際の処理
        /// </summary>
        /// <param name="i_selectType">選択状態を変更する注釈オブジェクトの注釈種類</param>
        internal void Call_ChangeSelectedEvent(AnnotationTypes i_selectType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.Call_ChangeSelectedEvent", "Argument1 = {0}", i_selectType);

                CurrentPageObject = findCurrentPageObject();

                AnnotationTypes type = i_selectType;
                if (AnnotationTypes.None.Equals(type))
                {
                    CancelAnnotationInsertState();

                    bool doResetCurrentAnnotationSettings = false;
                    IList<CDtAnnotationGroupViewModel> selectedGroups = m_annotationStatusViewModel.Selection.GetSelectedGroups(true);
                    if (selectedGroups != null && 0 < selectedGroups.Count)
                    {
                        doResetCurrentAnnotationSettings = true;
                    }

                    if (doResetCurrentAnnotationSettings == false)
                    {
                        CDtAbstractAnnotationThumb thumb = CurrentPageObject as CDtAbstractAnnotationThumb;
                        if (thumb != null)
                        {
                            type = thumb.AnnotationType;
                            m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(thumb.ID);
                        }

                        if (type.Equals(AnnotationTypes.None))
                        {
                            m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                        }
                    }
                    else
                    {
                        m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                    }
                }
                else if (type.Equals(AnnotationTypes.Link))
                {
                    type = AnnotationTypes.None;
                }
                else
                {
                    m_annotationStatusViewModel.Selection.SetLastSelectedAnnotationID(0);
                }

                m_annotationStatusViewModel.SetCurrentAnnotationSettings(type);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.Call_ChangeSelectedEvent");
            }
        }

        /// <summary>
        /// 注釈終了時の可視情報設定を行う
        /// </summary>
        /// <param name="i_isFocus">フォーカス可否</param>
        /// <param name="i_changedID">変更された選択パネルインデックス</param>
        /// <param name="i_showPopupCallback">ポップアップ表示ハンドラ</param>
        internal void SetViewInfoForAnnotationSelectionChanged(bool i_isFocus, uint i_changedID, PopupVisibleAction i_showPopupCallback)
        {
            if (LogicalFocusedAnnotationTracer.IsPopupFocused == false)
            {
                foreach (CDtAbstractAnnotationThumb thumb in GetAnnotationThumbs(LogicalFocusedAnnotationTracer.FocusedAnnotationID))
                {
                    m_annotationStatusViewModel.UI.LogicalFocus(thumb);
                }

                CDtAnnotationGroupThumb group = GetGroupThumbs(LogicalFocusedAnnotationTracer.FocusedAnnotationID);
                if (group != null)
                {
                    m_annotationStatusViewModel.UI.LogicalFocus(group);
                }
            }

            uint focusID = i_changedID;
            if (i_isFocus)
            {
                if (focusID == 0)
                {
                    IList<CDtAbstractAnnotationViewModel> selectedAnnotations = m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                    if (0 < selectedAnnotations.Count)
                    {
                        focusID = selectedAnnotations[selectedAnnotations.Count - 1].ID;
                    }
                    else
                    {
                        IList<CDtAnnotationGroupViewModel> selectedGroups = m_annotationStatusViewModel.Selection.GetSelectedGroups(false);
                        if (0 < selectedGroups.Count)
                        {
                            focusID = selectedGroups[selectedGroups.Count - 1].ID;
                        }
                    }
                }

                if (SetFocusToSelectedObject(DtTargetType.Annotation | DtTargetType.Group, focusID) == false)
                {
                    m_annotationStatusViewModel.UI.FocusToWorkPane();
                }
            }

            showPopupOnAnnotationSelectionChanged(i_showPopupCallback, LogicalFocusedAnnotationTracer.IsPopupFocused);

            List<CDtAbstractThumb> tempAnnotationCollection = new List<CDtAbstractThumb>();
            List<CDtAbstractThumb> tempGroupCollection = new List<CDtAbstractThumb>();

            foreach (CDtAbstractThumb baseAnnotation in AnnotationCollection)
            {
                CDtAbstractThumb baseThumb = baseAnnotation as CDtAbstractThumb;
                if (baseThumb != null)
                {
                    CDtAnnotationGroupThumb groupThumb = baseThumb as CDtAnnotationGroupThumb;
                    if (groupThumb == null)
                    {
                        tempAnnotationCollection.Add(baseThumb);
                    }
                    else
                    {
                        tempGroupCollection.Add(groupThumb);
                    }
                }
            }

            CDtAbstractThumb focusedObject = null;
            if ((i_isFocus)
                && (focusID == 0))
            {
                focusedObject = GetFocusedSelectedAnnotationOrGroupThumb();
                if (focusedObject != null)
                {
                    focusID = focusedObject.ID;
                }
            }

            if (m_reservedCaptureThumbType != null)
            {
                if (m_reservedCaptureThumbType.Equals(typeof(CDtAnnotationGroupThumb)) == true)
                {
                    setMouseCaptureToView(m_reservedCaptureThumbType, tempGroupCollection);
                }
                else
                {
                    setMouseCaptureToView(m_reservedCaptureThumbType, tempAnnotationCollection);
                }
            }

            setMouseCaptureToHandle(focusID, m_reservedCaptureHadleType, tempAnnotationCollection);
        }

        /// <summary>
        /// 指定したオブジェクトを表示領域内に移動する
        /// </summary>
        /// <param name="i_targetType">取得対象のオブジェクトタイプ</param>
        /// <param name="i_id">取得対象の一意情報</param>
        /// <param name="i_trigger">BringIntoView呼び出し契機</param>
        /// <returns>表示領域内への移動を要求した場合true</returns>
        internal bool BringIntoView(DtTargetType i_targetType, uint i_id, DtBringIntoViewTrigger i_trigger)
        {
            bool retval = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.BringIntoView", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetType, i_id, i_trigger);

                List<CDtAbstractThumb> targetThumbs = null;
                if (i_targetType.HasFlag(DtTargetType.Annotation) == true)
                {
                    IList<CDtAbstractAnnotationThumb> annotations = GetAnnotationThumbs(i_id);
                    if (0 < annotations.Count)
                    {
                        targetThumbs = new List<CDtAbstractThumb>(annotations);
                    }
                }

                if ((targetThumbs == null)
                    && (i_targetType.HasFlag(DtTargetType.Group) == true))
                {
                    CDtAnnotationGroupThumb group = GetGroupThumbs(i_id);
                    if (group != null)
                    {
                        targetThumbs = new List<CDtAbstractThumb> { group };
                    }
                }

                if (targetThumbs != null)
                {
                    Rect boundaryRect = targetThumbs.Aggregate(Rect.Empty, (r, t) => Rect.Union(r, t.GetRect()));
                    if (boundaryRect.IsEmpty == false)
                    {
                        FrameworkElement pageCanvas = m_annotationStatusViewModel.UI.GetPageCanvas(targetThumbs[0]);
                        if (pageCanvas != null)
                        {
                            pageCanvas.Dispatcher.BeginInvoke(new Action<Rect>(pageCanvas.BringIntoView), DispatcherPriority.Background, boundaryRect);
                            retval = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.BringIntoView", "Return = {0}", retval);
            }

            return retval;
        }

        /// <summary>
        /// 電子印鑑であるかどうかを判定する。
        /// </summary>
        /// <param name="i_baseThumb">判定対象のCDtAbstractThumbクラスのインスタンス</param>
        /// <returns>Bool
        /// 指定CDtAbstractThumbが電子印鑑の場合 true</returns>
        internal static Boolean IsTemporarySignatureAnnotation(CDtAbstractThumb i_baseThumb)
        {
            return CDtAnnotationStatusViewModel.IsTemporarySignatureAnnotation(i_baseThumb.DataContext as CDtAbstractAnnotationViewModel);
        }

        /// <summary>
        /// 電子印鑑オブジェクト取得
        /// </summary>
        /// <returns>同時に一つしか存在しない仮のドラッグ又はリサイズ可能な注釈（電子印鑑）のオブジェクト</returns>
        internal CDtAbstractAnnotationThumb GetTemporaryESealThumb()
        {
            CDtAbstractAnnotationThumb returnVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.GetTemporaryESealThumb");

                returnVal = AnnotationCollection
                    .Where(a => a is CDtSignatureAnnotationThumb)
                    .Cast<CDtSignatureAnnotationThumb>()
                    .Where(a => (a.IsTemporary == true)).FirstOrDefault();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.GetTemporaryESealThumb", "Return = {0}", returnVal);
            }
            return returnVal;
        }

        /// <summary>
        /// 電子印鑑が確定
        /// </summary>
        /// <returns>電子印鑑編集確定結果</returns>
        internal DtSettledSignatureResult SettledESeal()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.SettledESeal");

                DtSettledSignatureResult result = m_annotationStatusViewModel.SignatureEdit.SettledTemporarySignature();
                if ((result == DtSettledSignatureResult.Cancel) && (m_annotationStatusViewModel.SignatureEdit.IsSettledSignatureWhenInsert == true))
                {
                    IsDuringTemporaryMode = false;
                }
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.SettledESeal");
            }
        }

        /// <summary>
        /// 指定した注釈、グループを再選択し、フォーカスを再適用する
        /// </summary>
        /// <param name="i_focusedThumb">再選択前にフォーカスを持っていたThumbクラス</param>
        /// <param name="i_selectedViewModels">再選択を行う注釈</param>
        /// <param name="i_isGroupInnerSelect">再選択後の表示状態を、グループ内選択モードにするかどうか</param>
        /// <returns>指定した注釈、グループを再選択し、フォーカスを再適用する</returns>
        internal bool ReselectAnnotations(CDtAbstractThumb i_focusedThumb, IList<CDtAbstractAnnotationViewModel> i_selectedViewModels, bool i_isGroupInnerSelect)
        {
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.ReselectAnnotations", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_focusedThumb, i_selectedViewModels, i_isGroupInnerSelect);

                if (i_selectedViewModels == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_selectedViewModels");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                IList<uint> idList = i_selectedViewModels.Select(p => p.ID).ToList();

                IList<CDtAbstractAnnotationDrawingInfo> infoList = m_annotationStatusViewModel.GetAnnotationOnWholeGroup(m_annotationStatusViewModel.Common.CurrentPageIndex, idList);

                bool doResetCurrentAnnotationSettings = true;

                if ((infoList != null) && (0 < infoList.Count))
                {
                    DtGroupDrawingMode mode = DtGroupDrawingMode.None;
                    if (i_isGroupInnerSelect == true)
                    {
                        mode = DtGroupDrawingMode.GroupInnerSelect;
                    }

                    m_annotationStatusViewModel.Selection.Select(infoList, mode, false, false);

                    if ((i_focusedThumb != null) && (i_focusedThumb.IsFocused == true))
                    {
                        if (i_focusedThumb.ID == AnnotationCollection.Select(a => a.ID).FirstOrDefault())
                        {
                            m_annotationStatusViewModel.UI.LogicalFocus(AnnotationCollection.FirstOrDefault());

                            if (m_annotationStatusViewModel.UI.GetFocusedElementOnWorkPane() as CDtAbstractThumb == AnnotationCollection.FirstOrDefault())
                            {
                                retVal = true;
                            }
                        }
                    }

                    doResetCurrentAnnotationSettings = false;
                }

                Call_ChangeSelectedEventForThumb(doResetCurrentAnnotationSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.ReselectAnnotations", "Return = {0}", retVal);
            }
            return retVal;
        }

        internal CommandBinding GetCommandBinding(ICommand i_command)
        {
            CommandBinding commandBinding = null;

            // 移動の場合
            if (commandBinding == null)
            {
                if (m_moveExecutor == null)
                {
                    m_moveExecutor = new CDtAnnotationMoveExecutor(
                        m_annotationStatusViewModel,
                        setOperatingType,
                        executeMoveOrResizePreparingCommand,
                        canExecuteMoveOrResizePreparingCommand,
                        addAnnotationGroupMovingViews,
                        removeAnnotationGroupMovingViews,
                        AnnotationSelectionCompleted);
                }

                commandBinding = m_moveExecutor.GetCommandBinding(i_command);
            }

            // リサイズの場合
            if (commandBinding == null)
            {
                if (m_resizeExecutor == null)
                {
                    m_resizeExecutor = new CDtAnnotationResizeExecutor(
                        m_annotationStatusViewModel,
                        setOperatingType,
                        executeMoveOrResizePreparingCommand,
                        canExecuteMoveOrResizePreparingCommand,
                        getTextMemoAnotherThumb);
                }

                commandBinding = m_resizeExecutor.GetCommandBinding(i_command);
            }

            // 文字編集の場合
            if (commandBinding == null)
            {
                if (m_textEditExecutor == null)
                {
                    m_textEditExecutor = new CDtAnnotaionTextEditExecutor(m_annotationStatusViewModel);
                }

                commandBinding = m_textEditExecutor.GetCommandBinding(i_command);
            }

            return commandBinding;
        }

        /// <summary>
        /// 指定したタイプであり、且つ指定したIDのThumbにフォーカスを移す
        /// </summary>
        /// <param name="i_targetTypes">フォーカス移動対象オブジェクトの種別（フラグ）</param>
        /// <param name="i_id">フォーカス対象オブジェクトの一意情報</param>
        /// <returns>指定したタイプであり、且つ指定したIDのThumbにフォーカスを移すに成功した場合true</returns>
        internal bool SetFocusToSelectedObject(DtTargetType i_targetTypes, uint i_id)
        {
            bool isSetFocus = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.SetFocusToSelectedObject", "Argument1 = {0} : Argument2 = {1}", i_targetTypes, i_id);

                if (DtTargetType.None.Equals(i_targetTypes) == false
                    && i_id != 0)
                {
                    bool isGroupFocused = false;

                    if (i_targetTypes.HasFlag(DtTargetType.Annotation) == true)
                    {
                        IList<CDtAbstractAnnotationThumb> thumbs = GetAnnotationThumbs(i_id);
                        if (thumbs.Count == 1)
                        {
                            isSetFocus = thumbs[0].Focus();
                            
                            isGroupFocused = true;
                        }
                        else if (1 < thumbs.Count)
                        {
                            AnnotationTypes type = thumbs[0].AnnotationType;
                            if (type == AnnotationTypes.TextMemo)
                            {
                                foreach (CDtAbstractAnnotationThumb thumb in thumbs)
                                {
                                    CDtTextBoxAnnotationThumb textMemo = thumb as CDtTextBoxAnnotationThumb;
                                    if (textMemo != null)
                                    {
                                        isSetFocus = textMemo.Focus();
                                    }
                                }
                            }

                            isGroupFocused = true;
                        }
                    }

                    if (isGroupFocused == false
                        && i_targetTypes.HasFlag(DtTargetType.Group) == true)
                    {
                        CDtAnnotationGroupThumb groupThumb = GetGroupThumbs(i_id);
                        if (groupThumb != null)
                        {
                            isSetFocus = groupThumb.Focus();
                            isSetFocus = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.SetFocusToSelectedObject", "Return = {0}", isSetFocus);
            }
            return isSetFocus;
        }

        /// <summary>
        /// 注釈移動に関連する挙動を修正する
        /// </summary>
        /// <param name="i_targetThumb">移動対象の注釈Thumb</param>
        /// <returns>注釈移動に関連する挙動の修正に成功した場合true</returns>
        internal bool FixCursorKeyMove(CDtAbstractThumb i_targetThumb)
        {
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.FixCursorKeyMove", "Argument1 = {0}", i_targetThumb);

                retVal = FixCursorKeyMove(i_targetThumb, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.FixCursorKeyMove", "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// 注釈移動に関連する挙動を修正する
        /// </summary>
        /// <param name="i_targetThumb">移動対象の注釈Thumb</param>
        /// <param name="i_doReselect">注釈移動に関連する挙動の修正後に再選択を行うかどうか</param>
        /// <returns>注釈移動に関連する挙動の修正に成功した場合true</returns>
        internal bool FixCursorKeyMove(CDtAbstractThumb i_targetThumb, bool i_doReselect)
        {
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtWorkPaneAnnotationManager.FixCursorKeyMove", "Argument1 = {0} : Argument2 = {1}", i_targetThumb, i_doReselect);

                CDtAbstractThumb thumb = i_targetThumb;
                if (thumb == null)
                {
                    thumb = GetFocusedSelectedAnnotationOrGroupThumb();
                }

                if (thumb != null)
                {
                    try
                    {
                        CDtPageObjectCommands.CursorKeyMoveFixCommand.Execute(i_doReselect, thumb);
                    }
                    finally
                    {
                        if (DtOperatingType.CursorKeyMoving.Equals(this.OperatingType) == true)
                        {
                            this.OperatingType = DtOperatingType.None;
                        }
                    }
                    retVal = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtWorkPaneAnnotationManager.FixCursorKeyMove", "Return = {0}", retVal);
            }
            return retVal;
        }
#endregion Method - Public

#region Method - Protected

        /// <summary>
        /// アンマネージ ﾘｿｰｽの解放、または、ﾘｾｯﾄに関連付けられているﾒｿｯﾄﾞを呼び出します。
        /// </summary>
        /// <param name="i_disposing">
        /// マネージ オブジェクトの解放時true。
        /// アンマネージ オブジェクトからの呼び出しのとき false。
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            if (m_disposed == false)
            {
                if (i_disposing)
                {
                    ObservableCollection<CDtAbstractThumb> oc = _annotationCollection as ObservableCollection<CDtAbstractThumb>;
                    if (oc != null)
                    {
                        oc.CollectionChanged -= m_annotationTerminateSupporter.AnnotationCollectionChanged;
                        CDtAnnotationTerminateSupporter.TerminateAnnotationThumb(oc);
                        oc.Clear();
                        oc = null;
                    }
                }

                m_disposed = true;
            }
        }

#endregion Method - Protected

#region Method - Private

        /// <summary>
        /// 指定Thumbの移動又はリサイズが可能かどうかを判定する。
        /// </summary>
        /// <param name="i_thumb">判定対象のCDtAbstractAnnotationThumbクラスのインスタンス</param>
        /// <returns>bool
        /// 指定CDtAbstractAnnotationThumbが移動もしくはリサイズが可能な場合 true
        /// （文字編集中の場合は編集可能かどうか）</returns>
        private bool canExecuteMoveOrResizePreparingCommand(CDtAbstractAnnotationThumb i_thumb)
        {
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.canExecuteMoveOrResizePreparingCommand", "Argument1 = {0}", i_thumb);

                if ((i_thumb != null) && (i_thumb.IsMoving == false))
                {
                    retVal = m_annotationStatusViewModel.IsEditingText(i_thumb.ID);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.canExecuteMoveOrResizePreparingCommand", "Return = {0}", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// 移動表示，リサイズ表示の前に必要な処理を実行する。
        /// また，文字編集中の場合には文字編集を終了する。
        /// </summary>
        /// <param name="i_thumb">コマンドが実行された注釈Thumbのインスタンス</param>
        /// <param name="i_parameter">コマンドに付加されているパラメータ</param>
        private void executeMoveOrResizePreparingCommand(CDtAbstractThumb i_thumb, object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.executeMoveOrResizePreparingCommand", "Argument1 = {0}", i_thumb);

                if (i_thumb != null)
                {
                    bool isEditingText = m_annotationStatusViewModel.IsEditingText(i_thumb.ID);

                    // 注釈グループ内が起点となる場合、そちらを使用する
                    if ((isEditingText == false)
                        && (m_annotationStatusViewModel.Selection.IsGroupInnerSelect() == true))
                    {
                        CDtAnnotationGroupThumb groupThumb = i_thumb as CDtAnnotationGroupThumb;
                        if ((groupThumb != null) && (groupThumb.IsMoving == false))
                        {
                            isEditingText = m_annotationStatusViewModel.IsEditingText();
                        }
                    }

                    if (i_parameter != null)
                    {
                        Type paramType = i_parameter.GetType();
                        if (paramType.Equals(typeof(DtResizeHandleType)))
                        {
                            m_reservedCaptureHadleType = (DtResizeHandleType)i_parameter;
                        }
                        else
                        {
                            m_reservedCaptureThumbType = i_parameter as Type;
                        }
                    }

                    if (isEditingText == true)
                    {
                        CDtPageObjectCommands.TextEditFixCommand.Execute(i_parameter, null);
                    }
                    else
                    {
                        if (IsTemporarySignatureAnnotation(i_thumb) == true)
                        {
                        }
                        else
                        {
                            i_thumb.Focus();
                        }
                    }
                }
            }
            finally
            {
                m_reservedCaptureHadleType = 0;
                m_reservedCaptureThumbType = null;

                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.executeMoveOrResizePreparingCommand");
            }
        }

        /// <summary>
        /// 現在ページ注釈連携処理用DictionaryObjectを生成する
        /// </summary>
        /// <param name="i_views">注釈変更に伴うViewのコレクション</param>
        /// <param name="i_changedData">現在ページ注釈連携対象の注釈変更データのコレクション</param>
        /// <returns>現在ページ注釈連携処理用DictionaryObject</returns>
        private static IDictionary<CDtSelectionResult, IList<CDtAbstractThumb>> createSelectionResultDictionary(IEnumerable<CDtAbstractThumb> i_views, IEnumerable<CDtSelectionResult> i_changedData)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.createSelectionResultDictionary", "Argument1 = {0} : Argument2 = {1}", i_views, i_changedData);

                // 注釈：対注釈操作＋対グループ操作は並列型への変更を表現できないので対注釈を優先する
                List<CDtSelectionResult> tempChangedData = new List<CDtSelectionResult>(i_changedData);

                CDtSelectionResult addAnnotationResult = null;
                IEnumerable<uint> addAnnotationIDList = new List<uint>();
                CDtSelectionResult addGroupResult = null;
                IEnumerable<uint> addGroupIDList = new List<uint>();

                foreach (CDtSelectionResult result in i_changedData)
                {
                    if (DtAnnotationSelectionChangedAction.Add.Equals(result.Action))
                    {
                        if (DtTargetType.Annotation.Equals(result.Target & DtTargetType.Annotation))
                        {
                            addAnnotationIDList = addAnnotationIDList.Union(result.IDList);

                            if (addAnnotationResult == null)
                            {
                                addAnnotationResult = result;
                            }
                            else
                            {
                                tempChangedData.Remove(result);
                            }
                        }
                        else if (DtTargetType.Group.Equals(result.Target & DtTargetType.Group))
                        {
                            addGroupIDList = addGroupIDList.Union(result.IDList);

                            if (addGroupResult == null)
                            {
                                addGroupResult = result;
                            }
                            else
                            {
                                tempChangedData.Remove(result);
                            }
                        }
                    }
                }

                if (addAnnotationResult != null)
                {
                    addAnnotationResult.SetProperty(addAnnotationResult.Target, addAnnotationResult.Action, addAnnotationIDList.ToList());
                }

                if (addGroupResult != null)
                {
                    addGroupResult.SetProperty(addGroupResult.Target, addGroupResult.Action, addGroupIDList.ToList());
                }

                Dictionary<CDtSelectionResult, IList<CDtAbstractThumb>> returnValue = new Dictionary<CDtSelectionResult, IList<CDtAbstractThumb>>();
                IList<CDtAbstractThumb> changedViews = null;
                if (i_views != null)
                {
                    changedViews = i_views.ToList();
                }

                foreach (CDtSelectionResult result in tempChangedData)
                {
                    if (result.IsReserveOnly == false)
                    {
                        IList<CDtAbstractThumb> viewReserve = null;
                        if (changedViews != null)
                        {
                            if (DtAnnotationSelectionChangedAction.Add.Equals(result.Action))
                            {
                                if (DtTargetType.Annotation.Equals(result.Target & DtTargetType.Annotation))
                                {
                                    viewReserve = changedViews.Where(a => a is CDtAbstractAnnotationThumb).ToList();
                                }
                                else if (DtTargetType.Group.Equals(result.Target & DtTargetType.Group))
                                {
                                    viewReserve = changedViews.Where(a => a is CDtAnnotationGroupThumb).ToList();
                                }
                            }
                        }

                        if (viewReserve == null)
                        {
                            viewReserve = new List<CDtAbstractThumb>();
                        }

                        returnValue.Add(result, viewReserve);
                    }
                }

                return returnValue;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.createSelectionResultDictionary");
            }
        }

        /// <summary>
        /// AnnotationCollection内に存在しないViewの場合は追加登録する
        /// </summary>
        /// <param name="i_changedViews">AnnotationCollectionに追加するAnnotationViewのコレクション</param>
        private void addAnnotationThumbOnSelectedAnnotationChanged(IList<CDtAbstractThumb> i_changedViews)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.addAnnotationThumbOnSelectedAnnotationChanged", "Argument1 = {0}", i_changedViews);

                foreach (CDtAbstractThumb baseAnnoView in i_changedViews)
                {
                    AnnotationCollection.Add(baseAnnoView);

                    // 装飾初期化
                    baseAnnoView.InitializeAdorner();

                    baseAnnoView.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(thumbPreviewLostKeyboardFocusEventHandler);

                    if (IsTemporarySignatureAnnotation(baseAnnoView) == true)
                    {
                        IsDuringTemporaryMode = true;

                        // 電子印鑑選択モード
                        if (m_annotationStatusViewModel.CurrentEditMode != DtEditMode.SelectTemporarySignature)
                        {
                            m_annotationStatusViewModel.CurrentEditMode = DtEditMode.InsertTemporarySignature;
                        }
                        m_annotationStatusViewModel.CurrentEditMode = DtEditMode.SelectTemporarySignature;

                        baseAnnoView.LostFocus += new RoutedEventHandler(temporaryThumbLostFocusEventHandler);
                        baseAnnoView.PreviewKeyDown += new KeyEventHandler(temporaryThumbPrevKeyDownEventHandler);
                    }
                }

                if (m_annotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
                {
                    if (IsDuringTemporaryMode == false)
                    {
                        CDtDefines.LOGGER.LogWarning("Invalid target select. {0}", i_changedViews);
                        m_annotationStatusViewModel.Selection.UnSelectAll(false);

                        IList<CDtAbstractAnnotationDrawingInfo> tmpDrawingInfo = m_annotationStatusViewModel.GetAnnotation(m_annotationStatusViewModel.Common.CurrentPageIndex);
                        if (tmpDrawingInfo != null)
                        {
                            for (int i = 0; i < tmpDrawingInfo.Count; ++i)
                            {
                                CDtESealAnnotationDrawingInfo eSealInfo = tmpDrawingInfo[i] as CDtESealAnnotationDrawingInfo;
                                if ((eSealInfo != null) && (eSealInfo.IsTemporary == true))
                                {
                                    m_annotationStatusViewModel.Selection.Select(
                                        new List<CDtAbstractAnnotationDrawingInfo> { eSealInfo },
                                        DtGroupDrawingMode.GroupInnerSelect,
                                        true,
                                        true);

                                    BringIntoView(DtTargetType.Annotation, eSealInfo.ID, DtBringIntoViewTrigger.Edit);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.addAnnotationThumbOnSelectedAnnotationChanged");
            }
        }

        /// <summary>
        /// AnnotationCollection内から指定IDのViewを除外する
        /// </summary>
        /// <param name="i_changeIDList">AnnotationCollectionから除外する注釈ID</param>
        /// <param name="i_selectionTarget">注釈選択対象</param>
        private void removeAnnotationThumbOnSelectedAnnotationChanged(IList<uint> i_changeIDList, DtTargetType i_selectionTarget)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.removeAnnotationThumbOnSelectedAnnotationChanged", "Argument1 = {0} : Argument2 = {1}", i_changeIDList, i_selectionTarget);
                foreach (uint id in i_changeIDList)
                {
                    if (DtTargetType.Annotation.Equals(i_selectionTarget & DtTargetType.Annotation))
                    {
                        foreach (CDtAbstractAnnotationThumb annoThumb in GetAnnotationThumbs(id))
                        {
                            if (IsTemporarySignatureAnnotation(annoThumb) == true)
                            {
                                IsDuringTemporaryMode = false;
                                annoThumb.LostFocus -= new RoutedEventHandler(temporaryThumbLostFocusEventHandler);
                                annoThumb.PreviewKeyDown -= new KeyEventHandler(temporaryThumbPrevKeyDownEventHandler);
                                m_annotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
                            }

                            annoThumb.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(thumbPreviewLostKeyboardFocusEventHandler);

                            if (annoThumb.IsKeyboardFocusWithin == true)
                            {
                                if (setFocusToSelectedFirstTabIndexObject() == false)
                                {
                                    m_annotationStatusViewModel.UI.FocusToWorkPane();
                                }
                            }

                            AnnotationCollection.Remove(annoThumb);
                        }
                    }
                    else
                    {
                        CDtAnnotationGroupThumb groupThumb = GetGroupThumbs(id);
                        if (groupThumb != null)
                        {
                            if (groupThumb.IsKeyboardFocusWithin == true)
                            {
                                if (setFocusToSelectedFirstTabIndexObject() == false)
                                {
                                    m_annotationStatusViewModel.UI.FocusToWorkPane();
                                }
                            }

                            AnnotationCollection.Remove(groupThumb);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.removeAnnotationThumbOnSelectedAnnotationChanged");
            }
        }

        /// <summary>
        /// 対象Thumbのキーボード付近をフォーカスがはずれるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">この操作を投じられたオブジェクト</param>
        /// <param name="i_args">キーボードのプロパティ変更時のイベント引数</param>
        private void thumbPreviewLostKeyboardFocusEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            CDtAbstractThumb thumb = i_sender as CDtAbstractThumb;

            if (DeleteExcuting == false
                && thumb != null)
            {
                DtOperatingType type = OperatingType;

                switch (type)
                {
                case DtOperatingType.CursorKeyMoving:
                    IList<CDtAbstractAnnotationViewModel> selectedAnnotations = m_annotationStatusViewModel.Selection.GetSelectedAnnotations(true);

                    CDtAbstractThumb focusedThumb = null;
                    if (IsDuringTemporaryMode == false)
                    {
                        if (m_annotationStatusViewModel.UI.IsFocusWithinPropertyPane(i_args) == false)
                        {
                            focusedThumb = thumb;
                        }
                    }
                    else
                    {
                        focusedThumb = thumb;
                    }

                    FixCursorKeyMove(thumb);
                    ReselectAnnotations(focusedThumb, selectedAnnotations, false);
                    break;
                case DtOperatingType.DragMoving:
                case DtOperatingType.DragResizing:
                    m_annotationStatusViewModel.UI.ReleaseCapture();
                    break;
                default:
                    break;
                }
            }
        }

        /// <summary>
        /// 対象Thumbのフォーカスがはずれるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">この操作を投じられたオブジェクト</param>
        /// <param name="i_args">キーボードのプロパティ変更時のイベント引数</param>
        private void temporaryThumbLostFocusEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            CDtAbstractAnnotationThumb thumb = i_sender as CDtAbstractAnnotationThumb;
            bool isSelected = m_annotationStatusViewModel.Selection.IsAnnotationSelected(thumb.ID, false);

            if (isSelected == true)
            {
                if (DeleteExcuting == false)
                {
                    m_annotationStatusViewModel.AnnotationEdit.DecideEditingText();

                    SettledESeal();
                }
            }
            else
            {
                Call_ChangeSelectedEventForThumb(false);
            }
            i_args.Handled = true;
        }

        /// <summary>
        /// 対象ThumbのPreviewKeyDownイベントハンドラ
        /// </summary>
        /// <param name="i_sender">この操作を投じられたオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void temporaryThumbPrevKeyDownEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            if (m_annotationStatusViewModel.UI.IsKeyDownEnter(i_args) == true)
            {
                m_annotationStatusViewModel.AnnotationEdit.DecideEditingText();

                if (GetTemporaryESealThumb() != null)
                {
                    SettledESeal();
                }
            }
            else if (m_annotationStatusViewModel.UI.IsKeyDownTab(i_args) == true && m_annotationStatusViewModel.UI.IsPressedLeftButton(null) == true)
            {
                i_args.Handled = true;
            }
        }

        /// <summary>
        /// 現在の注釈表示位置に存在する注釈を取得する
        /// </summary>
        /// <returns>現在の注釈表示位置にある注釈のAbstractThumb</returns>
        private CDtAbstractThumb findCurrentPageObject()
        {
            CDtAbstractThumb currentPageObject = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.findCurrentPageObject");

                currentPageObject = GetFocusedSelectedAnnotationOrGroupThumb();
                if (currentPageObject == null)
                {
                    currentPageObject = GetFirstTabIndexObject();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.findCurrentPageObject", "Return = {0}", currentPageObject);
            }
            return currentPageObject;
        }

        /// <summary>
        /// 注釈選択変更後にポップアップを表示する
        /// </summary>
        /// <param name="i_showPopupCallback">ポップアップ表示を行うデリゲート</param>
        /// <param name="i_isLogicalFocus">論理フォーカス状態</param>
        private void showPopupOnAnnotationSelectionChanged(PopupVisibleAction i_showPopupCallback, bool i_isLogicalFocus)
        {
            if (AnnotationCollection != null && AnnotationCollection.Count > 0)
            {
                CDtAbstractAnnotationThumb annotationThumb = AnnotationCollection[0] as CDtAbstractAnnotationThumb;
                if (annotationThumb != null)
                {
                    CDtAbstractAnnotationViewModel viewModel = annotationThumb.DataContext as CDtAbstractAnnotationViewModel;
                    if (viewModel != null && viewModel.IsPopupVisible == true)
                    {
                        if (i_showPopupCallback != null)
                        {
                            i_showPopupCallback(annotationThumb, viewModel, i_isLogicalFocus);
                        }
                        else
                        {
                            annotationThumb.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 引数で指定したタイプのViewにMouseCaptureを行う
        /// </summary>
        /// <param name="i_captureAnnotationThumbType">MouseCaptureを行うThumbクラスのType</param>
        /// <param name="i_views">MouseCaptureを行う注釈のThumbリスト</param>
        private static void setMouseCaptureToView(Type i_captureAnnotationThumbType, List<CDtAbstractThumb> i_views)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.setMouseCaptureToView", "Argument1 = {0} : Argument2 = {1}", i_captureAnnotationThumbType, i_views);

                if ((i_captureAnnotationThumbType != null) && (i_views != null))
                {
                    foreach (CDtAbstractThumb thumb in i_views)
                    {
                        if (i_captureAnnotationThumbType.Equals(thumb.GetType()) == true)
                        {
                            thumb.CaptureMouse();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.setMouseCaptureToView");
            }
        }

        /// <summary>
        /// HandleTYpe、TargetIDをもとにViewにMouseCaptureを行う
        /// </summary>
        /// <param name="i_targetID">MouseCaptureを行わせたいリサイズハンドルを持つ注釈のID</param>
        /// <param name="i_handleType">MouseCaptureを行わせたいリサイズハンドル種別</param>
        /// <param name="i_views">MouseCaptureを行う注釈のThumbリスト</param>
        private static void setMouseCaptureToHandle(uint i_targetID, DtResizeHandleType i_handleType, List<CDtAbstractThumb> i_views)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.setMouseCaptureToHandle", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_handleType, i_targetID, i_views);

                if (i_handleType.Equals(DtResizeHandleType.None) == false)
                {
                    foreach (CDtAbstractThumb baseAnnoThumb in i_views)
                    {
                        CDtAbstractAnnotationThumb thumb = baseAnnoThumb as CDtAbstractAnnotationThumb;
                        if (thumb != null)
                        {
                            if (i_targetID.Equals(0) == false)
                            {
                                if (thumb.ID.Equals(i_targetID) == false)
                                {
                                    continue;
                                }
                            }

                            switch (thumb.AnnotationType)
                            {
                            case AnnotationTypes.FreeText:
                            case AnnotationTypes.Square:
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.Highlight:
                            case AnnotationTypes.Strikethrough:
                            case AnnotationTypes.Underline:
                            case AnnotationTypes.Squiggly:
                            case AnnotationTypes.Caret:
                            case AnnotationTypes.MaskRectAngle:
                            case AnnotationTypes.TextBox:
                            case AnnotationTypes.Line:
                            case AnnotationTypes.TextMemo:
                            case AnnotationTypes.FreehandLine:
                            case AnnotationTypes.Link:
                            case AnnotationTypes.Marker:
                            case AnnotationTypes.Stamp:
                            case AnnotationTypes.Polyline:
                            case AnnotationTypes.RectAngle:
                                break;
                            default:
                                continue;
                            }

                            thumb.SetHandleMouseCapture(i_handleType);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.setMouseCaptureToHandle");
            }
        }

        /// <summary>
        /// 現在の注釈表示位置の注釈（又はグループ）で最小IDを持つオブジェクトにフォーカスを移す
        /// </summary>
        /// <returns>現在の注釈表示位置の注釈（又はグループ）で最小IDを持つオブジェクトにフォーカスを移すに成功した場合true</returns>
        private bool setFocusToSelectedFirstTabIndexObject()
        {
            bool isSetFocus = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.setFocusToSelectedFirstTabIndexObject");

                CDtAbstractViewModel firstTabIndexObject = m_annotationStatusViewModel.Selection.GetFirstTabIndexObject(m_annotationStatusViewModel.Common.CurrentPageIndex);
                if (firstTabIndexObject != null)
                {
                    if (firstTabIndexObject is CDtAbstractAnnotationViewModel)
                    {
                        isSetFocus = SetFocusToSelectedObject(DtTargetType.Annotation, firstTabIndexObject.ID);
                    }
                    else
                    {
                        isSetFocus = SetFocusToSelectedObject(DtTargetType.Group, firstTabIndexObject.ID);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.setFocusToSelectedFirstTabIndexObject", "Return = {0}", isSetFocus);
            }

            return isSetFocus;
        }

        /// <summary>
        /// 指定グループの注釈選択モード（現在ページ同期）を行う
        /// </summary>
        /// <param name="i_groupViewModel">選択状態を外す注釈グループ</param>
        private void removeAnnotationGroupMovingViews(CDtAnnotationGroupViewModel i_groupViewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.removeAnnotationGroupMovingViews", "Argument1 = {0}", i_groupViewModel);

                i_groupViewModel.SetChildViewModelList(null);

                CDtSelectionResult selectionResult = new CDtSelectionResult();
                selectionResult.SetProperty(
                    DtTargetType.Annotation,
                    DtAnnotationSelectionChangedAction.Remove,
                    i_groupViewModel.GetChildIDList().ToList());

                SelectedAnnotationChanged(null, new List<CDtSelectionResult>() { selectionResult });
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.removeAnnotationGroupMovingViews");
            }
        }

        /// <summary>
        /// 指定グループの注釈選択モード（注釈内同期）を行う
        /// </summary>
        /// <remarks>同時に行うことができる操作は一つのみであるため，通常，移動操作と行い，非選択状態にすることは無い．適用関係を事前に確認すること．</remarks>
        /// <param name="i_groupViewModel">注釈選択モード（注釈内同期）を行う注釈グループ</param>
        private void addAnnotationGroupMovingViews(CDtAnnotationGroupViewModel i_groupViewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.addAnnotationGroupMovingViews", "Argument1 = {0}", i_groupViewModel);

                bool verifies = i_groupViewModel.VerifiesChildInfoList();

                if (verifies == false)
                {
                    IList<CDtAbstractAnnotationDrawingInfo> childInfoList = m_annotationStatusViewModel.GetAnnotation(m_annotationStatusViewModel.Common.CurrentPageIndex, i_groupViewModel.GetChildIDList());
                    i_groupViewModel.SetChildDrawingInfoList(childInfoList);
                    verifies = i_groupViewModel.VerifiesChildInfoList();
                }

                if (verifies == true)
                {
                    IList<CDtAbstractAnnotationDrawingInfo> childInfoList = i_groupViewModel.GetChildDrawingInfoList();

                    List<CDtAbstractAnnotationViewModel> childTempViewModelList = new List<CDtAbstractAnnotationViewModel>();
                    i_groupViewModel.SetChildViewModelList(childTempViewModelList);

                    foreach (CDtAbstractAnnotationDrawingInfo info in childInfoList)
                    {
                        CDtAbstractAnnotationViewModel viewModel = CDtAnnotationDataCreator.CreateAnnotationViewModel(info);
                        if (viewModel != null)
                        {
                            childTempViewModelList.Add(viewModel);
                        }
                    }

                    CDtSelectionResult selectionResult = new CDtSelectionResult();
                    selectionResult.SetProperty(
                        DtTargetType.Annotation,
                        DtAnnotationSelectionChangedAction.Add,
                        i_groupViewModel.GetChildIDList().ToList());

                    IEnumerable<CDtAbstractThumb> views = CDtPageObjectThumbCreator.CreateViews(
                        childTempViewModelList,
                        m_paneData,
                        m_annotationStatusViewModel.ClipboardData,
                        GetCommandBinding);

                    views = views.Select(a =>
                    {
                        if (a is CDtAbstractAnnotationThumb)
                        {
                            a.AdornerVisibility = Visibility.Collapsed;
                        }
                        return a;
                    });

                    SelectedAnnotationChanged(views, new List<CDtSelectionResult>() { selectionResult });
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.addAnnotationGroupMovingViews");
            }
        }

        /// <summary>
        /// 指定した構成情報を持つ注釈のthumbを取得
        /// </summary>
        /// <param name="i_textMemoThumb">対象になる文箱Thumb</param>
        /// <returns>指定した文箱Thumbと同じIDを持つ別種のThumb</returns>
        private CDtAbstractAnnotationThumb getTextMemoAnotherThumb(CDtAbstractAnnotationThumb i_textMemoThumb)
        {
            CDtAbstractAnnotationThumb textMemoThumb = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtWorkPaneAnnotationManager.getTextMemoAnotherThumb", "Argument1 = {0}", i_textMemoThumb);

                if (i_textMemoThumb.AnnotationType == AnnotationTypes.TextMemo)
                {
                    foreach (CDtAbstractThumb t in AnnotationCollection)
                    {
                        CDtAbstractAnnotationThumb th = t as CDtAbstractAnnotationThumb;
                        if ((th != null) && (th.ID == i_textMemoThumb.ID) && (i_textMemoThumb.GetType().Equals(th.GetType()) == false))
                        {
                            textMemoThumb = th;
                            break;
                        }
                    }
                }
                else
                {
                    ArgumentException exception = new ArgumentException("i_textMemoThumb is unjust type");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtWorkPaneAnnotationManager.getTextMemoAnotherThumb", "Return = {0}", textMemoThumb);
            }
            return textMemoThumb;
        }

        /// <summary>
        /// 操作中状態を設定する
        /// なお、リサイズ操作の解除を解除する際にアニメーションが必要なため、
        /// リサイズ開始時はこのメソッドを呼び出さないこと
        /// </summary>
        /// <param name="i_type">未操作中状態のみ設定可能</param>
        private void setOperatingType(DtOperatingType i_type)
        {
            OperatingType = i_type;
        }
#endregion Method - Private

#region Nested Class

        /// <summary>
        /// 注釈リソース解放支援クラス
        /// </summary>
        private class CDtAnnotationTerminateSupporter
        {
#region Constant & Read-only Variable

            /// <summary>
            /// クラス名
            /// </summary>
            private const string CLASS_NAME = "CDtAnnotationTerminateSupporter";

#endregion Constant & Read-only Variable

            /// <summary>
            /// 注釈リスト変更時イベントの代行
            /// </summary>
            /// <param name="i_sender">処理を行ったオブジェクト</param>
            /// <param name="i_args">処理対象を含むコレクション</param>
            internal void AnnotationCollectionChanged(object i_sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs i_args)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationTerminateSupporter.AnnotationCollectionChanged", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                    switch (i_args.Action)
                    {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        IEnumerable<CDtAbstractThumb> oldThumbs = i_args.OldItems.Cast<CDtAbstractThumb>();
                        if (oldThumbs != null)
                        {
                            TerminateAnnotationThumb(oldThumbs);
                        }
                        break;
                    default:
                        break;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationTerminateSupporter.AnnotationCollectionChanged");
                }
            }

            /// <summary>
            /// 指定注釈リストの各要素を解放する
            /// </summary>
            /// <param name="i_annotationCollection">解放対象の注釈リスト</param>
            internal static void TerminateAnnotationThumb(IEnumerable<CDtAbstractThumb> i_annotationCollection)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationTerminateSupporter.TerminateAnnotationThumb", "Argument1 = {0}", i_annotationCollection);

                    foreach (CDtAbstractThumb baseThumb in i_annotationCollection.Reverse())
                    {
                        IDtTerminatableAnnotationView terminatableView = baseThumb as IDtTerminatableAnnotationView;
                        if (terminatableView != null)
                        {
                            terminatableView.Terminate();
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationTerminateSupporter.TerminateAnnotationThumb");
                }
            }
        }
#endregion Nested Class
    }
}
