namespace Selnevel.elroVo.DMS
{
    using System.Xml.XPath;
    using System;
    using Selnevel.elroVo.DMS;

    /// <summary>
    /// Search error information.
    /// </summary>
    [Serializable]
    public class CDtErrorLibraryData : CDtLibraryData
    {
        /// <summary>
        /// Hit restrict
        /// </summary>
        private string m_hitRestrict;

        /// <summary>
        /// Initializes a new instance of the CDtErrorLibraryData class.
        /// </summary>
        /// <param name="i_hitRestrict">Library meeting restricts</param>
        public CDtErrorLibraryData(string i_hitRestrict)
        {
            // The value is stored as given, null included. HitRestrict only reads it back, so it
            // stays fixed for the life of the object.
            m_hitRestrict = i_hitRestrict;
        }

        /// <summary>
        /// Gets hit restrict
        /// </summary>
        public string HitRestrict
        {
            get
            {
                return this.m_hitRestrict;
            }
        }
    }
}
