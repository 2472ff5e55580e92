/*
 * Holds the toggle states for the Page tab of the page settings dialog. The toggles cover whether
 * leaf and document page headers and footers are used, whether each prints, whether it shows the
 * page count and the chapter page count, and whether a stamp is printed. Each toggle is created on
 * first read, tied to a DtBindingSourceKey, and cached in its field. Initialize fills the base
 * class's PageExceptionList and AttributeProcessList. It pairs each "use" toggle with the
 * attributes it governs, and pairs each setting toggle with a single attribute. Terminate finishes
 * with the base EndWatchChange.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// Page settings data (Ｐage tab) class
    /// </summary>
    public class CDtPageSettingPageViewModel : CDtPageSettingChildViewModel
    {
        /// <summary>
        /// Prefix for log entries; the method name is appended, so LOG_CLASS_NAME + "Initialize"
        /// gives "CDtPageSettingPageViewModel.Initialize".
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingPageViewModel.";

        #region member
        /// <summary>
        /// Backing fields for the properties below. Each stays null until its getter first runs;
        /// the getter then stores one instance and keeps returning it.
        /// </summary>
        private CDtToggleButtonControlData _isUseLayoutedPageHeader;
        private CDtToggleButtonControlData _isUseLayoutedPageFooter;
        private CDtToggleButtonControlData _isUseDocumentPageHeader;
        private CDtToggleButtonControlData _isUseDocumentPageFooter;
        /// <summary>
        /// The four "append" toggles, one each for leaf header, leaf footer, document header and
        /// document footer, are the print settings that their matching "use" toggle governs in
        /// createAttributeProcessList.
        /// </summary>
        private CDtToggleButtonControlData _appendLayoutedPageHeader;
        private CDtToggleButtonControlData _appendLayoutedPageFooter;
        private CDtToggleButtonControlData _appendDocumentPageHeader;
        private CDtToggleButtonControlData _appendDocumentPageFooter;
        /// <summary>
        /// The page count toggles follow the same four-way split of leaf header, leaf footer,
        /// document header and document footer, and so do the chapter page count toggles after
        /// them.
        /// </summary>
        private CDtToggleButtonControlData _layoutedPageHeaderPageCount;
        private CDtToggleButtonControlData _layoutedPageFooterPageCount;
        private CDtToggleButtonControlData _documentPageHeaderPageCount;
        private CDtToggleButtonControlData _documentPageFooterPageCount;
        private CDtToggleButtonControlData _layoutedPageHeaderChapterPageCount;
        private CDtToggleButtonControlData _layoutedPageFooterChapterPageCount;
        private CDtToggleButtonControlData _documentPageHeaderChapterPageCount;
        private CDtToggleButtonControlData _documentPageFooterChapterPageCount;
        /// <summary>
        /// Only the two stamp fields can also be replaced through public setters; all other fields
        /// are written only by their getters.
        /// </summary>
        private CDtToggleButtonControlData _isUseStamp;
        private CDtToggleButtonControlData _printPageStamp;
        #endregion

        #region property
        /// <summary>
        /// The display content of  the use leaf header
        /// </summary>
        public CDtToggleButtonControlData IsUseLayoutedPageHeader
        {
            // Created on first read with the key IsUseLayoutedPageHeader.
            // createAttributeProcessList reads this property to build the leaf header exception
            // entry, so after Initialize this instance is also held by that entry.
            get
            {
                if (_isUseLayoutedPageHeader == null)
                {
                    _isUseLayoutedPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseLayoutedPageHeader);
                }
                return _isUseLayoutedPageHeader;
            }
        }

        /// <summary>
        /// Setting value of use leaf footer
        /// </summary>
        public CDtToggleButtonControlData IsUseLayoutedPageFooter
        {
            // Lazily created like the header toggle; createAttributeProcessList reads it to build
            // the leaf footer exception entry.
            get
            {
                if (_isUseLayoutedPageFooter == null)
                {
                    _isUseLayoutedPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseLayoutedPageFooter);
                }
                return _isUseLayoutedPageFooter;
            }
        }

        /// <summary>
        /// Setting value of the document header of use
        /// </summary>
        public CDtToggleButtonControlData IsUseDocumentPageHeader
        {
            // Read by createAttributeProcessList for the document header exception entry, which
            // creates it there if nothing read it earlier.
            get
            {
                if (_isUseDocumentPageHeader == null)
                {
                    _isUseDocumentPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseDocumentPageHeader);
                }
                return _isUseDocumentPageHeader;
            }
        }

        /// <summary>
        /// Setting value of the document footer of use
        /// </summary>
        public CDtToggleButtonControlData IsUseDocumentPageFooter
        {
            // Read by createAttributeProcessList for the document footer exception entry.
            get
            {
                if (_isUseDocumentPageFooter == null)
                {
                    _isUseDocumentPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseDocumentPageFooter);
                }
                return _isUseDocumentPageFooter;
            }
        }

        /// <summary>
        /// Setting value of the header printing on the layout page
        /// </summary>
        public CDtToggleButtonControlData AppendLayoutedPageHeader
        {
            // The binding key is IsHeaderLayoutedPage, not a name built from the property; it
            // matches the DtAttribute this toggle is bound to in createAttributeProcessList.
            get
            {
                if (_appendLayoutedPageHeader == null)
                {
                    _appendLayoutedPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderLayoutedPage);
                }
                return _appendLayoutedPageHeader;
            }
        }

        /// <summary>
        /// Setting value of the footer printing on the layout page
        /// </summary>
        public CDtToggleButtonControlData AppendLayoutedPageFooter
        {
            // Keyed IsFooterLayoutedPage, the same name as the attribute whose process entry holds
            // this toggle.
            get
            {
                if (_appendLayoutedPageFooter == null)
                {
                    _appendLayoutedPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterLayoutedPage);
                }
                return _appendLayoutedPageFooter;
            }
        }

        /// <summary>
        /// Setting value of the header printing on the document page
        /// </summary>
        public CDtToggleButtonControlData AppendDocumentPageHeader
        {
            // Keyed IsHeaderDocumentPage, matching the attribute it is bound to.
            get
            {
                if (_appendDocumentPageHeader == null)
                {
                    _appendDocumentPageHeader = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderDocumentPage);
                }
                return _appendDocumentPageHeader;
            }
        }

        /// <summary>
        /// Setting value of footer printing on the document page
        /// </summary>
        public CDtToggleButtonControlData AppendDocumentPageFooter
        {
            // Keyed IsFooterDocumentPage, matching the attribute it is bound to.
            get
            {
                if (_appendDocumentPageFooter == null)
                {
                    _appendDocumentPageFooter = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterDocumentPage);
                }
                return _appendDocumentPageFooter;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing header page number
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageHeaderPageCount
        {
            // Keyed IsHeaderLayoutedPageCount; bound to that attribute's process entry, which is
            // governed by the leaf header "use" toggle.
            get
            {
                if (_layoutedPageHeaderPageCount == null)
                {
                    _layoutedPageHeaderPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderLayoutedPageCount);
                }
                return _layoutedPageHeaderPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing footer page number
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageFooterPageCount
        {
            // Keyed IsFooterLayoutedPageCount; governed by the leaf footer "use" toggle.
            get
            {
                if (_layoutedPageFooterPageCount == null)
                {
                    _layoutedPageFooterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterLayoutedPageCount);
                }
                return _layoutedPageFooterPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing header page number - document pages
        /// </summary>
        public CDtToggleButtonControlData DocumentPageHeaderPageCount
        {
            // Keyed IsHeaderDocumentPageCount; governed by the document header "use" toggle.
            get
            {
                if (_documentPageHeaderPageCount == null)
                {
                    _documentPageHeaderPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderDocumentPageCount);
                }
                return _documentPageHeaderPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing footer page number - document pages
        /// </summary>
        public CDtToggleButtonControlData DocumentPageFooterPageCount
        {
            // Keyed IsFooterDocumentPageCount; governed by the document footer "use" toggle.
            get
            {
                if (_documentPageFooterPageCount == null)
                {
                    _documentPageFooterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterDocumentPageCount);
                }
                return _documentPageFooterPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing header page number - chapter
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageHeaderChapterPageCount
        {
            // Keyed IsHeaderLayoutedPageChapterPageCount. Unlike the print and page count entries,
            // its process entry is given DtUseNoPageExceptionValue.None.
            get
            {
                if (_layoutedPageHeaderChapterPageCount == null)
                {
                    _layoutedPageHeaderChapterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderLayoutedPageChapterPageCount);
                }
                return _layoutedPageHeaderChapterPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing footer page number - chapter
        /// </summary>
        public CDtToggleButtonControlData LayoutedPageFooterChapterPageCount
        {
            // Keyed IsFooterLayoutedPageChapterPageCount; its process entry also takes None.
            get
            {
                if (_layoutedPageFooterChapterPageCount == null)
                {
                    _layoutedPageFooterChapterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterLayoutedPageChapterPageCount);
                }
                return _layoutedPageFooterChapterPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing header page number - document pages - chapter
        /// </summary>
        public CDtToggleButtonControlData DocumentPageHeaderChapterPageCount
        {
            // Keyed IsHeaderDocumentPageChapterPageCount; its process entry takes None.
            get
            {
                if (_documentPageHeaderChapterPageCount == null)
                {
                    _documentPageHeaderChapterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsHeaderDocumentPageChapterPageCount);
                }
                return _documentPageHeaderChapterPageCount;
            }
        }

        /// <summary>
        /// Setting value of the "page and total number of pages" printing footer page number - document pages - chapter
        /// </summary>
        public CDtToggleButtonControlData DocumentPageFooterChapterPageCount
        {
            // Keyed IsFooterDocumentPageChapterPageCount; its process entry takes None.
            get
            {
                if (_documentPageFooterChapterPageCount == null)
                {
                    _documentPageFooterChapterPageCount = new CDtToggleButtonControlData(DtBindingSourceKey.IsFooterDocumentPageChapterPageCount);
                }
                return _documentPageFooterChapterPageCount;
            }
        }

        /// <summary>
        /// Whether to print set color stamp
        /// </summary>
        public CDtToggleButtonControlData IsUseStamp
        {
            // The "use" toggle for the stamp; it governs a single attribute, DtAttribute.Stamp.
            get
            {
                if (_isUseStamp == null)
                {
                    _isUseStamp = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseStamp);
                }
                return _isUseStamp;
            }
            // Assigning null makes the next get create a fresh instance. The exception entry built
            // during Initialize keeps the instance it read then, so a value assigned afterwards is
            // not the one that entry refers to.
            set
            {
                _isUseStamp = value;
            }
        }

        /// <summary>
        /// Page printing color mode setting value of stamps
        /// </summary>
        public CDtToggleButtonControlData PrintPageStamp
        {
            // Bound to DtAttribute.Stamp in createAttributeProcessList under the key
            // PrintPageStamp.
            get
            {
                if (_printPageStamp == null)
                {
                    _printPageStamp = new CDtToggleButtonControlData(DtBindingSourceKey.PrintPageStamp);
                }
                return _printPageStamp;
            }
            // As with IsUseStamp, the process entry built during Initialize keeps the earlier
            // instance if this is replaced later.
            set
            {
                _printPageStamp = value;
            }
        }
        #endregion

        #region method
        /// <summary>
        /// Default constructor. Use forbidden.
        /// </summary>
        private CDtPageSettingPageViewModel()
            : base(null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_accessAssistant">Access assistant object</param>
        /// <param name="i_binderStatusViewModel">Binder status view model object</param>
        public CDtPageSettingPageViewModel(IDtPageSettingChildAccessAssistant i_accessAssistant, CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_accessAssistant, i_binderStatusViewModel)
        {
        }

        /// <summary>
        /// Convert instance in character string
        /// </summary>
        /// <returns>Character string that shows instance especially</returns>
        public override string ToString()
        {
            // Reads the backing fields rather than the properties, so formatting does not create
            // control data as a side effect; toggles never read yet are passed as null.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsUseLayoutedPageHeader", _isUseLayoutedPageHeader,
                "IsUseLayoutedPageFooter", _isUseLayoutedPageFooter,
                "IsUseDocumentPageHeader", _isUseDocumentPageHeader,
                "IsUseDocumentPageFooter", _isUseDocumentPageFooter,
                "AppendLayoutedPageHeader", _appendLayoutedPageHeader,
                "AppendLayoutedPageFooter", _appendLayoutedPageFooter,
                "AppendDocumentPageHeader", _appendDocumentPageHeader,
                "AppendDocumentPageFooter", _appendDocumentPageFooter,
                "LayoutedPageHeaderPageCount", _layoutedPageHeaderPageCount,
                "LayoutedPageFooterPageCount", _layoutedPageFooterPageCount,
                "DocumentPageHeaderPageCount", _documentPageHeaderPageCount,
                "DocumentPageFooterPageCount", _documentPageFooterPageCount,
                "LayoutedPageHeaderChapterPageCount", _layoutedPageHeaderChapterPageCount,
                "LayoutedPageFooterChapterPageCount", _layoutedPageFooterChapterPageCount,
                "DocumentPageHeaderChapterPageCount", _documentPageHeaderChapterPageCount,
                "DocumentPageFooterChapterPageCount", _documentPageFooterChapterPageCount,
                "IsUseStamp", _isUseStamp,
                "PrintPageStamp", _printPageStamp
            );
        }

        /// <summary>
        /// Initialization
        /// </summary>
        public override void Initialize()
        {
            // The finally block writes the end log entry even when building the lists throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Initialize");
                // Builds both lists and starts watching each "use" toggle; the base class needs
                // these lists to be filled before it can sync UI values and attribute values.
                createAttributeProcessList();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Initialize");
            }
        }

        /// <summary>
        /// End process
        /// </summary>
        public override void Terminate()
        {
            try
            {
                // Same start and end logging pattern as Initialize, with the end entry written in
                // finally.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Terminate");
                // Base-class call made when the dialog page ends, after the
                // BeginWatchChangePageException calls made in createAttributeProcessList.
                EndWatchChange();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Terminate");
            }
        }

        /// <summary>
        /// Generation of the property processing information list which is associated with attribute
        /// </summary>
        /// <remarks>
        /// This list is used at synchronization processing of UI value and attribute value. 
        /// </remarks>
        private void createAttributeProcessList()
        {
            // Both lists are cleared first, so each call rebuilds them from scratch instead of
            // appending to entries from an earlier call.
            PageExceptionList.Clear();
            AttributeProcessList.Clear();

            // Leaf header setting
            CDtPageSettingExceptionData usePageHeaderExceptionData = new CDtPageSettingExceptionData(IsUseLayoutedPageHeader);
			// The leaf header "use" toggle governs three attributes: print on leaf page, total
			// page count and chapter page count. Each of these also gets its own process entry
			// below.
			usePageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderLayoutedPage);
            usePageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderLayoutedPageCount);
            usePageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderLayoutedPageChapterPageCount);
            // The exception entry is added before the toggle is passed to
            // BeginWatchChangePageException.
            PageExceptionList.Add(usePageHeaderExceptionData);
            BeginWatchChangePageException(IsUseLayoutedPageHeader);

            // Each process entry links one attribute to the toggle that shows its value. The
            // attribute is also the entry's key in AttributeProcessList, so each attribute appears
            // once.
            CDtPageSettingAttributeProcessData printPageHeaderProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderLayoutedPage);
			printPageHeaderProcessData.BindingControlData = AppendLayoutedPageHeader;
            // Print and total page count entries take DtUseNoPageExceptionValue.Chapter, while the
            // chapter page count entry below takes None. The same split repeats in every header
            // and footer group.
            printPageHeaderProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(printPageHeaderProcessData.Attribute, printPageHeaderProcessData);

            CDtPageSettingAttributeProcessData pageHeaderTotalCountProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderLayoutedPageCount);
            pageHeaderTotalCountProcessData.BindingControlData = LayoutedPageHeaderPageCount;
            pageHeaderTotalCountProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(pageHeaderTotalCountProcessData.Attribute, pageHeaderTotalCountProcessData);

            // The chapter page count entry is the third attribute tied to the leaf header toggle.
            CDtPageSettingAttributeProcessData pageHeaderChapterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderLayoutedPageChapterPageCount);
            pageHeaderChapterProcessData.BindingControlData = LayoutedPageHeaderChapterPageCount;
            pageHeaderChapterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.None;
            AttributeProcessList.Add(pageHeaderChapterProcessData.Attribute, pageHeaderChapterProcessData);

            // Leaf footer setting
            CDtPageSettingExceptionData useLayoutedPageFooterExceptionData = new CDtPageSettingExceptionData(IsUseLayoutedPageFooter);
			// Leaf footer group, built the same way as the leaf header group: the "use" toggle
			// governs the footer's print, page count and chapter page count attributes.
			useLayoutedPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterLayoutedPage);
            useLayoutedPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterLayoutedPageCount);
            useLayoutedPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterLayoutedPageChapterPageCount);
            PageExceptionList.Add(useLayoutedPageFooterExceptionData);
            BeginWatchChangePageException(IsUseLayoutedPageFooter);

            // Print and page count entries take Chapter here as well.
            CDtPageSettingAttributeProcessData printLayoutedPageFooterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterLayoutedPage);
			printLayoutedPageFooterProcessData.BindingControlData = AppendLayoutedPageFooter;
            printLayoutedPageFooterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(printLayoutedPageFooterProcessData.Attribute, printLayoutedPageFooterProcessData);

            CDtPageSettingAttributeProcessData layoutedPageFooterTotalCountProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterLayoutedPageCount);
            layoutedPageFooterTotalCountProcessData.BindingControlData = LayoutedPageFooterPageCount;
            layoutedPageFooterTotalCountProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(layoutedPageFooterTotalCountProcessData.Attribute, layoutedPageFooterTotalCountProcessData);

            // The chapter page count entry takes None, as in the header group.
            CDtPageSettingAttributeProcessData layoutedPageFooterChapterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterLayoutedPageChapterPageCount);
            layoutedPageFooterChapterProcessData.BindingControlData = LayoutedPageFooterChapterPageCount;
            layoutedPageFooterChapterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.None;
            AttributeProcessList.Add(layoutedPageFooterChapterProcessData.Attribute, layoutedPageFooterChapterProcessData);

            // Document header setting
            CDtPageSettingExceptionData useDocumentPageHeaderExceptionData = new CDtPageSettingExceptionData(IsUseDocumentPageHeader);
			// Document header group: the same three-attribute pattern, using the document page
			// attributes.
			useDocumentPageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderDocumentPage);
            useDocumentPageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderDocumentPageCount);
            useDocumentPageHeaderExceptionData.AssociateAttribute.Add(DtAttribute.IsHeaderDocumentPageChapterPageCount);
            PageExceptionList.Add(useDocumentPageHeaderExceptionData);
            BeginWatchChangePageException(IsUseDocumentPageHeader);

            // The document page print and page count entries take Chapter.
            CDtPageSettingAttributeProcessData printDocumentPageHeaderProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderDocumentPage);
			printDocumentPageHeaderProcessData.BindingControlData = AppendDocumentPageHeader;
            printDocumentPageHeaderProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(printDocumentPageHeaderProcessData.Attribute, printDocumentPageHeaderProcessData);

            CDtPageSettingAttributeProcessData documentPageHeaderTotalCountProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderDocumentPageCount);
            documentPageHeaderTotalCountProcessData.BindingControlData = DocumentPageHeaderPageCount;
            documentPageHeaderTotalCountProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(documentPageHeaderTotalCountProcessData.Attribute, documentPageHeaderTotalCountProcessData);

            // The document chapter page count entry takes None.
            CDtPageSettingAttributeProcessData documentPageHeaderChapterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsHeaderDocumentPageChapterPageCount);
            documentPageHeaderChapterProcessData.BindingControlData = DocumentPageHeaderChapterPageCount;
            documentPageHeaderChapterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.None;
            AttributeProcessList.Add(documentPageHeaderChapterProcessData.Attribute, documentPageHeaderChapterProcessData);

            // Document footer setting
            CDtPageSettingExceptionData useDocumentPageFooterExceptionData = new CDtPageSettingExceptionData(IsUseDocumentPageFooter);
			// Document footer group, the last of the four header and footer groups; it follows the
			// same pattern.
			useDocumentPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterDocumentPage);
            useDocumentPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterDocumentPageCount);
            useDocumentPageFooterExceptionData.AssociateAttribute.Add(DtAttribute.IsFooterDocumentPageChapterPageCount);
            PageExceptionList.Add(useDocumentPageFooterExceptionData);
            BeginWatchChangePageException(IsUseDocumentPageFooter);

            // The print and page count entries take Chapter.
            CDtPageSettingAttributeProcessData printDocumentPageFooterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterDocumentPage);
			printDocumentPageFooterProcessData.BindingControlData = AppendDocumentPageFooter;
            printDocumentPageFooterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(printDocumentPageFooterProcessData.Attribute, printDocumentPageFooterProcessData);

            CDtPageSettingAttributeProcessData documentPageFooterTotalCountProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterDocumentPageCount);
            documentPageFooterTotalCountProcessData.BindingControlData = DocumentPageFooterPageCount;
            documentPageFooterTotalCountProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(documentPageFooterTotalCountProcessData.Attribute, documentPageFooterTotalCountProcessData);

            // The chapter page count entry takes None.
            CDtPageSettingAttributeProcessData documentPageFooterChapterProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.IsFooterDocumentPageChapterPageCount);
            documentPageFooterChapterProcessData.BindingControlData = DocumentPageFooterChapterPageCount;
            documentPageFooterChapterProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.None;
            AttributeProcessList.Add(documentPageFooterChapterProcessData.Attribute, documentPageFooterChapterProcessData);

            // Stamp printing setting
            CDtPageSettingExceptionData isUseStampExceptionData = new CDtPageSettingExceptionData(IsUseStamp);
            // Unlike the header and footer groups, the stamp toggle governs only one attribute.
            isUseStampExceptionData.AssociateAttribute.Add(DtAttribute.Stamp);
            PageExceptionList.Add(isUseStampExceptionData);
            BeginWatchChangePageException(IsUseStamp);

            // The stamp process entry binds DtAttribute.Stamp to PrintPageStamp and takes Chapter,
            // like the print entries.
            CDtPageSettingAttributeProcessData printPageStampProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.Stamp);
            printPageStampProcessData.BindingControlData = PrintPageStamp;
            printPageStampProcessData.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter;
            AttributeProcessList.Add(printPageStampProcessData.Attribute, printPageStampProcessData);
        }
        #endregion
    }
}
