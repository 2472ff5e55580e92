using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Swich of Smart Search and Normal Search.
    /// </summary>
    [Serializable]
    public class CDtSearchCapability
    {
        /// <summary>
        /// This key is also read from the source dictionary in the constructor, so renaming it
        /// changes which source entry is recognised.
        /// </summary>
        public const String KEY_HASMEMO_SEARCHCAPABILITY = "HasMemoSearchCapability";

        /// <summary>
        /// Can Fulltext Search.
        /// </summary>
        private bool m_canFullTextSearch;

        /// <summary>
        /// Can Simple Search.
        /// </summary>
        private bool m_canSimpleSearch;

        /// <summary>
        /// Can Attribute Search.
        /// </summary>
        private bool m_canAttributeSearch;

        /// <summary>
        /// Attribute Search Directly.
        /// </summary>
        private bool m_canAttributeSearchDirectly;

        /// <summary>
        /// PropDesc is Installed.
        /// </summary>
        private bool m_propdescInstalled;

        /// <summary>
        /// WDS Search Error.
        /// </summary>
        private bool m_isWDSSearchError;

        /// <summary>
        /// Private variable of the MaxHitCount.
        /// </summary>
        private int m_maxHitCount = 2000;

        /// <summary>
        /// Private variable of the Source.
        /// </summary>
        private Dictionary<string, object> m_source = new Dictionary<string, object>();

        /// <summary>
        /// Memo search capability.
        /// </summary>
        private DtHasMemoSearchCapability m_hasMemoSearchCapability;

        /// <summary>
        /// swich whether a file and a folder can be divided.
        /// </summary>
        private bool m_canFileAndFolderDivided;

        /// <summary>
        /// Initializes a new instance of the CDtSearchCapability class.
        /// </summary>
        /// <param name="i_source">Source Setting</param>
        public CDtSearchCapability(Dictionary<string, object> i_source)
        {
            // The dictionary is kept by reference, even when null. Later changes to it show
            // through GetCapability, but not through the typed properties, which are read only
            // here.
            m_source = i_source;

            if (i_source == null)
            {
                // With a null source every flag stays false, MaxHitCount stays 2000, and the memo
                // capability keeps the enum's default value.
                return;
            }
            // These four keys are required. A missing key throws KeyNotFoundException, and a value
            // that is not a boxed bool throws on unboxing.
            m_canFullTextSearch = (bool)i_source["CanFullTextSearch"];
            m_canAttributeSearch = (bool)i_source["CanAttributeSearch"];
            m_canAttributeSearchDirectly = (bool)i_source["CanAttributeSearchDirectly"];
            m_canSimpleSearch = (bool)i_source["CanSimpleSearch"];
            // The remaining keys are optional and keep their defaults when absent. When present,
            // their values must unbox to the exact type or an exception is thrown.
            if (i_source.ContainsKey("PropdescInstalled"))
            {
                m_propdescInstalled = (bool)i_source["PropdescInstalled"];
            }
            if (i_source.ContainsKey("IsWDSSearchError"))
            {
                m_isWDSSearchError = (bool)i_source["IsWDSSearchError"];
            }
            if (i_source.ContainsKey("MaxHitCount"))
            {
                // This must be a boxed int; a long or a string here throws InvalidCastException.
                m_maxHitCount = (int)i_source["MaxHitCount"];
            }
            if (i_source.ContainsKey(KEY_HASMEMO_SEARCHCAPABILITY))
            {
                // This must be a boxed DtHasMemoSearchCapability or a value of its underlying
                // integer type.
                m_hasMemoSearchCapability = (DtHasMemoSearchCapability)i_source[KEY_HASMEMO_SEARCHCAPABILITY];
            }
            if (i_source.ContainsKey("CanFileAndFolderDivided"))
            {
                m_canFileAndFolderDivided = (bool)i_source["CanFileAndFolderDivided"];
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtSearchCapability class.
        /// </summary>
        /// <param name="i_canFullTextSearch">Can Fulltext Search</param>
        /// <param name="i_canAttributeSearch">Can Attribute Search</param>
        /// <param name="i_canAttributeSearchDirectly">Can Attribute Search Directly</param>
        /// <param name="i_canSimpleSearch">Can Simple Search</param>
        /// <param name="i_propdescInstalled">PropDesc is Installed</param>
        /// <param name="i_isWDSSearchError">WDS Search Error</param>
        /// <param name="i_maxHitCount">MaxHitCount</param>
        /// <param name="i_hasMemoSearchCapability">Memo search is possible or impossible</param>
        /// <param name="i_canFileAndFolderDivided">File and folder can be divided or not</param>
        public CDtSearchCapability(bool i_canFullTextSearch, bool i_canAttributeSearch, bool i_canAttributeSearchDirectly, bool i_canSimpleSearch, bool i_propdescInstalled, bool i_isWDSSearchError, int i_maxHitCount, DtHasMemoSearchCapability i_hasMemoSearchCapability, bool i_canFileAndFolderDivided)
        {
            // Every other typed constructor chains here. Those overloads default the memo
            // capability to None and file/folder division to false. The four-flag overload also
            // sets Propdesc installed, no WDS error and 2000 hits. This path leaves the source as
            // an empty dictionary, so GetCapability returns null for every key.
            m_canFullTextSearch = i_canFullTextSearch;
            m_canAttributeSearch = i_canAttributeSearch;
            m_canAttributeSearchDirectly = i_canAttributeSearchDirectly;
            m_canSimpleSearch = i_canSimpleSearch;
            m_propdescInstalled = i_propdescInstalled;
            m_isWDSSearchError = i_isWDSSearchError;
            // The value is taken as given, with no range check, so zero or negative counts are
            // kept.
            m_maxHitCount = i_maxHitCount;
            m_hasMemoSearchCapability = i_hasMemoSearchCapability;
            m_canFileAndFolderDivided = i_canFileAndFolderDivided;
        }

        /// <summary>
        /// Initializes a new instance of the CDtSearchCapability class.
        /// </summary>
        /// <param name="i_canFullTextSearch">Can Fulltext Search</param>
        /// <param name="i_canAttributeSearch">Can Attribute Search</param>
        /// <param name="i_canAttributeSearchDirectly">Can Attribute Search Directly</param>
        /// <param name="i_canSimpleSearch">Can Simple Search</param>
        /// <param name="i_propdescInstalled">PropDesc is Installed</param>
        /// <param name="i_isWDSSearchError">WDS Search Error</param>
        /// <param name="i_maxHitCount">MaxHitCount</param>
        /// <param name="i_hasMemoSearchCapability">Memo search is possible or impossible</param>
        public CDtSearchCapability(bool i_canFullTextSearch, bool i_canAttributeSearch, bool i_canAttributeSearchDirectly, bool i_canSimpleSearch, bool i_propdescInstalled, bool i_isWDSSearchError, int i_maxHitCount, DtHasMemoSearchCapability i_hasMemoSearchCapability)
            : this(i_canFullTextSearch, i_canAttributeSearch, i_canAttributeSearchDirectly, i_canSimpleSearch, i_propdescInstalled, i_isWDSSearchError, i_maxHitCount, i_hasMemoSearchCapability, false)
        {

        }

        /// <summary>
        /// Initializes a new instance of the CDtSearchCapability class.
        /// </summary>
        /// <param name="i_canFullTextSearch">Can Fulltext Search</param>
        /// <param name="i_canAttributeSearch">Can Attribute Search</param>
        /// <param name="i_canAttributeSearchDirectly">Can Attribute Search Directly</param>
        /// <param name="i_canSimpleSearch">Can Simple Search</param>
        /// <param name="i_propdescInstalled">PropDesc is Installed</param>
        /// <param name="i_isWDSSearchError">WDS Search Error</param>
        /// <param name="i_maxHitCount">MaxHitCount</param>
        public CDtSearchCapability(bool i_canFullTextSearch, bool i_canAttributeSearch, bool i_canAttributeSearchDirectly, bool i_canSimpleSearch, bool i_propdescInstalled, bool i_isWDSSearchError, int i_maxHitCount)
            : this(i_canFullTextSearch, i_canAttributeSearch, i_canAttributeSearchDirectly, i_canSimpleSearch, i_propdescInstalled, i_isWDSSearchError, i_maxHitCount, DtHasMemoSearchCapability.None, false)
        {

        }

        /// <summary>
        /// Initializes a new instance of the CDtSearchCapability class.
        /// </summary>
        /// <param name="i_canFullTextSearch">Can Fulltext Search</param>
        /// <param name="i_canAttributeSearch">Can Attribute Search</param>
        /// <param name="i_canAttributeSearchDirectly">Can Attribute Search Directly</param>
        /// <param name="i_canSimpleSearch">Can Simple Search</param>
        public CDtSearchCapability(bool i_canFullTextSearch, bool i_canAttributeSearch, bool i_canAttributeSearchDirectly, bool i_canSimpleSearch)
            : this(i_canFullTextSearch, i_canAttributeSearch, i_canAttributeSearchDirectly, i_canSimpleSearch, true, false, 2000, DtHasMemoSearchCapability.None, false)
        {

        }

        /// <summary>
        /// Gets the CanFullTextSearch value.
        /// </summary>
        public bool CanFullTextSearch
        {
            get
            {
                // No setters exist, so the typed values are fixed after construction.
                return m_canFullTextSearch;
            }
        }

        /// <summary>
        /// Gets the CanSimpleSearch value.
        /// </summary>
        public bool CanSimpleSearch
        {
            get
            {
                return m_canSimpleSearch;
            }
        }

        /// <summary>
        /// Gets the CanAttributeSearch value.
        /// </summary>
        public bool CanAttributeSearch
        {
            get
            {
                return m_canAttributeSearch;
            }
        }

        /// <summary>
        /// Gets the CanAttributeSearchDirectly value.
        /// </summary>
        public bool CanAttributeSearchDirectly
        {
            get
            {
                return m_canAttributeSearchDirectly;
            }
        }

        /// <summary>
        /// Gets the PropdescInstalled value.
        /// </summary>
        public bool PropdescInstalled
        {
            get
            {
                return m_propdescInstalled;
            }
        }

        /// <summary>
        /// Gets the IsWDSSearchError value.
        /// </summary>
        public bool IsWDSSearchError
        {
            get
            {
                return m_isWDSSearchError;
            }
        }

        /// <summary>
        /// Gets the MaxHitCount value.
        /// </summary>
        public int MaxHitCount
        {
            get
            {
                return m_maxHitCount;
            }
        }

        /// <summary>
        /// Gets the HasMemoSearchCapability value.
        /// </summary>
        public DtHasMemoSearchCapability HasMemoSearchCapability
        {
            get
            {
                return m_hasMemoSearchCapability;
            }
        }

        /// <summary>
        /// Gets the CanFileAndFolderDivided value.
        /// </summary>
        public bool CanFileAndFolderDivided
        {
            get
            {
                return m_canFileAndFolderDivided;
            }
        }

        /// <summary>
        /// Gets the Capability.
        /// </summary>
        /// <param name="i_propertyName">Property name.</param>
        /// <returns>Capability.</returns>
        public object GetCapability(string i_propertyName)
        {
            // Returns the stored object as is. A missing key, a null source and a key stored with
            // a null value all give null and cannot be told apart. A null name throws
            // ArgumentNullException when a source is present.
            if (m_source != null && m_source.ContainsKey(i_propertyName))
            {
                return m_source[i_propertyName];
            }

            return null;
        }
    }
}
