/*
 * Collects the string keys that name item, cabinet and fax properties, plus one key for an item's
 * inline file text. Every key has the same dot-separated prefix, so the constants differ only in
 * their last segment. The class holds no state; callers use its constants by class name instead of
 * repeating the literals.
 */
namespace Selnevel.elroVo.Common.Data {
    public class CDtItemBasicDefine {
        /// <summary>
        /// Item keys name the basic properties of a stored file: name, id, author, timestamps,
        /// size, version, location, type, checkout state, thumbnails in three sizes, summary and
        /// annotation flags. Each item key is a distinct string within this group.
        /// </summary>
        public const string ITEM_PROPERTY_FILELEAFNAME = "Selnevel.elroVo.FileLeafName";
        public const string ITEM_PROPERTY_NAME = "Selnevel.elroVo.Name";
        public const string ITEM_PROPERTY_ID = "Selnevel.elroVo.Id";
        public const string ITEM_PROPERTY_AUTHOR = "Selnevel.elroVo.Author";
        public const string ITEM_PROPERTY_CREATED = "Selnevel.elroVo.Created";
        public const string ITEM_PROPERTY_FILESIZE = "Selnevel.elroVo.FileSize";
        public const string ITEM_PROPERTY_EDITOR = "Selnevel.elroVo.Editor";
        public const string ITEM_PROPERTY_MODIFIED = "Selnevel.elroVo.Modified";
        public const string ITEM_PROPERTY_LASTMODIFIED = "Selnevel.elroVo.LastModified";
        public const string ITEM_PROPERTY_CURRENTVERSION = "Selnevel.elroVo.CurrentVersion";
        public const string ITEM_PROPERTY_LOCATION = "Selnevel.elroVo.Location";
        public const string ITEM_PROPERTY_ENCODEDABSLOCATION = "Selnevel.elroVo.EncodedAbsLocation";
        public const string ITEM_PROPERTY_FILETYPE = "Selnevel.elroVo.FileType";
        public const string ITEM_PROPERTY_CHECKINCOMMENT = "Selnevel.elroVo.CheckinComment";
        public const string ITEM_PROPERTY_CHECKOUTUSER = "Selnevel.elroVo.CheckoutUser";
        public const string ITEM_PROPERTY_ISCHECKOUT = "Selnevel.elroVo.IsCheckout";
        public const string ITEM_PROPERTY_ISMYCHECKOUTFILE = "Selnevel.elroVo.IsMyCheckoutFile";
        public const string ITEM_PROPERTY_CHECKOUTDATETIME = "Selnevel.elroVo.CheckoutDateTime";
        public const string ITEM_PROPERTY_FILEEXTENSION = "Selnevel.elroVo.FileExtension";
        public const string ITEM_PROPERTY_THUMBNAIL_L = "Selnevel.elroVo.ThumbnailL";
        public const string ITEM_PROPERTY_THUMBNAIL_M = "Selnevel.elroVo.ThumbnailM";
        public const string ITEM_PROPERTY_THUMBNAIL_S = "Selnevel.elroVo.ThumbnailS";
        public const string ITEM_PROPERTY_LOGONUSERNAME = "Selnevel.elroVo.LogOnUserName";
        public const string ITEM_PROPERTY_SUMMARY = "Selnevel.elroVo.Summary";
        public const string ITEM_PROPERTY_HASANNOTATION = "Selnevel.elroVo.HasAnnotation";
        public const string ITEM_PROPERTY_ANNOTATION = "Selnevel.elroVo.Annotation";

        /// <summary>
        /// CABINET_PROPERTY_NAME and CABINET_PROPERTY_AUTHOR hold exactly the same strings as
        /// ITEM_PROPERTY_NAME and ITEM_PROPERTY_AUTHOR. A comparison or dictionary lookup by value
        /// therefore cannot tell those cabinet keys from the matching item keys; only Title and
        /// Description are cabinet-only keys.
        /// </summary>
        public const string CABINET_PROPERTY_NAME = "Selnevel.elroVo.Name";
        public const string CABINET_PROPERTY_TITLE = "Selnevel.elroVo.Title";
        public const string CABINET_PROPERTY_DESCRIPTION = "Selnevel.elroVo.Description";
        public const string CABINET_PROPERTY_AUTHOR = "Selnevel.elroVo.Author";

        /// <summary>
        /// This key names a value rather than a property, and it uses the same prefix, so it sits
        /// in the same key space as the property names.
        /// </summary>
        public const string ITEM_VALUE_FILE_INLINE_TEXT = "Selnevel.elroVo.FileInLineText";

        /// <summary>
        /// Fax keys describe a sent fax: document and sender, printer and machine, the send line,
        /// recipient details, page and image counts, status and timing. Their last segments all
        /// start with Fax, which keeps them apart from the item keys.
        /// </summary>
        public const string FAX_PROPERTY_DOCUMENTNAME = "Selnevel.elroVo.FaxDocumentName";
        public const string FAX_PROPERTY_USERNAME = "Selnevel.elroVo.FaxUserName";
        public const string FAX_PROPERTY_PRINTERNAME = "Selnevel.elroVo.FaxPrinterName";
        public const string FAX_PROPERTY_COVERSHEETCOUNT = "Selnevel.elroVo.FaxCoverSheetCount";
        public const string FAX_PROPERTY_DATACOUNT = "Selnevel.elroVo.FaxDataCount";
        public const string FAX_PROPERTY_SENDTIME = "Selnevel.elroVo.FaxSendTime";
        public const string FAX_PROPERTY_MACHINENAME = "Selnevel.elroVo.FaxMachineName";
        public const string FAX_PROPERTY_LINENAME = "Selnevel.elroVo.FaxSendSettingsLineName";
        public const string FAX_PROPERTY_RECIPIENTPROTOCOL = "Selnevel.elroVo.FaxRecipientProtocol";
        public const string FAX_PROPERTY_RECIPIENTNAME = "Selnevel.elroVo.FaxRecipientName";
        public const string FAX_PROPERTY_RECIPIENTNUMBER = "Selnevel.elroVo.FaxRecipientNumber";
        public const string FAX_PROPERTY_RECIPIENTCOMPANY = "Selnevel.elroVo.FaxRecipientCompany";
        public const string FAX_PROPERTY_RECIPIENTDEPARTMENT = "Selnevel.elroVo.FaxRecipientDepartment";
        public const string FAX_PROPERTY_IMAGESIZE = "Selnevel.elroVo.FaxImageSize";
        public const string FAX_PROPERTY_STATUS = "Selnevel.elroVo.FaxStatus";
        public const string FAX_PROPERTY_RECIPIENTCOUNT = "Selnevel.elroVo.FaxRecipientCount";
        public const string FAX_PROPERTY_COMPLETIONTIME = "Selnevel.elroVo.FaxCompletionTime";
        public const string FAX_PROPERTY_SENDCOUNT = "Selnevel.elroVo.FaxSendCount";
        public const string FAX_PROPERTY_COMPLETEDPAGES = "Selnevel.elroVo.FaxCompletedPages";

        /// <summary>
        /// Because the constructor is protected, code outside the class cannot create an instance
        /// with new; only a subclass can.
        /// </summary>
        protected CDtItemBasicDefine() {
        }

        /// <summary>
        /// Hashing stays the default hash inherited from object.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
