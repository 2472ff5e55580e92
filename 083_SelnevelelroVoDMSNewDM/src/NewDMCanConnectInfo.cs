using System;
using System.Globalization;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Holds the information acquired by the connection check with DMS.
    /// </summary>
    public class NewDMCanConnectInfo
    {
        #region Constants

        /// <summary>
        /// Server protocol version 1.
        /// </summary>
        private const double SERVER_PROTOCOL_V1 = 1.1;

        /// <summary>
        /// Default compressibility of thumbnails.
        /// </summary>
        private const int DEFAULT_THUMBNAIL_COMPRESSIBILITY = 75;

        /// <summary>
        /// Default file format of thumbnails.
        /// </summary>
        private const string DEFAULT_THUMBNAIL_FILEFORMAT = ".jpeg";

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the language of the server.
        /// </summary>
        public string ServerLanguage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the protocol version of the server.
        /// </summary>
        public string ServerProtocol
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the protocol version of the server as a number (0 if it cannot be parsed).
        /// </summary>
        public double ServerProtocolValue
        {
            get
            {
                double defaultValue = 0d;
                double value = 0d;
                // A new NumberFormatInfo uses '.' as the decimal separator, so "1.3" parses the
                // same under any client culture. Null or text that is not a number gives 0.
                if (double.TryParse(ServerProtocol, NumberStyles.Float, new NumberFormatInfo(), out value))
                {
                    return value;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets whether the server protocol is later than version 1.
        /// </summary>
        public bool IsServerProtocolV2
        {
            get
            {
                // Strictly above 1.1: "1.2" and "1.3" count as V2, while "1.1", "1.0" and
                // unparsable values do not.
                return ServerProtocolValue > SERVER_PROTOCOL_V1;
            }
        }

        /// <summary>
        /// Gets and sets the copy protect type.
        /// </summary>
        public string CopyProtectType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the copy protect limit.
        /// </summary>
        public string CopyProtectLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the small thumbnail setting.
        /// </summary>
        public string ThumbnailSizeS
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the medium thumbnail setting.
        /// </summary>
        public string ThumbnailSizeM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the large thumbnail setting.
        /// </summary>
        public string ThumbnailSizeL
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether large thumbnails are enabled.
        /// </summary>
        public bool IsThumbnailSizeL
        {
            get
            {
                // Large thumbnails default to enabled. Only a V2 server's setting can turn them
                // off.
                bool result = true;
                if (IsServerProtocolV2)
                {
                    try
                    {
                        // A null setting raises ArgumentNullException, which is caught as
                        // ArgumentException. Text other than True or False raises FormatException.
                        // Both keep the result true.
                        result = bool.Parse(ThumbnailSizeL);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (FormatException)
                    {
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets and sets the thumbnail compressibility.
        /// </summary>
        public string ThumbnailCompressibility
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the thumbnail compressibility as a number.
        /// </summary>
        public long ThumbnailCompressibilityValue
        {
            get
            {
                long defaultValue = DEFAULT_THUMBNAIL_COMPRESSIBILITY;
                long value = 0L;
                // "80" gives 80. Null, empty or non-numeric text gives the default of 75.
                if (long.TryParse(ThumbnailCompressibility, out value))
                {
                    return value;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets and sets the thumbnail file format.
        /// </summary>
        public string ThumbnailFileFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether the thumbnail file format is the default one.
        /// </summary>
        public bool IsDefaultThumbnailFileFormat
        {
            get
            {
                // Case-insensitive, so ".JPEG" counts but ".jpg" does not. A null format compares
                // unequal and gives false.
                return string.Compare(ThumbnailFileFormat, DEFAULT_THUMBNAIL_FILEFORMAT, StringComparison.OrdinalIgnoreCase) == 0;
            }
        }

        #endregion
    }
}
