/*
 * Runs annotation and text searches through the search manager that lives on the shared context,
 * and keeps track of which pages that manager may search. The first SearchWord creates the manager
 * and registers isEnableSearchPage as its page filter; that filter reads m_searchablePageFlags.
 * ResetSearchPages clears those flags, and UpdateSearchablePages and UpdateSearchPage set them to
 * true page by page. ClearSearchResult, the two Confirm methods and InitializeSearchPointer set
 * m_isSearchInitialize, and the next SearchWord uses it up by calling InitializeCurrentData before
 * DoSearch. AddSearchManagerEvent and RemoveSearchManagerEvent copy this class's event subscribers
 * onto the manager's events.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Threading.Tasks;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// A class that handles search, inherited <see cref="IDtAnnotationSearchExecutor"/>.
    /// </summary>
    internal class CDtAnnotationSearchExecutor : IDtAnnotationSearchExecutor
    {
        #region Fields

        /// <summary>
        /// The type class name.
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationSearchExecutor";

        /// <summary>
        /// The context.
        /// </summary>
        private CDtAnnotationStatusContext m_context;

        /// <summary>
        /// The searchable page flags.
        /// </summary>
        private CDtAllPageFlags m_searchablePageFlags;

        /// <summary>
        /// The search is initialize.
        /// </summary>
        private bool m_isSearchInitialize;

        /// <summary>
        /// The search lock.
        /// </summary>
        private static object s_searchLockObject;

        /// <summary>
        /// The search word history collection.
        /// </summary>
        private ObservableCollection<string> m_searchWordHistoryDataCollection;

        /// <summary>
        /// The annotation infos.
        /// </summary>
        private IEnumerable<CDtAbstractAnnotationInfo> m_annotationInfos;

        #endregion

        #region Events

        /// <summary>
        /// Check the event of the search start.
        /// </summary>
        public event SearchStartedHandler SearchStarted;

        /// <summary>
        /// Check the event of the search complete.
        /// </summary>
        public event SearchFinishedHandler SearchFinished;

        /// <summary>
        /// Check the event of the search progress.
        /// </summary>
        public event SearchProgressChangedHandler SearchProgressChanged;

        /// <summary>
        /// Check the event of the found search result.
        /// </summary>
        public event SearchFoundHandler SearchFound;

        /// <summary>
        /// Check the event of found manuscript.
        /// </summary>
        public event EventHandler SearchFoundManuscriptEvent;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the search data.
        /// </summary>
        public CDtSearchData SearchData { get; set; }

        /// <summary>
        /// Gets the search word history.
        /// </summary>
        public ObservableCollection<string> SearchWordHistoryDataCollection
        {
            // Returns the collection made in the constructor, which is the same instance handed to
            // CreateSearchManager. Callers watching it therefore see the history object the
            // manager was given.
            get
            {
                return this.m_searchWordHistoryDataCollection;
            }
        }
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtAnnotationSearchExecutor"/> class from being created.
        /// </summary>
        private CDtAnnotationSearchExecutor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAnnotationSearchExecutor"/> class.
        /// </summary>
        /// <param name="i_context">Context class.</param>
        /// <param name="i_annotationInfos">The annotation info.</param>
        internal CDtAnnotationSearchExecutor(
            CDtAnnotationStatusContext i_context,
            IEnumerable<CDtAbstractAnnotationInfo> i_annotationInfos)
        {
            // Every method here pairs a start log with an end log in a finally block, so the end
            // entry is still written when the body throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_context,
                    i_annotationInfos);

                // Stores a new object in the static lock field each time an instance is
                // constructed. UpdateSearchPage locks on whatever this field holds at the moment
                // it is called.
                s_searchLockObject = new object();
                this.m_context = i_context;
                this.m_annotationInfos = i_annotationInfos;
                this.m_searchWordHistoryDataCollection = new ObservableCollection<string>();
                // Page flags are only sized to the document when ResetSearchPages runs. Until then
                // isEnableSearchPage answers from these initial flags.
                this.m_searchablePageFlags = new CDtAllPageFlags(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Object member

        /// <summary>
        /// In addition to the base class, returns the contents of field.
        /// </summary>
        /// <returns>The formatted string.</returns>
        public override string ToString()
        {
            // Includes SearchData and the history collection next to the base text so log output
            // shows the current search state.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "SearchData", this.SearchData,
                "SearchWordHistoryDataCollection", this.SearchWordHistoryDataCollection);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Searches the word.
        /// </summary>
        public void SearchWord()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchWord"));

                // The manager is created lazily on the first search and is stored on the context,
                // so later calls on any holder of that context find it already there. Until this
                // happens, the other methods that check for a null manager do nothing.
                if (this.m_context.SearchManager == null)
                {
                    // Passes the history collection owned by this class and the annotation source,
                    // so the manager works on the same instances this executor holds.
                    this.m_context.CreateSearchManager(this.m_searchWordHistoryDataCollection, this.m_annotationInfos);

                    ////
                    // Register a method to check whether a page can be searched.
                    this.m_context.SearchManager.SetSearchPageChecakHandler(new SearchPageCheckHandler(this.isEnableSearchPage));
                }

                // SearchData must be assigned before SearchWord is called. If it is null, this
                // line throws NullReferenceException after the manager has already been created.
                this.m_context.SearchManager.AddSearchHistory(this.SearchData.SearchWord);

                // Consumes a reset requested since the last search. The flag is cleared right
                // away, so later searches skip InitializeCurrentData until another method asks for
                // a reset again.
                if (this.m_isSearchInitialize)
                {
                    this.m_context.SearchManager.InitializeCurrentData();
                    this.m_isSearchInitialize = false;
                }

                // The search always starts from the context's current page index, within the
                // context's current page count.
                this.m_context.SearchManager.DoSearch(this.SearchData, this.m_context.Common.PageCount, this.m_context.Common.CurrentPageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchWord"));
            }
        }

        /// <summary>
        /// Searches the word cancel.
        /// </summary>
        /// <returns>Whether can cancel.</returns>
        public bool SearchWordCancel()
        {
            // Stays false when no manager exists, because there is no search to cancel.
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchWordCancel"));

                if (this.m_context.SearchManager != null)
                {
                    returnValue = this.m_context.SearchManager.Cancel();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchWordCancel"),
                    "Return = {0}",
                    returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether this instance can search word.
        /// </summary>
        /// <returns>True if the instance can search word otherwise, false</returns>
        public bool CanSearchWord()
        {
            // Whether searching is allowed depends on the context alone. It does not depend on the
            // manager or on the page flags.
            return CDtAnnotationStatusHelper.CanSearchWord(this.m_context);
        }

        /// <summary>
        /// Call search found manuscript.
        /// </summary>
        public void CallSearchFoundManuscript()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CallSearchFoundManuscript"));

                // With no subscribers the event field is null, so the null check makes this call
                // do nothing.
                if (this.SearchFoundManuscriptEvent != null)
                {
                    this.SearchFoundManuscriptEvent.Invoke(this, EventArgs.Empty);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CallSearchFoundManuscript"));
            }
        }
        #endregion

        #region Internal & Private Method

        /// <summary>
        /// Adds the search manager event.
        /// </summary>
        internal void AddSearchManagerEvent()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("AddSearchManagerEvent"));

                // Inside the class, this.SearchStarted and the other event names read the backing
                // delegates as they are at this moment. The manager gets the handlers subscribed
                // so far, and handlers added here afterwards are not forwarded unless this method
                // runs again. Events with no subscribers add null, which changes nothing.
                if (this.m_context.SearchManager != null)
                {
                    this.m_context.SearchManager.SearchStarted += this.SearchStarted;
                    this.m_context.SearchManager.SearchFinished += this.SearchFinished;
                    this.m_context.SearchManager.SearchProgressChanged += this.SearchProgressChanged;
                    this.m_context.SearchManager.SearchFound += this.SearchFound;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("AddSearchManagerEvent"));
            }
        }

        /// <summary>
        /// Removes the search manager event.
        /// </summary>
        internal void RemoveSearchManagerEvent()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("RemoveSearchManagerEvent"));

                // The handlers are removed by delegate equality. If a handler was subscribed or
                // unsubscribed here after AddSearchManagerEvent ran, the delegate passed now may
                // not match what was added.
                if (this.m_context.SearchManager != null)
                {
                    this.m_context.SearchManager.SearchStarted -= this.SearchStarted;
                    this.m_context.SearchManager.SearchFinished -= this.SearchFinished;
                    this.m_context.SearchManager.SearchProgressChanged -= this.SearchProgressChanged;
                    this.m_context.SearchManager.SearchFound -= this.SearchFound;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("RemoveSearchManagerEvent"));
            }
        }

        /// <summary>
        /// Clears the search result.
        /// </summary>
        internal void ClearSearchResult()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ClearSearchResult"));

                // The result is cleared only while the manager's search task is not running.
                // During a running search the call does nothing at all, and the reset flag stays
                // as it was.
                if ((this.m_context.SearchManager != null) && (this.m_context.SearchManager.SearchTaskStatus != TaskStatus.Running))
                {
                    // The rewinder pointer is reset at once, while the current-data reset is left
                    // for the next SearchWord through the flag.
                    this.m_context.SearchManager.InitializeRewinderPointer();
                    this.m_isSearchInitialize = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ClearSearchResult"));
            }
        }

        /// <summary>
        /// Confirms the edited annotations search reset.
        /// </summary>
        internal void ConfirmEditedAnnotationsSearchReset()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ConfirmEditedAnnotationsSearchReset"));

                // Edits to annotations force a reset only when the manager's current target is
                // annotations. With any other target this does nothing.
                if ((this.m_context.SearchManager != null) &&
                    (this.m_context.SearchManager.CurrentSearchTarget == DtSearchTargets.Annotation))
                {
                    this.m_isSearchInitialize = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ConfirmEditedAnnotationsSearchReset"));
            }
        }

        /// <summary>
        /// Confirms the edited pages search reset.
        /// </summary>
        /// <param name="i_pageSettingsList">The page settings list.</param>
        internal void ConfirmEditedPagesSearchReset(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ConfirmEditedPagesSearchReset"),
                    "Argument1 = {0}",
                    i_pageSettingsList);

                // The scan is skipped when no manager exists or a reset is already pending.
                // Otherwise, if the manager exists, a null list throws in the foreach.
                if ((this.m_context.SearchManager != null) && (this.m_isSearchInitialize == false))
                {
                    foreach (var page in i_pageSettingsList)
                    {
                        // The first Update, Add or Delete entry is enough to request a reset, and
                        // the loop stops there. For example, for kinds [other, Add, Delete] the
                        // flag is set on the second entry and the third is never read. An empty
                        // list sets nothing.
                        if (page.Kind == CDtPageChangeSettings.DtKind.Update ||
                            page.Kind == CDtPageChangeSettings.DtKind.Add ||
                            page.Kind == CDtPageChangeSettings.DtKind.Delete)
                        {
                            this.m_isSearchInitialize = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ConfirmEditedPagesSearchReset"));
            }
        }

        /// <summary>
        /// Initializes the search pointer.
        /// </summary>
        internal void InitializeSearchPointer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializeSearchPointer"));

                // A pointer reset is requested only after a manager exists. Before the first
                // search there is nothing to reset, and SearchWord will not call
                // InitializeCurrentData.
                if (this.m_context.SearchManager != null)
                {
                    this.m_isSearchInitialize = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializeSearchPointer"));
            }
        }

        /// <summary>
        /// Updates the searchable pages.
        /// </summary>
        /// <param name="i_loadedPageFlags">Page searchable flags.</param>
        internal void UpdateSearchablePages(CDtAllPageFlags i_loadedPageFlags)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateSearchablePages"),
                    "Argument1 = {0}",
                    i_loadedPageFlags);

                ////
                // Reset
                this.ResetSearchPages();

                // The flags are rebuilt from scratch. A null argument therefore leaves every page
                // unsearchable, and pages not marked true are cleared. For example, loaded flags
                // of count 3 with indexes 0 and 2 true end with pages 0 and 2 searchable and page
                // 1 not.
                if (i_loadedPageFlags != null)
                {
                    for (int i = 0; i < i_loadedPageFlags.Count; i++)
                    {
                        if (i_loadedPageFlags.Check(i, true))
                        {
                            // Each loaded page is set to true one index at a time. The Update call
                            // takes a list, so each index is wrapped in a one-element list.
                            this.m_searchablePageFlags.Update(new List<int>() { i }, true);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateSearchablePages"));
            }
        }

        /// <summary>
        /// Resets the search pages.
        /// </summary>
        internal void ResetSearchPages()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ResetSearchPages"));

                // Resizes the flags to the context's current page count with every page false.
                // After a page count change, indexes from the old size are dropped by this reset.
                this.m_searchablePageFlags.Reset(this.m_context.Common.PageCount, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("ResetSearchPages"));
            }
        }

        /// <summary>
        /// Updates the search page.
        /// </summary>
        /// <param name="i_pageIndex">Page index.</param>
        internal void UpdateSearchPage(int i_pageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateSearchPage"),
                    "Argument1 = {0}",
                    i_pageIndex);

                // The flag update and the manager notification happen inside one lock. Two
                // UpdateSearchPage calls cannot interleave their flag change and their
                // UpdateSearchPage call on the manager.
                lock (s_searchLockObject)
                {
                    // Marks the page as searchable before the manager is told. When the manager
                    // consults isEnableSearchPage during UpdateSearchPage, it sees the new page.
                    this.m_searchablePageFlags.Update(new List<int>() { i_pageIndex }, true);

                    if (this.m_context.SearchManager != null)
                    {
                        // Before the first search there is no manager to notify. The flag is still
                        // recorded, so the page counts as searchable once searching starts.
                        this.m_context.SearchManager.UpdateSearchPage();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("UpdateSearchPage"));
            }
        }

        /// <summary>
        /// Returns a value indicating whether the page can be targeted for searching.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <returns>A value indicating whether the page can be targeted for searching.</returns>
        private bool isEnableSearchPage(int i_pageNumber)
        {
            // Starts as true so that the end log has a value even if the flag check throws. In
            // that case the exception still propagates to the manager.
            bool returnValue = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("isEnableSearchPage"),
                    "Argument1 = {0}",
                    i_pageNumber);

                // The manager calls this delegate for each page it considers, and the page number
                // is passed unchanged as the flag index. A page is searchable only if its flag is
                // true, so with all flags reset every page is refused.
                returnValue = this.m_searchablePageFlags.Check(i_pageNumber, true);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("isEnableSearchPage"),
                    "Return = {0}",
                    returnValue);
            }

            return returnValue;
        }
        #endregion
    }
}
