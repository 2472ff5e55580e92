using System;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores information required to draw Image Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the drawing information of an image annotation object.
    /// It transfers the image annotation information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public sealed class CDtImageAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        #region Field

        /// <summary>
        /// Image source path.
        /// </summary>
        private string _imageSourcePath;

        /// <summary>
        /// Image width.
        /// </summary>
        private double _imageWidth;

        /// <summary>
        /// Image height.
        /// </summary>
        private double _imageHeight;
        /// <summary>
        /// Stamp ID.
        /// </summary>
        private string _stampID;
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the Image Source path.
        /// </summary>
        public string ImageSourcePath
        {
            // The path is stored exactly as given. Nothing in this class checks that the file
            // exists or loads the image.
            get { return this._imageSourcePath; }
            set { this._imageSourcePath = value; }
        }

        /// <summary>
        /// Gets or sets the image width.
        /// </summary>
        /// <value>
        /// The image width.
        /// </value>
        public double ImageWidth
        {
            get { return this._imageWidth; }
            set { this._imageWidth = value; }
        }

        /// <summary>
        /// Gets or sets the image height.
        /// </summary>
        /// <value>
        /// The image height.
        /// </value>
        public double ImageHeight
        {
            get { return this._imageHeight; }
            set { this._imageHeight = value; }
        }

        /// <summary>
        /// Gets or sets whether the image stamp is being edited (whether we are in preview mode when displaying the
        /// stamps).
        /// </summary>
        public bool IsImageStampEditingPreview { get; set; }

        /// <summary>
        /// Gets or sets the stamp ID.
        /// </summary>
        /// <value>
        /// The stamp ID.
        /// </value>
        public string StampID
        {
            get { return this._stampID; }
            set { this._stampID = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageAnnotationDrawingInfo" /> class.
        /// </summary>
        private CDtImageAnnotationDrawingInfo() 
            : base() 
        { 
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageAnnotationDrawingInfo" /> class.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">Object ID.</param>
        [System.CLSCompliant(false)]
        public CDtImageAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID) 
            : base(i_annotationType, i_ID) 
        {
            // Empty strings are used instead of null, so ToString and any reader get a blank path
            // and stamp ID until they are assigned.
            this.ImageSourcePath = string.Empty;
            this.ImageWidth = 0.0d;
            // Width and height stay zero until the image size is set. No minimum is enforced here.
            this.ImageHeight = 0.0d;
            // Starts as true, so a new instance counts as a stamp preview until the flag is
            // cleared.
            this.IsImageStampEditingPreview = true;
            this.StampID = string.Empty;
        }

        #endregion

        #region Method
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // StringBuilder.Append(double) uses the current culture, so on a culture with decimal
            // commas a width of 12.5 prints as "12,5".
            StringBuilder propertiesString = new StringBuilder();
            propertiesString.Append("Base:{").Append(base.ToString()).Append("}");
            propertiesString.Append("; ImageSourcePath:").Append(this.ImageSourcePath);
            propertiesString.Append("; ImageWidth:").Append(this.ImageWidth);
            propertiesString.Append("; ImageHeight:").Append(this.ImageHeight);
            propertiesString.Append("; IsImageStampEditingPreview:").Append(this.IsImageStampEditingPreview);
            propertiesString.Append("; StampID:").Append(this.StampID);
            return propertiesString.ToString();
        }
        #endregion
    }
}
