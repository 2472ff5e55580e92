/*
 * Implements the image editing mode. The constructor builds the work pane, ribbon, navigation and
 * status bar descriptors, each holding a callback that produces its view or data only when asked.
 * View models, setting data and the import launcher are created lazily on first access and then
 * cached. The status, document and work pane view models and the import launcher read the editor
 * parameter stored by Initialize, so Initialize must run before they are first used.
 * ModeChangedInitialize merges the glossary once, prepares the document and status view models and
 * registers commands, and CloseFinished writes the navigation pane state back to the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.Editor.Image.Editor.Configuration;
using Selnevel.elroVo.Editor.Image.Editor.EditingMode;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Image.Editor.View;
using Selnevel.elroVo.Editor.Image.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Image.Editor
{
    /// <summary>
    /// Imag编辑模式实现类
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtImageEditingMode : CDtEditingMode, IDisposable
    {
        #region Private Members

        /// <summary>
        /// 编辑器向导
        /// </summary>
        private Integrate.Editor.Common.CDtEditorParameter m_editorParameter;

        /// <summary>
        /// 词汇表是否已经准备好
        /// </summary>
        private bool m_isGlossaryFileReady;

        /// <summary>
        /// 首次初始化完成标志位
        /// </summary>
        private bool m_isFirstInitializeCompleted;

        /// <summary>
        /// Created once by getScanRibbonTab and reused after that; Dispose only drops the
        /// reference.
        /// </summary>
        private RibbonTab m_imageRibbonTab;

        /// <summary>
        /// 释放完毕的标志位
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// getImageModeNavigationInfoDataCalled标志位，为true，getImageModeNavigationInfoData被调用过。
        /// </summary>
        private bool m_getImageModeNavigationInfoDataCalled;
        #endregion

        #region ViewModel

        /// <summary>
        /// ImageStatusViewModel成员变量
        /// </summary>
        private CDtImageStatusViewModel _imageStatusViewModel;

        /// <summary>
        /// ImageDocumentViewModel成员变量
        /// </summary>
        private CDtImageDocumentViewModel _imageDocumentViewModel;

        /// <summary>
        /// iamgeWorkPaneViewModel成员变量
        /// </summary>
        private CDtImageWorkPaneViewModel _imageWorkPaneViewModel;

        /// <summary>
        /// scanRibbonTabViewModel成员变量
        /// </summary>
        private CDtScanRibbonTabViewModel _scanRibbonTabViewModel;

        /// <summary>
        /// imageSettingData成员变量
        /// </summary>
        private CDtSettingData _settingData;

        /// <summary>
        /// 导入启动器
        /// </summary>
        private CDtImageModeImportLauncher _importLauncher;
        #endregion

        #region IImageModeViewModelInstances

        /// <summary>
        /// 通用状态VM
        /// </summary>
        private Integrate.Editor.ViewModel.CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                // Throws NullReferenceException if Initialize has not yet stored the editor
                // parameter.
                return m_editorParameter.CommonStatusViewModel;
            }
        }

        /// <summary>
        /// 视图模型实例
        /// </summary>
        internal CDtImageStatusViewModel ImageStatusViewModel
        {
            get
            {
                if (_imageStatusViewModel == null)
                {
                    // The status view model gets the whole editor parameter, while the document
                    // view model gets only its common status view model.
                    _imageStatusViewModel = new CDtImageStatusViewModel(m_editorParameter);
                }
                return _imageStatusViewModel;
            }
            private set { _imageStatusViewModel = value; }
        }

        /// <summary>
        /// 视图模型实例
        /// </summary>
        internal CDtImageDocumentViewModel ImageDocumentViewModel
        {
            get
            {
                if (_imageDocumentViewModel == null)
                {
                    _imageDocumentViewModel = new CDtImageDocumentViewModel(m_editorParameter.CommonStatusViewModel);
                }
                return _imageDocumentViewModel;
            }
            private set { _imageDocumentViewModel = value; }
        }

        /// <summary>
        /// 视图模型实例
        /// </summary>
        internal CDtImageWorkPaneViewModel ImageWorkPaneViewModel
        {
            get
            {
                if (_imageWorkPaneViewModel == null)
                {
                    // Reading ImageStatusViewModel and ImageDocumentViewModel here creates them
                    // first if needed, so the work pane shares the same instances that
                    // ModeChangedInitialize and ModeChangedFinalize act on.
                    _imageWorkPaneViewModel = new CDtImageWorkPaneViewModel(m_editorParameter, ImageStatusViewModel, ImageDocumentViewModel);
                }
                return _imageWorkPaneViewModel;
            }
        }

        /// <summary>
        /// Scan[Ribbon]
        /// </summary>
        internal CDtScanRibbonTabViewModel ScanRibbonTabViewModel
        {
            get
            {
                if (_scanRibbonTabViewModel == null)
                {
                    _scanRibbonTabViewModel = new CDtScanRibbonTabViewModel();     
                    // Tab ID is set to the same key that createScanRibbonTabInfo gives the tab
                    // descriptor, so the view model and the descriptor name the same tab.
                    _scanRibbonTabViewModel.RibbonTabID = Image.Editor.CDtDefines.SCAN_RIBBONTAB_KEY;
                }
                return _scanRibbonTabViewModel;
            }
        }

        /// <summary>
        /// 编辑器的设置情报
        /// </summary>
        internal CDtSettingData SettingData
        {
            get
            {
                if (_settingData == null)
                {
                    // Settings are read once and cached; CloseFinished changes this same object
                    // before writing it back.
                    _settingData = CDtSettingManager.Read();
                }
                return _settingData;
            }
        }

        /// <summary>
        /// 导入启动器
        /// </summary>
        private CDtImageModeImportLauncher ImportLauncher
        {
            get
            {
                if (_importLauncher == null)
                {
                    // Created on the first import call, which therefore needs Initialize to have
                    // run first.
                    _importLauncher = new CDtImageModeImportLauncher(m_editorParameter.CommonStatusViewModel);
                }
                return _importLauncher;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="i_pluginKey">插件Key</param>
        internal CDtImageEditingMode(string i_pluginKey)
            : base(i_pluginKey, Image.Editor.CDtDefines.IMAGE_MODE_KEY, false) //Image编辑模式
        {
            //workpane相关情报
            this.WorkPaneInfo = createWorkPaneInfo();

            //Ribbon情报
            this.RibbonInfo = createScanRibbonTabInfo();

            //导航窗口情报
            this.NavigationInfo = createNavigationInfo();

            //状态栏表示情报
            this.StatusBarPaneInfo = createStatusBarPaneInfo();
        }

        #region IDispose

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Passes true so the managed view models are released as well.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="i_isDisposing">是否释放托管资源的标志位</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // Makes any repeated Dispose call a no-op.
            if (m_disposed)
            {
                return;
            }

            if (i_isDisposing)
            {
                // Only the work pane and document view models are disposed here; the scan ribbon
                // view model and the ribbon tab are just dereferenced.
                if (_imageWorkPaneViewModel != null)
                {
                    _imageWorkPaneViewModel.Dispose();
                    _imageWorkPaneViewModel = null;
                }
                if (_scanRibbonTabViewModel != null)
                {
                    _scanRibbonTabViewModel = null;
                }
                if (_imageDocumentViewModel != null)
                {
                    _imageDocumentViewModel.Dispose();
                    _imageDocumentViewModel = null;
                }
                if (m_imageRibbonTab != null)
                {
                    m_imageRibbonTab = null;
                }
            }
            m_disposed = true;
        }
        #endregion

        #region 编辑模式定制相关

        /// <summary>
        /// 设置编辑器向导
        /// </summary>
        public override void Initialize(Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtEditorParameter i_editorParameter)
        {
            // The lazy properties read this field when they first create their objects, so objects
            // already built keep whatever parameter they were given.
            m_editorParameter = i_editorParameter;
        }

        /// <summary>
        /// 切换模式为Image时候的初始化处理
        /// </summary>
        public override void ModeChangedInitialize()
        {
            // The glossary is merged only on the first switch into this mode, and the flag also
            // tells CloseFinished whether the mode was ever entered.
            if (!m_isFirstInitializeCompleted)
            {
                //添加词汇表
                setGlossaryFile();
                // Set after the glossary is added, so later switches only run the view model
                // initialization and command registration below.
                m_isFirstInitializeCompleted = true;
            }
            //文档视图模型的模式切换初始化处理
            this.ImageDocumentViewModel.ModeChangedInitialize();
            //CommandEntry
            commandEntry();
            //StatusBar初始化处理
            this.ImageStatusViewModel.ModeChangedInitialize();
        }

        /// <summary>
        /// 切换模式的后处理
        /// </summary>
        public override void ModeChangedFinalize()
        {
            // Document view model is finalized before the status view model, in the same order
            // that ModeChangedInitialize initializes them.
            this.ImageDocumentViewModel.ModeChangeFinalized();
            this.ImageStatusViewModel.ModeChangedFinalize();
        }

        /// <summary>
        /// 撤销重做后的UI层的更新处理
        /// </summary>
        /// <param name="i_result">撤销重做后的结果</param>
        /// <param name="i_settedCurrentAndSelectedPageIndex">是否给Story Board视图或者Image视图的PageIndex进行了设定</param>
        public override void UndoRedoVMUpdate(Integrate.Editor.Common.CDtUndoRedoCommandResult i_result,
            out bool i_settedCurrentAndSelectedPageIndex)
        {
            // This mode sets no page index after undo or redo, so it always reports false.
            i_settedCurrentAndSelectedPageIndex = false;
        }

        /// <summary>
        /// 关闭编辑器处理完成以后的后处理
        /// </summary>
        public override void CloseFinished()
        {
            // If the mode was never entered, nothing is saved and the stored settings stay as they
            // were.
            if (!m_isFirstInitializeCompleted)
            {
                //editor还没有进行过模式切换
                return;
            }
            //保存设置
            if(this.CommonStatusViewModel.IsSilentLaunch)
            {
                // A silent launch also returns here, so its navigation pane state is not
                // persisted.
                return;
            }

            // The live navigation state is copied into the cached SettingData, which
            // CDtSettingManager.Write then saves.
            SettingData.IsNavigationPaneVisible = this.NavigationInfo.IsNavigationVisible;
            SettingData.NavigationPaneWidth = this.NavigationInfo.NavigationPaneWidth;
            CDtSettingManager.Write(SettingData);
        } 
        #endregion

        #region IImageEditMode成员
        public override string GetModeName()
        {
            // Merges the glossary first so the mode name resource can be found; the cast gives
            // null if the resource is missing or not a string.
            setGlossaryFile();
            return Application.Current.TryFindResource("GL_IME_8000_0000") as string;
        }

        public override void Import(Collection<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
            // Import calls are passed unchanged to the lazily created launcher.
            ImportLauncher.Import(i_fileList, i_insertToTop, i_isCanShowImportDialog);
        } 

        public override void CabinetImport(Window i_fileDialog)
        {
            ImportLauncher.CabinetImport(i_fileDialog);
        }

        public override void ImportFromImportInformationFile(string i_templateName, bool i_forciblyApplyTemplate)
        {
            ImportLauncher.ImportFromImportInformationFile(i_templateName, i_forciblyApplyTemplate);
        }

        public override void WriterImport(string i_filePath, string i_name)
        {
            ImportLauncher.WriterImport(i_filePath, i_name);
        }

        public override bool CanImport()
        {
            // The answer comes from the import launcher alone.
            return ImportLauncher.CanImport();
        }
        #endregion

        #region Overrides of Object

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// The string representation of this instance and its view models.
        /// </returns>
        public override string ToString()
        {
            // Uses the backing fields rather than the properties so that formatting does not
            // create view models; missing ones format as empty text.
            return string.Format(CultureInfo.CurrentCulture, "base:{0} ImageDocumentViewModel:{1} ImageWorkPaneViewModel:{2} ScanRibbonTabViewModel:{3}", base.ToString(), _imageDocumentViewModel, _imageWorkPaneViewModel, _scanRibbonTabViewModel);
        }
        #endregion

        #region createInfosXXXX
        /// <summary>
        /// 创建页面编辑区表示所需的情报
        /// </summary>
        /// <returns>
        /// 页面编辑区表示所需的情报
        /// </returns>
        private CDtWorkPaneInfo createWorkPaneInfo()
        {
            // Each getWorkPane call builds a new CDtImageWorkPane around the one shared work pane
            // view model.
            return new CDtWorkPaneInfo(this.EditModeKey, 
                new GetWorkPaneHandler(getWorkPane), DtWorkPaneStyle.Manuscript);
        }

        /// <summary>
        /// 创建Ribbon情报
        /// </summary>
        /// <returns>
        /// Ribbon情报
        /// </returns>
        private CDtRibbonInfo createScanRibbonTabInfo()
        {
            // The display name is looked up once at construction, so the resource must already be
            // loaded by then or the name stays null.
            string scanRibbonTabDisplayName = Application.Current.TryFindResource("GL_ITE_0002_0025") as string;

            // These lambdas defer creating the view model and reading the resource dictionary
            // until the framework calls them.
            Func<object> i_getViewModelHandler = () => { return ScanRibbonTabViewModel; };
            Func<ResourceDictionary> i_getResourceHandler = () => { return CDtScanResourceDictionary.ScanRibbonTabResource; };
            CDtRibbonTabInfo scanRibbonTabInfo = new CDtRibbonTabInfo(this.EditModeKey, getScanRibbonTab, Image.Editor.CDtDefines.SCAN_RIBBONTAB_KEY, scanRibbonTabDisplayName, false, i_getViewModelHandler, i_getResourceHandler);
            List<CDtRibbonTabInfo> ribbonTabList = new List<CDtRibbonTabInfo>()
            {
                scanRibbonTabInfo //Scan[Edit]
            };
            // The scan tab is the only tab in the list and the same descriptor is also passed as
            // the third argument.
            return new CDtRibbonInfo(this.EditModeKey, ribbonTabList, scanRibbonTabInfo)
            {
                RibbonControlDataList = CDtScanRibbonControls.RibbonControlDataList,
            };
        }

        /// <summary>
        /// 创建导航窗口情报
        /// </summary>
        /// <returns>
        /// 导航窗口情报
        /// </returns>
        private CDtNavigationInfo createNavigationInfo()
        {
            //导航页面选项卡列表
            //Thumbnail导航窗口Tab情报
            CDtNavigationTabInfo thumbnailTabInfo =
                new CDtNavigationTabInfo(this.EditModeKey, DtNavigationStyle.Thumbnail, null, null,
                    "ThumbnailNavigationTabItem", Application.Current.TryFindResource("GL_ITE_0002_0014") as string, null);
            // Thumbnail is the only navigation tab, so index 0 in getImageModeNavigationInfoData
            // always refers to it.
            List<CDtNavigationTabInfo> navigationTabList =
                new List<CDtNavigationTabInfo>() 
                {
                    thumbnailTabInfo //Thumbnail导航窗口
                };
            // getImageModeNavigationInfoData is passed as a callback, so the pane state is
            // computed when the framework asks for it, not here.
            CDtNavigationInfo naviInfo =
                new CDtNavigationInfo(this.EditModeKey, getImageModeNavigationInfoData,  navigationTabList, thumbnailTabInfo);
            return naviInfo;
        }

        /// <summary>
        /// 创建StatusBar情报
        /// </summary>
        /// <returns>StatusBar情报</returns>
        private CDtStatusBarPaneInfo createStatusBarPaneInfo()
        {
            // getStatusBar returns null, so this mode supplies no status bar element.
            return new CDtStatusBarPaneInfo(this.EditModeKey, getStatusBar);
        }

        /// <summary>
        ///设置词汇表
        /// </summary>
        private void setGlossaryFile()
        {
            // Idempotent: GetModeName, getScanRibbonTab and the first mode switch all call this,
            // but the dictionary is merged only once.
            if (m_isGlossaryFileReady)
            {
                return;
            }

            //Add a glossary at run time
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, Image.Editor.CDtDefines.IMAGE_GLOSSARY_FILE_NAME);
            m_isGlossaryFileReady = true;
        }
        #endregion

        #region getXXXX,commandEntry

        /// <summary>
        /// commandEntry
        /// </summary>
        private void commandEntry()
        {
            // Runs on every mode switch and registers the work pane's rotate and context menu
            // commands with the common status view model again.
            this.CommonStatusViewModel.SetCommand(Integrate.Editor.ViewModel.DtCommandList.RotateImage90, this.ImageWorkPaneViewModel.RotatePageCommand);
            this.CommonStatusViewModel.SetCommand(Integrate.Editor.ViewModel.DtCommandList.ShowContextMenu, this.ImageWorkPaneViewModel.ContextMenuOpeningCommand);
        }

        /// <summary>
        /// 获取工作区域
        /// </summary>
        /// <returns>工作区域</returns>
        private FrameworkElement getWorkPane()
        {
            // Each call creates a new view; only the view model behind it is shared.
            return new CDtImageWorkPane(this.ImageWorkPaneViewModel);
        }

        /// <summary>
        /// 获取Image的NavigationInfo
        /// </summary>
        /// <returns>NavigationInfo</returns>
        private CDtNavigationInfoData getImageModeNavigationInfoData()
        {
            // These defaults are replaced in both branches below.
            GridLength navigationPaneWidth = GridLength.Auto;
            bool isNavigationVisible = false;
            CDtNavigationTabInfo selectNavigationTabInfo = null;
            // The first call restores the saved width and visibility and selects the first tab;
            // later calls reuse the live navigation state, so changes made in this mode survive
            // mode switches.
            if(!m_getImageModeNavigationInfoDataCalled)
            {
                //获取首次NavigationInfo时
                navigationPaneWidth = this.SettingData.NavigationPaneWidth;

                isNavigationVisible = this.SettingData.IsNavigationPaneVisible;

                // Index 0 is the thumbnail tab, the only entry that createNavigationInfo puts in
                // the list.
                selectNavigationTabInfo = this.NavigationInfo.NavigationTabList[0];

                m_getImageModeNavigationInfoDataCalled = true;
            }
            else
            {
                navigationPaneWidth = this.NavigationInfo.NavigationPaneWidth;

                isNavigationVisible = this.NavigationInfo.IsNavigationVisible;

                selectNavigationTabInfo = this.NavigationInfo.LastSelectedNavigationTabInfo;
            }

            return new CDtNavigationInfoData(isNavigationVisible, navigationPaneWidth, selectNavigationTabInfo);
        }

        /// <summary>
        /// 取得ScanRibbonTab
        /// </summary>
        /// <returns>ScanRibbonTab</returns>
        private RibbonTab getScanRibbonTab()
        {
            // Ensures the glossary is merged before the tab view is built, even when this callback
            // runs before any mode switch.
            setGlossaryFile();

            // Only one tab view is ever created; later calls return the cached instance.
            if (m_imageRibbonTab == null)
            {
                m_imageRibbonTab = new CDtScanRibbonTabView();
                m_imageRibbonTab.DataContext = ScanRibbonTabViewModel;

                // Runs after DataContext is set and hands the new view's resource dictionary to
                // the view model.
                ScanRibbonTabViewModel.SetRibbonTabResource(m_imageRibbonTab.Resources);
            }
            return m_imageRibbonTab;
        }

        /// <summary>
        /// 获取StatusBar
        /// </summary>
        /// <returns>StatusBar</returns>
        private FrameworkElement getStatusBar()
        {
            // No status bar content for the image mode.
            return null;
        }
        #endregion
    }
}
