/*
 * Defines the Signature editing mode by describing its panes, ribbon and navigation tabs, and by
 * routing every lifecycle hook to a bundle of optional delegates supplied by the caller. The
 * constructor builds all layout descriptions keyed by the mode key: a manuscript work pane, a
 * property pane, one ribbon tab, and a navigation area with a thumbnail tab plus a signature list
 * tab. Each override calls its matching delegate when that member is set and otherwise falls back
 * to a fixed default, so the delegate bundle is the only shared state and must be present. Search,
 * password opening and page editing are reported as disabled, and pasting is refused.
 */
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using System;
using System.Collections.Generic;
using System.Windows;



namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// Signature editingmode class
    /// </summary>
    internal class CDtSignatureEditingMode : CDtEditingMode
    {

        /// <summary>
        /// NavigationTabFigureListHeader
        /// </summary>
        internal const string NAVI_SIGNATURE_LIST_TAB_HEADER_SOURCE = "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/tab_seal_list.png";

        #region Field
        /// <summary>
        /// Holds every callback this mode forwards to; assigned once in the constructor after the
        /// null check, so the overrides only test individual delegate members for null.
        /// </summary>
        private CDtEditingModeDelegates m_editingModeDelegates;
        #endregion Field 

        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_pluginKey">Plugin key</param>
        /// <param name="i_getSignatureRibbonTabDelegate">Get Signature Ribbon Tab delegate.</param>
        /// <param name="i_editingModeDelegates">editingmode delegate comics.</param>
        internal CDtSignatureEditingMode(string i_pluginKey, GetRibbonTabHandler i_getSignatureRibbonTabDelegate,
            CDtEditingModeDelegates i_editingModeDelegates)
            : base(i_pluginKey, "Signature", true) //現段階では仮デフォルト値です。
        {
            // Rejected up front because the constructor dereferences it at once and every override
            // reads it; individual delegate members may still be null.
            if (i_editingModeDelegates == null)
            {
                throw new ArgumentNullException(nameof(i_editingModeDelegates));
            }

            m_editingModeDelegates = i_editingModeDelegates;

            //work pane initialization
            this.WorkPaneInfo = new CDtWorkPaneInfo(
                this.EditModeKey  //fixed(固定値)
                , i_editingModeDelegates.GetWorkPaneDelegate  //fixed(固定値)
                , DtWorkPaneStyle.Manuscript
            );

            // Property pane initialization.
            string dummyPropertyPaneName = string.Empty;
            // The pane name is passed as an empty string; the pane's content and data come from
            // the two delegates.
            this.PropertyPaneInfo = new CDtPropertyPaneInfo (
                  this.EditModeKey  //fixed(固定値)
                , dummyPropertyPaneName
                , i_editingModeDelegates.GetPropertyPaneDelegate  //fixed(固定値)
                , i_editingModeDelegates.GetPropertyPaneInfoDataDelegate
              );

            // Ribbon initialization.
            string signatureRibbonTabName = Application.Current.TryFindResource("GL_ITE_0002_0012") as string;
            // TryFindResource returns null when the key is missing, and the as cast also gives
            // null for a non-string resource, so the tab name may be null here.
            CDtRibbonTabInfo signatureTab = new CDtRibbonTabInfo(this.EditModeKey, i_getSignatureRibbonTabDelegate,
                "SignatureRibbonTab", signatureRibbonTabName, true);
            // The single ribbon tab; it goes into the list and is also passed separately to
            // CDtRibbonInfo.
            List<CDtRibbonTabInfo> ribbonTabList = new List<CDtRibbonTabInfo> { signatureTab };
            this.RibbonInfo = new CDtRibbonInfo(this.EditModeKey, ribbonTabList, signatureTab);

            #region Navigation initialization
            // tab1 
            CDtNavigationTabInfo navigationTab1 =
                new CDtNavigationTabInfo(this.EditModeKey, DtNavigationStyle.Thumbnail, null, null,
                    "ThumbnailNavigationTabItem", null, null);

            //signature
            string navigationTab3Text = "GL_ANO_0003_0031";
            // The header image comes from the pack URI constant; unlike the ribbon tab name, the
            // text string is passed as is, without a resource lookup.
            string navigationTab3 = NAVI_SIGNATURE_LIST_TAB_HEADER_SOURCE;
            CDtNavigationTabInfo navigationTab3Info =
                new CDtNavigationTabInfo(
                    this.EditModeKey,
                    DtNavigationStyle.Individual,
                    i_editingModeDelegates.GetNavigationSignatureListDelegate,
                    i_editingModeDelegates.GetNavigationSignatureListCommandBindingsDelegate,
                    "AnnotationSinatureTabItem",
                    navigationTab3Text,
                    navigationTab3);

            //CreateNavigationTab
            List<CDtNavigationTabInfo> navigationTabList
                = new List<CDtNavigationTabInfo> { navigationTab1, navigationTab3Info };

            // Both tabs are listed, and the signature list tab info is also passed on its own; the
            // thumbnail tab is given no content or command binding delegates.
            this.NavigationInfo =
                new CDtNavigationInfo(
                    this.EditModeKey,
                    i_editingModeDelegates.GetNavigationInfoDataDelegate,
                    navigationTabList,
                    navigationTab3Info);
            #endregion Navigation initialization
        }
        #endregion Constructor 

        #region Override method
        /// <summary>
        /// Editing mode initializing processes.
        /// </summary>
        /// <param name="i_editorParameter">The editor parameter of initialize.</param>
        public override void Initialize(CDtEditorParameter i_editorParameter)
        {
            // Each forwarding override does nothing when its delegate is missing, so a partly
            // filled delegate bundle is accepted.
            if (m_editingModeDelegates.InitializeDelegate != null)
            {
                m_editingModeDelegates.InitializeDelegate(i_editorParameter);
            }
        }

        /// <summary>
        /// EditingMode管理クラスEditingModeChangedInitializationを実行する
        /// </summary>
        public override void ModeChangedInitialize()
        {
            if (m_editingModeDelegates.ModeChangedInitializeDelegate != null)
            {
                m_editingModeDelegates.ModeChangedInitializeDelegate();
            }
        }

        /// <summary>
        /// Finalize processes when the editing mode is changed.
        /// </summary>
        public override void ModeChangedFinalize()
        {
            if (m_editingModeDelegates.ModeChangedFinalizeDelegate != null)
            {
                m_editingModeDelegates.ModeChangedFinalizeDelegate();
            }
        }

        /// <summary>
        /// The history command table after editing mode changed.
        /// </summary>
        /// <param name="i_result"> Command execution result.</param>
        public override void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result)
        {
            if (m_editingModeDelegates.UndoRedoViewModelUpdateDelegate != null)
            {
                m_editingModeDelegates.UndoRedoViewModelUpdateDelegate(i_result);
            }
        }

        /// <summary>
        /// Fix editing.
        /// </summary>
        public override DtFixEditingResult FixEditing()
        {
            // Without a FixEditingDelegate the result stays None.
            DtFixEditingResult fixEditingResult = DtFixEditingResult.None;

            if (m_editingModeDelegates.FixEditingDelegate != null)
            {
                fixEditingResult = m_editingModeDelegates.FixEditingDelegate();
            }

            return fixEditingResult;
        }

        /// <summary>
        /// Judging processes of before save.
        /// ※save：保存
        /// </summary>
        public override bool CanSave()
        {
            // Defaults to true: with no CanSaveDelegate, this mode never blocks saving.
            bool canSave = true;
            if (m_editingModeDelegates.CanSaveDelegate != null)
            {
                canSave = m_editingModeDelegates.CanSaveDelegate();
            }
            return canSave;
        }

        /// <summary>
        /// Save finished processes.
        /// </summary>
        public override void SaveFinished()
        {
            if (m_editingModeDelegates.SaveFinishedDelegate != null)
            {
                // The mode key is the only argument passed on to the save-finished delegate.
                m_editingModeDelegates.SaveFinishedDelegate(this.EditModeKey);
            }
        }

        /// <summary>
        /// Judging processes of before close.
        /// </summary>
        public override bool CanClose()
        {
            // Defaults to true: with no CanCloseDelegate, this mode never blocks closing.
            bool canClose = true;
            if (m_editingModeDelegates.CanCloseDelegate != null)
            {
                canClose = m_editingModeDelegates.CanCloseDelegate();
            }
            return canClose;
        }

        /// <summary>
        /// Close finished processes.
        /// </summary>
        public override void CloseFinished()
        {
            // Finishing a close only triggers saving of configuration data; no other close
            // delegate is called.
            if (m_editingModeDelegates.SaveConfigurationDataDelegate != null)
            {
                m_editingModeDelegates.SaveConfigurationDataDelegate();
            }
        }

        /// <summary>
        /// Determining whether page thumbnails can paste.
        /// </summary>
        /// <param name="i_commandParameter">Command parameter of the paste.</param>
        /// <returns>A page thumbnail can paste.(true : Can paste/false : Can not paste)</returns>
        public override bool CanPaste(object i_commandParameter)
        {
            // Always false regardless of the parameter, so paste is never available in this mode.
            return false;
        }

        /// <summary>
        /// To get the application mode name.
        /// </summary>
        /// <returns>The application mode name.</returns>
        public override string GetModeName()
        {
            // Same literal as the mode name passed to the base constructor.
            return "Signature";
        }

        /// <summary>
        /// Detection (to determine whether you can switch pages).
        /// </summary>
        /// <returns>About the state of the editing (true: can switch the page / false: the page can not be changed).</returns>
        public override bool CanChangeCurrentPageIndex()
        {
            // Starts from the base class answer, which is kept only when no delegate is set; a set
            // delegate replaces it outright. Example: base true, delegate false gives false.
            bool canChangeCurrentPageIndex = base.CanChangeCurrentPageIndex();
            if (m_editingModeDelegates.CanChangeCurrentPageIndexDelegate != null)
            {
                canChangeCurrentPageIndex = m_editingModeDelegates.CanChangeCurrentPageIndexDelegate();
            }
            return canChangeCurrentPageIndex;
        }

        /// <summary>
        /// Check whether the modal mode can be changed.
        /// </summary>
        public override bool CheckCanChangeModalMode()
        {
            // Defaults to true when no delegate is set.
            bool canChangeModalMode = true;
            if (m_editingModeDelegates.CheckCanChangeModalModeDelegate != null)
            {
                canChangeModalMode = m_editingModeDelegates.CheckCanChangeModalModeDelegate();
            }
            return canChangeModalMode;
        }

        /// <summary>
        /// To return a string representation of the current object.
        /// </summary>
        /// <returns>string representation.</returns>
        public override string ToString()
        {
            // Adds nothing beyond the base implementation.
            return base.ToString();
        }

        /// <summary>
        /// DisableFunction
        /// </summary>
        public override DtFunction DisableFunction
        {
            get
            {
                  // The three flags are combined with bitwise OR, so a test for any one of them
                  // finds it set.
                  return DtFunction.Search | DtFunction.OpenPassword | DtFunction.PageEdit;
            }
        }
        #endregion Override method
    }
}
