/*
 * Displays and edits one image field in the variable editor. The field's image settings move
 * between three places: the shared property panel, this field's own
 * CDtFieldPropertyImageViewModel, and the library field (LibField). A dropped DB field or a change
 * in the panel goes through setAndDisplayImageData or the image handler. From there the setting is
 * copied into the local view model, written to the library only if it differs, and the bitmap and
 * info text are reloaded. Loading runs the other way: SetFieldLibrary copies the library setting
 * into the local view model, then redisplays. Subscriptions to the panel are switched on and off
 * through IsSetPropertyChangedEvent, and the constructor's subscription to EditStatusViewModel is
 * removed in Dispose.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using CDtDBField = Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data.CDtDBField;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// Image-field form of the UI field view model; the constructor marks it with DtFieldKind.Image
    /// and keeps the WPF Image control whose Source it replaces on each redisplay.
    /// </summary>
    public class CDtUIImageFieldViewModel : CDtUIFieldViewModel
    {
        /// <summary>
        /// Image control passed to the constructor; DisplayFieldImage clears and reassigns its
        /// Source, and the field has no setter.
        /// </summary>
        private System.Windows.Controls.Image _imageFrame;

        /// <summary>
        /// This field's own copy of the image settings, separate from the shared panel's
        /// FieldPropertyImageViewModel; panel handlers copy values into this one, and
        /// setImageSettingToLibrary compares it against the library.
        /// </summary>
        private CDtFieldPropertyImageViewModel m_fieldPropertyImageViewModel;

        /// <summary>
        /// Backing store for DragStartPoint; it is written and read only through that property.
        /// </summary>
        private Point m_dragStartPoint;

        public System.Windows.Controls.Image ImageFrame
        {
            get
            {
                return this._imageFrame;
            }
        }

        public CDtFieldPropertyImageViewModel FieldPropertyImageViewModel
        {
            get
            {
                return this.m_fieldPropertyImageViewModel;
            }
        }

        public Point DragStartPoint
        {
            set
            {
                this.m_dragStartPoint = value;
            }
            get
            {
                return this.m_dragStartPoint;
            }
        }

        #region コマンド

        #region KeyDownCommand

        /// <summary>
        /// Created on the first get and then reused, so every binding that reads KeyDownCommand
        /// gets the same command instance.
        /// </summary>
        CDtIntegrateRelayCommand _keyDownCommand;

        /// <summary>
        /// KeyDown仮想イベント実行用のコマンド
        /// </summary>
        public ICommand KeyDownCommand
        {
            get
            {
                if (this._keyDownCommand == null)
                {
                    _keyDownCommand = new CDtIntegrateRelayCommand(keyDownExecute);
                }

                return this._keyDownCommand;
            }
        }

        /// <summary>
        /// Reads the live keyboard state through Keyboard.IsKeyDown instead of inspecting the
        /// parameter, which is only logged; any arrow key held down when the command runs raises
        /// the NOTIFY_KEY_MOVEMENT notification.
        /// </summary>
        private void keyDownExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0}",
                                parameter);

                // Example: with Left held the notification is raised; with only Enter or a letter
                // key down nothing happens.
                if (Keyboard.IsKeyDown(Key.Up) ||
                    Keyboard.IsKeyDown(Key.Down) ||
                    Keyboard.IsKeyDown(Key.Left) ||
                    Keyboard.IsKeyDown(Key.Right))
                {
                    NotifyPropertyChanged(NOTIFY_KEY_MOVEMENT);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion KeyDownCommand

        #region LoadedCommand

        CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// Loaded仮想イベント実行用のコマンド
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (this._loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedExecute);
                }

                return this._loadedCommand;
            }
        }

        /// <summary>
        /// Only the first call that receives a CDtUIImageField while LoadStatus is not yet Loaded
        /// selects the field; later Loaded events fall through until LoadStatus is changed again.
        /// </summary>
        private void loadedExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0}",
                                parameter);

                // Any parameter that is not the image view element, including null, is ignored.
                CDtUIImageField imageField = parameter as CDtUIImageField;
                if (imageField != null && this.LoadStatus != DtLoadStatus.Loaded)
                {
                    // LoadStatus is set before SelectedUIField runs, so a Loaded event raised
                    // again during selection finds the guard closed.
                    this.LoadStatus = DtLoadStatus.Loaded;
                    this.SelectedUIField(imageField);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion LoadedCommand

        #region DropCommand

        CDtIntegrateRelayCommand _dropCommand;
        /// <summary>
        /// Drop仮想イベント実行用のコマンド
        /// </summary>
        public ICommand DropCommand
        {
            get
            {
                if (this._dropCommand == null)
                {
                    _dropCommand = new CDtIntegrateRelayCommand(dropExecute);
                }

                return this._dropCommand;
            }
        }

        /// <summary>
        /// Expects an object array whose first element is the DragEventArgs of the drop; other
        /// parameter shapes, or event args without data, return without changing anything.
        /// </summary>
        private void dropExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0}",
                                parameter);

                object[] args = parameter as object[];
                if (args == null)
                {
                    return;
                }

                DragEventArgs dragEventArgs = args[0] as DragEventArgs;

                if (dragEventArgs == null || dragEventArgs.Data == null)
                {
                    return;
                }

                // The payload must be stored under the "DragSource" format and be the
                // ViewModel.Data CDtDBField named by the alias at the top; any other object gives
                // null and the drop is ignored.
                CDtDBField dbField = dragEventArgs.Data.GetData("DragSource") as CDtDBField;
                if (dbField != null)
                {
                    this.AppendDBField(dbField);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion DropCommand

        #endregion コマンド

        /// <summary>
        /// The border element goes to the base class and the Image control is kept here; the
        /// subscription to EditStatusViewModel.PropertyChanged made below is removed again in
        /// Dispose.
        /// </summary>
        internal CDtUIImageFieldViewModel(CDtEditStatusViewModel i_editStatusViewModel, FrameworkElement i_imageBorder,
                                                                System.Windows.Controls.Image i_imageFrame, CDtVariableDataBase i_variableDB,
                                                                CDtVariableEditIFManager i_VariableEditIFManager)
       : base(i_editStatusViewModel, i_imageBorder, i_variableDB, i_VariableEditIFManager)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Argument1 = {0} : Argument2 = {1}",
                               i_editStatusViewModel, i_imageFrame);

                // Marks this view model as an image field before any other setup runs.
                this.FieldKind = DtFieldKind.Image;

                this._imageFrame = i_imageFrame;

                this.EditStatusViewModel.PropertyChanged += this.editStatusViewModelPropertyChanged;

                this.m_fieldPropertyImageViewModel = new CDtFieldPropertyImageViewModel();

                // If the panel view model already exists, its current image values are copied so a
                // new field starts with what the panel shows; otherwise the local view model keeps
                // its own defaults.
                if (i_editStatusViewModel.FieldPropertyViewModel != null)
                {
                    this.m_fieldPropertyImageViewModel.SetFieldPropertyImageVMProperty(i_editStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロパティ変更イベント設定
        /// </summary>
        /// <returns>なし</returns>
        internal override void SetFieldPropertyChanged()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The IsSetPropertyChangedEvent flag makes repeated calls harmless: without it
                // each call would attach the handlers again and every panel change would be
                // handled several times. Nothing is attached while there is no panel view model.
                if (EditStatusViewModel.FieldPropertyViewModel == null || this.IsSetPropertyChangedEvent == true)
                {
                    return;
                }

                this.IsSetPropertyChangedEvent = true;

                // These four subscriptions must match the four removals in
                // UnSetFieldPropertyChanged one for one, on the same panel view model instances,
                // or stale handlers stay attached.
                this.EditStatusViewModel.FieldPropertyViewModel.PropertyChanged += this.fieldPropertyViewModelPropertyChanged;

                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged += this.fieldPropertyImageViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged += this.fieldPropertyDecorationViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged += this.fieldPropertySizePositionViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロパティ変更イベント解除
        /// </summary>
        /// <returns>なし</returns>
        internal override void UnSetFieldPropertyChanged()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Does nothing unless the handlers are attached.
                // editStatusViewModelPropertyChanged calls this when PreviewFieldPropertyViewModel
                // changes, so the removal still targets the panel instances that were subscribed.
                if (EditStatusViewModel.FieldPropertyViewModel == null || this.IsSetPropertyChangedEvent == false)
                {
                    return;
                }

                // The flag is cleared before the handlers are removed, so SetFieldPropertyChanged
                // can attach them again afterwards.
                this.IsSetPropertyChangedEvent = false;

                this.EditStatusViewModel.FieldPropertyViewModel.PropertyChanged -= this.fieldPropertyViewModelPropertyChanged;

                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyImageViewModel.PropertyChanged -= this.fieldPropertyImageViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertyDecorationViewModel.PropertyChanged -= this.fieldPropertyDecorationViewModelPropertyChanged;
                this.EditStatusViewModel.FieldPropertyViewModel.FieldPropertySizePositionViewModel.PropertyChanged -= this.fieldPropertySizePositionViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DBフィールドの追加
        /// </summary>
        /// <param name="i_dbField">DBフィールド</param>
        internal override void AppendDBField(CDtDBField i_dbField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0}",
                                i_dbField);

                // The grouping wraps setting the path, writing the setting to the library and
                // redisplaying, so the whole drop counts as one undo/redo group.
                VariableEditIFManager.StartUndoRedoGroup();

                // Passes no folder and asks for a message box, so load errors other than
                // MG_VRE_0026 are shown to the user for a drop.
                this.setAndDisplayImageData(i_dbField, null,true);

                VariableEditIFManager.EndUndoRedoGroup();

                // After a DB field is attached, the edit status's insert button text is set to the
                // GL_VRE_0005_0003 resource string.
                EditStatusViewModel.DBInsertBtnText = CDtViewProperties.WindowResourceDictionary["GL_VRE_0005_0003"] as String;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Calls the base Dispose first, then removes the EditStatusViewModel subscription made in
        /// the constructor.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                base.Dispose();

                this.EditStatusViewModel.PropertyChanged -= editStatusViewModelPropertyChanged;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集用モデルの共通プロパティと、編集用モデルのイメージプロパティから、
        /// 表示用モデルのプロパティを作成して、表示用モデルに設定する。
        /// </summary>
        /// <param name="i_field">編集用モデルの共通プロパティ</param>
        /// <returns>なし</returns>
        internal override void SetFieldLibrary(CDtField i_field)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0}",
                                i_field);

                // The base call runs first; the next two steps then read the image property of
                // LibField and refresh the frame from it.
                base.SetFieldLibrary(i_field);

                this.setFieldPropertyImageFromLibrary();

                // Uses the default i_isMsgBox of false, so a failed load while setting the library
                // only updates the info text and shows no dialog.
                this.DisplayFieldImage();
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このビューのスクリーン選択フィールド変更時の処理
        /// </summary>
        /// <param name="i_uiField">前回選択フィールド (フィールドが選択されなかった場合はnull)</param>
        internal override void SelectedUIField(CDtUIField i_uiField)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // After the base selection logic, focus moves to the image control of the element
                // passed in, unless that control already has keyboard focus, so keyboard input is
                // delivered to it.
                base.SelectedUIField(i_uiField);

                CDtUIImageField imageField = i_uiField as CDtUIImageField;
                if (imageField != null && imageField.ImageFrame.IsKeyboardFocused == false)
                {
                    imageField.ImageFrame.Focus();
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DBフィールドが設定されているか。
        /// </summary>
        /// <returns>true:DBフィールド設定されている false:DBフィールド設定されていない</returns>
        internal Boolean IsSettingDBField()
        {
            Boolean ret = false;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // True for any non-null, non-empty DB field name; a name made only of spaces also
                // counts as set.
                if (!string.IsNullOrEmpty(FieldPropertyImageViewModel.ImageDBField.DBFieldName))
                {
                    ret = true;
                }

                return ret;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                "Return = {0}",
                                ret);
            }
        }

        /// <summary>
        /// フィールドのイメージを表示する。
        /// </summary>
        /// <returns>なし</returns>
        internal void DisplayFieldImage(Boolean i_isMsgBox = false)
        {
            // The message ID and text stay null on success; a catch clause fills them, and the
            // finally block decides from them whether to report.
            String mgid = null;
            String message = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Cleared first, so a failed load leaves the frame empty instead of still showing
                // the previous image.
                ImageFrame.Source = null;

                String rawPath = (LibField as CDtImageField).GetImagePath(VariableDataBase);

                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad decodes the whole image during EndInit, so a missing file or bad data
                // throws inside this try and is handled by the catch clauses below.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // The path must form an absolute URI; a relative path throws here and ends in the
                // general catch, which maps it to MG_VRE_0027.
                bitmap.UriSource = new Uri(rawPath, UriKind.Absolute);
                bitmap.EndInit();

                ImageFrame.Source = bitmap;
            }
            catch (CDtNotSetFolderException)
            {
                mgid = "MG_VRE_0026";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (CDtFileNotFoundException)
            {
                mgid = "MG_VRE_0027";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (CDtUnauthorizedAccessException)
            {
                mgid = "MG_VRE_0028";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (CDtFolderNotFoundException)
            {
                mgid = "MG_VRE_0029";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (CDtNotSupportedImageException)
            {
                mgid = "MG_VRE_0030";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (CDtOutOfMemoryException)
            {
                mgid = "MG_VRE_0002";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (OutOfMemoryException)
            {
                mgid = "MG_VRE_0002";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            catch (System.Exception)
            {
                mgid = "MG_VRE_0027";
                message = CDtVariableEditorDefines.GetMessageID(mgid);
            }
            finally
            {
                // Runs whether the load succeeded or failed, so the info text always reflects the
                // current library setting.
                SetImageInfoText();

                //基本は任意タイミングで表示可能
                if (i_isMsgBox == true && !String.IsNullOrEmpty(mgid) && mgid != "MG_VRE_0026" && !String.IsNullOrEmpty(message))
                {
                    CDtVariableEditorDefines.Logger.LogError("ErrorMGID={0}", mgid);
                    CDtShowMessageBox.ShowMessageBox(mgid, message);
                }

                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドのイメージ情報を表示する
        /// </summary>
        internal void SetImageInfoText()
        {
            // Does nothing unless the field is selected, leaving the previous text untouched. When
            // selected it always makes the info area visible; the text is empty if LibField is not
            // an image field or has no image property.
            CDtImageField imageField = LibField as CDtImageField;

            try
            {
                if (IsSelected == true)
                {
                    String imageInfoText = "";
                    if (imageField != null)
                    {
                        CDtImageFieldProperty imageFieldProperty = imageField.GetProperty() as CDtImageFieldProperty;

                        if (imageFieldProperty != null)
                        {
                            // Example: DB field "Photo", raw path a.png, no folder needed gives
                            // "<Photo>", a newline, then "a.png" in double quotes.
                            String dbFieldName = imageFieldProperty.ImageSetting.ImageDBField.DBFieldName;
                            String rawPath = "";
                            Boolean isException = false;

                            // Only CDtArgumentException is turned into a flag here; other
                            // exceptions reach the outer catch and leave the text unset.
                            try
                            {
                                rawPath = imageField.GetImageRawPath(VariableDataBase);
                            }
                            catch (CDtArgumentException)
                            {
                                isException = true;
                            }

                            // An empty DB field name adds the GL_VRE_1003_0001 line, but only if
                            // the resource dictionary contains that key; otherwise the first line
                            // is skipped.
                            if (String.IsNullOrEmpty(dbFieldName))
                            {
                                //フィールド名の情報
                                if ((CDtViewProperties.WindowResourceDictionary).Contains("GL_VRE_1003_0001") == true)
                                {
                                    imageInfoText += CDtViewProperties.WindowResourceDictionary["GL_VRE_1003_0001"] as String;
                                    imageInfoText += Environment.NewLine;
                                }
                            }
                            else
                            {
                                //フィールド名の情報
                                imageInfoText += String.Format("<{0}>{1}", dbFieldName, Environment.NewLine);
                            }
                            // The folder notice is added only when the library field needs a
                            // folder path and the GL_VRE_1003_0002 resource exists.
                            if ((imageField.NeedSetFolderPath(VariableDataBase) == true)
                                &&
                                 (CDtViewProperties.WindowResourceDictionary).Contains("GL_VRE_1003_0002") == true)
                            {
                                imageInfoText += CDtViewProperties.WindowResourceDictionary["GL_VRE_1003_0002"] as String;
                                imageInfoText += Environment.NewLine;
                            }

                            // A non-empty raw path wins. The GL_VRE_0104_0022 text appears only
                            // when the raw path lookup threw; an empty path with no exception adds
                            // nothing.
                            if (!string.IsNullOrEmpty(rawPath))
                            {
                                //ファイルパスの情報
                                imageInfoText += "\"" + rawPath + "\"";
                            }
                            else if (isException == true)
                            {
                                //ファイルパスの情報
                                imageInfoText += CDtViewProperties.WindowResourceDictionary["GL_VRE_0104_0022"] as String;
                            }
                        }
                    }
                    FieldPropertyImageViewModel.ImageInfoText = imageInfoText;
                    FieldPropertyImageViewModel.ImageInfoVisibility = Visibility.Visible;
                }
            }
            catch (System.Exception ex)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
            }

            return;
        }

        /// <summary>
        /// フィールドのイメージ情報を非表示にする
        /// </summary>
        internal void UnSetImageInfoText()
        {
            // Unlike SetImageInfoText, this does not check IsSelected; it clears and collapses the
            // info area whenever LibField is an image field.
            if (LibField as CDtImageField != null)
            {
                FieldPropertyImageViewModel.ImageInfoText = "";
                FieldPropertyImageViewModel.ImageInfoVisibility = Visibility.Collapsed;
            }

            return;
        }

        /// <summary>
        ///  EditStatusViewModelのPropertyChanged時処理
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_event">イベント引数</param>
        private void editStatusViewModelPropertyChanged(Object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0} : Argument2 = {1}",
                                i_sender, i_event);

                // Only PreviewFieldPropertyViewModel triggers an action, detaching the panel
                // handlers; FieldPropertyViewModel and every other property name are ignored.
                switch (i_event.PropertyName)
                {
                    case "PreviewFieldPropertyViewModel":
                        this.UnSetFieldPropertyChanged();
                        break;
                    case "FieldPropertyViewModel":
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// fieldPropertyViewModelのPropertyChange時処理
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_event">イベント引数</param>
        private void fieldPropertyViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                                i_sender, i_event);

                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange
                                        && this.EditStatusViewModel.IsLoadingField == false
                                        && this.EditStatusViewModel.NotifyUIFieldCount == 0)
                {
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// fieldPropertyImageViewModelのPropertyChange時処理
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_event">イベント引数</param>
        private void fieldPropertyImageViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_event)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                "Argument1 = {0} : Argument2 = {1}",
                                i_sender, i_event);

                // Changes are handled only when the panel marks them valid, no field is loading
                // and NotifyUIFieldCount is zero; changes raised during loading or while UI-field
                // notifications are pending are ignored.
                if (this.EditStatusViewModel.FieldPropertyViewModel.IsValidChange
                        && this.EditStatusViewModel.IsLoadingField == false
                        && this.EditStatusViewModel.NotifyUIFieldCount == 0
                        && i_event != null)
                {
                    // Values are read from the sender, the shared panel image view model, and
                    // copied into this field's own view model before the library is updated.
                    CDtFieldPropertyImageViewModel imageViewModel = i_sender as CDtFieldPropertyImageViewModel;

                    if (imageViewModel == null)
                    {
                        return;
                    }

                    switch (i_event.PropertyName)
                    {
                        // A file path change passes the sender's ImageFolderPath as the folder,
                        // with no DB field and no message box.
                        case "ImageFilePath":
                            setAndDisplayImageData(null, imageViewModel.ImageFolderPath);
                            break;

                        // Stretch and alignment changes only update the setting and the library;
                        // the bitmap is not reloaded because the file did not change.
                        case "ImageStretch":
                            FieldPropertyImageViewModel.ImageStretch = imageViewModel.ImageStretch;
                            setImageSettingToLibrary();
                            break;

                        case "ImageAlignment":
                            FieldPropertyImageViewModel.ImageHorizontalAlignment = imageViewModel.ImageHorizontalAlignment;
                            FieldPropertyImageViewModel.ImageVerticalAlignment = imageViewModel.ImageVerticalAlignment;
                            setImageSettingToLibrary();
                            break;

                        // A whole-setting change copies every image value, writes the library,
                        // then reloads the bitmap.
                        case "FieldPropertyImage":
                            FieldPropertyImageViewModel.SetFieldPropertyImageVMPropertyToUIField(imageViewModel);
                            setImageSettingToLibrary();
                            DisplayFieldImage();
                            break;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                      MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イメージのファイルパスを設定して表示する。
        /// </summary>
        private void setAndDisplayImageData(CDtDBField i_dbField, String i_imageFolder, Boolean i_isMsgBox = false)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                              "Argument1 = {0} : Argument2 = {1}",
                              i_dbField, i_imageFolder);

                // Callers pass either a DB field or a folder, never both; the local view model
                // works out the new file path from whichever one is given.
                FieldPropertyImageViewModel.SetImageFilePath(i_dbField, i_imageFolder);

                // The library is updated before redisplay, because DisplayFieldImage and
                // SetImageInfoText read the path from LibField, not from the view model.
                setImageSettingToLibrary();

                DisplayFieldImage(i_isMsgBox);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                             MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドのイメージ設定をDBに反映する。
        /// </summary>
        /// <returns>なし</returns>
        private void setImageSettingToLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The local setting is compared with the library's, and VariableEditIFManager is
                // called only when they differ, so an event that changes nothing leaves the
                // library untouched.
                CDtImageField libField = LibField as CDtImageField;
                CDtImageSetting imageSetting = (libField.GetProperty() as CDtImageFieldProperty).ImageSetting;
                CDtImageSetting fieldPropertyImageSetting = FieldPropertyImageViewModel.GetImageSetting();

                if (imageSetting.IsSameSetting(fieldPropertyImageSetting) == false)
                {
                    VariableEditIFManager.SetImageSetting(libField, fieldPropertyImageSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドのイメージ設定VMにDBの内容を設定して、編集パネルの表示データを更新する。
        /// </summary>
        /// <returns>なし</returns>
        private void setFieldPropertyImageFromLibrary()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Copies the library's image setting into the local view model, the reverse of
                // setImageSettingToLibrary; with no LibField the view model is left unchanged.
                if (LibField != null)
                {
                    CDtImageFieldProperty imageProperty = LibField.GetProperty() as CDtImageFieldProperty;

                    FieldPropertyImageViewModel.SetImageSetting(imageProperty.ImageSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
