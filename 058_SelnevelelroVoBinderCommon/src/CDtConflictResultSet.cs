#region Usings

using Selnevel.elroVo.Binder.Common.PrintSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

#endregion Usings

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// Represents conflict result set of print settings.
    /// </summary>
    [Serializable]
    public class CDtConflictResultSet
    {
        #region Consts

        private const string LOG_CLASS_NAME = "CDtConflictResultSet";

        #endregion Consts

        #region Properties

        /// <summary>
        /// Gets or sets the instance of Document structure conflict result.
        /// </summary>
        /// <value>An instance of Document structure conflict result.</value>
        public CDtPrintSettingsConflictResult Document
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the instance of the Chapter structure conflict result.
        /// </summary>
        /// <value>An instance of the Chapter structure conflict result.</value>
        public IDictionary<int, CDtPrintSettingsConflictResult> Chapters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the instance of the Page structure conflict result.
        /// </summary>
        /// <value>An instance of the Page structure conflict result.</value>
        public IDictionary<int, CDtPrintSettingsConflictResult> Pages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value that specifies whether conflict or not.
        /// </summary>
        /// <value>A value that specifies whether conflict or not.</value>
        public bool IsConflict
        {
            // The document level is checked first. Chapters and then pages are scanned only while
            // no changed value has been found. A null Document, Chapters, Pages or dictionary
            // value throws here, because the setters accept null.
            get
            {
                bool isConflict = false;

                if (!isConflict)
                {
                    int conflictDocumentCount =
                        this.Document.ConflictResultSet.Count(p => p.IsChangedValue == true);
                    isConflict = (0 < conflictDocumentCount);
                }

                if (!isConflict)
                {
                    int conflictChapterCount =
                        this.Chapters.Count(p => p.Value.ConflictResultSet.Count(n => n.IsChangedValue == true) > 0);
                    isConflict = (0 < conflictChapterCount);
                }

                if (!isConflict)
                {
                    int conflictPageCount =
                        this.Pages.Count(p => p.Value.ConflictResultSet.Count(n => n.IsChangedValue == true) > 0);
                    isConflict = (0 < conflictPageCount);
                }

                return isConflict;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtConflictResultSet"/> class.
        /// </summary>
        public CDtConflictResultSet()
        {
            // All three members start non-null and empty, so IsConflict, Merge and ToString work
            // on a new set. An empty set reports no conflict.
            this.Document = new CDtPrintSettingsConflictResult();
            this.Chapters = new Dictionary<int, CDtPrintSettingsConflictResult>();
            this.Pages = new Dictionary<int, CDtPrintSettingsConflictResult>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Merges the i_conflictResultSet.
        /// </summary>
        /// <param name="i_conflictResultSet">The conflict result set.</param>
        /// <exception cref="System.ArgumentNullException">i_conflictResultSet</exception>
        public void Merge(CDtConflictResultSet i_conflictResultSet)
        {
            try
            {
                if (null == i_conflictResultSet)
                {
                    // A null argument is rejected before anything is merged. This leaves the
                    // current set unchanged.
                    throw new ArgumentNullException("i_conflictResultSet");
                }

                this.Document.Merge(i_conflictResultSet.Document);

                foreach (var item in i_conflictResultSet.Chapters)
                {
                    // Chapter keys that already exist have their attribute results merged into the
                    // existing entry. Keys that do not exist yet take the incoming entry itself.
                    if (this.Chapters.ContainsKey(item.Key))
                    {
                        this.Chapters[item.Key].Merge(item.Value);
                    }
                    else
                    {
                        // The incoming chapter result is added by reference, not copied. Later
                        // merges into this set therefore also change the object still held by
                        // i_conflictResultSet.
                        this.Chapters.Add(item.Key, item.Value);
                    }
                }

                foreach (var item in i_conflictResultSet.Pages)
                {
                    if (this.Pages.ContainsKey(item.Key))
                    {
                        this.Pages[item.Key].Merge(item.Value);
                    }
                    else
                    {
                        // The page result is added by reference, just as chapters are. The two
                        // sets then share the object, so a later merge through either one shows up
                        // in both.
                        this.Pages.Add(item.Key, item.Value);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns a String that represents the current CDtConflictResultSet.
        /// </summary>
        /// <returns>
        /// A String that represents the current Object.
        /// </returns>
        public override string ToString()
        {
            string str = string.Empty;

            try
            {
                StringBuilder builder = new StringBuilder();

                // CurrentCulture governs how numbers and other values inside the entries are
                // formatted. The same data can therefore give different text on machines with
                // different culture settings.
                builder.AppendFormat(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "IsConflict: {0}",
                    IsConflict);

                // The {0} argument is the verbatim @"\n", which writes a backslash and an "n" into
                // the text, not a newline. The log output therefore stays on one line.
                builder.AppendFormat(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ", {0}Document: {1}",
                    @"\n",
                    this.Document);

                builder.AppendFormat(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ", {0}Chapters: {0}",
                    @"\n");
                foreach (var item in this.Chapters)
                {
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        " [ChapterIndex={0}, Result={1}], {2}",
                        item.Key,
                        item.Value,
                        @"\n");
                }
                if (this.Chapters.Count > 0)
                {
                    // Each chapter entry ends with ", " plus the two characters backslash and "n",
                    // because @"\n" is a verbatim string and not a line break. Removing 4
                    // characters strips exactly that tail, so "[ChapterIndex=1, Result=...], \n"
                    // ends at "...]". Changing the separator means changing this count too.
                    builder.Remove(builder.Length - 4, 4);
                }

                builder.AppendFormat(
                    System.Globalization.CultureInfo.CurrentCulture,
                    ", {0}Pages: {0}",
                    @"\n");
                foreach (var item in this.Pages)
                {
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        " [PageIndex={0}, Result={1}], {2}",
                        item.Key,
                        item.Value,
                        @"\n");
                }
                if (this.Pages.Count > 0)
                {
                    // Same trim as for chapters: 4 characters, made up of ", " and the literal
                    // backslash-n pair written by each page entry. Changing the page separator
                    // means changing this count too.
                    builder.Remove(builder.Length - 4, 4);
                }

                str = builder.ToString();
            }
            finally
            {
            }

            return str;
        }

        #endregion Methods

        #region Nested Classes

        #region CDtAttributeConflictResult Class

        /// <summary>
        /// Represents an attribute value conflict result.
        /// </summary>
        [Serializable]
        public class CDtAttributeConflictResult
        {
            #region Consts

            private const string LOG_CLASS_NAME = "CDtAttributeConflictResult";

            #endregion Consts

            #region Properties

            /// <summary>
            /// Gets or sets the attribute ID.
            /// </summary>
            /// <value>An attribute identification number.</value>
            public DtAttribute AttributeID
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the before value.
            /// </summary>
            /// <value>An attribute value before print settingschanged.</value>
            public object BeforeValue
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the after value.
            /// </summary>
            /// <value>An attribute value after print settings changed.</value>
            public object AfterValue
            {
                get;
                set;
            }

            /// <summary>
            /// Gets a flag to indicate value has been changed or not.
            /// </summary>
            /// <value>
    /// 	<c>true</c> if the value is changed; otherwise, <c>false</c>.
            /// </value>
            public bool IsChangedValue
            {
                get
                {
                    // A value counts as changed when AttributeValueEquals reports the two values
                    // as different. Both sides being null counts as unchanged only if
                    // AttributeValueEquals treats null as equal to null.
                    return (!CDtPrintSettingsUtility.AttributeValueEquals(BeforeValue, AfterValue));
                }
            }

            /// <summary>
            /// Gets or sets a value that specifies whether it's valid after print settings changed.
            /// </summary>
            /// <value>A value that specifies whether it's valid after print settings changed.</value>
            public bool? IsValid
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a flag to indicate whether the value is changed on alternative.
            /// </summary>
            /// <value>
    /// 	<c>true</c> if the value is changed on alternative; otherwise, <c>false</c>.
            /// </value>
            public bool IsChangedAlternative
            {
                get;
                set;
            }

            #endregion Properties

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtAttributeConflictResult"/> class.
            /// </summary>
            public CDtAttributeConflictResult()
            {
                // PaperSize is only the default. An instance whose AttributeID is never set is
                // merged into the PaperSize entry of a result.
                this.AttributeID = DtAttribute.PaperSize;
                this.BeforeValue = null;
                this.AfterValue = null;
                this.IsValid = null;
                this.IsChangedAlternative = false;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtAttributeConflictResult"/> class.
            /// </summary>
            /// <param name="i_attributeConflictResult">The conflict result.</param>
            public CDtAttributeConflictResult(CDtAttributeConflictResult i_attributeConflictResult)
            {
                // A null source throws before any field is set, so Clone and the merge paths never
                // produce a partly copied result.
                if (null == i_attributeConflictResult)
                {
                    throw new ArgumentNullException("i_attributeConflictResult");
                }

                this.AttributeID = i_attributeConflictResult.AttributeID;
                this.BeforeValue = i_attributeConflictResult.BeforeValue;
                this.AfterValue = i_attributeConflictResult.AfterValue;
                this.IsValid = i_attributeConflictResult.IsValid;
                this.IsChangedAlternative = i_attributeConflictResult.IsChangedAlternative;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Clones this instance.
            /// </summary>
            public CDtAttributeConflictResult Clone()
            {
                // This is a shallow copy made through the copy constructor. BeforeValue and
                // AfterValue still refer to the same objects as the source.
                return new CDtAttributeConflictResult(this);
            }

            /// <summary>
            /// Merges the i_conflict result.
            /// </summary>
            /// <param name="i_conflictResult">The i_conflict result.</param>
            /// <exception cref="System.ArgumentNullException">i_conflictResult</exception>
            public void Merge(CDtAttributeConflictResult i_conflictResult)
            {
                try
                {
                    if (null == i_conflictResult)
                    {
                        throw new ArgumentNullException("i_conflictResult");
                    }

                    // When called from CDtPrintSettingsConflictResult.Merge, the entry was found
                    // by this same AttributeID, so this assignment leaves it unchanged.
                    this.AttributeID = i_conflictResult.AttributeID;
                    // A null incoming value never clears an existing one. Merging only fills in or
                    // overwrites values, and IsChangedValue is recomputed from whatever Before and
                    // After end up being.
                    if (null != i_conflictResult.BeforeValue)
                    {
                        this.BeforeValue = i_conflictResult.BeforeValue;
                    }

                    if (null != i_conflictResult.AfterValue)
                    {
                        this.AfterValue = i_conflictResult.AfterValue;
                    }

                    // A null IsValid in the incoming result means "not known" and keeps the
                    // current validity.
                    if (null != i_conflictResult.IsValid)
                    {
                        this.IsValid = i_conflictResult.IsValid;
                    }

                    // The alternative flag can only go from false to true through Merge. A false
                    // incoming flag never resets it.
                    if (i_conflictResult.IsChangedAlternative)
                    {
                        this.IsChangedAlternative = i_conflictResult.IsChangedAlternative;
                    }
                }
                finally
                {
                }
            }

            /// <summary>
            /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
            /// </summary>
            /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
            /// <returns>
            /// true if the specified object  is equal to the current object; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                bool bRetVal = true;

                try
                {
                    CDtAttributeConflictResult attribute = obj as CDtAttributeConflictResult;

                    // Any object that is not a CDtAttributeConflictResult, including null, is
                    // unequal. The later checks are then skipped.
                    if (null == attribute)
                    {
                        bRetVal = false;
                    }

                    if (bRetVal)
                    {
                        bRetVal &= this.AttributeID.Equals(attribute.AttributeID);
                    }

                    if (bRetVal)
                    {
                        bRetVal &= CDtPrintSettingsUtility.AttributeValueEquals(this.BeforeValue, attribute.BeforeValue);
                    }

                    if (bRetVal)
                    {
                        bRetVal &= CDtPrintSettingsUtility.AttributeValueEquals(this.AfterValue, attribute.AfterValue);
                    }

                    if (bRetVal)
                    {
                        // Two null IsValid values are equal. When only one side is null,
                        // Nullable<bool>.Equals returns false in either branch below.
                        if (null == this.IsValid && null == attribute.IsValid)
                        {
                            bRetVal &= true;
                        }
                        else if (null != this.IsValid)
                        {
                            bRetVal &= this.IsValid.Equals(attribute.IsValid);
                        }
                        else if (null != attribute.IsValid)
                        {
                            bRetVal &= attribute.IsValid.Equals(this.IsValid);
                        }
                    }

                    if (bRetVal)
                    {
                        bRetVal &= this.IsChangedAlternative.Equals(attribute.IsChangedAlternative);
                    }
                }
                finally
                {
                }

                return bRetVal;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>
            /// A hash code for the current <see cref="T:System.Object"/>.
            /// </returns>
            public override int GetHashCode()
            {
                // Equals and the hash depend on settable fields that Merge also changes. An
                // instance held as a key in a hashed collection must not be merged or modified
                // while it is stored there.
                int bRetVal = 0;

                try
                {
                    // The hash is an XOR of the field hashes. Null fields add nothing, and
                    // IsChangedAlternative adds 0 for false and 1 for true. Equal Before and After
                    // hashes cancel out. For example, 5 ^ 5 = 0, so an unchanged value leaves only
                    // the AttributeID and flag bits.
                    bRetVal ^= this.AttributeID.GetHashCode();

                    if (null != this.BeforeValue)
                    {
                        bRetVal ^= this.BeforeValue.GetHashCode();
                    }

                    if (null != this.AfterValue)
                    {
                        bRetVal ^= this.AfterValue.GetHashCode();
                    }

                    if (null != this.IsValid)
                    {
                        bRetVal ^= this.IsValid.GetHashCode();
                    }

                    bRetVal ^= this.IsChangedAlternative.GetHashCode();
                }
                finally
                {
                }

                return bRetVal;
            }

            /// <summary>
            /// Returns a String that represents the current CDtAttributeConflictResult.
            /// </summary>
            public override string ToString()
            {
                string str = string.Empty;

                try
                {
                    StringBuilder builder = new StringBuilder();

                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "AttributeID: {0}",
                        this.AttributeID);
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", BeforeValue: {0}",
                        this.BeforeValue);
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", AfterValue: {0}",
                        this.AfterValue);
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", IsChangedValue: {0}",
                        this.IsChangedValue);
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", IsValid: {0}",
                        this.IsValid);
                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", IsChangedAlternative: {0}",
                        this.IsChangedAlternative);

                    str = builder.ToString();
                }
                finally
                {
                }

                return str;
            }

            #endregion Methods
        }

        #endregion CDtAttributeConflictResult Class

        #region CDtPrintSettingsConflictResult Class

        /// <summary>
        /// Represents a print setting conflict result.
        /// </summary>
        [Serializable]
        public class CDtPrintSettingsConflictResult : ISerializable
        {
            #region Consts

            private const string LOG_CLASS_NAME = "CDtPrintSettingsConflictResult";

            #endregion Consts

            #region Properties

            /// <summary>
            /// Gets the conflict result set.
            /// </summary>
            /// <value>The conflict result set.</value>
            public ReadOnlyCollection<CDtAttributeConflictResult> ConflictResultSet
            {
                get
                {
                    // AsReadOnly wraps the live list rather than copying it. Entries added by a
                    // later Merge show up in a wrapper that was fetched earlier.
                    return this._conflictResultSet.AsReadOnly();
                }
            }

            /// <summary>
            /// Gets a value that indicates whether conflict exists or not.
            /// </summary>
            /// <value>A value that indicates whether conflict exists or not.</value>
            public bool IsConflict
            {
                get
                {
                    // A result is in conflict when at least one attribute has different before and
                    // after values. Validity and the alternative flag are not considered here.
                    int nCount = this._conflictResultSet.Count(p => p.IsChangedValue == true);

                    return (0 < nCount);
                }
            }

            #endregion Properties

            #region Fields

            private List<CDtAttributeConflictResult> _conflictResultSet = null;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtPrintSettingsConflictResult"/> class.
            /// </summary>
            public CDtPrintSettingsConflictResult()
            {
                this._conflictResultSet = new List<CDtAttributeConflictResult>();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtPrintSettingsConflictResult"/> class.
            /// </summary>
            /// <param name="i_serializationInfo">The serialization info.</param>
            /// <param name="i_streamingContext">The streaming context.</param>
            protected CDtPrintSettingsConflictResult(SerializationInfo i_serializationInfo, StreamingContext i_streamingContext)
                : this()
            {
                // The parameterless constructor has already created an empty list, so a null info
                // leaves an empty result rather than a null list. The key "ConflictResultSet" must
                // match the one written in GetObjectData.
                if (null != i_serializationInfo)
                {
                    this._conflictResultSet =
                        (List<CDtAttributeConflictResult>)i_serializationInfo.GetValue(
                        "ConflictResultSet",
                        typeof(List<CDtAttributeConflictResult>));
                }
            }

            #endregion Constructors

            #region Methods

            #region Public

            /// <summary>
            /// Merges the i_conflict result.
            /// </summary>
            /// <param name="i_conflictResult">The i_conflict result.</param>
            /// <exception cref="System.ArgumentNullException">i_conflictResult</exception>
            public void Merge(CDtAttributeConflictResult i_conflictResult)
            {
                try
                {
                    if (null == i_conflictResult)
                    {
                        throw new ArgumentNullException("i_conflictResult");
                    }

                    // Merge adds an entry only when none exists for that attribute. The list thus
                    // holds at most one entry per AttributeID as long as it is filled only through
                    // Merge.
                    var result = this.getChangedValue(i_conflictResult.AttributeID);

                    if (null == result)
                    {
                        // The caller's instance is stored as it is, not cloned. Further merges on
                        // this attribute change that same object outside this list.
                        this._conflictResultSet.Add(i_conflictResult);
                    }
                    else
                    {
                        result.Merge(i_conflictResult);
                    }
                }
                finally
                {
                }
            }

            /// <summary>
            /// Merges the i_conflictResultSet.
            /// </summary>
            /// <param name="i_conflictResultSet">The conflict result set.</param>
            /// <exception cref="System.ArgumentNullException">i_conflictResultSet</exception>
            public void Merge(CDtPrintSettingsConflictResult i_conflictResultSet)
            {
                try
                {
                    if (null == i_conflictResultSet)
                    {
                        throw new ArgumentNullException("i_conflictResultSet");
                    }

                    foreach (CDtAttributeConflictResult item in i_conflictResultSet.ConflictResultSet)
                    {
                        // Each attribute goes through the single-item Merge. An attribute that
                        // already exists is updated in place, and a new one is appended.
                        this.Merge(item);
                    }
                }
                finally
                {
                }
            }

            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <param name="i_attribute">The i_attribute.</param>
            public CDtAttributeConflictResult GetValue(DtAttribute i_attribute)
            {
                CDtAttributeConflictResult value = null;

                try
                {
                    CDtAttributeConflictResult source = this.getChangedValue(i_attribute);

                    if (null != source)
                    {
                        // A clone is returned, so callers can change it without touching the
                        // stored entry. BeforeValue and AfterValue are still shared references.
                        // Null means the attribute has no entry.
                        value = source.Clone();
                    }
                }
                finally
                {
                }

                return value;
            }

            #endregion Public

            #region Virtual

            /// <summary>
            /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
            /// </summary>
            /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
            /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
            /// <exception cref="T:System.Security.Permissions.SecurityPermission">For the immediate caller to have the right to call this method, it must have SerializationFormatter permission, which is the permission to access the System.Runtime.Serialization.Formatters infrastructure.
            /// Associated enumeration: System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter.</exception>
            public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                if (null != info)
                {
                    // The key written here is read back by the serialization constructor. Both
                    // places must use the same name.
                    info.AddValue("ConflictResultSet", this._conflictResultSet);
                }
            }

            #endregion Virtual

            /// <summary>
            /// Returns a String that represents the current CDtPrintSettingsConflictResult.
            /// </summary>
            /// <returns>
            /// A String that represents the current Object.
            /// </returns>
            public override string ToString()
            {
                string str = string.Empty;

                try
                {
                    StringBuilder builder = new StringBuilder();

                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "IsConflict: {0} ",
                        this.IsConflict);

                    builder.AppendFormat(
                        System.Globalization.CultureInfo.CurrentCulture,
                        ", ConflictResultSet: ");
                    foreach (CDtAttributeConflictResult item in this.ConflictResultSet)
                    {
                        builder.AppendFormat(
                            System.Globalization.CultureInfo.CurrentCulture,
                            "{0}, ",
                            item);
                    }
                    if (this.ConflictResultSet.Count > 0)
                    {
                        // Drops the trailing ", " (2 characters) left by the last entry. An empty
                        // set keeps "ConflictResultSet: " with its trailing space.
                        builder.Remove(builder.Length - 2, 2);
                    }

                    str = builder.ToString();
                }
                finally
                {
                }

                return str;
            }

            #region Methods of Private

            private CDtAttributeConflictResult getChangedValue(DtAttribute i_attributeKey)
            {
                CDtAttributeConflictResult value = null;

                try
                {
                    foreach (var item in this._conflictResultSet)
                    {
                        // The first match is returned. Merge keeps attribute IDs unique, so this
                        // is the only match for lists built by Merge.
                        if (item.AttributeID == i_attributeKey)
                        {
                            value = item;
                            break;
                        }
                    }
                }
                finally
                {
                }

                return value;
            }

            #endregion Methods of Private

            #endregion Methods
        }

        #endregion CDtPrintSettingsConflictResult Class

        #endregion Nested Classes
    }
}
