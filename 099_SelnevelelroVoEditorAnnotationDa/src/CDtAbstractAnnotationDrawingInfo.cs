namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    using System;
    using System.Text;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>Base information to draw annotation
    /// </summary>
    public abstract class CDtAbstractAnnotationDrawingInfo : IDtAnnotationDrawingInfo
    {
        /// <summary>restric flag</summary>
        private DtRestrictOperationFlags m_restrict;

        /// <summary>author</summary>
        private string _author;

        /// <summary>create date</summary>
        private string _createDate;

        /// <summary>update date</summary>
        private string _updateDate;

        /// <summary>ID</summary>
        private uint _myID;

        /// <summary>z index</summary>
        private int _zIndex;

        /// <summary>anotation type</summary>
        private AnnotationTypes _annotationType;

        /// <summary>shape property settings</summary>
        private CDtShapePropertySettings _shapeSettings;

        /// <summary>text property settings</summary>
        private CDtTextPropertySettings _textSettings;

        /// <summary>x position</summary>
        private double _x;

        /// <summary>y position</summary>
        private double _y;

        /// <summary>width</summary>
        private double _width;

        /// <summary>height</summary>
        private double _height;

        /// <summary>rotate angle</summary>
        private double _rotateAngle;

        /// <summary>rotate center X</summary>
        private double _rotateCenterX;

        /// <summary>rotate center Y</summary>
        private double _rotateCenterY;

        /// <summary>opacity</summary>
        private double _opacity;

        /// <summary>popup</summary>
        private CDtPopupInfo _popup;

        /// <summary>A minimum value of the annotation size of drawing.</summary>
        private Size _minimumAnnotationSize;

        /// <summary>Indicat whether the focused drawing or not</summary>
        private bool _isDrawingInfoFocused;

        /// <summary>Gets or sets Author.</summary>
        public string Author
        {
            get
            {
                return _author;
            }

            set
            {
                _author = value;
            }
        }

        /// <summary>Gets or sets CreateDate.</summary>
        public string CreateDate
        {
            get
            {
                return _createDate;
            }

            set
            {
                _createDate = value;
            }
        }

        /// <summary>Gets or sets UpdateDate.</summary>
        public string UpdateDate
        {
            get
            {
                return _updateDate;
            }

            set
            {
                _updateDate = value;
            }
        }

        /// <summary>Gets or sets ID.</summary>
        [CLSCompliant(false)]
        public uint ID
        {
            get
            {
                return _myID;
            }

            // ID and AnnotationType can be set only by constructors, so they stay fixed for the
            // lifetime of the object.
            private set
            {
                _myID = value;
            }
        }

        /// <summary>Gets or sets ZIndex.</summary>
        public int ZIndex
        {
            get
            {
                return _zIndex;
            }

            set
            {
                _zIndex = value;
            }
        }

        /// <summary>Gets or sets AnnotationType.</summary>
        public AnnotationTypes AnnotationType
        {
            get
            {
                return _annotationType;
            }

            private set
            {
                _annotationType = value;
            }
        }

        /// <summary>Gets or sets shape property settings.</summary>
        public CDtShapePropertySettings ShapeSettings
        {
            get
            {
                return _shapeSettings;
            }

            set
            {
                _shapeSettings = value;
            }
        }

        /// <summary>Gets or sets text property settings.</summary>
        public CDtTextPropertySettings TextSettings
        {
            get
            {
                return _textSettings;
            }

            set
            {
                _textSettings = value;
            }
        }

        /// <summary>Gets or sets x position.</summary>
        public double X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }

        /// <summary>Gets or sets y position.</summary>
        public double Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }

        /// <summary>Gets or sets width.</summary>
        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
            }
        }

        /// <summary>Gets or sets height.</summary>
        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                _height = value;
            }
        }

        /// <summary>Gets or sets rotate angle.</summary>
        public double RotateAngle
        {
            get
            {
                return _rotateAngle;
            }

            set
            {
                _rotateAngle = value;
            }
        }

        /// <summary>Gets or sets rotate center X.</summary>
        public double RotateCenterX
        {
            get
            {
                return _rotateCenterX;
            }

            set
            {
                _rotateCenterX = value;
            }
        }

        /// <summary>Gets or sets rotate center Y.</summary>
        public double RotateCenterY
        {
            get
            {
                return _rotateCenterY;
            }

            set
            {
                _rotateCenterY = value;
            }
        }

        /// <summary>Gets or sets opacity.</summary>
        public double Opacity
        {
            get
            {
                return _opacity;
            }

            set
            {
                _opacity = value;
            }
        }

        /// <summary>Gets or sets popup.</summary>
        public CDtPopupInfo PopupInfo
        {
            get
            {
                return _popup;
            }

            set
            {
                _popup = value;
            }
        }

        /// <summary>Gets or sets grouping information.</summary>
        public CDtGroupInfo GroupInfo { get; set; }

        /// <summary>Gets MinimumAnnotationSize.</summary>
        public Size MinimumAnnotationSize
        {
            get
            {
                return _minimumAnnotationSize;
            }

            internal set
            {
                _minimumAnnotationSize = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the focused drawing or not.</summary>
        public bool IsDrawingInfoFocused
        {
            get
            {
                return _isDrawingInfoFocused;
            }

            set
            {
                _isDrawingInfoFocused = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAbstractAnnotationDrawingInfo"/> class.
        /// </summary>
        protected CDtAbstractAnnotationDrawingInfo()
        {
            // The parameterless path leaves MinimumAnnotationSize at 0 x 0. The internal
            // constructor sets Size.Empty instead, whose IsEmpty is true and whose Width and
            // Height are negative infinity, so code that tests the size must allow for both.
            // ShapeSettings and TextSettings start null. ZIndex stays -1 until a caller assigns
            // one. The restriction flags start at the enum's zero value.
            AnnotationType = AnnotationTypes.Unknown;
            ID = 0;
            ZIndex = -1;
            X = 0.0;
            Y = 0.0;
            Width = 0.0;
            Height = 0.0;
            RotateAngle = 0.0;
            RotateCenterX = 0.0;
            RotateCenterY = 0.0;
            Opacity = 1.0;
            PopupInfo = null;
            IsDrawingInfoFocused = false;
            GroupInfo = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">ID of annotation.</param>
        internal CDtAbstractAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : this()
        {
            // This runs after the parameterless constructor and replaces its UNKNOWN type and ID
            // 0.
            AnnotationType = i_annotationType;
            ID = i_ID;
            MinimumAnnotationSize = Size.Empty;
        }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>strings.</returns>
        public override string ToString()
        {
            // Null settings, popup or group print as empty braces, since concatenating or
            // appending null adds nothing.
            StringBuilder stringBuilder =
                new StringBuilder()
                .Append("ID:" + ID)
                .Append("ZIndex:" + ZIndex)
                .Append("; AnnotationType:" + AnnotationType)
                .Append("; X:" + X)
                .Append("; Y:" + Y)
                .Append("; Width:" + Width)
                .Append("; Height:" + Height)
                .Append("; RotateAngle:" + RotateAngle)
                .Append("; RotateCenterX:" + RotateCenterX)
                .Append("; RotateCenterY:" + RotateCenterY)
                .Append("; Opacity:" + Opacity)
                .Append("; CreateDate:" + CreateDate)
                .Append("; ShapeSettings:{" + ShapeSettings + "}")
                .Append("; TextSettings:{" + TextSettings + "}")
                .Append("; Popup:{" + PopupInfo + "}");
            stringBuilder.Append("; GroupInfo:{").Append(GroupInfo).Append("}");
            return stringBuilder.ToString();
        }

        /// <summary>Set operation restrict flags</summary>
        /// <param name="i_restrictFlag">restrict flags.</param>
        public void SetRestrictFlag(DtRestrictOperationFlags i_restrictFlag)
        {
            // This replaces all previous flags, including those added through MergeRestrictFlag.
            m_restrict = i_restrictFlag;
        }

        /// <summary>Mearge operation restrict flags</summary>
        /// <param name="i_restrictFlag">restrict flags.</param>
        public void MergeRestrictFlag(DtRestrictOperationFlags i_restrictFlag)
        {
            // Bitwise OR only adds restrictions, so clearing one needs SetRestrictFlag.
            m_restrict |= i_restrictFlag;
        }

        /// <summary>Can you move ?
        /// </summary>
        /// <returns> false:You can't move.</returns>
        public virtual bool IsMovable()
        {
            // The capability checks are virtual. CDtESealAnnotationDrawingInfo overrides every one
            // of them to return false whatever the flags hold.
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Move))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you resize ?
        /// </summary>
        /// <returns> false:You can't resize.</returns>
        public virtual bool IsResizable()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Resize))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you copy ?
        /// </summary>
        /// <returns> false:You can't copy.</returns>
        public virtual bool CanCopy()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Copy))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you remove ?
        /// </summary>
        /// <returns> false:You can't remove.</returns>
        public virtual bool CanRemove()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Remove))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you change zindex ?
        /// </summary>
        /// <returns> false:You can't change zindex.</returns>
        public virtual bool CanChangeZindex()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.ChangeZindex))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you group ?
        /// </summary>
        /// <returns> false:You can't group.</returns>
        public virtual bool CanGroup()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Group))
            {
                return false;
            }

            // A group whose restrictions were set through CDtGroupInfo.SetRestrictFlag blocks
            // grouping for its members. This holds even when the annotation itself lacks the
            // Group flag.
            if (this.GroupInfo != null && this.GroupInfo.IsUpdateRestrict)
            {
                return false;
            }

            return true;
        }

        /// <summary>Can you group cancel ?
        /// </summary>
        /// <returns> false:You can't group cancel.</returns>
        public virtual bool CanGroupCancel()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.GroupCancel))
            {
                return false;
            }

            // Ungrouping requires group membership, so an annotation without GroupInfo can never
            // be ungrouped.
            if (this.GroupInfo == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>Does the rounded rotate angle equal the given angle ?
        /// </summary>
        /// <param name="i_rotateAngle">rotate angle.</param>
        /// <returns> true:The angles are equal.</returns>
        public bool EqualsRotateAngle(int i_rotateAngle)
        {
            // Math.Round rounds halves to the even integer. For example, 89.5 and 90.5 both match
            // 90, and 0.5 matches 0.
            return ((int)System.Math.Round(this._rotateAngle) == i_rotateAngle);
        }
    }
}
