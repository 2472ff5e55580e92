/*
 * Mirrors the Win32 DEVMODE structure as a managed struct that can be marshaled to and from native
 * memory, with one property per field and value equality over all fields. The sequential, Unicode
 * layout means field order and types define the native offsets. The constructor either copies an
 * existing DT_DEVMODE or sets every number to zero and both strings to empty. Equals compares the
 * fields in two halves and checks the second only if the first matches.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CLSCompliant(false) is needed because the public properties use ushort and UInt32.
    /// CharSet.Unicode makes the ByValTStr strings marshal as wide characters, matching the
    /// DEVMODEW form.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode), CLSCompliant(false)]
    public struct DT_DEVMODE
    {
        /// <summary>
        /// ByValTStr with SizeConst marshals the name as a fixed-length character array inline in
        /// the struct rather than as a pointer, so a longer managed string is truncated to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeMethods.CCHDEVICENAME)]
        private string _dmDeviceName;
        private ushort _dmSpecVersion;
        private ushort _dmDriverVersion;
        /// <summary>
        /// dmSize holds the byte size of the public part of the structure, and dmDriverExtra the
        /// count of driver-private bytes that follow it in native memory. This struct carries only
        /// the public part.
        /// </summary>
        private ushort _dmSize;
        private ushort _dmDriverExtra;
        /// <summary>
        /// dmFields is a bitmask telling which of the following members hold valid values.
        /// </summary>
        private UInt32 _dmFields;
        /// <summary>
        /// In the native structure these positions are shared by a union; this layout uses the
        /// printer form, so the same bytes are read as orientation, paper size and the fields after
        /// them.
        /// </summary>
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
        /// The form name is also a fixed-length inline array, sized by NativeMethods.CCHFORMNAME.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NativeMethods.CCHFORMNAME)]
        private string _dmFormName;
        /// <summary>
        /// A ushort followed by UInt32 fields: with sequential layout the marshaler aligns the next
        /// UInt32 on a 4-byte boundary, as the native layout does, so reordering or retyping these
        /// fields shifts every later offset.
        /// </summary>
        private ushort _dmLogPixels;
        private UInt32 _dmBitsPerPel;
        private UInt32 _dmPelsWidth;
        private UInt32 _dmPelsHeight;
        /// <summary>
        /// This field sits where the native structure has a union of display flags and the N-up
        /// setting.
        /// </summary>
        private UInt32 _dmDisplayMode;
        private UInt32 _dmDisplayFrequency;
        private UInt32 _dmICMMethod;
        private UInt32 _dmICMIntent;
        private UInt32 _dmMediaType;
        private UInt32 _dmDitherType;
        /// <summary>
        /// The reserved fields stay in place so that the panning fields after them land at the
        /// right offsets.
        /// </summary>
        private UInt32 _dmReserved1;
        private UInt32 _dmReserved2;
        private UInt32 _dmPanningWidth;
        private UInt32 _dmPanningHeight;
        /// <summary>
        /// dmDeviceName
        /// </summary>
        public string DmDeviceName { get { return _dmDeviceName; } set { _dmDeviceName = value; } }

        /// <summary>
        /// dmSpecVersion
        /// </summary>
        public ushort DmSpecVersion { get { return _dmSpecVersion; } set { _dmSpecVersion = value; } }

        /// <summary>
        /// dmDriverVersion
        /// </summary>
        public ushort DmDriverVersion { get { return _dmDriverVersion; } set { _dmDriverVersion = value; } }

        /// <summary>
        /// dmSize
        /// </summary>
        public ushort DmSize { get { return _dmSize; } set { _dmSize = value; } }

        /// <summary>
        /// dmDriverExtra
        /// </summary>
        public ushort DmDriverExtra { get { return _dmDriverExtra; } set { _dmDriverExtra = value; } }

        /// <summary>
        /// dmFields
        /// </summary>
        public UInt32 DmFields { get { return _dmFields; } set { _dmFields = value; } }

        /// <summary>
        /// dmOrientation
        /// </summary>
        public short DmOrientation { get { return _dmOrientation; } set { _dmOrientation = value; } }

        /// <summary>
        /// dmPaperSize
        /// </summary>
        public short DmPaperSize { get { return _dmPaperSize; } set { _dmPaperSize = value; } }

        /// <summary>
        /// dmPaperLength
        /// </summary>
        public short DmPaperLength { get { return _dmPaperLength; } set { _dmPaperLength = value; } }

        /// <summary>
        /// dmPaperWidth
        /// </summary>
        public short DmPaperWidth { get { return _dmPaperWidth; } set { _dmPaperWidth = value; } }

        /// <summary>
        /// dmScale
        /// </summary>
        public short DmScale { get { return _dmScale; } set { _dmScale = value; } }

        /// <summary>
        /// dmCopies
        /// </summary>
        public short DmCopies { get { return _dmCopies; } set { _dmCopies = value; } }

        /// <summary>
        /// dmDefaultSource
        /// </summary>
        public short DmDefaultSource { get { return _dmDefaultSource; } set { _dmDefaultSource = value; } }

        /// <summary>
        /// dmPrintQuality
        /// </summary>
        public short DmPrintQuality { get { return _dmPrintQuality; } set { _dmPrintQuality = value; } }

        /// <summary>
        /// dmColor
        /// </summary>
        public short DmColor { get { return _dmColor; } set { _dmColor = value; } }

        /// <summary>
        /// dmDuplex
        /// </summary>
        public short DmDuplex { get { return _dmDuplex; } set { _dmDuplex = value; } }

        /// <summary>
        /// dmYResolution
        /// </summary>
        public short DmYResolution { get { return _dmYResolution; } set { _dmYResolution = value; } }

        /// <summary>
        /// dmTTOption
        /// </summary>
        public short DmTTOption { get { return _dmTTOption; } set { _dmTTOption = value; } }

        /// <summary>
        /// dmCollate
        /// </summary>
        public short DmCollate { get { return _dmCollate; } set { _dmCollate = value; } }

        /// <summary>
        /// dmFormName
        /// </summary>
        public string DmFormName { get { return _dmFormName; } set { _dmFormName = value; } }

        /// <summary>
        /// dmLogPixels
        /// </summary>
        public ushort DmLogPixels { get { return _dmLogPixels; } set { _dmLogPixels = value; } }

        /// <summary>
        /// dmBitsPerPel
        /// </summary>
        public UInt32 DmBitsPerPel { get { return _dmBitsPerPel; } set { _dmBitsPerPel = value; } }

        /// <summary>
        /// dmPelsWidth
        /// </summary>
        public UInt32 DmPelsWidth { get { return _dmPelsWidth; } set { _dmPelsWidth = value; } }

        /// <summary>
        /// dmPelsHeight
        /// </summary>
        public UInt32 DmPelsHeight { get { return _dmPelsHeight; } set { _dmPelsHeight = value; } }

        /// <summary>
        /// dmDisplayMode
        /// </summary>
        public UInt32 DmDisplayMode { get { return _dmDisplayMode; } set { _dmDisplayMode = value; } }

        /// <summary>
        /// dmDisplayFrequency
        /// </summary>
        public UInt32 DmDisplayFrequency { get { return _dmDisplayFrequency; } set { _dmDisplayFrequency = value; } }

        /// <summary>
        /// dmICMMethod
        /// </summary>
        public UInt32 DmICMMethod { get { return _dmICMMethod; } set { _dmICMMethod = value; } }

        /// <summary>
        /// dmICMIntent
        /// </summary>
        public UInt32 DmICMIntent { get { return _dmICMIntent; } set { _dmICMIntent = value; } }

        /// <summary>
        /// dmMediaType
        /// </summary>
        public UInt32 DmMediaType { get { return _dmMediaType; } set { _dmMediaType = value; } }

        /// <summary>
        /// dmDitherType
        /// </summary>
        public UInt32 DmDitherType { get { return _dmDitherType; } set { _dmDitherType = value; } }

        /// <summary>
        /// dmReserved1
        /// </summary>
        public UInt32 DmReserved1 { get { return _dmReserved1; } set { _dmReserved1 = value; } }

        /// <summary>
        /// dmReserved2
        /// </summary>
        public UInt32 DmReserved2 { get { return _dmReserved2; } set { _dmReserved2 = value; } }

        /// <summary>
        /// dmPanningWidth
        /// </summary>
        public UInt32 DmPanningWidth { get { return _dmPanningWidth; } set { _dmPanningWidth = value; } }

        /// <summary>
        /// dmPanningHeight
        /// </summary>
        public UInt32 DmPanningHeight { get { return _dmPanningHeight; } set { _dmPanningHeight = value; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_devMode">DEVMODE構造体</param>
        public DT_DEVMODE(DT_DEVMODE? i_devMode)
        {
            // A null argument falls through to the zero initialization below. For a Nullable,
            // HasValue and the != null test check the same thing.
            if (i_devMode.HasValue)
            {
                if (i_devMode != null)
                {
                    // Assigning to this copies every field of the given struct at once, and return
                    // then skips the defaults below.
                    this = (DT_DEVMODE)i_devMode;
                    return;
                }
            }
            // Strings start empty rather than null. A default(DT_DEVMODE) has null strings, and
            // string.Compare orders null before empty, so such a value does not equal a struct
            // built here with no argument.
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

        /// <summary>
        /// 構造体のフィールドを比較する
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        /// <returns>true=同じ false=違う</returns>
        public override bool Equals(object obj)
        {
            // obj must be a boxed DT_DEVMODE: a null obj or one of another type makes the cast
            // throw instead of returning false.
            bool result = false;

            DT_DEVMODE devMode = (DT_DEVMODE)obj;
            // Fields are checked in two halves, and equals2 runs only if equals1 matches. Within
            // each half the && chain also stops at the first difference.
            result = equals1(devMode);
            if (result)
            {
                result = equals2(devMode);
            }
            return result;
        }

        /// <summary>
        /// Compares the device name ordinally, so "Printer" and "printer" count as different, then
        /// compares every field through dmCollate. The other struct is read through its properties,
        /// which return its private fields unchanged.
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
        /// Covers the form name, again compared ordinally, and every field from dmLogPixels to the
        /// end. Together with equals1 this covers all fields of the struct.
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
        /// 構造体の同値演算子のオーバーライド
        /// </summary>
        /// <param name="i_param1">DT_DEVMODE構造体</param>
        /// <param name="i_param2">DT_DEVMODE構造体</param>
        /// <returns>true=一致, false=不一致</returns>
        public static bool operator ==(DT_DEVMODE i_param1, DT_DEVMODE i_param2)
        {
            // Passing i_param2 to Equals(object) boxes it, and the cast inside Equals then unboxes
            // it again.
            return i_param1.Equals(i_param2);
        }

        /// <summary>
        /// 構造体の非同値演算子のオーバーライド
        /// </summary>
        /// <param name="i_param1">DT_DEVMODE構造体</param>
        /// <param name="i_param2">DT_DEVMODE構造体</param>
        /// <returns>true=不一致, false=一致</returns>
        public static bool operator !=(DT_DEVMODE i_param1, DT_DEVMODE i_param2)
        {
            return !i_param1.Equals(i_param2);
        }

        /// <summary>
        /// ハッシュコード取得
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
