/*
 * Backs the custom tab management dialog: it lists custom tabs read from the facade and offers
 * add, replicate, edit, delete and export commands on them. Add and edit load data into the shared
 * edit manager, then send a message through the dialog messenger to open a child dialog built on
 * that same manager. Their callbacks turn the child's result into tab data, save it through the
 * facade, and rebuild the list with the saved id selected. Initialize must run before the add and
 * replicate commands can be enabled, because it loads the registration cap; until then the cap
 * stays 0. The constructor shows or hides export from the edition flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Binder.SettingsImportExport;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// カスタムタブ管理ダイアログのビューモデルクラス。
    /// </summary>
    public class CDtCustomTabManagementDialogViewModel : CDtDialogViewModelBase
    {
        #region 変数

        /// <summary>
        /// タブ図形アイテムリストの保持。
        /// </summary>
        private ObservableCollection<CDtCustomTabShapeItemData> _tabShapeItems;

        /// <summary>
        /// カスタムタブデータ管理クラス。
        /// </summary>
        private Utility.CDtCustomTabEditManager m_manager;

        /// <summary>
        /// カスタムタブ最大登録数。
        /// </summary>
        private int m_greatestRegistrationCount;

        /// <summary>
        /// 輸出可能な状態の保持。
        /// </summary>
        private Visibility _exportVisibility;

        #endregion

        #region プロパティ

        /// <summary>
        /// タブ図形アイテムリストの取得、設定を行います。
        /// </summary>
        public ObservableCollection<CDtCustomTabShapeItemData> TabShapeItems
        {
            get
            {
                // Created on first read and never replaced afterwards, so bindings always see the
                // same instance; updateTabList clears and refills it in place.
                if (_tabShapeItems == null)
                {
                    _tabShapeItems = new ObservableCollection<CDtCustomTabShapeItemData>();
                }
                return _tabShapeItems;
            }
        }

        /// <summary>
        /// 輸出可能な状態を取得、設定をします。
        /// </summary>
        public Visibility ExportVisibility
        {
            get
            {
                return this._exportVisibility;
            }
            protected set
            {
                // Notification is raised only when the value actually changes, so setting the same
                // visibility again causes no UI update.
                if (this._exportVisibility != value)
                {
                    this._exportVisibility = value;
                    this.NotifyPropertyChanged("ExportVisibility");
                }
            }
        }

        #endregion

        #region コマンド

        private ICommand _addNewCommand;

        /// <summary>
        /// [追加] ボタンのコマンド取得、設定を行います。
        /// </summary>
        public ICommand AddNewCommand
        {
            get
            {
                if (_addNewCommand == null)
                {
                    // Each command is built once and cached; the two-argument CreateCommand reads
                    // BinderStatusViewModel.CommonStatusViewModel, so the view model must have
                    // been constructed with a non-null binder status view model before any command
                    // is read.
                    _addNewCommand = CreateCommand(executeAddNew, canExecuteAddNew);
                }
                return _addNewCommand;
            }
        }

        private ICommand _replicateCommand;

        /// <summary>
        /// [複製] ボタンのコマンド取得、設定を行います。
        /// </summary>
        public ICommand ReplicateCommand
        {
            get
            {
                if (_replicateCommand == null)
                {
                    _replicateCommand = CreateCommand(executeReplicate, canExecuteReplicate);
                }
                return _replicateCommand;
            }
        }

        private ICommand _editCommand;

        /// <summary>
        /// [編集] ボタンのコマンド取得、設定を行います。
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = CreateCommand(executeEdit, canExecuteEdit);
                }
                return _editCommand;
            }
        }

        private ICommand _deleteCommand;

        /// <summary>
        /// [削除] ボタンのコマンド取得、設定を行います。
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = CreateCommand(executeDelete, canExecuteDelete);
                }
                return _deleteCommand;
            }
        }

        private ICommand _exportCommand;

        /// <summary>
        /// [書き出し] ボタンのコマンド取得、設定を行います。
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = CreateCommand(executeExport, canExecuteExport);
                }
                return _exportCommand;
            }
        }

        #endregion

        #region メッセンジャー

        private CDtMessenger _showDialogMessenger;

        /// <summary>
        /// ダイアログ表示メッセンジャーを取得します。
        /// </summary>
        public CDtMessenger ShowDialogMessanger
        {
            get
            {
                if (_showDialogMessenger == null)
                {
                    // executeAddNew and executeEdit send their child-dialog messages through this
                    // single instance, each with its own callback.
                    _showDialogMessenger = new CDtMessenger();
                }
                return _showDialogMessenger;
            }
        }

        #endregion

        #region プライベートプロパティ

        /// <summary>
        /// ファサードを取得します。
        /// </summary>
        private CDtFacadeAccessAgent Facade
        {
            // Read fresh from the binder status view model on every access rather than cached, so
            // each call below uses whatever agent it currently returns.
            get { return BinderStatusViewModel.GetFacadeAccessAgent(); }
        }

        /// <summary>
        /// 選択されているタブ部の取得。
        /// </summary>
        private IEnumerable<CDtCustomTabShapeItemData> SelectedTabItems
        {
            get
            {
                // Deferred query that is evaluated again on each enumeration, so it always
                // reflects the current IsSelected flags and collection contents.
                return TabShapeItems.Where(item => item.IsSelected);
            }
        }

        /// <summary>
        /// 選択されているタブ部が1件か。
        /// </summary>
        private bool IsSingleSelectTab
        {
            get
            {
                // Count() walks the whole list; true only for exactly one selected item, so a
                // multi-selection disables edit and replicate.
                return SelectedTabItems.Count() == 1;
            }
        }

        /// <summary>
        /// 選択されているタブ部が1件以上存在するか。
        /// </summary>
        private bool IsExistSelectedTab
        {
            get
            {
                return SelectedTabItems.Any();
            }
        }

        /// <summary>
        /// タブ登録可能な件数か。
        /// </summary>
        /// <returns>タブ登録可能な件数の場合、true。</returns>
        private bool CanRegisterTabCount
        {
            get
            {
                // Strict less-than: with a cap of 10, nine items allow one more and ten do not;
                // before Initialize the cap is 0, so this is false.
                return TabShapeItems.Count < m_greatestRegistrationCount;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// プライベートコンストラクタ。
        /// </summary>
        private CDtCustomTabManagementDialogViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル。</param>
        public CDtCustomTabManagementDialogViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_binderStatusViewModel);

                //カスタムタブデータ管理クラスのインスタンスを生成しメンバに保持する
                m_manager = new Utility.CDtCustomTabEditManager(i_binderStatusViewModel);

                // Hidden keeps the export control's layout space while making it invisible, unlike
                // Collapsed.
                if (CDtCommonDefines.IsStandardEdition)
                {
                    this.ExportVisibility = Visibility.Visible;
                }
                else
                {
                    this.ExportVisibility = Visibility.Hidden;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// このインスタンスを表す文字列表現を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列表現。</returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            // Appends the backing fields rather than the lazy properties, so ToString never
            // creates the collection or messenger; a null field appends nothing.
            stringBuilder.Append("Base: ").Append(base.ToString());
            stringBuilder.Append(", TabShapeItems: ").Append(_tabShapeItems);
            stringBuilder.Append(", ShowDialogMessanger: ").Append(_showDialogMessenger);

            return stringBuilder.ToString();
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// カスタムタブ管理ダイアログの初期化を行います。
        /// </summary>
        public override void Initialize()
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("Initialize");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);

                // カスタムタブ最大登録数の取得
                m_greatestRegistrationCount = Facade.GetCustomDataGreatestRegistrationCount();

                // タブ図形アイテムリストの更新
                this.updateTabList();

                // On an empty list nothing is selected, which leaves edit, replicate and delete
                // disabled.
                if (TabShapeItems.Any())
                {
                    TabShapeItems.First().IsSelected = true;
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region コマンド メソッド

        /// <summary>
        /// [追加] ボタンが押下された時に実行される処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        private void executeAddNew(object i_parameter)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("executeAddNew");
            // The command parameter is expected to be the owner window; any other value becomes
            // null here and dialogs or messages get no owner.
            Window ownerWindow = i_parameter as Window;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                //タイトル部入力ダイアログ（新規登録）を表示する処理
                CDtMessage message = null;

                
                    //初期表示用タブ図形名で登録済みのタブ図形名リストから、タブ図形名を探し、      対象タブ図形名がなければ合致する名称のタブ図形名を取得
                    string defaultTabShapeName = ResourceManager.FindResource("GL_BND_0083_00013") as string;
                    string tabShapeName = defaultTabShapeName;
                    // Starts from the resource default name; only if that name is already taken
                    // does the facade derive a unique name from it.
                    if (!Facade.IsUniqueCustomTabDataName(tabShapeName))
                    {
                        tabShapeName = Facade.CreateUniqueDataName(defaultTabShapeName);
                    }

                    // カスタムタブデフォルトデータを取得
                    CDtTabCustomData defaultCustomPrintInfo = Facade.GetDefaultCustomTabData();

                    // 新規データをメンバに保持する
                    m_manager.SetNewCustomTabData(tabShapeName, defaultCustomPrintInfo);

                    // The child view model shares m_manager, so SetNewCustomTabData must run first
                    // for the dialog to see the new name and defaults.
                    message = new CDtMessage(new CDtCustomTabDialogViewModel(m_manager, BinderStatusViewModel));

                // The owner window travels in the message so the callback can reuse it for error
                // messages.
                message.OwnerWindow = ownerWindow;

                ShowDialogMessanger.Send(message, addNewCallback);
            }
            catch (System.OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [追加] ダイアログ戻りイベント処理を行います。
        /// </summary>
        /// <param name="i_message">戻りメッセージ。</param>
        private void addNewCallback(CDtMessage i_message)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("addNewCallback");
            Window ownerWindow = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_message);

                // A null message throws here, and the general catch below then shows it with
                // ownerWindow still null.
                if (i_message == null)
                {
                    throw new ArgumentNullException("i_message");
                }

                ownerWindow = i_message.OwnerWindow;

                // Any response that is not a shape result, including null, leaves the list
                // untouched.
                CDtCustomTabShapeResultData resultData = i_message.Response as CDtCustomTabShapeResultData;
                if (resultData != null)
                {
                    CDtTabCustomData dialogCustomTabData = convertTabCustomData(resultData);
                    // The facade returns the id of the stored tab, which is used to select it
                    // after the list is rebuilt.
                    Guid selectId = Facade.AddCustomTabData(dialogCustomTabData);
                    this.updateTabList(selectId);
                }
            }
            catch (System.OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [追加] ボタンが実行可能か判定します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        /// <returns>実行可能な場合 true, それ以外 false。</returns>
        private bool canExecuteAddNew(object i_parameter)
        {
            try
            {
                // Any exception while checking disables the button instead of propagating from the
                // command's can-execute query.
                return CanRegisterTabCount;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// [複製] ボタンが押下された時に実行される処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        private void executeReplicate(object i_parameter)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("executeReplicate");
            Window ownerWindow = i_parameter as Window;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                // First() throws when nothing is selected; canExecuteReplicate requires exactly
                // one selection, and if this still fails the general catch shows the error.
                CDtCustomTabShapeItemData selectData = SelectedTabItems.First();
                // The facade creates the copy and returns its new id, which becomes the selection
                // after the refresh.
                Guid selectId = Facade.CreateReplicaCustomTabData(selectData.Id);
                this.updateTabList(selectId);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtTabCustomNameOverLengthException e)
            {
                // A copy whose derived name exceeds the limit gets a dedicated message carrying
                // the manager's TabNameGreatestLength.
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, CDtDefines.DtErrorCode.TabReplicateNameOverLengthError, m_manager.TabNameGreatestLength);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [複製] ボタンが実行可能か判定します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        /// <returns>実行可能な場合 true, それ以外 false。</returns>
        private bool canExecuteReplicate(object i_parameter)
        {
            try
            {
                // Replicate needs exactly one source tab and room under the registration cap for
                // one more.
                return IsSingleSelectTab && CanRegisterTabCount;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// [編集] ボタンが押下された時に実行される処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        private void executeEdit(object i_parameter)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("executeEdit");
            Window ownerWindow = i_parameter as Window;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                CDtMessage message = null;

                // canExecuteEdit guarantees exactly one selected item, so this takes that item's
                // id.
                Guid selectId = SelectedTabItems.First().Id;
                CDtTabCustomData shapeData = Facade.GetCustomTabData(selectId);

                // 新規データをメンバに保持する
                m_manager.SetEditCustomTabData(shapeData);

                message = new CDtMessage(new CDtCustomTabDialogViewModel(m_manager, BinderStatusViewModel));
                message.OwnerWindow = ownerWindow;

                ShowDialogMessanger.Send(message, editCallback);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [編集] ダイアログ戻りイベント処理を行います。
        /// </summary>
        /// <param name="i_message">戻りメッセージ。</param>
        private void editCallback(CDtMessage i_message)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("editCallback");
            Window ownerWindow = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_message);

                if (i_message == null)
                {
                    throw new ArgumentNullException("i_message");
                }

                ownerWindow = i_message.OwnerWindow;

                CDtCustomTabShapeResultData resultData = i_message.Response as CDtCustomTabShapeResultData;
                if (resultData != null)
                {
                    CDtTabCustomData dialogCustomTabData = convertTabCustomData(resultData);
                    // The save is keyed by the DataId from the manager's current data, and the
                    // returned id is selected after refresh.
                    Guid selectId = Facade.EditCustomTabData(dialogCustomTabData.DataId, dialogCustomTabData);
                    this.updateTabList(selectId);
                }

            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [編集] ボタンが実行可能か判定します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        /// <returns>実行可能な場合 true, それ以外 false。</returns>
        private bool canExecuteEdit(object i_parameter)
        {
            try
            {
                // Edit is enabled only for exactly one selected tab.
                return IsSingleSelectTab;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// [削除] ボタンが押下された時に実行される処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        private void executeDelete(object i_parameter)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("executeDelete");
            Window ownerWindow = i_parameter as Window;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                // A null parameter throws before any confirmation and is reported by the general
                // catch with a null owner.
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                // Only a Yes answer deletes; any other result does nothing.
                DtMessageResult result = CDtMessageBox.ShowMessageBox(ownerWindow, "MG_BND_0236");

                if (result == DtMessageResult.Yes)
                {
                    // Ids follow collection order. Items A B C D E with B and D selected: the last
                    // selected is D at index 3, Skip(4) gives E, so E is selected afterwards. With
                    // D and E selected, nothing follows E, so the fallback picks the last
                    // unselected item, C. With all selected, selectedId stays Guid.Empty.
                    IEnumerable<Guid> ids = SelectedTabItems.Select(item => item.Id);
                    Guid selectedId = Guid.Empty;

                    // 選択されているタブのインデックスより、前後の選択状態を調べる
                    IEnumerable<CDtCustomTabShapeItemData> lastTabItem = TabShapeItems.Where(item => item.Id.Equals(ids.Last()));
                    int selectTabIndex = TabShapeItems.IndexOf(lastTabItem.FirstOrDefault());
                    // Items after the last selected one are all unselected, so the first of them
                    // is the nearest surviving neighbour below the deletion.
                    IEnumerable<CDtCustomTabShapeItemData> differentIndex = TabShapeItems.Skip(selectTabIndex + 1);
                    if (differentIndex.Any())
                    {
                        selectedId = differentIndex.First().Id;
                    }
                    else
                    {
                        IEnumerable<CDtCustomTabShapeItemData> lastIndex = TabShapeItems.Where(item => item.IsSelected == false);
                        if (lastIndex.Any())
                        {
                            selectedId = lastIndex.Last().Id;
                        }
                    }

                    // ToList materializes the deferred ids before updateTabList clears and refills
                    // the collection, which would otherwise change what the query yields.
                    Facade.DeleteCustomTabData(ids.ToList());
                    // With Guid.Empty, only an item whose Id equals Guid.Empty would be selected.
                    this.updateTabList(selectedId);
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtCustomTabMessageHelper.ShowMessage(ownerWindow, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [削除] ボタンが実行可能か判定します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        /// <returns>実行可能な場合 true, それ以外 false。</returns>
        private bool canExecuteDelete(object i_parameter)
        {
            try
            {
                return IsExistSelectedTab;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// [書き出し] ボタンが押下された時に実行される処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        private void executeExport(object i_parameter)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("executeExport");
            Window ownerWindow = i_parameter as Window;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_parameter);

                // A missing owner window is rejected before any export dialog is prepared.
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                CDtExportOptionData optionData = new CDtExportOptionData();
                {
                    // The dialog titles, description, default file name and filter all come from
                    // the resource manager; the brace block only groups these assignments.
                    optionData.SelectDialogTitle = ResourceManager.FindResource("GL_BND_0084_0002") as string;
                    optionData.SelectDialogDescription = ResourceManager.FindResource("GL_BND_0084_0004") as string;
                    optionData.SaveFileDialogTitle = ResourceManager.FindResource("GL_BND_0051_0003") as string;
                    optionData.SaveFileDefaultName = ResourceManager.FindResource("GL_BND_0051_0005") as string;
                    optionData.SaveFileFilter = ResourceManager.FindResource("GL_SIE_0004_0004") as string;
                }

                // The export instance shows its own dialogs using these options and the owner
                // window.
                CDtCustomTabExport.CreateInstance(ownerWindow, optionData).DoAction();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CIwException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                // Framework exceptions report their own module id and return code in the error
                // code; any other exception falls to the fixed "BND", 100 code below.
                CDtMessageBox.ShowImportExportMessageBox(ownerWindow, "MG_SIE_0016", CDtMessageBox.FormatErrorCode(ce._ModuleId, ce._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowImportExportMessageBox(ownerWindow, "MG_SIE_0016", CDtMessageBox.FormatErrorCode("BND", 100));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// [書き出し] ボタンが実行可能か判定します。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメーター。</param>
        /// <returns>実行可能な場合 true, それ以外 false。</returns>
        private bool canExecuteExport(object i_parameter)
        {
            try
            {
                // Export depends only on there being at least one tab, not on the selection.
                return 0 < TabShapeItems.Count;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// カスタムタブ情報のリストを取得します。
        /// </summary>
        private void updateTabList()
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("updateTabList");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // The list is fetched before Clear, so a facade failure leaves the existing items
                // in place.
                IList<CDtTabCustomData> customTabDataList = Facade.GetCustomTabDataList();

                TabShapeItems.Clear();
                foreach (CDtTabCustomData tabCustomData in customTabDataList)
                {
                    CDtCustomTabShapeItemData addData = null;

                    // New item objects replace the old ones, so every previous IsSelected flag is
                    // discarded; callers restore a selection afterwards.
                    addData = new CDtCustomTabShapeItemData(tabCustomData.DataId);

                    addData.TabName = tabCustomData.DataName;

                    TabShapeItems.Add(addData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// カスタムタブ情報のリストを取得します。
        /// </summary>     
        /// <param name="i_selectId">取得対象のID。</param>    
        private void updateTabList(Guid i_selectId)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName("updateTabList");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_selectId);

                // リストを取得
                this.updateTabList();

                // 選択タグの設定を行う
                IEnumerable<CDtCustomTabShapeItemData> selectItems = TabShapeItems.Where(item => item.Id.Equals(i_selectId));
                // Only the first item with the matching id is selected; no match leaves the list
                // with no selection.
                if (selectItems.Any())
                {
                    selectItems.First().IsSelected = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// カスタムタブ形状情報に、カスタムタブ用の印刷情報を反映してCDtTabCustomDataオブジェクトを返します。
        /// </summary>
        /// <param name="i_resultData">カスタムタブ形状情報。</param>
        /// <returns>カスタムタブ情報のCDtTabCustomDataオブジェクト。</returns>
        private CDtTabCustomData convertTabCustomData(CDtCustomTabShapeResultData i_resultData)
        {
            // Fields are written onto the object returned by the manager, so unchanged fields keep
            // whatever the manager's current data already holds.
            CDtTabCustomData customPrintInfo = m_manager.GetCurrentCustomTabData();
            customPrintInfo.DataName = i_resultData.TabShapeName;

            customPrintInfo.Shape.PaperID = i_resultData.PaperSizeId;
            // The tab format is always set to CustomTab, whatever the stored data had.
            customPrintInfo.Shape.TabFormat = DtTabPaperFormat.CustomTab;
            customPrintInfo.Shape.TabCount = i_resultData.TabCount;

            // The preset for this paper and tab count supplies only the left and right edges; top
            // comes from the start position and height from TabWidth. Preset left 10 and right 30
            // with start 50 and width 20 give LTRB(10, 50, 30, 70).
            Rectangle wkRect = Facade.GetPresetTabShape(customPrintInfo.Shape.PaperID, customPrintInfo.Shape.TabCount).FirstTabRectangularCoordinate;
            int top = i_resultData.TabStartPosition;
            int height = i_resultData.TabWidth;
            wkRect = Rectangle.FromLTRB(wkRect.Left, top, wkRect.Right, top + height);

            customPrintInfo.Shape.FirstTabRectangularCoordinate = wkRect;
            customPrintInfo.Shape.NextTabDistance = i_resultData.NextTabInterval;

            customPrintInfo.PrintSettings.IsPrint = i_resultData.IsPrintChapterName;
            customPrintInfo.PrintSettings.FontSettings.Font = i_resultData.Font;
            customPrintInfo.PrintSettings.FontSettings.Size = i_resultData.FontSize;
            customPrintInfo.PrintSettings.FontSettings.Color = i_resultData.FontColor;
            customPrintInfo.PrintSettings.Alignment = i_resultData.TextAlign;

            return customPrintInfo;
        }

        #endregion
    }
}
