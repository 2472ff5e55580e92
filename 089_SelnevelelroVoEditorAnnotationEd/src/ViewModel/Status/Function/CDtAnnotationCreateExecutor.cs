/*
 * Turns user gestures into annotation create, delete, copy, cut, paste, subsequent-page paste and
 * duplicate operations on the current page, and then refreshes the editor selection and view to
 * match. Each operation follows the same path: the managers held by the shared status context do
 * the model work, the source manager is updated (mostly inside a RefuseAsync scope), the
 * searcher's edited-annotation search is reset, and the selector re-selects the resulting drawing
 * infos and brings the target into view. The IsInsertSequence flag decides whether a create leaves
 * the editor in its insert mode or switches it to a select mode. IsInsertTracking is passed to
 * every Can* check. The remaining edit operations are virtual and throw NotSupportedException at
 * this level.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
  /// <summary>
  /// Both constructors are protected, so instances come only from derived classes; these can
  /// override the virtual edit operations that throw NotSupportedException here.
  /// </summary>
  internal class CDtAnnotationCreateExecutor : IDtAnnotationEditExecutor, INotifyPropertyChanged
  {
    private const string TYPE_CLASS_NAME = "CDtAnnotationCreateExecutor";
    /// <summary>
    /// Shared status context that every operation reads and writes: edit mode, current page,
    /// settings and the create, edit, settings and source managers.
    /// </summary>
    protected readonly CDtAnnotationStatusContext m_context;
    /// <summary>
    /// Used after each model change to call ConfirmEditedAnnotationsSearchReset before the
    /// selection is rebuilt.
    /// </summary>
    protected readonly CDtAnnotationSearchExecutor m_searcher;
    /// <summary>
    /// Provides the current selection for delete, cut and paste, and receives the Select,
    /// UnSelectAll and BringIntoView calls that follow each operation.
    /// </summary>
    protected readonly CDtAnnotationSelectExecutor m_selector;
    /// <summary>
    /// Backing value of IsInsertSequence. It keeps its stored value while the edit mode is not
    /// "Annotation", even though the property then reads false.
    /// </summary>
    private bool _isInsertSequence;
    /// <summary>
    /// Backing value of IsInsertTracking. It is stored in any mode, but the property only exposes
    /// it while the context is in an insert mode.
    /// </summary>
    private bool _isInsertTracking;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// When true, a finished create leaves the editor in its insert mode so the next gesture
    /// creates another annotation. When false, the create methods switch to a select mode.
    /// </summary>
    public bool IsInsertSequence
    {
      get
      {
        bool insertSequence = false;
        // Outside the "Annotation" edit mode the getter reports false whatever was stored, so
        // callers never see a stale sequence flag from another mode.
        if (this.m_context.Common.IsCurrentEditMode("Annotation"))
          insertSequence = this._isInsertSequence;
        return insertSequence;
      }
      set
      {
        // Writes made outside the "Annotation" edit mode, and writes of an unchanged value, are
        // dropped without raising PropertyChanged.
        if (!this.m_context.Common.IsCurrentEditMode("Annotation") || this._isInsertSequence.Equals(value))
          return;
        this._isInsertSequence = value;
        this.onPropertyChanged(nameof (IsInsertSequence));
      }
    }

    /// <summary>
    /// Passed to every Can* check in this class. Setting it also forwards the new value to
    /// Common.SetIsEditing.
    /// </summary>
    public bool IsInsertTracking
    {
      get
      {
        bool insertTracking = false;
        // Reads false unless CDtAnnotationStatusHelper.IsInsertMode reports an insert mode, so the
        // Can* checks see tracking only during insertion.
        if (this.IsCurrentInsertMode)
          insertTracking = this._isInsertTracking;
        return insertTracking;
      }
      set
      {
        // Unlike IsInsertSequence, the setter does not depend on the mode. It stores the value and
        // raises PropertyChanged before deciding whether to notify Common.
        if (this._isInsertTracking.Equals(value))
          return;
        this._isInsertTracking = value;
        this.onPropertyChanged(nameof (IsInsertTracking));
        // SetIsEditing is only called while Common reports IsValid. The stored value and the
        // change notification still apply when it does not.
        if (!this.m_context.Common.IsValid)
          return;
        this.m_context.Common.SetIsEditing(value);
      }
    }

    /// <summary>
    /// Computed on every read from the context, so it always reflects the current edit mode rather
    /// than a cached one.
    /// </summary>
    private bool IsCurrentInsertMode
    {
      get => CDtAnnotationStatusHelper.IsInsertMode(this.m_context);
    }

    /// <summary>
    /// Leaves the three readonly fields null, so a derived class built this way must not call any
    /// member that uses the context, searcher or selector.
    /// </summary>
    protected CDtAnnotationCreateExecutor()
    {
    }

    /// <summary>
    /// Stores the shared context, selector and searcher. Every public operation uses all three, so
    /// none of them may be null for this constructor to give a working instance.
    /// </summary>
    protected CDtAnnotationCreateExecutor(
      CDtAnnotationStatusContext i_context,
      CDtAnnotationSelectExecutor i_selector,
      CDtAnnotationSearchExecutor i_searcher)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[3]
        {
          (object) i_context,
          (object) i_selector,
          (object) i_searcher
        });
        this.m_context = i_context;
        this.m_selector = i_selector;
        this.m_searcher = i_searcher;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(".ctor"));
      }
    }

    /// <summary>
    /// Formats name/value pairs of the base ToString and both flags. The flags are read through
    /// their getters, so they appear already filtered by the current mode.
    /// </summary>
    public override string ToString()
    {
      return CIwToStringFormatter.Format((IFormatProvider) CultureInfo.CurrentCulture, new object[6]
      {
        (object) "Base",
        (object) base.ToString(),
        (object) "IsInsertSequence",
        (object) this.IsInsertSequence,
        (object) "IsInsertTracking",
        (object) this.IsInsertTracking
      });
    }

    /// <summary>
    /// Creates one annotation from the given points with the current annotation settings on the
    /// current page. It selects the annotation and scrolls to it, then decides the next edit mode.
    /// Returns null when CreateManager produced nothing.
    /// </summary>
    public CDtAbstractAnnotationDrawingInfo CreateAnnotation(
      IList<Point> i_points)
    {
      CDtAbstractAnnotationDrawingInfo annotationDrawingInfo = (CDtAbstractAnnotationDrawingInfo) null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateAnnotation)), "Argument1 = {0}", new object[1]
        {
          (object) i_points
        });
        // The model create and the source-manager update run inside the disposable RefuseAsync
        // scope. The scope is disposed before the search reset and the selection changes run.
        using (this.m_context.SourceManager.RefuseAsync())
        {
          // The author argument is string.Empty here, whereas the manuscript, favorite and
          // clipboard paths look up the system author name.
          CDtAbstractAnnotationInfo annotationInfo = this.m_context.CreateManager.CreateAnnotation(this.m_context.CurrentAnnotationSettings, this.m_context.Common.CurrentPageIndex, i_points, string.Empty, this.m_context.ResidentWindowManager);
          if (annotationInfo != null)
          {
            this.m_context.SourceManager.UpdateAnnotation(annotationInfo);
            annotationDrawingInfo = CDtAnnotationInfoConverter.ConvertToAnnotationDrawingInfo(annotationInfo);
          }
        }
        // Runs even when creation failed, so the edited-annotation search state is reset after
        // every create attempt.
        this.m_searcher.ConfirmEditedAnnotationsSearchReset();
        if (annotationDrawingInfo != null)
        {
          // In a continuing insert sequence (insert mode, sequence on, not an image) the new
          // annotation is selected without being shown at the top of the visual tree. In every
          // other case it is shown on top.
          bool isShowTopOfVisualTree = true;
          if (this.IsCurrentInsertMode && this.IsInsertSequence && this.m_context.CurrentAnnotationType != AnnotationTypes.Image)
            isShowTopOfVisualTree = false;
          this.m_selector.Select((IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>()
          {
            annotationDrawingInfo
          }, DtGroupDrawingMode.None, true, true, isShowTopOfVisualTree, new bool?(), new uint?(annotationDrawingInfo.ID), true);
          // Scrolls by annotation ID with the Create trigger, so the view lands on the new
          // annotation rather than on the previous selection.
          this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, annotationDrawingInfo.ID, DtBringIntoViewTrigger.Create);
        }
        // Image annotations always end the sequence. For example, with IsInsertSequence true and
        // an Image type, the mode still becomes SelectAnnotation, while a non-image type with the
        // sequence on keeps the insert mode.
        if (!this.IsInsertSequence || this.m_context.CurrentAnnotationType == AnnotationTypes.Image)
        {
          this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
          // When leaving insert mode after a failed create, the current settings are cleared so
          // the failed tool settings are not carried into the select mode.
          if (annotationDrawingInfo == null)
            this.m_context.CurrentAnnotationSettings = (CDtAbstractAnnotationSettings) null;
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogComment(32768U, "PERFTEST_END: UC-32-30-14_AddInkAnnotation");
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateAnnotation)), "Return = {0}", new object[1]
        {
          (object) annotationDrawingInfo
        });
      }
      return annotationDrawingInfo;
    }

    /// <summary>
    /// Creates an annotation tied to a text selection. Only Underline, ManuscriptText,
    /// Strikethrough and TextNote are accepted, and they require a non-null selection.
    /// </summary>
    public void CreateManuscriptAnnotation(
      AnnotationTypes i_addType,
      CDtTextSelectionPropertySettings i_textSelection)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateManuscriptAnnotation)), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[2]
        {
          (object) i_addType,
          (object) i_textSelection
        });
        // Any other type is logged and rejected with ArgumentException before any model work is
        // done.
        switch (i_addType)
        {
          case AnnotationTypes.Underline:
          case AnnotationTypes.ManuscriptText:
          case AnnotationTypes.Strikethrough:
          case AnnotationTypes.TextNote:
            // The null check happens before settings lookup or any model change, so a missing
            // selection leaves the document untouched.
            if (i_textSelection == null)
            {
              CDtDefines.LOGGER.LogError("i_textSelectionにnullは設定できません", new object[1]
              {
                (object) i_textSelection
              });
              throw new ArgumentNullException(nameof (i_textSelection));
            }
            // The type-specific settings from SettingsManager are stamped with the system author
            // name. If the lookup returns null, the context's current settings are used without
            // restamping.
            CDtAbstractAnnotationSettings annotationSettings = this.m_context.SettingsManager.GetAnnotationSettings(i_addType);
            if (annotationSettings != null)
              annotationSettings.Author = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(this.m_context);
            CDtAbstractAnnotationDrawingInfo annotationDrawingInfo = (CDtAbstractAnnotationDrawingInfo) null;
            using (this.m_context.SourceManager.RefuseAsync())
            {
              // CreateManuscriptTextAnnotation takes the text selection instead of points. Its
              // result goes straight to UpdateAnnotation and the converter.
              CDtAbstractAnnotationInfo annotationInfo = this.m_context.CreateManager.CreateManuscriptTextAnnotation(annotationSettings ?? this.m_context.CurrentAnnotationSettings, this.m_context.Common.CurrentPageIndex, i_textSelection);
              this.m_context.SourceManager.UpdateAnnotation(annotationInfo);
              annotationDrawingInfo = CDtAnnotationInfoConverter.ConvertToAnnotationDrawingInfo(annotationInfo);
            }
            this.m_searcher.ConfirmEditedAnnotationsSearchReset();
            if (annotationDrawingInfo != null)
            {
              bool isShowTopOfVisualTree = true;
              // Same top-of-visual-tree rule as CreateAnnotation, but without an image exception,
              // and the Select call passes true for the nullable flag where CreateAnnotation
              // passes none.
              if (this.IsCurrentInsertMode && this.IsInsertSequence)
                isShowTopOfVisualTree = false;
              this.m_selector.Select((IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>()
              {
                annotationDrawingInfo
              }, DtGroupDrawingMode.None, true, true, isShowTopOfVisualTree, new bool?(true), new uint?(annotationDrawingInfo.ID), true);
              this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, annotationDrawingInfo.ID, DtBringIntoViewTrigger.Create);
            }
            // Outside an insert sequence the editor moves to SelectManuscript rather than
            // SelectAnnotation. Within a sequence the mode is left unchanged for the next
            // selection.
            if (!this.IsInsertSequence)
            {
              this.m_context.CurrentEditMode = DtEditMode.SelectManuscript;
              break;
            }
            break;
          // Logs and throws for every type outside the four manuscript-text types listed above.
          default:
            CDtDefines.LOGGER.LogError("i_addTypeに原稿テキスト以外のタイプが設定されています", new object[1]
            {
              (object) i_addType
            });
            throw new ArgumentException("i_addTypeに原稿テキスト以外のタイプが設定されています");
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateManuscriptAnnotation)));
      }
    }

    /// <summary>
    /// Places the stored favorite annotation set on the current page so that its bounding box's
    /// top-left lands on the first given point. It then selects the created group.
    /// </summary>
    public void CreateFavoriteAnnotation(IList<Point> i_points)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateFavoriteAnnotation)), "Argument1 = {0}", new object[1]
        {
          (object) i_points
        });
        // The mode is forced to InsertFavoriteAnnotation before anything else. It stays there only
        // if creation succeeds and IsInsertSequence is true.
        this.m_context.CurrentEditMode = DtEditMode.InsertFavoriteAnnotation;
        IList<CDtAbstractAnnotationDrawingInfo> abstractAnnotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        // The offset is computed from FavoriteAnnotationData before the RefuseAsync scope opens,
        // and it is passed as separate X and Y values to CreateFavoriteAnnotation.
        Vector vector = this.calculateFavoriteMovement(i_points);
        using (this.m_context.SourceManager.RefuseAsync())
        {
          string authorName = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(this.m_context);
          // Creates every child of the favorite data in one call, with the system author name
          // applied, and returns the created infos as a list.
          IList<CDtAbstractAnnotationInfo> annotationInfoList = this.m_context.CreateManager.CreateFavoriteAnnotation(this.m_context.FavoriteAnnotationData, this.m_context.Common.CurrentPageIndex, authorName, this.m_context.ResidentWindowManager, vector.X, vector.Y);
          if (annotationInfoList != null)
          {
            this.m_context.SourceManager.UpdateAnnotation(annotationInfoList);
            abstractAnnotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
            // Converted with DtGroupDrawingMode.Group so that grouped children of the favorite
            // come back as group drawing infos for selection.
            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationInfoList, (IList<uint>) null, DtGroupDrawingMode.Group, abstractAnnotationDrawingInfoList);
          }
        }
        this.m_searcher.ConfirmEditedAnnotationsSearchReset();
        // When nothing was created (null or empty list), the else branch always returns to
        // SelectAnnotation. On success the mode changes only when the sequence is off.
        if (abstractAnnotationDrawingInfoList != null && 0 < abstractAnnotationDrawingInfoList.Count)
        {
          // Selection of the created items is delegated to CDtFavoriteAnnotationFunction, with the
          // favorite's CaretMode and the current sequence flag.
          CDtFavoriteAnnotationFunction.SelectCreatedFavoriteAnnotation(abstractAnnotationDrawingInfoList, this.m_context.FavoriteAnnotationData.CaretMode, this.m_selector, this.m_context, this.IsInsertSequence);
          if (!this.IsInsertSequence)
          {
            this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
            return;
          }
        }
        else
          this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CreateFavoriteAnnotation)));
      }
    }

    /// <summary>
    /// Each Can* method forwards to CDtAnnotationStatusHelper with the matching capability and the
    /// mode-filtered IsInsertTracking value.
    /// </summary>
    public bool CanDeleteAnnotation()
    {
      return CDtAnnotationStatusHelper.CanEditOperation(this.m_context, DtAnnotationCapabilities.Delete, this.IsInsertTracking);
    }

    /// <summary>
    /// Deletes the deletable selected annotations and groups on the current page. Anything
    /// EditManager reports as remaining stays on screen and is re-selected.
    /// </summary>
    public void DeleteAnnotation()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (DeleteAnnotation)));
        // Keeps only selected annotations whose Delete capability check passes; the rest of the
        // selection is silently left out of the request.
        List<uint> selectedAnnotationIDList = this.m_selector.GetSelectedAnnotations(false).Where<CDtAbstractAnnotationViewModel>((Func<CDtAbstractAnnotationViewModel, bool>) (a => CDtAnnotationUIUtility.CheckAnnotationCapability(a, DtAnnotationCapabilities.Delete))).Select<CDtAbstractAnnotationViewModel, uint>((Func<CDtAbstractAnnotationViewModel, uint>) (a => a.ID)).ToList<uint>();
        // Groups are filtered the same way and turned into CDtGroupInfo so their member IDs can be
        // merged into the ID list below.
        IList<CDtGroupInfo> selectedGroupInfoList = (IList<CDtGroupInfo>) this.m_selector.GetSelectedGroups(true).Where<CDtAnnotationGroupViewModel>((Func<CDtAnnotationGroupViewModel, bool>) (a => CDtAnnotationUIUtility.CheckGroupCapability(a, DtAnnotationCapabilities.Delete))).Select<CDtAnnotationGroupViewModel, CDtGroupInfo>((Func<CDtAnnotationGroupViewModel, CDtGroupInfo>) (a => a.GetGroupInfo())).ToList<CDtGroupInfo>();
        // The request sent to EditManager is the merge of the single IDs and the member IDs of the
        // selected groups.
        IList<uint> deleteAnnotationIDList = CDtAnnotationUIUtility.MergeIDListAndGroupList((IList<uint>) selectedAnnotationIDList, selectedGroupInfoList);
        IList<CDtAbstractAnnotationDrawingInfo> annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        // Group mode is chosen only when at least one deletable group was selected.
        bool isGroupDelete = selectedGroupInfoList != null && 0 < selectedGroupInfoList.Count;
        IList<CDtAbstractAnnotationInfo> deleteRestAnnotationList = this.m_context.EditManager.DeleteAnnotation(this.m_context.Common.CurrentPageIndex, deleteAnnotationIDList, isGroupDelete);
        // IDs that EditManager returned as remaining are excluded from removal. For example, a
        // request for 3, 4 and 7 with 7 returned as remaining removes only 3 and 4 from the source
        // manager.
        IList<uint> removeAnnotationIDList = (IList<uint>) deleteAnnotationIDList.Where<uint>((Func<uint, bool>) (request => !deleteRestAnnotationList.Any<CDtAbstractAnnotationInfo>((Func<CDtAbstractAnnotationInfo, bool>) (rest => request == rest.AnnotationID)))).ToList<uint>();
        this.m_context.SourceManager.RemoveAnnotation(this.m_context.Common.CurrentPageIndex, removeAnnotationIDList);
        annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
        // The remaining annotations, not the deleted ones, are converted for display so they can
        // be selected again.
        CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(deleteRestAnnotationList, (IList<uint>) null, DtGroupDrawingMode.Group, annotationDrawingInfoList);
        this.m_searcher.ConfirmEditedAnnotationsSearchReset();
        // If anything survived, the first remaining item decides the scroll target: its group when
        // it belongs to one, otherwise the annotation itself. With no survivors the selection is
        // simply cleared.
        if (annotationDrawingInfoList != null && 0 < annotationDrawingInfoList.Count)
        {
          this.m_selector.UnSelectAll(false);
          // Only the first entry's group info is looked at, so its group drawing mode is used for
          // the whole re-selection.
          CDtGroupInfo groupInfo = annotationDrawingInfoList[0].GroupInfo;
          DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;
          DtTargetType searchType = DtTargetType.Annotation;
          uint searchID = annotationDrawingInfoList[0].ID;
          if (groupInfo != null)
          {
            drawingMode = groupInfo.DrawingMode;
            searchType = DtTargetType.Group;
            searchID = groupInfo.ID;
          }
          this.m_selector.Select(annotationDrawingInfoList, drawingMode, true);
          this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, searchType, searchID, DtBringIntoViewTrigger.Edit);
        }
        else
          this.m_selector.UnSelectAll(true);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (DeleteAnnotation)));
      }
    }

    /// <summary>
    /// Copy needs the Copy capability; the actual check lives in CDtAnnotationStatusHelper.
    /// </summary>
    public bool CanCopyAnnotation()
    {
      return CDtAnnotationStatusHelper.CanEditOperation(this.m_context, DtAnnotationCapabilities.Copy, this.IsInsertTracking);
    }

    /// <summary>
    /// Copies the current page's selection through EditManager. Outside Grab mode it first moves to
    /// the select mode that matches whether manuscript text is selected.
    /// </summary>
    public void CopyAnnotation()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CopyAnnotation)));
        // With no EditManager the method returns before touching the mode, so the edit mode stays
        // as it was.
        if (this.m_context.EditManager == null)
          return;
        // Grab mode is preserved across copy. Any other mode becomes SelectManuscript when
        // manuscript text selection is active, else SelectAnnotation. Cut and paste use the same
        // rule.
        if (this.m_context.CurrentEditMode != DtEditMode.Grab)
        {
          if (!CDtAnnotationStatusHelper.IsManuscriptTextSelectMode(this.m_context))
            this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
          else
            this.m_context.CurrentEditMode = DtEditMode.SelectManuscript;
        }
        this.m_context.EditManager.CopyAnnotation(this.m_context.Common.CurrentPageIndex);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CopyAnnotation)));
      }
    }

    public bool CanCutAnnotation()
    {
      return CDtAnnotationStatusHelper.CanEditOperation(this.m_context, DtAnnotationCapabilities.Cut, this.IsInsertTracking);
    }

    /// <summary>
    /// Cuts the cuttable selected annotations and groups. It removes from the source manager only
    /// those EditManager did not keep, and re-selects the kept ones.
    /// </summary>
    public void CutAnnotation()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CutAnnotation)));
        if (this.m_context.EditManager == null)
          return;
        IList<CDtGroupInfo> groupInfoList = (IList<CDtGroupInfo>) new List<CDtGroupInfo>();
        IList<uint> cutAnnotationIDList = (IList<uint>) new List<uint>();
        // Fills both lists in bottom-to-top Z order and adjusts the edit mode. It must run before
        // the EditManager call that consumes them.
        this.prepareCutAnnotation(cutAnnotationIDList, groupInfoList);
        bool isCut = true;
        IList<CDtAbstractAnnotationDrawingInfo> annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        using (this.m_context.SourceManager.RefuseAsync())
        {
          // A null result marks the whole cut as failed. In that case the search reset and the
          // selection changes below are skipped.
          IList<CDtAbstractAnnotationInfo> cutRestAnnotationList = this.m_context.EditManager.CutAnnotation(this.m_context.Common.CurrentPageIndex, cutAnnotationIDList, groupInfoList);
          if (cutRestAnnotationList != null)
          {
            // Same rest-filtering as DeleteAnnotation: only requested IDs missing from the
            // returned list are removed from the source manager.
            IList<uint> list = (IList<uint>) cutAnnotationIDList.Where<uint>((Func<uint, bool>) (request => !cutRestAnnotationList.Any<CDtAbstractAnnotationInfo>((Func<CDtAbstractAnnotationInfo, bool>) (rest => request == rest.AnnotationID)))).ToList<uint>();
            this.m_context.SourceManager.RemoveAnnotation(this.m_context.Common.CurrentPageIndex, list);
            annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(cutRestAnnotationList, (IList<uint>) null, DtGroupDrawingMode.Group, annotationDrawingInfoList);
          }
          else
            isCut = false;
        }
        // After a successful cut the selection is cleared first, then the remaining items are
        // re-selected. The scroll target is the first item's group if it has one, else its
        // annotation ID.
        if (isCut)
        {
          this.m_searcher.ConfirmEditedAnnotationsSearchReset();
          this.m_selector.UnSelectAll(true);
          if (annotationDrawingInfoList != null && 0 < annotationDrawingInfoList.Count)
          {
            CDtGroupInfo groupInfo = annotationDrawingInfoList[0].GroupInfo;
            if (groupInfo != null)
            {
              this.m_selector.Select(annotationDrawingInfoList, groupInfo.DrawingMode, false);
              this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Group, groupInfo.ID, DtBringIntoViewTrigger.Edit);
            }
            else
            {
              this.m_selector.Select(annotationDrawingInfoList, DtGroupDrawingMode.None, false);
              this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation, annotationDrawingInfoList[0].ID, DtBringIntoViewTrigger.Edit);
            }
          }
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (CutAnnotation)));
      }
    }

    /// <summary>
    /// Format support is checked by the helper, so a null format is passed through unchanged for it
    /// to handle.
    /// </summary>
    public bool CanPasteAnnotation(DtHandlingDataFormats? i_dataFormat)
    {
      return CDtAnnotationStatusHelper.CanPasteFormat(this.m_context, i_dataFormat, this.IsInsertTracking);
    }

    /// <summary>
    /// Pastes either copied annotation data or clipboard text or image data onto the current page.
    /// It then selects the result and scrolls to its last item.
    /// </summary>
    public void PasteAnnotation(DtHandlingDataFormats? i_dataFormat)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (PasteAnnotation)), "Argument1 = {0}", new object[1]
        {
          (object) i_dataFormat
        });
        // Applies the same Grab-preserving mode switch as copy and cut, before any paste work is
        // done.
        if (this.m_context.CurrentEditMode != DtEditMode.Grab)
        {
          if (!CDtAnnotationStatusHelper.IsManuscriptTextSelectMode(this.m_context))
            this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
          else
            this.m_context.CurrentEditMode = DtEditMode.SelectManuscript;
        }
        IList<CDtAbstractAnnotationDrawingInfo> annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        DtHandlingDataFormats? nullable1 = i_dataFormat;
        // A null argument means "use whatever format EditManager currently holds", for example
        // when the paste is triggered without a specific format.
        DtHandlingDataFormats dataFormat = nullable1.HasValue ? nullable1.GetValueOrDefault() : this.m_context.EditManager.GetHandlingFormat();
        // A None format skips the whole paste, which leaves the list null and ends the method
        // after the mode switch.
        if (dataFormat != DtHandlingDataFormats.None)
        {
          using (this.m_context.SourceManager.RefuseAsync())
          {
            IList<CDtAbstractAnnotationInfo> annotationInfoList = (IList<CDtAbstractAnnotationInfo>) null;
            // Copied annotations are pasted by EditManager directly. Any other format is fetched
            // as raw data and built into a new annotation here.
            if (dataFormat == DtHandlingDataFormats.CopiedAnnotationDataFormat)
            {
              annotationInfoList = this.m_context.EditManager.PasteAnnotation(this.m_context.Common.CurrentPageIndex, dataFormat);
            }
            else
            {
              // When no data is available for the format, a message box is shown and nothing is
              // created.
              object handlingData = this.m_context.EditManager.GetHandlingData(dataFormat);
              if (handlingData != null)
                annotationInfoList = this.createAnnotationFromClipData(dataFormat, handlingData);
              else
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0034", "EANO44800");
            }
            // Only a non-null result updates the source manager and is converted, with group
            // drawing, for selection.
            if (annotationInfoList != null)
            {
              this.m_context.SourceManager.UpdateAnnotation(annotationInfoList);
              annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
              CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationInfoList, (IList<uint>) null, DtGroupDrawingMode.Group, annotationDrawingInfoList);
            }
          }
        }
        // No search reset happens when nothing was pasted. An empty but non-null list resets the
        // search and then returns without changing the selection.
        if (annotationDrawingInfoList == null)
          return;
        this.m_searcher.ConfirmEditedAnnotationsSearchReset();
        if (0 >= annotationDrawingInfoList.Count)
          return;
        // The last converted item is the selection target: its group when grouped, with Group
        // drawing mode, otherwise the annotation itself with no group drawing.
        CDtAbstractAnnotationDrawingInfo annotationDrawingInfo = annotationDrawingInfoList[annotationDrawingInfoList.Count - 1];
        uint searchID = 0;
        DtTargetType searchType = DtTargetType.Annotation;
        DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;
        if (annotationDrawingInfo.GroupInfo != null)
        {
          searchID = annotationDrawingInfo.GroupInfo.ID;
          searchType = DtTargetType.Group;
          drawingMode = DtGroupDrawingMode.Group;
        }
        else
        {
          searchID = annotationDrawingInfo.ID;
          searchType = DtTargetType.Annotation;
        }
        // The old selection is cleared before the pasted items are selected with the chosen target
        // ID.
        this.m_selector.UnSelectAll(false);
        this.m_selector.Select(annotationDrawingInfoList, drawingMode, false, true, i_targetAnnotationID: new uint?(searchID));
        this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, searchType, searchID, DtBringIntoViewTrigger.Create);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (PasteAnnotation)));
      }
    }

    /// <summary>
    /// Forwards to the helper with the mode-filtered insert tracking flag.
    /// </summary>
    public bool CanSubsequentPagesPaste()
    {
      return CDtAnnotationStatusHelper.CanSubsequentPagesPaste(this.m_context, this.IsInsertTracking);
    }

    /// <summary>
    /// Pastes the copyable selection from the current page onto every later page, keeping the
    /// selection's bottom-to-top Z order.
    /// </summary>
    public void SubsequentPagesPasteAnnotation()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (SubsequentPagesPasteAnnotation)));
        // Keys are ZIndex values, so sorting the keys yields IDs in Z order. A ZIndex shared by
        // two selected items makes Add throw ArgumentException.
        Dictionary<int, uint> dictionary = new Dictionary<int, uint>();
        foreach (CDtAbstractAnnotationViewModel abstractAnnotationViewModel in this.m_selector.GetSelectedAnnotations(false))
        {
          // Annotations failing the Copy capability check are left out without any message.
          if (CDtAnnotationUIUtility.CheckAnnotationCapability(abstractAnnotationViewModel, DtAnnotationCapabilities.Copy))
            dictionary.Add(abstractAnnotationViewModel.ZIndex, abstractAnnotationViewModel.ID);
        }
        IList<CDtGroupInfo> groupInfoList = (IList<CDtGroupInfo>) new List<CDtGroupInfo>();
        // Copyable groups contribute their group info and every member ID, each keyed by the
        // member's own ZIndex.
        foreach (CDtAnnotationGroupViewModel selectedGroup in this.m_selector.GetSelectedGroups(true))
        {
          if (CDtAnnotationUIUtility.CheckGroupCapability(selectedGroup, DtAnnotationCapabilities.Copy))
          {
            CDtGroupInfo groupInfo = selectedGroup.GetGroupInfo();
            groupInfoList.Add(groupInfo);
            foreach (uint id in groupInfo.IDList)
            {
              CDtAbstractAnnotationDrawingInfo childDrawingInfo = selectedGroup.GetChildDrawingInfo(id);
              dictionary.Add(childDrawingInfo.ZIndex, id);
            }
          }
        }
        // With nothing copyable selected the method returns without calling EditManager.
        if (0 >= dictionary.Count)
          return;
        // Sorting the ZIndex keys ascending turns the dictionary into an ID list ordered from
        // bottom to top. For example, keys 7, 2 and 5 give the IDs for 2, 5 and 7 in that order.
        List<int> list = new List<int>((IEnumerable<int>) dictionary.Keys);
        list.Sort();
        IList<uint> copyAnnotationIDList = (IList<uint>) new List<uint>();
        foreach (int key in list)
          copyAnnotationIDList.Add(dictionary[key]);
        IList<int> pageIndexList = (IList<int>) new List<int>();
        int pageCount = this.m_context.Common.PageCount;
        // Target pages run from the page after the current one to the last page. With current
        // index 2 and PageCount 5 this gives pages 3 and 4, and on the last page the list is
        // empty.
        for (int key = this.m_context.Common.CurrentPageIndex + 1; key < pageCount; ++key)
          pageIndexList.Add(key);
        this.m_context.EditManager.SubsequentPagesPasteAnnotation(this.m_context.Common.CurrentPageIndex, copyAnnotationIDList, groupInfoList, pageIndexList);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (SubsequentPagesPasteAnnotation)));
      }
    }

    /// <summary>
    /// Duplicates the given annotations and groups at a moved position. When i_isSelect is set, it
    /// selects the copies and scrolls to the copy of i_targetAnnotationID.
    /// </summary>
    public void DuplicateAnnotation(
      IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
      IList<CDtAnnotationGroupViewModel> i_groupViewModelList,
      Point i_movedPosition,
      bool i_isSelect,
      uint i_targetAnnotationID)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName("DuplicateAnnotation"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[5]
        {
          (object) i_annotationViewModelList,
          (object) i_groupViewModelList,
          (object) i_movedPosition,
          (object) i_isSelect,
          (object) i_targetAnnotationID
        });
        IList<CDtAbstractAnnotationDrawingInfo> annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        // The duplicate and the source update run inside the RefuseAsync scope, like the other
        // create paths.
        using (this.m_context.SourceManager.RefuseAsync())
        {
          // EditManager returns a result object; a null result leaves the drawing list null, so
          // nothing is selected afterwards.
          CDtAnnotationEditResult annotationEditResult = this.m_context.EditManager.DuplicateAnnotation(this.m_context.Common.CurrentPageIndex, i_annotationViewModelList, i_groupViewModelList, i_movedPosition);
          if (annotationEditResult != null)
          {
            this.m_context.SourceManager.UpdateAnnotation(annotationEditResult.EditedAnnotationInfoList);
            annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
            // The designated IDs and the group drawing mode from the result drive the conversion.
            // Drawing infos reported as uneditable are appended after the converted ones without
            // conversion.
            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationEditResult.EditedAnnotationInfoList, annotationEditResult.DesignateAnnotationIDList, annotationEditResult.GroupDrawingMode, annotationDrawingInfoList);
            if (annotationEditResult.UnEditableDrawingInfoList != null)
            {
              foreach (CDtAbstractAnnotationDrawingInfo unEditableDrawingInfo in annotationEditResult.UnEditableDrawingInfoList)
                annotationDrawingInfoList.Add(unEditableDrawingInfo);
            }
          }
        }
        this.m_searcher.ConfirmEditedAnnotationsSearchReset();
        // Without i_isSelect the current selection is left unchanged, even though the duplicates
        // exist.
        if (i_isSelect)
        {
          this.m_selector.UnSelectAll(false);
          if (annotationDrawingInfoList != null)
          {
            DtTargetType searchType = DtTargetType.Annotation;
            // The target counts as a group when its ID matches one of the source groups. This
            // decides the BringIntoView target type.
            if (i_groupViewModelList.Select<CDtAnnotationGroupViewModel, uint>((Func<CDtAnnotationGroupViewModel, uint>) (a => a.ID)).Contains<uint>(i_targetAnnotationID))
              searchType = DtTargetType.Group;
            // Maps the source target ID to its duplicate by position in Z order. It returns 0 when
            // no match is found.
            uint duplicatedId = getDuplicatedID(i_targetAnnotationID, i_annotationViewModelList, i_groupViewModelList, annotationDrawingInfoList);
            this.m_selector.Select(annotationDrawingInfoList, DtGroupDrawingMode.Group, true, i_targetAnnotationID: new uint?(duplicatedId));
            this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, searchType, duplicatedId, DtBringIntoViewTrigger.Create);
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure is logged and the selection is cleared before the exception is rethrown, so
        // the selector is not left pointing at partial results.
        CDtDefines.LOGGER.LogErrorException(ex);
        this.m_selector.UnSelectAll(true);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName("DuplicateAnnotation"));
      }
    }

    /// <summary>
    /// Variant of the duplicate for a resize gesture: the handle, the resized position and the
    /// callout points are passed to EditManager instead of a move position.
    /// </summary>
    public void DuplicateAnnotation(
      IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
      IList<CDtAnnotationGroupViewModel> i_groupViewModelList,
      DtResizeHandleType i_resizeHandleType,
      Point i_resizedPosition,
      List<Point> i_ptCalloutPosition,
      bool i_isSelect,
      uint i_targetAnnotationID)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName("DuplicateAnnotation"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", new object[7]
        {
          (object) i_annotationViewModelList,
          (object) i_groupViewModelList,
          (object) i_resizeHandleType,
          (object) i_resizedPosition,
          (object) i_ptCalloutPosition,
          (object) i_isSelect,
          (object) i_targetAnnotationID
        });
        IList<CDtAbstractAnnotationDrawingInfo> annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) null;
        using (this.m_context.SourceManager.RefuseAsync())
        {
          // Same result handling as the move variant: edited infos update the source, and
          // uneditable infos are appended to the drawing list.
          CDtAnnotationEditResult annotationEditResult = this.m_context.EditManager.DuplicateAnnotation(this.m_context.Common.CurrentPageIndex, i_annotationViewModelList, i_groupViewModelList, i_resizeHandleType, i_resizedPosition, i_ptCalloutPosition);
          if (annotationEditResult != null)
          {
            this.m_context.SourceManager.UpdateAnnotation(annotationEditResult.EditedAnnotationInfoList);
            annotationDrawingInfoList = (IList<CDtAbstractAnnotationDrawingInfo>) new List<CDtAbstractAnnotationDrawingInfo>();
            CDtDrawingInfoConverter.ConvertToAnnotationDrawingInfoList(annotationEditResult.EditedAnnotationInfoList, annotationEditResult.DesignateAnnotationIDList, annotationEditResult.GroupDrawingMode, annotationDrawingInfoList);
            if (annotationEditResult.UnEditableDrawingInfoList != null)
            {
              foreach (CDtAbstractAnnotationDrawingInfo unEditableDrawingInfo in annotationEditResult.UnEditableDrawingInfoList)
                annotationDrawingInfoList.Add(unEditableDrawingInfo);
            }
          }
        }
        // Selection follows the same target rules as the move variant, through getDuplicatedID.
        if (i_isSelect)
        {
          this.m_selector.UnSelectAll(false);
          if (annotationDrawingInfoList != null)
          {
            DtTargetType searchType = DtTargetType.Annotation;
            if (i_groupViewModelList.Select<CDtAnnotationGroupViewModel, uint>((Func<CDtAnnotationGroupViewModel, uint>) (a => a.ID)).Contains<uint>(i_targetAnnotationID))
              searchType = DtTargetType.Group;
            uint duplicatedId = getDuplicatedID(i_targetAnnotationID, i_annotationViewModelList, i_groupViewModelList, annotationDrawingInfoList);
            this.m_selector.Select(annotationDrawingInfoList, DtGroupDrawingMode.Group, true, i_targetAnnotationID: new uint?(duplicatedId));
            this.m_selector.BringIntoView(DtBringIntoViewSearchMethod.ID, searchType, duplicatedId, DtBringIntoViewTrigger.Create);
          }
        }
      }
      catch (Exception ex)
      {
        CDtDefines.LOGGER.LogErrorException(ex);
        this.m_selector.UnSelectAll(true);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName("DuplicateAnnotation"));
      }
    }

    /// <summary>
    /// The virtual operations from here down throw NotSupportedException in this class; any support
    /// for them has to come from an override.
    /// </summary>
    public virtual void MoveAnnotation(
      IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
      IList<CDtAnnotationGroupViewModel> i_groupViewModelList,
      Point i_movedPosition,
      bool i_isSelect,
      uint i_targetAnnotationID)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void MovePopup(uint i_movedPopupID, Point i_movedPosition, bool i_isSelect)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ResizeAnnotation(
      CDtAbstractAnnotationViewModel i_targetViewModel,
      DtResizeHandleType i_resizeHandleType,
      Point i_resizedPosition)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ResizeTextAnnotation(
      CDtAbstractAnnotationViewModel i_targetViewModel,
      DtResizeHandleType i_resizeHandleType,
      Point i_resizedPosition)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ResizeAnnotation(
      CDtAbstractAnnotationViewModel i_targetViewModel,
      DtResizeHandleType i_resizeHandleType,
      Point i_resizedPosition,
      List<Point> i_ptCalloutPosition)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ResizeAnnotation(
      CDtAbstractAnnotationViewModel i_targetViewModel,
      IList<Point> i_resizedVerteces)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ResizePopup(CDtAbstractAnnotationViewModel i_targetViewModel, System.Windows.Rect i_resizedArea)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ChangeAnnotationAlignment(
      uint i_targetAnnotationID,
      DtAnnotationAlignment i_changeAlignmentType)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool CanChangeAnnotationAlignment()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void ChangeAnnotationOrder(
      uint i_targetAnnotationID,
      OrderType i_changeOrderType,
      string i_errorCode)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool CanChangeAnnotationOrder()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void CreateAnnotationGroup()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool CanCreateAnnotationGroupExecute()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void CancelAnnotationGroupExecute()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool CanCancelAnnotationGroupExecute()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void SetAnnotationPropertyData(
      object i_setProperty,
      DtAnnotationPropertyTypes i_propertyType)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void SetAnnotationTextEdit(
      uint i_annotationID,
      bool i_isActive,
      bool i_isUndo = false)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void SetSelectedAnnotationsTextEdit()
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void SetPopupTextEdit(
      uint i_annotationID,
      bool i_isAnnotationActive,
      bool i_isUndo)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool StartTextEdit(uint i_annotationID, int i_caretIndex)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual bool StartTextEdit(uint i_annotationID, int i_caretIndex, int i_selectionStartIndex)
    {
      throw new NotSupportedException("Not Implemented");
    }

    public virtual void DecideEditingText() => throw new NotSupportedException("Not Implemented");

    public virtual void EditAuthorNameExecute() => throw new NotSupportedException("Not Implemented");

    public virtual bool CanEditAuthorNameExecute() => throw new NotSupportedException("Not Implemented");

    /// <summary>
    /// Fills the caller's lists with the cuttable selected annotation IDs in Z order and the
    /// cuttable groups' infos. It also applies the usual Grab-preserving mode switch.
    /// </summary>
    private void prepareCutAnnotation(
      IList<uint> io_cutAnnotationIDList,
      IList<CDtGroupInfo> io_groupInfoList)
    {
      // The mode switch happens before the selection is read, mirroring copy and paste.
      if (this.m_context.CurrentEditMode != DtEditMode.Grab)
      {
        if (!CDtAnnotationStatusHelper.IsManuscriptTextSelectMode(this.m_context))
          this.m_context.CurrentEditMode = DtEditMode.SelectAnnotation;
        else
          this.m_context.CurrentEditMode = DtEditMode.SelectManuscript;
      }
      // ZIndex keys give the bottom-to-top order of the cut list. A repeated ZIndex makes Add
      // throw ArgumentException.
      Dictionary<int, uint> dictionary = new Dictionary<int, uint>();
      foreach (CDtAbstractAnnotationViewModel abstractAnnotationViewModel in this.m_selector.GetSelectedAnnotations(false))
      {
        if (CDtAnnotationUIUtility.CheckAnnotationCapability(abstractAnnotationViewModel, DtAnnotationCapabilities.Cut))
          dictionary.Add(abstractAnnotationViewModel.ZIndex, abstractAnnotationViewModel.ID);
      }
      // Group members are added by their own ZIndex, so they interleave with single annotations in
      // true Z order.
      foreach (CDtAnnotationGroupViewModel selectedGroup in this.m_selector.GetSelectedGroups(true))
      {
        if (CDtAnnotationUIUtility.CheckGroupCapability(selectedGroup, DtAnnotationCapabilities.Cut))
        {
          CDtGroupInfo groupInfo = selectedGroup.GetGroupInfo();
          io_groupInfoList.Add(groupInfo);
          foreach (uint id in groupInfo.IDList)
          {
            CDtAbstractAnnotationDrawingInfo childDrawingInfo = selectedGroup.GetChildDrawingInfo(id);
            dictionary.Add(childDrawingInfo.ZIndex, id);
          }
        }
      }
      // The IDs are appended to the caller's list, so the list passed in should be empty to get
      // only this selection.
      List<int> list = new List<int>((IEnumerable<int>) dictionary.Keys);
      list.Sort();
      foreach (int key in list)
        io_cutAnnotationIDList.Add(dictionary[key]);
    }

    /// <summary>
    /// Builds one annotation from clipboard text or image data, centred on the visible centre of
    /// the work pane. Returns null if nothing was created or the format is neither text nor image.
    /// </summary>
    private IList<CDtAbstractAnnotationInfo> createAnnotationFromClipData(
      DtHandlingDataFormats i_format,
      object i_data)
    {
      IList<CDtAbstractAnnotationInfo> annotationFromClipData = (IList<CDtAbstractAnnotationInfo>) null;
      string path = string.Empty;
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (createAnnotationFromClipData)), "Argument1 = {0} : Argument2 = {1}", (object) i_format, i_data);
        CDtAbstractAnnotationInfo abstractAnnotationInfo = (CDtAbstractAnnotationInfo) null;
        CDtAbstractAnnotationSettings annotationSettings = (CDtAbstractAnnotationSettings) null;
        // Stays Rect.Empty unless an image is saved successfully.
        Rect rect = Rect.Empty;
        // Both the text and the image annotation are placed relative to this visual centre of the
        // work pane.
        Point basePoint = this.m_context.UI.GetWorkPaneVisualCenter();
        // Text data is passed as a string to CreateAnnotationFromTextFormat with the Text settings
        // stamped with the system author.
        if (i_format == DtHandlingDataFormats.TextAnnotationFormat)
        {
          annotationSettings = this.m_context.SettingsManager.GetAnnotationSettings(AnnotationTypes.Text);
          annotationSettings.Author = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(this.m_context);
          abstractAnnotationInfo = this.m_context.CreateManager.CreateAnnotationFromTextFormat(annotationSettings, this.m_context.Common.CurrentPageIndex, basePoint, i_data as string, this.m_context.ResidentWindowManager);
        }
        else if (i_format == DtHandlingDataFormats.ImageAnnotationFormat)
        {
          annotationSettings = this.m_context.SettingsManager.GetAnnotationSettings(AnnotationTypes.Image);
          annotationSettings.Author = CDtAnnotationStatusHelper.GetSystemSettingAuthorName(this.m_context);
          BitmapSource bitmapSource = i_data as BitmapSource;
          // The bitmap's Width and Height become the annotation size.
          Size size = new Size((double) bitmapSource.Width, (double) bitmapSource.Height);
          // The image is saved to a temporary file under an "Annotation" folder so the image
          // settings can refer to it as SourceFile.
          string localTempPathAndFolder = CDtUtility.GetLocalTempPathAndCreateFolder(nameof (Annotation));
          path = CDtImageDataUtility.SaveImage(bitmapSource, localTempPathAndFolder);
          // An empty path means the save failed. In that case no annotation is created and the
          // result stays null.
          if (!string.IsNullOrEmpty(path))
          {
            (annotationSettings as CDtImageAnnotationSettings).SourceFile = path;
            // Centres the image on the base point. For example, base (100, 80) and a 300 by 100
            // image give a top-left of (-50, 30).
            rect = new Rect(new Point(basePoint.X - size.Width / 2.0, basePoint.Y - size.Height / 2.0), size);
            // Negative edges are pushed back to zero. In the example, offsetX is 50 and offsetY is
            // 0, so the rectangle becomes (0, 30) to (300, 130).
            double offsetX = Math.Max(0.0, 0.0 - rect.Left);
            double offsetY = Math.Max(0.0, 0.0 - rect.Top);
            rect.Offset(offsetX, offsetY);
            abstractAnnotationInfo = this.m_context.CreateManager.CreateAnnotation(annotationSettings, this.m_context.Common.CurrentPageIndex, (IList<Point>) new List<Point>()
            {
              rect.TopLeft,
              rect.BottomRight
            }, string.Empty, this.m_context.ResidentWindowManager);
          }
        }
        // The single created annotation is wrapped in a list so the paste path can handle it like
        // a multi-annotation paste.
        if (abstractAnnotationInfo != null)
        {
          annotationFromClipData = (IList<CDtAbstractAnnotationInfo>) new List<CDtAbstractAnnotationInfo>();
          ((ICollection<CDtAbstractAnnotationInfo>) annotationFromClipData).Add(abstractAnnotationInfo);
        }
      }
      finally
      {
        // The temporary image file is deleted after creation returns, whether or not creation
        // succeeded. Delete errors are logged and swallowed so they do not replace the method's
        // own result or exception.
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
          try
          {
            File.Delete(path);
          }
          catch (Exception ex)
          {
            CDtDefines.LOGGER.LogErrorException(ex);
          }
        }
        CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (createAnnotationFromClipData)));
      }
      return annotationFromClipData;
    }

    /// <summary>
    /// Finds, among the edited drawing infos, the duplicate that corresponds to i_targetID. It
    /// works by position in Z order, delegating to the group or annotation variant.
    /// </summary>
    private static uint getDuplicatedID(
      uint i_targetID,
      IList<CDtAbstractAnnotationViewModel> i_annotationList,
      IList<CDtAnnotationGroupViewModel> i_groupList,
      IList<CDtAbstractAnnotationDrawingInfo> i_editedList)
    {
      uint duplicatedAnnotationId = 0;
      DtTargetType dtTargetType = DtTargetType.Annotation;
      // A target ID found among the source groups is resolved as a group, otherwise as a single
      // annotation.
      if (i_groupList.Select<CDtAnnotationGroupViewModel, uint>((Func<CDtAnnotationGroupViewModel, uint>) (a => a.ID)).Contains<uint>(i_targetID))
        dtTargetType = DtTargetType.Group;
      // The duplicates are ordered by ZIndex so that their positions line up with the Z-ordered
      // sources.
      IList<CDtAbstractAnnotationDrawingInfo> orderByZindexList = (IList<CDtAbstractAnnotationDrawingInfo>) i_editedList.OrderBy<CDtAbstractAnnotationDrawingInfo, int>((Func<CDtAbstractAnnotationDrawingInfo, int>) (a => a.ZIndex)).ToList<CDtAbstractAnnotationDrawingInfo>();
      if (DtTargetType.Group.Equals((object) dtTargetType))
        duplicatedAnnotationId = getDuplicatedGroupID(i_targetID, i_groupList, orderByZindexList);
      else if (DtTargetType.Annotation.Equals((object) dtTargetType))
        duplicatedAnnotationId = getDuplicatedAnnotationID(i_targetID, i_annotationList, orderByZindexList);
      // Returns 0 when neither variant finds a match.
      return duplicatedAnnotationId;
    }

    /// <summary>
    /// Maps the n-th source group to the n-th distinct group appearing in the Z-ordered duplicates.
    /// For example, with source groups [5, 9] and target 9 (index 1), duplicates in groups 101,
    /// 101, 102 yield 102.
    /// </summary>
    private static uint getDuplicatedGroupID(
      uint i_targetID,
      IList<CDtAnnotationGroupViewModel> i_groupList,
      IList<CDtAbstractAnnotationDrawingInfo> i_orderByZIndexList)
    {
      uint duplicatedGroupId = 0;
      int targetGroupIndex = -1;
      // No break here, so if the ID appeared twice the last index would win.
      for (int index = 0; index < i_groupList.Count; ++index)
      {
        if (i_targetID.Equals(i_groupList[index].ID))
          targetGroupIndex = index;
      }
      // A target not found in the source groups returns 0 without scanning.
      if (0 <= targetGroupIndex)
      {
        int groupCount = 0;
        uint previousGroupID = 0;
        for (int index = 0; index < i_orderByZIndexList.Count; ++index)
        {
          CDtGroupInfo groupInfo = i_orderByZIndexList[index].GroupInfo;
          // A new group is counted only when its ID differs from the previous grouped entry's, so
          // consecutive members of one group count once.
          if (groupInfo != null && !groupInfo.ID.Equals(previousGroupID))
          {
            previousGroupID = groupInfo.ID;
            // The current distinct group is returned as soon as its running count equals the
            // target's position in the source list.
            if (targetGroupIndex.Equals(groupCount))
            {
              duplicatedGroupId = groupInfo.ID;
              break;
            }
            ++groupCount;
          }
        }
      }
      return duplicatedGroupId;
    }

    /// <summary>
    /// Maps the target's position among the source annotations, sorted by ZIndex, to an entry in
    /// the Z-ordered duplicates. It counts ungrouped entries and entries of selected groups.
    /// </summary>
    private static uint getDuplicatedAnnotationID(
      uint i_targetID,
      IList<CDtAbstractAnnotationViewModel> i_annotationList,
      IList<CDtAbstractAnnotationDrawingInfo> i_orderByZIndexList)
    {
      uint duplicatedAnnotationId = 0;
      // The target's index is taken after sorting the sources by ZIndex. For example, sources A (z
      // 3) and B (z 1) sort to [B, A], so target A has index 1.
      int targetIndex = i_annotationList.OrderBy<CDtAbstractAnnotationViewModel, int>((Func<CDtAbstractAnnotationViewModel, int>) (a => a.ZIndex)).Select<CDtAbstractAnnotationViewModel, uint>((Func<CDtAbstractAnnotationViewModel, uint>) (a => a.ID)).ToList<uint>().IndexOf(i_targetID);
      if (0 <= targetIndex)
      {
        int entryCount = 0;
        for (int index = 0; index < i_orderByZIndexList.Count; ++index)
        {
          // Ungrouped entries always advance the count. Grouped entries advance it only when their
          // group is Selected.
          bool isCounted = false;
          if (i_orderByZIndexList[index].GroupInfo != null)
          {
            CDtGroupInfo groupInfo = i_orderByZIndexList[index].GroupInfo;
            isCounted = groupInfo.Selected;
          }
          else
            isCounted = true;
          // The comparison comes before the increment. For example, with duplicates [Y in an
          // unselected group, X, Z] and target index 1: Y leaves the count at 0, X raises it to 1,
          // and Z is returned.
          if (targetIndex.Equals(entryCount))
          {
            duplicatedAnnotationId = i_orderByZIndexList[index].ID;
            break;
          }
          if (isCounted)
            ++entryCount;
        }
      }
      return duplicatedAnnotationId;
    }

    /// <summary>
    /// Raises PropertyChanged for the given name, wrapped in the class's start and end logging.
    /// </summary>
    private void onPropertyChanged(string i_propertyName)
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (onPropertyChanged)), "Argument1 = {0}", new object[1]
        {
          (object) i_propertyName
        });
        // Returns quietly when nobody subscribes; the event is raised with this instance as
        // sender.
        if (this.PropertyChanged == null)
          return;
        this.PropertyChanged((object) this, new PropertyChangedEventArgs(i_propertyName));
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (onPropertyChanged)));
      }
    }

    /// <summary>
    /// Returns the offset that moves the favorite set's bounding box so its top-left lands on the
    /// first given point. i_points must not be empty, because First throws on an empty list.
    /// </summary>
    private Vector calculateFavoriteMovement(IList<Point> i_points)
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (calculateFavoriteMovement)), "Argument1 = {0}", new object[1]
        {
          (object) i_points
        });
        // Starts empty so the first child's rectangle becomes the box as is. Each later child
        // widens it with Union.
        Rect rect = Rect.Empty;
        foreach (CDtFavoriteAnnotationChildData favoriteAnnotationChild in this.m_context.FavoriteAnnotationData.FavoriteAnnotationChildList)
        {
          Rect childRect = new Rect(favoriteAnnotationChild.X, favoriteAnnotationChild.Y, favoriteAnnotationChild.Width, favoriteAnnotationChild.Height);
          // Example: children (10, 20, 30×40) and (50, 10, 20×20) union to left 10, top 10, right
          // 70, bottom 60.
          if (rect.IsEmpty)
            rect = childRect;
          else
            rect.Union(childRect);
        }
        // With that box and a first point of (100, 150), the returned offset is (90, 140).
        return Point.Subtract(i_points.First<Point>(), rect.Location);
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationCreateExecutor." + CIwLogger.GetMethodName(nameof (calculateFavoriteMovement)));
      }
    }
  }
}
