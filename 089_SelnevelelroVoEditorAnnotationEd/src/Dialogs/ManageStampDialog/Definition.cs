namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Enumeration for the target block of stamp.
    /// </summary>
    [System.Flags]
    public enum DtTargetBlock
    {
        /// <summary> No Value Setting. </summary>
        None = 0x000,

        /// <summary> Upper Direction. </summary>
        Upper = 0x001,

        /// <summary> Middle Direction. </summary>
        Middle = 0x002,

        /// <summary> Lower Direction. </summary>
        Lower = 0x004,

        /// <summary> The entire column (upper + middle + lower). </summary>
        All = 0x007
    }

    /// <summary>
    /// Edit mode
    /// </summary>
    public enum DtStampEditMode
    {
        /// <summary>
        /// None is 0, so a field of this type that was never assigned reads as None rather than
        /// Adding, Editing or EditingAndSave.
        /// </summary>
        None,

        /// <summary> Adding New State. </summary>
        Adding,

        /// <summary> Editing. </summary>
        Editing,

        /// <summary> Editing then saving. </summary>
        EditingAndSave
    }

    /// <summary>
    /// Stamp dialog definitions
    /// </summary>
    internal static class CDtStampDialogDef
    {
        /// <summary>
        ///  Millimeter and inch conversion rate.
        /// </summary>
        public const double INCH_SCALE = 25.4;

        /// <summary>
        /// Minimum stamp size
        /// </summary>
        public const double STAMP_SIZE_MIN = 1;

        /// <summary>
        /// Maximum stamp size
        /// </summary>
        public const double STAMP_SIZE_MAX = 1500;

        /// <summary>
        /// Stamp initial value
        /// </summary>
        public const double STAMP_SIZE_INITIALIZED = 1;

        /// <summary>
        /// Minimum value of padding text
        /// </summary>
        public const double PADDING_MIN = -13;

        /// <summary>
        /// Maximum value of padding text
        /// </summary>
        public const double PADDING_MAX = 13;

        /// <summary>
        /// Increment for inch (inch)
        /// </summary>
        public const double INCREMENT_FOR_INCH = 0.01;

        /// <summary>
        /// Increment for padding (inches)
        /// </summary>
        public const double PADDING_INCREMENT_FOR_INCH = 0.1;

        /// <summary>
        /// Decimal point (inches)
        /// </summary>
        public const uint DECIMAL_PLACE_FOR_INCH = 2;

        /// <summary>
        /// Increment for millimeter (millimeters)
        /// </summary>
        public const double INCREMENT_FOR_MM = 0.1;

        /// <summary>
        /// Increment for padding (millimeters)
        /// </summary>
        public const double PADDING_INCREMENT_FOR_MM = 1;

        /// <summary>
        /// Decimal point (millimeters)
        /// </summary>
        public const uint DECIMAL_PLACE_FOR_MM = 1;
    }
}
