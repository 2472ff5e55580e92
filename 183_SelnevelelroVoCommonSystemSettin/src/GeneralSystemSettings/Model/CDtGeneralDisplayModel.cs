using System.Windows.Media;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model
{
    /// <summary>
    /// display system setting model.
    /// </summary>
    public class CDtGeneralDisplayModel : ViewModelBase
    {
        /// <summary>
        /// The property name of whether extension checked.
        /// </summary>
        public const string PREPERTY_NAME_IS_EXTENSION_CHECKED = "IsExtensionChecked";

        /// <summary>
        /// The property name of the preview image scaling mode.
        /// </summary>
        public const string PREPERTY_NAME_PREVIEW_IMAGE_QUALITY = "PreviewImageScalingMode";

        /// <summary>
        /// the flag which indicates whether the need save.
        /// </summary>
        private bool m_needSave;

        /// <summary>
        /// the flag which indicates whether the extension is checked.
        /// </summary>
        private bool m_isExtensionChecked = true;

        /// <summary>
        /// the image preview window image quality.
        /// </summary>
        private BitmapScalingMode m_previewImageQuality = BitmapScalingMode.HighQuality;

        /// <summary>
        /// Initializes a new instance of the CDtGeneralDisplayModel class.
        /// </summary>
        public CDtGeneralDisplayModel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether need save.
        /// </summary>
        /// <value>
        /// True when need save.
        /// false when do not need to save.
        /// </value>
        public bool NeedSave
        {
            get
            {
                return this.m_needSave;
            }

            set
            {
                // A plain setter with no notification, so clearing the flag does not mark the
                // model dirty again.
                this.m_needSave = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether extension checked.
        /// </summary>
        public bool IsExtensionChecked
        {
            get
            {
                return this.m_isExtensionChecked;
            }

            set
            {
                // Notifies only on a real change. Every notification also sets NeedSave.
                if (!this.m_isExtensionChecked.Equals(value))
                {
                    this.m_isExtensionChecked = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_EXTENSION_CHECKED);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating image preview window image quality scaling mode.
        /// </summary>
        /// <value>the previw image interpolation mode corresponding to image quality.</value>
        public BitmapScalingMode PreviewImageScalingMode
        {
            get
            {
                return this.m_previewImageQuality;
            }

            set
            {
                // Enum values compare by value, so assigning the current mode, HighQuality by
                // default, raises nothing.
                if (!this.PreviewImageScalingMode.Equals(value))
                {
                    this.m_previewImageQuality = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_PREVIEW_IMAGE_QUALITY);
                }
            }
        }

        /// <summary>
        /// Update the setting information.
        /// </summary>
        public void Update()
        {
            // Raises both properties regardless of value, so the view refreshes them. Through the
            // override below, this also sets NeedSave.
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_EXTENSION_CHECKED);
            this.NotifyPropertyChanged(PREPERTY_NAME_PREVIEW_IMAGE_QUALITY);
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="i_propertyName">the name of property changed.</param>
        protected new void NotifyPropertyChanged(string i_propertyName)
        {
            // Set before the event so that handlers already see the model as dirty. Nothing in
            // this class sets it back to false.
            this.NeedSave = true;
            base.NotifyPropertyChanged(i_propertyName);
        }
    }
}
