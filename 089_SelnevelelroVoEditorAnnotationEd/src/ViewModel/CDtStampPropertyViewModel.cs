/*
 * Backs the stamp property panel: it exposes a base color brush, a stamp style and a user-chosen
 * base color for binding, and it turns stamp, date and signature edits into annotation property
 * updates. SetStampProperty works out the shown color and style from annotation settings while
 * IsSettingProperties is raised. The text-stamp edit, the date edit and the text-stamp reset each
 * keep the earlier settings as a baseline. They compare the edited copy against it through the
 * private check methods to build change flags, then send flags and new settings through
 * SetAnnotationPropertyData. Signature edits and image or signature resets hand their settings
 * over without change flags. Most previews are built at once; the vertical preview goes through a
 * task manager that is created lazily, can be cancelled with CancelUpdatePreviewAsync, and is
 * released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    ///  スタンプのプロパティコントロールのバインディング対象データ管理クラス.
    /// </summary>
    internal class CDtStampPropertyViewModel : CDtAnnotationPropertyViewModelBase
    {
        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 破棄中かどうか
        /// </summary>
        private bool m_disposing;

        /// <summary>
        /// 縦書きテキストスタンププレビュー作成マネージャー
        /// </summary>
        private CDtVerticalTextStampPreviewTaskManager m_previewManager;

        /// <summary>
        /// ブラシ比較処理
        /// </summary>
        private IEqualityComparer<Brush> m_brushComparer = new CDtBrushComparer();
               
        /// <summary>
        /// ベースカラーブラシ
        /// </summary>
        private Brush _baseColorBrush;

        /// <summary>
        /// スタンプ種別
        /// </summary>
        private DtStampStyles _stampType;

        /// <summary>
        /// ユーザー指定ベースカラーブラシ
        /// </summary>
        private Brush _userBaseColorBrush;

        #region プロパティ
        /// <summary>
        /// ベースカラーブラシを取得・設定する。
        /// </summary>
        /// <value>ベースカラーブラシ</value>
        public Brush BaseColorBrush
        {
            get
            {
                // Returns the cached brush; it only changes when SettleChanging calls the lambda
                // passed in by the setter below.
                return this._baseColorBrush;
            }

            set
            {
                // The value is first offered to SubstituteSettingPropertyData; only when that
                // returns false, and CDtBrushComparer finds the new brush different from the
                // cached one, does the change go on to SetAnnotationPropertyData.
                if (SubstituteSettingPropertyData(value, DtAnnotationPropertyTypes.BaseColor) == false &&
                    !this.m_brushComparer.Equals(this._baseColorBrush, value))
                {
                    CDtSetPropertyDataResult result = this.SetAnnotationPropertyData(value, DtAnnotationPropertyTypes.BaseColor);
                    // A null result means the change was not taken up. The backing field is
                    // assigned nowhere else in this class, so in that case it keeps its old brush
                    // and no change notification is requested.
                    if (result != null)
                    {
                        result.DesireToNotifyPropertyChange("BaseColorBrush");
                        // The field is written only if SettleChanging invokes this lambda, and the
                        // current brush is passed along as the previous value, so the view model
                        // and the annotation update stay tied to one result object.
                        result.SettleChanging<Brush>((a) => { this._baseColorBrush = a; }, this._baseColorBrush);
                    }
                }
            }
        }

        /// <summary>
        /// スタンプ種別を取得・設定する。
        /// </summary>
        /// <value>スタンプ種別</value>
        public DtStampStyles StampType
        {
            get
            {
                return this._stampType;
            }
            set
            {
                // Plain enum comparison: the value is stored and StampType is notified only when
                // it actually differs, so assigning the same style again raises no event. This
                // setter has no disposal guard.
                if (this._stampType != value)
                {
                    this._stampType = value;
                    this.NotifyPropertyChanged("StampType");
                }
            }
        }

        /// <summary>
        /// ユーザー指定ベースカラーブラシを取得・設定する。
        /// </summary>
        /// <value>ユーザー指定ベースカラーブラシ</value>
        public Brush UserBaseColorBrush
        {
            get
            {
                return this._userBaseColorBrush;
            }
            set
            {
                // Writes are ignored while Dispose is running or after it. Dispose sets
                // m_brushComparer to null, so this early return keeps the comparison below from
                // being reached without a comparer.
                if (this.m_disposing || this.m_disposed)
                {
                    return;
                }

                // Equality is decided by CDtBrushComparer rather than by reference, so a new brush
                // object that the comparer treats as equal is neither stored nor notified.
                if (!this.m_brushComparer.Equals(this._userBaseColorBrush, value))
                {
                    this._userBaseColorBrush = value;
                    this.NotifyPropertyChanged("UserBaseColorBrush");
                }
            }
        }
        #endregion

        /// <summary>
        ///  スタンププロパティのビューモデルを初期化するコンストラクタ.
        /// </summary>
        /// <param name="i_statusViewModel">ビューモデルマネージャー</param>
        internal CDtStampPropertyViewModel(CDtAnnotationStatusViewModel i_statusViewModel)
            : base(i_statusViewModel)
        {
        }
        
        /// <summary>
        /// オブジェクト破棄処理.
        /// </summary>
        /// <param name="i_disposing">マネージドリソースを破棄するかどうか</param>
        protected override void Dispose(bool i_disposing)
        {
            // The disposed flag makes a second Dispose call do nothing, including the base call.
            // When called with false, only base.Dispose runs and m_disposed stays false, so a
            // later call with true still releases the preview manager.
            if (!this.m_disposed)
            {
                if (i_disposing)
                {
                    // The disposing flag is raised for the length of the release, so the
                    // UserBaseColorBrush setter and SetStampProperty return early if they are
                    // triggered during cleanup.
                    this.m_disposing = i_disposing;

                    this.m_brushComparer = null;

                    if (this.m_previewManager != null)
                    {
                        // The preview manager is disposed and then cleared; any preview run it
                        // still holds belongs to it, not to this view model.
                        this.m_previewManager.Dispose();
                        this.m_previewManager = null;
                    }

                    // Disposed is marked and disposing cleared before the base class is disposed,
                    // so the guards see the final state from here on.
                    this.m_disposed = true;
                    this.m_disposing = false;
                }

                base.Dispose(i_disposing);
            }
        }

        /// <summary>
        ///  スタンプのプロパティの要素設定します.
        /// </summary>
        /// <param name="i_stampAnnotationSettings">スタンプアノテーション設定</param>
        internal void SetStampProperty(CDtStampAnnotationSettings i_stampAnnotationSettings)
        {
            try
            {
                // Logs the start of the call with the class and method name and the settings
                // argument, formatted with the invariant culture.
                CDtDefines.LOGGER.LogComment(15u, "START:{0}, {1}", this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Format(CultureInfo.InvariantCulture, "i_stampAnnotationSettings: {0}", i_stampAnnotationSettings));

                // Returning here still runs the finally block, which sets IsSettingProperties to
                // false and logs the end, even though the flag was never raised on this path.
                if (this.m_disposing || this.m_disposed)
                {
                    return;
                }

                // 一時フラグをOnにする(ステータスビューモデルに対してのd要求を無効にするため)
                this.IsSettingProperties = true;

                // With null settings the panel falls back to a black base color and the text
                // style, so it always shows a defined state.
                if (i_stampAnnotationSettings != null)
                {
                    // Stays null unless one of the branches below picks a color; a null brush is
                    // then assigned to BaseColorBrush as it is.
                    SolidColorBrush baseColorBrush = null;

                    // For the TextStamp annotation type the base color is the font color of the
                    // first block, so BlockSettingList must hold at least one entry here.
                    if (i_stampAnnotationSettings.AnnotationType == AnnotationTypes.TextStamp)
                    {
                        baseColorBrush = i_stampAnnotationSettings.BlockSettingList[0].TextProperty.FontColor;
                        this.StampType = DtStampStyles.Text;
                    }
                    else if (i_stampAnnotationSettings is CDtTextStampAnnotationSettings)
                    {
                        CDtTextStampAnnotationSettings textStampAnnotationSettings = i_stampAnnotationSettings as CDtTextStampAnnotationSettings;

                        // When the passed settings say Text, the style is read from the settings
                        // of the last selected annotation. A selection must therefore exist, and
                        // its settings must be text-stamp settings. Otherwise the passed style is
                        // used as it stands.
                        if (textStampAnnotationSettings.StampType == DtStampStyles.Text)
                        {
                            uint selectedAntId = this.AnnotationStatusViewModel.Selection.GetLastSelectedAnnotationID();
                            CDtTextStampAnnotationSettings settings = this.AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModelFromID(selectedAntId).GetAnnotationSettings(false) as CDtTextStampAnnotationSettings;                            
                            this.StampType = settings.StampType;
                        }
                        else
                        {
                            this.StampType = textStampAnnotationSettings.StampType;
                        }
                                                
                        // The colors are read from the single block setting returned by the
                        // merger, not from each block.
                        CDtStampBlockSetting mergedBlockSetting = CDtAnnotationSettingsMerger.GetMergedBlockSetting(i_stampAnnotationSettings);
                        
                        // An IsUse that is explicitly false picks the font color when there is no
                        // stamp box, and the box line color when there is one. A null IsUse falls
                        // through to the next test.
                        if (mergedBlockSetting.IsUse.HasValue && !mergedBlockSetting.IsUse.Value)
                        {
                            if (textStampAnnotationSettings.StampBoxType == StampBoxTypes.None)
                            {
                                baseColorBrush = mergedBlockSetting.TextProperty.FontColor;
                            }
                            else
                            {
                                baseColorBrush = i_stampAnnotationSettings.ShapeSettings.LineColor;
                            }
                        }
                        else if (mergedBlockSetting.TextProperty.FontColor != null && i_stampAnnotationSettings.ShapeSettings.LineColor != null)
                        {
                            // Both colors are present here. Without a box the font color wins.
                            // With a box the line color is used only when it has the same Color as
                            // the font. For example, a red line and blue text in a box leave
                            // baseColorBrush null, and that null is what gets assigned.
                            if (textStampAnnotationSettings.StampBoxType == StampBoxTypes.None)
                            {
                                baseColorBrush = mergedBlockSetting.TextProperty.FontColor;
                            }
                            else if (Color.Equals(i_stampAnnotationSettings.ShapeSettings.LineColor.Color, mergedBlockSetting.TextProperty.FontColor.Color))
                            {
                                baseColorBrush = i_stampAnnotationSettings.ShapeSettings.LineColor;
                            }
                        }
                    }

                    // Assigning through the property sends the color down the
                    // SetAnnotationPropertyData path while IsSettingProperties is still true.
                    // Settings that are neither TextStamp nor text-stamp settings reach this point
                    // with a null brush and an unchanged style.
                    this.BaseColorBrush = baseColorBrush;
                }
                else
                {
                    // Uses the shared frozen black brush from Brushes as the default color.
                    this.BaseColorBrush = Brushes.Black;
                    this.StampType = DtStampStyles.Text;
                }
            }
            finally
            {
                // Clearing the flag in finally means an exception while reading settings cannot
                // leave later property changes suppressed.
                this.IsSettingProperties = false;
                CDtDefines.LOGGER.LogComment(15u, "END:{0}", this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  テキストスタンプの編集を行います.
        /// </summary>
        /// <param name="i_annotationSettings">アンノテーション設定</param>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        internal void EditTextStamp(CDtAbstractAnnotationSettings i_annotationSettings, Window i_ownerWindow)
        {
            try
            {
                // Logs entry with both arguments; the matching end entry is written in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_annotationSettings, i_ownerWindow);

                // Only text-stamp settings can be edited here; any other settings type, or null,
                // makes the method do nothing.
                CDtTextStampAnnotationSettings textStampSettings = i_annotationSettings as CDtTextStampAnnotationSettings;

                if (textStampSettings != null)
                {
                    // The dialog is given the temporary folder and is disposed by the using block,
                    // whether the user confirms or cancels.
                    using (CDtStampDialog dialog = new CDtStampDialog(AnnotationStatusViewModel.Common.TemporaryPath))
                    {
                        // The clone is what the dialog is prepared with and also the baseline the
                        // dialog's result is compared against; the caller's settings object is
                        // never handed to the dialog.
                        CDtTextStampAnnotationSettings original = textStampSettings.Clone();

                        // Positions the dialog relative to the owner window before it is set up
                        // and shown.
                        CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, i_ownerWindow);

                        // The date format manager is assigned before Initialize and
                        // PrepareStampEdit run, so both see it.
                        dialog.DateFormatManager = this.AnnotationStatusViewModel.DateFormatManager;
                        dialog.Initialize();
                        dialog.PrepareStampEdit(original);
                        // TryFindResource returns null for a missing key instead of throwing, and
                        // the as-cast also gives null for a non-string resource, so the title can
                        // end up null.
                        dialog.Title = Application.Current.TryFindResource("DialogTitleForStampEdit") as string;
                        // ShowDialog returns a nullable bool; only an explicit true applies the
                        // edit, while false or null from cancelling or closing leaves everything
                        // unchanged.
                        if (dialog.ShowDialog() == true)
                        {
                            CDtTextStampAnnotationSettings newSettings = dialog.GetStampSettings() as CDtTextStampAnnotationSettings;

                            // The update pairs per-property and per-block change flags, computed
                            // against the clone, with the full new settings, so the receiver can
                            // tell which properties the user actually changed.
                            CDtPropertyUpdateSettingsData update = new CDtPropertyUpdateSettingsData(
                                                                        checkUpdatedTextStampSettings(original, newSettings),
                                                                        newSettings);
                            CDtSetPropertyDataResult result = this.SetAnnotationPropertyData(update, DtAnnotationPropertyTypes.TextStampSettings);
                            if (result != null)
                            {
                                // This property has no local backing field, so SettleChanging gets
                                // no setter and no previous value.
                                result.SettleChanging<object>(null, null);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  テキストスタンプの編集が可能であるか.
        /// </summary>
        /// <param name="i_annotationSettings">アンノテーション設定</param>
        /// <returns>
        ///  使用可能 true/ 使用不可 false
        /// </returns>
        internal static bool IsDateTimeEditableSettings(CDtAbstractAnnotationSettings i_annotationSettings)
        {
            // Every branch below overwrites this starting value before it is returned.
            bool result = true;

            CDtTextStampAnnotationSettings textSettings = i_annotationSettings as CDtTextStampAnnotationSettings;
            if (textSettings != null)
            {
                result = false;
                // Text stamps are date-editable when at least one Date block has IsUse equal to
                // true. A null IsUse does not match true, so blocks with Text in use and Date at
                // null give false.
                foreach (CDtStampBlockSetting blockSettings in textSettings.BlockSettingList)
                {
                    if (blockSettings.BlockType == DtBlockType.Date)
                    {
                        if (blockSettings.IsUse == true)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                CDtSignatureAnnotationSettings signatureSettings = i_annotationSettings as CDtSignatureAnnotationSettings;
                // Signature settings count only when they carry text e-seal data, and then the
                // IsAddDate flag decides. All other cases return false, including image stamps and
                // a null argument, since both as-casts give null.
                if (signatureSettings != null
                    && signatureSettings.ESealData != null
                    && signatureSettings.ESealData.ESealType == ESealTypes.TextESeal)
                {
                    // ビルド印鑑からスタンプの場合は、日時は、「IsAddDate」の値に従う
                    result = signatureSettings.ESealData.IsAddDate;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        ///  日時編集を行います.
        /// </summary>
        /// <param name="i_annotationSettings">アンノテーション設定</param>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        internal void EditDateTime(CDtAbstractAnnotationSettings i_annotationSettings, Window i_ownerWindow)        
        {
            try
            {
                // Logs entry with both arguments; the end is logged in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_annotationSettings, i_ownerWindow);

                CDtDateSettingsData dateData = null;

                // Stamp settings carry their date data directly, while signature settings carry it
                // inside ESealData. For any other type dateData stays null and nothing happens.
                CDtStampAnnotationSettings stampSettings = i_annotationSettings as CDtStampAnnotationSettings;

                if (stampSettings != null)
                {
                    dateData = stampSettings.DateData;
                }
                else
                {
                    CDtSignatureAnnotationSettings signSettings = i_annotationSettings as CDtSignatureAnnotationSettings;
                    if (signSettings != null)
                    {
                        // Reads through ESealData, so signature settings reaching here must have
                        // e-seal data set.
                        dateData = signSettings.ESealData.DateData;
                    }
                }

                if (dateData != null)
                {
                    // The dialog is owned by the given window and positioned relative to it before
                    // it is shown.
                    CDtDateSettingsDialog dialog = new CDtDateSettingsDialog();
                    dialog.Owner = i_ownerWindow;
                    CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, i_ownerWindow);
                    // The dialog edits a clone, so the original dateData stays unchanged and
                    // serves as the baseline for the change flags.
                    dialog.Data = dateData.Clone();
                    dialog.DateFormatManager = this.AnnotationStatusViewModel.DateFormatManager;
                    bool? ret = dialog.ShowDialog();
                    // Logs the dialog type and its nullable result, including cancellation.
                    CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", ret);

                    if (ret == true)
                    {
                        // Only an explicit false means a non-fixed time. Then both Date and Time
                        // are set to the current moment before comparing, so in practice the Time
                        // flag comes up unless the stored time of day matches exactly. A null
                        // IsFixedTime keeps the dialog's values.
                        if (dialog.Data.IsFixedTime == false)
                        {
                            dialog.Data.Date = DateTime.Now;
                            dialog.Data.Time = DateTime.Now;
                        }

                        // Flags are computed after the current-time stamping, so they reflect what
                        // will really be stored.
                        CDtPropertyUpdateSettingsData update = new CDtPropertyUpdateSettingsData(
                            checkUpdatedDateSettings(dateData, dialog.Data),
                            dialog.Data);
                        CDtSetPropertyDataResult result = this.SetAnnotationPropertyData(update, DtAnnotationPropertyTypes.DateData);
                        if (result != null)
                        {
                            // No local field mirrors date data, so SettleChanging gets neither
                            // setter nor previous value.
                            result.SettleChanging<object>(null, null);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        ///  スタンプの編集を行います.
        /// </summary>
        /// <param name="i_signatureAnnotationSettings">印影設定</param>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        internal void EditSignature(CDtSignatureAnnotationSettings i_signatureAnnotationSettings, Window i_ownerWindow)
        {
            // Declared outside the try so the finally block can dispose it even if setup or
            // ShowDialog throws.
            CDtEditingSignatureDialog dialog = null;

            try
            {
                // Logs entry with both arguments; the end is logged in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_signatureAnnotationSettings, i_ownerWindow);

                // Signature editing is offered only in the temporary-signature insert mode and
                // with non-null settings; in every other case the method only logs.
                if (this.AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertTemporarySignature
                    && i_signatureAnnotationSettings != null)
                {
                    // The dialog gets the temporary folder and the date format manager before
                    // Initialize runs.
                    dialog = new CDtEditingSignatureDialog(this.AnnotationStatusViewModel.Common.TemporaryPath);
                    dialog.DateFormatManager = this.AnnotationStatusViewModel.DateFormatManager;
                    dialog.Initialize();
                    CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, i_ownerWindow);
                    
                    // 編集する前にESeal名を保持しておく
                    String eSealName = i_signatureAnnotationSettings.ESealData.Name;

                    // ESealDataを複製して編集ダイアログに渡す
                    CDtESealData eSealData = i_signatureAnnotationSettings.ESealData.Clone() as CDtESealData;
                    // The same cloned e-seal data is both assigned to the dialog and passed to
                    // PrepareSignatureEdit, so the dialog edits this clone and not the
                    // annotation's own data.
                    dialog.ESealData = eSealData;
                    
                    dialog.PrepareSignatureEdit(eSealData);
                    dialog.Title = Application.Current.TryFindResource("DialogTitleForSignatureEdit") as string;
                    // Logs the dialog type and its nullable result; only an explicit true applies
                    // the edit.
                    bool? ret = dialog.ShowDialog();
                    CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", ret);
                    
                    if (ret == true)
                    {
                        // 変更後のESealDataを変更前のアノテーション設定のESealDataに戻し、ESealNameも元に戻して反映する
                        i_signatureAnnotationSettings.ESealData = eSealData;
                        i_signatureAnnotationSettings.ESealData.Name = eSealName;
                        // The edited clone replaces ESealData and its name is reset to the value
                        // captured before editing, so a rename made in the dialog is dropped. The
                        // whole settings object then goes straight to AnnotationEdit, with no
                        // change flags and no SettleChanging step.
                        this.AnnotationStatusViewModel.AnnotationEdit.SetAnnotationPropertyData(i_signatureAnnotationSettings, DtAnnotationPropertyTypes.SignatureSettings);
                    }
                }
            }
            finally
            {
                // Disposes the dialog on every path, including when it was never created because
                // the mode or argument check failed.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  テキストスタンプの編集を行います.
        /// </summary>
        /// <param name="i_textStampSettings">テキストスタンプ設定</param>
        internal void ResetTextStampSetting(CDtTextStampAnnotationSettings i_textStampSettings)
        {
            try
            {
                // Uses a fixed method name for logging, unlike the reflection-based names used
                // elsewhere.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtStampPropertyViewModel.ResetTextStampSetting", "Argument1 = {0}", i_textStampSettings);

                if (i_textStampSettings != null)
                {
                    // The reset is built on a clone so the caller's settings stay untouched and
                    // can serve as the baseline for the change flags.
                    CDtTextStampAnnotationSettings resetSetting = i_textStampSettings.Clone();
                    
                    // RemoveStampData is called with the stamp ID and the temporary folder, and
                    // its return value is passed to ReflectTextStampData with the clone as the
                    // target, so the stored stamp data for that ID is applied to the clone.
                    CDtUserStampDataUtility.ReflectTextStampData(CDtUserStampDataUtility.RemoveStampData(resetSetting.StampID, this.AnnotationStatusViewModel.Common.TemporaryPath), false, this.AnnotationStatusViewModel.Common.TemporaryPath, resetSetting);

                    // Applies the default font name to the reset clone after the stamp data has
                    // been applied.
                    CDtUserStampDataUtility.ReflectTextStampDefaultFontName(resetSetting);

                    // Flags compare the caller's settings with the reset clone, so only properties
                    // the reset really changed are marked.
                    CDtPropertyUpdateSettingsData update = new CDtPropertyUpdateSettingsData(
                                                                checkUpdatedTextStampSettings(i_textStampSettings, resetSetting), 
                                                                resetSetting);
                    CDtSetPropertyDataResult result = this.SetAnnotationPropertyData(update, DtAnnotationPropertyTypes.TextStampSettings);
                    if (result != null)
                    {
                        // Nothing local mirrors text-stamp settings, so SettleChanging gets
                        // neither setter nor previous value.
                        result.SettleChanging<object>(null, null);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtStampPropertyViewModel.ResetTextStampSetting");
            }
        }

        /// <summary>
        ///  スタンプの編集を行います.
        /// </summary>
        /// <param name="i_imageStampSetting">スタンプ設定</param>
        internal void ResetImageStampSetting(CDtImageAnnotationSettings i_imageStampSetting)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtStampPropertyViewModel.ResetImageStampSetting", "Argument1 = {0}", i_imageStampSetting);

                if (i_imageStampSetting != null)
                {
                    // Unlike the text-stamp reset, this works on the passed settings object in
                    // place with no clone. The stored data for the stamp ID is applied to it, with
                    // the two boolean arguments set to true and false.
                    CDtUserStampDataUtility.ReflectImageStampData(CDtUserStampDataUtility.RemoveStampData(i_imageStampSetting.StampID, this.AnnotationStatusViewModel.Common.TemporaryPath), true, false, this.AnnotationStatusViewModel.Common.TemporaryPath, i_imageStampSetting);

                    // Sends the whole settings object under ImageStampReset without change flags;
                    // the receiver gets the reset state as a whole.
                    CDtSetPropertyDataResult result = this.SetAnnotationPropertyData(i_imageStampSetting, DtAnnotationPropertyTypes.ImageStampReset);
                    if (result != null)
                    {
                        result.SettleChanging<object>(null, null);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtStampPropertyViewModel.ResetImageStampSetting");
            }
        }

        /// <summary>
        ///  印影のリセットを行います.
        /// </summary>
        /// <param name="i_signatureAnnotationSettings">印影設定</param>
        internal void ResetSignatureSetting(CDtSignatureAnnotationSettings i_signatureAnnotationSettings)
        {
            try
            {
                // The log label names signatureResetExecute rather than this method, for both the
                // start and end entries.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtStampPropertyViewModel.signatureResetExecute", "Argument1 = {0}", i_signatureAnnotationSettings);

                if (i_signatureAnnotationSettings != null)
                {
                    // The lookup ID is the e-seal's own ID, unless the data is impression data, in
                    // which case its BaseID is used.
                    string eSealID = i_signatureAnnotationSettings.ESealData.ESealID;

                    CDtESealImpressionData impress = i_signatureAnnotationSettings.ESealData as CDtESealImpressionData;
                    if (impress != null)
                    {
                        eSealID = impress.BaseID;
                    }

                    // With no usable ID the e-seal is not reloaded, but the settings are still
                    // sent below as they are.
                    if (!string.IsNullOrEmpty(eSealID))
                    {
                        // 初期値に戻すと同時に、署名の印影作成も行う
                        bool isWarrant = i_signatureAnnotationSettings.IsWarrant;
                        // The control must be initialized with the temporary folder before
                        // GetESealData uses it.
                        CDtESealControl eSealControl = new CDtESealControl();
                        eSealControl.Initialize(this.AnnotationStatusViewModel.Common.TemporaryPath);
                        Tuple<CDtESealData, CDtESealImpressionData> eSealData;
                        // Only the first tuple item is used here; the impression data in the
                        // second item is ignored.
                        eSealData = CDtImageDataUtility.GetESealData(eSealControl, eSealID, false, isWarrant);
                        // When no e-seal data is found, the settings keep their current e-seal.
                        if (eSealData.Item1 != null)
                        {
                            i_signatureAnnotationSettings.ESealData = eSealData.Item1;
                            // An empty Win32 font name is filled from the SignatureDefaultFont
                            // resource, and the same string is written to both font fields.
                            // FindResource throws when that key is missing.
                            if (string.IsNullOrEmpty(i_signatureAnnotationSettings.ESealData.Win32FontFamilyString))
                            {
                                string loadFontFamilyString = Application.Current.FindResource("SignatureDefaultFont") as string;
                                i_signatureAnnotationSettings.ESealData.Win32FontFamilyString = loadFontFamilyString;
                                i_signatureAnnotationSettings.ESealData.FontFamilyString = loadFontFamilyString;
                            }
                        }
                    }

                    // Always sent, whether or not the e-seal was reloaded, so the annotation gets
                    // the current settings in every non-null case.
                    this.AnnotationStatusViewModel.AnnotationEdit.SetAnnotationPropertyData(
                        i_signatureAnnotationSettings,
                        DtAnnotationPropertyTypes.SignatureSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtStampPropertyViewModel.signatureResetExecute");
            }
        }

        /// <summary>
        ///  日付スタンププレビューの作成します.
        /// </summary>
        /// <param name="i_stampAnnotationSettings">スタンプアノテーション設定</param>
        /// <param name="i_textPropertySettings">テキストプロパティ</param>
        /// <param name="i_parentElementWidth">親Width</param>
        /// <param name="i_parentElementHeight">親Height</param>
        /// <returns>プレビュー</returns>
        internal static UIElement CreateDateStampPreview(CDtStampAnnotationSettings i_stampAnnotationSettings, CDtTextPropertySettings i_textPropertySettings, double i_parentElementWidth, double i_parentElementHeight)
        {
            // Takes the text and line spacing of the first block, plus the shape line color and
            // opacity. Settings must be non-null and hold at least one block.
            return CDtAnnotationDrawer.GetStampAnnotationUIElement(
                i_stampAnnotationSettings.BlockSettingList[0].Text,
                i_stampAnnotationSettings.ShapeSettings.LineColor,
                i_stampAnnotationSettings.ColorOpacity,
                i_textPropertySettings,
                i_parentElementWidth,
                i_parentElementHeight,
                i_stampAnnotationSettings.BlockSettingList[0].LineSpacing);
        }

        /// <summary>
        ///  テキストスタンププレビューの作成します.
        /// </summary>
        /// <param name="i_textStampAnnotationSettings">テキストスタンプアノテーション設定</param>
        /// <param name="i_parentElementWidth">親Width</param>
        /// <param name="i_parentElementHeight">親Height</param>
        /// <returns>プレビュー</returns>
        internal static UIElement CreateTextStampPreview(CDtTextStampAnnotationSettings i_textStampAnnotationSettings, double i_parentElementWidth, double i_parentElementHeight)
        {
            // Stays null for null settings, which the caller receives as no preview.
            UIElement result = null;

            if (i_textStampAnnotationSettings != null)
            {
                // Every annotation type except VerticalTextStampV410 uses the horizontal drawer.
                if (i_textStampAnnotationSettings.AnnotationType != AnnotationTypes.VerticalTextStampV410)
                {
                    DtTextStampSizings textStampSizing = DtTextStampSizings.SpecifiedFontSize;
                    // The outer box size is used only when both width and height are non-zero;
                    // otherwise font size drives layout. A 120 by 0 box gives SpecifiedFontSize.
                    // NaN compares unequal to zero, so a NaN box counts as outer size.
                    if (i_textStampAnnotationSettings.BoxSize.Width != 0d &&
                        i_textStampAnnotationSettings.BoxSize.Height != 0d)
                    {
                        textStampSizing = DtTextStampSizings.SpecifiedOuterSize;
                    }

                    result = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(
                        CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(i_textStampAnnotationSettings,
                                                                                     textStampSizing,
                                                                                     i_parentElementWidth,
                                                                                     i_parentElementHeight));
                }
                else
                {
                    DtTextStampSizings textStampSizing = DtTextStampSizings.SpecifiedFontSize;
                    if (i_textStampAnnotationSettings.BoxSize.Width != 0d &&
                        i_textStampAnnotationSettings.BoxSize.Height != 0d)
                    {
                        textStampSizing = DtTextStampSizings.SpecifiedOuterSize;
                    }

                    // The same true/true pair that CreateVerticalStampPreview passes, so the
                    // synchronous and asynchronous vertical previews are built from identical
                    // arguments.
                    bool keepMarginOf90and270 = true;
                    bool swap = true;
                    result = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(
                        CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(i_textStampAnnotationSettings,
                                                                                             textStampSizing,
                                                                                             i_parentElementWidth,
                                                                                             i_parentElementHeight, keepMarginOf90and270, swap));
                }
            }
            return result;
        }

        /// <summary>
        ///  縦書きテキストスタンププレビューの作成します.
        /// </summary>
        /// <param name="i_textStampAnnotationSettings">テキストスタンプアノテーション設定</param>
        /// <param name="i_parentElementWidth">親Width</param>
        /// <param name="i_parentElementHeight">親Height</param>
        /// <param name="i_callback">コールバック関数</param>
        internal void CreateVerticalStampPreview(CDtTextStampAnnotationSettings i_textStampAnnotationSettings, double i_parentElementWidth, double i_parentElementHeight, Action<UIElement> i_callback)
        {
            // Same sizing rule as the synchronous preview. Unlike it, this method has no null
            // check on the settings.
            DtTextStampSizings textStampSizing = DtTextStampSizings.SpecifiedFontSize;
            if (i_textStampAnnotationSettings.BoxSize.Width != 0d &&
                i_textStampAnnotationSettings.BoxSize.Height != 0d)
            {
                textStampSizing = DtTextStampSizings.SpecifiedOuterSize;
            }

            bool keepMarginOf90and270 = true;
            bool swap = true;

            CDtVerticalTextStampAnnotationDrawArgs args =
                CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(
                    i_textStampAnnotationSettings,
                    textStampSizing,
                    i_parentElementWidth,
                    i_parentElementHeight,
                    keepMarginOf90and270, swap);
            
            // Frozen brushes are read-only and can be read from threads other than the one that
            // created them, which the asynchronous preview run relies on. Freeze throws for a
            // brush that cannot be frozen.
            args.TextStampDrawingInfo.ShapeSettings.FillColor.Freeze();
            args.TextStampDrawingInfo.ShapeSettings.LineColor.Freeze();

            foreach (CDtStampBlockDrawingInfo info in args.TextStampDrawingInfo.BlockInfoList)
            {
                // Each block's font color is frozen as well, for the same cross-thread use.
                info.TextProperty.FontColor.Freeze();
            }

            // The manager is created once, bound to the calling thread's dispatcher and to the
            // callback from this first call. Later calls reuse it, so a different callback passed
            // later is not used.
            if (this.m_previewManager == null)
            {
                Dispatcher currentDispatcher = Dispatcher.CurrentDispatcher;
                this.m_previewManager = new CDtVerticalTextStampPreviewTaskManager(currentDispatcher, i_callback, this.AnnotationStatusViewModel);
            }

            // Starts the asynchronous preview; the result is delivered through the callback held
            // by the manager, not returned here.
            this.m_previewManager.RunUpdateVerticalStampPreviewAsync(args);
        }

        /// <summary>
        ///  プレビュー作成処理のキャンセルします.
        /// </summary>
        internal void CancelUpdatePreviewAsync()
        {
            // Does nothing when no vertical preview has ever been requested.
            if (this.m_previewManager != null)
            {
                this.m_previewManager.Cancel();
            }
        }

        /// <summary>
        /// 更新情報チェック（テキストスタンプ）
        /// </summary>
        /// <param name="i_baseData">更新前数値</param>
        /// <param name="i_changedData">更新後数値</param>
        /// <returns>更新情報</returns>
        private static CDtUpdatedStampPropertyType checkUpdatedTextStampSettings(CDtTextStampAnnotationSettings i_baseData, CDtTextStampAnnotationSettings i_changedData)
        {
            CDtUpdatedStampPropertyType result = null;

            try
            {
                // The log label repeats the method name twice; start and end use the same form.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name + "." + MethodBase.GetCurrentMethod().Name, "i_baseData: {0}, i_changedData: {1}", i_baseData, i_changedData);
                DtUpdateTextStampSettingsFlags allFlags = DtUpdateTextStampSettingsFlags.None;
                IList<DtUpdateTextStampBlockSettingsFlags> blockFlagsList = new List<DtUpdateTextStampBlockSettingsFlags>();

                // ブロック数の項目で対応
                int count = Math.Max(i_baseData.BlockSettingList.Count, i_changedData.BlockSettingList.Count);
                // Walks up to the larger block count and pairs blocks by index; a block missing on
                // one side is compared as null. With three base blocks and two changed ones, the
                // third is checked against null, and the list always holds one flag entry per
                // index.
                for (int blockIndex = 0; blockIndex < count; blockIndex++)
                {
                    CDtStampBlockSetting baseBlock = null;
                    if (blockIndex < i_baseData.BlockSettingList.Count)
                    {
                        baseBlock = i_baseData.BlockSettingList[blockIndex];
                    }
                    
                    CDtStampBlockSetting changeBlock = null;
                    if (blockIndex < i_changedData.BlockSettingList.Count)
                    {
                        changeBlock = i_changedData.BlockSettingList[blockIndex];
                    }

                    DtUpdateTextStampBlockSettingsFlags checkBlockFlags = checkUpdatedStampBlockSettings(baseBlock, changeBlock);
                    blockFlagsList.Add(checkBlockFlags);
                }

                // スタンプ線色チェック
                if (i_changedData.ShapeSettings.LineColor != null)
                {
                    // A null changed line color never raises the flag; a color that appears where
                    // the base had none always does.
                    if (i_baseData.ShapeSettings.LineColor == null)
                    {
                        allFlags = allFlags | DtUpdateTextStampSettingsFlags.BaseColor;
                    }
                    else if (!Color.Equals(i_changedData.ShapeSettings.LineColor.Color, i_baseData.ShapeSettings.LineColor.Color)
                             && !object.Equals(i_changedData.ShapeSettings.LineColor, i_baseData.ShapeSettings.LineColor))
                    {
                        // Raised only when the Color values differ and the brushes are not equal
                        // as objects, so two different brushes with the same color count as
                        // unchanged.
                        allFlags = allFlags | DtUpdateTextStampSettingsFlags.BaseColor;
                    }
                }

                // 外接枠の設定チェック
                if ((int)i_changedData.StampBoxType != int.MaxValue)
                {
                    // A box type whose integer value is int.MaxValue is never compared, so it
                    // raises no flag.
                    if (!i_changedData.StampBoxType.Equals(i_baseData.StampBoxType))
                    {
                        allFlags = allFlags | DtUpdateTextStampSettingsFlags.BoxType;
                    }
                }

                // スタンプ背景色チェック
                if (!i_changedData.ColorTransparent.Equals(i_baseData.ColorTransparent))
                {
                    // Any difference in ColorTransparent, checked with Equals, raises the
                    // transparency flag.
                    allFlags = allFlags | DtUpdateTextStampSettingsFlags.Transparency;
                }

                // 枠のサイズチェック
                if (!double.IsNaN(i_baseData.BoxSize.Width))
                {
                    if (!double.IsNaN(i_changedData.BoxSize.Width))
                    {
                        // Width is compared only when both sides are numbers, using
                        // PointNearlyEquals with a tolerance argument of 0.1 rather than exact
                        // equality; a NaN on either side skips the check.
                        if (!CDtStampDialogUtility.PointNearlyEquals(i_baseData.BoxSize.Width, i_changedData.BoxSize.Width, 0.1))
                        {
                            allFlags = allFlags | DtUpdateTextStampSettingsFlags.BoxWidth;
                        }
                    }
                }

                if (!double.IsNaN(i_baseData.BoxSize.Height))
                {
                    if (!double.IsNaN(i_changedData.BoxSize.Height))
                    {
                        // Height follows the same rule as width: both sides must be numbers and
                        // the comparison uses the 0.1 tolerance.
                        if (!CDtStampDialogUtility.PointNearlyEquals(i_baseData.BoxSize.Height, i_changedData.BoxSize.Height, 0.1))
                        {
                            allFlags = allFlags | DtUpdateTextStampSettingsFlags.BoxHeight;
                        }
                    }
                }

                // 余白の設定チェック
                if (!double.IsNaN(i_changedData.PaddingLeftRight))
                {
                    // For padding only the changed value is tested for NaN before the tolerance
                    // comparison with the base value.
                    if (!CDtStampDialogUtility.PointNearlyEquals(i_changedData.PaddingLeftRight, i_baseData.PaddingLeftRight, 0.1))
                    {
                        allFlags = allFlags | DtUpdateTextStampSettingsFlags.PaddingLeftRight;
                    }
                }

                if (!double.IsNaN(i_changedData.PaddingTopBottom))
                {
                    if (!CDtStampDialogUtility.PointNearlyEquals(i_changedData.PaddingTopBottom, i_baseData.PaddingTopBottom, 0.1))
                    {
                        allFlags = allFlags | DtUpdateTextStampSettingsFlags.PaddingTopBottom;
                    }
                }
                
                // 日時
                DtUpdateDateSettingsFlags dateFlags = DtUpdateDateSettingsFlags.None;
                // Both settings must carry DateData, since checkUpdatedDateSettings reads members
                // of each without a null check. The date flags are then folded into the text-stamp
                // flags.
                dateFlags = checkUpdatedDateSettings(i_baseData.DateData, i_changedData.DateData);
                allFlags = allFlags | toTextStampSettingsFlagsFromDateSettingsFlags(dateFlags);
                // The result is assigned only at the end, so if an earlier check throws, the
                // finally block logs a null return value.
                result = new CDtUpdatedStampPropertyType(allFlags, blockFlagsList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 更新情報チェック（スタンプブロック）
        /// </summary>
        /// <param name="i_baseBlockSettings">更新前スタンプブロック</param>
        /// <param name="i_checkedBlockSettings">更新後スタンプブロック</param>
        /// <returns>更新情報</returns>
        private static DtUpdateTextStampBlockSettingsFlags checkUpdatedStampBlockSettings(CDtStampBlockSetting i_baseBlockSettings, CDtStampBlockSetting i_checkedBlockSettings)
        {
            // Starts empty, so a pair with no detectable difference returns None.
            DtUpdateTextStampBlockSettingsFlags resultFlag = DtUpdateTextStampBlockSettingsFlags.None;

            // A block that exists only in the changed settings marks everything when it is in use;
            // an added block that is not in use marks nothing, and two null blocks also give None.
            if (i_baseBlockSettings == null)
            {
                if (i_checkedBlockSettings != null)
                {
                    if (i_checkedBlockSettings.IsUse.Value == true)
                    {
                        resultFlag = DtUpdateTextStampBlockSettingsFlags.All;
                    }
                }
            }
            else
            {
                // ブロック.IsUseチェック
                if (i_baseBlockSettings.IsUse.HasValue == true)
                {
                    // A base block in use that is removed, or explicitly switched off, marks only
                    // IsUse; one still in use is checked property by property.
                    if (i_baseBlockSettings.IsUse.Value == true)
                    {
                        if (i_checkedBlockSettings == null ||
                            i_checkedBlockSettings.IsUse.Value == false)
                        {
                            resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsUse;
                        }
                        else
                        {
                            resultFlag = resultFlag | checkUpdatedStampBlockDetailSettings(i_baseBlockSettings, i_checkedBlockSettings);
                        }
                    }
                    else if (i_checkedBlockSettings != null)
                    {
                        // A base block that was off and is switched on marks IsUse. Its details
                        // are compared whether or not it was switched on. For example, turning a
                        // block on and editing its text gives IsUse plus Text.
                        if (i_checkedBlockSettings.IsUse.Value == true)
                        {
                            resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsUse;
                        }

                        resultFlag = resultFlag | checkUpdatedStampBlockDetailSettings(i_baseBlockSettings, i_checkedBlockSettings);
                    }
                }
                else
                {
                    // A base block with no IsUse value marks IsUse whenever the changed block is
                    // missing or has a value. Details are compared only when a changed block
                    // exists.
                    if (i_checkedBlockSettings == null ||
                        i_checkedBlockSettings.IsUse.HasValue)
                    {
                        resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsUse;
                    }

                    if (i_checkedBlockSettings != null)
                    {
                        resultFlag = resultFlag | checkUpdatedStampBlockDetailSettings(i_baseBlockSettings, i_checkedBlockSettings);
                    }
                }
            }

            return resultFlag;
        }

        /// <summary>
        /// 更新情報チェック（スタンプブロック細目判定）
        /// </summary>
        /// <param name="i_baseBlockSettings">更新前スタンプブロック</param>
        /// <param name="i_checkedBlockSettings">更新後スタンプブロック</param>
        /// <returns>更新スタンプブロック情報</returns>
        private static DtUpdateTextStampBlockSettingsFlags checkUpdatedStampBlockDetailSettings(CDtStampBlockSetting i_baseBlockSettings, CDtStampBlockSetting i_checkedBlockSettings)
        {
            DtUpdateTextStampBlockSettingsFlags resultFlag = DtUpdateTextStampBlockSettingsFlags.None;

            //ブロック.Textチェック
            if (isUpdatedStampText(i_baseBlockSettings, i_checkedBlockSettings))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.Text;
            }

            // ブロック.フォント名チェック
            if (!string.IsNullOrEmpty(i_checkedBlockSettings.TextProperty.FontName))
            {
                // An empty or null font name in the changed block means it is not compared, so it
                // never raises FontName. Otherwise the comparison is exact and case-sensitive.
                if (!i_checkedBlockSettings.TextProperty.FontName.Equals(i_baseBlockSettings.TextProperty.FontName))
                {
                    resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.FontName;
                }
            }

            // ブロック.フォントサイズチェック
            if (i_checkedBlockSettings.TextProperty.FontSize != -1)
            {
                // A font size of -1 in the changed block is skipped; any other value is compared
                // exactly with the base size.
                if (!i_checkedBlockSettings.TextProperty.FontSize.Equals(i_baseBlockSettings.TextProperty.FontSize))
                {
                    resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.FontSize;
                }
            }

            // ブロック.フォント色チェック
            if (i_checkedBlockSettings.TextProperty.FontColor != null)
            {
                // Font color uses the same rule as the stamp line color: a color appearing where
                // none was counts, and two brushes differ only when both their Color and the
                // objects differ.
                if (i_baseBlockSettings.TextProperty.FontColor == null)
                {
                    resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.FontColor;
                }
                else if (!Color.Equals(i_checkedBlockSettings.TextProperty.FontColor.Color, i_baseBlockSettings.TextProperty.FontColor.Color)
                         && !object.Equals(i_checkedBlockSettings.TextProperty.FontColor, i_baseBlockSettings.TextProperty.FontColor))
                {
                    resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.FontColor;
                }
            }

            // ブロック.フォント太字チェック
            if (!i_checkedBlockSettings.TextProperty.IsBold.Equals(i_baseBlockSettings.TextProperty.IsBold))
            {
                // Bold, italic, underline, strikethrough, alignment and line spacing are compared
                // with Equals and have no skip value, so unlike font name and size any difference
                // here raises its flag.
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsBold;
            }

            // ブロック.フォント斜体チェック
            if (!i_checkedBlockSettings.TextProperty.IsItalic.Equals(i_baseBlockSettings.TextProperty.IsItalic))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsItalic;
            }

            // ブロック.フォント下線チェック
            if (!i_checkedBlockSettings.TextProperty.IsUnderline.Equals(i_baseBlockSettings.TextProperty.IsUnderline))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsUnderline;
            }

            // ブロック.フォント取消線チェック
            if (!i_checkedBlockSettings.TextProperty.IsStrikethrough.Equals(i_baseBlockSettings.TextProperty.IsStrikethrough))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.IsStrikethrough;
            }

            // ブロック.テキスト整列チェック
            if (!i_checkedBlockSettings.TextAlignment.Equals(i_baseBlockSettings.TextAlignment))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.TextAlignment;
            }

            //ブロック.行間チェック
            if (!i_checkedBlockSettings.LineSpacing.Equals(i_baseBlockSettings.LineSpacing))
            {
                resultFlag = resultFlag | DtUpdateTextStampBlockSettingsFlags.LineSpacing;
            }

            return resultFlag;
        }

        /// <summary>
        /// 更新ブロック情報判定（テキストスタンプ）
        /// </summary>
        /// <param name="i_baseBlockSetting">更新前スタンプブロック</param>
        /// <param name="i_changedBlockSettng">更新後スタンプブロック</param>
        /// <returns>更新情報のテキスト有無</returns>
        private static bool isUpdatedStampText(CDtStampBlockSetting i_baseBlockSetting, CDtStampBlockSetting i_changedBlockSettng)
        {
            bool changed = false;

            // A changed block with no IsUse value never counts as a text change.
            if (i_changedBlockSettng.IsUse.HasValue == true)
            {
                if (!i_baseBlockSetting.IsUse.HasValue)
                {
                    // A base block with no IsUse value against a changed block that has one always
                    // counts as changed.
                    changed = true;
                }
                else if (i_baseBlockSetting.IsUse.Value == true || i_changedBlockSettng.IsUse.Value == true)
                {
                    // When both blocks are off, the test above fails and the text is ignored. A
                    // block switched on counts as changed when it is a Date block, or when its
                    // text is non-empty. For example, switching on a text block with empty text
                    // gives false.
                    if (i_baseBlockSetting.IsUse.Value == false && i_changedBlockSettng.IsUse.Value == true)
                    {
                        // 日付スタンプの場合は、日付が変わる事はないので比較不要
                        if (i_changedBlockSettng.BlockType == DtBlockType.Date)
                        {
                            changed = true;
                        }
                        else if (!string.IsNullOrEmpty(i_changedBlockSettng.Text))
                        {
                            changed = true;
                        }
                    }
                    else if (i_baseBlockSetting.IsUse.Value == true && i_changedBlockSettng.IsUse.Value == false)
                    {
                        // A block switched from on to off always counts as a text change.
                        changed = true;
                    }
                    else if (!string.Equals(i_baseBlockSetting.Text, i_changedBlockSettng.Text))
                    {
                        // Both blocks are in use here, so the texts are compared with
                        // string.Equals, which is ordinal and allows nulls.
                        changed = true;
                    }
                }
            }
            
            // The result is false unless one of the cases above matched.
            return changed;
        }

        /// <summary>
        /// 更新情報チェック（日時）
        /// </summary>
        /// <param name="i_baseData">更新前日時</param>
        /// <param name="i_changedData">更新後日時</param>
        /// <returns>更新情報</returns>
        private static DtUpdateDateSettingsFlags checkUpdatedDateSettings(CDtDateSettingsData i_baseData, CDtDateSettingsData i_changedData)
        {
            DtUpdateDateSettingsFlags result = DtUpdateDateSettingsFlags.None;

            try
            {
                // Logs both arguments; the resulting flags are logged in finally.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_baseData, i_changedData);

                // 日付/時間設定
                if (i_changedData.IsFixedTime != null 
                    && !i_changedData.IsFixedTime.Value.Equals(i_baseData.IsFixedTime))
                {
                    // A null changed IsFixedTime is skipped. Otherwise the bool is compared with
                    // the boxed base value, so a base of null against a changed true or false
                    // raises the flag.
                    result |= DtUpdateDateSettingsFlags.IsFixedTime;
                }

                // 日付
                if (i_changedData.Date != null
                    && (i_baseData.Date == null
                        || !i_changedData.Date.Value.Date.Equals(i_baseData.Date.Value.Date)))
                {
                    // Only the calendar day is compared: the same day at another clock time raises
                    // no Date flag. A date where the base had none does.
                    result |= DtUpdateDateSettingsFlags.Date;
                }

                // 時刻
                if (i_changedData.Time != null 
                    && (i_baseData.Time == null
                        || !i_changedData.Time.Value.TimeOfDay.Equals(i_baseData.Time.Value.TimeOfDay)))
                {
                    // Only the time of day is compared: the same clock time on another day raises
                    // no Time flag.
                    result |= DtUpdateDateSettingsFlags.Time;
                }

                // 表示形式
                if (!string.IsNullOrEmpty(i_changedData.DateFormat)
                    && !i_changedData.DateFormat.Equals(i_baseData.DateFormat))
                {
                    // An empty or null changed format is skipped; otherwise the comparison is
                    // exact and case-sensitive.
                    result |= DtUpdateDateSettingsFlags.DateFormat;
                }

                // 午前/午後表記
                if (i_changedData.AMDesignator != null && i_changedData.PMDesignator != null)
                {
                    if (!i_changedData.AMDesignator.Equals(i_baseData.AMDesignator)
                         || !i_changedData.PMDesignator.Equals(i_baseData.PMDesignator))
                    {
                        // Checked only when the changed data has both designators; a difference in
                        // either one raises the single AmPmDesignator flag.
                        result |= DtUpdateDateSettingsFlags.AmPmDesignator;
                    }
                }

                // 暦種別
                if (i_changedData.Calendar != null && (
                     i_baseData.Calendar == null
                     || !string.Equals(i_changedData.CalendarName, i_baseData.CalendarName)
                     || !string.Equals(i_changedData.CalendarType, i_baseData.CalendarType)))
                {
                    // A calendar where the base had none, or a different calendar name or type,
                    // raises the flag. A null changed calendar is never compared.
                    result |= DtUpdateDateSettingsFlags.Calendar;
                }

                // ロケール設定
                if (!string.IsNullOrEmpty(i_changedData.Culture) 
                    && !i_changedData.Culture.Equals(i_baseData.Culture))
                {
                    // An empty or null changed culture is skipped; otherwise the comparison is
                    // exact.
                    result |= DtUpdateDateSettingsFlags.Culture;
                }
            }
            finally
            {
                // The flags are logged even when a comparison throws, in which case the value
                // gathered so far is written.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 更新情報チェック（日時/テキストスタンプ切り替え）
        /// </summary>
        /// <param name="i_dateSettingsPropertyType">更新日時の情報</param>
        /// <returns>更新テキストスタンプ情報</returns>
        private static DtUpdateTextStampSettingsFlags toTextStampSettingsFlagsFromDateSettingsFlags(DtUpdateDateSettingsFlags i_dateSettingsPropertyType)
        {
            DtUpdateTextStampSettingsFlags textStampSettingsFlags = DtUpdateTextStampSettingsFlags.None;

            // Maps each of the seven date flags to the text-stamp flag of the same name one by
            // one. Any other bits in the input are not carried over, and None maps to None.
            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.IsFixedTime) == DtUpdateDateSettingsFlags.IsFixedTime)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.IsFixedTime;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.Date) == DtUpdateDateSettingsFlags.Date)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.Date;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.Time) == DtUpdateDateSettingsFlags.Time)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.Time;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.Calendar) == DtUpdateDateSettingsFlags.Calendar)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.Calendar;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.DateFormat) == DtUpdateDateSettingsFlags.DateFormat)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.DateFormat;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.AmPmDesignator) == DtUpdateDateSettingsFlags.AmPmDesignator)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.AmPmDesignator;
            }

            if ((i_dateSettingsPropertyType & DtUpdateDateSettingsFlags.Culture) == DtUpdateDateSettingsFlags.Culture)
            {
                textStampSettingsFlags = textStampSettingsFlags | DtUpdateTextStampSettingsFlags.Culture;
            }

            // The combined flags are OR-ed into the text-stamp result by
            // checkUpdatedTextStampSettings.
            return textStampSettingsFlags;
        }
    }
}
