/*
 * Builds the data behind a ribbon application menu. On the first load it copies a base item list
 * from a handler. In the standard edition it then appends fixed entries for opening files and for
 * creating and managing two kinds of outer output icons, and each of the two management entries
 * owns a submenu collection. Each existing outer output icon gets a dynamic item in the submenu
 * matching its icon type, and internal methods later add or remove single icons. Every dynamic
 * item carries three child entries whose commands take the icon data as parameter. The add and
 * remove methods work on the submenu collections that the first load creates, so they rely on
 * LoadedCommand having run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentOutput;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Holds the top-level menu list and the two icon submenus, and hands out lazily created
    /// commands; the shared status view model decides the edition and supplies the icon collection.
    /// </summary>
    public class CDtRibbonApplicationMenuViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Supplies the edition flag, the document view model and the outer output icon manager,
        /// and is passed on to the system setting command; set once in the constructor.
        /// </summary>
        private CDtCommonStatusViewModel _commonStatusViewModel;
        
        //GUI Command
        CDtVersionInformationCommand _verInfoCmd;
        /// <summary>
        /// Each command field stays null until its property is first read, then is reused.
        /// </summary>
        CDtManualPortalCommand _manPortalCmd;
        CDtOnlineManualPortalCommand _onlineManPortalCmd;
        CDtFeederInformationCommand _feederInfoCmd;

        CDtSystemSettingCommand _sysSetCmd;

        /// <summary>
        /// Produces the base entries of the top-level list; it is called once, on the first load.
        /// </summary>
        private GetRibbonApplicationMenuItemListHandler _getRibbonApplicationMenuItemListHandler;
        /// <summary>
        /// Null until the first load, then a new collection that the fixed standard-edition entries
        /// are appended to.
        /// </summary>
        private ObservableCollection<CDtApplicationMenuItemData> _RegistAndManageMenuItemList;
        /// <summary>
        /// Shared by reference as the SubMenu of the action folder management entry, so adding or
        /// removing items here changes that submenu directly.
        /// </summary>
        private ObservableCollection<CDtApplicationMenuItemData> _actionFolderMenuItemList;
        /// <summary>
        /// Shared by reference as the SubMenu of the edit property management entry, in the same
        /// way as the action folder list.
        /// </summary>
        private ObservableCollection<CDtApplicationMenuItemData> _editPropertyMenuItemList;

        private CDtRecentlyOpenedFileListViewModel _RecentlyOpenedFileListViewModel;

        /// <summary>
        /// Empty means the tooltip has not been built yet; the getter fills it on first read.
        /// </summary>
        private string _CloseCommandToolTipDescription = "";

        private CDtIntegrateRelayCommand _loadedCommand;
        /// <summary>
        /// True until LoadedExecute has finished once; it keeps the menu from being rebuilt on
        /// every later call.
        /// </summary>
        private bool m_FirstLoaded = true;

        private CDtIntegrateRelayCommand _systemSettingCommand;

        /// <summary>
        /// Private so outside code cannot create an instance without a status view model; it only
        /// writes the start and end log entries.
        /// </summary>
        private CDtRibbonApplicationMenuViewModel()
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            try
            {

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// i_commonStatusViewModel and its DocumentViewModel must not be null, because the
        /// recent-file view model is built from them right away; the menu lists stay null until
        /// LoadedCommand runs.
        /// </summary>
        internal CDtRibbonApplicationMenuViewModel(CDtCommonStatusViewModel i_commonStatusViewModel, GetRibbonApplicationMenuItemListHandler i_getRibbonApplicationMenuItemListHandler)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_commonStatusViewModel);
            try
            {
                CommonStatusViewModel = i_commonStatusViewModel;
                // Depends on CommonStatusViewModel having been assigned on the line above.
                this.RecentlyOpenedFileListViewModel = new CDtRecentlyOpenedFileListViewModel(CommonStatusViewModel.DocumentViewModel.RecentlyOpenedFileManager);
                _getRibbonApplicationMenuItemListHandler = i_getRibbonApplicationMenuItemListHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// The private setter raises the change notification; outside code only reads it.
        /// </summary>
        public CDtCommonStatusViewModel
        CommonStatusViewModel
        {
            get
            {
                return _commonStatusViewModel;               
            }
            private set
            {
                _commonStatusViewModel = value;
                NotifyPropertyChanged("CommonStatusViewModel");
            }
        }

        /// <summary>
        /// Created on first read and cached in _verInfoCmd; the other command properties below
        /// follow the same pattern.
        /// </summary>
        CDtVersionInformationCommand VerInfoCmd
        {
            get
            {
                if (_verInfoCmd == null)
                {
                    _verInfoCmd = new CDtVersionInformationCommand();
                }

                return _verInfoCmd;
            }
        }

        CDtManualPortalCommand ManPortalCmd
        {
            get
            {
                if (_manPortalCmd == null)
                {
                    _manPortalCmd = new CDtManualPortalCommand();
                }

                return _manPortalCmd;
            }
        }

        CDtOnlineManualPortalCommand OnlineManPortalCmd
        {
            get
            {
                if (_onlineManPortalCmd == null)
                {
                    _onlineManPortalCmd = new CDtOnlineManualPortalCommand();
                }

                return _onlineManPortalCmd;
            }
        }

        CDtFeederInformationCommand FeederInfoCmd
        {
            get
            {
                if (_feederInfoCmd == null)
                {
                    _feederInfoCmd = new CDtFeederInformationCommand();
                }

                return _feederInfoCmd;
            }
        }

        /// <summary>
        /// Built with whatever CommonStatusViewModel holds at the time of first access, which is
        /// fixed after construction.
        /// </summary>
        CDtSystemSettingCommand SysSetCommand
        {
            get
            {
                if (_sysSetCmd == null)
                {
                    _sysSetCmd = new CDtSystemSettingCommand(CommonStatusViewModel);
                }

                return _sysSetCmd;
            }
        }


        /// <summary>
        /// Read by the view; replacing the whole collection on first load raises a change so
        /// bindings pick up the new instance.
        /// </summary>
        public ObservableCollection<CDtApplicationMenuItemData> RegistAndManageMenuItemList
        {
            get
            {
                return _RegistAndManageMenuItemList;
            }
            private set
            {
                _RegistAndManageMenuItemList = value;
                NotifyPropertyChanged("RegistAndManageMenuItemList");
            }
        }

        public ObservableCollection<CDtApplicationMenuItemData> ActionFolderMenuItemList
        {
            get
            {
                return _actionFolderMenuItemList;
            }
            private set
            {
                _actionFolderMenuItemList = value;
                NotifyPropertyChanged("ActionFolderMenuItemList");
            }
        }

        public ObservableCollection<CDtApplicationMenuItemData> EditPropertyMenuItemList
        {
            get
            {
                return _editPropertyMenuItemList;
            }
            private set
            {
                _editPropertyMenuItemList = value;
                NotifyPropertyChanged("EditPropertyMenuItemList");
            }
        }

        /// <summary>
        /// Created in the constructor from the document's recently opened file manager; unlike the
        /// menu lists, its setter is public.
        /// </summary>
        public CDtRecentlyOpenedFileListViewModel RecentlyOpenedFileListViewModel
        {
            get
            {
                return _RecentlyOpenedFileListViewModel;
            }
            set
            {
                _RecentlyOpenedFileListViewModel = value;
                NotifyPropertyChanged("RecentlyOpenedFileListViewModel");
            }
        }

        /// <summary>
        /// Looks up the resource string, inserts EditorNameString for its {0} placeholder using the
        /// current culture, and caches the result. If the result is empty it is rebuilt on every
        /// read.
        /// </summary>
        public string CloseCommandToolTipDescription
        {
            get
            {
                if (string.IsNullOrEmpty(_CloseCommandToolTipDescription))
                {
                    var tempString = Application.Current.TryFindResource("GL_ITE_0000_2044") as string;
                    _CloseCommandToolTipDescription = string.Format(System.Globalization.CultureInfo.CurrentCulture, tempString, CDtCommonDefines.EditorNameString);
                }

                return _CloseCommandToolTipDescription;
            }
        }

        /// <summary>
        /// Created on first read and cached; each execution forwards its parameter to
        /// LoadedExecute.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(param => this.LoadedExecute(param)
                                                         , false);
                }
                return _loadedCommand;
            }
        }
        private void LoadedExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
            try
            {
                // Only the first call builds the lists; later calls just log.
                if (m_FirstLoaded)
                {
                    createRegistAndManageMenuItemList();
                }
            }
            finally
            {
                // Cleared in finally so that even a build that throws is not retried on the next
                // load.
                m_FirstLoaded = false;
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }

        }

        /// <summary>
        /// The handler must return a non-null sequence, since its result is copied into a new
        /// collection. The two submenu collections are created before the edition check, so in
        /// other editions they exist but stay empty and only the handler's items are shown. In the
        /// standard edition five entries are appended in order: open file, add action folder icon,
        /// manage action folder icons, add edit property icon, manage edit property icons. Each
        /// existing icon is then filed into its submenu.
        /// </summary>
        private void createRegistAndManageMenuItemList()
        {

            RegistAndManageMenuItemList = new ObservableCollection<CDtApplicationMenuItemData>(_getRibbonApplicationMenuItemListHandler());
            ActionFolderMenuItemList = new CDtObservableCollectionEx<CDtApplicationMenuItemData>();
            EditPropertyMenuItemList = new CDtObservableCollectionEx<CDtApplicationMenuItemData>();

            if (CommonStatusViewModel.IsStandardEdition)
            {
                //---------------------------------------------
                // ファイルを開く
                //---------------------------------------------
                var addOpenFileData = new CDtApplicationMenuItemData("GL_ITE_0000_0025",
                                                                     true);
                // Uses the header-and-separator constructor, so this entry is flagged IsSeparator
                // with no command or image.
                RegistAndManageMenuItemList.Add(addOpenFileData);

                //---------------------------------------------
                // 表紙付加・印刷部単位HC付加
                //---------------------------------------------
                var addActionFolderData = new CDtApplicationMenuItemData
                                                ("GL_ITE_0000_0026",
                                                "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_make-l.png",
                                                "GL_ITE_2000_1049",
                                                "GL_ITE_2000_7049",
                                                CDtEditorCommands.CreateOuterOutputIconCmd,
                                                DtOutputIconType.ActionFolder,
                                                false);
                // Built with the constructor that stores DtOutputIconType.ActionFolder as
                // CommandParameter, so the same CreateOuterOutputIconCmd serves both add entries
                // and tells them apart by parameter.
                RegistAndManageMenuItemList.Add(addActionFolderData);

                //---------------------------------------------
                // 表紙付加登録アイコン管理
                //---------------------------------------------
                var actionFolderInfomation = new CDtApplicationMenuItemData
                                                 ("GL_ITE_0000_0028",
                                                 "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_settings-l.png",
                                                 null,
                                                 false,
                                                 null) { IsDisableWhenHasNoItems = true };
                // Assigned after construction so the entry shares the live collection; a
                // constructor submenu argument would be copied instead. IsDisableWhenHasNoItems
                // flags the entry for disabling while this list is empty.
                actionFolderInfomation.SubMenu = ActionFolderMenuItemList;
                RegistAndManageMenuItemList.Add(actionFolderInfomation);

                //---------------------------------------------
                // 後期属性付加アイコン登録
                //---------------------------------------------
                var addEditPorpertyData = new CDtApplicationMenuItemData
                                                ("GL_ITE_0000_0066",
                                                "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_make-l.png",
                                                "GL_ITE_2000_1076",
                                                "GL_ITE_2000_7076",
                                                CDtEditorCommands.CreateOuterOutputIconCmd,
                                                DtOutputIconType.EditProperty,
                                                false);
                // Same command as the action folder add entry, with DtOutputIconType.EditProperty
                // as its parameter.
                RegistAndManageMenuItemList.Add(addEditPorpertyData);

                //---------------------------------------------
                // 後期属性付加登録アイコン管理
                //---------------------------------------------
                var editPropertyInfomation = new CDtApplicationMenuItemData
                                                 ("GL_ITE_0000_0067",
                                                 "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_settings-l.png",
                                                 null,
                                                 false,
                                                 null) { IsDisableWhenHasNoItems = true };
                // Shares EditPropertyMenuItemList by reference, for the same reason as the action
                // folder management entry.
                editPropertyInfomation.SubMenu = EditPropertyMenuItemList;
                RegistAndManageMenuItemList.Add(editPropertyInfomation);

                // ボタン追加処理
                foreach (var outerOutputIconData in CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection)
                {
                    var menuList = getOuterOutputIconMenuList(outerOutputIconData);
                    // For an icon of unknown type the list is null,
                    // ContainsOuterOutputIconMenuItem returns false, and the add call's own catch
                    // logs the failure, so such an icon gets no item.
                    if (!ContainsOuterOutputIconMenuItem(outerOutputIconData, menuList))
                    {
                        addOuterOutputIconApplicationMenuItemData(outerOutputIconData, menuList);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the icon's output type to the submenu that holds it; for any other type it logs an
        /// error and returns null.
        /// </summary>
        private ObservableCollection<CDtApplicationMenuItemData> getOuterOutputIconMenuList(CDtOuterOutputIconData buttonData)
        {
            ObservableCollection<CDtApplicationMenuItemData> targetMenuList = null;

            switch (CDtOuterOutputIconManagerWrapper.GetOutputIconType(buttonData))
            {
                case DtOutputIconType.ActionFolder:
                    targetMenuList = ActionFolderMenuItemList;
                    break;

                case DtOutputIconType.EditProperty:
                    targetMenuList = EditPropertyMenuItemList;
                    break;

                default:
                    CDtDefines.Logger.LogError("Unknown OutputIconType");
                    break;
            }

            return targetMenuList;
        }

        /// <summary>
        /// 既にメニューに含まれているか否かを判定
        /// </summary>
        internal static bool ContainsOuterOutputIconMenuItem(
            CDtOuterOutputIconData i_buttonData,
            ObservableCollection<CDtApplicationMenuItemData> srcMenuItemList)
        {
            // Returns false when either argument is null. Every item in the list must be a
            // CDtDynamicApplicationMenuItemData or Cast throws, which holds for the submenus
            // because only dynamic items are added there. At most one item may match the Id, or
            // SingleOrDefault throws.
            bool isContainedMenuItem = false;

            if ((null != i_buttonData) &&
                (null != srcMenuItemList))
            {
                var foundItem = srcMenuItemList.Cast<CDtDynamicApplicationMenuItemData>().SingleOrDefault
                                    (x => i_buttonData.Id.Equals(x.DynamicControlData.Id));

                if (null != foundItem)
                {
                    isContainedMenuItem = true;
                }
            }

            return isContainedMenuItem;

        }

        /// <summary>
        /// アプリケーションメニュー 外出力アイコン追加処理
        /// </summary>
        internal void AddOuterOutputIconApplicationMenuItemData(CDtOuterOutputIconData i_buttonData)
        {
            // Does nothing outside the standard edition. Unlike the first-load loop it does not
            // check for an existing item with the same Id.
            if (CommonStatusViewModel.IsStandardEdition)
            {
                var menuList = getOuterOutputIconMenuList(i_buttonData);
                addOuterOutputIconApplicationMenuItemData(i_buttonData, menuList);
            }
        }

        /// <summary>
        /// アプリケーションメニュー 外出力アイコン追加処理
        /// </summary>
        internal
        static
        void
        addOuterOutputIconApplicationMenuItemData(
            CDtOuterOutputIconData i_buttonData,
            ObservableCollection<CDtApplicationMenuItemData> srcMenuItemList
        )
        {
            // Any exception is logged and swallowed, leaving the list unchanged. This covers a
            // null list or a null i_buttonData, which makes the dynamic item constructor throw.
            try
            {
                // 登録ファイル管理の下の動的なボタン群はコマンド処理を後から差し込むためコンストラクタには入れない
                var addIconButtonsInRegistAndManageMenuItemList =
                    new ObservableCollection<CDtApplicationMenuItemData>
                    {
                        new CDtApplicationMenuItemData("GL_ITE_0000_0030",
                            CDtEditorCommands.EditOuterOutputIconCmd,
                            i_buttonData,
                            false),
                        new CDtApplicationMenuItemData("GL_ITE_0000_0045",
                            CDtEditorCommands.EditOuterOutputIconColorCmd,
                            i_buttonData,
                            false),
                        new CDtApplicationMenuItemData("GL_ITE_0000_0031",
                            CDtEditorCommands.RemoveOuterOutputIconCmd,
                            i_buttonData,
                            false),
                    };

                // The dynamic item has no command of its own; only its three children act, each
                // receiving i_buttonData as CommandParameter.
                var addIconButton = new CDtDynamicApplicationMenuItemData
                                        (i_buttonData,
                                        null,
                                        addIconButtonsInRegistAndManageMenuItemList);

                srcMenuItemList.Add(addIconButton);
            }
            catch (Exception ex)
            {
                CDtDefines.LogErrorException(ex);
            }
        }

        /// <summary>
        /// アプリケーションメニュー 外出力アイコン削除処理
        /// </summary>
        internal void RemoveOuterOutputIconApplicationMenuItemData(CDtOuterOutputIconData i_buttonData)
        {
            // Not limited to the standard edition; the target list comes from the icon's type.
            removeOuterOutputIconApplicationMenuItemData(i_buttonData, getOuterOutputIconMenuList(i_buttonData));
        }

        /// <summary>
        /// アプリケーションメニュー 外出力アイコン削除処理
        /// </summary>
        static private void removeOuterOutputIconApplicationMenuItemData(CDtOuterOutputIconData i_buttonData, ObservableCollection<CDtApplicationMenuItemData> srcMenuItemList)
        {
            // Finds the first dynamic item whose Id matches, using a culture-sensitive comparison,
            // and removes it by index after the loop, because removing during foreach would make
            // the enumerator throw. With no match, targetIndex stays -1 and the list is left
            // alone.
            var targetIndex = -1;

            foreach (var menuItem in srcMenuItemList)
            {
                var dynamicMenuItem = menuItem as CDtDynamicApplicationMenuItemData;
                if (dynamicMenuItem != null && i_buttonData.Id.Equals(dynamicMenuItem.DynamicControlData.Id, StringComparison.CurrentCulture))
                {
                    // menuItem comes from the list itself, so IndexOf finds it.
                    targetIndex = srcMenuItemList.IndexOf(menuItem);
                    break;
                }
            }
            if (targetIndex >= 0)
            {
                srcMenuItemList.RemoveAt(targetIndex);
            }
        }

        /// <summary>
        /// Both execute and can-execute go through SysSetCommand, so the underlying command object
        /// is created on the first of those calls, not when this relay command is built.
        /// </summary>
        public ICommand SystemSettingCommand
        {
            get
            {
                if (_systemSettingCommand == null)
                {
                    _systemSettingCommand = new CDtIntegrateRelayCommand(param => SysSetCommand.SystemSetingCmdExeHandler(param)
                        , param => SysSetCommand.SystemSettingCmdCanExeHandler(param)
                        , CommonStatusViewModel);
                }

                return _systemSettingCommand;
            }
        }
    }


    /// <summary>
    /// Bindable menu entry that stores resource-key strings rather than display text, plus an image
    /// path, a command with parameter, a separator flag and a submenu. Every setter raises a change
    /// notification only when the value actually differs.
    /// </summary>
    public class CDtApplicationMenuItemData : CDtViewModelBase
    {
        private string _headerKey = string.Empty;
        private bool _recognizesAccessKey = true;
        private bool _isSeparator;
        private string _infomationKey = string.Empty;
        private string _titleKey = string.Empty;
        private ICommand _command;
        /// <summary>
        /// Starts as an empty collection, so SubMenu is not null unless someone assigns null
        /// through the internal setter.
        /// </summary>
        private ObservableCollection<CDtApplicationMenuItemData> _subMenu = new ObservableCollection<CDtApplicationMenuItemData>();
        private object _commandParameter;
        private string _imageSourcePath;
        /// <summary>
        /// Stays null in every constructor; only ImageSourcePath is filled from the arguments.
        /// </summary>
        private ImageSource _imageSource;
        private bool _isDisableWhenHasNoItems;

        public CDtApplicationMenuItemData()
        { }

        /// <summary>
        /// A non-null i_subMenu is copied into a new ObservableCollection, so later changes to the
        /// caller's list do not show up in this entry.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, string i_titleKey, string i_informationKey, ICommand i_command, bool i_isSeparator, IList<CDtApplicationMenuItemData> i_subMenu)
        {
            HeaderKey = i_headerKey;
            ImageSource = null;
            TitleKey = i_titleKey;
            InformationKey = i_informationKey;
            IsSeparator = i_isSeparator;
            Command = i_command;

            if (i_subMenu != null)
            {
                SubMenu = new ObservableCollection<CDtApplicationMenuItemData>(i_subMenu);
            }
        }

        /// <summary>
        /// Header-only variant: title and information keys keep their empty-string defaults.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, ICommand i_command, bool i_isSeparator, IList<CDtApplicationMenuItemData> i_subMenu)
        {
            HeaderKey = i_headerKey;
            ImageSource = null;
            IsSeparator = i_isSeparator;
            Command = i_command;

            if (i_subMenu != null)
            {
                SubMenu = new ObservableCollection<CDtApplicationMenuItemData>(i_subMenu);
            }
        }

        /// <summary>
        /// Full variant; the other image-bearing constructors either chain into this one or repeat
        /// its steps.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, string i_imageSourceKey, string i_titleKey, string i_informationKey, ICommand i_command, bool i_isSeparator, IList<CDtApplicationMenuItemData> i_subMenu)
        {
            HeaderKey = i_headerKey;
            ImageSourcePath = i_imageSourceKey;
            ImageSource = null;
            TitleKey = i_titleKey;
            InformationKey = i_informationKey;
            IsSeparator = i_isSeparator;
            Command = i_command;

            if (i_subMenu != null)
            {
                SubMenu = new ObservableCollection<CDtApplicationMenuItemData>(i_subMenu);
            }
        }

        /// <summary>
        /// 区切りでもサブメニューもない項目を生成する
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, string i_imageSourceKey, string i_titleKey, string i_informationKey, ICommand i_command)
            : this(i_headerKey, i_imageSourceKey, i_titleKey, i_informationKey, i_command, false, null)
        {
        }

        /// <summary>
        /// Chains to the full constructor with no submenu, then sets CommandParameter; the
        /// create-icon entries use it to pass their DtOutputIconType.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, string i_imageSourceKey, string i_titleKey, string i_informationKey, ICommand i_command, object i_commandParameter, bool i_isSeparator)
            : this(i_headerKey, i_imageSourceKey, i_titleKey, i_informationKey, i_command, i_isSeparator, null)
        {
            CommandParameter = i_commandParameter;
        }

        /// <summary>
        /// Variant with header and image but no title or information keys; the icon management
        /// entries use it with a null command.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, string i_imageSourceKey, ICommand i_command, bool i_isSeparator, IList<CDtApplicationMenuItemData> i_subMenu)
        {
            HeaderKey = i_headerKey;
            ImageSourcePath = i_imageSourceKey;
            ImageSource = null;
            IsSeparator = i_isSeparator;
            Command = i_command;

            if (i_subMenu != null)
            {
                SubMenu = new ObservableCollection<CDtApplicationMenuItemData>(i_subMenu);
            }
        }

        /// <summary>
        /// Sets only the header and separator flag; image, command and parameter stay null and the
        /// submenu stays empty.
        /// </summary>
        public CDtApplicationMenuItemData(string i_headerKey, bool i_isSeparator)
        {
            HeaderKey = i_headerKey;
            IsSeparator = i_isSeparator;
        }

        public CDtApplicationMenuItemData (string i_headerKey, string i_imageSourceKey, ICommand i_command, bool i_isSeparator)
            : this (i_headerKey, i_imageSourceKey, i_command, i_isSeparator, null)
        {
        }

        /// <summary>
        /// Used for the per-icon child entries, where i_commandParameter is the icon data the
        /// command acts on.
        /// </summary>
        public CDtApplicationMenuItemData (string i_headerKey, ICommand i_command, object i_commandParameter, bool i_isSeparator)
            : this (i_headerKey, i_command, i_isSeparator, null)
        {
            CommandParameter = i_commandParameter;
        }

        public string
            HeaderKey
        {
            get {
                return _headerKey;
            }
            set {
                // string.Equals is ordinal here, so assigning an equal string raises no
                // notification.
                if (string.Equals(_headerKey, value) == false)
                {
                    _headerKey = value;
                    NotifyPropertyChanged("HeaderKey");
                }
            }
        }

        /// <summary>
        /// Defaults to true; CDtDynamicApplicationMenuItemData sets it to false.
        /// </summary>
        public bool RecognizesAccessKey
        {
            get {
                return _recognizesAccessKey;
            }
            set {
                if (_recognizesAccessKey != value)
                {
                    _recognizesAccessKey = value;
                    NotifyPropertyChanged("RecognizesAccessKey");
                }
            }
        }

        public string ImageSourcePath
        {
            get
            {
                return _imageSourcePath;
            }
            set
            {
                if (string.Equals(_imageSourcePath, value) == false)
                {
                    _imageSourcePath = value;
                    NotifyPropertyChanged("ImageSourcePath");
                }
            }
        }

        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                // Compares with object.Equals, so a new ImageSource equal to the current one
                // raises no notification.
                if (object.Equals(_imageSource, value) == false)
                {
                    _imageSource = value;
                    NotifyPropertyChanged("ImageSource");
                }
            }
        }

        public string TitleKey
        {
            get {
                return _titleKey;
            }
            set {
                if (string.Equals(_titleKey, value) == false)
                {
                    _titleKey = value;
                    NotifyPropertyChanged("TitleKey");
                }
            }
        }
        public string InformationKey
        {
            get
            {
                return _infomationKey;
            }
            set
            {
                if (string.Equals(_infomationKey, value) == false)
                {
                    _infomationKey = value;
                    NotifyPropertyChanged("InformationKey");
                }
            }
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                if (object.Equals(_command, value) == false)
                {
                    _command = value;
                    NotifyPropertyChanged("Command");
                }
            }
        }

        public object CommandParameter
        {
            get
            {
                return _commandParameter;
            }
            set
            {
                if (object.Equals(_commandParameter, value) == false)
                {
                    _commandParameter = value;
                    NotifyPropertyChanged("CommandParameter");
                }
            }
        }

        public bool IsSeparator
        {
            get
            {
                return _isSeparator;
            }
            set
            {
                if (_isSeparator != value)
                {
                    _isSeparator = value;
                    NotifyPropertyChanged("IsSeparator");
                }
            }
        }

        public ObservableCollection<CDtApplicationMenuItemData> SubMenu
        {
            get
            {
                return _subMenu;
            }
            internal set
            {
                // Compared by reference: assigning the same collection instance raises nothing,
                // even if its contents changed.
                if (_subMenu != value)
                {
                    _subMenu = value;
                    NotifyPropertyChanged("SubMenu");
                }
            }
        }

        /// <summary>
        /// 子メニューのアイテム数が0の場合、メニュー非活性にしたいアイテムにTrueを設定する。既存の実装に準拠
        /// </summary>
        public bool IsDisableWhenHasNoItems
        {
            get { return _isDisableWhenHasNoItems; }
            internal set
            {
                if (_isDisableWhenHasNoItems != value)
                {
                    _isDisableWhenHasNoItems = value;
                    NotifyPropertyChanged("IsDisableWhenHasNoItems");
                }
            }
        }
    }

    /// <summary>
    /// Menu item bound to a dynamic control's data, such as an outer output icon; it has no header,
    /// title or information keys, and its identity for lookup is DynamicControlData.Id.
    /// </summary>
    public class CDtDynamicApplicationMenuItemData : CDtApplicationMenuItemData
    {
        private CDtRibbonDynamicControlViewModelBase _dynamicControlData;
        public CDtRibbonDynamicControlViewModelBase DynamicControlData
        {
            get
            {
                return _dynamicControlData;
            }
            set
            {
                // A new value raises a notification either when it differs by object.Equals or
                // when the current value is outer output icon data and IsChangeData reports a
                // change against the new value. If the current value is not icon data, only
                // object.Equals decides.
                var currentIconData = _dynamicControlData as CDtOuterOutputIconData;
                var newIconData = value as CDtOuterOutputIconData;
                // OuterOutputIconはユーザ設定が変わっても同一Idなので特別処理にて対応
                if ((null != currentIconData && currentIconData.IsChangeData(newIconData)) || !Object.Equals(_dynamicControlData, value))
                {
                    _dynamicControlData = value;
                    NotifyPropertyChanged("DynamicControlData");
                }
            }
        }

        /// <summary>
        /// The base constructor runs with null keys and no separator before the null check, so a
        /// null i_dynamicControlData throws ArgumentNullException only after that.
        /// </summary>
        public CDtDynamicApplicationMenuItemData(CDtRibbonDynamicControlViewModelBase i_dynamicControlData, ICommand i_command, IList<CDtApplicationMenuItemData> i_subMenu)
            : base(null, null, null, i_command, false, i_subMenu)
        {
            if (i_dynamicControlData == null)
            {
                throw new ArgumentNullException("i_dynamicControlData");
            }
            RecognizesAccessKey = false;
            DynamicControlData = i_dynamicControlData;
        }
    }
}
