using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// Class of data binding in [Header/Footer Detail dialog] 
    /// </summary>
    public class CDtHeaderFooterDetailData : INotifyPropertyChanged
    {
        #region constant variable Declaration

        /// <summary>
        /// Property name of Preview image
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";

        /// <summary>
        /// Property name of IsApplyEnabled
        /// </summary>
        private const string PROPERTY_NAME_IS_APPLY_ENABLED = "IsApplyEnabled";
        #endregion


        #region Priavte variable Declaration

        /// <summary>
        /// Image data
        /// </summary>
        private ImageSource _previewImage;

        /// <summary>
        /// IsApplyEnabled
        /// </summary>
        private bool _isApplyEnabled;

        #endregion
        /// <summary>
        /// Raised only for PreviewImage and IsApplyEnabled. The nested control data objects raise
        /// their own PropertyChanged, and this class listens to those to switch Apply on.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region public variable Declaration
        #region classification
        /// <summary>
        /// Gets or sets the data of Header/footer method section
        /// </summary>
        public CDtSelectableControlData<DtHeaderFooterSettingType> HeaderFooterSettingMethod { get; set; }
        /// <summary>
        /// Gets or sets the item source list of Header/footer chapter list
        /// </summary>
        public CDtSelectableControlData<CDtHeaderFooterListItem> HeaderFooterChapterList { get; set; }
        #endregion
        #region common content
        /// <summary>
        /// Gets or sets the data of TopPage
        /// </summary>
        public CDtToggleButtonControlData HeaderFooterTopPage { get; set; }
        /// <summary>
        /// Gets or sets the data of EndPage
        /// </summary>
        public CDtToggleButtonControlData HeaderFooterEndPage { get; set; }
        /// <summary>
        /// Gets or sets the data of ChapterTopPage
        /// </summary>
        public CDtToggleButtonControlData HeaderFooterChapterTopPage { get; set; }
        /// <summary>
        /// Gets or sets the data of HeaderFooterTwoSidePage
        /// </summary>
        public CDtToggleButtonControlData HeaderFooterTwoSidePage { get; set; }       
        /// <summary>
        /// Gets or sets the data of HeaderFooterObjectionPage
        /// </summary>
        public CDtToggleButtonControlData HeaderFooterObjectionPage { get; set; }
        #endregion
        #region header_text
        /// <summary>
        /// Gets or sets the data of Left Text in Header
        /// </summary>
        public CDtTextControlData HeaderLeftTextData { get; set; }
        /// <summary>
        /// Gets or sets the data of Center Text in Header
        /// </summary>
        public CDtTextControlData HeaderCenterTextData { get; set; }
        /// <summary>
        /// Gets or sets the data of Right Text in Header
        /// </summary>
        public CDtTextControlData HeaderRightTextData { get; set; }
        /// <summary>
        /// Gets or sets the data of Left Text in Footer
        /// </summary>
        public CDtTextControlData FooterLeftTextData { get; set; }
        /// <summary>
        /// Gets or sets the data of Center Text in Footer
        /// </summary>
        public CDtTextControlData FooterCenterTextData { get; set; }
        /// <summary>
        /// Gets or sets the data of Right Text in Footer
        /// </summary>
        public CDtTextControlData FooterRightTextData { get; set; }
        #endregion
        #region image
        /// <summary>
        /// Gets or sets the list item of Left Image in Header
        /// </summary>
        public CDtHeaderFooterImageItem HeaderLeftImageData { get; set; }
        /// <summary>
        /// Gets or sets the list item of Center Image in Header
        /// </summary>
        public CDtHeaderFooterImageItem HeaderCenterImageData { get; set; }
        /// <summary>
        /// Gets or sets the list item of Right Image in Header
        /// </summary>
        public CDtHeaderFooterImageItem HeaderRightImageData { get; set; }
        /// <summary>
        /// Gets or sets the list item of Left Image in Footer
        /// </summary>
        public CDtHeaderFooterImageItem FooterLeftImageData { get; set; }
        /// <summary>
        /// Gets or sets the list item of Center Image in Footer
        /// </summary>
        public CDtHeaderFooterImageItem FooterCenterImageData { get; set; }
        /// <summary>
        /// Gets or sets the list item of Right Image in Footer
        /// </summary>
        public CDtHeaderFooterImageItem FooterRightImageData { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the data of PreviewImage
        /// </summary>
        public ImageSource PreviewImage
        {
            get { return _previewImage; }
            set
            {
                // Assigning a value equal to the current one raises no notification, so repeated
                // refreshes with the same image do not re-render bindings.
                if (!object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    this.OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }

        /// <summary>
        /// Gets or sets the data source of apply button enabled
        /// </summary>
        public bool IsApplyEnabled
        {
            get
            {
                return _isApplyEnabled;
            }
            set
            {
                // Many edits in a row each set this to true, but only the first change from false
                // raises PropertyChanged.
                if (!object.Equals(_isApplyEnabled, value))
                {
                    _isApplyEnabled = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_APPLY_ENABLED);
                }
            }
        }

        /// <summary>
        /// Ignore the event of IsApplyEnabled's property changed
        /// </summary>
        public bool IgnoreApplyButtonIsEnabled { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Every child object is created before any handler is attached. Subscribing first would
        /// hit a null property.
        /// </summary>
        public CDtHeaderFooterDetailData()
        {
            try
            {            
                // The binding source keys tie each object to its control in the dialog. Each key
                // must stay unique to its field.
                HeaderFooterSettingMethod = new CDtSelectableControlData<DtHeaderFooterSettingType>(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterSettingMethod);
                HeaderFooterChapterList = new CDtSelectableControlData<CDtHeaderFooterListItem>(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterChapterList);
                HeaderLeftTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderLeftText);
                HeaderCenterTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderCenterText);
                HeaderRightTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderRightText);
                FooterLeftTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_FooterLeftText);
                FooterCenterTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_FooterCenterText);
                FooterRightTextData = new CDtTextControlData(DtBindingSourceKey.HeaderFooterDetailDialog_FooterRightText);
                HeaderFooterTopPage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterTopPage);
                HeaderFooterEndPage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterEndPage);
                HeaderFooterChapterTopPage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterChapterTopPage);
                HeaderFooterTwoSidePage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterTwoSidePage);
                HeaderFooterObjectionPage = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterDetailDialog_HeaderFooterObjectionPage);
                // Image items take no binding source key, unlike the text and toggle data.
                HeaderLeftImageData = new CDtHeaderFooterImageItem();
                HeaderCenterImageData = new CDtHeaderFooterImageItem();
                HeaderRightImageData = new CDtHeaderFooterImageItem();
                FooterLeftImageData = new CDtHeaderFooterImageItem();
                FooterCenterImageData = new CDtHeaderFooterImageItem();
                FooterRightImageData = new CDtHeaderFooterImageItem();

                // For the setting method, only a change of selected item enables Apply.
                HeaderFooterSettingMethod.PropertyChanged += HeaderFooterSettingMethod_PropertyChanged;

                // All six text fields share one handler, which reacts only to text changes.
                HeaderLeftTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                HeaderCenterTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                HeaderRightTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                FooterLeftTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                FooterCenterTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                FooterRightTextData.PropertyChanged += HeaderFooterTextData_PropertyChanged;
                // All five page toggles share one handler, which reacts only to the checked state.
                HeaderFooterTopPage.PropertyChanged += HeaderFooterPageData_PropertyChanged;
                HeaderFooterEndPage.PropertyChanged += HeaderFooterPageData_PropertyChanged;
                HeaderFooterChapterTopPage.PropertyChanged += HeaderFooterPageData_PropertyChanged;

                HeaderFooterTwoSidePage.PropertyChanged += HeaderFooterPageData_PropertyChanged;
                HeaderFooterObjectionPage.PropertyChanged += HeaderFooterPageData_PropertyChanged;
                // All six image slots share one handler. Four image properties count as an edit.
                HeaderLeftImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
                HeaderCenterImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
                HeaderRightImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
                FooterLeftImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
                FooterCenterImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
                FooterRightImageData.PropertyChanged += HeaderFooterImageData_PropertyChanged;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so a failed construction still reaches
                // the caller and no half-built instance is returned.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Log the member variables and nested class's member variables.
        /// </summary>
        /// <returns>Message for log</returns>
        public override string ToString()
        {
            // Used for logging. Each nested object is written through its own ToString, using the
            // current culture.
            return string.Format(CultureInfo.CurrentCulture, "HeaderFooterSettingMethod:{0}, HeaderFooterChapterList:{1}, HeaderLeftTextData:{2}, HeaderCenterTextData:{3}, HeaderRightTextData:{4}, FooterLeftTextData:{5}, FooterCenterTextData:{6}, FooterRightTextData:{7}, HeaderFooterTopPage:{8}, HeaderFooterEndPage:{9}, HeaderFooterChapterTopPage:{10}, HeaderFooterObjectionPage:{11}, HeaderLeftImageData:{12}, HeaderCenterImageData:{13}, HeaderRightImageData:{14}, FooterLeftImageData:{15}, FooterCenterImageData:{16}, FooterRightImageData:{17}", HeaderFooterSettingMethod, HeaderFooterChapterList, HeaderLeftTextData, HeaderCenterTextData, HeaderRightTextData, FooterLeftTextData, FooterCenterTextData, FooterRightTextData, HeaderFooterTopPage, HeaderFooterEndPage, HeaderFooterChapterTopPage, HeaderFooterObjectionPage, HeaderLeftImageData, HeaderCenterImageData, HeaderRightImageData, FooterLeftImageData, FooterCenterImageData, FooterRightImageData);
        }
        #endregion

        #region Protected Method
        /// <summary>
        /// Call the event of property changed.
        /// If there were the instance related the property, the value of property would be updated the control.
        /// </summary>
        /// <param name="i_info">Name of property</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers, nothing happens.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_info));
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// HeaderFooterChapterList is never subscribed, so choosing a chapter does not by itself
        /// enable Apply.
        /// </summary>
        private void HeaderFooterSettingMethod_PropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            // While IgnoreApplyButtonIsEnabled is true, edits leave IsApplyEnabled unchanged. Set
            // it while filling the fields from code, otherwise loading the current settings
            // switches Apply on.
            if (IgnoreApplyButtonIsEnabled)
            {
                return;
            }

            // Other property names from the selectable data are ignored. None of these handlers
            // ever sets IsApplyEnabled back to false, so clearing it is left to the caller.
            switch (i_e.PropertyName)
            {
                case CDtSelectableControlData<DtHeaderFooterSettingType>.PROPERTY_NAME_SELECTED_ITEM:
                    IsApplyEnabled = true;            
                    break;
                default:
                    break;                   
            }
        }      

        /// <summary>
        /// Only a change of text counts as an edit.
        /// </summary>
        private void HeaderFooterTextData_PropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            if (IgnoreApplyButtonIsEnabled)
            {
                return;
            }
            switch (i_e.PropertyName)
            {
                case CDtTextControlData.PROPERTY_NAME_TEXT:
                    IsApplyEnabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a change of checked state counts as an edit.
        /// </summary>
        private void HeaderFooterPageData_PropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            if (IgnoreApplyButtonIsEnabled)
            {
                return;
            }
            switch (i_e.PropertyName)
            {
                case CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED:
                    IsApplyEnabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A change of file path, drawing data type, scaling type or scale counts as an edit. Any
        /// other image item property is ignored.
        /// </summary>
        private void HeaderFooterImageData_PropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            if (IgnoreApplyButtonIsEnabled)
            {
                return;
            }
            switch (i_e.PropertyName)
            {
                case CDtHeaderFooterImageItem.PROPERTY_NAME_IMAGE_FILE_PATH:
                    IsApplyEnabled = true;
                    break;
                case CDtHeaderFooterImageItem.PROPERTY_NAME_DRAWING_DATA_TYPE:
                    IsApplyEnabled = true;
                    break;
                case CDtHeaderFooterImageItem.PROPERTY_NAME_IMAGE_SCALING_TYPE:
                    IsApplyEnabled = true;
                    break;
                case CDtHeaderFooterImageItem.PROPERTY_NAME_SCALE:
                    IsApplyEnabled = true;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
