/*
 * A WPF dialog where the user names a print template, picks an icon, previews the template's
 * substitutable settings and registers the template. The constructor checks its four dependencies,
 * fills SettingsData with the setting strings for the current paper-orientation mode, loads the
 * icon sets from the facade access agent and selects the first icon. The setting-string lists are
 * cached in SettingsData, one for the auto and one for the fixed orientation mode. Each list is
 * built the first time it is requested and reused on later requests. The OK handler builds and
 * registers the template, then appends its ID to the favorite order. The Confirm button shows a
 * separate dialog with copies of the current setting strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintTemplate
{
    public partial class CDtPrintTemplateRegistrationDialog : Window
    {
        #region メンバ変数
        private const string LOG_CLASS_NAME = "CDtPrintTemplateRegistrationDialog"; //!< ログ埋め込み用クラス名

        /// <summary>
        /// Read by the OK handler through GetValue for every usable document attribute, and handed
        /// to CDtLocalizer.GetSettingStrings when the setting strings are built.
        /// </summary>
        private IDtPrintSettings m_printSettings;                                    //!< 印刷設定
        /// <summary>
        /// Used here only to reach the facade access agent, which supplies the icon sets, creates
        /// and registers the template, and reads and writes the favorite order.
        /// </summary>
        private IDtDialogUtility m_dialogUtility;                                    //!< ダイアログ処理共通化
        /// <summary>
        /// Turns resource keys into display text; every lookup calls ToString on the FindResource
        /// result.
        /// </summary>
        private CDtResourceManager m_resourceManager;                                //!< リソース管理
        /// <summary>
        /// Kept after construction so the OK and Confirm handlers can build the setting-string
        /// lists again with the same alternative items.
        /// </summary>
        private IDtPrintSettingsAlternative m_printSettingsAlternative;              //!< 印刷設定(SettingsFacadeから参照できる項目)
        /// <summary>
        /// Created by each dialog rather than passed in; it maps hole punch and paper source IDs to
        /// resource keys, which m_resourceManager then turns into text.
        /// </summary>
        private CDtAlternativeResourceManager m_alternativeResourceManager = new CDtAlternativeResourceManager(); //!< 印刷設定(SettingsFacadeから参照できる項目)のリソースマネージャー
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [System.Security.SecurityCritical]
        public CDtPrintTemplateRegistrationDialog(IDtPrintSettings i_printSettings, IDtDialogUtility i_dialogUtility, IDtPrintSettingsAlternative i_printSettingsAlternative, CDtResourceManager i_resourceManager)
        {
            // Any failure in construction is logged, then the window is closed and the exception
            // rethrown, so the caller gets the exception instead of a usable dialog.
            try
            {
                // 引数チェック
                if (null == i_printSettings)
                {
                    // Each null check logs and throws before InitializeComponent runs. The outer
                    // catch then logs the exception a second time, closes the window and rethrows
                    // it.
                    CDtDefines.Logger.LogError("i_printSettingsがnull", new object[] { });
                    throw new ArgumentNullException("i_printSettings", "引数にnullを指定することはできません");
                }

                if (null == i_dialogUtility)
                {
                    CDtDefines.Logger.LogError("i_dialogUtilityがnull", new object[] { });
                    throw new ArgumentNullException("i_dialogUtility", "引数にnullを指定することはできません");
                }

                if (null == i_printSettingsAlternative)
                {
                    CDtDefines.Logger.LogError("i_printSettingsAlternativeがnull", new object[] { });
                    throw new ArgumentNullException("i_printSettingsAlternative", "引数にnullを指定することはできません");
                }

                if (null == i_resourceManager)
                {
                    CDtDefines.Logger.LogError("i_resourceManagerがnull", new object[] { });
                    throw new ArgumentNullException("i_resourceManager", "引数にnullを指定することはできません");
                }

                // Runs only after all four arguments pass the checks, so a null argument never
                // loads the XAML.
                InitializeComponent();
                Icon = CDtUIUtility.GetIcon();

                // 初期化
                this.m_printSettings = i_printSettings;
                this.m_dialogUtility = i_dialogUtility;
                this.m_printSettingsAlternative = i_printSettingsAlternative;
                this.m_resourceManager = i_resourceManager;
                // Must exist before the two initialization calls that follow, because both of them
                // add items to its lists.
                this.SettingsData = new CDtPrintTemplateRegistrationData();

                // テンプレートの項目(印刷項目と同様のもの)を構築（初回自動・固定の用紙に従う どちらにも表示される項目）
                this.initializeTemplateSettingStringList(i_printSettingsAlternative, this.SettingsData.IsAutoPaperOrient);

                // 利用可能なアイコンを設定
                initializeTemplateIconList();

                // With zero icon sets nothing is selected, and SelectedItem keeps its default
                // value.
                if (0 < this.SettingsData.PrintTemplateIcon.Items.Count)
                {
                    this.SettingsData.PrintTemplateIcon.SelectedItem = this.SettingsData.PrintTemplateIcon.Items[0];
                }
            }
            catch (Exception ex)
            {
                // throw without an operand keeps the original stack trace after the log and Close.
                CDtDefines.Logger.LogErrorException(ex);
                Close();
                throw;
            }
        }
        #endregion

        #region Public メソッド＆プロパティ
        /// <summary>
        /// 保持しているインスタンスの情報を文字列化したものを提供する
        /// </summary>
        /// <returns>保持しているインスタンスの情報を文字列化したもの</returns>
        public override string ToString()
        {
            // Includes SettingsData's own string form, so that type's ToString decides how much
            // detail is shown.
            return (string.Format(CultureInfo.CurrentCulture, "base : {0}, SettingsData : {1}", base.ToString(), this.SettingsData));
        }

        /// <summary>
        /// 編集データ
        /// </summary>
        public CDtPrintTemplateRegistrationData SettingsData { get; set; }

        /// <summary>
        /// エラー内容
        /// </summary>
        public Exception ErrorContent { get; set; }
        #endregion

        #region Private メソッド
        /// <summary>
        /// Loadedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="io_args">イベント データ</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.loadedEventHandler", null, new object[] { });
                // Positions this window relative to Owner, which the caller must set before
                // showing it. Focus then goes to the name box so the user can type at once.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner); 
                this.TemplateNameTextBox.Focus();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.loadedEventHandler", null, new object[] { });
            }
        }

        /// <summary>
        /// OKボタンのClickイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="io_args">イベント データ</param>
        private void clickOKButtonEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                // LogCommand records the command using the runtime type's full name.
                // LogLocalFunctionStart is paired with the LogLocalFunctionEnd in finally, which
                // runs on every exit path.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickOKButtonEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.clickOKButtonHandler", null, new object[] { });

                // Writes the trimmed name back to SettingsData, so the stored name loses its outer
                // whitespace. For example "  Draft " becomes "Draft", and a name of only spaces
                // becomes empty. A null name makes Trim throw, and the general catch below records
                // that.
                this.SettingsData.PrintTemplateName = this.SettingsData.PrintTemplateName.Trim();

                // For an empty name, warning MG_BND_0119 is shown and focus returns to the name
                // box. DialogResult is not set, so the dialog stays open for another try.
                if (0 == this.SettingsData.PrintTemplateName.Length)
                {
                    CDtMessageBox.ShowMessageBox(
                        this,
                        "MG_BND_0119",
                        new string[] { CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.TemplateNameEmptyWarning, CultureInfo.CurrentCulture)) });
                    this.TemplateNameTextBox.Focus();
                }
                else
                {
                    // This inner try catches only the overflow exception. Every other failure
                    // reaches the outer catches, which close the dialog.
                    try
                    {
                        // 印刷項目の印刷設定値はDictionary<int, object>で渡す必要があるので、CDtPrintSetting.GetValueを全ての設定IDで呼び出す
                        SortedList<int, object> printSettingValueList = new SortedList<int, object>();

                        // Walks the usable document-level attribute IDs and skips null values, so
                        // an unset attribute has no key rather than a null entry. SortedList keeps
                        // the keys in ascending order by their int value, and Add throws
                        // ArgumentException if an ID comes twice.
                        foreach (DtAttribute id in CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Document))
                        {
                            var value = this.m_printSettings.GetValue(id);
                            if (value != null)
                            {
                                printSettingValueList.Add((int)id, value);
                            }
                        }

                        // テンプレートの代替可能項目(印刷ジョブの印刷項目として使用できる項目)を構築（保存時の用紙情報格納 固定の用紙に従う のみ格納される）
                        this.initializeTemplateSettingStringList(this.m_printSettingsAlternative, false);

                        // テンプレートの作成＆登録
                        CDtPrintTemplate template = this.m_dialogUtility.GetFacadeAccessAgent().CreateTemplate(
                            this.SettingsData.PrintTemplateName,
                            this.SettingsData.PrintTemplateIcon.SelectedItem.IconSet,
                            this.SettingsData.IsAutoPaperOrient,
                            printSettingValueList,
                            this.SettingsData.FixedPaperOrientSettingStringList);

                        // CreateTemplate, just above, received FixedPaperOrientSettingStringList,
                        // which the call with false builds if it is still empty. That list is
                        // passed whether or not IsAutoPaperOrient is set. RegistTemplate returns
                        // the ID that is added to the favorites below.
                        string templateID = this.m_dialogUtility.GetFacadeAccessAgent().RegistTemplate(template);

                        //お気に入りの設定に登録したテンプレートの登録を行います
                        IList<string> revisedOrder = this.m_dialogUtility.GetFacadeAccessAgent().GetFavoriteTemplateListOrder();
                        // The new ID goes at the end of the favorite order read from the facade,
                        // and the whole list is written back. Registration happens first, so if
                        // the order update throws, the template is already registered and the
                        // outer catch closes the dialog with ErrorContent set.
                        revisedOrder.Add(templateID);
                        this.m_dialogUtility.GetFacadeAccessAgent().UpdateFavoriteTemplateListOrder(revisedOrder);

                        // Setting DialogResult on a window opened with ShowDialog closes it, and
                        // ShowDialog returns true to the caller.
                        this.DialogResult = true;
                    }
                    catch (CDtOverflowPrintTemplateException ex)
                    {
                        // Shows MG_BND_0109 with the module ID and return code from the exception.
                        // DialogResult is not set, so the dialog stays open.
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtMessageBox.ShowMessageBox(
                            this,
                            "MG_BND_0109",
                            new string[] { CDtMessageBox.FormatWarningCode(ex._ModuleId, ex._ReturnCode) });
                    }
                }
            }
            catch (CDtCanNotRegistTemplateNameException ex)
            {
                // Each of these three catches does the same work: it logs the exception, stores it
                // in ErrorContent and closes the dialog with DialogResult false. The caller reads
                // ErrorContent to learn what failed.
                CDtDefines.Logger.LogErrorException(ex);
                this.ErrorContent = ex;
                this.DialogResult = false;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.ErrorContent = ex;
                this.DialogResult = false;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.ErrorContent = ex;
                this.DialogResult = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.clickOKButtonHandler", null, new object[] { });
            }
        }

        /// <summary>
        /// 確認Buttonのクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="io_args">イベント データ</param>
        private void clickConfirmButtonEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                // Each click on Confirm logs a command entry and a start entry. The finally block
                // logs the end even if the inner dialog throws.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickConfirmButtonEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.clickConfirmButtonEventHandler", null, new object[] { });

                // A new dialog is built on every click. Its list is cleared first so it shows only
                // the entries copied below.
                CDtTemplateSettingsAuthenticationDialog templateSettingsAuthenticationDialog = new CDtTemplateSettingsAuthenticationDialog();
                templateSettingsAuthenticationDialog.SettingsData.TemplateSettingStringList.Clear();

                // テンプレートの項目(印刷項目と同様のもの)を構築（初回自動・固定の用紙に従う どちらにも表示される項目）
                this.initializeTemplateSettingStringList(this.m_printSettingsAlternative, this.SettingsData.IsAutoPaperOrient);

                // The call just above builds the list for the current orientation mode only if it
                // is still empty. If the user changes IsAutoPaperOrient between clicks, the other
                // list is built once and then reused on later clicks.
                foreach (CDtSettingString settingString in this.SettingsData.CurrentSettingStringList)
                {
                    // Works on a copy so the trimming below never changes the entries in
                    // SettingsData that are used at registration.
                    CDtSettingString clonedSettingString = settingString.Copy();
                    // TrimEnd(null) removes trailing whitespace, so "A4   " becomes "A4". A null
                    // Value stays null.
                    clonedSettingString.Value = clonedSettingString.Value == null ? null : clonedSettingString.Value.TrimEnd(null); // ダイアログ選択時の表示のみで使うのでトリム、ダイアログのリストはTrimEndじゃないと変なとこでスペースで折り返したりしてしまう
                    templateSettingsAuthenticationDialog.SettingsData.TemplateSettingStringList.Add(clonedSettingString);
                }
                
                
                // 印刷項目へ反映
                templateSettingsAuthenticationDialog.SettingsData.TemplateName = string.Empty;
                // These images come from the selection-changed handler, so the preview shows the
                // icon currently selected in the list.
                templateSettingsAuthenticationDialog.SettingsData.LargeIconImage = this.SettingsData.LargeIconImage;
                templateSettingsAuthenticationDialog.SettingsData.MiddleIconImage = this.SettingsData.MiddleIconImage;
                templateSettingsAuthenticationDialog.SettingsData.SmallIconImage = this.SettingsData.SmallIconImage;

                // The dialog is owned by this window. ShowDialog blocks until it closes, and its
                // result is only logged and has no other effect here.
                templateSettingsAuthenticationDialog.Owner = this;
                templateSettingsAuthenticationDialog.ShowDialog();
                CDtDefines.Logger.LogCommand(false, templateSettingsAuthenticationDialog.GetType().FullName, "Result[{0}]", new object[] { templateSettingsAuthenticationDialog.DialogResult });
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Unlike the OK handler, failures here are rethrown and do not set ErrorContent.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.clickConfirmButtonEventHandler", null, new object[] { });
            }
        }

        /// <summary>
        /// ListViewのSelectionChangedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントを発生させたオブジェクト</param>
        /// <param name="io_args">イベント データ</param>
        private void selectionChangedListViewEventHandler(object i_sender, SelectionChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("selectionChangedListViewEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.selectionChangedListViewEventHandler", null, new object[] { });
                // The as cast expects the event to come from a ListView.
                ListView listView = i_sender as ListView;

                // Nothing happens when the list has no items.
                if (0 < listView.Items.Count)
                {
                    // When the selection is cleared, the item that was just deselected is selected
                    // again, so the list keeps one icon selected while it has items.
                    if ( null == listView.SelectedItem )
                    { 
                        listView.SelectedItem = io_args.RemovedItems[0];
                    }

                    // Scrolls so that the selected icon, including one just restored, is visible.
                    listView.ScrollIntoView(listView.SelectedItem);
                    
                    CDtPrintTemplateIconItem item = listView.SelectedItem as CDtPrintTemplateIconItem;

                    // Copies the 96, 54 and 32 images of the selected icon set into the large,
                    // middle and small image slots that the Confirm dialog shows.
                    this.SettingsData.LargeIconImage = item.IconSet.Icon96.Image;
                    this.SettingsData.MiddleIconImage = item.IconSet.Icon54.Image;
                    this.SettingsData.SmallIconImage = item.IconSet.Icon32.Image;
                }
            }
            finally
            {
                // This method has no catch, so an exception logs only the end entry here and then
                // propagates.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.selectionChangedListViewEventHandler", null, new object[] { });
            }
        }

        /// <summary>
        /// テンプレートアイコンの初期化を行う
        /// </summary>
        private void initializeTemplateIconList()
        {
            try
            {
                // Each icon set from the facade becomes one list item, with its 32 image as the
                // list image. Items are added to the existing collection, and only the constructor
                // calls this method.
                foreach (CDtPrintTemplateIconSet iconSet in this.m_dialogUtility.GetFacadeAccessAgent().GetUserTemplateIconSets())
                {
                    CDtPrintTemplateIconItem item = new CDtPrintTemplateIconItem();
                    item.IconSet = iconSet;
                    item.IconSource = iconSet.Icon32.Image;
                    this.SettingsData.PrintTemplateIcon.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// テンプレートの項目の初期化を行う
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <param name="i_isAutoPaperOrient">初回自動 or 固定 用紙に従う</param>
        private void initializeTemplateSettingStringList(IDtPrintSettingsAlternative i_printSettingsAlternative, bool i_isAutoPaperOrient)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.initializeTemplateSettingStringList", "Argument1 = {0} : Argument2 = {1}", new object[] { i_printSettingsAlternative, i_isAutoPaperOrient });
                // A list that already has entries counts as built. Example: the constructor, with
                // IsAutoPaperOrient true, fills the auto list. OK then calls with false and fills
                // the empty fixed list. A later Confirm call with true finds the auto list
                // non-empty and does nothing. Changes to the alternative items after a list is
                // built are therefore not reflected in it.
                bool isInitialized = false;

                if (i_isAutoPaperOrient && 0 < this.SettingsData.AutoPaperOrientSettingStringList.Count)
                {
                    isInitialized = true;
                }
                else if (!i_isAutoPaperOrient && 0 < this.SettingsData.FixedPaperOrientSettingStringList.Count)
                {
                    isInitialized = true;
                }

                if (!isInitialized)
                {
                    // 印刷設定の文字列を取得するのに必要な情報が存在する代替可能項目をリストにする 順番が表示順になる
                    List<Func<IDtPrintSettingsAlternative, CDtSettingString>> retrieveSettingStringFunctions = new List<Func<IDtPrintSettingsAlternative, CDtSettingString>>();
                    retrieveSettingStringFunctions.Add((iDtPrintSettingsAlternative) => { return getPaperSizeData(iDtPrintSettingsAlternative); });
                    retrieveSettingStringFunctions.Add((iDtPrintSettingsAlternative) => { return getHolePunchData(iDtPrintSettingsAlternative); });
                    retrieveSettingStringFunctions.Add((iDtPrintSettingsAlternative) => { return getPaperSourceData(iDtPrintSettingsAlternative); });
                    retrieveSettingStringFunctions.Add((iDtPrintSettingsAlternative) => { return getFoldingData(iDtPrintSettingsAlternative); });
                    retrieveSettingStringFunctions.Add((iDtPrintSettingsAlternative) => { return getOutputBinData(iDtPrintSettingsAlternative); });

                    CDtSettingString settingString = null;
                    Dictionary<DtTemplateAttribute, string> printSettingList = new Dictionary<DtTemplateAttribute, string>();

                    // 必要な情報を取得し辞書にする 辞書にすることで文字列取得用メソッドを共通化できる
                    foreach (Func<IDtPrintSettingsAlternative, CDtSettingString> retrieveSettingStringFunction in retrieveSettingStringFunctions)
                    {
                        // A getter that throws, such as getPaperSizeData with an unknown mixed
                        // paper ID, ends this method through the catch below, and the exception
                        // reaches the caller.
                        settingString = retrieveSettingStringFunction(i_printSettingsAlternative);

                        // Only getOutputBinData returns null, when its alternative item is null.
                        // In that case no OutputBin key enters the dictionary.
                        if (null != settingString)
                        {
                            // The Value stored here can be null, for example from getFoldingData
                            // or getOutputBinData when no device name is available.
                            printSettingList.Add(settingString.Attribute, settingString.Value);
                        }
                    }

                    // 印刷設定の詳細を表記する文字列一覧を取得（自動・固定の用紙では同じものが取れるため順番を工夫すれば片方は必要ない）
                    IList<CDtSettingString> settingStringList = CDtLocalizer.GetSettingStrings(this.m_printSettings, printSettingList, false, i_isAutoPaperOrient);
                    
                    // テンプレートの項目へ追加
                    IList<CDtSettingString> currentSettingStringList = new List<CDtSettingString>();

                    // The target list is picked by mode. The empty list created just above is
                    // discarded in both branches.
                    if (i_isAutoPaperOrient)
                    {
                        currentSettingStringList = this.SettingsData.AutoPaperOrientSettingStringList;
                    }
                    else
                    {
                        currentSettingStringList = this.SettingsData.FixedPaperOrientSettingStringList;
                    }

                    // Entries are added in the order GetSettingStrings returns them.
                    foreach (CDtSettingString data in settingStringList)
                    {
                        currentSettingStringList.Add(data);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.initializeTemplateSettingStringList", null, new object[] { });
            }
        }

        /// <summary>
        /// 用紙サイズの表示データを取得
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <exception>取得に失敗した場合</exception>
        /// <returns>表示データ</returns>
        private CDtSettingString getPaperSizeData(IDtPrintSettingsAlternative i_printSettingsAlternative)
        {
            CDtSettingString settingString = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.getPaperSizeData", "Argument1 = {0}", new object[] { i_printSettingsAlternative });
                // DependenceDevice starts as false and is set to true only on the branch that uses
                // the device-supplied name.
                settingString = new CDtSettingString();
                settingString.Name = m_resourceManager.FindResource("TEMPLATE_SETTINGS_ITEM_PAPER_SIZE").ToString();
                settingString.Attribute = DtTemplateAttribute.PaperSize;
                settingString.DependenceDevice = false;  // 送信可否を指し示す用　BNR側ではtrueは来ない

                // 用紙サイズは選択されているかどうかによって表示する文字列を変える
                IDtAlternativeItem paperSizeItem = i_printSettingsAlternative.GetAlternativeItem(1);
                // The ID chooses the branch below: match original size, one of the mixed paper
                // sizes, or any other size.
                int paperSizeId = paperSizeItem.ID;

                // Match original size is shown with a local resource string, and DependenceDevice
                // stays false.
                if (Convert.ToInt32(DtPaperSize.MatchOriginalSize, CultureInfo.InvariantCulture) == paperSizeId)
                {
                    settingString.Value = m_resourceManager.FindResource("TEMPLATE_SETTINGS_PAPERSIZE_MACTCHORIGINALSIZE").ToString();
                }
                else if (CDtMixedPaperInformation.IsMixedPaper(paperSizeId))
                {
                    string mixedPaperName = string.Empty;
                    DtPaperSize mixedPaperType = (DtPaperSize)paperSizeId;

                    // Only four mixed paper types have a text. Any other mixed ID falls to default
                    // with an empty name.
                    switch (mixedPaperType)
                    {
                        case DtPaperSize.MixedPaperLTRLGL:
                            mixedPaperName = m_resourceManager.FindResource("TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTRLGL").ToString();
                            break;
                        case DtPaperSize.MixedPaperLTR1117:
                            mixedPaperName = m_resourceManager.FindResource("TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTR1117").ToString();
                            break;
                        case DtPaperSize.MixedPaperB5B4:
                            mixedPaperName = m_resourceManager.FindResource("TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_B5B4").ToString();
                            break;
                        case DtPaperSize.MixedPaperA4A3:
                            mixedPaperName = m_resourceManager.FindResource("TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_A4A3").ToString();
                            break;
                        default:
                            break;
                    }

                    // An empty name throws InvalidOperationException. The catch below logs and
                    // rethrows it, and through initializeTemplateSettingStringList the failure
                    // reaches the constructor, OK or Confirm handler that started the build.
                    if (String.IsNullOrEmpty(mixedPaperName))
                    {
                        throw new InvalidOperationException("混載IDが不正のため文字列取得できませんでした。");
                    }

                    settingString.Value = mixedPaperName;
                }
                else
                {
                    // Any other size uses the item's own Name and is marked as device dependent.
                    settingString.Value = paperSizeItem.Name;
                    settingString.DependenceDevice = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Logs the returned value. If the CDtSettingString constructor itself failed, the
                // value logged is null.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.getPaperSizeData", "Return = {0}", new object[] { settingString });
            }

            return settingString;
        }

        /// <summary>
        /// ホールパンチの表示データを取得
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <exception>取得に失敗した場合</exception>
        /// <returns>表示データ</returns>
        private CDtSettingString getHolePunchData(IDtPrintSettingsAlternative i_printSettingsAlternative)
        {
            CDtSettingString settingString = null;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.getHolePunchData", "Argument1 = {0}", new object[] { i_printSettingsAlternative });
                settingString = new CDtSettingString();
                settingString.Name = m_resourceManager.FindResource("TEMPLATE_SETTINGS_ITEM_HOLE_PUNCH").ToString();
                settingString.Attribute = DtTemplateAttribute.HolePunch;

                IDtAlternativeItem holePunchItem = i_printSettingsAlternative.GetAlternativeItem(13);

                // A name not supplied by the device is shown through local text. The ID is cast to
                // DtHolePunch, m_alternativeResourceManager maps it to a resource key, and
                // m_resourceManager gives the text. Otherwise the device's Name is used and the
                // entry is marked device dependent.
                if (!holePunchItem.IsNameFromDevice)
                {
                    string holePunchKey = m_alternativeResourceManager.GetResourceKey((DtHolePunch)holePunchItem.ID, false);
                    settingString.Value = m_resourceManager.FindResource(holePunchKey).ToString();
                    settingString.DependenceDevice = false;
                }
                else
                {
                    settingString.Value = holePunchItem.Name;
                    settingString.DependenceDevice = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.getHolePunchData", "Return = {0}", new object[] { settingString });
            }

            return settingString;
        }

        /// <summary>
        /// 給紙箇所の表示データを取得
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <exception>取得に失敗した場合</exception>
        /// <returns>表示データ</returns>
        private CDtSettingString getPaperSourceData(IDtPrintSettingsAlternative i_printSettingsAlternative)
        {
            CDtSettingString settingString = null;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.getPaperSourceData", "Argument1 = {0}", new object[] { i_printSettingsAlternative });
                settingString = new CDtSettingString();
                settingString.Name = m_resourceManager.FindResource("TEMPLATE_SETTINGS_ITEM_PAPER_SOURCE").ToString();
                settingString.Attribute = DtTemplateAttribute.PaperSource;

                IDtAlternativeItem paperSourceItem = i_printSettingsAlternative.GetAlternativeItem(32);

                // Works the same way as the hole punch getter, but casts the ID to DtPaperSource.
                if (!paperSourceItem.IsNameFromDevice)
                {
                    string paperSourceKey = m_alternativeResourceManager.GetResourceKey((DtPaperSource)paperSourceItem.ID, false);
                    settingString.Value = m_resourceManager.FindResource(paperSourceKey).ToString();
                    settingString.DependenceDevice = false;
                }
                else
                {
                    settingString.Value = paperSourceItem.Name;
                    settingString.DependenceDevice = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.getPaperSourceData", "Return = {0}", new object[] { settingString });
            }

            return settingString;
        }

        /// <summary>
        /// 折りの表示データを取得
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <exception>取得に失敗した場合</exception>
        /// <returns>表示データ</returns>
        private CDtSettingString getFoldingData(IDtPrintSettingsAlternative i_printSettingsAlternative)
        {
            CDtSettingString settingString = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.getFoldingData", "Argument1 = {0}", new object[] { i_printSettingsAlternative });
                settingString = new CDtSettingString();
                // The name and the Off text both come from resource keys in the GL_BND group
                // rather than TEMPLATE_SETTINGS keys.
                settingString.Name = m_resourceManager.FindResource("GL_BND_0073_0057").ToString();
                settingString.Attribute = DtTemplateAttribute.Folding;
                settingString.DependenceDevice = false;

                IDtAlternativeItem foldingItem = i_printSettingsAlternative.GetAlternativeItem(55);
                int foldingId = foldingItem.ID;

                // Off shows local text. Any other ID shows the device name when IsNameFromDevice
                // is true. If neither holds, Value stays null and DependenceDevice stays false.
                if (Convert.ToInt32(DtFolding.Off, CultureInfo.InvariantCulture) == foldingId)
                {
                    settingString.Value = m_resourceManager.FindResource("GL_BND_0073_0058").ToString();
                }
                else if (foldingItem.IsNameFromDevice)
                {
                    settingString.Value = foldingItem.Name;
                    settingString.DependenceDevice = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.getFoldingData", "Return = {0}", new object[] { settingString });
            }

            return settingString;
        }

        /// <summary>
        /// BookletBinの表示データを取得
        /// </summary>
        /// <param name="i_printSettingsAlternative">代替可能項目群</param>
        /// <exception>取得に失敗した場合</exception>
        /// <returns>表示データ</returns>
        private CDtSettingString getOutputBinData(IDtPrintSettingsAlternative i_printSettingsAlternative)
        {
            CDtSettingString settingString = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintTemplateRegistrationDialog.getOutputBinData", "Argument1 = {0}", new object[] { i_printSettingsAlternative });
                IDtAlternativeItem outputBinItem = i_printSettingsAlternative.GetAlternativeItem(62); 

                // This is the only getter that checks its item for null. With no item it returns
                // null, and the caller then leaves OutputBin out of the dictionary.
                if (null != outputBinItem)
                {
                    settingString = new CDtSettingString();
                    settingString.Name = m_resourceManager.FindResource("GL_BND_0073_0090").ToString();
                    settingString.Attribute = DtTemplateAttribute.OutputBin;
                    settingString.DependenceDevice = false;

                    // 出力先はデバイス側で選択された選択肢の表示名が取れた場合のみ（必ず取れる）
                    if (outputBinItem.IsNameFromDevice)
                    {
                        settingString.Value = outputBinItem.Name;
                        settingString.DependenceDevice = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintTemplateRegistrationDialog.getOutputBinData", "Return = {0}", new object[] { settingString });
            }

            // Returns either null or an entry whose Attribute is OutputBin.
            return settingString;
        }
        #endregion
    }
}
