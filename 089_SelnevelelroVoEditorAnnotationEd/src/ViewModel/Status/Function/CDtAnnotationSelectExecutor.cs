/*
 * Wraps the selection manager held by the shared status context so that status classes can select,
 * unselect and query annotations, groups and signatures without checking for it themselves. Most
 * members forward to m_context.SelectionManager when it exists and otherwise return false, null or
 * 0. Event subscriptions made while the manager is absent are queued and attached later by
 * ReflectSelectionManagerEventHandler. The class also works out tab-order navigation from the
 * annotation info sequence given at construction, and rebuilds the selection after z-order or ID
 * changes. It raises BringIntoViewRequested either through a background dispatcher call or as a
 * deferred request that ExecuteDelayBringIntoView fires and the mode-change hooks discard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;


namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    /// <summary>
    /// 注釈/署名の選択操作を行うクラスです
    /// </summary>
    internal class CDtAnnotationSelectExecutor : IDtAnnotationSelectExecutor
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationSelectExecutor";


        /// <summary>
        /// 状態クラスのデータを管理するコンテクスト
        /// </summary>
        private CDtAnnotationStatusContext m_context;

        /// <summary>
        /// 現在ページの注釈図形情報リスト
        /// </summary>
        private IEnumerable<CDtAbstractAnnotationInfo> m_annotationInfos;

        /// <summary>
        /// 選択した注釈が変化した時のイベントを管理する
        /// </summary>
        private List<EventHandler<CDtSelectedAnnotationChangedEventArgs>> m_selectedAnnotationChangedEventHandlerQueue;

        /// <summary>
        /// 注釈選択処理が終了した時のイベントを管理する
        /// </summary>
        private List<EventHandler<CDtAnnotationSelectionCompletedEventArgs>> m_annotationSelectionCompletedEventHandlerQueue;

        /// <summary>
        /// モード切替中に発生した位置移動要求の情報
        /// </summary>
        private CDtBringIntoViewRequestedEventArgs m_delayedBringIntoViewRequestedEventArgs;


        #region [IDtAnnotationSelectExecutorのイベント]

        /// <summary>
        /// 選択した注釈が変化した時のイベント
        /// </summary>
        public event EventHandler<CDtSelectedAnnotationChangedEventArgs> SelectedAnnotationChanged
        {
            // When the manager already exists the handler goes straight onto its event. Otherwise
            // it waits in the queue until ReflectSelectionManagerEventHandler moves every queued
            // handler onto the manager. Subscribers can therefore attach before the manager is
            // created.
            add
            {
                if (m_context.SelectionManager != null)
                {
                    m_context.SelectionManager.SelectedAnnotationChanged += value;
                }
                else
                {
                    m_selectedAnnotationChangedEventHandlerQueue.Add(value);
                }
            }
            // This mirrors the add accessor: it unsubscribes from the manager when one exists, and
            // otherwise takes the handler out of the queue. List.Remove drops only the first
            // matching entry, so a handler that was queued twice needs two removals before it is
            // gone.
            remove
            {
                if (m_context.SelectionManager != null)
                {
                    m_context.SelectionManager.SelectedAnnotationChanged -= value;
                }
                else
                {
                    m_selectedAnnotationChangedEventHandlerQueue.Remove(value);
                }
            }
        }

        /// <summary>
        /// 注釈選択処理が終了した時のイベント
        /// </summary>
        public event EventHandler<CDtAnnotationSelectionCompletedEventArgs> AnnotationSelectionCompleted
        {
            // This follows the same queue-or-forward pattern as SelectedAnnotationChanged, using
            // the completion queue for the period before the manager exists.
            add
            {
                if (m_context.SelectionManager != null)
                {
                    m_context.SelectionManager.AnnotationSelectionCompleted += value;
                }
                else
                {
                    m_annotationSelectionCompletedEventHandlerQueue.Add(value);
                }
            }
            // While the manager is absent, removal works on the completion queue. It removes one
            // occurrence per call, as List.Remove does.
            remove
            {
                if (m_context.SelectionManager != null)
                {
                    m_context.SelectionManager.AnnotationSelectionCompleted -= value;
                }
                else
                {
                    m_annotationSelectionCompletedEventHandlerQueue.Remove(value);
                }
            }
        }

        /// <summary>
        /// 注釈選択要求イベント
        /// </summary>
        public event EventHandler<CDtBringIntoViewRequestedEventArgs> BringIntoViewRequested;

        #endregion [IDtAnnotationSelectExecutorのイベント]


        #region [コンストラクタ]

        /// <summary>
        /// 実装を隠蔽するためにデフォルトコンストラクタは非公開とする
        /// </summary>
        private CDtAnnotationSelectExecutor() : base()
        { }

        /// <summary>
        /// 注釈選択機能を実体を生成します。
        /// </summary>
        /// <param name="i_context">状態クラスのデータを管理するコンテクスト</param>
        internal CDtAnnotationSelectExecutor( CDtAnnotationStatusContext i_context, IEnumerable<CDtAbstractAnnotationInfo> i_annotationInfos )
            : base()
        {
            // The log-start and log-end pair is wrapped in try/finally so the end entry is written
            // even if an assignment throws. The same pattern appears in the other logged methods
            // below.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( ".ctor" ), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_context, i_annotationInfos );

                m_context = i_context;

                // The reference is stored, not copied. The tab-order methods re-enumerate it on
                // each call, so they see whatever the sequence yields at that time.
                m_annotationInfos = i_annotationInfos;

                // Both queues are created here, before any event accessor can run, because the add
                // and remove accessors fall back to them whenever SelectionManager is null.
                m_selectedAnnotationChangedEventHandlerQueue = new List<EventHandler<CDtSelectedAnnotationChangedEventArgs>>();

                m_annotationSelectionCompletedEventHandlerQueue = new List<EventHandler<CDtAnnotationSelectionCompletedEventArgs>>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }
        }

        #endregion [コンストラクタ]


        #region [注釈の選択操作]

        /// <summary>
        /// 注釈の選択状態を変更します。
        /// </summary>
        /// <param name="i_drawingInfoList">選択対象の注釈</param>
        /// <param name="i_groupMode">グループの描画モード</param>
        /// <param name="i_raiseCompletedEvent">選択状態変更イベントの発火フラグ</param>
        /// <param name="i_isAnnotationActive">注釈を選択中か否か</param>
        /// <returns>選択状態変更の成否 true:成功、false:失敗</returns>
        public bool Select( IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, DtGroupDrawingMode i_groupMode, bool i_raiseCompletedEvent, bool i_isAnnotationActive )
        {
            // This short overload always passes true for the group-internal individual selection
            // state. It passes null for the popup request and the target ID, and true for the
            // dispatcher call request. The caller chooses only the list, the group mode and the
            // two flags.
            return Select( i_drawingInfoList, i_groupMode, true, i_raiseCompletedEvent, i_isAnnotationActive, default(bool?), default(uint?), true );
        }

        /// <summary>
        /// 注釈の選択状態を変更します。
        /// </summary>
        /// <param name="i_drawingInfoList">選択対象の注釈</param>
        /// <param name="i_groupMode">グループの描画モード</param>
        /// <param name="i_isIndividualSelectStateInGroupInfoValid">グループ内部選択状態を利用する時にグループ情報内の個別選択状態を有効とするか否か</param>
        /// <param name="i_raiseCompletedEvent">選択状態変更イベントの発火フラグ</param>
        /// <param name="i_isAnnotationActive">注釈を選択中か否か</param>
        /// <param name="i_isPopupActive">ポップアップ状態の設定要求(trueの場合はポップアップの表示状態を解除する)</param>
        /// <param name="i_targetAnnotationID">選択させるポップアップの注釈ID</param>
        /// <param name="i_isSelectedChangeCallRequest">選択状態変更時に呼出しを行なうリクエストをディスパッチャのキューに格納するか否か</param>
        /// <returns>選択状態変更の成否 true:成功、false:失敗</returns>
        public bool Select( IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, DtGroupDrawingMode i_groupMode, bool i_isIndividualSelectStateInGroupInfoValid, bool i_raiseCompletedEvent = true, bool i_isAnnotationActive = true, bool? i_isPopupActive = null, uint? i_targetAnnotationID = null, bool i_isSelectedChangeCallRequest = true )
        {
            // The result stays false when no manager exists, so a false result can mean either
            // that the selection failed or that there was no manager.
            bool result = false;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.Select(i_drawingInfoList, i_groupMode, i_isIndividualSelectStateInGroupInfoValid, i_raiseCompletedEvent, i_isAnnotationActive, i_isPopupActive, i_targetAnnotationID, i_isSelectedChangeCallRequest);
            }

            return result;
        }


        /// <summary>
        /// ページ内全ての注釈・グループを選択状態にします。
        /// </summary>
        public void SelectAll()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectAll" ) );

                if (m_context.SelectionManager != null)
                {
                    // The current page index, the document's editability and the hit-test
                    // permission from CDtAnnotationStatusHelper are read from the context at call
                    // time and passed to the manager.
                    m_context.SelectionManager.SelectAll(m_context.Common.CurrentPageIndex, m_context.Common.IsEditableDocument, CDtAnnotationStatusHelper.CanHitAnnotation(m_context));

                    // This must follow SelectAll. GetFirstTabIndexObject reads the selection that
                    // SelectAll has just set, and finds the earliest tabbed selected element to
                    // scroll to.
                    firstTabIndexAnnotationBringIntoView();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectAll" ) );
            }
        }

        /// <summary>
        /// 指定した矩形領域に重なっている注釈・グループを選択状態にします。
        /// </summary>
        /// <param name="i_rect">当たり判定用矩形</param>
        public void SelectRect( Rect i_rect )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectRect" ) );

                if (m_context.SelectionManager != null)
                {
                    // This uses the same page, editability and hit-test arguments as SelectAll,
                    // with the given rectangle as the hit area.
                    m_context.SelectionManager.SelectRect(i_rect, m_context.Common.CurrentPageIndex, m_context.Common.IsEditableDocument, CDtAnnotationStatusHelper.CanHitAnnotation(m_context));

                    // The call comes after the rectangle selection so that the first element in
                    // tab order of the new selection is the one brought into view. If the
                    // rectangle selected nothing, the lookup finds no element and no request is
                    // raised.
                    firstTabIndexAnnotationBringIntoView();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectRect" ) );
            }
        }

        /// <summary>
        /// マウスクリック操作による注釈・グループの選択操作を行います。
        /// </summary>
        /// <param name="i_drawingInfoList">マウスクリック位置に重なっている注釈の情報</param>
        /// <param name="i_modifierKeys">修飾キー(Ctrlキー等)の入力状況</param>
        /// <param name="i_isDirectSelection">配置済みの図形内から直接選択するか否か</param>
        /// <param name="i_isImmediately">選択状態を即時に更新するか否か</param>
        /// <returns>表示位置に拡張が必要な注釈IDおよび表示状態をリストに格納して返却する。(TrueType注釈・配置済み図形編集に該当する場合は位置を変更するため要求無し)</returns>
        public IList<CDtSelectionResult> SelectWithMouseClick( IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, ModifierKeys i_modifierKeys, bool i_isDirectSelection, bool i_isImmediately )
        {
            // Without a manager the result is null rather than an empty list, so callers must
            // check for null before they iterate.
            IList<CDtSelectionResult> result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.SelectWithMouseClick(i_drawingInfoList, i_modifierKeys, i_isDirectSelection, i_isImmediately);
            }

            return result;
        }

        /// <summary>
        /// 不可状態で予約された注釈の選択を実施して可否を返却します。
        /// </summary>
        /// <param name="i_isAnnotationActive">注釈を選択中か否か</param>
        /// <param name="i_raisePageListUpdateEvent">ページ一覧の初期化要求イベントの発火要否</param>
        /// <returns>
        /// true  : 予約があり可状態へ変更、もしくは未保存文書のため状態変更散の成功を要求する注釈選択を実施
        /// false : 予約なし
        /// </returns>
        public bool ExecuteSelectionReservation( bool i_isAnnotationActive, bool i_raisePageListUpdateEvent )
        {
            bool result = false;

            if (m_context.SelectionManager != null)
            {
                // This returns false when there is no manager, which looks the same to the caller
                // as having no reservation.
                result = m_context.SelectionManager.ExecuteSelectionReservation(i_isAnnotationActive, i_raisePageListUpdateEvent);
            }

            return result;
        }

        /// <summary>
        /// 全ての選択状態を解除します。
        /// </summary>
        /// <param name="i_isCallRequest">解除した時に呼出しを行なうリクエストをディスパッチャのキューに格納するか否か</param>
        public void UnSelectAll( bool i_isCallRequest )
        {
            if (m_context.SelectionManager != null)
            {
                // Nothing happens without a manager. The flag only decides whether the manager
                // queues a dispatcher call after clearing the selection.
                m_context.SelectionManager.UnSelectAll(i_isCallRequest);
            }
        }

        /// <summary>
        /// 指定した注釈の選択状態を解除します。
        /// </summary>
        /// <param name="i_id">注釈ID</param>
        public void UnSelectAnnotation( uint i_id )
        {
            if (m_context.SelectionManager != null)
            {
                m_context.SelectionManager.UnSelectAnnotation(i_id);
            }
        }

        /// <summary>
        /// 指定したグループの選択状態を解除します。(選択状態変更通知無し)
        /// </summary>
        /// <param name="i_groupID">グループID</param>
        /// <param name="i_isReserveOnly">選択解除予約のみとするか否か</param>
        /// <returns>選択状態の解除を指示するのに必要な情報を格納したインスタンス</returns>
        public CDtSelectionResult UnSelectGroup( uint i_groupID, bool i_isReserveOnly )
        {
            CDtSelectionResult result = null;

            if (m_context.SelectionManager != null)
            {
                // This uses the manager's variant that raises no event, so subscribers of
                // SelectedAnnotationChanged are not told about this unselection. The method
                // returns null when there is no manager.
                result = m_context.SelectionManager.UnSelectGroupWithoutEvent(i_groupID, i_isReserveOnly);
            }

            return result;
        }

        /// <summary>
        /// 選択されている注釈・グループの情報を更新します。
        /// </summary>
        /// <param name="i_updateKey">更新対象のキー</param>
        public void UpdateSelectedAnnotation( DtUpdateSelecionKey i_updateKey )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "UpdateSelectedAnnotation" ), "Argument1 = {0}", i_updateKey );

                // None is rejected because reselectAnnotation uses the key to choose between the
                // ZIndex and ID lists. The exception is logged before it is thrown, and the
                // finally block still writes the end log entry.
                if (i_updateKey == DtUpdateSelecionKey.None)
                {
                    ArgumentException ex = new ArgumentException( "i_updateKeyにNone以外を設定してください" );

                    CDtDefines.LOGGER.LogError( "{0}", ex.Message );
                    throw ex;
                }

                if (m_context.SelectionManager != null)
                {
                    // The annotations are read with the include-group flag false, and the group
                    // count is read separately, so individually selected annotations and selected
                    // groups are handled on separate paths below.
                    IList<CDtAbstractAnnotationViewModel> luAnnotations = m_context.SelectionManager.GetSelectedAnnotations(false);
                    int groupCount = m_context.SelectionManager.GetSelectedGroupCount();

                    // The method rebuilds only when at least one annotation or group is selected.
                    // With an empty selection it leaves everything as it is and does not call
                    // UnSelectAll.
                    if (0 < luAnnotations.Count || 0 < groupCount)
                    {
                        bool isGroupInnerSelect = m_context.SelectionManager.IsGroupInnerSelect();
                        // Each dictionary holds a ZIndex list and an ID list that are filled in
                        // step, so reselectAnnotation can pick either by i_updateKey. For example,
                        // if A has ID 5, ZIndex 2 and an open popup, and B has ID 7, ZIndex 4 and
                        // a closed popup, the all-annotations dictionary gets ZIndex [2,4] and ID
                        // [5,7], and the popup dictionary gets ZIndex [2] and ID [5].
                        IDictionary<DtUpdateSelecionKey, IList<uint>> intraPopupVisibleAnnotation = new Dictionary<DtUpdateSelecionKey, IList<uint>>();
                        intraPopupVisibleAnnotation.Add(DtUpdateSelecionKey.ZIndex, new List<uint>());
                        intraPopupVisibleAnnotation.Add(DtUpdateSelecionKey.ID, new List<uint>());
                        IList<int> selectedSignature = new List<int>();
                        IDictionary<DtUpdateSelecionKey, IList<uint>> userPopupVisibleAnnotation = new Dictionary<DtUpdateSelecionKey, IList<uint>>();
                        userPopupVisibleAnnotation.Add(DtUpdateSelecionKey.ZIndex, new List<uint>());
                        userPopupVisibleAnnotation.Add(DtUpdateSelecionKey.ID, new List<uint>());

                        foreach (CDtAbstractAnnotationViewModel luAnnotation in luAnnotations)
                        {

                            // Signatures are never put into the ZIndex or ID lists. Only
                            // non-temporary signatures are kept, by SignatureID, so that
                            // reselectAnnotation can fetch them with GetSignature. Temporary
                            // signatures are not reselected.
                            if (luAnnotation.AnnotationType == AnnotationTypes.Signature)
                            {
                                CDtSignatureAnnotationViewModel sigInfo = luAnnotation as CDtSignatureAnnotationViewModel;

                                if (!sigInfo.IsTemporary)
                                {
                                    selectedSignature.Add(sigInfo.SignatureID);
                                }
                            }
                            else
                            {
                                intraPopupVisibleAnnotation[DtUpdateSelecionKey.ZIndex].Add((uint)luAnnotation.ZIndex);
                                intraPopupVisibleAnnotation[DtUpdateSelecionKey.ID].Add(luAnnotation.ID);

                                if (luAnnotation.IsPopupVisible)
                                {
                                    userPopupVisibleAnnotation[DtUpdateSelecionKey.ZIndex].Add((uint)luAnnotation.ZIndex);
                                    userPopupVisibleAnnotation[DtUpdateSelecionKey.ID].Add(luAnnotation.ID);
                                }
                            }
                        }

                        // The Dictionary copy constructor copies only the key-to-list pairs, so
                        // annotationList and intraPopupVisibleAnnotation share the same two List
                        // instances. Group entries added below therefore also show up through
                        // intraPopupVisibleAnnotation.
                        IDictionary<DtUpdateSelecionKey, IList<uint>> annotationList = new Dictionary<DtUpdateSelecionKey, IList<uint>>(intraPopupVisibleAnnotation);

                        // Whole groups are added only when groups are selected and the mode is not
                        // group-internal selection. In group-internal mode the individually
                        // selected members collected above already represent the selection.
                        if (0 < groupCount && !isGroupInnerSelect)
                        {
                            IList<CDtAnnotationGroupViewModel> luGroups = m_context.SelectionManager.GetSelectedGroups(false);

                            foreach (CDtAnnotationGroupViewModel luGroup in luGroups)
                            {
                                // The group's ZIndex and ID are appended after all annotation
                                // entries. The ZIndex and ID lists stay the same length, so each
                                // position still pairs one ZIndex with one ID.
                                annotationList[DtUpdateSelecionKey.ZIndex].Add((uint)luGroup.ZIndex);
                                annotationList[DtUpdateSelecionKey.ID].Add(luGroup.ID);
                            }
                        }

                        // The old selection is cleared with no dispatcher call request before
                        // reselectAnnotation fetches fresh drawing info by the saved keys. The
                        // saved lists are the only record of what was selected, which is why they
                        // had to be collected before this call.
                        m_context.SelectionManager.UnSelectAll(false);
                        reselectAnnotation(i_updateKey, annotationList, userPopupVisibleAnnotation, selectedSignature, isGroupInnerSelect, groupCount);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "UpdateSelectedAnnotation" ) );
            }
        }

        /// <summary>
        /// 注釈・グループの選択要求イベントを発火します。
        /// </summary>
        /// <param name="i_searchMethod">対象の検索方法</param>
        /// <param name="i_targetType">対象種別</param>
        /// <param name="i_id">注釈ID</param>
        /// <param name="i_trigger">処理契機</param>
        public void BringIntoView( DtBringIntoViewSearchMethod i_searchMethod, DtTargetType i_targetType, uint i_id, DtBringIntoViewTrigger i_trigger )
        {
            // DtTargetType flags are mapped to DtBringIntoViewTargets one flag at a time. For
            // example, Annotation|Group becomes Annotation|Group, and a value with neither flag
            // becomes None, which the other overload ignores. This overload is never deferred,
            // because it passes false for explicit delay.
            DtBringIntoViewTargets convertedTarget = DtBringIntoViewTargets.None;

            if (i_targetType.HasFlag(DtTargetType.Annotation))
            {
                convertedTarget |= DtBringIntoViewTargets.Annotation;
            }
            if (i_targetType.HasFlag(DtTargetType.Group))
            {
                convertedTarget |= DtBringIntoViewTargets.Group;
            }

            BringIntoView(i_searchMethod, convertedTarget, i_id, i_trigger, false);
        }

        /// <summary>
        /// 注釈・グループの選択要求イベントを発火します。
        /// </summary>
        /// <param name="i_searchMethod">対象の検索方法</param>
        /// <param name="i_targetType">対象種別</param>
        /// <param name="i_id">注釈ID</param>
        /// <param name="i_trigger">処理契機</param>
        /// <param name="i_isExplicitDelay">遅延解除を明示的に指定するか否か</param>
        public void BringIntoView( DtBringIntoViewSearchMethod i_searchMethod, DtBringIntoViewTargets i_targetType, uint i_id, DtBringIntoViewTrigger i_trigger, bool i_isExplicitDelay )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + ".BringIntoView", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_searchMethod, i_targetType, i_id, i_trigger, i_isExplicitDelay );

                // With no subscribers the method returns at once, so no request is built and
                // nothing is stored for deferred firing either.
                if (BringIntoViewRequested == null)
                {
                    return;
                }

                if (i_targetType.Equals(DtBringIntoViewTargets.None))
                {
                    return;
                }

                CDtBringIntoViewRequestedEventArgs args = null;

                // Search method None builds the request unconditionally with the targets as given.
                // Search method ID builds one only when the ID is currently selected. Any other
                // value leaves args null, so no event is raised.
                switch (i_searchMethod)
                {
                    #region [特有の挙動]

                    case DtBringIntoViewSearchMethod.None:
                        args = new CDtBringIntoViewRequestedEventArgs();
                        args.TargetID = i_id;
                        args.Targets = i_targetType;
                        break;

                    #endregion [特有の挙動]

                    #region [検索方法毎の挙動]

                    case DtBringIntoViewSearchMethod.ID:
                        // Annotation is tested first, with the include-group flag false. Group is
                        // tried only if that test fails, so an ID that matches both is reported as
                        // Annotation. For example, targets Annotation|Group with ID 12 that is a
                        // selected group but not a selected annotation produce Targets = Group.
                        if (i_targetType.HasFlag(DtBringIntoViewTargets.Annotation) && IsAnnotationSelected(i_id, false))
                        {
                            args = new CDtBringIntoViewRequestedEventArgs();
                            args.TargetID = i_id;
                            args.Targets = DtBringIntoViewTargets.Annotation;
                        }

                        if (args == null && i_targetType.HasFlag(DtBringIntoViewTargets.Group) && IsGroupSelected(i_id))
                        {
                            args = new CDtBringIntoViewRequestedEventArgs();
                            args.TargetID = i_id;
                            args.Targets = DtBringIntoViewTargets.Group;
                        }
                        break;

                    #endregion [検索方法毎の挙動]
                }

                if (args != null)
                {
                    // Every request built here targets the work pane and carries the caller's
                    // trigger, whatever search method created it.
                    args.TargetViews = DtBringIntoViewTypes.WorkPane;
                    args.Trigger = i_trigger;
                    // When the request is not deferred, it is wrapped in a lambda that captures
                    // args and checks the context state again when it runs. Between now and then
                    // the mode may have ended.
                    if (!i_isExplicitDelay)
                    {
                        Action call = () =>
                            {
                                // 本メソッドの呼出し後にアノテーションモードの終了処理が実行されていないことを依存関係チェックとプロパティチェックで判断している
                                // BeginInvokeのディレイにより状態依存クラスのクラッシュを回避するためのチェック部
                                if (m_context.Common.IsValid && !m_context.Common.IsEnding)
                                {
                                    // アノテーションスタートに依存する処理を実行すると不正終了となる場合があるため、配下のモードを確認する
                                    if (m_context.Common.IsCurrentEditMode("Annotation")
                                     || m_context.Common.IsCurrentEditMode("Signature"))
                                    {
                                        BringIntoViewRequested(this, args);
                                    }
                                }
                            };
                        // The call is queued at Background priority and BeginInvoke returns at
                        // once. The event fires only after the dispatcher has finished
                        // higher-priority work, and this method does not wait for it.
                        this.m_context.UI.Dispatcher.BeginInvoke(DispatcherPriority.Background, call);
                    }
                    else
                    {
                        // Only the latest deferred request is kept, so a second explicit-delay
                        // call before ExecuteDelayBringIntoView replaces the first.
                        // InitializeModeChange or FinalizeModeChange discard it.
                        this.m_delayedBringIntoViewRequestedEventArgs = args;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + ".BringIntoView" );
            }
        }


        #endregion [注釈の選択操作]


        #region [選択状態ハンドラへの取得メソッド]

        /// <summary>
        /// 指定した注釈IDの選択状態の注釈のアノテーションVMを返します。
        /// </summary>
        /// <param name="i_annotationID">対象の注釈ID</param>
        /// <returns>指定した注釈IDの選択状態の注釈のアノテーションVM</returns>
        public CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModelFromID( uint i_annotationID )
        {
            // This returns null when there is no manager. Otherwise it returns whatever the
            // manager gives for the ID.
            CDtAbstractAnnotationViewModel result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedAnnotationViewModelFromID(i_annotationID);
            }

            return result;
        }

        /// <summary>
        /// 指定したグループIDの選択状態のグループのアノテーションVMを返します。
        /// </summary>
        /// <param name="i_groupID">対象のグループID</param>
        /// <returns>指定したグループIDの選択状態のグループのアノテーションVM</returns>
        public CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromID( uint i_groupID )
        {
            // This follows the same null-without-manager pattern, keyed by group ID instead of
            // annotation ID.
            CDtAnnotationGroupViewModel result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedGroupViewModelFromID(i_groupID);
            }

            return result;
        }

        /// <summary>
        /// 指定した選択状態中の注釈IDを持つグループのアノテーションVMを返します。
        /// </summary>
        /// <param name="i_annotationID">子の注釈ID</param>
        /// <returns>指定IDの注釈を子に持つ選択状態のグループのアノテーションVMを返します。</returns>
        public CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromChildID( uint i_annotationID )
        {
            // GetFirstTabIndexObject falls back to this lookup when the earliest tabbed annotation
            // is a member of a selected group rather than a selected annotation itself.
            CDtAnnotationGroupViewModel result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedGroupViewModelFromChildID(i_annotationID);
            }

            return result;
        }

        /// <summary>
        /// 選択状態の全グループのアノテーションVMコレクションを返します。
        /// </summary>
        /// <param name="i_exceptInnerSelect">グループ内選択状態の図形を排除した状態での選択情報の設定</param>
        /// <returns>選択状態の全グループのアノテーションVMコレクション</returns>
        public IList<CDtAnnotationGroupViewModel> GetSelectedGroups( bool i_exceptInnerSelect )
        {
            // Without a manager this returns null rather than an empty list.
            // UpdateSelectedAnnotation calls the manager directly instead, after it has checked
            // the manager itself.
            IList<CDtAnnotationGroupViewModel> result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedGroups(i_exceptInnerSelect);
            }

            return result;
        }

        #endregion [選択状態ハンドラへの取得メソッド]


        #region [選択状態ハンドラへの設定メソッド]

        /// <summary>
        /// 選択中の最後の図形の注釈 ID を設定します。
        /// </summary>
        /// <param name="i_id">対象の注釈ID</param>
        public void SetLastSelectedAnnotationID( uint i_id )
        {
            // The call is ignored when there is no manager, so the value set here is lost if the
            // manager is created later.
            if (m_context.SelectionManager != null)
            {
                m_context.SelectionManager.SetLastSelectedAnnotationID(i_id);
            }
        }

        #endregion [選択状態ハンドラへの設定メソッド]


        #region [状態メソッド]

        /// <summary>
        /// 選択中の最後の図形の注釈 ID を取得します。
        /// </summary>
        /// <returns>選択中の最後の図形の注釈 ID を返します。</returns>
        public uint GetLastSelectedAnnotationID()
        {
            // This returns 0 when there is no manager. The tab-order methods treat an annotation
            // ID of 0 as "no current annotation".
            uint result = 0;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetLastSelectedAnnotationID();
            }

            return result;
        }

        /// <summary>
        /// グループ内部が選択されているか否かを取得します。
        /// </summary>
        /// <returns>
        /// true    : グループ内部が選択されている
        /// false   : グループ内部が選択されていない
        /// </returns>
        public bool IsGroupInnerSelect()
        {
            // This returns false without a manager, which callers see as "not group-internal
            // selection".
            bool isInnerSelect = false;

            if (m_context.SelectionManager != null)
            {
                isInnerSelect = m_context.SelectionManager.IsGroupInnerSelect();
            }

            return isInnerSelect;
        }

        /// <summary>
        /// 選択中の要素が単種別か否かを評価します。
        /// </summary>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>単種別か否か</returns>
        public bool IsSameTypeSelected( bool i_includesGroup )
        {
            // This returns false without a manager, as if the selection were of mixed types.
            bool result = false;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.IsSameTypeSelected(i_includesGroup);
            }

            return result;
        }

        /// <summary>
        /// 注釈種別の設定を取得します。
        /// </summary>
        /// <param name="i_type">注釈種別</param>
        /// <returns>注釈種別の設定</returns>
        public CDtAbstractAnnotationSettings GetAnnotationSettings( AnnotationTypes i_type )
        {
            // This returns null without a manager.
            CDtAbstractAnnotationSettings result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetAnnotationSettings(i_type);
            }

            return result;
        }

        /// <summary>
        /// 選択状態の注釈VMコレクションを取得します。
        /// </summary>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>選択状態の注釈VMコレクション</returns>
        public IList<CDtAbstractAnnotationViewModel> GetSelectedAnnotations( bool i_includesGroup )
        {
            // This returns null without a manager, not an empty list.
            IList<CDtAbstractAnnotationViewModel> result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedAnnotations(i_includesGroup);
            }

            return result;
        }

        /// <summary>
        /// 指定IDの注釈の選択状態の注釈VMを取得します。
        /// </summary>
        /// <param name="i_annotationID">注釈ID</param>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>指定IDの注釈の選択状態の注釈VM</returns>
        public CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModel( uint i_annotationID, bool i_includesGroup )
        {
            CDtAbstractAnnotationViewModel result = null;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.GetSelectedAnnotationViewModel(i_annotationID, i_includesGroup);
            }

            return result;
        }

        /// <summary>
        /// 指定した注釈IDが選択状態の図形に含まれるか否かを取得します。
        /// </summary>
        /// <param name="i_id">注釈ID</param>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>
        /// true    : 指定したIDは選択状態の図形に含まれている
        /// false   : 指定したIDは選択状態の図形に含まれていない
        /// </returns>
        public bool IsAnnotationSelected( uint i_id, bool i_includesGroup )
        {
            // BringIntoView calls this with the include-group flag false when it decides whether
            // an ID is an annotation target.
            bool result = false;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.IsAnnotationSelected(i_id, i_includesGroup);
            }

            return result;
        }

        /// <summary>
        /// 指定した注釈IDのグループが選択状態か否かを取得します。
        /// </summary>
        /// <param name="i_id">注釈ID</param>
        /// <returns>
        /// true    : 指定したグループIDのグループが選択状態
        /// false   : 指定したグループIDのグループが選択状態ではない
        /// </returns>
        public bool IsGroupSelected( uint i_id )
        {
            // BringIntoView uses this as the second check, after the annotation test has failed.
            bool result = false;

            if (m_context.SelectionManager != null)
            {
                result = m_context.SelectionManager.IsGroupSelected(i_id);
            }

            return result;
        }

        /// <summary>
        /// 選択状態の注釈のうちタブ順が最初のアノテーションVMを取得します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>選択状態の注釈のうちタブ順が最初のアノテーションVM</returns>
        public CDtAbstractViewModel GetFirstTabIndexObject( int i_pageNumber )
        {
            CDtAbstractViewModel result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetFirstTabIndexObject" ), "Argument1 = {0}", i_pageNumber );

                // int.MaxValue converted to uint (2147483647) is the starting ID. If no selected
                // item is found on the page, the lookups below search for this value and give a
                // view model only if some selection has that ID.
                uint firstTabIndexID = int.MaxValue;
                IList<uint> slectedIDList = null;

                if (m_context.SelectionManager != null)
                {
                    // Outside group-internal selection, the ID list includes the members of
                    // selected groups, so grouped members can be the first in tab order. In
                    // group-internal mode only the individually selected IDs count.
                    if (!m_context.SelectionManager.IsGroupInnerSelect())
                    {
                        slectedIDList = m_context.SelectionManager.GetSelectedAnnotationIDList(true);
                    }
                    else
                    {
                        slectedIDList = m_context.SelectionManager.GetSelectedAnnotationIDList(false);
                    }

                    // The query keeps the selected annotations on the given page and sorts them
                    // with the tab comparer. GroupBy then places the members of each group
                    // together, in the order in which each group first appears. Because
                    // FirstOrDefault takes the first element of the first group, the result is the
                    // earliest selected item in tab order. Grouping decides only how the later
                    // items are arranged.
                    if (slectedIDList != null)
                    {
                        // 選択状態のIDを図形リストから抽出して取得する
                        var item = m_annotationInfos.Where(a => i_pageNumber.Equals(a.PageNumber) && slectedIDList.Contains(a.AnnotationID))
                                                    .OrderBy(a => a, CDtSourceManager.AnnotationComparerByTab)
                                                    .GroupBy(a => a.GroupInfo != null ? a.GroupInfo.ID : a.AnnotationID)
                                                    .SelectMany(a => a)
                                                    .FirstOrDefault();

                        if (item != null)
                        {
                            firstTabIndexID = item.AnnotationID;
                        }
                    }

                    // The ID is looked up first as a selected annotation and then as the child of
                    // a selected group. For a member of a selected group this gives the group's
                    // view model, and a caller such as firstTabIndexAnnotationBringIntoView then
                    // targets Group.
                    result = this.GetSelectedAnnotationViewModelFromID(firstTabIndexID);
                    if (result == null)
                    {
                        result = this.GetSelectedGroupViewModelFromChildID(firstTabIndexID);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetFirstTabIndexObject" ) );
            }

            return result;
        }

        /// <summary>
        /// 指定した注釈の次のタブ順の注釈IDを取得します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_currentAnnotationID">指定した注釈ID</param>
        /// <param name="i_isForward">前進検索するか否か</param>
        /// <returns>指定した注釈の次のタブ順の注釈ID</returns>
        public uint GetNextTabFocusAnnotationID( int i_pageNumber, uint i_currentAnnotationID, bool i_isForward )
        {
            uint result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetNextTabFocusAnnotationID" ), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber, i_currentAnnotationID, i_isForward );

                if (m_context.SelectionManager != null)
                {
                    // 一時保存情報の場合は現在のIDが選択要素にならないため、先頭の選択要素を確認して判断
                    bool isTemporarySignatureInfo = false;

                    // Only when annotations cannot be hit does the method check whether the
                    // current ID belongs to a temporary signature. In that case the page list
                    // holds only signatures, and the current ID may not be found in it.
                    if (!CDtAnnotationStatusHelper.CanHitAnnotation(m_context))
                    {
                        if (0 < i_currentAnnotationID)
                        {
                            isTemporarySignatureInfo = CDtAnnotationStatusViewModel.IsTemporarySignatureAnnotation(m_context.SelectionManager.GetSelectedAnnotationViewModelFromID(i_currentAnnotationID));
                        }
                    }

                    // The sequence is lazy. Each Count, ElementAt, FirstOrDefault and
                    // LastOrDefault below filters and sorts m_annotationInfos again.
                    var items = this.getPageItems(i_pageNumber);
                    bool cycledInPage = false;
                    int annotationItemsLastIndex = -1;

                    CDtAbstractAnnotationInfo nextFocusItem = null;
                    Tuple<int, CDtAbstractAnnotationInfo> currentItemPair = null;

                    // currentItemPair stays null when the current ID is 0. When a nonzero ID is
                    // not on the page, it becomes (-1, null). The two cases lead to different
                    // results below.
                    if (0 < i_currentAnnotationID)
                    {
                        // 現在の項目の情報を取得
                        currentItemPair = items.Select((CDtAbstractAnnotationInfo info, int index) => Tuple.Create(index, info)).FirstOrDefault(a => i_currentAnnotationID.Equals(a.Item2.AnnotationID))
                            ?? Tuple.Create(-1, (CDtAbstractAnnotationInfo)null);
                        annotationItemsLastIndex = currentItemPair.Item1;
                    }

                    // 0起算で最後の要素数を取得
                    if (i_isForward)
                    {
                        // Going forward, an item found before the last index moves to the next
                        // item. Otherwise the method wraps to the first item only when nothing was
                        // current, the current item is the last, or it is a temporary signature. A
                        // nonzero ID that is not on the page and is not a temporary signature
                        // finds no item, and the result is 0.
                        int lastIndex = items.Count() - 1;

                        if (0 <= annotationItemsLastIndex && annotationItemsLastIndex < lastIndex)
                        {
                            // 一時保存中の要素以外を選択している場合
                            // 次のインデックスの要素を取得
                            nextFocusItem = items.ElementAt(annotationItemsLastIndex + 1);
                        }
                        else
                        {
                            if ((null == currentItemPair || annotationItemsLastIndex == lastIndex) ||
                                 isTemporarySignatureInfo)
                            {
                                // 図形が未選択の場合または要素の最後が選択されているとき、もしくは一時保存で選択要素と無関係な場合は先頭の図形
                                nextFocusItem = items.FirstOrDefault();
                            }

                            // lastIndex + 1 is the item count, so a wrap counts as a cycle only
                            // with two or more items and a current item at the last index. For
                            // example, with four items and the current item at index 3,
                            // nextFocusItem is item 0 and cycledInPage is true. With one item,
                            // wrapping onto itself is not a cycle.
                            if (1 < (lastIndex + 1))
                            {
                                // 2要素以上存在し、最後の項目だった場合
                                cycledInPage = annotationItemsLastIndex.Equals(lastIndex);
                            }
                        }
                    }
                    else
                    {
                        // Going backward, an index above 0 moves to the previous item. Index 0, no
                        // current item, or a temporary signature wraps to the last item. An index
                        // of -1 with a non-null pair and no temporary signature leaves
                        // nextFocusItem null, so the result is 0. For example, three items with
                        // the current item at index 0 give item 2 and a cycle.
                        if (0 < annotationItemsLastIndex)
                        {
                            // 一時保存中の要素以外を選択している場合
                            nextFocusItem = items.ElementAt(annotationItemsLastIndex - 1);
                        }
                        else
                        {
                            if ((null == currentItemPair || annotationItemsLastIndex == 0) ||
                                 isTemporarySignatureInfo)
                            {
                                // 図形が未選択の場合または先頭の図形が選択されているとき、もしくは一時保存で選択要素と無関係な場合は最後の図形
                                nextFocusItem = items.LastOrDefault();
                            }

                            // This is the backward counterpart of the forward count check. A cycle
                            // is recorded only when there are two or more items and the current
                            // item was at index 0.
                            if (1 < items.Count())
                            {
                                // 2要素以上存在し、最初の項目だった場合
                                cycledInPage = annotationItemsLastIndex.Equals(0);
                            }
                        }
                    }

                    if (nextFocusItem != null)
                    {
                        // The result stays 0 when no next item was chosen. Otherwise the helper
                        // may replace the item's own ID with its group ID after a wrap.
                        result = getNextTabFocusAnnotationID(cycledInPage, nextFocusItem, currentItemPair);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetNextTabFocusAnnotationID" ) );
            }

            return result;
        }

        /// <summary>
        /// 指定したグループの次のタブ順の注釈IDを取得します。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_currentGroupID">指定したグループID</param>
        /// <param name="i_isForward">前進検索するか否か</param>
        /// <returns>指定した注釈の次のタブ順の注釈ID</returns>
        public uint GetNextTabFocusAnnotationIDFromGroupID( int i_pageNumber, uint i_currentGroupID, bool i_isForward )
        {
            uint result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetNextTabFocusAnnotationIDFromGroupID" ), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber, i_currentGroupID, i_isForward );

                // Unlike getPageItems, this ordering does not check the hit permission, so every
                // annotation on the page is included. There is also no SelectionManager check
                // here, because only m_annotationInfos is read.
                var groups = m_annotationInfos.Where(a => i_pageNumber.Equals(a.PageNumber))
                                                .OrderBy(a => a, CDtSourceManager.AnnotationComparerByTab)
                                                .GroupBy(a => a.GroupInfo != null ? a.GroupInfo.ID : a.AnnotationID);

                var items = groups.SelectMany(a => a);

                CDtAbstractAnnotationInfo nextFocusItem = null;

                // 指定したグループに属する要素のうち最初の要素とそのインデックスを取得
                var currentItemPair = items.Select((CDtAbstractAnnotationInfo info, int index) => Tuple.Create(index, info))
                                           .Join(groups.FirstOrDefault(a => i_currentGroupID.Equals(a.Key)) ?? Enumerable.Empty<CDtAbstractAnnotationInfo>(), a => a.Item2, a => a, (t, g) => t)
                                           .DefaultIfEmpty(Tuple.Create(-1, (CDtAbstractAnnotationInfo)null))
                                           .FirstOrDefault();

                // Going forward, the method returns the group's first member itself, not the item
                // after the group. When the group is not found, Item2 is null and the result is 0.
                if (i_isForward)
                {
                    // 前進検索の場合は取得した要素を使用する
                    nextFocusItem = currentItemPair.Item2;
                }
                else
                {
                    // Going backward, the method takes the item just before the group's first
                    // member. When the group is first on the page or not found (index 0 or -1), it
                    // wraps to the last item. For example, with items [a, g1, g2, b] and group g
                    // starting at index 1, the result is a. If g started at index 0, the result
                    // would be b.
                    if (0 < currentItemPair.Item1)
                    {
                        // 後方検索の場合は現在の要素の一つ前の要素を取得
                        nextFocusItem = items.ElementAt(currentItemPair.Item1 - 1);
                    }
                    else
                    {
                        // 後方検索で要素数が0の場合か最初の要素の場合は最後の要素
                        nextFocusItem = items.LastOrDefault();
                    }
                }

                if (nextFocusItem != null)
                {
                    // 選択した図形の場合はそのままIDを返す
                    result = nextFocusItem.AnnotationID;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "GetNextTabFocusAnnotationIDFromGroupID" ) );
            }

            return result;
        }

        #endregion [状態メソッド]


        #region [状態クラスが利用する一時メソッド]

        /// <summary>
        /// 状態遷移時の初期化処理を行います。
        /// </summary>
        internal void InitializeModeChange()
        {
            // InitializeModeChange and FinalizeModeChange only discard the deferred request. A
            // BringIntoView stored with explicit delay is lost unless ExecuteDelayBringIntoView
            // runs before either of them.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializeModeChange"));

                // 新規相手の状態変更で古い情報がアクセスされる可能性を削除
                m_delayedBringIntoViewRequestedEventArgs = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializeModeChange"));
            }
        }

        /// <summary>
        /// 状態遷移時の終了処理を行います。
        /// </summary>
        internal void FinalizeModeChange()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("FinalizeModeChange"));

                // 新規状態変更で古い情報がアクセスされる可能性を削除
                m_delayedBringIntoViewRequestedEventArgs = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("FinalizeModeChange"));
            }
        }

        /// <summary>
        /// 選択状態管理クラスに登録したイベント情報をクラスに反映します。
        /// </summary>
        internal void ReflectSelectionManagerEventHandler()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ReflectSelectionManagerEventHandler"));

                // Without a manager both queues are left as they are for a later call. Handlers
                // are attached in queue order, and each queue is then cleared so that a second
                // call does not attach them twice.
                if (m_context.SelectionManager != null)
                {
                    if (0 < m_selectedAnnotationChangedEventHandlerQueue.Count)
                    {
                        foreach (EventHandler<CDtSelectedAnnotationChangedEventArgs> annotationChangedEvent in m_selectedAnnotationChangedEventHandlerQueue)
                        {
                            m_context.SelectionManager.SelectedAnnotationChanged += annotationChangedEvent;
                        }

                        m_selectedAnnotationChangedEventHandlerQueue.Clear();
                    }

                    if (0 < m_annotationSelectionCompletedEventHandlerQueue.Count)
                    {
                        foreach (EventHandler<CDtAnnotationSelectionCompletedEventArgs> selectedCompleatedEvent in m_annotationSelectionCompletedEventHandlerQueue)
                        {
                            m_context.SelectionManager.AnnotationSelectionCompleted += selectedCompleatedEvent;
                        }

                        m_annotationSelectionCompletedEventHandlerQueue.Clear();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ReflectSelectionManagerEventHandler"));
            }
        }

        /// <summary>
        /// モード切替中に発生した注釈・グループの選択要求イベントを発火します。
        /// </summary>
        internal void ExecuteDelayBringIntoView()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ExecuteDelayBringIntoView"));

                // The deferred request is raised synchronously here. There is no dispatcher hop
                // and no edit-mode check as on the non-deferred path. The field is cleared
                // afterwards so that the same request fires at most once.
                if (this.m_delayedBringIntoViewRequestedEventArgs != null)
                {
                    this.BringIntoViewRequested(this, this.m_delayedBringIntoViewRequestedEventArgs);

                    this.m_delayedBringIntoViewRequestedEventArgs = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ExecuteDelayBringIntoView"));
            }
        }

        /// <summary>
        /// 選択中の図形の個数を取得します
        /// </summary>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>選択中の図形の数</returns>
        internal int GetSelectedAnnotationCount( bool i_includesGroup )
        {
            // Unlike the public wrappers, this getter and the two below do not check
            // SelectionManager, so callers must use them only while the manager is set.
            return m_context.SelectionManager.GetSelectedAnnotationCount(i_includesGroup);
        }

        /// <summary>
        /// 選択中のグループの個数を取得します
        /// </summary>
        /// <returns>選択中のグループの数</returns>
        internal int GetSelectedGroupCount()
        {
            return m_context.SelectionManager.GetSelectedGroupCount();
        }

        /// <summary>
        /// 選択中の図形の注釈ID情報のリストを取得します
        /// </summary>
        /// <param name="i_includesGroup">複合図形も対象とするか否か</param>
        /// <returns>選択中の図形の注釈IDのリスト</returns>
        internal IList<uint> GetSelectedAnnotationIDList( bool i_includesGroup )
        {
            return m_context.SelectionManager.GetSelectedAnnotationIDList(i_includesGroup);
        }

        /// <summary>
        /// Undo/Redo時の選択状態の設定を行います
        /// </summary>
        /// <param name="i_annotationUndoRedoCommandResult">Undo/Redoコマンドの実行結果</param>
        /// <param name="i_isPageChangedDuringUndoRedo">Undo/Redoの実行中にページが変更されているか否か</param>
        internal void SelectUndoRedoAnnotation( CDtAnnotationUndoRedoCommandResult i_annotationUndoRedoCommandResult, bool i_isPageChangedDuringUndoRedo )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectUndoRedoAnnotation" ), "Argument1 = {0} : Argument2 = {1}", i_annotationUndoRedoCommandResult, i_isPageChangedDuringUndoRedo );

                // The current selection is cleared first with no dispatcher call request. The
                // undo/redo result then fully defines the new selection.
                UnSelectAll(false);

                IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
                bool isIndividualSelectStateInGroupInfoValid = false;
                bool raiseCompletedEvent = true;

                DtGroupDrawingMode groupDrawingMode = i_annotationUndoRedoCommandResult.GroupDrawingMode;

                // The converter fills drawingInfoList in place from the stored info list and ID
                // list, using the recorded group drawing mode.
                CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(i_annotationUndoRedoCommandResult.SelectedAnnotationInfoList, i_annotationUndoRedoCommandResult.SelectedAnnotationIDList, groupDrawingMode, drawingInfoList);

                // Group-internal individual states are honoured only in GroupInnerSelect mode. For
                // example, mode Group gives false, and the selection then treats each group as a
                // whole.
                isIndividualSelectStateInGroupInfoValid = groupDrawingMode == DtGroupDrawingMode.GroupInnerSelect ? true : false;

                // This passes null for the popup request and the target ID, and raises the
                // completion event, so subscribers hear about the restored selection.
                Select( drawingInfoList, groupDrawingMode, isIndividualSelectStateInGroupInfoValid, raiseCompletedEvent, true, default(bool?), default(uint?), true );

                if (drawingInfoList != null)
                {
                    // The page index comes from the undo/redo result rather than the current page.
                    // If the page changed during undo/redo, the last flag defers the request until
                    // ExecuteDelayBringIntoView fires it after the mode switch.
                    CDtAbstractViewModel firstTabIndexObject = this.GetFirstTabIndexObject(i_annotationUndoRedoCommandResult.CurrentPageIndex);

                    if (firstTabIndexObject != null)
                    {
                        // 先頭タブ要素への移動要求
                        this.BringIntoView(
                            DtBringIntoViewSearchMethod.ID,
                            DtBringIntoViewTargets.Annotation | DtBringIntoViewTargets.Group,
                            firstTabIndexObject.ID,
                            DtBringIntoViewTrigger.Edit,
                            i_isPageChangedDuringUndoRedo);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "SelectUndoRedoAnnotation" ) );
            }
        }


        #endregion [状態クラスが利用する一時メソッド]


        #region [メソッド]

        /// <summary>
        /// タブ順を考慮して再選択されていない図形を含めた先頭図形への位置移動要求を行います。
        /// </summary>
        /// <remarks>入れ子構造を利用すると位置移動要求直前の処理で、
        /// パレットに依存したリストの更新により位置移動要求時の情報が欠落するため、
        /// 位置移動要求を発生させる処理を分割して順序が保障できるように対応しました。</remarks>
        private void firstTabIndexAnnotationBringIntoView()
        {
            // The first selected element in tab order on the current page is looked up after the
            // selection has changed. A group view model makes the target Group; anything else is
            // treated as Annotation.
            CDtAbstractViewModel firstTabIndexObject = this.GetFirstTabIndexObject(m_context.Common.CurrentPageIndex);

            if (firstTabIndexObject != null)
            {
                DtTargetType tabIndexTarget = DtTargetType.Annotation;
                uint tabIndexTargetID = firstTabIndexObject.ID;

                if (firstTabIndexObject is CDtAnnotationGroupViewModel)
                {
                    tabIndexTarget = DtTargetType.Group;
                }

                // The four-argument overload never defers, so this request always goes through the
                // background dispatcher path with the UserSelect trigger.
                this.BringIntoView(
                    DtBringIntoViewSearchMethod.ID,
                    tabIndexTarget,
                    tabIndexTargetID,
                    DtBringIntoViewTrigger.UserSelect);
            }
        }

        /// <summary>
        /// 次のタブ順の注釈IDを取得
        /// </summary>
        /// <param name="i_isCycledInPage">ページ内での循環か否か</param>
        /// <param name="i_nextFocusItem">取得した次の図形情報</param>
        /// <param name="i_currentItemPair">現在選択している図形情報</param>
        /// <returns>次の注釈ID</returns>
        private static uint getNextTabFocusAnnotationID( bool i_isCycledInPage, CDtAbstractAnnotationInfo i_nextFocusItem, Tuple<int, CDtAbstractAnnotationInfo> i_currentItemPair )
        {
            // By default the result is the next item's own annotation ID. It is replaced only
            // after an in-page wrap, when a current item exists and the next item belongs to the
            // same group. For example, if group 30 holds members 31 and 32 only and 32 is current
            // going forward, the wrap lands on 31 and the method returns 30.
            uint nextFocusTabAnnotationID = i_nextFocusItem.AnnotationID;

            // ページ内での循環の場合、かつ、現在の図形情報が存在する場合
            if (i_isCycledInPage && i_currentItemPair != null)
            {
                // 現在の図形情報のグループID
                CDtAbstractAnnotationInfo selectedInfo = i_currentItemPair.Item2;
                if (selectedInfo != null)
                {
                    // An ungrouped current item is compared by its own annotation ID. A grouped
                    // one is compared by its group ID, and the match with the next item is made
                    // only against the next item's group ID.
                    uint selectedInfoID = selectedInfo.GroupInfo != null ? selectedInfo.GroupInfo.ID : selectedInfo.AnnotationID;
                    if (i_nextFocusItem.GroupInfo != null && selectedInfoID == i_nextFocusItem.GroupInfo.ID)
                    {
                        // 次の図形がグループ情報であり選択状態の図形情報IDと等しい場合
                        // 選択状態の図形情報はグループ化しているのでグループIDを採用する
                        nextFocusTabAnnotationID = selectedInfoID;
                    }
                }
            }

            return nextFocusTabAnnotationID;
        }

        /// <summary>
        /// ページの情報一覧を取得
        /// </summary>
        /// <param name="i_pageNumber"></param>
        /// <returns>図形情報一覧</returns>
        private IEnumerable<CDtAbstractAnnotationInfo> getPageItems( int i_pageNumber )
        {
            // CanHitAnnotation is evaluated for each element as the filter runs. When hits are not
            // allowed, only signature annotations on the page remain. The tab sort and grouping
            // match GetFirstTabIndexObject, so both methods walk the same order.
            var items = m_annotationInfos.Where(a => (i_pageNumber.Equals(a.PageNumber) && (CDtAnnotationStatusHelper.CanHitAnnotation(m_context) ? true : a.AppAnnotationType == AnnotationTypes.Signature)))
                                            .OrderBy(a => a, CDtSourceManager.AnnotationComparerByTab)
                                            .GroupBy(a => a.GroupInfo != null ? a.GroupInfo.ID : a.AnnotationID)
                                            .SelectMany(a => a);

            return items;
        }

        /// <summary>
        /// タブ順に従い選択状態を再設定します。
        /// </summary>
        /// <param name="i_updateKey">更新対象のキー</param>
        /// <param name="i_annotationList">選択状態の再反映対象とする注釈情報リスト</param>
        /// <param name="i_popupVisibleList">選択状態時にポップアップを表示状態とする注釈情報リスト</param>
        /// <param name="i_selectedSignatureList">選択状態の署名情報のアプリケーション独自のユニークID一覧</param>
        /// <param name="i_isGroupInnerSelect">グループ内部選択状態で再選択するか否か</param>
        /// <param name="i_selectedGroupCount">選択されていたグループ数</param>
        private void reselectAnnotation( DtUpdateSelecionKey i_updateKey, IDictionary<DtUpdateSelecionKey, IList<uint>> i_annotationList, IDictionary<DtUpdateSelecionKey, IList<uint>> i_popupVisibleList, IList<int> i_selectedSignatureList, bool i_isGroupInnerSelect, int i_selectedGroupCount )
        {
            IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = null;
            DtGroupDrawingMode groupDrawingMode = DtGroupDrawingMode.None;

            // The annotation lists are used only if one of them is non-empty. Group-internal
            // selection takes priority over whole-group mode, and with neither the mode stays
            // None.
            if (0 < i_annotationList[DtUpdateSelecionKey.ZIndex].Count || 0 < i_annotationList[DtUpdateSelecionKey.ID].Count)
            {
                if (i_isGroupInnerSelect)
                {
                    groupDrawingMode = DtGroupDrawingMode.GroupInnerSelect;
                }
                else if (0 < i_selectedGroupCount)
                {
                    groupDrawingMode = DtGroupDrawingMode.Group;
                }

                // For the ZIndex key, the drawing info is fetched by index list together with the
                // group mode. For the ID key, it is fetched by ID list without a mode. Both use
                // the current page and the document's editability.
                if (i_updateKey == DtUpdateSelecionKey.ZIndex)
                {
                    drawingInfoList = m_context.PDFModel.GetAnnotationOnWholeGroupByIndexList(m_context.Common.CurrentPageIndex, i_annotationList[DtUpdateSelecionKey.ZIndex], groupDrawingMode, m_context.Common.IsEditableDocument);
                }
                else if (i_updateKey == DtUpdateSelecionKey.ID)
                {
                    drawingInfoList = m_context.PDFModel.GetAnnotationOnWholeGroup(m_context.Common.CurrentPageIndex, i_annotationList[DtUpdateSelecionKey.ID], m_context.Common.IsEditableDocument);
                }

                // For each saved popup-visible key, the first drawing info with the same ZIndex or
                // ID gets its popup marked visible, and the inner search stops there. This reopens
                // the popups that were open before the selection was cleared.
                foreach (uint id in i_popupVisibleList[i_updateKey])
                {
                    foreach (var luAnnotation in drawingInfoList)
                    {
                        uint dispID = 0;

                        if (i_updateKey == DtUpdateSelecionKey.ZIndex)
                        {
                            dispID = (uint)luAnnotation.ZIndex;
                        }
                        else if (i_updateKey == DtUpdateSelecionKey.ID)
                        {
                            dispID = luAnnotation.ID;
                        }

                        if (id == dispID)
                        {
                            luAnnotation.PopupInfo.IsVisible = true;
                            break;
                        }
                    }
                }
            }

            // Signatures are fetched by their saved SignatureIDs and appended after any
            // annotations. The list is created here when no annotation entries started it.
            if (0 < i_selectedSignatureList.Count)
            {
                IList<CDtAbstractAnnotationDrawingInfo> sigInfo = m_context.PDFModel.GetSignature(m_context.Common.CurrentPageIndex, i_selectedSignatureList, m_context.Common.IsEditableDocument);

                if (drawingInfoList == null)
                {
                    drawingInfoList = new List<CDtAbstractAnnotationDrawingInfo>();
                }

                foreach (CDtAbstractAnnotationDrawingInfo sigTrg in sigInfo)
                {
                    drawingInfoList.Add(sigTrg);
                }
            }

            // Selection runs only when something was fetched. If nothing was, the selection
            // cleared by UpdateSelectedAnnotation stays empty.
            if (drawingInfoList != null && 0 < drawingInfoList.Count)
            {
                bool isIndividualSelectStateInGroupInfoValid = i_isGroupInnerSelect;
                bool raiseCompletedEvent = true;

                // The manager is called directly, which relies on UpdateSelectedAnnotation having
                // checked it. Unlike the other Select calls in this class, which pass null, the
                // popup request is given as false.
                m_context.SelectionManager.Select( drawingInfoList, groupDrawingMode, isIndividualSelectStateInGroupInfoValid, raiseCompletedEvent, true, false, default(uint?), true );
            }
        }

        #endregion [メソッド]
    }
}
