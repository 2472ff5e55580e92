/*
 * Hosts the window that lists signature (seal) definitions, previews the selected one and lets the
 * user add, edit, duplicate, delete, reorder and show or hide entries. All storage goes through
 * the view model's ESealControl. The constructor initializes it from the temporary path, and
 * updateSignatureList rebuilds ESealListSource from its FindESealData/NextESealData cursor. Each
 * button handler asks the control to change the data, then rebuilds the list and restores the
 * selection by index. SelectedIndex is used directly as an index into ESealListSource, so the list
 * box must show that collection in the same order. When the window closes, MergeESealData reports
 * each change through esealDataChangeIdHandler, which fills the renamed-ID map and the void-ID
 * list that callers then read through GetModifiedESealID, IsBecomeVoidESealID and IsEdited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// ManageSignatureDialogクラス
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed partial class CDtManageSignatureDialog : Window
    {
        /// <summary>
        /// スタンプテキストの最大文字数
        /// </summary>
        private const int s_maxTextLength = 31;

        /// <summary>
        /// '変更前の署名ID/変更後の署名ID' のリスト
        /// </summary>
        private IDictionary<string, string> m_modifiedESealIdDictionary;

        /// <summary>
        /// '無効になった署名ID' のリスト
        /// </summary>
        private IList<string> m_becomeVoidESealIdList;

        /// <summary>
        /// 初回のActivatedの処理が終了したか。
        /// </summary>
        private bool m_firstActivateFinished;

        /// <summary>
        /// 編集:true or 未編集:false
        /// </summary>
        private bool _isEdited;

        /// <summary>
        /// IsConstructorSuccess
        /// </summary>
        public bool IsConstructorSuccess
        {
            // Set false at the start of the public constructor and true once the load block has
            // run, even if a catch block there handled an error; updateSignatureList sets it back
            // to false when the temporary file is locked.
            get;
            set;
        }

        /// <summary>
        /// IsEdited
        /// </summary>
        public bool IsEdited
        {
            // Set only by esealDataChangeIdHandler, which is handed to MergeESealData when the
            // window closes, so it stays false until the window has closed and a change was
            // reported.
            get { return this._isEdited; }
        }

        /// <summary>
        /// DateFormatManager
        /// </summary>
        public CDtDateFormatManager DateFormatManager
        {
            // Handed to each add or edit dialog before that dialog's Initialize call; nothing else
            // in this window reads it.
            get;
            set;
        }

        /// <summary>
        /// ManageESealViewModel
        /// </summary>
        public CDtManageESealDialogViewModel ManageESealViewModel
        {
            // Created in the public constructor and also used as the window DataContext; its
            // ESealListSource backs the list box and its ESealControl performs every read and
            // write of signature definitions.
            get;
            private set;
        }

        /// <summary>
        /// テンポラリファイルのパス
        /// </summary>
        private string m_temporaryPath = string.Empty;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtManageSignatureDialog()
        {
            // Runs before every public constructor body; ClearCachedData discards cached culture
            // information so culture-dependent formatting picks up the current system settings.
            InitializeComponent();
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();

            Icon = CDtUIUtility.GetIcon();
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isFirstOpen">初回起動時か</param>
        /// <param name="i_temporaryPath">テンポラリファイルのパス</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public CDtManageSignatureDialog(bool i_isFirstOpen, string i_temporaryPath)
            : this()
        {
            // Kept for the ESealControl initialization below and for every add or edit dialog
            // opened from this window.
            m_temporaryPath = i_temporaryPath;

            // Cleared here and set true only after the load block below has finished, including
            // when one of its catch blocks handled an error.
            IsConstructorSuccess = false;
            ManageESealViewModel = new CDtManageESealDialogViewModel();
            // The view model keeps a reference back to this window.
            ManageESealViewModel.DialogWindow = this;
            DataContext = ManageESealViewModel;
            // Starts as an empty collection, so the list and GetESealDataList have something to
            // work on even when loading fails below.
            ManageESealViewModel.ESealListSource = new System.Collections.ObjectModel.Collection<CDtSignatureListItem>();

            // Holds the file the control reports as failing; it is only compared inside the catch
            // blocks.
            var errorFile = InitialErrorFiles.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtManegeSignatureDialog ... call CDtEsealControl()");
                ManageESealViewModel.ESealControl = new CDtESealControl();

                // Initialize loads the signature definitions, and on failure the outer catch
                // blocks ask GetInitialErrorFile which of the default, user or temporary files
                // caused it and choose the message from that answer.
                ManageESealViewModel.ESealControl.Initialize(m_temporaryPath);


                var userFilePath = ManageESealViewModel.ESealControl.GetUserESealFileName();
                try
                {
                    // Opens the user signature file for read/write and closes it at once, only to
                    // test whether it is locked or write-protected; nothing is read.
                    // FileNotFoundException and DirectoryNotFoundException derive from
                    // IOException, so if this open fails with them they land in the first inner
                    // catch, not in the outer ones.
                    using (var flow = new FileStream(userFilePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                    }
                }
                catch (IOException)
                {
                    // Here and in most catch blocks below the message appears only on the first
                    // open, so reopening the dialog does not repeat it; the constructor carries on
                    // in every case.
                    if (i_isFirstOpen)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0072", "WANO82028", new string[] { userFilePath });
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    if (i_isFirstOpen)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0072", "WANO82029", new string[] { userFilePath });
                    }
                }
            }
            catch (FileNotFoundException)
            {
                if (i_isFirstOpen)
                {
                    // A missing file is reported only when the control names the default file; for
                    // any other file no message is shown.
                    errorFile = ManageESealViewModel.ESealControl.GetInitialErrorFile();
                    if (errorFile == InitialErrorFiles.DefaultFile)
                    {
                        // 当該ファイル無しエラーを表示
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0045", "WANO82003");
                    }
                }
            }
            catch (XmlException)
            {
                if (i_isFirstOpen)
                {
                    // A malformed user file and a malformed default or temporary file get
                    // different messages.
                    errorFile = ManageESealViewModel.ESealControl.GetInitialErrorFile();
                    if (errorFile == InitialErrorFiles.UserFile)
                    {
                        // 署名情報ファイルの内容不正エラーを表示
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0073", "WANO82031");
                    }
                    else
                    {
                        // 当該ファイル内容不正エラーを表示
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0045", "WANO82004");
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Unlike the other outer catches, this one acts on later opens too: a locked
                // temporary file is always reported, while the default and user file cases still
                // require i_isFirstOpen.
                errorFile = ManageESealViewModel.ESealControl.GetInitialErrorFile();
                if (errorFile == InitialErrorFiles.TemporaryFile)
                {
                    // テンポラリの署名定義ファイルが読めないため、当該ファイルがロックされていますエラーを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0068", "WANO82026", new string[] { ManageESealViewModel.ESealControl.GetTemporaryESealFileName() });
                }
                else if (errorFile == InitialErrorFiles.DefaultFile & i_isFirstOpen)
                {
                    // 初期起動時に、デフォルトの署名管理ファイルが読めないため、権限が付与されていないエラーを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0046", "WANO82005", new string[] { ManageESealViewModel.ESealControl.GetDefaultESealFile() });
                }
                else if (errorFile == InitialErrorFiles.UserFile & i_isFirstOpen)
                {
                    // ユーザ定義の署名定義ファイルが読めないため、当該ファイルがロックされていますエラーを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0072", "WANO82030", new string[] { ManageESealViewModel.ESealControl.GetUserESealFileName() });
                }
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory raised during initialization is reported against the default
                // signature file.
                if (i_isFirstOpen)
                {
                    // 当該ファイル内容不正エラーを表示
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0046", "WANO82006", new string[] { ManageESealViewModel.ESealControl.GetDefaultESealFile() });
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // True here means only that construction got past the load block; updateSignatureList
            // may still set it back to false.
            IsConstructorSuccess = true;

            // Fills the list from whatever the control loaded, which may be nothing after a load
            // error.
            updateSignatureList();

            // The list box's own DataContext is set to the collection itself, not to the view
            // model.
            SignatureList.DataContext = ManageESealViewModel.ESealListSource;
        }


        /// <summary>
        /// 署名定義情報を取得します。
        /// </summary>
        internal IList<CDtESealData> GetESealDataList()
        {
            // Collects the ESealData of each list entry in display order and skips entries whose
            // data is null; ToList builds a new list, so adding to or removing from the result
            // does not change the dialog's collection.
            IList<CDtESealData> result = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart("CDtManageSignatureDialog.GetESealDataList");
                result = ManageESealViewModel.ESealListSource.Cast<CDtSignatureListItem>().Where(
                    item => item.ESealData != null
                ).Select(
                    item => item.ESealData
                ).ToList();
            } finally {
                // The finally block logs the result even when the query throws, in which case the
                // logged value is null.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtManageSignatureDialog.GetESealDataList", "Return = {0}", result);
            }
            return result;
        }


        /// <summary>
        /// 『編集』で変更された署名IDを返します。
        /// </summary>
        /// <param name="i_esealId">変更前の署名ID</param>
        /// <returns>変更されていない場合は null</returns>
        public string GetModifiedESealID(string i_esealId)
        {
            // Returns null for a null or empty ID, when the map has not been built (before
            // closing, or after the merge threw) or when the ID was not renamed. For example,
            // after a Modified report from A to B, passing A returns B and passing B returns null.
            string result = null;

            if (!string.IsNullOrEmpty(i_esealId) && m_modifiedESealIdDictionary != null)
            {
                if (m_modifiedESealIdDictionary.Keys.Contains(i_esealId))
                {
                    result = m_modifiedESealIdDictionary[i_esealId];
                }
            }

            return result;
        }


        /// <summary>
        /// 無効になった署名IDかを判定します。
        /// </summary>
        /// <param name="i_esealId">変更前の署名ID</param>
        /// <returns>False(無効でない) or True(無効)</returns>
        internal bool IsBecomeVoidESealID(string i_esealId)
        {
            // False for a null or empty ID and whenever the list is null, that is before the
            // window has closed or after the merge threw; otherwise true only for IDs that the
            // merge reported as removed or that were found hidden.
            bool result = false;
            if (!string.IsNullOrEmpty(i_esealId) && m_becomeVoidESealIdList != null)
            {
                result = m_becomeVoidESealIdList.Contains(i_esealId);
            }

            return result;
        }


        /// <summary>
        /// 署名リストを更新します。
        /// </summary>
        private void updateSignatureList()
        {
            // Clearing the collection also drops the list box selection, so each caller that needs
            // a selection restores it by index afterwards.
            ManageESealViewModel.ESealListSource.Clear();
            // FindESealData starts an enumeration and NextESealData returns the entries one at a
            // time until it returns null; the order received becomes the display order.
            ManageESealViewModel.ESealControl.FindESealData();
            try
            {
                for (var eSealData = ManageESealViewModel.ESealControl.NextESealData();
                    eSealData != null;
                    eSealData = ManageESealViewModel.ESealControl.NextESealData())
                {
                    ManageESealViewModel.ESealListSource.Add(new CDtSignatureListItem { ESealData = eSealData });
                }
            }
            catch (UnauthorizedAccessException)
            {
                // 当該ファイルがロックされています。
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0068", "WANO82027", new string[] { ManageESealViewModel.ESealControl.GetTemporaryESealFileName() });
                // Entries added before the exception stay in the list; the flag records that
                // loading did not finish.
                IsConstructorSuccess = false;
            }
        }


        /// <summary>
        /// プレビュー欄を更新します。
        /// </summary>
        private void updatePreview()
        {
            // 初回表示時のプレビュー更新抑止(WPFの仕様でSelectedIndexを初期化する際に内部的にSelectionChangeイベントが上がる為、下記コードで抑止)
            if (!IsActive)
            {
                // The first real preview is drawn after window_ActivatedHandler sets the first
                // selection.
                return;
            }

            // The old preview is removed before either early return, so an empty selection leaves
            // the area blank.
            PreviewArea.Children.Clear();
            if (SignatureList.SelectedIndex == -1)
            { // 一覧が空の場合(起こらないはず)。
                return;
            }

            // The selected index is used on ESealListSource directly, which depends on the list
            // box showing that collection in the same order.
            var selectedESeal = ManageESealViewModel.ESealListSource[SignatureList.SelectedIndex].ESealData;
            // Seal types other than image and text leave the preview area empty.
            if (selectedESeal.ESealType == ESealTypes.ImageESeal)
            {
                // ビットマップの署名のときは、PreviewArea.Width/Heightを使って、画像を制約条件に当てはめて、表示。
                setImagePreview(selectedESeal);
            }
            else if (selectedESeal.ESealType == ESealTypes.TextESeal)
            {
                // テキストの署名のときは、PreviewArea.Width/Heightを使って、表示。
                setTextPreview(selectedESeal);
            }
        }


        /// <summary>
        /// テキスト署名のプレビュー表示を行います。
        /// </summary>
        /// <param name="selectedESeal">選択された署名定義データ</param>
        private void setTextPreview(CDtESealData selectedESeal)
        {
            // Text seals get a white background; setImagePreview uses gray for image seals.
            PreviewArea.Background = Brushes.White;

            // プレビュー時に、日時にシステム日時を即時反映する対応
            if (selectedESeal.DateData != null)
            {
                if (selectedESeal.DateData.IsFixedTime.HasValue)
                {
                    // When the date is not fixed, the current date and time are written into the
                    // selected seal's data before drawing, so the preview shows the moment it was
                    // drawn; a true or null IsFixedTime leaves the stored date unchanged.
                    if (!selectedESeal.DateData.IsFixedTime.Value)
                    {
                        var current = DateTime.Now;
                        selectedESeal.DateData.Date = current;
                        selectedESeal.DateData.Time = current;
                    }

                }
            }

            // The logo visual is placed on a board sized from the preview area's ActualWidth and
            // ActualHeight, which WPF fills in only after layout; the IsActive check in
            // updatePreview keeps this from running before the window is shown.
            var visualContainer = new CDtSignatureImageBoard(CDtSignatureLogoCreator.MakeSignatureLogoVisual(selectedESeal, MethodBase.GetCurrentMethod()), PreviewArea.ActualWidth, PreviewArea.ActualHeight);
            visualContainer.VerticalAlignment = VerticalAlignment.Center;
            visualContainer.HorizontalAlignment = HorizontalAlignment.Center;
            PreviewArea.Children.Add(visualContainer);
        }


        /// <summary>
        /// 画像署名のプレビュー表示を行います。
        /// </summary>
        /// <param name="selectedESeal">選択された署名定義データ</param>
        private void setImagePreview(CDtESealData selectedESeal)
        {
            PreviewArea.Background = Brushes.Gainsboro;

            // 画像ファイルの探索
            var image = new Image();
            // The path comes straight from the seal data and may be null or empty.
            var source = selectedESeal.ImageSource;
            try
            {
                if (string.IsNullOrEmpty(source))
                {
                    // A null or empty path is turned into an empty string, so File.Exists returns
                    // false and the not-found message is shown with an empty name.
                    source = "";
                }
                if (!File.Exists(source))
                {
                    // メッセージを表示した後、デフォルト画像にはしない
                    // 署名を登録しない（スタンプリストに反映しない）
                    // 指定された画像が見つからない
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82018", new string[] { source });
                    // The layout is refreshed here as well, because this return skips the
                    // UpdateLayout call at the end of the method.
                    PreviewArea.UpdateLayout();
                    return;
                }

                // gifのうち、TransparencyKeyがRGB値で指定されているもの、TransparencyKeyが複数あるものはエラー
                if (! CDtAnnotationUIUtility.CheckImageAvailable(source, MethodBase.GetCurrentMethod()) )
                {
                    // A rejection by CheckImageAvailable becomes a NotSupportedException, so it is
                    // handled by the same catch as formats the decoder cannot read and shows the
                    // unsupported-image message.
                    throw new NotSupportedException();
                }

                // 画像ファイルのパスを間違えているまたは画像ファイルが破損している等の原因に
                // より、BitmapImageへの実体化に失敗することがあるため、try文で囲みます。
                var bitmapImage = new BitmapImage(new Uri(source));

                // new Uri(source) turns the local path into a file URI. Decoder and file failures
                // go to the catch blocks below, each of which shows a message and leaves the
                // preview empty rather than showing a default image.
                image.Source = bitmapImage;

                // 制約条件＝マージンを除外した、プレビューエリアの最大サイズ
                if ((PreviewAreaBorder.MaxWidth < bitmapImage.Width) || (PreviewAreaBorder.MaxHeight < bitmapImage.Height))
                {
                    // An image wider or taller than the border's maximum is shown with
                    // Stretch.Uniform, so layout shrinks it with its aspect ratio kept; otherwise
                    // it is drawn at natural size. For example, with MaxWidth 200 and MaxHeight
                    // 100, a 300x50 image takes this branch because 200 < 300, while a 150x80
                    // image is drawn as it is.
                    image.Stretch = Stretch.Uniform;
                }
                else
                {
                    image.Stretch = Stretch.None;
                }
                image.HorizontalAlignment = HorizontalAlignment.Center;
                image.VerticalAlignment = VerticalAlignment.Center;
                PreviewArea.Children.Add(image);
            }
            catch (ArgumentNullException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が読み込めない（Uri：空白）
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82019", new string[] { source });
            }
            catch (UnauthorizedAccessException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が読み込めない（Uri：ロック）
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82020", new string[] { source });
            }
            catch (UriFormatException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が読み込めない（Uri：書式）
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82021", new string[] { source });
            }
            catch (DirectoryNotFoundException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が見つからない
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82022", new string[] { source });
            }
            catch (FileNotFoundException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が見つからない
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82023", new string[] { source });
            }
            catch (System.Net.WebException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // 指定された画像が見つからない
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0067", "WANO82024", new string[] { source });
            }
            catch (NotSupportedException)
            {
                // メッセージを表示した後、デフォルト画像にはしない
                // 署名を登録しない（スタンプリストに反映しない）
                // サポート外の画像
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0075", "WANO82025", new string[] { source });
            }
            // Runs after both success and every handled failure, so the area is redrawn either
            // way.
            PreviewArea.UpdateLayout();
        }


        /// <summary>
        /// [表示する/表示しない]ボタンの状態を更新します。
        /// </summary>
        private void updateDisplayButton()
        {
            // Nothing changes when no item is selected.
            var item = (SignatureList.SelectedItem as CDtSignatureListItem);
            if (item == null)
            {
                return;
            }

            // バインディングを更新してから呼びだしているため、下の表示/非表示の判定は反転して指定していません
            if (item.IsVisible)
            {
                // Only one of the two buttons is enabled at a time: the one that would change the
                // item's current state.
                DisplayButton.IsEnabled = false;
                HideButton.IsEnabled = true;
            }
            else
            {
                DisplayButton.IsEnabled = true;
                HideButton.IsEnabled = false;
            }
        }


        /// <summary>
        /// 閉じるボタンのClickイベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void closeButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("closeButton_ClickHandler"));

            // Close raises Closing, where window_ClosingHandler merges the changes and builds the
            // ID map and void list.
            Close();
        }


        /// <summary>
        /// スタンプリストのAccessKeyPressedイベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void signatureList_AccessKeyPressedHandler(object sender, AccessKeyPressedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("signatureList_AccessKeyPressedHandler"));

            // ContainerFromItem returns null when nothing is selected or the selected row has no
            // generated container; focus then falls back to the first row.
            var focusedItem = SignatureList.ItemContainerGenerator.ContainerFromItem(SignatureList.SelectedItem) as ListBoxItem;
            if (focusedItem != null)
            {
                focusedItem.Focus();
                return;
            }

            // If the first row has no generated container either, nothing is selected or focused.
            if (0 < SignatureList.Items.Count)
            {
                // アイテムを先頭のアイテムに設定
                var item = SignatureList.ItemContainerGenerator.ContainerFromItem(SignatureList.Items[0]) as ListBoxItem;
                if (item != null)
                {
                    item.IsSelected = true;
                    item.Focus();
                }
            }
        }


        /// <summary>
        /// スタンプリストの選択項目が変更されたときのイベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void signatureList_SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("signatureList_SelectionChangedHandler"));
                // The preview is built first; the finally block sets the button states even if
                // building the preview throws.
                updatePreview();
            }
            finally
            {
                if (SignatureList.SelectedIndex == -1)
                { // 一覧が空の場合(起こらないはず)。
                    EditButton.IsEnabled = false;
                    DeleteButton.IsEnabled = false;
                    UpButton.IsEnabled = false;
                    DownButton.IsEnabled = false;
                    DuplicateButton.IsEnabled = false;
                }
                else
                {
                    // Up is off for the first entry and Down for the last; with a single entry
                    // both are off. For example, with 3 entries index 0 gives Up off and Down on,
                    // index 1 both on, and index 2 Up on and Down off.
                    if (SignatureList.SelectedIndex == 0)
                    { // 先頭
                        UpButton.IsEnabled = false;

                        if (SignatureList.Items.Count == 1)
                        {
                            DownButton.IsEnabled = false;
                        }
                        else
                        {
                            DownButton.IsEnabled = true;
                        }
                    }
                    else if (SignatureList.SelectedIndex == SignatureList.Items.Count - 1)
                    { // 末尾
                        UpButton.IsEnabled = true;
                        DownButton.IsEnabled = false;
                    }
                    else
                    {
                        UpButton.IsEnabled = true;
                        DownButton.IsEnabled = true;
                    }

                    // Default seals can be duplicated but not edited or deleted; any other seal
                    // allows all three.
                    if (ManageESealViewModel.ESealListSource[
                        SignatureList.SelectedIndex].ESealData.ESeal == ESeals.Default)
                    {
                        EditButton.IsEnabled = false;
                        DeleteButton.IsEnabled = false;
                        DuplicateButton.IsEnabled = true;
                    }
                    else
                    {
                        EditButton.IsEnabled = true;
                        DeleteButton.IsEnabled = true;
                        DuplicateButton.IsEnabled = true;
                    }

                    // The show and hide buttons follow the selected item's IsVisible.
                    updateDisplayButton();
                }
            }
        }


        /// <summary>
        /// 「複製」ボタンのClickイベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void duplicateButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("duplicateButton_ClickHandler"));

            // 選択されたオブジェクトを複製
            var eSealData = ManageESealViewModel.ESealListSource[SignatureList.SelectedIndex].ESealData.Clone() as CDtESealData;
            // 最終オブジェクト
            var lastSign = ManageESealViewModel.ESealListSource.Last();
            // 名前情報
            var itemName = string.Empty;
            // Tries the suffixes (1), (2) and so on in order and takes the first name that no
            // entry uses; the double counter is formatted with the current culture, so 1 becomes
            // "1".
            for (var itemNumber = 1d; itemNumber < double.MaxValue; itemNumber++)
            {
                // <複製元ファイル名>(１,２,３)
                itemName = eSealData.Name + "(" + itemNumber.ToString(CultureInfo.CurrentCulture) + ")";
                // Each candidate's length is checked, so a name that is already too long fails on
                // (1), and a growing suffix can push a name over the limit. For example, a
                // 28-character name gives 31 characters with (1) and is accepted, but (10) gives
                // 32 and stops with the input error.
                if (s_maxTextLength < itemName.Length)
                { // Input validation error
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0060", "WANO82404");
                    return;
                }

                // The scan stops at the first entry with the same name, which rejects the
                // candidate, or at the last entry, which accepts it; the name test comes first, so
                // a match on the last entry still rejects it.
                var searchComplete = false;
                foreach (var item in ManageESealViewModel.ESealListSource)
                {
                    if (itemName.Equals(item.ESealData.Name))
                    { // 重複してたらブレーク
                        break;
                    }
                    else if (item.Equals(lastSign))
                    { // 重複しててないので、末端までいたのでOK
                        searchComplete = true;
                        break;
                    }
                }

                if (searchComplete)
                {
                    eSealData.Name = itemName;

                    CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtManegeSignatureDialog ... call IDtESealControl.RegisterStampData()");
                    try
                    {
                        // The copy is registered in the user category (ESeals.User), whatever the
                        // category of the seal it was copied from.
                        ManageESealViewModel.ESealControl.RegisterESealData(eSealData, ESeals.User);

                        SignatureList.BeginInit();
                        updateSignatureList();
                        // The copy is expected at the end of the rebuilt list, so the last entry
                        // is selected and made the current item for setFocusToListItem.
                        SignatureList.SelectedItem = SignatureList.Items.GetItemAt(ManageESealViewModel.ESealListSource.Count - 1);
                        SignatureList.Items.MoveCurrentToPosition(ManageESealViewModel.ESealListSource.Count - 1);
                        SignatureList.EndInit();
                        SignatureList.ScrollIntoView(SignatureList.SelectedItem);

                        setFocusToListItem();
                        // Focus goes to the new list item and then back to the Duplicate button;
                        // after that the selection is set again by index and scrolled into view.
                        DuplicateButton.Focus();

                        // INDEX設定
                        SignatureList.BeginInit();
                        SignatureList.SelectedIndex = SignatureList.Items.Count - 1;

                        SignatureList.EndInit();

                        // INDEXのアイテムまでスクロールします。
                        SignatureList.ScrollIntoView(SignatureList.SelectedItem);
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        // 不正なシステムコールが行われた
                        CDtDefines.LOGGER.LogErrorException(exception);
                        // A failed registration leaves the list as it was; only the message
                        // differs by cause.
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0057", "WANO82403");
                    }
                    catch (Exception exception)
                    {
                        // 登録に失敗
                        CDtDefines.LOGGER.LogErrorException(exception);
                        // A low-disk failure gets its own message; any other failure gets the
                        // generic registration error.
                        if (CDtEAnalysis.IsNotEnoughHDDException(exception))
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0056", "WANO82401");
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0059", "WANO82400");
                        }
                    }
                    finally
                    {
                        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    }

                    // The loop ends after the first accepted name, whether or not registration
                    // succeeded.
                    break;
                }
            }
        }


        /// <summary>
        /// 上へボタンのクリックハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void upButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("upButton_ClickHandler"));

            // The first entry cannot move up.
            if (SignatureList.SelectedIndex == 0)
            {
                return;
            }

            var index = SignatureList.SelectedIndex;
            var selectedESeal = ManageESealViewModel.ESealListSource[index].ESealData;
            // The control reorders its data by ID, and then the whole list is rebuilt, which
            // clears the selection; the moved entry is reselected at index - 1 and made current so
            // setFocusToListItem finds it. For example, moving index 3 up reselects index 2.
            ManageESealViewModel.ESealControl.MoveBefore(selectedESeal.ESealID);

            SignatureList.BeginInit();
            updateSignatureList();
            SignatureList.EndInit();

            SignatureList.SelectedItem = SignatureList.Items.GetItemAt(index - 1);
            SignatureList.Items.MoveCurrentToPosition(index - 1);
            SignatureList.ScrollIntoView(SignatureList.SelectedItem);

            setFocusToListItem();
            UpButton.Focus();
        }


        /// <summary>
        /// 下へボタンのクリックハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void downButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("downButton_ClickHandler"));

            // The last entry cannot move down.
            if (SignatureList.SelectedIndex == SignatureList.Items.Count - 1)
            {
                return;
            }

            var index = SignatureList.SelectedIndex;
            var selectedESeal = ManageESealViewModel.ESealListSource[index].ESealData;
            // Works like upButton_ClickHandler: MoveAfter by ID, rebuild the list, then reselect
            // the entry at index + 1.
            ManageESealViewModel.ESealControl.MoveAfter(selectedESeal.ESealID);

            SignatureList.BeginInit();
            updateSignatureList();
            SignatureList.EndInit();

            SignatureList.SelectedItem = SignatureList.Items.GetItemAt(index + 1);
            SignatureList.Items.MoveCurrentToPosition(index + 1);
            SignatureList.ScrollIntoView(SignatureList.SelectedItem);

            setFocusToListItem();
            DownButton.Focus();
        }


        /// <summary>
        /// 表示するボタンのClickハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void displayButton_Click(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("displayButton_Click"));

            var item = (SignatureList.SelectedItem as CDtSignatureListItem);
            if (item == null)
            {
                return;
            }

            // Only the selected item's IsVisible flag is changed here.
            item.IsVisible = true;
        }


        /// <summary>
        /// 表示しないボタンのClickハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void hideButton_Click(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("hideButton_Click"));

            var item = (SignatureList.SelectedItem as CDtSignatureListItem);
            if (item == null)
            {
                return;
            }

            item.IsVisible = false;
        }


        /// <summary>
        /// 削除するボタンのClickハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void deleteButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("deleteButton_ClickHandler"));

            // The selected data is read before the prompt, which shows the entry's Title; deletion
            // goes ahead only on Yes or OK.
            var selectedESeal = ManageESealViewModel.ESealListSource[SignatureList.SelectedIndex].ESealData;
            var result = CDtShowMessageBox.ShowMessageBox("MG_ANO_0054", string.Empty, new string[] { ManageESealViewModel.ESealListSource[SignatureList.SelectedIndex].Title });
            if (result != DtMessageResult.Yes && result != DtMessageResult.OK)
            {
                return;
            }

            var lastIndex = SignatureList.SelectedIndex;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtManegeSignatureDialog ... call IDtESealControl.UnRegisterStampData()");

                // A clone is passed to UnRegisterESealData, and the list entry is removed only
                // after that call returns, so a failure there leaves the list unchanged.
                var clonedESeal = selectedESeal.Clone() as CDtESealData;
                ManageESealViewModel.ESealControl.UnRegisterESealData(clonedESeal);


                SignatureList.BeginInit();
                ManageESealViewModel.ESealListSource.RemoveAt(lastIndex);
                SignatureList.EndInit();
                // The same index is selected again and now holds the following entry; if the
                // deleted entry was last, the new last entry is chosen. For example, deleting
                // index 3 of 4 selects index 2, and deleting index 1 of 4 selects the entry that
                // was at index 2.
                if (ManageESealViewModel.ESealListSource.Count != 0)
                {
                    if (ManageESealViewModel.ESealListSource.Count <= lastIndex)
                    {
                        SignatureList.SelectedItem = SignatureList.Items.GetItemAt(ManageESealViewModel.ESealListSource.Count - 1);
                        SignatureList.Items.MoveCurrentToLast();
                    }
                    else
                    {
                        SignatureList.SelectedItem = SignatureList.Items.GetItemAt(lastIndex);
                        SignatureList.Items.MoveCurrentToPosition(lastIndex);
                    }
                }
                else
                {
                    // With nothing left, updatePreview clears the preview area and then returns
                    // because SelectedIndex is -1.
                    updatePreview();
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0055", "WANO82203");
                // On failure the current position is put back on the entry that was to be deleted.
                SignatureList.Items.MoveCurrentToPosition(lastIndex);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0058", "WANO82200");
                SignatureList.Items.MoveCurrentToPosition(lastIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            setFocusToListItem();
            DeleteButton.Focus();
        }


        /// <summary>
        /// 編集するボタンのClickハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void editButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("editButton_ClickHandler"));

            // The selected entry is read before the editor opens.
            var selectedItem = ManageESealViewModel.ESealListSource[SignatureList.SelectedIndex];
            using (var editWindow = new CDtEditingSignatureDialog(m_temporaryPath))
            {
                // DateFormatManager is handed over before Initialize;
                // PrepareSignatureEditingAndSave then receives the selected data and the shared
                // ESealControl.
                editWindow.DateFormatManager = DateFormatManager;
                editWindow.Initialize();

                var selectedESeal = selectedItem.ESealData;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(editWindow, this);
                editWindow.PrepareSignatureEditingAndSave(selectedESeal, ManageESealViewModel.ESealControl);
                editWindow.Title = FindResource("DialogTitleForSignatureEdit").ToString();

                var result = editWindow.ShowDialog();

                CDtDefines.LOGGER.LogCommand(false, editWindow.GetType().FullName, "Result[{0}]", result);

                // The list is rebuilt only when ShowDialog returns true; for false or null nothing
                // here changes.
                if (result == true)
                {
                    var lastIndex = SignatureList.SelectedIndex;

                    SignatureList.BeginInit();
                    updateSignatureList();
                    // The edited entry is reselected at its old index, and the preview is rebuilt
                    // explicitly so that it shows the saved data.
                    SignatureList.SelectedItem = SignatureList.Items.GetItemAt(lastIndex);
                    SignatureList.EndInit();

                    SignatureList.Items.MoveCurrentToPosition(lastIndex);

                    updatePreview();
                    setFocusToListItem();
                    EditButton.Focus();
                }
            }
        }


        /// <summary>
        /// 追加するボタンのClickハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void addButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("addButton_ClickHandler"));

            using (var addWindow = new CDtEditingSignatureDialog(m_temporaryPath))
            {
                addWindow.DateFormatManager = DateFormatManager;
                addWindow.Initialize();

                // Only the shared ESealControl is passed; no existing seal data goes to the
                // dialog.
                addWindow.PrepareSignatureAdding(ManageESealViewModel.ESealControl);
                addWindow.Title = FindResource("DialogTitleForSignatureAdd").ToString();

                CDtCommonUIControlsUtility.SetWindowStartupLocation(addWindow, this);
                var result = addWindow.ShowDialog();

                CDtDefines.LOGGER.LogCommand(false, addWindow.GetType().FullName, "Result[{0}]", result);
                if (result == true)
                { // SaveボタンでDialog終了
                    SignatureList.BeginInit();
                    updateSignatureList();
                    // The new entry is taken to be last in the rebuilt list, so the last item is
                    // selected, scrolled into view and made current.
                    SignatureList.SelectedItem = SignatureList.Items.GetItemAt(ManageESealViewModel.ESealListSource.Count - 1);
                    SignatureList.EndInit();

                    SignatureList.ScrollIntoView(SignatureList.SelectedItem);

                    SignatureList.Items.MoveCurrentToLast();
                    setFocusToListItem();
                    AddButton.Focus();
                }
            }
        }


        /// <summary>
        /// Windowのアクティベート時のイベントのハンドラです。
        /// </summary>
        /// <param name="i_sender">イベントソースのオブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void window_ActivatedHandler(object i_sender, EventArgs i_args)
        {
            // The body runs only once. Activated fires again whenever the window regains focus,
            // for example after a child dialog closes, and the flag keeps the selection from being
            // reset then.
            if (!m_firstActivateFinished)
            {
                if (0 < SignatureList.Items.Count)
                {
                    // The window is active by now, so this selection passes the IsActive check in
                    // updatePreview, and the SelectionChanged handler draws the first preview and
                    // sets the buttons.
                    SignatureList.SelectedIndex = 0;
                }
                else
                {
                    // With an empty list the preview area is only cleared.
                    updatePreview();
                }
                setFocusToListItem();

                m_firstActivateFinished = true;
            }
        }


        /// <summary>
        /// Windowを閉じようとしたときのイベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void window_ClosingHandler(object sender, CancelEventArgs e)
        {
            try
            {
                // A fresh map and list are created on each close; MergeESealData then reports
                // every change through esealDataChangeIdHandler, which fills them and sets
                // IsEdited.
                m_modifiedESealIdDictionary = new CDtLooseDictionary<string, string>();
                m_becomeVoidESealIdList = new List<string>();
                ManageESealViewModel.ESealControl.MergeESealData(esealDataChangeIdHandler);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // If the merge throws, both are set to null, so GetModifiedESealID returns null
                // and IsBecomeVoidESealID returns false for every ID; the close is not cancelled.
                m_modifiedESealIdDictionary = null;
                m_becomeVoidESealIdList = null;
            }
        }


        /// <summary>
        /// 署名リストにフォーカスを設定します。
        /// </summary>
        private void setFocusToListItem()
        {
            // UpdateLayout runs first so the row for the current item has a container; right after
            // the list is rebuilt, ContainerFromItem could otherwise return null.
            SignatureList.UpdateLayout();
            // The collection's CurrentItem is focused, not SelectedItem, which is why callers move
            // the current position before calling this.
            if (SignatureList.Items.CurrentItem != null)
            {
                var focusedItem = SignatureList.ItemContainerGenerator.ContainerFromItem(SignatureList.Items.CurrentItem) as ListBoxItem;
                if (focusedItem != null)
                {
                    Keyboard.Focus(focusedItem);
                }
            }
        }


        /// <summary>
        /// 表示状態の署名か非表示状態の署名かの状態が変更された時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントソースのオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void signatureVisibleCheckBox_StateChanged(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("signatureVisibleCheckBox_StateChanged"));

            var checkBox = sender as CheckBox;
            if (checkBox == null)
            {
                return;
            }

            // The item comes from the check box's DataContext, so it is the row whose box changed,
            // and that row need not be the selected one.
            var item = (checkBox.DataContext as CDtSignatureListItem);
            if (item == null)
            {
                return;
            }

            // The button states are refreshed from the selected item, and then the changed item's
            // data is written to the control.
            updateDisplayButton();
            ManageESealViewModel.ESealControl.SetESealAttributes(item.ESealData);
        }


        /// <summary>
        /// 署名編集ハンドラです。
        /// </summary>
        /// <param name="i_edit">編集内容</param>
        /// <param name="i_oldId">編集前の署名ID</param>
        /// <param name="i_newId">編集後の署名ID</param>
        private void esealDataChangeIdHandler(ESealEdits i_edit, string i_oldId, string i_newId)
        {
            // Any reported change marks the dialog as edited.
            if (!_isEdited) {
                _isEdited = true;
            }
            switch (i_edit)
            {
                case ESealEdits.Modified: // 変更
                    // Records the ID before editing against the ID after editing.
                    m_modifiedESealIdDictionary.Add(i_oldId, i_newId);
                    break;
                case ESealEdits.Visibility: // 非表示しても変更
                    {
                        // 非表示より元の署名を求める
                        string originalID = i_oldId;
                        // The hidden ID may already be a renamed one, so the map is searched by
                        // value to find the ID it had before editing. For example, after Modified
                        // from A to B, a Visibility report for B resolves to A.
                        foreach (var item in m_modifiedESealIdDictionary) {
                            if (item.Value.Equals(i_oldId)) {
                                originalID = item.Key;
                                break;
                            }
                        }
                        // 非表示であれば無効なIDへ登録
                        if (ManageESealViewModel.ESealListSource.FirstOrDefault(a => a.ESealData.BaseID.Equals(originalID)
                            && !a.IsVisible) != null) {
                            // The original ID is made void only if a list entry with that BaseID
                            // is currently hidden; a Visibility report for a shown entry adds
                            // nothing.
                            m_becomeVoidESealIdList.Add(originalID);
                        }
                    }
                    break;
                case ESealEdits.Removed: // 無効
                    // Removed IDs go straight into the void list, without being mapped back
                    // through the renamed IDs.
                    m_becomeVoidESealIdList.Add(i_oldId);
                    break;
            }
        }
    }
}
