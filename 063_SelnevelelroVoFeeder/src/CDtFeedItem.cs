using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Item classes of Feed.
    /// </summary>
    public class CDtFeedItem
    {
        /// <summary>
        /// Value of level element to show important status.
        /// </summary>
        private const string IMPORTANT_LEVEL = "important";

        /// <summary>
        /// Character string of the guid.
        /// </summary>
        private string m_guid;

        /// <summary>
        /// Character string of the title.
        /// </summary>
        private string m_title;

        /// <summary>
        /// Character string of the link.
        /// </summary>
        private string m_link;

        /// <summary>
        /// Character string of the description.
        /// </summary>
        private string m_description;

        /// <summary>
        /// Character string of the pubDate.
        /// </summary>
        private string m_pubDate;

        /// <summary>
        /// Character string of the version.
        /// </summary>
        private string m_version;

        /// <summary>
        /// Character string of the range.
        /// </summary>
        private string m_range;

        /// <summary>
        /// Value of the level.
        /// </summary>
        private int m_level;

        /// <summary>
        /// Value of the status.
        /// </summary>
        private DtItemStateType m_status;

        /// <summary>
        /// Class ID
        /// </summary>
        private static string CLASS_ID = "13";

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFeedItem"/> class.
        /// </summary>
        public CDtFeedItem()
        {
            // Every item starts unread. CDtFeedModel.LoadFeed later marks as Read only the items
            // whose guid is in the saved history.
            m_status = DtItemStateType.UnRead;
        }

        /// <summary>
        /// Gets or sets a value of the guid.
        /// </summary>
        public string Guid
        {
            get
            {
                return m_guid;
            }

            set
            {
                // The guid is the key the item is stored under and matched against the history by.
                // Null, empty and whitespace-only values such as "  " are rejected with a parse
                // error instead of being stored.
                if (isEmptyOrWhiteSpace(value))
                {
                    throw new CDtFeederParseException(
                                            "Invalid guid value.",
                                            "FED",
                                            CDtFeederUtility.CreateFullErrorCode(CLASS_ID, "01", "001"));
                }

                m_guid = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the title.
        /// </summary>
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                m_title = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the link.
        /// </summary>
        public string Link
        {
            get
            {
                return m_link;
            }

            set
            {
                m_link = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the description.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }

            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the pubDate.
        /// </summary>
        public string PubDate
        {
            get
            {
                return m_pubDate;
            }

            set
            {
                m_pubDate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the version.
        /// </summary>
        public string Version
        {
            get
            {
                return m_version;
            }

            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the range.
        /// </summary>
        public string Range
        {
            get
            {
                return m_range;
            }

            set
            {
                m_range = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the level.
        /// </summary>
        public int Level
        {
            get
            {
                return m_level;
            }

            set
            {
                m_level = value;
            }
        }

        /// <summary>
        /// Gets or sets a value of the status.
        /// </summary>
        public DtItemStateType Status
        {
            get
            {
                return m_status;
            }

            set
            {
                m_status = value;
            }
        }

        /// <summary>
        /// Convert level character string to value of level.
        /// </summary>
        /// <param name="i_levelStr">Character string of the level.</param>
        /// <returns> Value of the level.</returns>
        public static int ConvertToItemLevel(string i_levelStr)
        {
            // Only "important", in any letter case, is accepted, and it maps to 1. Any other text,
            // null included, throws rather than falling back to a default. The parser passes 0
            // itself when the level attribute is absent, so 0 means normal and 1 means important.
            if (string.Compare(IMPORTANT_LEVEL, i_levelStr, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return 1;
            }

            throw new CDtFeederParseException(
                                             "Invalid Item level value.",
                                             "FED",
                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID, "02", "001"));
        }

        /// <summary>
        /// Check correction of character string of item range.
        /// </summary>
        /// <param name="i_range">Character string of the item range.</param>
        public static void CheckItemVersionRange(string i_range)
        {
            // Only the phrases "or above" and "or below" pass, compared ordinally and ignoring
            // case. Null also fails. The value is checked but not normalised, so the caller keeps
            // the feed's own casing, for example "OR ABOVE".
            if (string.Compare("or above", i_range, StringComparison.OrdinalIgnoreCase) != 0 &&
                string.Compare("or below", i_range, StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new CDtFeederParseException(
                                                 "Invalid Item range value.",
                                                 "FED",
                                                 CDtFeederUtility.CreateFullErrorCode(CLASS_ID, "03", "001"));
            }
        }

        /// <summary>
        /// To judge i_targetStr is empty or whitespace.
        /// </summary>
        /// <param name="i_targetStr">target character string.</param>
        /// <returns>judge result.</returns>
        private static bool isEmptyOrWhiteSpace(string i_targetStr)
        {
            // True for null, for "" and for text made only of whitespace.
            if (string.IsNullOrEmpty(i_targetStr) || string.IsNullOrWhiteSpace(i_targetStr))
            {
                return true;
            }

            return false;
        }
    }
}
