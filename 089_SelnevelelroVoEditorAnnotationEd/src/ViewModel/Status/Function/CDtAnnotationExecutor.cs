namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Command;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// A class that handles annotation execution.
    /// </summary>
    internal class CDtAnnotationExecutor
    {
        #region Fields

        /// <summary>
        /// The log class name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationExecutor";

        /// <summary>
        /// The favorite annotation function.
        /// </summary>
        private CDtFavoriteAnnotationFunction m_favoriteAnnotationFunction;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the search execution class.
        /// </summary>
        internal CDtAnnotationSearchExecutor Search { get; private set; }

        /// <summary>
        /// Gets the selection execution class.
        /// </summary>
        internal CDtAnnotationSelectExecutor Selection { get; private set; }

        /// <summary>
        /// Gets the annotation edit execution class.
        /// </summary>
        internal CDtAnnotationEditExecutor AnnotationEdit { get; private set; }

        /// <summary>
        /// Gets the signature edit execution class.
        /// </summary>
        internal CDtSignatureEditExecutor SignatureEdit { get; private set; }
        /// <summary>
        /// Gets a value indicating whether insertion tracks the mouse.
        /// </summary>
        internal bool IsInsertTracking
        {
            // Read from AnnotationEdit on every access. No copy is kept here.
            get { return this.AnnotationEdit.IsInsertTracking; }
        }

        /// <summary>
        /// Gets a value indicating whether insertion is sequential.
        /// </summary>
        internal bool IsInsertSequence
        {
            get { return this.AnnotationEdit.IsInsertSequence; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to set settled signature into operatable mode when inserting a stamp.
        /// </summary>
        internal bool IsSettledSignatureWhenInsert
        {
            // The value is stored in SignatureEdit, which receives its starting value from the
            // constructor's last argument. This property only passes reads and writes through to
            // it.
            get { return this.SignatureEdit.IsSettledSignatureWhenInsert; }
            set { this.SignatureEdit.IsSettledSignatureWhenInsert = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAnnotationExecutor"/> class.
        /// </summary>
        /// <param name="i_context">Context class.</param>
        /// <param name="i_annotationSourceCollection">Annotation data source.</param>
        /// <param name="i_signatureSourceCollection">Settled signature data source.</param>
        /// <param name="i_settledSignatureWhenInsertInitialValue">Value for <see cref="IsSettledSignatureWhenInsert"/> to set initialized.</param>
        public CDtAnnotationExecutor(
            CDtAnnotationStatusContext i_context,
            ObservableCollection<CDtAbstractAnnotationInfo> i_annotationSourceCollection,
            ObservableCollection<CDtSignatureData> i_signatureSourceCollection,
            bool i_settledSignatureWhenInsertInitialValue)
        {
            // Builds the parts in dependency order. Search and Selection come first because
            // AnnotationEdit, SignatureEdit and the favourite function all receive them. If these
            // lines were reordered, the later parts would be handed the still-unassigned null
            // properties.
            try
            {
                // The end entry is written in the finally block, so it is logged even when one of
                // the part constructors throws.
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_context,
                    i_annotationSourceCollection,
                    i_signatureSourceCollection,
                    i_settledSignatureWhenInsertInitialValue);

                // Search and Selection are given the same annotation collection argument.
                this.Search = new CDtAnnotationSearchExecutor(
                    i_context,
                    i_annotationSourceCollection);
                this.Selection = new CDtAnnotationSelectExecutor(
                    i_context,
                    i_annotationSourceCollection);
                // Editing needs both selection and search, so it is built only after both exist.
                this.AnnotationEdit = new CDtAnnotationEditExecutor(
                    i_context,
                    this.Selection,
                    this.Search);
                // SignatureEdit also receives the signature collection and the starting value for
                // IsSettledSignatureWhenInsert.
                this.SignatureEdit = new CDtSignatureEditExecutor(
                    i_context,
                    this.Selection,
                    i_annotationSourceCollection,
                    i_signatureSourceCollection,
                    i_settledSignatureWhenInsertInitialValue);

                // The favourite function is private. It can only be reached through the favourite
                // methods below.
                this.m_favoriteAnnotationFunction = new CDtFavoriteAnnotationFunction(i_context, this.Selection, this.Search);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Resets the search pages.
        /// </summary>
        internal void ResetSearchPages()
        {
            // Clears the searchable flag of every page, sized to the context's current page count.
            // Pages become searchable again only through UpdateSearchPage or
            // UpdateSearchablePages.
            this.Search.ResetSearchPages();
        }

        /// <summary>
        /// Confirms the edited annotation to reset search.
        /// </summary>
        internal void ConfirmEditedAnnotationsSearchReset()
        {
            // Has an effect only once a search manager exists and its current target is
            // annotations. Even then, the reset is only flagged here and is carried out by the
            // next SearchWord.
            this.Search.ConfirmEditedAnnotationsSearchReset();
        }

        /// <summary>
        /// Confirms the edited pages to reset search.
        /// </summary>
        /// <param name="i_pageSettingsList">The page settings list.</param>
        internal void ConfirmEditedPagesSearchReset(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            // Flags a reset for the next search only if an entry rotates, inserts or deletes a
            // page. An empty list or other kinds leave the search position unchanged.
            this.Search.ConfirmEditedPagesSearchReset(i_pageSettingsList);
        }

        /// <summary>
        /// Clears the search result.
        /// </summary>
        internal void ClearSearchResult()
        {
            // Ignored while the search task is running, so a clear requested during a search is
            // dropped rather than deferred.
            this.Search.ClearSearchResult();
        }

        /// <summary>
        /// Initializes the search pointer.
        /// </summary>
        internal void InitializeSearchPointer()
        {
            // Does nothing before the first search has created the search manager. Otherwise it
            // only flags a reset for the next SearchWord.
            this.Search.InitializeSearchPointer();
        }

        /// <summary>
        /// Updates the search page.
        /// </summary>
        /// <param name="i_pageIndex">Page index.</param>
        internal void UpdateSearchPage(int i_pageIndex)
        {
            // Marks this one page as searchable and notifies the search manager. Other pages keep
            // their flag.
            this.Search.UpdateSearchPage(i_pageIndex);
        }

        /// <summary>
        /// Updates the searchable pages.
        /// </summary>
        /// <param name="i_allPageFlags">Page searchable flags.</param>
        internal void UpdateSearchablePages(CDtAllPageFlags i_allPageFlags)
        {
            // Replaces the whole searchable set. Every page is cleared first, then only the pages
            // flagged in the argument are set. A null argument leaves no page searchable.
            this.Search.UpdateSearchablePages(i_allPageFlags);
        }

        /// <summary>
        /// Unselects the all annotation.
        /// </summary>
        /// <param name="i_isCallRequest">A value indicating whether it unselect with request call.</param>
        internal void UnSelectAll(bool i_isCallRequest)
        {
            this.Selection.UnSelectAll(i_isCallRequest);
        }

        /// <summary>
        /// UpdateSelectedAnnotation.
        /// </summary>
        /// <param name="i_UpdateSelecionKey">i_UpdateSelecionKey</param>
        internal void UpdateSelectedAnnotation(DtUpdateSelecionKey i_UpdateSelecionKey)
        {
            this.Selection.UpdateSelectedAnnotation(i_UpdateSelecionKey);
        }

        /// <summary>
        /// Executes the delay bring into view.
        /// </summary>
        internal void ExecuteDelayBringIntoView()
        {
            this.Selection.ExecuteDelayBringIntoView();
        }

        /// <summary>
        /// Gets the selected annotation count.
        /// </summary>
        /// <param name="i_includesGroup">The includes group.</param>
        /// <returns>Selected count.</returns>
        internal int GetSelectedAnnotationCount(bool i_includesGroup)
        {
            return this.Selection.GetSelectedAnnotationCount(i_includesGroup);
        }

        /// <summary>
        /// Selects the undo redo annotation.
        /// </summary>
        /// <param name="i_annotationUndoRedoCommandResult">The annotation undo redo command result.</param>
        /// <param name="i_isPageChangedDuringUndoRedo">Whether the page changes asynchronous during Undo/Redo.</param>
        internal void SelectUndoRedoAnnotation(CDtAnnotationUndoRedoCommandResult i_annotationUndoRedoCommandResult, bool i_isPageChangedDuringUndoRedo)
        {
            this.Selection.SelectUndoRedoAnnotation(i_annotationUndoRedoCommandResult, i_isPageChangedDuringUndoRedo);
        }

        /// <summary>
        /// Initializes the mode change.
        /// </summary>
        internal void InitializeModeChange()
        {
            this.Selection.InitializeModeChange();
        }

        /// <summary>
        /// Finalizes the mode change.
        /// </summary>
        internal void FinalizeModeChange()
        {
            this.Selection.FinalizeModeChange();
        }

        /// <summary>
        /// Get AnnotationSettings.
        /// </summary>
        /// <param name="i_type">Annotation type.</param>
        /// <returns>The annotation settings.</returns>
        internal CDtAbstractAnnotationSettings GetAnnotationSettings(AnnotationTypes i_type)
        {
            return this.Selection.GetAnnotationSettings(i_type);
        }

        /// <summary>
        /// Confirms the editing text annotation.
        /// </summary>
        internal void DecideEditingText()
        {
            this.AnnotationEdit.DecideEditingText();
        }

        /// <summary>
        /// Creates the annotation group.
        /// </summary>
        internal void CreateAnnotationGroup()
        {
            this.AnnotationEdit.CreateAnnotationGroup();
        }

        /// <summary>
        /// Determines whether this instance can create annotation group.
        /// </summary>
        /// <returns>True if the instance can create an annotation group.</returns>
        internal bool CanCreateAnnotationGroupExecute()
        {
            return this.AnnotationEdit.CanCreateAnnotationGroupExecute();
        }

        /// <summary>
        /// Is called when create annotation group was cancelled.
        /// </summary>
        internal void CancelAnnotationGroupExecute()
        {
            this.AnnotationEdit.CancelAnnotationGroupExecute();
        }

        /// <summary>
        /// The handler processed when confirm the input author name.
        /// </summary>
        internal void EditAuthorNameExecute()
        {
            this.AnnotationEdit.EditAuthorNameExecute();
        }

        /// <summary>
        /// Determines whether this instance can edit author name execute.
        /// </summary>
        /// <returns>True if the author name can be edited.</returns>
        internal bool CanEditAuthorNameExecute()
        {
            return this.AnnotationEdit.CanEditAuthorNameExecute();
        }

        /// <summary>
        /// Determines whether creating an annotation group can be cancelled.
        /// </summary>
        /// <returns>True if creating an annotation group can be cancelled.</returns>
        internal bool CanCancelAnnotationGroupExecute()
        {
            return this.AnnotationEdit.CanCancelAnnotationGroupExecute();
        }

        /// <summary>
        /// Initializes the mode switch.
        /// </summary>
        internal void InitializeIsSettledSignatureWhenInsert()
        {
            this.SignatureEdit.InitializeIsSettledSignatureWhenInsert();
        }

        /// <summary>
        /// Inspects the warrants.
        /// </summary>
        /// <param name="i_parameter">The stamp date value. Set to null if you want to get it.</param>
        internal void InspectWarrantExecute(object i_parameter)
        {
            this.SignatureEdit.InspectWarrantExecute(i_parameter);
        }

        /// <summary>
        /// Whether inspect warrants can be executed.
        /// </summary>
        /// <param name="i_parameter">The stamp date value. Set to null if you want to get it.</param>
        /// <returns>Value that decides whether to execute.</returns>
        internal bool CanInspectWarrantExecute(object i_parameter)
        {
            return this.SignatureEdit.CanInspectWarrantExecute(i_parameter);
        }

        /// <summary>
        /// Inspects all the warrants.
        /// </summary>
        internal void InspectAllWarrantExecute()
        {
            this.SignatureEdit.InspectAllWarrantExecute();
        }

        /// <summary>
        /// Whether all inspect warrants can be executed.
        /// </summary>
        /// <param name="i_parameter">The stamp date value. Set to null if you want to get it.</param>
        /// <returns>Value that decides whether to execute.</returns>
        internal bool CanInspectAllWarrantExecute(object i_parameter)
        {
            return this.SignatureEdit.CanInspectAllWarrantExecute(i_parameter);
        }

        /// <summary>
        /// Create favorite annotation.
        /// </summary>
        /// <param name="i_parameter">Dialog.</param>
        internal void CreateFavoriteAnnotationExecute(object i_parameter)
        {
            this.m_favoriteAnnotationFunction.CreateFavoriteAnnotationExecute(i_parameter);
        }

        /// <summary>
        /// Check Create favorite annotation.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanCreateFavoriteAnnotationExecute()
        {
            return this.m_favoriteAnnotationFunction.CanCreateFavoriteAnnotationExecute();
        }

        /// <summary>
        /// Register favorite annotation.
        /// </summary>
        internal void RegisterFavoriteAnnotationExecute()
        {
            this.m_favoriteAnnotationFunction.RegisterFavoriteAnnotationExecute();
        }

        /// <summary>
        /// Check register favorite annotation.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanRegisterFavoriteAnnotationExecute()
        {
            return this.m_favoriteAnnotationFunction.CanRegisterFavoriteAnnotationExecute();
        }

        /// <summary>
        /// Unregister favorite annotation.
        /// </summary>
        /// <param name="i_parameter">ID</param>
        internal void UnregisterFavoriteAnnotationExecute(object i_parameter)
        {
            this.m_favoriteAnnotationFunction.UnregisterFavoriteAnnotationExecute(i_parameter);
        }

        /// <summary>
        /// Check unregister favorite annotation.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanUnregisterFavoriteAnnotationExecute()
        {
            return this.m_favoriteAnnotationFunction.CanUnregisterFavoriteAnnotationExecute();
        }

        /// <summary>
        /// Set favorite annotation name.
        /// </summary>
        /// <param name="i_parameter">Dialog parameter</param>
        internal void SetFavoriteNameExecute(object i_parameter)
        {
            this.m_favoriteAnnotationFunction.SetFavoriteNameExecute(i_parameter);
        }

        /// <summary>
        /// Check set favorite name.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanSetFavoriteNameExecute()
        {
            return this.m_favoriteAnnotationFunction.CanSetFavoriteNameExecute();
        }

        /// <summary>
        /// Switch favorite insert style.
        /// </summary>
        /// <param name="i_parameter">ID</param>
        internal void SwitchFavoriteInsertStyleExecute(object i_parameter)
        {
            this.m_favoriteAnnotationFunction.SwitchFavoriteInsertStyleExecute(i_parameter);
        }

        /// <summary>
        /// Check Switch favorite insert style.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanSwitchFavoriteInsertStyleExecute()
        {
            return this.m_favoriteAnnotationFunction.CanSwitchFavoriteInsertStyleExecute();
        }

        /// <summary>
        /// Set all favorite insert style.
        /// </summary>
        /// <param name="i_parameter">Flag</param>
        internal void SetAllFavoriteInsertStyleExecute(object i_parameter)
        {
            this.m_favoriteAnnotationFunction.SetAllFavoriteInsertStyleExecute(i_parameter);
        }

        /// <summary>
        /// Check Set all favorite insert style.
        /// </summary>
        /// <returns>judge</returns>
        internal bool CanSetAllFavoriteInsertStyleExecute()
        {
            return this.m_favoriteAnnotationFunction.CanSetAllFavoriteInsertStyleExecute();
        }

        /// <summary>
        /// Cancels the suppression of favorite annotation creation.
        /// </summary>
        internal void CancelCreateFavoriteAnnotationSuppression()
        {
            this.m_favoriteAnnotationFunction.CancelCreateSuppression();
        }
        #endregion
    }
}
