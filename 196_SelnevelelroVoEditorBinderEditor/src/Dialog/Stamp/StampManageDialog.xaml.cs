/*
 * Shows the registered stamps in a list and lets the user add, copy, edit, delete and reorder
 * them. The constructor fills SettingsData.StampList from the facade access agent. Each change to
 * SettingsData.SelectedItem runs the property-changed handler, which sets the button states and
 * redraws the preview through updateStampPreview. Each change is run through
 * CDtExtraDataOperate.CDtExecutor, and then updateStampList reloads the whole list from the agent
 * and reselects by stamp ID. m_updown skips one preview refresh after a move, and m_isStampEditing
 * records that something changed so that closing the dialog runs a save operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using CDt = Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp
{
    /// <summary>
    /// スタンプ管理ダイアログクラス
    /// </summary>
    public partial class CDtStampManageDialog
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtStampManageDialog";

        /// <summary>
        /// ダイアログユーティリティのインスタンス
        /// </summary>
        private ViewModel.IDtDialogUtility m_dialogUtility;

        /// <summary>
        /// スタンプの移動ボタン押下時の状態
        /// </summary>
        private bool m_updown;
        
        /// <summary>
        /// スタンプの編集有無
        /// </summary>
        private bool m_isStampEditing;

        /// <summary>
        /// 設定項目保持
        /// </summary>
        public CDtStampManageData SettingsData { get;     set; }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtStampManageDialog(ViewModel.IDtDialogUtility i_dialogUtility)
        {
            // Any failure during construction is logged and rethrown, so the caller receives no
            // half-built dialog.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtStampManageDialog", "Argument1 = {0}", i_dialogUtility);

                // Created before InitializeComponent: the markup's DataContext binding reads
                // SettingsData, which raises no change.
                SettingsData = new CDtStampManageData();
                InitializeComponent();
                this.m_dialogUtility = i_dialogUtility;
                this.m_updown = false;
                this.m_isStampEditing = false;
                // All item buttons start disabled; the property-changed handler enables them once
                // an item is selected.
                this.UpButton.IsEnabled = false;
                this.DownButton.IsEnabled = false;
                this.CopyButton.IsEnabled = false;
                this.EditButton.IsEnabled = false;
                this.DeleteButton.IsEnabled = false;
                this.Icon = CDt.CDtUIUtility.GetIcon();

                // The initial list comes from the same agent call that updateStampList uses later,
                // so both fills give the same order and content.
                var validstamp = m_dialogUtility.GetFacadeAccessAgent().GetRegisterValidStampList();
                foreach (var stampData in validstamp)
                {
                    SettingsData.StampList.Add(stampData);
                }

                // Subscribed only after the initial fill; the first selection notification comes
                // later, when loadedEventHandler selects the first item.
                SettingsData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.propertyChangedStampManagerDiglogEventHander);

            }
            catch (Exception ex)
            {
                // Rethrown after logging; the finally block still logs the end of the constructor.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtStampManageDialog");
            }
        }
        
        /// <summary>
        /// 文字列に変換（本クラスの情報とベースの文字列を表現）
        /// </summary>
        /// <returns>文字列化されたクラス情報</returns>       
        public override string ToString()
        {
            // Starts empty so the finally block has a value to log even if building the string
            // throws.
            var result = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ToString");

                var sb = new System.Text.StringBuilder();
                // Both parts use the current culture, so number formatting inside the base and
                // SettingsData strings follows the user's settings.
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SettingsData: {0}", this.SettingsData);
                result = sb.ToString();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ToString", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// スタンプ設定のプレビュー画像更新
        /// </summary>
        private void updateStampPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateStampPreview");

                // Holds at most one entry, the selected stamp; GetStampPreviewImage takes a list.
                List<CDtStampData> stampDataList = new List<CDtStampData>();

                // Stays false when nothing is selected, the item has no Stamp, or the type is
                // neither Text nor Image; in those cases the grid is still drawn but the stamp
                // image is cleared.
                bool selectedStamp = false;

                CDtStampItemData selectedStampItemData = SettingsData.SelectedItem;

                if ((selectedStampItemData != null) && (selectedStampItemData.Stamp != null))
                {
                    CDtStampData stampData = null;

                    // The new object of the matching subtype, filled through Copy, is what goes to
                    // the preview call, not the list item's own Stamp object.
                    if (selectedStampItemData.Stamp.StampType == DtStampDataType.Text)
                    {
                        CDtStampDataText selectedText = selectedStampItemData.Stamp as CDtStampDataText;
                        
                        CDtStampData stampText = new CDtStampDataText();
                        stampText.Copy(selectedText);
                        stampData = stampText;
                        stampDataList.Add(stampData);

                        selectedStamp = true;
                        
                    }
                    else if (selectedStampItemData.Stamp.StampType == DtStampDataType.Image)
                    {
                        // Same as the text branch, for image stamps.
                        CDtStampDataImage selectedImage = selectedStampItemData.Stamp as CDtStampDataImage;
                        
                        CDtStampData stampImage = new CDtStampDataImage();
                        stampImage.Copy(selectedImage);
                        stampData = stampImage;
                        stampDataList.Add(stampData);

                        selectedStamp = true;
                    }

                }

                // The grid image is requested for the border's current ActualHeight; the agent
                // returns the drawing size that the border and canvas are then set to.
                CDtStampPreviewGridImage stampPreviewGridImage =
                m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewGridImage(this.PreviewBorder.ActualHeight);

                this.SettingsData.PreviewImage = stampPreviewGridImage.GridImage;

                var gridWidth = stampPreviewGridImage.DrawingWidth;
                var gridHeight = stampPreviewGridImage.DrawingHeight;

                // Setting Width and Height can change the border's actual size, which in WPF
                // raises SizeChanged and runs this method again through
                // sizeChangedPreviewBorderEventHander.
                this.PreviewBorder.Width = gridWidth;
                this.PreviewBorder.Height = gridHeight;      

                // The canvas is inset by 5 on each axis from the border; for example, a drawing of
                // 200 by 150 gives a canvas of 195 by 145.
                this.PreviewCanvas.Width = gridWidth - 5;
                this.PreviewCanvas.Height = gridHeight - 5;

                // The grid image is sized to fill the inset canvas exactly.
                this.PreviewGridImage.Height = this.PreviewCanvas.Height;
                this.PreviewGridImage.Width = this.PreviewCanvas.Width;

                if (selectedStamp)
                {
                    // The height passed is reduced by the same 5 as the canvas inset, and the
                    // scale argument is fixed at 1.0; the agent reports the scale it actually
                    // used.
                    CDtStampPreviewImage stampPreviewImage = (m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewImage(this.PreviewBorder.ActualHeight - 5, stampDataList, 1.0));
                    this.SettingsData.PreviewStampImage = stampPreviewImage.PreviewImage;
                    var scale = stampPreviewImage.ImageScale;

                    // Centres the stamp on the canvas, with the int cast truncating. For example,
                    // a canvas 195 wide and an image 95 wide give 97.5 − 47.5 = 50.
                    SettingsData.StampLeftValue = (int)((this.PreviewCanvas.Width / 2) - (this.SettingsData.PreviewStampImage.Width / 2));
                    SettingsData.StampTopValue = (int)((this.PreviewCanvas.Height / 2) - (this.SettingsData.PreviewStampImage.Height / 2));

                    // Forces a synchronous layout pass so the new border, canvas and position
                    // values apply before the scale is set.
                    this.PreviewBorder.UpdateLayout();

                    this.SettingsData.ImageScaleValue = scale;
                }
                else
                {
                    // No usable selection, so only the empty grid remains visible.
                    this.SettingsData.PreviewStampImage = null;
                }
            }
            catch (Exception ex)
            {
                // A preview failure is logged and not rethrown; the grid image is cleared so no
                // stale preview stays on screen.
                CDtDefines.Logger.LogErrorException(ex);
                this.SettingsData.PreviewImage = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateStampPreview");
            }
        }

        #region eventhander

        /// <summary>
        /// スタンプ管理のプロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベントオブジェクト</param>  
        private void propertyChangedStampManagerDiglogEventHander(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".propertyChangedStampManagerDiglogEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only selection changes matter here; other SettingsData properties are ignored.
                if (i_args.PropertyName == CDtStampManageData.PROPERTY_NAME_SELECTED_ITEM)
                {
                    // IndexOf returns −1 when SelectedItem is null or not in the list, for example
                    // during updateStampList after selection has been cleared.
                    var nowSelectList = this.SettingsData.StampList.IndexOf(this.SettingsData.SelectedItem);

                    // No selection means no target for any item button.
                    if (nowSelectList < 0)
                    {
                        this.UpButton.IsEnabled = false;
                        this.DownButton.IsEnabled = false;
                        this.CopyButton.IsEnabled = false;
                        this.EditButton.IsEnabled = false;
                        this.DeleteButton.IsEnabled = false;
                    }
                    else if (nowSelectList == 0)
                    {
                        this.UpButton.IsEnabled = false;
                        this.DownButton.IsEnabled = true;
                        this.CopyButton.IsEnabled = true;
                        this.EditButton.IsEnabled = true;
                        this.DeleteButton.IsEnabled = true;
                    }
                    else if (nowSelectList == this.SettingsData.StampList.Count - 1)
                    {
                        this.UpButton.IsEnabled = true;
                        this.DownButton.IsEnabled = false;
                        this.CopyButton.IsEnabled = true;
                        this.EditButton.IsEnabled = true;
                        this.DeleteButton.IsEnabled = true;
                    }
                    else
                    {
                        this.UpButton.IsEnabled = true;
                        this.DownButton.IsEnabled = true;
                        this.CopyButton.IsEnabled = true;
                        this.EditButton.IsEnabled = true;
                        this.DeleteButton.IsEnabled = true;
                    }

                    // Applied after the position rules so it can override them: stamps with the
                    // Default attribute can still be moved and copied, but not edited or deleted.
                    if (SettingsData.SelectedItem != null)
                    {
                        // Dereferences Stamp without a null check, unlike updateStampPreview.
                        if (this.SettingsData.SelectedItem.Stamp.Attribute == DtStampAttribute.Default)
                        {
                            this.EditButton.IsEnabled = false;
                            this.DeleteButton.IsEnabled = false;
                        }
                    }
                    // After an up or down move, the selection is being restored onto a stamp whose
                    // content has not changed, so the preview redraw is skipped.
                    if (!this.m_updown)
                    {
                        this.updateStampPreview();
                    }

                    // Cleared on every selection notification, so the skip applies only to the
                    // first notification after a move.
                    this.m_updown = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".propertyChangedStampManagerDiglogEventHander");
            }
        }

        /// <summary>
        /// スタンプ管理の[↑]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void upButtonClickEventHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("upButtonClickEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".upButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Set before the move so that selection notifications raised inside
                // updateStampList can see it.
                this.m_updown = true;

                // The ID is read before the list is reloaded, because updateStampList clears
                // SelectedItem and replaces every item.
                var sourceStampID = SettingsData.SelectedItem.Stamp.Id;

                // Front moves the stamp one place toward the top. There is no catch in this
                // handler, so a failed move propagates out after the finally block logs.
                CDtExtraDataOperate.CDtExecutor.Execute(new CDtMoveRegisterStampOperate(this.m_dialogUtility.GetFacadeAccessAgent(), sourceStampID, DtMoveStampDataType.Front));

                // Any completed change marks the dialog so that closingEventHandler runs the save
                // operation.
                this.m_isStampEditing = true;

                // Reloads the list in its new order and reselects the moved stamp by ID.
                updateStampList(sourceStampID);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".upButtonClickEventHandler");
            }
        }

        /// <summary>
        /// スタンプ管理の[↓]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void downButtonClickEventHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("downButtonClickEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".downButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Same as the up handler but with DtMoveStampDataType.Back, which moves the stamp
                // one place toward the bottom.
                this.m_updown = true;

                var sourceStampID = SettingsData.SelectedItem.Stamp.Id;

                CDtExtraDataOperate.CDtExecutor.Execute(new CDtMoveRegisterStampOperate(this.m_dialogUtility.GetFacadeAccessAgent(), sourceStampID, DtMoveStampDataType.Back));

                this.m_isStampEditing = true;

                updateStampList(sourceStampID);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".downButtonClickEventHandler");
            }
        }

        /// <summary>
        /// スタンプ管理の[新規Ｖ]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void newButtonClickHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("newButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".newButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // A new stamp starts from CDtStampManager.DefaultTextStamp in New mode; setting
                // Owner makes the child dialog modal over this one.
                CDtMakeStampDialog makeStampDialog = new CDtMakeStampDialog(CDtStampManager.DefaultTextStamp, CDtMakeStampDialog.DtEditStampMode.New, this.m_dialogUtility);
                makeStampDialog.Owner = this;

                // スタンプ新規Ｖダイアログの初期表示
                var result=makeStampDialog.ShowDialog();
                CDtDefines.Logger.LogCommand(false,makeStampDialog.GetType().FullName,"Result[{0}]",result);

                // ShowDialog returns a nullable bool; only an explicit true (the save button) adds
                // a stamp, so cancel or close does nothing.
                if (result.HasValue && result.Value)
                {
                    // スタンプ新規Ｖダイアログの[OK]ボタン(save)のクリックイベントハンドラ　

                    CDtStampData stampData = null;
                    string addStampID = string.Empty;
                    try
                    {
                        // Builds a new object of the subtype that matches CompletedStampData and
                        // fills it through Copy, so the add operation receives that object.
                        if (makeStampDialog.CompletedStampData.StampType == DtStampDataType.Text)
                        {
                            stampData = new CDtStampDataText();
                            stampData.Copy(makeStampDialog.CompletedStampData);
                        }
                        else if (makeStampDialog.CompletedStampData.StampType == DtStampDataType.Image)
                        {
                            CDtStampData image = new CDtStampDataImage();
                            image.Copy(makeStampDialog.CompletedStampData);
                            stampData = image;
                        }


                        //編集データの取得

                        if (stampData == null)
                        {
                            InvalidOperationException ex = new InvalidOperationException("不明な種類のスタンプデータを追加しようとしました");
                            CDtDefines.Logger.LogError("{0}", ex.Message);
                            throw ex;
                        }

                        CDtExtraDataOperate.CDtExecutor.Execute(new CDtAddRegisterStampOperate(this.m_dialogUtility.GetFacadeAccessAgent(), stampData));

                        // The ID is read before the finally block disposes stampData, so the new
                        // stamp can still be selected after the reload.
                        addStampID = stampData.Id;
                    }
                    finally
                    {
                        // Disposes the object only if the subtype implements IDisposable, whether
                        // the add succeeded or failed.
                        IDisposable disposableStampData = stampData as IDisposable;
                        if (disposableStampData != null)
                        {
                            disposableStampData.Dispose();
                        }
                        stampData = null;
                    }

                    // Reached only when the add succeeded, since any exception skips to the catch
                    // blocks.
                    this.m_isStampEditing = true;

                    updateStampList(addStampID);
                }
            }
            catch (OutOfMemoryException oomex)
            {
                // Out-of-memory is rethrown rather than shown as a message box; every other
                // failure below ends as a user message.
                CDtDefines.Logger.LogErrorException(oomex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // 「スタンプの作成に失敗しました。」
                var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampCreateError, System.Globalization.CultureInfo.InvariantCulture);
                var errorCodeString = CDtMessageBox.FormatErrorCode("BND", errorCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0175", errorCodeString);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".newButtonClickHandler");
            }
        }

        /// <summary>
        /// スタンプ管理の[コピー]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void copyButtonClickHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("copyButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".copyButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The copy button is enabled only while an item is selected, so SelectedItem is
                // expected to be non-null here.
                CDtStampData sourceStampData = SettingsData.SelectedItem.Stamp;
                CDtStampData copyStampData = null;

                // If the type is neither Text nor Image, copyStampData stays null and the Copy
                // call throws, which the catch reports as a copy failure.
                if (sourceStampData.StampType == DtStampDataType.Text)
                {
                    copyStampData = new CDtStampDataText();
                }
                else if (sourceStampData.StampType == DtStampDataType.Image)
                {
                    copyStampData = new CDtStampDataImage();
                }

                copyStampData.Copy(sourceStampData);

                // The agent derives a name from the source stamp's name that does not clash with
                // the registered names; it may return null.
                var resultName = this.m_dialogUtility.GetFacadeAccessAgent().CreateUniqueRegisterStampName(sourceStampData.Name);

                // A null name, or one longer than the agent's maximum, stops the copy with the
                // length error; nothing is added and m_isStampEditing is not set.
                if ((resultName == null) || ((resultName != null) && (resultName.Length > m_dialogUtility.GetFacadeAccessAgent().GetStampNameMaxLength())))
                {
                    // 「スタンプ名の文字数が足りないので、スタンプのコピーに失敗しました。」
                    var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampCopyLengthError, System.Globalization.CultureInfo.InvariantCulture);
                    var errorCodeString = CDtMessageBox.FormatErrorCode("BND", errorCode);
                    CDtMessageBox.ShowMessageBox(this, "MG_BND_0167", errorCodeString);
                }
                else
                {
                    copyStampData.Name = resultName;

                    // Unlike the new and edit paths, copyStampData is not disposed after the add.
                    CDtExtraDataOperate.CDtExecutor.Execute(new CDtAddRegisterStampOperate(m_dialogUtility.GetFacadeAccessAgent(),copyStampData));

                    this.m_isStampEditing = true;

                    // Selects the added copy by the Id it carries after Copy and the rename.
                    updateStampList(copyStampData.Id);
                }

            }
            catch (OutOfMemoryException oomex)
            {
                CDtDefines.Logger.LogErrorException(oomex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);


                // 「スタンプのコピーに失敗しました。」
                var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampCopyError, System.Globalization.CultureInfo.InvariantCulture);
                var errorCodeString = CDtMessageBox.FormatErrorCode("BND", errorCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0168", errorCodeString);

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".copyButtonClickHandler");
            }
        }

        /// <summary>
        /// スタンプ管理の[編集]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void editButtonClickHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("editButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".editButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Unlike the new path, the selected stamp itself is passed to the edit dialog in
                // Edit mode.
                CDtMakeStampDialog makeStampDialog = new CDtMakeStampDialog(this.SettingsData.SelectedItem.Stamp, CDtMakeStampDialog.DtEditStampMode.Edit, this.m_dialogUtility);
                makeStampDialog.Owner = this;

                var result = makeStampDialog.ShowDialog();
                
                // Only an explicit true result applies the edit.
                if (result.HasValue && result.Value)
                {
                    // スタンプ編集Ｖダイアログの[OK]ボタン(save)のクリックイベントハンドラ　
                    CDtStampData stampData = null;
                    string editStampID = string.Empty;
                    try
                    {
                        // Same subtype dispatch as the new path: a new object of the matching type
                        // is filled from CompletedStampData.
                        if (makeStampDialog.CompletedStampData.StampType == DtStampDataType.Text)
                        {
                            stampData = new CDtStampDataText();
                            stampData.Copy(makeStampDialog.CompletedStampData);
                        }
                        else if (makeStampDialog.CompletedStampData.StampType == DtStampDataType.Image)
                        {
                            CDtStampData image = new CDtStampDataImage();
                            image.Copy(makeStampDialog.CompletedStampData);
                            stampData = image;
                        }


                        //編集データの取得

                        if (stampData == null)
                        {
                            InvalidOperationException ex = new InvalidOperationException("編集したスタンプデータの種類が不明です");
                            CDtDefines.Logger.LogError("{0}", ex.Message);
                            throw ex;
                        }

                        // The list has not been reloaded yet, so SelectedItem still refers to the
                        // stamp being edited, and its Id tells the operation which registered
                        // stamp to replace.
                        CDtExtraDataOperate.CDtExecutor.Execute(new CDtEditRegisterStampOperate(this.m_dialogUtility.GetFacadeAccessAgent(), stampData, SettingsData.SelectedItem.Stamp.Id));

                        // The ID for reselection is taken from the edited data before it is
                        // disposed.
                        editStampID = stampData.Id;
                    }
                    finally
                    {
                        IDisposable disposableStampData = stampData as IDisposable;
                        if (disposableStampData != null)
                        {
                            disposableStampData.Dispose();
                        }
                        stampData = null;
                    }
                    // Reached only after a successful edit.
                    this.m_isStampEditing = true;

                    updateStampList(editStampID);
                }
            }
            catch (OutOfMemoryException oomex)
            {
                CDtDefines.Logger.LogErrorException(oomex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // 「スタンプの編集に失敗しました。」
                var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampEditError, System.Globalization.CultureInfo.InvariantCulture);
                var errorCodeString = CDtMessageBox.FormatErrorCode("BND", errorCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0176", errorCodeString);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".editButtonClickHandler");
            }
        }

        /// <summary>
        /// スタンプ管理の[削除]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void deleteButtonClickHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("deleteButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".deleteButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                bool deleteConfirm = false;

                // Deletion goes ahead only on a Yes answer to the confirmation message.
                if (CDtMessageBox.ShowMessageBox(this, "MG_BND_0173", string.Empty) == Library.UI.DtMessageResult.Yes)
                {
                    deleteConfirm = true;
                }

                if (deleteConfirm == true)
                {
                    // The ID is captured before the list is reloaded and selection is cleared.
                    String deleteStampID = this.SettingsData.SelectedItem.Stamp.Id;

                    CDtExtraDataOperate.CDtExecutor.Execute(new CDtDeleteRegisterStampOperate(this.m_dialogUtility.GetFacadeAccessAgent(), deleteStampID));

                    this.m_isStampEditing = true;

                    string selectStampID = string.Empty;

                    // The index and count come from the list before the reload, so they still
                    // include the deleted stamp.
                    int deleteIndex = SettingsData.StampList.IndexOf(SettingsData.SelectedItem);
                    int listSizeNum = SettingsData.StampList.Count;

                    // With only one stamp, no neighbour is chosen. Otherwise the next stamp is
                    // chosen, or the previous one if the last stamp was deleted; for example, with
                    // 3 stamps, deleting index 2 or index 0 both select index 1.
                    if (1 < listSizeNum)
                    {
                        if (deleteIndex == (listSizeNum - 1))
                        {
                            selectStampID = this.SettingsData.StampList[deleteIndex - 1].Stamp.Id;
                        }
                        else
                        {
                            selectStampID = this.SettingsData.StampList[deleteIndex + 1].Stamp.Id;
                        }
                    }

                    // If no neighbour was chosen, nothing matches during the reload and the
                    // selection stays null, so every item button ends disabled.
                    updateStampList(selectStampID);
                }

            }
            catch (OutOfMemoryException oomex)
            {
                CDtDefines.Logger.LogErrorException(oomex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // 「スタンプの削除に失敗しました。」
                var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampDeleteError, System.Globalization.CultureInfo.InvariantCulture);
                var errorCodeString = CDtMessageBox.FormatErrorCode("BND", errorCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0174", errorCodeString);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".deleteButtonClickHandler");
            }
        }

        /// <summary>
        /// スタンプ管理のリスト更新
        /// </summary>
        /// <param name="i_selectStampID">選択位置のスタンプ情報</param>
        
        private void updateStampList(String i_selectStampID)
        {

            // Selection is cleared before the list is emptied, so the selection is never an item
            // that has been removed from StampList.
            this.SettingsData.SelectedItem = null;
            this.SettingsData.StampList.Clear();
            // The whole list is rebuilt from the agent rather than patched, so the order and
            // content always match the registered state after each operation.
            var refreshedValidStampList = this.m_dialogUtility.GetFacadeAccessAgent().GetRegisterValidStampList();
            CDtStampItemData updatedData = null;
            foreach (var validStamp in refreshedValidStampList)
            {
                this.SettingsData.StampList.Add(validStamp);

                // When several stamps share the ID, the last match is selected.
                if (i_selectStampID.Equals(validStamp.Stamp.Id))
                {
                    updatedData = validStamp;
                }
            }
            // If no stamp matches, SelectedItem stays null from the first step.
            if (updatedData != null)
            {
                this.SettingsData.SelectedItem = updatedData;
                // Scrolls the list control so the reselected stamp is visible, for example after a
                // move past the visible area.
                this.StampList.ScrollIntoView(updatedData);
            }


        }

        /// <summary>
        /// スタンプ管理の[閉じる]ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">スタンプ管理ダイアログ情報引数</param>  
        private void closeButtonClickHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("closeButtonClickHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closeButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Setting DialogResult closes the modal dialog, which raises Closing and so runs
                // closingEventHandler.
                DialogResult = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closeButtonClickHandler");
            }
        }

        /// <summary>
        /// ダイアログの読込完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベントオブジェクト</param>  
        private void loadedEventHandler(object i_sender, System.Windows.RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Selecting the first stamp raises the first selection notification, which sets
                // the button states and draws the initial preview; an empty list leaves all
                // buttons disabled.
                if (this.SettingsData.StampList.Count > 0)
                {
                    this.SettingsData.SelectedItem = this.SettingsData.StampList.First();
                }

                // Gives the list keyboard focus so the arrow keys work straight away.
                System.Windows.Input.Keyboard.Focus(this.StampList);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler");
            }
        }

        /// <summary>
        /// ダイアログのクローズイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベントオブジェクト</param>  
        private void closingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Runs on any close, including the window's own close control, but saves only if a
                // move, add, copy, edit or delete completed.
                if (this.m_isStampEditing)
                {
                    CDtExtraDataOperate.CDtExecutor.Execute(new CDtSaveRegisterStampOperate(m_dialogUtility.GetFacadeAccessAgent()));                    
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closingEventHandler");
            }
        }

        /// <summary>
        /// スタンププレビューSize変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベントオブジェクト</param>  
        private void sizeChangedPreviewBorderEventHander(object i_sender, System.Windows.SizeChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".sizeChangedPreviewBorderEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The preview is sized from PreviewBorder.ActualHeight, so any size change
                // recomputes the grid, the canvas and the stamp position.
                this.updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".sizeChangedPreviewBorderEventHander");
            }
        }



        #endregion

    }
}
