/*
 * Holds the header and footer settings of a binder document and converts them to and from XML.
 * Each side, header and footer, has a setting type that chooses between one area for the entire
 * document and a sorted map from chapter ranges to areas. SerializeXml writes the chosen form of
 * each side with real content and a blank placeholder for the other. DeserializeXml first copies a
 * process-wide default instance, read from DefaultHeaderFooter.xml under the common application
 * data folder, and then lays the elements of the given XML over it. Clone and the default copy
 * both go through replace, which clones every area and range so instances share no area or range
 * objects. Dispose disposes all contained areas and leaves the area and map properties null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// Header and Footer class.
    /// </summary>
    [Serializable]
    public class CDtHeaderFooter : IDtXmlSerializable, IDisposable
    {
        /// <summary>
        /// Version.
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// Default HeaderFooter file name.
        /// </summary>
        private const string DEFAULT_FILENAME = "DefaultHeaderFooter.xml";

        /// <summary>
        /// Root xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "HeaderFooter";

        /// <summary>
        /// Version xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";

        /// <summary>
        /// Header name uid xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_HEADERNAMEUID = "HeaderNameUid";

        /// <summary>
        /// Footer name uid xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_FOOTERNAMEUID = "FooterNameUid";

        /// <summary>
        /// Header setting type xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_HEADERSETTINGTYPE = "HeaderSettingType";

        /// <summary>
        /// Footer setting type xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_FOOTERSETTINGTYPE = "FooterSettingType";

        /// <summary>
        /// Entire document header xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_ENTIREDOCUMENTHEADER = "EntireDocumentHeader";

        /// <summary>
        /// Entire document footer xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_ENTIREDOCUMENTFOOTER = "EntireDocumentFooter";

        /// <summary>
        /// Every chapter headers xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_EVERYCHAPTERHEADERS = "EveryChapterHeaders";

        /// <summary>
        /// Every chapter footers xml element name
        /// </summary>
        private const string XML_ELEMENTNAME_EVERYCHAPTERFOOTERS = "EveryChapterFooters";

        /// <summary>
        /// Gets or sets the Name unique id of header.
        /// </summary>
        public string HeaderNameUid { get; set; }

        /// <summary>
        /// Gets or sets the Name unique id of footer.
        /// </summary>
        public string FooterNameUid { get; set; }

        /// <summary>
        /// Gets or sets the DtHeaderFooterSettingType.
        /// </summary>
        public DtHeaderFooterSettingType HeaderSettingType { get; set; }

        /// <summary>
        /// Gets or sets the DtHeaderFooterSettingType.
        /// </summary>
        public DtHeaderFooterSettingType FooterSettingType { get; set; }

        /// <summary>
        /// Gets or sets the Header of Entire document.
        /// </summary>
        public CDtHeaderFooterArea EntireDocumentHeader { get; set; }

        /// <summary>
        /// Gets or sets the Footer of Entire document.
        /// </summary>
        public CDtHeaderFooterArea EntireDocumentFooter { get; set; }

        /// <summary>
        /// Gets the Headers of Every chapter.
        /// </summary>
        public SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> EveryChapterHeaders { get; private set; }
        
        /// <summary>
        /// Gets the Footers of Every chapter.
        /// </summary>
        public SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> EveryChapterFooters { get; private set; }

        #region Local member.
        /// <summary>
        /// Dispose.
        /// </summary>
        private bool m_disposed = false;
        #endregion

        /// <summary>
        /// @~english
        /// The lock obeject.
        /// @~japanese
        /// ロックオブジェクト
        /// </summary>
        private static readonly object s_lockObject = new object();

        #region static member
        /// <summary>
        /// Default settings.
        /// </summary>
        private static CDtHeaderFooter s_defaultSettings = null;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtHeaderFooter() 
        {

            try
            {
                // Every instance starts with empty name ids, two new entire-document areas and
                // empty chapter maps, so the other members can dereference them without null
                // checks. The two setting types keep the enum's default value. The maps use the
                // default comparer of CDtHeaderFooterRange, and that comparer sets the order that
                // Equals and ToString walk.
                this.HeaderNameUid = string.Empty;
                this.FooterNameUid = string.Empty;
                this.EntireDocumentHeader = new CDtHeaderFooterArea();
                this.EntireDocumentFooter = new CDtHeaderFooterArea();
                this.EveryChapterHeaders = new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();
                this.EveryChapterFooters = new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();
            }
            finally
            {
            }
        }

        #region public methods
        /// <summary>
        /// Serialize Xml.
        /// </summary>
        /// <returns>Xml element string.</returns>
        public string SerializeXml()
        {
            // The pieces are joined by string concatenation into a run of sibling elements, with
            // no enclosing HeaderFooter element of its own.
            string retVal = string.Empty;
            try
            {
                // The version is written first from the VERSION constant. deserializeXmlImpliment
                // reads nothing else when this element is absent.
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_HEADERNAMEUID, HeaderNameUid);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FOOTERNAMEUID, FooterNameUid);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_HEADERSETTINGTYPE, HeaderSettingType);
                retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FOOTERSETTINGTYPE, FooterSettingType);

                // Only the form that HeaderSettingType selects is written with real content. With
                // EntireDocument the chapter map is written as a new empty map. Otherwise the
                // entire-document slot gets a placeholder and the real chapter map is written.
                // Both elements are written in either case. For example, with EntireDocument and
                // three entries in EveryChapterHeaders, none of those entries is saved.
                if (DtHeaderFooterSettingType.EntireDocument == this.HeaderSettingType)
                {
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ENTIREDOCUMENTHEADER, this.EntireDocumentHeader);

                    SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> dummyHeaders =
                        new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_EVERYCHAPTERHEADERS, dummyHeaders);
                }
                else
                {
                    // CreateInstance with the Header area kind supplies a new header area as the
                    // placeholder. The in-memory EntireDocumentHeader is not written on this
                    // branch, so any content it holds is not saved.
                    CDtHeaderFooterArea dummyHeader = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Header);
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ENTIREDOCUMENTHEADER, dummyHeader);
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_EVERYCHAPTERHEADERS, this.EveryChapterHeaders);
                }
                // Footers follow the same rule as headers but are driven by FooterSettingType on
                // its own. One side can therefore be whole-document while the other is
                // per-chapter.
                if (DtHeaderFooterSettingType.EntireDocument == this.FooterSettingType)
                {
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ENTIREDOCUMENTFOOTER, this.EntireDocumentFooter);

                    SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> dummyFooters =
                        new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_EVERYCHAPTERFOOTERS, dummyFooters);
                }
                else
                {
                    CDtHeaderFooterArea dummyFooter = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Footer);
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ENTIREDOCUMENTFOOTER, dummyFooter);
                    retVal += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_EVERYCHAPTERFOOTERS, this.EveryChapterFooters);
                }
            }
            finally
            {
            }
            return retVal;
        }
        
        /// <summary>
        /// Deserialize Xml.
        /// </summary>
        /// <param name="i_element">Xml element.</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // The order matters. initializeSettings first resets this instance to a copy of
                // the cached defaults, and only then are the elements of i_element laid over it,
                // so an element missing from i_element keeps its default value. If the default
                // file could not be opened, the current values stay in place under the overlay.
                this.initializeSettings();
                this.deserializeXmlImpliment( i_element );
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Format to string for debug.
        /// </summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            string retVal = string.Empty;
            try
            {
                // Builds one line of comma-separated fields, with areas and ranges rendered by
                // their own ToString. Passing null as the format provider makes AppendFormat use
                // the current culture.
                StringBuilder buf = new StringBuilder();    
                buf.AppendFormat(
                    null,   // CurrentCulture
                    "HeaderNameUid: {0}", this.HeaderNameUid);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", FooterNameUid: {0}", this.FooterNameUid);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", HeaderSettingType: {0}", this.HeaderSettingType);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", FooterSettingType: {0}", this.FooterSettingType);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", EntireDocumentHeader: {0}", this.EntireDocumentHeader);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", EntireDocumentFooter: {0}", this.EntireDocumentFooter);
                buf.AppendFormat(
                    null,   // CurrentCulture
                    ", EveryChapterHeaders: ");
                // Each chapter entry ends with ", ". For example, two entries give "( Range=r1,
                // Area=a1 ), ( Range=r2, Area=a2 ), " and the Remove below cuts the last two
                // characters.
                foreach (var element in this.EveryChapterHeaders)
                {
                    buf.AppendFormat(
                        null,   // CurrentCulture
                        "( Range={0}, Area={1} ), ", element.Key, element.Value);
                }
                // The trim runs only when at least one entry was written. With an empty map,
                // removing two characters would cut into the label text instead.
                if (this.EveryChapterHeaders.Count > 0)
                {
                    buf.Remove(buf.Length - 2, 2);                    
                }
                buf.AppendFormat(
                    null,   // CurrentCulture
                    "EveryChapterFooters: ");
                foreach (var element in this.EveryChapterFooters)
                {
                    buf.AppendFormat(
                        null,   // CurrentCulture
                        "( Range={0}, Area={1} ), ", element.Key, element.Value);
                }
                if (this.EveryChapterFooters.Count > 0)
                {
                    buf.Remove(buf.Length - 2, 2);                    
                }
                retVal = buf.ToString();
            }
            catch (Exception)
            {
                // The reset does not reach the caller, because the exception is rethrown unchanged
                // and no value is returned.
                retVal = string.Empty;
                throw;
            }
            return retVal;
        }
        
        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <returns>True or False.</returns>
        public override bool Equals(Object obj)
        {
            bool retVal = false;
            try
            {
                // Each comparison below runs only while retVal is still true, so the first
                // mismatch skips all later steps. A null argument or one of another type returns
                // false. Name ids, setting types and areas are compared with their own Equals.
                CDtHeaderFooter work = obj as CDtHeaderFooter;
                retVal = (work != null);
                
                if (retVal)
                {
                    retVal = this.HeaderNameUid.Equals(work.HeaderNameUid);
                }
                if (retVal)
                {
                    retVal = this.FooterNameUid.Equals(work.FooterNameUid);
                }
                if (retVal)
                {
                    retVal = this.HeaderSettingType.Equals(work.HeaderSettingType);
                }
                if (retVal)
                {
                    retVal = this.FooterSettingType.Equals(work.FooterSettingType);
                }
                if (retVal)
                {
                    retVal = this.EntireDocumentHeader.Equals(work.EntireDocumentHeader);
                }
                if (retVal)
                {
                    retVal = this.EntireDocumentFooter.Equals(work.EntireDocumentFooter);
                }
                if (retVal)
                {
                    // Equal counts are checked first. This also ensures that MoveNext on the two
                    // enumerators never runs past the end in the loop below.
                    if (this.EveryChapterHeaders.Count != work.EveryChapterHeaders.Count)
                    {
                        retVal = false;
                    }
                    else
                    {
                        // Both maps are kept sorted by key, so walking them side by side pairs
                        // entries by position. Two maps holding the same keys and values therefore
                        // compare equal whatever order they were filled in.
                        IEnumerator<KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea>>
                            e1 = this.EveryChapterHeaders.GetEnumerator();
                        IEnumerator<KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea>>
                            e2 = work.EveryChapterHeaders.GetEnumerator();

                        for (int i = 0 ; i < this.EveryChapterHeaders.Count ; i++)
                        {
                            e1.MoveNext();
                            e2.MoveNext();
                            // A key mismatch breaks out at once and leaves retVal false. The
                            // values are compared only when the keys match.
                            retVal = e1.Current.Key.Equals(e2.Current.Key);
                            if (!retVal)
                            {
                                break;
                            }
                            retVal = e1.Current.Value.Equals(e2.Current.Value);
                            if (!retVal)
                            {
                                break;
                            }
                        }
                    }
                }
                if (retVal)
                {
                    // The footer maps get the same count check and side-by-side walk as the header
                    // maps.
                    if (this.EveryChapterFooters.Count != work.EveryChapterFooters.Count)
                    {
                        retVal = false;
                    }
                    else
                    {
                        IEnumerator<KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea>>
                            e1 = this.EveryChapterFooters.GetEnumerator();
                        IEnumerator<KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea>>
                            e2 = work.EveryChapterFooters.GetEnumerator();

                        for (int i = 0 ; i < this.EveryChapterFooters.Count ; i++)
                        {
                            e1.MoveNext();
                            e2.MoveNext();
                            retVal = e1.Current.Key.Equals(e2.Current.Key);
                            if (!retVal)
                            {
                                break;
                            }
                            retVal = e1.Current.Value.Equals(e2.Current.Value);
                            if (!retVal)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
            }
            return retVal;            
        }

        /// <summary>
        /// Get Hash code.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            int retVal = 0;
            try
            {
                // Starts from zero and folds in each member's hash code with XOR, logging the
                // returned value at the end. XOR ignores order, so swapping the header and footer
                // name ids yields the same code.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);                
                retVal ^= this.HeaderNameUid.GetHashCode();
                retVal ^= this.FooterNameUid.GetHashCode();
                retVal ^= this.HeaderSettingType.GetHashCode();
                retVal ^= this.FooterSettingType.GetHashCode();
                retVal ^= this.EntireDocumentHeader.GetHashCode();
                retVal ^= this.EntireDocumentFooter.GetHashCode();
                retVal ^= this.EveryChapterHeaders.GetHashCode();
                retVal ^= this.EveryChapterFooters.GetHashCode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
            }            
            return retVal;            
        }
                
        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>Cloned class instance.</returns>
        public CDtHeaderFooter Clone()
        {
            CDtHeaderFooter retVal = null;
            try
            {
                // The new instance starts from the constructor's empty state, and replace then
                // overwrites every member with copies. The clone and the original share no area,
                // range or map objects.
                retVal = new CDtHeaderFooter();
                retVal.replace(this);
            }
            finally
            {
            }
            return retVal;
        }
        
        /// <summary>
        /// Add HeaderFooterRange and HeaderFooterArea.
        /// </summary>
        /// <param name="i_headerFooterRange">HeaderFooterRange.</param>
        /// <param name="i_headerFooterArea">HeaderFooterArea.</param>
        public void AddEveryChapterHeader( CDtHeaderFooterRange i_headerFooterRange, CDtHeaderFooterArea i_headerFooterArea )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);                    
                // SortedDictionary.Add throws ArgumentException when the comparer already holds an
                // equal range and ArgumentNullException for a null range, so each range can be
                // added only once. The area is stored as given, not cloned.
                this.EveryChapterHeaders.Add(i_headerFooterRange, i_headerFooterArea);  
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }            
        }

        /// <summary>
        /// Add HeaderFooterRange and HeaderFooterArea.
        /// </summary>
        /// <param name="i_headerFooterRange">HeaderFooterRange.</param>
        /// <param name="i_headerFooterArea">HeaderFooterArea.</param>
        public void AddEveryChapterFooter( CDtHeaderFooterRange i_headerFooterRange, CDtHeaderFooterArea i_headerFooterArea )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);                    
                // Same rules as AddEveryChapterHeader, applied to the footer map.
                this.EveryChapterFooters.Add(i_headerFooterRange, i_headerFooterArea);  
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }        
        }
        #endregion
                
        #region IDisposable メンバ
        /// <summary>
        /// @~english
        /// Release unmanaged resource.
        /// @~japanese
        /// アンマネージドリソースの解放処理.
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing path and then suppresses finalization. Any exception is logged
            // and rethrown, and the end of the call is logged either way.
            string functionName = "CDtHeaderFooter." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(functionName);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="i_disposing">Disposing or not ( TRUE : Disposing, FALSE : Not ).</param>
        protected virtual void Dispose(bool i_disposing)
        {
            string functionName = "CDtHeaderFooter." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(functionName, "Argument1 = {0}", i_disposing);
                // m_disposed makes repeated calls do nothing. It is set only on the disposing
                // path, so a call with false neither disposes anything nor marks the instance.
                if (!this.m_disposed)
                {
                    if (i_disposing)
                    {
                        // Each area is disposed and its property set to null. Members that
                        // dereference these properties afterwards, such as Clone or GetHashCode,
                        // would throw NullReferenceException.
                        if( this.EntireDocumentHeader != null)
                        {
                            this.EntireDocumentHeader.Dispose();
                            this.EntireDocumentHeader = null;
                        }
                        if( this.EntireDocumentFooter != null)
                        {
                            this.EntireDocumentFooter.Dispose();                    
                            this.EntireDocumentFooter = null;
                        }
                        if( this.EveryChapterHeaders != null)
                        {
                            // Only the area values are disposed, not the range keys; the map is
                            // then cleared and dropped.
                            foreach( var element in this.EveryChapterHeaders ){
                                element.Value.Dispose();
                            }
                            this.EveryChapterHeaders.Clear();
                            this.EveryChapterHeaders = null;
                        }
                        if( this.EveryChapterFooters != null)
                        {
                            foreach( var element in this.EveryChapterFooters ){
                                element.Value.Dispose();
                            }
                            this.EveryChapterFooters.Clear();    
                            this.EveryChapterFooters = null;
                        }
                        // The flag is set only after all four members have been released. If a
                        // Dispose call above throws, the flag stays false and a later call tries
                        // again.
                        this.m_disposed = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(functionName);
            }
        }
        #endregion
        
        /// <summary>
        /// Function initializeSettings.
        /// </summary>
        private void initializeSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The lock covers both the one-time load and the copy, so no thread copies
                // s_defaultSettings while another is still filling it.
                lock( s_lockObject )
                {
                    if( s_defaultSettings == null )
                    {
                        // The path joins the neutral-locale common application data folder for
                        // BinderLib with DefaultHeaderFooter.xml, using a backslash as separator.
                        string filename = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}",
                            CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), DEFAULT_FILENAME);
                        
                        XmlNode xmlRoot = CDtXmlSerializer.Open(filename);

                        // When Open returns null, s_defaultSettings stays null, this instance is
                        // left unchanged, and the next call tries the file again.
                        if (xmlRoot != null)
                        {
                            s_defaultSettings = new CDtHeaderFooter();

                            // The defaults are read from the HeaderFooter child of the file root
                            // through deserializeXmlImpliment rather than DeserializeXml. This
                            // way, loading them does not run initializeSettings on the instance
                            // that is being built as the defaults.
                            s_defaultSettings.deserializeXmlImpliment( CDtXmlSerializer.GetChild( xmlRoot, XML_ELEMENTNAME_ROOT ) );
                        }
                    }
                    
                    if( s_defaultSettings != null )
                    {
                        // replace copies the defaults with cloned areas and ranges, so later edits
                        // to or disposal of this instance do not change the shared cached
                        // defaults.
                        this.replace( s_defaultSettings );
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// @~japanese
        /// DeserializeXheaderFooterの実態の処理本体.
        /// @~english
        /// DeserializeXheaderFooter's content
        /// </summary>
        /// <param name="i_element">@~japanese XMLノード@~english XML Element</param>
        private void deserializeXmlImpliment(XmlNode i_element)
        {
            try
            {
                // Without a Version element nothing is read, and every member keeps the value it
                // had before the call.
                object work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                if (work != null)
                {
                    // Check version
                    Version verUsing = new Version((string)work);
                    // new Version needs two to four numeric parts, such as "1.0", and throws for a
                    // malformed string, so a bad stored version stops the whole read.
                    Version verCurrent = new Version(CDtHeaderFooter.VERSION);
    
                    // Major Version Up => forward compatibility is not guaranteed.
                    if (verUsing.Major <= verCurrent.Major)
                    {
                        // Only the major part decides. A stored "1.7" has major 1, which is not
                        // above the current 1, so it is read. A stored "2.0" is above it, so the
                        // element is skipped without error and the current values stay.
                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_HEADERNAMEUID);
                        if (work != null)
                        {
                            // Each member is set only when its element is present. The as casts
                            // give null when the object has another type, so the property becomes
                            // null rather than keeping its old value.
                            HeaderNameUid = work as string;
                        }

                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FOOTERNAMEUID);
                        if (work != null)
                        {
                            FooterNameUid = work as string;
                        }

                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_HEADERSETTINGTYPE);
                        if (work != null)
                        {
                            // The enum casts throw InvalidCastException instead when the stored
                            // object is not a boxed DtHeaderFooterSettingType.
                            HeaderSettingType = (DtHeaderFooterSettingType)work;
                        }

                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FOOTERSETTINGTYPE);
                        if (work != null)
                        {
                            FooterSettingType = (DtHeaderFooterSettingType)work;
                        }

                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ENTIREDOCUMENTHEADER);
                        if (work != null)
                        {
                            // The area read from XML replaces the current one outright; the
                            // previous area, such as a clone of the default, is dropped without
                            // being disposed.
                            EntireDocumentHeader = work as CDtHeaderFooterArea;
                        }
                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ENTIREDOCUMENTFOOTER);
                        if (work != null)
                        {
                            EntireDocumentFooter = work as CDtHeaderFooterArea;
                        }
                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_EVERYCHAPTERHEADERS);
                        if (work != null)
                        {
                            // A present chapter map replaces the whole current map rather than
                            // merging into it. Chapter entries copied from the defaults are
                            // therefore dropped.
                            EveryChapterHeaders = work as SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>;
                        }
                        work = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_EVERYCHAPTERFOOTERS);
                        if (work != null)
                        {
                            EveryChapterFooters = work as SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>;
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Replace data contents.
        /// </summary>
        /// <param name="i_data">Data.</param>
        private void replace(CDtHeaderFooter i_data)
        {
            try
            {
                // Strings and enum values are copied directly, while areas, range keys and area
                // values are cloned so the two instances can be changed and disposed on their own.
                // i_data must have non-null areas and maps.
                this.HeaderNameUid = i_data.HeaderNameUid;
                this.FooterNameUid = i_data.FooterNameUid;
                this.HeaderSettingType = i_data.HeaderSettingType;
                this.FooterSettingType = i_data.FooterSettingType;

                this.EntireDocumentHeader = i_data.EntireDocumentHeader.Clone();
                this.EntireDocumentFooter = i_data.EntireDocumentFooter.Clone();

                // New maps are built instead of clearing the old ones, and each key is cloned
                // before it is added. The old maps and areas are only dropped, not disposed.
                this.EveryChapterHeaders = new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();               
                foreach( CDtHeaderFooterRange key in i_data.EveryChapterHeaders.Keys )
                {
                    this.EveryChapterHeaders.Add( key.Clone(), i_data.EveryChapterHeaders[key].Clone() );
                }
                
                this.EveryChapterFooters = new SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea>();                               
                foreach( CDtHeaderFooterRange key in i_data.EveryChapterFooters.Keys )
                {
                    this.EveryChapterFooters.Add( key.Clone(), i_data.EveryChapterFooters[key].Clone() );
                }
            }
            finally
            {
            }            
        }
    }
}
