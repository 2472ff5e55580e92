using System;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// Class modelling General Import Settings.
    /// </summary>
    public class CDtGeneralImportModel : ViewModelBase
    {
        /// <summary>
        /// flag indicating edition
        /// </summary>
        public bool IsStandardEdition { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtGeneralImportModel()
        {
            // The constructor replaces the initializer's true with the value from CDtDefines. This
            // property's setter raises no notification, so it never sets NeedSave.
            IsStandardEdition = CDtDefines.IsStandardEdition;
        }

        private bool _needSave;
        /// <summary>
        /// Flag indicating whether the settings need to be saved.
        /// </summary>
        public bool NeedSave
        {
            get { return this._needSave; }
            // This is a plain assignment with no notification. The NotifyPropertyChanged override
            // below can therefore set it without recursing.
            set { this._needSave = value; }
        }

        private Common.DtWriterImportMode _writerImportMode;
        /// <summary>
        /// Property indicating the Writer import mode
        /// </summary>
        public Common.DtWriterImportMode WriterImportMode
        {
            get
            {
                return this._writerImportMode;
            }
            set
            {
                // Only a real change notifies. Assigning the current value leaves NeedSave as it
                // was.
                if (!this._writerImportMode.Equals(value))
                {
                    this._writerImportMode = value;
                    this.NotifyPropertyChanged("WriterImportMode");
                }
            }
        }

        private Common.CDtImportPaper _importPaper = new Common.CDtImportPaper();
        /// <summary>
        /// Property indicating the Import paper settings
        /// </summary>
        public Common.CDtImportPaper ImportPaperID
        {
            get
            {
                return this._importPaper;
            }
            set
            {
                // Whether a different instance counts as a change depends on how CDtImportPaper
                // implements Equals.
                if (!this._importPaper.Equals(value))
                {
                    this._importPaper = value;
                    this.NotifyPropertyChanged("ImportPaperID");
                }
            }
        }


        private bool _extractAttachment;
        /// <summary>
        /// Flag indicating whether attachments should be extracted
        /// </summary>
        public bool ExtractAttachments
        {
            get
            {
                return this._extractAttachment;
            }
            set
            {
                if (!this._extractAttachment.Equals(value))
                {
                    this._extractAttachment = value;
                    this.NotifyPropertyChanged("ExtractAttachments");
                }
            }
        }

        private bool m_attachmentNewChapter;
        /// <summary>
        /// Flag indicating whether extracted attachments should be put on new chapters
        /// </summary>
        public bool AttachmentNewChapter
        {
            get
            {
                return this.m_attachmentNewChapter;
            }
            set
            {
                if (!this.m_attachmentNewChapter.Equals(value))
                {
                    this.m_attachmentNewChapter = value;
                    this.NotifyPropertyChanged("AttachmentNewChapter");
                }
            }
        }

        /// <summary>
        /// Implementation of ToString method
        /// </summary>
        /// <returns>The string representation of this class</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, WriterImportMode : {1}, ImportPaperID : {2}, ExtractAttachments : {3}, AttachmentNewChapter : {4}, NeedSave : {5}",
                base.ToString(),
                this.WriterImportMode,
                this.ImportPaperID,
                this.ExtractAttachments,
                this.AttachmentNewChapter,
                this.NeedSave);
        }

        /// <summary>
        /// Method to refresh all General Import properties
        /// </summary>
        public void Update()
        {
            // This must be read before the first notification, because each one sets NeedSave to
            // true.
            bool needSave = this.NeedSave;
            // All four properties are raised even if unchanged, so bound views reread every value.
            this.NotifyPropertyChanged("WriterImportMode");
            this.NotifyPropertyChanged("ImportPaperID");
            this.NotifyPropertyChanged("ExtractAttachments");
            this.NotifyPropertyChanged("AttachmentNewChapter");
            // Required because the base class raising the INotifyPropertyChanged event of the properties
            // will cause this.NeedSave to be true
            // However, the ViewModel is being updated to the Import Model, so NeedSave should be false in this case.
            if (!needSave)
            {
                // If changes were already pending, NeedSave stays true and they are not lost.
                this.NeedSave = false;
            }
        }

        /// <summary>
        /// Method to notify property changes to observers and set the NeedSave flag
        /// </summary>
        /// <param name="i_propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged(string i_propertyName)
        {
            // The flag is set before the event is raised, so handlers already see NeedSave as
            // true. This method hides the base method, so notifications raised through
            // ViewModelBase itself do not set the flag.
            this.NeedSave = true;
            base.NotifyPropertyChanged(i_propertyName);
        }
    }
}
