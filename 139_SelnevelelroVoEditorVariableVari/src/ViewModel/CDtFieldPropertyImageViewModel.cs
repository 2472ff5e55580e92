/*
 * Holds the image settings of a field's property panel (database field, folder path, horizontal
 * and vertical alignment, stretch mode, info text and its visibility) and raises change
 * notifications for the bound view. Several instances can be combined: MergeVM marks alignment or
 * stretch as mixed when the values differ and blanks a differing folder path. The mixed flags then
 * stop SetFieldPropertyImageVMPropertyToUIField from overwriting those values. SetImageSetting and
 * GetImageSetting translate between the WPF alignment and Stretch enums and the position and
 * magnification enums of a CDtImageSetting. SetFieldPropertyImageVMProperty copies another
 * instance and raises one summary notification when a compared value differed, and IsSameProperty
 * compares two instances. The constructor and each method log their start and end through the
 * editor logger, the end always in a finally block.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;


namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// When a mixed flag is true, the matching alignment or stretch fields still hold this
    /// instance's own values, and those values are not shared by every merged instance.
    /// </summary>
    public class CDtFieldPropertyImageViewModel : CDtViewModelBase
    {
        #region #### 定数 ####
        /// <summary>
        /// Property-name strings passed to NotifyPropertyChanged; FieldPropertyImage, ImageFilePath
        /// and ImageAlignment are raised by methods as summary notifications rather than by one
        /// property setter.
        /// </summary>
        internal const string NOTIFY_FIELD_PROPERTY_IMAGE = "FieldPropertyImage";
        internal const string NOTIFY_IMAGE_FILE_PATH = "ImageFilePath";
        internal const string NOTIFY_IMAGE_FOLDER_PATH = "ImageFolderPath";
        internal const string NOTIFY_IMAGE_STRETCH = "ImageStretch";
        internal const string NOTIFY_MIXED_STRETCH = "IsMixedImageStretch";
        internal const string NOTIFY_IMAGE_ALIGNMENT = "ImageAlignment";
        internal const string NOTIFY_IMAGE_HORIZONTAL_ALIGNMENT = "ImageHorizontalAlignment";
        internal const string NOTIFY_IMAGE_VERTICAL_ALIGNMENT = "ImageVerticalAlignment";
        internal const string NOTIFY_MIXED_ALIGNMENT = "IsMixedImageAlignment";
        internal const string NOTIFY_IMAGE_INFO_TEXT = "ImageInfoText";
        internal const string NOTIFY_IMAGE_INFO_VISIBILITY = "ImageInfoVisibility";
        #endregion

        #region #### フィールド ####
        /// <summary>
        /// Holds an instance built here from a field name, never the object passed in by a caller,
        /// so the caller's field is not referenced.
        /// </summary>
        CDtDBField _imageDBField = null;
        string _imageFolderPath;
        System.Windows.HorizontalAlignment _imageHorizontalAlignment;
        System.Windows.VerticalAlignment _imageVerticalAlignment;
        bool _isMixedImageAlignment;
        Stretch _imageStretch;
        bool _isMixedImageStretch;
        String _ImageInfoText;
        #endregion

        #region #### プロパティ ####
        /// <summary>プロパティ | 画像データベースフィールド  プロパティ</summary>
        public CDtDBField ImageDBField
        {
            get
            {
                return this._imageDBField;
            }
            set
            {
                // Null clears the field; a non-null value replaces it only when the name differs,
                // so a same-named value keeps the existing instance. The setter raises no
                // notification.
                if (value != null)
                {
                    if ((this._imageDBField == null) ||
                        (this._imageDBField.DBFieldName != value.DBFieldName))
                    {
                        // Only the name is taken from value; IsSameProperty also compares
                        // DataType, which comes from whatever this constructor sets.
                        this._imageDBField = new CDtDBField(value.DBFieldName);
                    }
                }
                else
                {
                    this._imageDBField = null;
                }
            }
        }

        /// <summary>プロパティ | 画像格納フォルダパス プロパティ</summary>
        public string ImageFolderPath
        {
            get
            {
                return this._imageFolderPath;
            }
            set
            {
                // Notifies only on a real change. Null is allowed and is what MergeVM writes when
                // merged instances disagree on the folder.
                if (this._imageFolderPath != value)
                {
                    this._imageFolderPath = value;
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_FOLDER_PATH);
                }
            }
        }
        
        /// <summary>プロパティ | 水平位置割り合わせ プロパティ</summary>
        public System.Windows.HorizontalAlignment ImageHorizontalAlignment
        {
            get
            {
                return this._imageHorizontalAlignment;
            }
            set
            {
                // Assigning the value already held does nothing, so it leaves a mixed alignment
                // flag set; SetImageAlignment is the route that also clears it in that case.
                if (this._imageHorizontalAlignment != value)
                {
                    this._imageHorizontalAlignment = value;
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_HORIZONTAL_ALIGNMENT);
                    // Choosing an explicit horizontal value makes the alignment common again, so
                    // the mixed marker is dropped after the value notification.
                    this.IsMixedImageAlignment = false;
                }
            }
        }

        /// <summary>プロパティ | 垂直位置割り合わせ プロパティ</summary>
        public System.Windows.VerticalAlignment ImageVerticalAlignment
        {
            get
            {
                return this._imageVerticalAlignment;
            }
            set
            {
                if (this._imageVerticalAlignment != value)
                {
                    this._imageVerticalAlignment = value;
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_VERTICAL_ALIGNMENT);
                    // Same rule as the horizontal setter: a real change clears the mixed alignment
                    // marker.
                    this.IsMixedImageAlignment = false;
                }
            }
        }

        /// <summary>プロパティ | 混在割り合わせ表示フラグ プロパティ</summary>
        public bool IsMixedImageAlignment
        {
            get
            {
                return this._isMixedImageAlignment;
            }
            set
            {
                if (this._isMixedImageAlignment != value)
                {
                    this._isMixedImageAlignment = value;
                    this.NotifyPropertyChanged(NOTIFY_MIXED_ALIGNMENT);
                }
            }
        }

        /// <summary>プロパティ | 拡大・縮小 プロパティ</summary>
        public Stretch ImageStretch
        {
            get
            {
                return this._imageStretch;
            }
            set
            {
                // Unlike the alignment setters, this also runs when the value is unchanged but
                // stretch is mixed. For example, with Fill held and mixed true, assigning Fill
                // still notifies and clears the mixed flag.
                if ((this._imageStretch != value) || (this._isMixedImageStretch))
                {
                    this._imageStretch = value;
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_STRETCH);
                    // Runs after the value notification, so listeners see the new stretch before
                    // the mixed flag turns false.
                    this.IsMixedImageStretch = false;
                }
            }
        }

        /// <summary>プロパティ | 画像サイズの混在表示フラグ プロパティ</summary>
        public bool IsMixedImageStretch
        {
            get
            {
                return this._isMixedImageStretch;
            }
            set
            {
                if (this._isMixedImageStretch != value)
                {
                    this._isMixedImageStretch = value;
                    this.NotifyPropertyChanged(NOTIFY_MIXED_STRETCH);
                }
            }
        }
        /// <summary>プロパティ | 画像情報テキスト プロパティ</summary>
       public   String ImageInfoText
        {
            get { return this._ImageInfoText; }
            // Notifies on every assignment, even when the text is the same.
            set { this._ImageInfoText = value; this.NotifyPropertyChanged(CDtFieldPropertyImageViewModel.NOTIFY_IMAGE_INFO_TEXT); }
        }
        
       /// <summary>プロパティ | 画像情報テキスト表示領域 プロパティ</summary>
        public System.Windows.Visibility ImageInfoVisibility
        {
            get 
            { 
                return _imageInfoVisibility; 
            }
            set
            {
                // Like ImageInfoText, raises a notification on every assignment without comparing
                // values.
                _imageInfoVisibility = value;
                this.NotifyPropertyChanged(NOTIFY_IMAGE_INFO_VISIBILITY);
            }
        }
        /// <summary>
        /// Starts Collapsed, so the info area is hidden until a caller sets it.
        /// </summary>
        private System.Windows.Visibility _imageInfoVisibility = System.Windows.Visibility.Collapsed;

        #endregion

        #region #### コンストラクタ ####
        /// <summary>コンストラクタ</summary>
        public CDtFieldPropertyImageViewModel()
        {
            try
            {
                // Logging start and end in try/finally pairs them even if initialisation throws.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // メンバ初期化
                this._imageDBField = null;
                this._imageFolderPath = null;
                // Defaults are Center/Center alignment and Fill stretch, neither mixed;
                // GetImageSetting turns these into Center, Center and Stretch.
                this._imageHorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                this._imageVerticalAlignment = System.Windows.VerticalAlignment.Center;
                this._isMixedImageAlignment = false;
                this._imageStretch = Stretch.Fill;
                this._isMixedImageStretch = false;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region #### メソッド ####
        /// <summary>メソッド | ビューモデルを反映する メソッド</summary>
        /// <param name="i_vm">入力ビューモデル</param>
        internal void SetFieldPropertyImageVMProperty(CDtFieldPropertyImageViewModel i_vm)
        {
            try
            {
                // Differences are measured before the copy below, because after the assignments
                // the two instances would always compare equal. ImageDBField is copied but not
                // part of this check, so a change of only the database field raises no summary
                // notification.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Argument1 = {0}", i_vm);
                // 再描画フラグ
                bool updateNotify = false;
                // ビューモデルの差異を見る
                if ((this.ImageFolderPath != i_vm.ImageFolderPath) ||
                    (this.ImageHorizontalAlignment != i_vm.ImageHorizontalAlignment) || (this.ImageVerticalAlignment != i_vm.ImageVerticalAlignment) ||
                    (this.IsMixedImageAlignment != i_vm.IsMixedImageAlignment) ||
                    (this.ImageStretch != i_vm.ImageStretch) || (this.IsMixedImageStretch != i_vm.IsMixedImageStretch))
                {
                    // フィールドプロパティイメージの値の更新有り
                    updateNotify = true;
                }
                // 入力ビューモデルの値を反映する
                ImageDBField = i_vm.ImageDBField;
                // Each assignment notifies its own property only when the value changes, so a copy
                // of identical values is silent.
                this.ImageFolderPath = i_vm.ImageFolderPath;
                // SetImageAlignment clears the mixed alignment flag when it acts, so the input's
                // mixed state must be written after it, as the next line does.
                this.SetImageAlignment(i_vm.ImageHorizontalAlignment, i_vm.ImageVerticalAlignment);
                // Restores the source's mixed alignment state; swapping this with the previous
                // line would lose a true mixed flag.
                this.IsMixedImageAlignment = i_vm.IsMixedImageAlignment;
                // The ImageStretch setter clears the mixed stretch flag, so the source's flag is
                // copied only afterwards.
                this.ImageStretch = i_vm.ImageStretch;
                this.IsMixedImageStretch = i_vm.IsMixedImageStretch;

                // サブクラスのViewModel変化通知
                if (updateNotify)
                {
                    // One aggregate notification for listeners of the whole image panel, raised
                    // after all values are in place.
                    this.NotifyPropertyChanged(NOTIFY_FIELD_PROPERTY_IMAGE);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | プロパティのビューモデル値をフィールドの値になるように更新する メソッド</summary>
        /// <param name="i_vm">編集画面ビューモデル</param>
        internal void SetFieldPropertyImageVMPropertyToUIField(CDtFieldPropertyImageViewModel i_vm)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Argument1 = {0}", i_vm);
                
                // A null folder path in the input means no value, so the current path is kept
                // rather than cleared.
                if (i_vm.ImageFolderPath != null)
                {
                    this.ImageFolderPath = i_vm.ImageFolderPath;
                }
                // Alignment is left untouched while this instance is mixed, so a merged selection
                // keeps its mixed display instead of taking the input's values.
                if (!this.IsMixedImageAlignment)
                {
                    this.SetImageAlignment(i_vm.ImageHorizontalAlignment, i_vm.ImageVerticalAlignment);
                }
                // Same rule for stretch: only a non-mixed value is overwritten.
                if (!this.IsMixedImageStretch)
                {
                    this.ImageStretch = i_vm.ImageStretch;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | プロパティに候補の画像ファイルパス情報を設定する メソッド</summary>
        /// <param name="i_editorDBField">入力編集画面側でのデータベースフィールド</param>
        /// <param name="i_imageFolderPath">入力編集画面側での画像ファイルパス</param>
        internal void SetImageFilePath(Variable.VariableEditor.ViewModel.Data.CDtDBField i_editorDBField, string i_imageFolderPath)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_editorDBField, i_imageFolderPath);
                // 再描画フラグ
                bool updateNotify = false;

                // 物理ファイルのパスを編集画面のビューモデルに反映する
                if (i_editorDBField != null)
                {
                    // The backing field is written directly, bypassing the ImageDBField setter, so
                    // a new instance is built and the notification flag set even when the name is
                    // unchanged.
                    this._imageDBField = new CDtDBField(i_editorDBField.Name);
                    updateNotify = true;
                }
                // Null leaves the path alone; an equal path is skipped so it does not trigger the
                // summary notification.
                if ((i_imageFolderPath != null) && (this.ImageFolderPath != i_imageFolderPath))
                {
                    this.ImageFolderPath = i_imageFolderPath;
                    updateNotify = true;
                }

                // サブクラスのViewModel変化通知
                if (updateNotify)
                {
                    // One summary notification covers both the field and the folder changes.
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_FILE_PATH);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | プロパティに候補の画像割り合わせ情報を設定する メソッド</summary>
        /// <param name="i_horizontal">入力水平位置割り合わせ</param>
        /// <param name="i_vertical">入力垂直位置割り合わせ</param>
        internal void SetImageAlignment(System.Windows.HorizontalAlignment i_horizontal, System.Windows.VerticalAlignment i_vertical)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Argument1 = {0}", i_horizontal, i_vertical);
                // 再描画フラグ
                bool horizontalNotify = false;
                bool verticalNotify = false;

                // 割り合わせを編集画面のビューモデルに反映する
                if (i_horizontal != this.ImageHorizontalAlignment)
                {
                    // Backing fields are written directly so no per-axis notification fires yet;
                    // notifications are raised together below, after the mixed flag is settled.
                    this._imageHorizontalAlignment = i_horizontal;
                    horizontalNotify = true;
                }
                if (i_vertical != this.ImageVerticalAlignment)
                {
                    this._imageVerticalAlignment = i_vertical;
                    verticalNotify = true;
                }
                // Also runs when neither axis changed but alignment was mixed. For example, with
                // Center/Center mixed and input Center/Center, the mixed flag is cleared and only
                // the ImageAlignment notification is raised.
                if (horizontalNotify || verticalNotify || (this.IsMixedImageAlignment))
                {
                    this.IsMixedImageAlignment = false;
                    
                    // サブクラスのViewModel変化通知
                    if (horizontalNotify)
                    {
                        this.NotifyPropertyChanged(NOTIFY_IMAGE_HORIZONTAL_ALIGNMENT);
                    }
                    if (verticalNotify)
                    {
                        this.NotifyPropertyChanged(NOTIFY_IMAGE_VERTICAL_ALIGNMENT);
                    }
                    // Raised last in every path through this block, as a combined signal after any
                    // per-axis notifications.
                    this.NotifyPropertyChanged(NOTIFY_IMAGE_ALIGNMENT);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | プロパティに候補の画像設定情報を設定する メソッド</summary>
        /// <param name="i_imageSetting">入力設定画像情報</param>
        internal void SetImageSetting(CDtImageSetting i_imageSetting)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Argument1 = {0}", i_imageSetting);
                // 物理ファイルのパスを編集画面のビューモデルに反映する
                this.ImageDBField = i_imageSetting.ImageDBField;
                // The field and folder are applied before the enum mapping, so an unmapped
                // position or mode below returns early with these two already changed.
                this.ImageFolderPath = i_imageSetting.ImageFolderPath;

                HorizontalAlignment horizontal;
                switch(i_imageSetting.ImagePositionX)
                {
                    case DtImagePositionX.Left:
                        horizontal = System.Windows.HorizontalAlignment.Left;
                        break;
                    case DtImagePositionX.Center:
                        horizontal = System.Windows.HorizontalAlignment.Center;
                        break;
                    case DtImagePositionX.Right:
                        horizontal = System.Windows.HorizontalAlignment.Right;
                        break;
                    // An unknown horizontal position returns at once, leaving alignment and
                    // stretch at their previous values.
                    default:
                        return;
                }
                VerticalAlignment vertical;
                switch (i_imageSetting.ImagePositionY)
                {
                    case DtImagePositionY.Up:
                        vertical = VerticalAlignment.Top;
                        break;
                    case DtImagePositionY.Center:
                        vertical = VerticalAlignment.Center;
                        break;
                    case DtImagePositionY.Down:
                        vertical = VerticalAlignment.Bottom;
                        break;
                    // An unknown vertical position also returns, so neither axis is applied when
                    // either one is unmapped.
                    default:
                        return;
                }
                // Going through SetImageAlignment also clears a mixed alignment flag, even when
                // the values are unchanged.
                SetImageAlignment(horizontal, vertical);

                switch (i_imageSetting.MagniAndReduc)
                {
                    case DtMagniAndReduc.Zoom:
                        // Zoom maps to Uniform, Stretch to Fill and Clip to None; the setter also
                        // clears mixed stretch.
                        ImageStretch = Stretch.Uniform;
                        break;
                    case DtMagniAndReduc.Stretch:
                        ImageStretch = Stretch.Fill;
                        break;
                    case DtMagniAndReduc.Clip:
                        ImageStretch = Stretch.None;
                        break;
                    // An unknown mode leaves the stretch unchanged; alignment has already been
                    // applied at this point.
                    default:
                        return;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | プロパティから設定する画像設定情報を取得する メソッド</summary>
        /// <returns>出力設定画像情報</returns>
        internal CDtImageSetting GetImageSetting()
        {
            CDtImageSetting returnSetting = null;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // ビューモデルの値を設定画像情報の値に変換する
                DtImagePositionX posiX;
                // Reverse of SetImageSetting. HorizontalAlignment.Stretch has no counterpart and
                // falls back to Center.
                switch (this.ImageHorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        posiX = DtImagePositionX.Left;
                        break;
                    case HorizontalAlignment.Center:
                        posiX = DtImagePositionX.Center;
                        break;
                    case HorizontalAlignment.Right:
                        posiX = DtImagePositionX.Right;
                        break;
                    default:
                        posiX = DtImagePositionX.Center;
                        break;
                }
                DtImagePositionY posiY;
                // VerticalAlignment.Stretch likewise falls back to Center.
                switch (this.ImageVerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        posiY = DtImagePositionY.Up;
                        break;
                    case VerticalAlignment.Center:
                        posiY = DtImagePositionY.Center;
                        break;
                    case VerticalAlignment.Bottom:
                        posiY = DtImagePositionY.Down;
                        break;
                    default:
                        posiY = DtImagePositionY.Center;
                        break;
                }
                DtMagniAndReduc mode;
                // Only Fill, None and Uniform have counterparts; UniformToFill falls to the
                // default Stretch mode. For example, Uniform becomes Zoom, which SetImageSetting
                // turns back into Uniform.
                switch(this.ImageStretch)
                {
                    case Stretch.Fill:
                        mode = DtMagniAndReduc.Stretch;
                        break;
                    case Stretch.None:
                        mode = DtMagniAndReduc.Clip;
                        break;
                    case Stretch.Uniform:
                        mode = DtMagniAndReduc.Zoom;
                        break;
                    default:
                        mode = DtMagniAndReduc.Stretch;
                        break;
                }
                // Mixed flags are not carried over, so a mixed instance exports its own alignment
                // and stretch values.
                returnSetting = new CDtImageSetting(this.ImageDBField, this.ImageFolderPath, posiX, posiY, mode);
                return returnSetting;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Return = {0}", returnSetting);
            }
        }

        /// <summary>メソッド | ビューモデルを統合する メソッド</summary>
        /// <param name="i_vm">入力ビューモデル</param>
        internal void MergeVM(CDtFieldPropertyImageViewModel i_vm)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Argument1 = {0}", i_vm);
                // Disagreeing folder paths become null, which
                // SetFieldPropertyImageVMPropertyToUIField treats as no value to apply.
                if (this.ImageFolderPath != i_vm.ImageFolderPath)
                {
                    this.ImageFolderPath = null;
                }
                // Once mixed, the flag stays true for further merges, and the alignment values
                // stay those of this instance. For example, Left/Top merged with Left/Bottom
                // becomes mixed while keeping Left/Top.
                if (!this.IsMixedImageAlignment)
                {
                    // A difference on either axis is enough to mark the whole alignment as mixed.
                    if ((this.ImageHorizontalAlignment != i_vm.ImageHorizontalAlignment) || (this.ImageVerticalAlignment != i_vm.ImageVerticalAlignment))
                    {
                        this.IsMixedImageAlignment = true;
                    }
                }
                // Stretch follows the same one-way rule: a single differing merge sets mixed, and
                // no merge here clears it.
                if (!this.IsMixedImageStretch)
                {
                    if (this.ImageStretch != i_vm.ImageStretch)
                    {
                        this.IsMixedImageStretch = true;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>メソッド | ビューモデルとプロパティを比較する メソッド</summary>
        /// <param name="i_property">入力編集画面ビューモデル</param>
        internal bool IsSameProperty(CDtFieldPropertyImageViewModel i_property)
        {
            bool returnValue = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                           "Argument1 = {0}", i_property);
                // A null argument counts as different and returns false.
                if (i_property == null)
                {
                    return returnValue;
                }
                
                // ファイルパスの比較
                if ((ImageDBField != null) && (i_property.ImageDBField != null))
                {
                    if ((ImageDBField.DBFieldName == i_property.ImageDBField.DBFieldName) && (ImageDBField.DataType == i_property.ImageDBField.DataType))
                    {
                        returnValue = true;
                    }
                }
                else if ((ImageDBField == null) && (i_property.ImageDBField == null))
                {
                        returnValue = true;
                }
                
                // ビューモデルの差異を見る
                if (returnValue)
                {
                    // The mixed flags are compared as well, so two instances with equal values but
                    // different mixed states are reported as different.
                    if ((this.ImageFolderPath == i_property.ImageFolderPath) &&
                        (this.ImageHorizontalAlignment == i_property.ImageHorizontalAlignment) && (this.ImageVerticalAlignment == i_property.ImageVerticalAlignment) &&
                        (this.IsMixedImageAlignment == i_property.IsMixedImageAlignment) &&
                        (this.ImageStretch == i_property.ImageStretch) && (this.IsMixedImageStretch == i_property.IsMixedImageStretch)
                        )
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                return returnValue;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
        }
        #endregion
    }
}
