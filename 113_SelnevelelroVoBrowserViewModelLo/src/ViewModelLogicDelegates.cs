/*
 * Declares the delegate signatures that view-model logic uses to ask the UI layer to show dialogs
 * and warnings, report progress, and refresh the navigation tree, file list, property pane and
 * view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// The result is an untyped list of objects, so callers must know which elements and types the
    /// dialog implementation puts in it.
    /// </summary>
    [CLSCompliant(false)]
    public delegate IList<object> ShowCategoryPropertyInputDialogDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo,CDtCategory i_category, IList<CDtItemProperty> i_initItemProperties, DtCategoryPropertyInputDialogMode i_categoryPropertyInputDialogMode);

    /// <summary>
    /// Besides the location and restriction data, the two Boolean flags tell the dialog whether
    /// several files are checked in and whether to show the file name.
    /// </summary>
    [CLSCompliant(false)]
    public delegate IList<object> ShowFileCheckInDialogDelegate(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_location, Boolean i_isFiles, DtCheckinCommentType i_checkinCommentType, Boolean i_isVisbleFileName, CDtRestrictData i_restrictData);

    public delegate void ShowCopyDialogHandleDelegate(Window copyDialog);

    /// <summary>
    /// プロパティ設定の警告を表示する (<see cref="CDtMessageDataCommon.PropertyExceptionWarning"/>、UIスレッドで呼び出す)。
    /// </summary>
    [CLSCompliant(false)]
    public delegate void PropertyExceptionWarningDelegate(int i_errorCord, Window i_owner, Selnevel.elroVo.DMS.Exception.CDtDMSPropertyException i_ex);

    public delegate void UpdateDialogOperationMessageDelegate();

    public delegate void UpdateDialogProgressBarDelegate(CDtProgressChangedArgs i_args);

    public delegate void UpdateNaviFileListObservableCollectionDelegate(CDtTreeItemViewModel i_navigationTreeItem, Boolean i_doSort);

    public delegate void UpdateNaviObservableCollectionDelegate(CDtTreeItemViewModel i_updateTargetTreeItem);

    /// <summary>
    /// Unlike the single-argument update, this one carries separate flags for refreshing the cache
    /// and for checking for updates.
    /// </summary>
    public delegate void UpdateNaviObservableCollectionSetIsCheckUpdateDelegate(CDtTreeItemViewModel i_updateTargetTreeItem, Boolean i_isUpdateCache, Boolean i_isCheckUpdate);

    /// <summary>
    /// The select argument is nullable, so callers can pass true, false or null.
    /// </summary>
    public delegate void UpdateNavigationFileListViewDelegate(CDtTreeItemViewModel i_navigationTreeItem, Boolean? i_isSelect);

    public delegate void UpdateNavigationFileListViewWithSetGridViewDelegate(CDtTreeItemViewModel i_navigationTreeItem, Boolean? i_isSelect, Boolean i_doSort);

    /// <summary>
    /// This has the same parameters as the grid-view variant, but the two delegate types still
    /// cannot be assigned to each other without a conversion.
    /// </summary>
    public delegate void UpdateNavigationFileListViewWithSortSettingDelegate(CDtTreeItemViewModel i_navigationTreeItem, Boolean? i_isSelect, Boolean i_doSort);

    public delegate void UpdatePropertyPaneDelegate(CDtLogicViewModel i_logicViewModel, CDtPropertyAcquireData item);

    public delegate void UpdateViewDelegate(CDtViewMonitorAcquireData item);

}
