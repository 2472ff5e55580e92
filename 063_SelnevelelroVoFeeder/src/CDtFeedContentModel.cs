using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    public class CDtFeedContentModel
    {
        /// <summary>
        /// Class part of the error codes built by CDtFeederUtility.CreateFullErrorCode; class "11",
        /// method "01" and detail "001" join as text to the integer 1101001.
        /// </summary>
        private string CLASS_ID = "11";

        private string m_title;

        private string m_link;

        private string m_language;

        private string m_description;

        private string m_copyright;

        private string m_pubDate;

        private string m_lastBuildDate;

        /// <summary>
        /// Title（必ず）
        /// </summary>
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                // A null title throws with error code 1101001 and leaves the previous title in
                // place; an empty string still passes this check.
                if (value == null)
                {
                    throw new CDtFeederParseException("Invalid title value.", "FED", CDtFeederUtility.CreateFullErrorCode(CLASS_ID, "01", "001"));
                }
                m_title = value;
            }
        }

        /// <summary>
        /// Link（必ず）
        /// </summary>
        public string Link
        {
            get
            {
                return m_link;
            }
            set
            {
                // No null check is applied here, unlike Title, so a null link is stored as is.
                m_link = value;
            }
        }

        /// <summary>
        /// Language（nullable）
        /// </summary>
        public string Language
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
            }
        }

        /// <summary>
        /// Description（nullable）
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
        /// Copyright（nullable）
        /// </summary>
        public string Copyright
        {
            get
            {
                return m_copyright;
            }
            set
            {
                m_copyright = value;
            }
        }

        /// <summary>
        /// Pubdate（nullable）
        /// </summary>
        public string PubDate
        {
            get
            {
                return m_pubDate;
            }
            set
            {
                // Kept as the raw text from the feed; no date format is checked when it is set.
                m_pubDate = value;
            }
        }

        /// <summary>
        /// LastBuildDate（nullable）
        /// </summary>
        public string LastBuildDate
        {
            get
            {
                return m_lastBuildDate;
            }
            set
            {
                m_lastBuildDate = value;
            }
        }
    }
}
