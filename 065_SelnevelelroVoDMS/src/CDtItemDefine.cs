using System;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Item definition class.
    /// </summary>
    public class CDtItemDefine : CDtItemBasicDefine
    {
        #region Const

        /// <summary>
        /// Folder tag color.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_FOLDERCOLOR = "Selnevel.elroVo.FolderColor";
        /// <summary>
        /// Document title.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_TITLE = "Selnevel.elroVo.Title";
        /// <summary>
        /// Document comment.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_ANNOTATIONTEXT = "Selnevel.elroVo.Annotation";
        /// <summary>
        /// Document has comment.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_HASANNOTATION = "Selnevel.elroVo.HasAnnotation";
        /// <summary>
        /// Document memo.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_MEMO = "Selnevel.elroVo.Memo";
        /// <summary>
        /// Document memo color.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_MEMOCOLOR = "Selnevel.elroVo.MemoColor";
        /// <summary>
        /// Document has memo.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_HASMEMO = "Selnevel.elroVo.HasMemo";
        /// <summary>
        /// Document total pages.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_TOTALPAGES = "Selnevel.elroVo.TotalPages";
        /// <summary>
        /// Document convert category1.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTCATEGORY1 = "Selnevel.elroVo.ConvertCategory1";
        /// <summary>
        /// Document convert category2.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTCATEGORY2 = "Selnevel.elroVo.ConvertCategory2";
        /// <summary>
        /// Document convert category3.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTCATEGORY3 = "Selnevel.elroVo.ConvertCategory3";
        /// <summary>
        /// Document convert tag.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTTAG = "Selnevel.elroVo.ConvertTag";
        /// <summary>
        /// Document convert author.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTAUTHOR = "Selnevel.elroVo.ConvertAuthor";
        /// <summary>
        /// Document convert comment.
        /// </summary>
        public const string EXTENSION_ITEM_PROPERTY_CONVERTCOMMENT = "Selnevel.elroVo.ConvertComment";
        #endregion

        #region Const - Fax Settings
        
        /// <summary>
        /// Fax Active Span.
        /// </summary>
        public const string FAX_CABINET_PROPERTY_ACTIVESPAN = "Selnevel.elroVo.FaxActiveSpan";

        /// <summary>
        /// Fax Library Id.
        /// </summary>
        public const string FAX_CABINET_PROPERTY_LIBRARYID = "Selnevel.elroVo.FaxLibraryId";

        /// <summary>
        /// Job info.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY = "Selnevel.elroVo.Fax";

        /// <summary>
        /// JHD ID.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_JHDID = "Selnevel.elroVo.FaxJhdId";

        /// <summary>
        /// Document send year.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDYEAR = "Selnevel.elroVo.FaxSendYear";

        /// <summary>
        /// Document send month.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDMONTH = "Selnevel.elroVo.FaxSendMonth";

        /// <summary>
        /// Document send day.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDDAY = "Selnevel.elroVo.FaxSendDay";

        /// <summary>
        /// Original job ID.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_ORIGINALCLIENTJOBID = "Selnevel.elroVo.FaxOriginalClientJobId";

        /// <summary>
        /// Transmission settings prefix enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDSETTINGSPREFIXENABLED = "Selnevel.elroVo.FaxSendSettingsPrefixEnabled";

        /// <summary>
        /// Transmission settings prefix.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDSETTINGSPREFIX = "Selnevel.elroVo.FaxSendSettingsPrefix";

        /// <summary>
        /// Transmission settings time to send enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDSETTINGSTIMETOSENDENABLED = "Selnevel.elroVo.FaxSendSettingsTimeToSendEnabled";

        /// <summary>
        /// Transmission settings time to send.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDSETTINGSTIMETOSEND = "Selnevel.elroVo.FaxSendSettingsTimeToSend";

        /// <summary>
        /// Transmission settings line selection.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDSETTINGSLINESELECTION = "Selnevel.elroVo.FaxSendSettingsLineSelection";

        /// <summary>
        /// Cover sheet type.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETTYPE = "Selnevel.elroVo.FaxCoverSheetType";

        /// <summary>
        /// Cover sheet name.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETNAME = "Selnevel.elroVo.FaxCoverSheetName";

        /// <summary>
        /// Cover sheet attention label enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETATTENTIONLABELENABLED = "Selnevel.elroVo.FaxCoverSheetAttentionLabelEnabled";

        /// <summary>
        /// Cover sheet attention label.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETATTENTIONLABEL = "Selnevel.elroVo.FaxCoverSheetAttentionLabel";

        /// <summary>
        /// Cover sheet comment.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETCOMMENT = "Selnevel.elroVo.FaxCoverSheetComment";

        /// <summary>
        /// Cover sheet sender name enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNAMEENABLED = "Selnevel.elroVo.FaxCoverSheetSenderNameEnabled";

        /// <summary>
        /// Cover sheet sender name.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNAME = "Selnevel.elroVo.FaxCoverSheetSenderName";

        /// <summary>
        /// Cover sheet sender company enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERCOMPANYENABLED = "Selnevel.elroVo.FaxCoverSheetSenderCompanyEnabled";

        /// <summary>
        /// Cover sheet sender company.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERCOMPANY = "Selnevel.elroVo.FaxCoverSheetSenderCompany";

        /// <summary>
        /// Cover sheet sender department enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERDEPARTMENTENABLED = "Selnevel.elroVo.FaxCoverSheetSenderDepartmentEnabled";

        /// <summary>
        /// Cover sheet sender department.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERDEPARTMENT = "Selnevel.elroVo.FaxCoverSheetSenderDepartment";

        /// <summary>
        /// Cover sheet sender number enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNUMBERENABLED = "Selnevel.elroVo.FaxCoverSheetSenderNumberEnabled";

        /// <summary>
        /// Cover sheet sender number.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNUMBER = "Selnevel.elroVo.FaxCoverSheetSenderNumber";

        /// <summary>
        /// Cover sheet recipient name enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTNAMEENABLED = "Selnevel.elroVo.FaxCoverSheetRecipientNameEnabled";

        /// <summary>
        /// Cover sheet recipient company enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTCOMPANYENABLED = "Selnevel.elroVo.FaxCoverSheetRecipientCompanyEnabled";

        /// <summary>
        /// Cover sheet recipient department enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTDEPARTMENTENABLED = "Selnevel.elroVo.FaxCoverSheetRecipientDepartmentEnabled";

        /// <summary>
        /// Cover sheet recipient number enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTNUMBERENABLED = "Selnevel.elroVo.FaxCoverSheetRecipientNumberEnabled";

        /// <summary>
        /// Cover sheet logo enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETLOGOENABLED = "Selnevel.elroVo.FaxCoverSheetLogoEnabled";

        /// <summary>
        /// Cover sheet sign enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETSIGNENABLED = "Selnevel.elroVo.FaxCoverSheetSignEnabled";

        /// <summary>
        /// Cover sheet total pages enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETTOTALPAGESENABLED = "Selnevel.elroVo.FaxCoverSheetTotalPagesEnabled";

        /// <summary>
        /// Cover sheet total pages.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETTOTALPAGES = "Selnevel.elroVo.FaxCoverSheetTotalPages";

        /// <summary>
        /// Cover sheet title enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETTITLEENABLED = "Selnevel.elroVo.FaxCoverSheetTitleEnabled";

        /// <summary>
        /// Cover sheet title.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETTITLE = "Selnevel.elroVo.FaxCoverSheetTitle";

        /// <summary>
        /// Special page layout.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SPECIALPAGELAYOUT = "Selnevel.elroVo.FaxSpecialPageLayout";

        /// <summary>
        /// Special page order.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SPECIALPAGEORDER = "Selnevel.elroVo.FaxSpecialPageOrder";

        /// <summary>
        /// Special resolution X.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SPECIALRESOLUTIONX = "Selnevel.elroVo.FaxSpecialResolutionX";

        /// <summary>
        /// Special resolution Y.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SPECIALRESOLUTIONY = "Selnevel.elroVo.FaxSpecialResolutionY";

        /// <summary>
        /// The array of the recipient job tracking ID.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTJOBTRACKINGIDLIST = "Selnevel.elroVo.FaxRecipientJobTrackingIdList";

        /// <summary>
        /// The array of the recipient protocol.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTPROTOCOLLIST = "Selnevel.elroVo.FaxRecipientProtocolList";

        /// <summary>
        /// The array of the recipient number type.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTNUMBERTYPELIST = "Selnevel.elroVo.FaxRecipientNumberTypeList";

        /// <summary>
        /// The array of the recipient name.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTNAMELIST = "Selnevel.elroVo.FaxRecipientNameList";

        /// <summary>
        /// The array of the recipient number.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTNUMBERLIST = "Selnevel.elroVo.FaxRecipientNumberList";

        /// <summary>
        /// The array of the recipient cover sheet index.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTCOVERSHEETINDEXLIST = "Selnevel.elroVo.FaxRecipientCoverSheetIndexList";

        /// <summary>
        /// The array of the recipient company.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTCOMPANYLIST = "Selnevel.elroVo.FaxRecipientCompanyList";

        /// <summary>
        /// The array of the recipient department.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTDEPARTMENTLIST = "Selnevel.elroVo.FaxRecipientDepartmentList";

        /// <summary>
        /// The array of the recipient FCode enabled.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTFCODEENABLEDLIST = "Selnevel.elroVo.FaxRecipientFCodeEnabledList";

        /// <summary>
        /// The array of the recipient ISDN sub address.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_RECIPIENTISDNSUBADDRESSLIST = "Selnevel.elroVo.FaxRecipientISDNSubAddressList";
        
        /// <summary>
        /// The array of the image width.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGEWIDTHLIST = "Selnevel.elroVo.FaxImageWidthList";

        /// <summary>
        /// The array of the image height.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGEHEIGHTLIST = "Selnevel.elroVo.FaxImageHeightList";

        /// <summary>
        /// The array of the image resolution X.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGERESOLUTIONXLIST = "Selnevel.elroVo.FaxImageResolutionXList";

        /// <summary>
        /// The array of the image resolution Y.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGERESOLUTIONYLIST = "Selnevel.elroVo.FaxImageResolutionYList";

        /// <summary>
        /// The array of the image orientation.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGEORIENTATIONLIST = "Selnevel.elroVo.FaxImageOrientationList";

        /// <summary>
        /// The array of the image size.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_IMAGESIZELIST = "Selnevel.elroVo.FaxImageSizeList";

        /// <summary>
        /// The array of the status.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_STATUSLIST = "Selnevel.elroVo.FaxStatusList";

        /// <summary>
        /// The array of the status detail.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_STATUSDETAILLIST = "Selnevel.elroVo.FaxStatusDetailList";

        /// <summary>
        /// The array of the communication start time.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COMMSTARTTIMELIST = "Selnevel.elroVo.FaxCommStartTimeList";

        /// <summary>
        /// The array of the communication end time.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COMMENDTIMELIST = "Selnevel.elroVo.FaxCommEndTimeList";

        /// <summary>
        /// The array of the completed pages.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COMPLETEDPAGESLIST = "Selnevel.elroVo.FaxCompletedPagesList";

        /// <summary>
        /// The array of the send count.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_SENDCOUNTLIST = "Selnevel.elroVo.FaxSendCountList";

        /// <summary>
        /// The client job ID.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_CLIENTJOBID = "Selnevel.elroVo.FaxClientJobId";

        /// <summary>
        /// The folder index.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_FOLDERINDEX = "Selnevel.elroVo.FaxFolderIndex";

        /// <summary>
        /// The cover sheet index.
        /// </summary>
        public const string EXTENSION_FAX_PROPERTY_COVERSHEETINDEX = "Selnevel.elroVo.FaxCoverSheetIndex";
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtItemDefine"/> class.
        /// </summary>
        protected CDtItemDefine()
        {
        }
    }
}
