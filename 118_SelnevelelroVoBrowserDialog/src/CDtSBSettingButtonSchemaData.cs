using System;
using System.Collections.ObjectModel;
using System.Collections;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// This class is Schema data which summarized the type of data received with the schema of CDtSBSBSetting.xml.
    /// </summary>
    public class CDtSBSettingButtonSchemaData
    {
        #region definition of values
        /// <summary>Color : ACSGrayScale</summary>
        public const string COLOR_ACS_GRAY_SCALE = "ACS_GRAY_SCALE";
        /// <summary>Color : ACSBlackAndWhite</summary>
        public const string COLOR_ACS_BLACK_AND_WHITE = "ACS_BLACK_AND_WHITE";
        /// <summary>Color : FullColor</summary>
        public const string COLOR_FULL_COLOR = "FULL_COLOR";
        /// <summary>Color : GrayScale</summary>
        public const string COLOR_GRAY_SCALE = "GRAY_SCALE";
        /// <summary>Color: BlackAndWhite</summary>
        public const string COLOR_BLACK_AND_WHITE = "BLACK_AND_WHITE";
        /// <summary>Resolution : DPI_100X100</summary>
        public const string DPI_100X100 = "DPI_100X100"; 
        /// <summary>Resolution : DPI_150X150</summary>
        public const string DPI_150X150 = "DPI_150X150";
        /// <summary>Resolution : DPI_200X200</summary>
        public const string DPI_200X200 = "DPI_200X200";
        /// <summary>Resolution : DPI_300X300</summary>
        public const string DPI_300X300 = "DPI_300X300";
        /// <summary>Resolution : DPI_600X600</summary>
        public const string DPI_600X600 = "DPI_600X600";
        /// <summary>FILE_TIFF_PDF</summary>
        public const string FILE_TIFF_PDF = "TIFF_PDF";
        /// <summary>FILE_MTIFF_MXPS</summary>
        public const string FILE_MTIFF_MXPS = "MTIFF_MXPS";
        /// <summary>FILE_MTIFF_MOOXML</summary>
        public const string FILE_MTIFF_MOOXML = "MTIFF_MOOXML";
        /// <summary>FILE_TIFF_JPEG</summary>
        public const string FILE_TIFF_JPEG = "TIFF_JPEG";
        /// <summary>FILE_MPDF_PDF</summary>
        public const string FILE_MPDF_PDF = "MPDF_PDF";
        /// <summary>FILE_MXPS_MXPS</summary>
        public const string FILE_MXPS_MXPS = "MXPS_MXPS";
        /// <summary>FILE_MOOXML</summary>
        public const string FILE_MOOXML = "MOOXML";
        /// <summary>FILE_MOOXML_WORD</summary>
        public const string FILE_MOOXML_WORD = "MOOXML_WORD";
        /// <summary>FILE_JPEG</summary>
        public const string FILE_JPEG = "JPEG";
        /// <summary>FILE_MTIFF</summary>
        public const string FILE_MTIFF = "MTIFF";
        #endregion

        #region Define
        /// <summary>Hash table of schema</summary>
        private Hashtable m_schemaTable = new Hashtable();

        /// <summary>Color Collection</summary>
        private Collection<string> m_colors = new Collection<string>();
        
        /// <summary>Collection of Resolution</summary>
        private Collection<string> m_resolutions = new Collection<string>();

        /// <summary>Collection of File Format Type</summary>
        private Collection<string> m_fileFormats = new Collection<string>();

        /// <summary>Collection of Two Sided Original Type</summary>
        private Collection<string> m_twoSidedOriginalTypes = new Collection<string>();

        /// <summary>Collection of Two Sided Scan Type</summary>
        private Collection<string> m_twoSidedScanTypes = new Collection<string>();

        /// <summary>Collection of Scan Density Type</summary>
        private Collection<string> m_scanDensityTypes = new Collection<string>();

        /// <summary>Collection of Original Type</summary>
        private Collection<string> m_originalTypes = new Collection<string>();
        #endregion

        #region Property
        /// <summary>
        /// Schema Table
        /// </summary>
        public Hashtable SchemaTable
        {
            // The live table is returned. AddSchemaTable adds to this same instance.
            get
            {
                return m_schemaTable;
            }
        }

        /// <summary>
        /// Collection of Color
        /// </summary>
        public Collection<string> ColorsCollection
        {
            // The collection is returned by reference, so items a caller adds through it are seen
            // by ExistColor.
            get
            {
                return m_colors;
            }
        }

        /// <summary>
        /// ResolutionsCollection
        /// </summary>
        public Collection<string> ResolutionsCollection
        {
            // Returned by reference, like ColorsCollection. ExistResolution sees caller changes.
            get
            {
                return m_resolutions;
            }
        }

        /// <summary>
        /// Collection of File Format Type
        /// </summary>
        public Collection<string> FileFormatsCollection
        {
            // Returned by reference. The other four collections have no getter and are reached
            // only through their add and exist methods.
            get
            {
                return m_fileFormats;
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// Stores I_COLORS as Colors data.
        /// </summary>
        /// <param name="i_colors">Color parameter</param>
        public void Colors(string i_colors)
        {
            // Duplicates and null are kept as given. The exist methods need only one match.
            m_colors.Add(i_colors);
        }

        /// <summary>
        /// Stores I_RESOLUTION as Resolution data.
        /// </summary>
        /// <param name="i_resolutions">Resolution parameter</param>
        public void Resolutions(string i_resolutions)
        {
            m_resolutions.Add(i_resolutions);
        }

        /// <summary>
        /// Stores I_FILEFORMATS as Fileformats data
        /// </summary>
        /// <param name="i_fileFormats">Fileformats parameter</param>
        public void FileFormats(string i_fileFormats)
        {
            m_fileFormats.Add(i_fileFormats);
        }

        /// <summary>
        /// Stores I_TWOSIDEDORIGINALTYPE as TwoSidedOriginalType data
        /// </summary>
        /// <param name="i_twoSidedOriginalTypes">TWO_SIDED_ORIGINAL_TYPE parameter</param>
        public void TwoSidedOriginalTypes(string i_twoSidedOriginalTypes)
        {
            m_twoSidedOriginalTypes.Add(i_twoSidedOriginalTypes);
        }

        /// <summary>
        /// Stores I_TWOSIDEDSCANTYPE as TwoSidedScanType data
        /// </summary>
        /// <param name="i_twoSidedScanTypes">TWO_SIDED_SCAN_TYPE parameter</param>
        public void TwoSidedScanTypes(string i_twoSidedScanTypes)
        {
            m_twoSidedScanTypes.Add(i_twoSidedScanTypes);
        }

        /// <summary>
        /// Stores I_SCANDENSITYTYPES as ScanDensityType data
        /// </summary>
        /// <param name="i_scanDensityTypes">SCAN_DENSITY_TYPES parameter</param>
        public void ScanDensityTypes(string i_scanDensityTypes)
        {
            m_scanDensityTypes.Add(i_scanDensityTypes);
        }

        /// <summary>
        /// Stores I_ORIGINALTYPES as OriginalTypes data
        /// </summary>
        /// <param name="i_originalTypes">ORIGINAL_TYPES paramter</param>
        public void OriginalTypes(string i_originalTypes)
        {
            m_originalTypes.Add(i_originalTypes);
        }

        /// <summary>
        /// Stores CDtSBSettingButtonSchemaDetailData as Schema data
        /// </summary>
        /// <param name="i_name">Name to be registered to Schema table.</param>
        /// <param name="i_schemaDetailData">Detail data of schema</param>
        public void AddSchemaTable(string i_name, CDtSBSettingButtonSchemaDetailData i_schemaDetailData)
        {
            // Hashtable.Add throws ArgumentException for a name already present and
            // ArgumentNullException for a null name, so each name can be registered once.
            m_schemaTable.Add(i_name, i_schemaDetailData);
        }

        /// <summary>
        /// Confirm that the colors have been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation Results</returns>
        public bool ExistColor(string i_value)
        {
            // Matching is exact and case-sensitive, so "full_color" does not match FULL_COLOR. A
            // null argument matches only a stored null.
            foreach (string colorName in this.m_colors)
            {
                // Compare value and save value
                if (colorName == i_value)
                {
                    // Match
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirm that the Resultion has been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation of results</returns>
        public bool ExistResolution(string i_value)
        {
            // Same exact, case-sensitive linear match as ExistColor.
            foreach (string resolutionName in this.m_resolutions)
            {
                // compare assigned value and stored value
                if (resolutionName == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirm whether File Format has been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation of results</returns>
        public bool ExistFileFormat(string i_value)
        {
            // Same exact, case-sensitive match. TIFF_PDF and MTIFF are separate entries, not
            // prefixes of each other.
            foreach (string fileFormatName in this.m_fileFormats)
            {
                // Compare with assigned value and save value
                if (fileFormatName == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirm whether TwoSidedOriginalType has been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation of results</returns>
        public bool ExistTwoSidedOriginalTypes(string i_value)
        {
            // Exact, case-sensitive match against values added through TwoSidedOriginalTypes.
            foreach (string twoSidedOriginalType in this.m_twoSidedOriginalTypes)
            {
                // compare assigned value and stored value
                if (twoSidedOriginalType == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirm whether TwoSidedScanTypes has been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation of results</returns>
        public bool ExistTwoSidedScanTypes(string i_value)
        {
            // Exact, case-sensitive match against values added through TwoSidedScanTypes.
            foreach (string twoSidedScanType in this.m_twoSidedScanTypes)
            {
                // compare assigned value and stored value
                if (twoSidedScanType == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirm whether ScanDensityType has been saved.
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Confirmation of results</returns>
        public bool ExistScanDensityTypes(string i_value)
        {
            // Exact, case-sensitive match against values added through ScanDensityTypes.
            foreach (string scanDensityType in this.m_scanDensityTypes)
            {
                // compare assigned value and stored value
                if (scanDensityType == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether OriginalType had been stored
        /// </summary>
        /// <param name="i_value">Assign value</param>
        /// <returns>Determination results</returns>
        public bool ExistOriginalTypes(string i_value)
        {
            // Exact, case-sensitive match against values added through OriginalTypes.
            foreach (string originalType in this.m_originalTypes)
            {
                // compare assigned value and stored value
                if (originalType == i_value)
                {
                    // After checking it matches
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
