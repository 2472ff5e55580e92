/*
 * Defines value types that hold printer and page settings. One is a sequentially laid out Unicode
 * device-mode record for interop marshaling. The others are small serializable records for paper
 * sizes, page grids, attribute pairs, folding and hole-punch options, paper trays and output bins.
 * Each type keeps its data in private fields behind plain get/set properties, and assigning or
 * passing one copies its fields. Every type overrides Equals field by field and routes == and !=
 * through that Equals, so the operators follow the same rules, including the unboxing cast of the
 * argument. Hash codes XOR the fields' own hashes, except in the device-mode record, which returns
 * the base value-type hash.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Binder.Common
{
    #region "DEVMODE"
    /// <summary>
    /// Sequential layout with Unicode strings makes the field order and widths the unmanaged
    /// layout, so reordering, retyping or inserting any field shifts the offset of everything after
    /// it. The properties only read and write the fields, and no value ranges are checked. It is
    /// marked not CLS-compliant because its public properties expose unsigned types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,
        CharSet = CharSet.Unicode)]
    [CLSCompliant(false)]    
    public struct DT_DEVMODE
    {
        /// <summary>
        /// ByValTStr with SizeConst 32 marshals this string as a fixed inline buffer of 32 UTF-16
        /// characters (64 bytes) rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        private string _dmDeviceName;
        private ushort _dmSpecVersion;
        private ushort _dmDriverVersion;
        private ushort _dmSize;
        private ushort _dmDriverExtra;
        /// <summary>
        /// Stored and compared as a raw unsigned value; no member of this struct interprets its
        /// contents.
        /// </summary>
        private uint _dmFields;
        private short _dmOrientation;
        private short _dmPaperSize;
        private short _dmPaperLength;
        private short _dmPaperWidth;
        private short _dmScale;
        private short _dmCopies;
        private short _dmDefaultSource;
        private short _dmPrintQuality;
        private short _dmColor;
        private short _dmDuplex;
        private short _dmYResolution;
        private short _dmTTOption;
        private short _dmCollate;
        /// <summary>
        /// Second fixed 32-character inline buffer; its place between _dmCollate and _dmLogPixels
        /// is part of the marshaled layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        private string _dmFormName;
        private ushort _dmLogPixels;
        private uint _dmBitsPerPel;
        private uint _dmPelsWidth;
        private uint _dmPelsHeight;
        private uint _dmDisplayMode;
        private uint _dmDisplayFrequency;
        private uint _dmICMMethod;
        private uint _dmICMIntent;
        private uint _dmMediaType;
        private uint _dmDitherType;
        private uint _dmReserved1;
        private uint _dmReserved2;
        private uint _dmPanningWidth;
        private uint _dmPanningHeight;

        public string DmDeviceName
        {
            get { return _dmDeviceName; }
            set { _dmDeviceName = value; }
        }

        public ushort DmSpecVersion
        {
            get { return _dmSpecVersion; }
            set { _dmSpecVersion = value; }
        }

        public ushort DmDriverVersion
        {
            get { return _dmDriverVersion; }
            set { _dmDriverVersion = value; }
        }

        public ushort DmSize
        {
            get { return _dmSize; }
            set { _dmSize = value; }
        }

        public ushort DmDriverExtra
        {
            get { return _dmDriverExtra; }
            set { _dmDriverExtra = value; }
        }

        public uint DmFields
        {
            get { return _dmFields; }
            set { _dmFields = value; }
        }

        public short DmOrientation
        {
            get { return _dmOrientation; }
            set { _dmOrientation = value; }
        }

        public short DmPaperSize
        {
            get { return _dmPaperSize; }
            set { _dmPaperSize = value; }
        }

        public short DmPaperLength
        {
            get { return _dmPaperLength; }
            set { _dmPaperLength = value; }
        }

        public short DmPaperWidth
        {
            get { return _dmPaperWidth; }
            set { _dmPaperWidth = value; }
        }

        public short DmScale
        {
            get { return _dmScale; }
            set { _dmScale = value; }
        }

        public short DmCopies
        {
            get { return _dmCopies; }
            set { _dmCopies = value; }
        }

        public short DmDefaultSource
        {
            get { return _dmDefaultSource; }
            set { _dmDefaultSource = value; }
        }

        public short DmPrintQuality
        {
            get { return _dmPrintQuality; }
            set { _dmPrintQuality = value; }
        }

        public short DmColor
        {
            get { return _dmColor; }
            set { _dmColor = value; }
        }

        public short DmDuplex
        {
            get { return _dmDuplex; }
            set { _dmDuplex = value; }
        }

        public short DmYResolution
        {
            get { return _dmYResolution; }
            set { _dmYResolution = value; }
        }

        public short DmTTOption
        {
            get { return _dmTTOption; }
            set { _dmTTOption = value; }
        }

        public short DmCollate
        {
            get { return _dmCollate; }
            set { _dmCollate = value; }
        }

        public string DmFormName
        {
            get { return _dmFormName; }
            set { _dmFormName = value; }
        }

        public ushort DmLogPixels
        {
            get { return _dmLogPixels; }
            set { _dmLogPixels = value; }
        }

        public uint DmBitsPerPel
        {
            get { return _dmBitsPerPel; }
            set { _dmBitsPerPel = value; }
        }

        public uint DmPelsWidth
        {
            get { return _dmPelsWidth; }
            set { _dmPelsWidth = value; }
        }

        public uint DmPelsHeight
        {
            get { return _dmPelsHeight; }
            set { _dmPelsHeight = value; }
        }

        public uint DmDisplayMode
        {
            get { return _dmDisplayMode; }
            set { _dmDisplayMode = value; }
        }

        public uint DmDisplayFrequency
        {
            get { return _dmDisplayFrequency; }
            set { _dmDisplayFrequency = value; }
        }

        public uint DmICMMethod
        {
            get { return _dmICMMethod; }
            set { _dmICMMethod = value; }
        }

        public uint DmICMIntent
        {
            get { return _dmICMIntent; }
            set { _dmICMIntent = value; }
        }

        public uint DmMediaType
        {
            get { return _dmMediaType; }
            set { _dmMediaType = value; }
        }

        public uint DmDitherType
        {
            get { return _dmDitherType; }
            set { _dmDitherType = value; }
        }

        public uint DmReserved1
        {
            get { return _dmReserved1; }
            set { _dmReserved1 = value; }
        }

        public uint DmReserved2
        {
            get { return _dmReserved2; }
            set { _dmReserved2 = value; }
        }

        public uint DmPanningWidth
        {
            get { return _dmPanningWidth; }
            set { _dmPanningWidth = value; }
        }

        public uint DmPanningHeight
        {
            get { return _dmPanningHeight; }
            set { _dmPanningHeight = value; }
        }

        /// <summary>
        /// Copies an existing value when one is supplied; otherwise the result has empty strings in
        /// both string fields and zero in every numeric field. Example: new DT_DEVMODE(null) has
        /// DmDeviceName equal to "" while default(DT_DEVMODE) has null, and the ordinal comparison
        /// in equals1 treats null and "" as different, so those two values are not equal.
        /// </summary>
        public DT_DEVMODE(DT_DEVMODE? i_devMode)
        {
            // Assigning a fresh value to this gives every field a definite value, which a struct
            // constructor must do before it returns; both branches below then overwrite it.
            this = new DT_DEVMODE();
            // When a value is present the whole record, strings included, is copied from it in one
            // assignment.
            if (i_devMode != null && i_devMode.HasValue)
            {
                this = i_devMode.Value;
            }
            else
            {
                // Strings become empty rather than the null left by the fresh value; the numeric
                // zeros match what that value already holds.
                this._dmDeviceName = string.Empty;
                this._dmSpecVersion = 0;
                this._dmDriverVersion = 0;
                this._dmSize = 0;
                this._dmDriverExtra = 0;
                this._dmFields = 0;
                this._dmOrientation = 0;
                this._dmPaperSize = 0;
                this._dmPaperLength = 0;
                this._dmPaperWidth = 0;
                this._dmScale = 0;
                this._dmCopies = 0;
                this._dmDefaultSource = 0;
                this._dmPrintQuality = 0;
                this._dmColor = 0;
                this._dmDuplex = 0;
                this._dmYResolution = 0;
                this._dmTTOption = 0;
                this._dmCollate = 0;
                this._dmFormName = string.Empty;
                this._dmLogPixels = 0;
                this._dmBitsPerPel = 0;
                this._dmPelsWidth = 0;
                this._dmPelsHeight = 0;
                this._dmDisplayMode = 0;
                this._dmDisplayFrequency = 0;
                this._dmICMMethod = 0;
                this._dmICMIntent = 0;
                this._dmMediaType = 0;
                this._dmDitherType = 0;
                this._dmReserved1 = 0;
                this._dmReserved2 = 0;
                this._dmPanningWidth = 0;
                this._dmPanningHeight = 0;
            }
        }

        /// <summary>
        /// obj is unboxed directly, so a null argument or a boxed value of another type throws
        /// instead of returning false. The field comparison is split into two halves.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            DT_DEVMODE l_devMode = (DT_DEVMODE)obj;
            result = this.equals1(l_devMode);
            // equals2 runs only after equals1 succeeds, so a mismatch among the first group of
            // fields ends the check early.
            if (result)
            {
                result = this.equals2(l_devMode);
            }
            return result;
        }

        /// <summary>
        /// Compares the fields from the device name through _dmCollate. Strings use ordinal
        /// comparison, so case matters and no culture rules apply: "Printer" and "printer" differ.
        /// Each numeric field must match exactly.
        /// </summary>
        private bool equals1(DT_DEVMODE i_devMode)
        {
            bool result = false;
            if (string.Compare(this._dmDeviceName, i_devMode.DmDeviceName, StringComparison.Ordinal) == 0
                && this._dmSpecVersion == i_devMode.DmSpecVersion
                && this._dmDriverVersion == i_devMode.DmDriverVersion
                && this._dmSize == i_devMode.DmSize
                && this._dmDriverExtra == i_devMode.DmDriverExtra
                && this._dmFields == i_devMode.DmFields
                && this._dmOrientation == i_devMode.DmOrientation
                && this._dmPaperSize == i_devMode.DmPaperSize
                && this._dmPaperLength == i_devMode.DmPaperLength
                && this._dmPaperWidth == i_devMode.DmPaperWidth
                && this._dmScale == i_devMode.DmScale
                && this._dmCopies == i_devMode.DmCopies
                && this._dmDefaultSource == i_devMode.DmDefaultSource
                && this._dmPrintQuality == i_devMode.DmPrintQuality
                && this._dmColor == i_devMode.DmColor
                && this._dmDuplex == i_devMode.DmDuplex
                && this._dmYResolution == i_devMode.DmYResolution
                && this._dmTTOption == i_devMode.DmTTOption
                && this._dmCollate == i_devMode.DmCollate)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Compares the remaining fields from the form name through the panning values, including
        /// both reserved fields, so two records that differ only in a reserved value are unequal.
        /// Any field added to the struct has to be added to one of the two halves, or Equals will
        /// not look at it.
        /// </summary>
        private bool equals2(DT_DEVMODE i_devMode)
        {
            bool result = false;
            if (string.Compare(this._dmFormName, i_devMode.DmFormName, StringComparison.Ordinal) == 0
                 && this._dmLogPixels == i_devMode.DmLogPixels
                 && this._dmBitsPerPel == i_devMode.DmBitsPerPel
                 && this._dmPelsWidth == i_devMode.DmPelsWidth
                 && this._dmPelsHeight == i_devMode.DmPelsHeight
                 && this._dmDisplayMode == i_devMode.DmDisplayMode
                 && this._dmDisplayFrequency == i_devMode.DmDisplayFrequency
                 && this._dmICMMethod == i_devMode.DmICMMethod
                 && this._dmICMIntent == i_devMode.DmICMIntent
                 && this._dmMediaType == i_devMode.DmMediaType
                 && this._dmDitherType == i_devMode.DmDitherType
                 && this._dmReserved1 == i_devMode.DmReserved1
                 && this._dmReserved2 == i_devMode.DmReserved2
                 && this._dmPanningWidth == i_devMode.DmPanningWidth
                 && this._dmPanningHeight == i_devMode.DmPanningHeight)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Both operators take their operands by value and forward to Equals, which boxes the
        /// right-hand operand and unboxes it again inside.
        /// </summary>
        public static bool operator ==(DT_DEVMODE i_param1, DT_DEVMODE i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_DEVMODE i_param1, DT_DEVMODE i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        /// <summary>
        /// Returns the runtime's default value-type hash instead of combining the fields here, so
        /// its result is whatever ValueType.GetHashCode computes for this struct.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    #endregion //DEVMODE

    #region "DT_PAPERSIZE"
    /// <summary>
    /// Serializable record of a numeric id, two dimensions and a name; no unit or range is enforced
    /// on the dimensions.
    /// </summary>
    [Serializable]
    public struct DT_PAPERSIZE
    {
        private int _paperSizeID;
        private int _width;
        private int _height;
        private string _name;

        public int PaperSizeID
        {
            get { return _paperSizeID; }
            set { _paperSizeID = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Stores all four values as given; a null name is accepted here but makes GetHashCode
        /// throw later.
        /// </summary>
        public DT_PAPERSIZE(int i_paperSizeID, int i_width, int i_height,
            string i_name)
        {
            _paperSizeID = i_paperSizeID;
            _width = i_width;
            _height = i_height;
            _name = i_name;
        }

        /// <summary>
        /// All four fields must match. The name uses string ==, which compares contents ordinally,
        /// so two separately built strings with the same characters are equal and two null names
        /// are equal too. The cast unboxes obj, so a null argument throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._paperSizeID == ((DT_PAPERSIZE)obj).PaperSizeID
                && this._width == ((DT_PAPERSIZE)obj).Width
                && this._height == ((DT_PAPERSIZE)obj).Height
                && this._name == ((DT_PAPERSIZE)obj).Name)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_PAPERSIZE i_param1, DT_PAPERSIZE i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_PAPERSIZE i_param1, DT_PAPERSIZE i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        /// <summary>
        /// XOR of the four field hashes. Int32 hashes are the values themselves, so swapping Width
        /// and Height (210 and 297, say) gives the same hash while Equals tells the two apart.
        /// _name must be non-null here or the call throws.
        /// </summary>
        public override int GetHashCode()
        {
            return this._paperSizeID.GetHashCode()
                ^ this._width.GetHashCode()
                ^ this._height.GetHashCode()
                ^ this._name.GetHashCode();
        }
    }
		#endregion //DT_PAPERSIZE

    #region "DT_PAGE_LAYOUT"
    /// <summary>
    /// Serializable row and column pair with no range checks; zero or negative values are stored as
    /// given.
    /// </summary>
    [Serializable]
    public struct DT_PAGE_LAYOUT
    {
        private int _row;
        private int _column;

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

        public DT_PAGE_LAYOUT(int i_row, int i_column)
        {
            _row = i_row;
            _column = i_column;
        }

        /// <summary>
        /// Both coordinates must match; unboxing obj means a null argument throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._row == ((DT_PAGE_LAYOUT)obj).Row
                && this._column == ((DT_PAGE_LAYOUT)obj).Column)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_PAGE_LAYOUT i_param1, DT_PAGE_LAYOUT i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_PAGE_LAYOUT i_param1, DT_PAGE_LAYOUT i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        /// <summary>
        /// Worked numbers: (2, 3) gives 2 ^ 3 = 1 and (3, 2) also gives 1, while (1, 1) and (0, 0)
        /// both give 0. Equal hashes are common for this type, and Equals separates them.
        /// </summary>
        public override int GetHashCode()
        {
            return this._row.GetHashCode()
                ^ this._column.GetHashCode();
        }
    }
    #endregion //DT_PAGE_LAYOUT

    #region "DT_ATTRIBUTE_KEY_VALUE"
    /// <summary>
    /// Pairs a DtAttribute key with a value of any type held as an object reference.
    /// </summary>
    [Serializable]
    public struct DT_ATTRIBUTE_KEY_VALUE
    {
        private DtAttribute _attributeKey;
        private object _attributeValue;

        public DtAttribute AttributeKey
        {
            get { return _attributeKey; }
            set { _attributeKey = value; }
        }

        public object AttributeValue
        {
            get { return _attributeValue; }
            set { _attributeValue = value; }
        }

        /// <summary>
        /// Stores the given reference, so a mutable object passed in stays shared with the caller
        /// and later changes to it show through AttributeValue.
        /// </summary>
        public DT_ATTRIBUTE_KEY_VALUE(DtAttribute i_attributeKey, object i_attributeValue)
        {
            _attributeKey = i_attributeKey;
            _attributeValue = i_attributeValue;
        }

        /// <summary>
        /// The value is compared with the object == operator, which checks reference identity. Two
        /// separately boxed 5s are different objects and compare unequal, while the same boxed
        /// instance, or two nulls, compare equal. The key uses the == that DtAttribute has.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._attributeKey == ((DT_ATTRIBUTE_KEY_VALUE)obj).AttributeKey
                && this._attributeValue == ((DT_ATTRIBUTE_KEY_VALUE)obj).AttributeValue)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_ATTRIBUTE_KEY_VALUE i_param1, DT_ATTRIBUTE_KEY_VALUE i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_ATTRIBUTE_KEY_VALUE i_param1, DT_ATTRIBUTE_KEY_VALUE i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        public override int GetHashCode()
        {
            // Calls GetHashCode on the stored value, so a null AttributeValue makes this throw.
            return this._attributeKey.GetHashCode() ^ this._attributeValue.GetHashCode();
        }
    }
    #endregion //DT_ATTRIBUTE_KEY_VALUE

    #region "DT_ATTRIBUTE_NAME_VALUE"
    /// <summary>
    /// Pairs a string name with a value of any type held as an object reference.
    /// </summary>
    [Serializable]
    public struct DT_ATTRIBUTE_NAME_VALUE
    {
        private string _attributeName;
        private object _attributeValue;

        public string AttributeName
        {
            get { return _attributeName; }
            set { _attributeName = value; }
        }

        public object AttributeValue
        {
            get { return _attributeValue; }
            set { _attributeValue = value; }
        }

        public DT_ATTRIBUTE_NAME_VALUE(string i_attributeName, object i_attributeValue)
        {
            _attributeName = i_attributeName;
            _attributeValue = i_attributeValue;
        }

        /// <summary>
        /// The name is compared by contents through string ==, but the value is compared by
        /// reference through object ==. So equal names with separately boxed equal numbers still
        /// compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._attributeName == ((DT_ATTRIBUTE_NAME_VALUE)obj).AttributeName
                && this._attributeValue == ((DT_ATTRIBUTE_NAME_VALUE)obj).AttributeValue)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_ATTRIBUTE_NAME_VALUE i_param1, DT_ATTRIBUTE_NAME_VALUE i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_ATTRIBUTE_NAME_VALUE i_param1, DT_ATTRIBUTE_NAME_VALUE i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        public override int GetHashCode()
        {
            // Both the name and the value must be non-null, or the call throws.
            return this._attributeName.GetHashCode() ^ this._attributeValue.GetHashCode();
        }
    }
    #endregion //DT_ATTRIBUTE_NAME_VALUE

    #region "DT_FOLDING"
    /// <summary>
    /// Serializable pairing of a DtFolding id with a name.
    /// </summary>
    [Serializable]
    public struct DT_FOLDING
    {
        private DtFolding _foldingID;
        private string _name;

        public DtFolding FoldingID
        {
            get { return _foldingID; }
            set { _foldingID = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DT_FOLDING(DtFolding i_foldingID, string i_name)
        {
            _foldingID = i_foldingID;
            _name = i_name;
        }

        /// <summary>
        /// The id and the name must both match, and names compare by contents, case-sensitively, so
        /// the same id under two names gives two distinct values.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._foldingID == ((DT_FOLDING)obj).FoldingID
                && this._name == ((DT_FOLDING)obj).Name)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_FOLDING i_param1, DT_FOLDING i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_FOLDING i_param1, DT_FOLDING i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        public override int GetHashCode()
        {
            // Requires a non-null name, or the call throws.
            return this._foldingID.GetHashCode() ^ this._name.GetHashCode();
        }
    }
    #endregion //DT_FOLDING

    #region "DT_HOLEPUNCH"
    /// <summary>
    /// Serializable pairing of a DtHolePunch id with a name.
    /// </summary>
    [Serializable]
    public struct DT_HOLEPUNCH
    {
        private DtHolePunch _holePunchID;
        private string _name;

        public DtHolePunch HolePunchID
        {
            get { return _holePunchID; }
            set { _holePunchID = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public DT_HOLEPUNCH(DtHolePunch i_holePunchID, string i_name)
        {
            _holePunchID = i_holePunchID;
            _name = i_name;
        }

        /// <summary>
        /// The id and the name must both match, and names compare by contents, case-sensitively.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (this._holePunchID == ((DT_HOLEPUNCH)obj).HolePunchID
                && this._name == ((DT_HOLEPUNCH)obj).Name)
            {
                result = true;
            }
            return result;
        }

        public static bool operator ==(DT_HOLEPUNCH i_param1, DT_HOLEPUNCH i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        public static bool operator !=(DT_HOLEPUNCH i_param1, DT_HOLEPUNCH i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        public override int GetHashCode()
        {
            // Requires a non-null name, or the call throws.
            return this._holePunchID.GetHashCode() ^ this._name.GetHashCode();
        }
    }
    #endregion //DT_HOLEPUNCH

    #region "DT_PAPERBININFO"
    /// <summary>
    /// Given SourceName, FeedID, PaperType, PaperSupply, MediaType and BinInfo
    /// can be used to uniquely identify a paper source.
    /// </summary>
    [Serializable]
    public struct DT_PAPERBININFO
    {
        private string _sourceName;
        private Int32 _feedID;
        private Int16 _paperType;
        private Int16 _paperSupply;
        private Int16 _mediaType;
        private uint _binInfo;
        
        /// <summary>
        /// Input paper tray.
        /// </summary>
        public string SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        /// <summary>
        /// Paper tray ID.
        /// </summary>
        public Int32 FeedID
        {
            get { return _feedID; }
            set { _feedID = value; }
        }

        /// <summary>
        /// Paper type.
        /// </summary>
        public Int16 PaperType
        {
            get { return _paperType; }
            set { _paperType = value; }
        }

        /// <summary>
        /// Paper supply.
        /// </summary>
        public Int16 PaperSupply
        {
            get { return _paperSupply; }
            set { _paperSupply = value; }
        }

        /// <summary>
        /// Media type.
        /// </summary>
        public Int16 MediaType
        {
            get { return _mediaType; }
            set { _mediaType = value; }
        }
        
        /// <summary>
        /// BinInfo.
        /// </summary>
        [CLSCompliant(false)]
        public uint BinInfo
        {
            get { return _binInfo; }
            set { _binInfo = value; }
        }

        #region DT_PAPERBININFO Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        [CLSCompliant(false)]
        public DT_PAPERBININFO(string i_sourceName,
            Int32 i_feedID, Int16 i_paperType, Int16 i_paperSupply,
            Int16 i_mediaType, uint i_binInfo)
        {
            _sourceName = i_sourceName;
            _feedID = i_feedID;
            _paperType = i_paperType;
            _paperSupply = i_paperSupply;
            _mediaType = i_mediaType;
            _binInfo = i_binInfo;
        }
        #endregion //DT_PAPERBININFO Constructor

        #region Unboxing Reboxing
        /// <summary>
        /// Compares the passed DT_PAPERBININFO for equality with the
        /// current instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            // All six fields must match. SourceName compares by contents with string ==,
            // case-sensitively, so "Tray 1" and "tray 1" count as different sources. Unboxing obj
            // means a null argument throws.
            if (this._sourceName == ((DT_PAPERBININFO)obj).SourceName
                && this._feedID == ((DT_PAPERBININFO)obj).FeedID
                && this._paperType == ((DT_PAPERBININFO)obj).PaperType
                && this._paperSupply == ((DT_PAPERBININFO)obj).PaperSupply
                && this._mediaType == ((DT_PAPERBININFO)obj).MediaType
                && this._binInfo == ((DT_PAPERBININFO)obj).BinInfo)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// This was overridden as according to compiler recommendation
        /// to overriden to compare the structure for equality.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the six field hashes; a null SourceName makes this call throw.
            return this._sourceName.GetHashCode()
                ^ this._feedID.GetHashCode()
                ^ this._paperType.GetHashCode()
                ^ this._paperSupply.GetHashCode()
                ^ this._mediaType.GetHashCode()
                ^ this._binInfo.GetHashCode();
        }

        /// <summary>
        /// Compares the two DT_PAPERBININFO type variables
        /// </summary>
        public static bool operator ==(DT_PAPERBININFO i_x, DT_PAPERBININFO i_y)
        {
            // Forwards to Equals, which boxes i_y and unboxes it again inside.
            return i_x.Equals(i_y);
        }

        /// <summary>
        /// Compares the two DT_PAPERBININFO type variables
        /// </summary>
        public static bool operator !=(DT_PAPERBININFO i_x, DT_PAPERBININFO i_y)
        {
            return !(i_x.Equals(i_y));
        }
        #endregion //Unboxing Reboxing
    }
    #endregion //DT_PAPERBININFO

    #region "DT_OUTPUTBININFO"
    /// <summary>
    /// Given numerical id can be used to uniquely identify
    /// a paper output bin.
    /// </summary>
    [Serializable]
    public struct DT_OUTPUTBININFO
    {
        private uint _outputBinID;

        /// <summary>
        /// Unique id identifying the output paper bin.
        /// </summary>
        [CLSCompliant(false)]
        public uint OutputBinID
        {
            get { return _outputBinID; }
            set { _outputBinID = value; }
        }
        private string _binName;
        public string BinName
        {
            get { return _binName; }
            set { _binName = value; }
        }

        #region DT_OUTPUTBININFO Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        [CLSCompliant(false)]
        public DT_OUTPUTBININFO(uint i_outputBinID,
            string i_binName)
        {
            _outputBinID = i_outputBinID;
            _binName = i_binName;
        }
        #endregion //DT_OUTPUTBININFO Constructor

        #region Unboxing Reboxing
        /// <summary>
        /// Compares the passed DT_OUTPUTBININFO for equality with the
        /// current instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The id and the name must both match, so one id stored under two different names
            // gives two unequal values. Unboxing obj means a null argument throws.
            bool result = false;
            if (this._outputBinID == ((DT_OUTPUTBININFO)obj).OutputBinID
                && this._binName == ((DT_OUTPUTBININFO)obj).BinName)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Compares the two DT_OUTPUTBININFO type variables
        /// </summary>
        public static bool operator ==(DT_OUTPUTBININFO i_param1, DT_OUTPUTBININFO i_param2)
        {
            return i_param1.Equals(i_param2);
        }

        /// <summary>
        /// Compares the two DT_OUTPUTBININFO type variables
        /// </summary>
        public static bool operator !=(DT_OUTPUTBININFO i_param1, DT_OUTPUTBININFO i_param2)
        {
            return !(i_param1.Equals(i_param2));
        }

        /// <summary>
        /// This was overridden as according to compiler recommendation
        /// to overriden to compare the structure for equality.
        /// </summary>
        public override int GetHashCode()
        {
            // uint hashes equal the value itself, so for id 7 the result is 7 XOR the name's hash.
            // A null BinName makes this call throw.
            return this._outputBinID.GetHashCode() ^ this._binName.GetHashCode();
        }
        #endregion //Unboxing Reboxing
    }
    #endregion //DT_OUTPUTBININFO
}
