/*
 * Turns one XML result row into typed item properties, one for each definition. The constructor
 * builds an ordered definition list: the environment's basic properties first, then each requested
 * property whose Item matches an extension definition. A caller sets the row with SetNode, then
 * steps with MoveNext and reads Current, and MoveNext stays false until a node is set. Current
 * clones the definition without its value, reads the matching row attribute as text and converts
 * it by the definition's Format type, with a few Item names handled specially. Most conversion
 * failures leave the value null or unset, and they are logged or ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// This class is iterator for iterating CDtItemProperty instance.
    /// </summary>
    internal class CDtItemPropertyIterator : IEnumerator<Selnevel.elroVo.Common.Data.CDtItemProperty>
    {
        /// <summary>
        /// Shared by every instance and used to record exceptions that conversion swallows.
        /// </summary>
        private static CDtLogging s_logger = new CDtLogging();
        /// <summary>
        /// Index before the first MoveNext and after Reset; Current returns null while the index is
        /// below zero.
        /// </summary>
        private const int MIN_INDEX = -1;
        /// <summary>
        /// Marker inside row values: the usable text is what follows its first occurrence, as in
        /// text shaped like id;#text.
        /// </summary>
        private const string VALUE_PREFIX = ";#";
        /// <summary>
        /// Parses date attribute text; it is built in the constructor from the environment's server
        /// date info.
        /// </summary>
        private CDtDateTimeConvertor m_dateTimeConvertTemplate;
        /// <summary>
        /// Compared with the parsed checkout id to produce the IsMyCheckoutFile value.
        /// </summary>
        private int m_credentialUserId;
        /// <summary>
        /// Row being converted; SetNode sets it and Dispose clears it.
        /// </summary>
        private XmlNode m_node;
        /// <summary>
        /// Last built property, reused by Current while the index still points at a definition with
        /// the same canonical name.
        /// </summary>
        private CDtItemProperty m_current;
        /// <summary>
        /// Definitions to emit, in order; entries must be CDtItemPropertyNewDM because
        /// getCurrentValue casts them.
        /// </summary>
        private List<CDtItemProperty> m_properties;
        private int m_currentListIndex {get;set;} // -1 is invalid

        private CDtItemPropertyIterator() { }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="i_clientEnvironment">Client environment</param>
        /// <param name="i_requestingProperties">All item properties which client requested</param>
        public CDtItemPropertyIterator(CDtClientEnvironment i_clientEnvironment, IList<CDtItemProperty> i_requestingProperties)
        {
            // The server's date text is parsed against this pattern, combined with the server date
            // info.
            m_dateTimeConvertTemplate = new CDtDateTimeConvertor("yyyy-MM-ddTHH:mm:ssZ", i_clientEnvironment.ServerDateInfo);
            m_credentialUserId = i_clientEnvironment.CredentialUserId;
            m_properties = new List<CDtItemProperty>();
            // Basic properties always come first, so their indexes are the same for every
            // requested set.
            m_properties.AddRange(i_clientEnvironment.BasicItemProperties);
            if (null != i_requestingProperties)
            {
                // Requested properties that match no extension definition are dropped; the
                // requested instance itself, not the extension definition, is kept, in request
                // order.
                foreach (CDtItemProperty itemProp in i_requestingProperties)
                {
                    foreach (CDtItemProperty extendProp in i_clientEnvironment.ExtensionItemProperties)
                    {
                        // Matching is by Item with string equality, so if two extension
                        // definitions share an Item, the requested property is added twice.
                        if (itemProp.Item == extendProp.Item)
                        {
                            m_properties.Add(itemProp);
                        }
                    }
                }
            }
            m_currentListIndex = MIN_INDEX;
        }

        /// <summary>
        /// Move current position to next CDtItemProperty
        /// </summary>
        /// <returns>If current position move ,return true.</returns>
        public bool MoveNext()
        {
            // Example: with 5 definitions the index runs -1, 0 … 4; at 4, Count equals index + 1,
            // so it returns false and the index stays on the last entry.
            if (null == m_node || m_properties.Count == m_currentListIndex + 1)
            {
                return false;
            }
            m_currentListIndex++;
            return true;
        }

        /// <summary>
        /// Get current CDtItemProperty.
        /// </summary>
        public CDtItemProperty Current
        {
            get
            {
                if (m_currentListIndex < 0)
                {
                    return null;
                }
                // The property is built only on the first read after a move, so stepping without
                // reading does no conversion.
                if (null == m_current)
                {
                    m_current = CreateCurrent();
                }
                else if (m_current.CanonicalName.Equals(m_properties[m_currentListIndex].CanonicalName) == false)
                {
                    // A different canonical name means the index now points at another definition,
                    // so the cached property is rebuilt.
                    m_current = CreateCurrent();
                }
                return m_current;
            }
        }

        /// <summary>
        /// Set XmlNode. This XmlNode is converted to CDtItemPropery.
        /// </summary>
        /// <param name="i_node"></param>
        public void SetNode(XmlNode i_node)
        {
            // Only the row is replaced; the index and the cached property stay as they are, and
            // Reset is what clears them.
            m_node = i_node;
        }

        /// <summary>
        /// Create CDtItemProperty from current CDtItemProperty and XmlNode.
        /// </summary>
        /// <returns></returns>
        private CDtItemProperty CreateCurrent()
        {
            // The clone carries the definition's metadata but no value; each case below either
            // fills Value or leaves it as the clone has it.
            CDtItemProperty resultProperty = m_properties[m_currentListIndex].CloneExceptValue();

            // The Name item is derived from the file leaf attribute; every other item reads its
            // own attribute.
            string currentValue = this.getItemPropertyCurrentValue(resultProperty);

            Type returnPropertyType = m_properties[m_currentListIndex].Format;
            // Dispatch is on the type's full name, so a Format type not listed here keeps the raw
            // attribute text, or null.
            switch (returnPropertyType.FullName)
            {
                case "System.DateTime":
                    try
                    {
                        // Text that fails to parse leaves Value unset, and nothing is logged.
                        resultProperty.Value = m_dateTimeConvertTemplate.Parse(currentValue, true);
                    }
                    catch (FormatException)
                    {
                        // no exec
                    }
                    break;

                case "System.Int64":
                    // Page count may arrive as decimal text and is truncated toward zero, e.g.
                    // "12.0" gives 12 and "3.9" gives 3; unparseable text gives 0, and a missing
                    // attribute leaves Value unset.
                    if (resultProperty.Item == "Selnevel.elroVo.TotalPages")
                    {
                        if (null == currentValue)
                        {
                            break;
                        }
                        resultProperty.Value = this.convertDoubleToInt64(currentValue);
                    }
                    else
                    {
                        // Other Int64 items, and Double items, use invariant-culture ChangeType;
                        // missing or bad text yields null.
                        resultProperty.Value = convertToValueType(currentValue, returnPropertyType);
                    }
                    break;

                case "System.Double":
                    resultProperty.Value = convertToValueType(currentValue, returnPropertyType);
                    break;

                case "System.Boolean":
                    // The attribute holds the id of the user who checked the file out; Value is
                    // true only when it equals the credential user id (42 against 42 gives true,
                    // 42 against 7 gives false), and empty or non-numeric text leaves Value unset.
                    if ("Selnevel.elroVo.IsMyCheckoutFile" == resultProperty.Item)
                    {
                        if (String.IsNullOrEmpty(currentValue))
                        {
                            break;
                        }
                        object checkoutid = convertToValueType(currentValue, typeof(Int64));
                        if (!(checkoutid is Int64))
                        {
                            break;
                        }
                        resultProperty.Value = m_credentialUserId == (Int64)checkoutid ? true : false;
                    }
                    else
                    {
                        // Only the exact text 0 or 1 maps to a boolean; anything else, a missing
                        // attribute included, gives null.
                        if ("0".Equals(currentValue, StringComparison.OrdinalIgnoreCase))
                        {
                            resultProperty.Value = false;
                        }
                        else if ("1".Equals(currentValue, StringComparison.OrdinalIgnoreCase))
                        {
                            resultProperty.Value = true;
                        }
                        else
                        {
                            resultProperty.Value = null;
                        }
                    }
                    break;

                case "Selnevel.elroVo.Common.Data.DtItemType":
                    // Only the text 1 marks a folder; every other value, a missing one included,
                    // gives FILE.
                    resultProperty.Value = "1".Equals(currentValue) ? DtItemType.FOLDER : DtItemType.FILE;
                    break;

                case "Selnevel.elroVo.Common.Data.CDtThumbnail":
                    // A thumbnail object is returned even when the text is empty.
                    resultProperty.Value = this.convertToThumbnail(currentValue);
                    break;

                case "System.Drawing.Color":
                    // The text is expected as #AARRGGBB; empty or unparseable text gives null.
                    resultProperty.Value = convertToColor(currentValue);
                    break;

                default:
                    // Passed through as a string, or null when the attribute is absent.
                    resultProperty.Value = currentValue;
                    break;
            }
            return resultProperty;
        }

        /// <summary>
        /// Picks the raw text that feeds the conversion: the derived name for the Name item,
        /// otherwise the attribute mapped to the current definition.
        /// </summary>
        private string getItemPropertyCurrentValue(CDtItemProperty returnProperty)
        {
            string ret = null;
            string returnItem = returnProperty.Item;
            if (returnItem == "Selnevel.elroVo.Name")
            {
                ret = this.getCurrentNameValue();
            }
            else
            {
                ret = this.getCurrentValue();
            }

            return ret;
        }

        /// <summary>
        /// Convert from string to object declared target type.
        /// </summary>
        /// <param name="target">Value to convert.</param>
        /// <param name="targetType">Conversion type.</param>
        /// <returns>Conversion result</returns>
        private static object convertToValueType(string target, Type targetType)
        {
            object obj = null;
            try
            {
                // ChangeType throws InvalidCastException when null is converted to a value type,
                // so a missing attribute ends as null; only ArgumentException is logged, while
                // format and cast failures stay silent.
                obj = Convert.ChangeType(target, targetType, CultureInfo.InvariantCulture);
            }
            catch (ArgumentException ex)
            {
                logExMessage(MethodBase.GetCurrentMethod().Name, ex.GetType(), ex.Message);
            }
            catch (FormatException)
            {
                // no exec
            }
            catch (InvalidCastException)
            {
                // no exec
            }
            return obj;
        }

        private static void logExMessage(string methodName, Type errorType, string  errorMessage)
        {
            // Records the method name, the exception type name and the message; nothing is
            // rethrown.
            s_logger.LogComment(2u, "Ignore Exception : method={0} : ex={1} : message={2}", methodName, errorType.Name, errorMessage);
        }

        /// <summary>
        /// Convert from String to Color.
        /// </summary>
        /// <param name="target">Value to convert.</param>
        /// <returns>Conversion result</returns>
        private static object convertToColor(string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                return null;
            }
            object color = null;
            try
            {
                // Each two-character pair after the leading character is read as hex, e.g.
                // #FF102030 gives A=255, R=16, G=32, B=48; text shorter than nine characters makes
                // Substring throw ArgumentOutOfRangeException, which the ArgumentException handler
                // logs, so the result is null.
                int a = Convert.ToInt32(target.Substring(1, 2), 16);
                int r = Convert.ToInt32(target.Substring(3, 2), 16);
                int g = Convert.ToInt32(target.Substring(5, 2), 16);
                int b = Convert.ToInt32(target.Substring(7, 2), 16);
                color = System.Drawing.Color.FromArgb(a, r, g, b);
            }
            catch (FormatException fe)
            {
                logExMessage(MethodBase.GetCurrentMethod().Name, fe.GetType(), fe.Message);
            }
            catch (OverflowException oe)
            {
                logExMessage(MethodBase.GetCurrentMethod().Name, oe.GetType(), oe.Message);
            }
            catch (ArgumentException ae)
            {
                logExMessage(MethodBase.GetCurrentMethod().Name, ae.GetType(), ae.Message);
            }
           
            return color;
        }

        /// <summary>
        /// Convert from encoded string to Thumbnail.
        /// </summary>
        /// <param name="serializedThumbnail">Value to convert.</param>
        /// <returns>Conversion result</returns>
        private CDtThumbnail convertToThumbnail(string serializedThumbnail)
        {
            // Created before any check, so callers always get an object; its Thumbnail stays unset
            // for empty text or after a logged CDtArgumentException.
            CDtThumbnail result = new CDtThumbnail();
            if (!String.IsNullOrEmpty(serializedThumbnail))
            {
                try
                {
                    result.Thumbnail = CDtCommonMethodNewDM.GetImageSourceFromEncodedString(serializedThumbnail);
                }
                catch (CDtArgumentException ex)
                {
                    logExMessage(MethodBase.GetCurrentMethod().Name, ex.GetType(), m_properties[m_currentListIndex].CanonicalName + " " + ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    // This exception is logged, then rethrown wrapped as a CDtArgumentException,
                    // so it reaches whoever reads Current.
                    s_logger.LogErrorException(ex);
                    throw CDtArgumentException.NewInstance("@thumbnails attributes encode", ex);
                }
            }
            return result;
        }

        private Int64 convertDoubleToInt64(string i_value)
        {
            Int64 result = 0;
            double d = 0;
            // A fresh NumberFormatInfo parses independently of the machine culture, so the period
            // is the decimal separator.
            if (Double.TryParse(i_value, System.Globalization.NumberStyles.Float, 
                new System.Globalization.NumberFormatInfo(), out d))
            {
                try
                {
                    result = (Int64)d;
                }
                catch (InvalidCastException ex)
                {
                    logExMessage(MethodBase.GetCurrentMethod().Name, ex.GetType(), m_properties[m_currentListIndex].CanonicalName + " " + ex.Message);
                }
            }
           
            return result;
        }

        private string getCurrentValue()
        {
            string result = null;
            // Field-ref definitions are stored in the row under this prefix plus the canonical
            // name; property-ref definitions use the canonical name alone.
            string schemaPrefix = "ows_";
            XmlAttribute attrib = null;
            if (((CDtItemPropertyNewDM)m_properties[m_currentListIndex]).PropertyType == DtPropertyType.PropertyRef)
            {
                attrib = m_node.Attributes[m_properties[m_currentListIndex].CanonicalName];
            }
            else
            {
                attrib = m_node.Attributes[schemaPrefix+m_properties[m_currentListIndex].CanonicalName];
            }
            if (null == attrib)
            {
                // A missing folder color becomes the default color written as #AARRGGBB text, so
                // convertToColor can parse it back; other missing attributes give null.
                if (m_properties[m_currentListIndex].Item == "Selnevel.elroVo.FolderColor")
                {
                    result = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.A, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.R, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.G, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.B);
                }
                return result;
            }
            result = attrib.Value;
            // Lookup values keep only the text after the first marker, e.g. 5;#Sales becomes
            // Sales.
            if (((CDtItemPropertyNewDM)m_properties[m_currentListIndex]).IsLookUp)
            {
                result = result.Substring(result.IndexOf(VALUE_PREFIX, StringComparison.OrdinalIgnoreCase) + VALUE_PREFIX.Length);
            }
            return result;
        }

        private string getCurrentNameValue()
        {
            string result = null;
            XmlAttribute fsObjType = m_node.Attributes["ows_FSObjType"];
            XmlAttribute fileLeafRef = m_node.Attributes["ows_FileLeafRef"];


            // Without a leaf attribute there is no name, so null is returned before the object
            // type is checked.
            if (fileLeafRef == null)
            {
                return result;
            }
            // The name starts after the first marker, e.g. 12;#Report.v2.pdf gives Report.v2.pdf.
            int i = fileLeafRef.Value.IndexOf(VALUE_PREFIX, StringComparison.OrdinalIgnoreCase) + VALUE_PREFIX.Length;
            string nameWithoutSuffix = fileLeafRef.Value.Substring(i);

            // An object type containing the marker followed by 1 marks a folder, whose full name
            // is kept.
            if (fsObjType.Value.LastIndexOf(";#1", StringComparison.OrdinalIgnoreCase) != -1)
            {
                return nameWithoutSuffix; // For Folder
            }

            // Files lose only the last extension, so Report.v2.pdf becomes Report.v2; a name
            // without a dot is returned whole.
            int lastIndex = nameWithoutSuffix.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
            if (lastIndex != -1)
            {
                return nameWithoutSuffix.Substring(0, lastIndex); // For Document
            }
            return nameWithoutSuffix; // For Other

        }

        #region IEnumerator member
        object IEnumerator.Current
        {
            // The non-generic Current returns the definition at the index, not the converted
            // property built by the generic Current.
            get { return this.m_properties[this.m_currentListIndex]; }
        }

        public void Dispose()
        {
            // Afterwards MoveNext returns false because the node is null.
            m_node = null;
            m_properties = null;
            GC.SuppressFinalize(this);
        }
        public void Reset()
        {
            // The row is kept, so the same row can be walked again from the start.
            m_currentListIndex = MIN_INDEX;
            m_current = null;
        }

        #endregion  
    }
}
