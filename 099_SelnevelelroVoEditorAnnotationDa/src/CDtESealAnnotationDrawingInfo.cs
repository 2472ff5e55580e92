namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    using System;
    using System.Text;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>Information about the drawing of E-Seal annotation
    /// </summary>
    public sealed class CDtESealAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        /// <summary>Image source path.</summary>
        private string _imageSourcePath;

        /// <summary>Is temporary?.</summary>
        private bool _isTemporary;

        /// <summary>Signature warrant?.</summary>
        private bool _isWarrant;

        /// <summary>Gets or sets the image source path.</summary>
        public string ImageSourcePath
        {
            get
            {
                return _imageSourcePath;
            }

            set
            {
                _imageSourcePath = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether or not the temporary stall.
        /// </summary>
        public bool IsTemporary
        {
            get
            {
                return _isTemporary;
            }

            set
            {
                _isTemporary = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether or not the signature warrant.
        /// </summary>
        public bool IsWarrant
        {
            get
            {
                return _isWarrant;
            }

            set
            {
                _isWarrant = value;
            }
        }

        /// <summary>Gets or sets ID for signature.
        /// </summary>
        public int SignatureID { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtESealAnnotationDrawingInfo"/> class.
        /// </summary>
        private CDtESealAnnotationDrawingInfo() : base()
        {
        }

        /// <summary>initializes a new instance of the <see cref="CDtESealAnnotationDrawingInfo"/> class.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">ID of annotation.</param>
        [CLSCompliant(false)]
        public CDtESealAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID) : base(i_annotationType, i_ID)
        {
            // Defaults are no image path, not temporary and not a warrant. SignatureID stays -1
            // until assigned.
            ImageSourcePath = null;
            IsTemporary = false;
            IsWarrant = false;
            SignatureID = -1;
        }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>strings.</returns>
        public override string ToString()
        {
            // Base fields print inside "Base:{...}" ahead of the seal's own fields.
            StringBuilder stringBuilder =
                new StringBuilder()
                .Append("Base:{" + base.ToString() + "}")
                .Append("; ImageSourcePath:" + ImageSourcePath)
                .Append("; IsTemporary:" + IsTemporary)
                .Append("; IsWarrant:" + IsWarrant)
                .Append("; SignatureID:" + SignatureID);
            return stringBuilder.ToString();
        }

        /// <summary>Can you move ?
        /// </summary>
        /// <returns> false:You can't move.</returns>
        public override bool IsMovable()
        {
            // An e-seal is fixed: every capability check returns false regardless of restriction
            // flags or group. SetRestrictFlag and MergeRestrictFlag therefore have no effect on
            // these answers.
            return false;
        }

        /// <summary>Can you resize ?
        /// </summary>
        /// <returns> false:You can't resize.</returns>
        public override bool IsResizable()
        {
            return false;
        }

        /// <summary>Can you copy ?
        /// </summary>
        /// <returns> false:You can't copy.</returns>
        public override bool CanCopy()
        {
            return false;
        }

        /// <summary>Can you remove ?
        /// </summary>
        /// <returns> false:You can't remove.</returns>
        public override bool CanRemove()
        {
            return false;
        }

        /// <summary>Can you change zindex ?
        /// </summary>
        /// <returns> false:You can't change zindex.</returns>
        public override bool CanChangeZindex()
        {
            return false;
        }

        /// <summary>Can you group ?
        /// </summary>
        /// <returns> false:You can't group.</returns>
        public override bool CanGroup()
        {
            // Unlike the base class, grouping is refused even when no restriction is set.
            return false;
        }

        /// <summary>Can you group cancel ?
        /// </summary>
        /// <returns> false:You can't group cancel.</returns>
        public override bool CanGroupCancel()
        {
            // Ungrouping is refused even when a GroupInfo is attached.
            return false;
        }
    }
}
