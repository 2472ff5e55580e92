using System.Globalization;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores the information required to draw Popup Text Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the popup text annotation information.
    /// It transfers the popup text information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public class CDtPopupInfo
    {
        #region Constants
        /// <summary>
        /// Default width.
        /// </summary>
        public const double DEFAULT_WIDTH = 300;

        /// <summary>
        /// Default height.
        /// </summary>
        public const double DEFAULT_HEIGHT = 200;

        /// <summary>
        /// Minimum width.
        /// </summary>
        public const double MIN_WIDTH = 135;

        /// <summary>
        /// Minimum height.
        /// </summary>
        public const double MIN_HEIGHT = 105;
        #endregion

        #region Field

        /// <summary>
        /// Rich text info.
        /// </summary>
        private CDtRichTextInfo _richtextInfo;
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the text content of the popup text annotation object.
        /// </summary>
        public CDtRichTextInfo RichTextInfo
        {
            get { return this._richtextInfo; }
            set { this._richtextInfo = value; }
        }

        /// <summary>
        /// Gets or sets the x coordinate of the popup display location.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate of the popup display location.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width of the displayed popup.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the displayed popup.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the ancho r x position.
        /// </summary>
        /// <value>The ancho r x.</value>
        public double AnchorX { get; set; }

        /// <summary>
        /// Gets or sets the ancho r y.
        /// </summary>
        public double AnchorY { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there was an issue applying the text property to the popup.
        /// </summary>
        public DtInvalidTextPropertyFlags InvalidTextPropertyFlags { get; set; }

        /// <summary>
        /// Gets or sets the flag to check whether the annotation is the last user editing target or not.
        /// </summary>
        /// <value><c>true</c> if this instance is last edited annotation editor; otherwise, <c>false</c>.</value>
        public bool IsLastEditedAnnotationEditor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPopupInfo" /> class.
        /// </summary>
        public CDtPopupInfo()
        {
            // Null until text is assigned. string.Format prints a null argument as an empty slot.
            this.RichTextInfo = null;
            this.X = 0.0;
            this.Y = 0.0;
            // Size starts at zero, not at DEFAULT_WIDTH and DEFAULT_HEIGHT. This class neither
            // applies those defaults nor clamps to MIN_WIDTH (135) and MIN_HEIGHT (105); callers
            // have to do that.
            this.Width = 0.0;
            this.Height = 0.0;
            // The anchor is stored apart from X and Y, so the popup's position and its anchor can
            // differ.
            this.AnchorX = 0.00;
            this.AnchorY = 0.00;
            this.IsReadOnly = false;
            // Hidden by default: a popup stays hidden until IsVisible is set.
            this.IsVisible = false;
            this.InvalidTextPropertyFlags = DtInvalidTextPropertyFlags.None;
            this.IsLastEditedAnnotationEditor = false;
        }

        #endregion

        #region Method

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>String representation of instance.</returns>
        public override string ToString()
        {
            // Numbers use the current culture, so on a culture with decimal commas a width of
            // 300.5 prints as "300,5".
            return string.Format(
                CultureInfo.CurrentCulture,
                "RichTextInfo: {0} X: {1} Y: {2} Width: {3} Height: {4}" +
                "AnchorX: {5} AnchorY: {6}IsReadOnly: {7} IsVisible: {8}" +
                "InvalidTextPropertyFlags: {9} IsLastEditedAnnotationEditor: {10}",
                this.RichTextInfo, this.X, this.Y, this.Width, this.Height, this.AnchorX, this.AnchorY, this.IsReadOnly, this.IsVisible, this.InvalidTextPropertyFlags, this.IsLastEditedAnnotationEditor);
        }

        #endregion
    }

}
