/*
 * Overrides two CDtCategoryV2 hooks for a Therefore category field. One fills a CDtItemProperty's
 * default value or runtime-variable extension info from the field's DefaultVal. The other rejects
 * a value longer than the field's Length. Both first call GetRuntimeDisplayName, which looks the
 * value up among the field's valid default macros for the current locale. A match marks a runtime
 * variable, so the default goes into extension info and the length check is skipped. Otherwise the
 * default is converted by field type, and the raw string is kept when parsing fails.
 */
using Selnevel.elroVo.Common.Data;
using Therefore.API;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Caterogy step 3.We will divide from Categoy Step2
    ///    But all class directly inherit from Step2 currently
    /// </summary>
    class CDtCategoryV3 : CDtCategoryV2
    {
        #region Constructor
        /// <summary>
        /// Each constructor only passes its arguments to the matching CDtCategoryV2 constructor;
        /// this class declares no state of its own.
        /// </summary>
        public CDtCategoryV3(string userName, string password) : base(userName, password) { }
        public CDtCategoryV3(string userName, string password, bool showConnectDialog) : base(userName, password, showConnectDialog) { }
        public CDtCategoryV3(string userName, string password, bool showConnectDialog, bool moveLicense) : base(userName, password, showConnectDialog, moveLicense) { }
        public CDtCategoryV3(object thereforeServerObj) : base(thereforeServerObj) { }
        public CDtCategoryV3() { }
        #endregion

        #region Methods
        /// <summary>
        /// Fills at most one of itemProp.ExtensionInfo (runtime variable) or itemProp.DefaultValue
        /// (literal default); both stay null when DefaultVal is null or empty, or when a linked
        /// string field's default is rejected.
        /// </summary>
        protected override void SetDefaultValueAndRuntimeVariable(object catFieldObj, CDtItemProperty itemProp)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            String methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName);

            try
            {
                CDtThereforeUtil.ValidateNullArgument("catFieldObj", catFieldObj);
                CDtThereforeUtil.ValidateNullArgument("itemProp", itemProp);

                // The field arrives as object, so a value that is not a TheCategoryField fails
                // here with INVALID_PARAMETER instead of later with a cast error.
                TheCategoryField catField = catFieldObj as TheCategoryField;
                if (catField == null)
                {
                    logger.Error(null, "parameter [{0}] is invalid", "catFieldObj");
                    throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
                }

                // Both outputs are cleared first so that values left from an earlier pass over the
                // same itemProp cannot survive any of the return paths below.
                itemProp.DefaultValue = null;
                itemProp.ExtensionInfo = null;

                if (String.IsNullOrEmpty(catField.DefaultVal))
                {
                    return;
                }

                // Therefeore > 7.0
                //   The acquisition method of default value was changed. 
                string displayName = GetRuntimeDisplayName(catField, catField.DefaultVal);
                // A registered macro is kept as its raw key plus its display name, and
                // DefaultValue stays null so the macro text is never treated as a literal default.
                if (displayName != null)
                {
                    CDtItemPropertyExtensionInfo extensionInfo = new CDtItemPropertyExtensionInfo();
                    extensionInfo.DefaultValue = catField.DefaultVal;
                    extensionInfo.DisplayName = displayName;
                    itemProp.ExtensionInfo = extensionInfo;
                    return;
                }

                // Field type of the registered runtime variable is other than text or numeric
                if (catField.DefaultVal.StartsWith("$", StringComparison.Ordinal))
                {
                    // The unregistered "$" value is only logged; it still falls through and is
                    // stored by the switch below as if it were a literal.
                    logger.Error(null, "Display name of runtime variable is not registered.[{0}:{1}]", catField.ColName, catField.DefaultVal);
                }

                switch (catField.FieldType)
                {
                    case TheCategoryFieldType.StringField:
                        // When BelongsTo is nonzero, the default is kept only if ForeignCol is
                        // "Keyword" (any case) and the text is one of itemProp.ChoiceItems; any
                        // other combination leaves DefaultValue null.
                        if (catField.BelongsTo != 0)
                        {
                            if ((String.Compare(catField.ForeignCol, "Keyword", StringComparison.OrdinalIgnoreCase) == 0) &&
                                itemProp.ChoiceItems.Contains(catField.DefaultVal)) // String content of choice set in advance
                            {
                                itemProp.DefaultValue = catField.DefaultVal;
                            }
                        }
                        else
                        {
                            itemProp.DefaultValue = catField.DefaultVal;
                        }
                        break;
                    case TheCategoryFieldType.IntField:
                        int iVal = 0;
                        // For example "42" becomes the int 42, while "abc" is stored unchanged as
                        // a string, so DefaultValue for an int field is not guaranteed to be an
                        // int.
                        if (Int32.TryParse(catField.DefaultVal, out iVal))
                        {
                            itemProp.DefaultValue = iVal;
                        }
                        else
                        {
                            itemProp.DefaultValue = catField.DefaultVal;
                        }
                        break;
                    case TheCategoryFieldType.DateField:
                    case TheCategoryFieldType.DateTimeField:
                        DateTime dateVal = DateTime.MinValue;
                        // DateTime.TryParse uses the current culture, and ToUniversalTime treats a
                        // parsed value without an explicit offset as local time, so the stored
                        // value is shifted to UTC by the machine's time zone.
                        if (DateTime.TryParse(catField.DefaultVal, out dateVal))
                        {
                            itemProp.DefaultValue = dateVal.ToUniversalTime();
                        }
                        else
                        {
                            itemProp.DefaultValue = catField.DefaultVal;
                        }
                        break;
                    case TheCategoryFieldType.LogicalField:
                        // Only the exact strings "1" and "0" map to booleans; text such as "true"
                        // or "yes" is kept as a string.
                        if (catField.DefaultVal == "1")
                        {
                            itemProp.DefaultValue = true;
                        }
                        else if (catField.DefaultVal == "0")
                        {
                            itemProp.DefaultValue = false;
                        }
                        else
                        {
                            itemProp.DefaultValue = catField.DefaultVal;
                        }
                        break;
                    case TheCategoryFieldType.MoneyField:
                        decimal dblValue = 0;
                        // The decimal is parsed with the current culture, so a separator such as
                        // "," or "." can parse differently on machines with different regional
                        // settings.
                        if (decimal.TryParse(catField.DefaultVal, out dblValue))
                        {
                            itemProp.DefaultValue = dblValue;
                        }
                        else
                        {
                            itemProp.DefaultValue = catField.DefaultVal;
                        }
                        break;
                    default:
                        itemProp.DefaultValue = catField.DefaultVal;
                        break;
                }
            }
            catch (COMException comEx)
            {
                // ErrorCode is logged both as eight hex digits and in decimal, which makes HRESULT
                // values easier to match.
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]", comEx.ErrorCode.ToString("x8", CultureInfo.InvariantCulture), comEx.ErrorCode, comEx.Message);
                logger.Error(comEx);

                // The COM error is converted to the library's own exception type; if conversion
                // returned null, the fallback still carries the COM message and keeps the original
                // exception as its inner exception.
                CDtThereforeException ex = CDtCategoryV1.ConvertToCDtThereforeException(comEx);
                // ex is never null (no warning is shown in visual studio)
                throw ex ?? new CDtThereforeException(CDtThereforeException.ErrorKind.THEREFORE_API_ERROR, comEx.Message, comEx);
            }
            finally
            {
                // MethodLeave runs on every exit, including the early returns and any thrown
                // exception.
                logger.MethodLeave(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A null value and a registered runtime macro are never length-checked. For any other
        /// value, a field of Length 10 accepts a 10-character value but throws
        /// INDEX_FIELD_LENGTH_OVER for 11 characters, with the offending property attached as
        /// ErrorInfo.
        /// </summary>
        protected override void CheckValueExceedsItemLength(string value, object categoryFieldObj, CDtItemProperty prop)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();

            TheCategoryField catField = categoryFieldObj as TheCategoryField;
            if (catField == null)
            {
                logger.Error(null, "parameter [{0}] is invalid", "categoryFieldObj");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
            }

            // The macro lookup runs first because a macro key is replaced by its runtime value
            // later, so its own length says nothing about what will be stored.
            if ((value == null) || (GetRuntimeDisplayName(catField, value) != null))
            {
                return;
            }

            if (catField.Length < value.Length)
            {
                debugLogger.Error(null, "The length of this runtime value is over the max length. Property Name:[{0}]", prop.CanonicalName);
                throw new CDtThereforeException(
                    CDtThereforeException.ErrorKind.INDEX_FIELD_LENGTH_OVER,
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "runtime value is over the max length. fieldName=[{0}]",
                        prop.CanonicalName)
                        )
                {
                    ErrorInfo = prop
                };
            }
        }

        /// <summary>
        /// Get runtime value description from acquired default value
        /// </summary>
        /// <param name="catFieldObj">TheCategoryField</param>
        /// <param name="value">Acquired default value</param>
        /// <returns>Display name of the runtime variable, or null if it is not registered</returns>
        private static string GetRuntimeDisplayName(object catFieldObj, string value)
        {
            CDtThereforeLogger logger = new CDtThereforeLogger();
            String methodName = MethodBase.GetCurrentMethod().Name;
            logger.MethodEnter(methodName);       
                 
            // The same object-typed validation as the callers, which also lets this static helper
            // be called with an unchecked field.
            TheCategoryField catField = catFieldObj as TheCategoryField;
            if (catField == null)
            {
                logger.Error(null, "parameter [{0}] is invalid", "catFieldObj");
                throw new CDtThereforeException(CDtThereforeException.ErrorKind.INVALID_PARAMETER, "invalid parameter.");
            }

            // A null or empty value returns null without querying the field's macros.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            // Store the name of the runtime value(runtime value is Key axis, display name is Value axis)
            foreach (ThePair pair in catField.GetValidDefaultMacros(CDtCategory.s_localeID))
            {
                // The comparison is ordinal and case-sensitive, the first matching key wins, and
                // the pair's Value is cast to string as the display name.
                if (value.Equals(pair.Key))
                {
                    return (string)pair.Value;
                }
            }

            return null;
        }
        #endregion
    }
}
