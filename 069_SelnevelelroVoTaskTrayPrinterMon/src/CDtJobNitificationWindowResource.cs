/*
 * Loads and holds the text and icons shown in job notification windows, grouped by job kind:
 * print, box store, form registration and fax send, each with completion, transferred, canceled,
 * failed and unknown variants, plus a fax-timer completion and a fax-received entry.
 * LoadResourceFile must run before the properties are read, because every backing field starts out
 * null. It first reads each string from the running WPF application's resources by key, then
 * builds one BitmapImage per entry from a PNG path under the shared app-data Images folder. The
 * properties are plain get/set wrappers over those fields, so callers may replace any entry, and a
 * later load overwrites all of them again.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Gadget;
using System.Reflection;
using Selnevel.elroVo.TaskTray.Utility;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// One instance holds a complete set of strings and images. Its fields are filled only by
    /// LoadResourceFile or by the public setters, and no constructor logic runs beyond the path
    /// field initializers.
    /// </summary>
    public class CDtJobNitificationWindowResource
    {
        /// <summary>
        /// Title shared by the print, box store and form notifications. Fax notifications have
        /// their own title, m_faxJobWindowTitle.
        /// </summary>
        private string m_notificationWindowTitle;

        /// <summary>
        /// Print-job messages, one for each outcome. The store, form and fax groups below use the
        /// same five-outcome layout, which keeps the message fields aligned with the image fields
        /// of the same names.
        /// </summary>
        private string m_printJobCompletionMassage;
        private string m_printJobTransfferedMassage;
        private string m_printJobCanceledMassage;
        private string m_printJobFailedMassage;
        private string m_printJobUnknownMassage;

        /// <summary>
        /// Box-store messages, filled from keys 0007 to 0011 of the 0011 resource group.
        /// </summary>
        private string m_storeJobCompletionMassage;
        private string m_storeJobTransfferedMassage;
        private string m_storeJobCanceledMassage;
        private string m_storeJobFailedMassage;
        private string m_storeJobUnknownMassage;

        /// <summary>
        /// Form-registration messages, filled from keys 0012 to 0016 of the 0011 resource group.
        /// </summary>
        private string m_formJobCompletionMassage;
        private string m_formJobTransfferedMassage;
        private string m_formJobCanceledMassage;
        private string m_formJobFailedMassage;
        private string m_formJobUnknownMassage;

        /// <summary>
        /// Title for fax notifications, read from the 0012 resource group rather than the 0011
        /// group used by the other titles and messages.
        /// </summary>
        private string m_faxJobWindowTitle;

        /// <summary>
        /// Fax-send messages. This group has six entries because it adds a timer completion variant
        /// alongside the five shared outcomes.
        /// </summary>
        private string m_faxJobCompletionMassage;
        private string m_faxTimerJobCompletionMassage;
        private string m_faxJobTransfferedMassage;
        private string m_faxJobCanceledMassage;
        private string m_faxJobFailedMassage;
        private string m_faxJobUnknownMassage;

        /// <summary>
        /// Fax-receive has a single message with no outcome variants, and its matching image is
        /// m_faxReceivedImage.
        /// </summary>
        private string m_faxReceivedMassage;

        /// <summary>
        /// Image fields mirror the message fields one for one. Each field receives a new
        /// BitmapImage on every LoadImage call.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage m_printJobCompletionImage;
        private System.Windows.Media.Imaging.BitmapImage m_printJobTransfferedImage;
        private System.Windows.Media.Imaging.BitmapImage m_printJobCanceledImage;
        private System.Windows.Media.Imaging.BitmapImage m_printJobFailedImage;
        private System.Windows.Media.Imaging.BitmapImage m_printJobUnknownImage;

        private System.Windows.Media.Imaging.BitmapImage m_storeJobCompletionImage;
        private System.Windows.Media.Imaging.BitmapImage m_storeJobTransfferedImage;
        private System.Windows.Media.Imaging.BitmapImage m_storeJobCanceledImage;
        private System.Windows.Media.Imaging.BitmapImage m_storeJobFailedImage;
        private System.Windows.Media.Imaging.BitmapImage m_storeJobUnknownImage;

        private System.Windows.Media.Imaging.BitmapImage m_formJobCompletionImage;
        private System.Windows.Media.Imaging.BitmapImage m_formJobTransfferedImage;
        private System.Windows.Media.Imaging.BitmapImage m_formJobCanceledImage;
        private System.Windows.Media.Imaging.BitmapImage m_formJobFailedImage;
        private System.Windows.Media.Imaging.BitmapImage m_formJobUnknownImage;

        private System.Windows.Media.Imaging.BitmapImage m_faxJobCompletionImage;
        private System.Windows.Media.Imaging.BitmapImage m_faxTimerJobCompletionImage;
        private System.Windows.Media.Imaging.BitmapImage m_faxJobTransfferedImage;
        private System.Windows.Media.Imaging.BitmapImage m_faxJobCanceledImage;
        private System.Windows.Media.Imaging.BitmapImage m_faxJobFailedImage;
        private System.Windows.Media.Imaging.BitmapImage m_faxJobUnknownImage;

        private System.Windows.Media.Imaging.BitmapImage m_faxReceivedImage;

        /// <summary>
        /// The accessors below only read and write the backing fields. They do no loading or
        /// validation, so a getter returns null until LoadResourceFile or a setter has assigned the
        /// field.
        /// </summary>
        public string NotificationWindowTitle { get { return m_notificationWindowTitle; } set { m_notificationWindowTitle = value; } }

        public string PrintJobCompletionMassage { get { return m_printJobCompletionMassage; } set { m_printJobCompletionMassage = value; } }
        public string PrintJobTransfferedMassage { get { return m_printJobTransfferedMassage; } set { m_printJobTransfferedMassage = value; } }
        public string PrintJobCanceledMassage { get { return m_printJobCanceledMassage; } set { m_printJobCanceledMassage = value; } }
        public string PrintJobFailedMassage { get { return m_printJobFailedMassage; } set { m_printJobFailedMassage = value; } }
        public string PrintJobUnknownMassage { get { return m_printJobUnknownMassage; } set { m_printJobUnknownMassage = value; } }

        public string StoreJobCompletionMassage { get { return m_storeJobCompletionMassage; } set { m_storeJobCompletionMassage = value; } }
        public string StoreJobTransfferedMassage { get { return m_storeJobTransfferedMassage; } set { m_storeJobTransfferedMassage = value; } }
        public string StoreJobCanceledMassage { get { return m_storeJobCanceledMassage; } set { m_storeJobCanceledMassage = value; } }
        public string StoreJobFailedMassage { get { return m_storeJobFailedMassage; } set { m_storeJobFailedMassage = value; } }
        public string StoreJobUnknownMassage { get { return m_storeJobUnknownMassage; } set { m_storeJobUnknownMassage = value; } }

        public string FormJobCompletionMassage { get { return m_formJobCompletionMassage; } set { m_formJobCompletionMassage = value; } }
        public string FormJobTransfferedMassage { get { return m_formJobTransfferedMassage; } set { m_formJobTransfferedMassage = value; } }
        public string FormJobCanceledMassage { get { return m_formJobCanceledMassage; } set { m_formJobCanceledMassage = value; } }
        public string FormJobFailedMassage { get { return m_formJobFailedMassage; } set { m_formJobFailedMassage = value; } }
        public string FormJobUnknownMassage { get { return m_formJobUnknownMassage; } set { m_formJobUnknownMassage = value; } }


        /// <summary>
        /// Title used for fax notifications. It shows the same pattern as NotificationWindowTitle
        /// but is loaded from a different resource group.
        /// </summary>
        public string FaxJobWindowTitle { get { return m_faxJobWindowTitle; } set { m_faxJobWindowTitle = value; } }

        public string FaxJobCompletionMassage { get { return m_faxJobCompletionMassage; } set { m_faxJobCompletionMassage = value; } }
        public string FaxTimerJobCompletionMassage { get { return m_faxTimerJobCompletionMassage; } set { m_faxTimerJobCompletionMassage = value; } }
        public string FaxJobTransfferedMassage { get { return m_faxJobTransfferedMassage; } set { m_faxJobTransfferedMassage = value; } }
        public string FaxJobCanceledMassage { get { return m_faxJobCanceledMassage; } set { m_faxJobCanceledMassage = value; } }
        public string FaxJobFailedMassage { get { return m_faxJobFailedMassage; } set { m_faxJobFailedMassage = value; } }
        public string FaxJobUnknownMassage { get { return m_faxJobUnknownMassage; } set { m_faxJobUnknownMassage = value; } }

        public string FaxReceivedMassage { get { return m_faxReceivedMassage; } set { m_faxReceivedMassage = value; } }

        /// <summary>
        /// Each path is built by plain string concatenation with no separator inserted.
        /// COMMON_APPDATA_DIRECTORY_PATH must therefore end with a backslash; if it ends in
        /// "...\App" instead of "...\App\", the result becomes "...\AppImages\notify_print_ok.png".
        /// </summary>
        private string NOTIFY_PRINT_OK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_print_ok.png";
        /// <summary>
        /// The transferred icon points at the same file as the completion icon, so both print
        /// notifications show one picture while keeping separate BitmapImage objects. The store,
        /// form and fax-send groups repeat this pairing.
        /// </summary>
        private string NOTIFY_PRINT_TRANSFFERED_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_print_ok.png";
        private string NOTIFY_PRINT_CANCEL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_print_cancel.png";
        private string NOTIFY_PRINT_NG_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_print_ng.png"; 
        private string NOTIFY_PRINT_UNKOWN_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_print_unknown.png"; 

        private string NOTIFY_STORED_OK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_box_ok.png";
        /// <summary>
        /// The store group uses the notify_box_* files and has the same OK and transferred sharing
        /// as the print group.
        /// </summary>
        private string NOTIFY_STORED_TRANSFFERED_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_box_ok.png";
        private string NOTIFY_STORED_CANCEL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_box_cancel.png";
        private string NOTIFY_STORED_NG_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_box_ng.png";
        private string NOTIFY_STORED_UNKOWN_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_box_unknown.png";

        private string NOTIFY_FORM_OK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_form_ok.png";
        private string NOTIFY_FORM_TRANSFFERED_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_form_ok.png";
        private string NOTIFY_FORM_CANCEL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_form_cancel.png";
        private string NOTIFY_FORM_NG_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_form_ng.png";
        private string NOTIFY_FORM_UNKOWN_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_form_unknown.png";

        private string NOTIFY_FAXSEND_OK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_ok.png";
        private string NOTIFY_FAXSEND_TRANSFFERED_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_ok.png";
        /// <summary>
        /// The fax timer-completion icon reuses notify_faxsend_ok.png, the same file as fax
        /// completion and fax transferred, so three image fields load one file.
        /// </summary>
        private string NOTIFY_FAXSEND_TIMER_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_ok.png"; 
        
        private string NOTIFY_FAXSEND_CANCEL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_cancel.png";
        private string NOTIFY_FAXSEND_NG_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_ng.png";
        private string NOTIFY_FAXSEND_UNKOWN_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxsend_unknown.png";

        /// <summary>
        /// Fax receive has one icon. The constant is named OK, but no other outcome file exists for
        /// receive.
        /// </summary>
        private string NOTIFY_FAXRECEIVE_OK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\notify_faxrec.png";       

        /// <summary>
        /// Image accessors mirror the message accessors, so a caller picks the pair that matches
        /// the job kind and outcome, for example StoreJobFailedMassage with StoreJobFailedImage.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage PrintJobCompletionImage { get { return m_printJobCompletionImage; } set { m_printJobCompletionImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage PrintJobTransfferedImage { get { return m_printJobTransfferedImage; } set { m_printJobTransfferedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage PrintJobCanceledImage { get { return m_printJobCanceledImage; } set { m_printJobCanceledImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage PrintJobFailedImage { get { return m_printJobFailedImage; } set { m_printJobFailedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage PrintJobUnknownImage { get { return m_printJobUnknownImage; } set { m_printJobUnknownImage = value; } }

        public System.Windows.Media.Imaging.BitmapImage StoreJobCompletionImage { get { return m_storeJobCompletionImage; } set { m_storeJobCompletionImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage StoreJobTransfferedImage { get { return m_storeJobTransfferedImage; } set { m_storeJobTransfferedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage StoreJobCanceledImage { get { return m_storeJobCanceledImage; } set { m_storeJobCanceledImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage StoreJobFailedImage { get { return m_storeJobFailedImage; } set { m_storeJobFailedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage StoreJobUnknownImage { get { return m_storeJobUnknownImage; } set { m_storeJobUnknownImage = value; } }

        public System.Windows.Media.Imaging.BitmapImage FormJobCompletionImage { get { return m_formJobCompletionImage; } set { m_formJobCompletionImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FormJobTransfferedImage { get { return m_formJobTransfferedImage; } set { m_formJobTransfferedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FormJobCanceledImage { get { return m_formJobCanceledImage; } set { m_formJobCanceledImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FormJobFailedImage { get { return m_formJobFailedImage; } set { m_formJobFailedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FormJobUnknownImage { get { return m_formJobUnknownImage; } set { m_formJobUnknownImage = value; } }

        public System.Windows.Media.Imaging.BitmapImage FaxJobCompletionImage { get { return m_faxJobCompletionImage; } set { m_faxJobCompletionImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FaxTimerJobCompletionImage { get { return m_faxTimerJobCompletionImage; } set { m_faxTimerJobCompletionImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FaxJobTransfferedImage { get { return m_faxJobTransfferedImage; } set { m_faxJobTransfferedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FaxJobCanceledImage { get { return m_faxJobCanceledImage; } set { m_faxJobCanceledImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FaxJobFailedImage { get { return m_faxJobFailedImage; } set { m_faxJobFailedImage = value; } }
        public System.Windows.Media.Imaging.BitmapImage FaxJobUnknownImage { get { return m_faxJobUnknownImage; } set { m_faxJobUnknownImage = value; } }

        public System.Windows.Media.Imaging.BitmapImage FaxReceivedImage { get { return m_faxReceivedImage; } set { m_faxReceivedImage = value; } }

        /// <summary>
        /// Static logger named "TPM" and shared by all instances. It is created when the class is
        /// first used, before any LoadResourceFile call.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("TPM");
        /// <summary>
        /// Holds the same "TPM" string that names the logger.
        /// </summary>
        private const string s_moduleId = "TPM";

        /// <summary>
        /// Public entry point that fills every message and image field. Strings load before images.
        /// If LoadMassage throws, LoadImage never runs, so the image fields keep whatever they held
        /// before.
        /// </summary>
        public void LoadResourceFile()
        {
            try
            {
                // The logged name is built from reflection, giving
                // "CDtJobNitificationWindowResource.LoadResourceFile". The finally block builds
                // the same string, so the start and end entries pair up in the log.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // FindResource throws when a key is missing, and the cast throws when the resource
                // is not a string. Either exception passes out of LoadResourceFile once the end
                // entry has been logged.
                LoadMassage();
                // Runs only after every string has been assigned. A failure while loading images
                // leaves the strings loaded and some image fields already replaced.
                LoadImage();

            }
            finally
            {
                // The finally block logs the end entry on both success and failure. It does not
                // catch the exception, so callers still see the error.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Builds the images in a fixed order: print, store, form, fax send, fax receive. Each step
        /// replaces the field with a new BitmapImage and passes it with its path to CreateImage.
        /// References that callers took from earlier loads still point to the old objects.
        /// </summary>
        private void LoadImage()
        {
            // The object is assigned to the field before CreateImage is called. The field is
            // therefore already non-null even if that call fails partway.
            m_printJobCompletionImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_PRINT_OK_FILENAME,
                                           m_printJobCompletionImage);

            // The path resolves to the same file as the completion image above, but a separate
            // object is created. Changing one image later does not affect the other.
            m_printJobTransfferedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_PRINT_TRANSFFERED_FILENAME,
                                m_printJobTransfferedImage);

            // Within each group, the failed image is built before the canceled one. The order has
            // no effect on the result, because each field is set on its own.
            m_printJobFailedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_PRINT_NG_FILENAME,
                                m_printJobFailedImage);

            m_printJobCanceledImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_PRINT_CANCEL_FILENAME,
                                m_printJobCanceledImage);

            m_printJobUnknownImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_PRINT_UNKOWN_FILENAME,
                                m_printJobUnknownImage);

            m_storeJobCompletionImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_STORED_OK_FILENAME,
                                m_storeJobCompletionImage);

            m_storeJobTransfferedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_STORED_TRANSFFERED_FILENAME,
                                m_storeJobTransfferedImage);

            m_storeJobFailedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_STORED_NG_FILENAME,
                                m_storeJobFailedImage);

            m_storeJobCanceledImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_STORED_CANCEL_FILENAME,
                                m_storeJobCanceledImage);

            m_storeJobUnknownImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_STORED_UNKOWN_FILENAME,
                                m_storeJobUnknownImage);

            m_formJobCompletionImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FORM_OK_FILENAME,
                                m_formJobCompletionImage);

            m_formJobTransfferedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FORM_TRANSFFERED_FILENAME,
                                m_formJobTransfferedImage);

            m_formJobFailedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FORM_NG_FILENAME,
                                m_formJobFailedImage);

            m_formJobCanceledImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FORM_CANCEL_FILENAME,
                                m_formJobCanceledImage);

            m_formJobUnknownImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FORM_UNKOWN_FILENAME,
                                m_formJobUnknownImage);

            m_faxJobCompletionImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_OK_FILENAME,
                                m_faxJobCompletionImage);

            // The timer variant loads the same fax-send OK file as fax completion.
            m_faxTimerJobCompletionImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_TIMER_FILENAME,
                                m_faxTimerJobCompletionImage);

            m_faxJobTransfferedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_TRANSFFERED_FILENAME,
                                m_faxJobTransfferedImage);

            m_faxJobFailedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_NG_FILENAME,
                                m_faxJobFailedImage);

            m_faxJobCanceledImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_CANCEL_FILENAME,
                                m_faxJobCanceledImage);

            m_faxJobUnknownImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXSEND_UNKOWN_FILENAME,
                                m_faxJobUnknownImage);

            // This is the last step. If any earlier CreateImage call throws, this field keeps its
            // previous value.
            m_faxReceivedImage = new System.Windows.Media.Imaging.BitmapImage();
            CDtTaskTrayUtility.CreateImage(NOTIFY_FAXRECEIVE_OK_FILENAME,
                                m_faxReceivedImage);

        }

        /// <summary>
        /// Reads every notification string from the current WPF Application through FindResource.
        /// That lookup searches the application's resource dictionaries, so the dictionary with
        /// these keys must already be merged in. It also needs System.Windows.Application.Current
        /// to be non-null, which holds only inside a running WPF application.
        /// </summary>
        private void LoadMassage()
        {
            //印刷
            m_notificationWindowTitle = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0001");
            // Within the 0011 group, keys follow the order completion, transferred, canceled,
            // failed, unknown. Failed therefore reads 0005 and canceled reads 0004, even though
            // the statements assign failed first.
            m_printJobCompletionMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0002");
            m_printJobTransfferedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0003");
            // Failed maps to 0005 and canceled to 0004. Each assignment is bound to its own key,
            // so reordering these lines is harmless, but swapping the key strings would swap the
            // texts shown.
            m_printJobFailedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0005");
            m_printJobCanceledMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0004");
            m_printJobUnknownMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0006");
            
            //ボックス保存
            m_storeJobCompletionMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0007");
            // Store keys continue the numbering of the print keys: 0008 is transferred, 0009
            // canceled, 0010 failed and 0011 unknown.
            m_storeJobTransfferedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0008");
            m_storeJobFailedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0010");
            m_storeJobCanceledMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0009");
            m_storeJobUnknownMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0011");
            
            //フォーム登録
            m_formJobCompletionMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0012");
            // Form keys follow the same pattern, running from 0012 through 0016.
            m_formJobTransfferedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0013");
            m_formJobFailedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0015");
            m_formJobCanceledMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0014");
            m_formJobUnknownMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0016");
            
            //ファックス送信
            m_faxJobCompletionMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0017");
            // The timer-completion text uses key 0022, after the fax unknown key 0021, instead of
            // sitting next to completion at 0017.
            m_faxTimerJobCompletionMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0022");
            m_faxJobTransfferedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0018");
            // Fax failed reads 0020 and fax canceled reads 0019, following the same key order as
            // the other groups.
            m_faxJobFailedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0020");
            m_faxJobCanceledMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0019");
            m_faxJobUnknownMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0011_0021");
            
            //ファックス受信
            m_faxJobWindowTitle = (string)System.Windows.Application.Current.FindResource("GL_TPM_0012_0001");
            // Fax receive uses the 0012 group, with 0001 as the fax title and 0002 as the received
            // message.
            m_faxReceivedMassage = (string)System.Windows.Application.Current.FindResource("GL_TPM_0012_0002");
        }
    }
}
