using System;
using System.Runtime.Serialization;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// General exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Base for the DMS exceptions. Besides the message and inner exception it can hold named extra
    /// values, each with a declared type. The static helpers below build the message suffix and
    /// error code for every subclass.
    /// </summary>
    [Serializable]
	public class CDtDMSException : CIwException {
        /// <summary>
        /// Keyed by name with the default case-sensitive string comparison. Holds only values added
        /// through SetProperty.
        /// </summary>
        private Dictionary<string, CDtExceptionExtraProperty> properties = new Dictionary<string, CDtExceptionExtraProperty>();

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtDMSException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtDMSException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <returns>none</returns>
        //==============================================================================
        public CDtDMSException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     CDtDMSException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtDMSException instance.</returns>
        //==============================================================================
        public static CDtDMSException NewInstance(string i_message, System.Exception i_exception) {
		    // General failures use exception id "040".
		    CDtApiIdAttribute l_apiIdAttribute = getAttribute();
		    if (l_apiIdAttribute == null) {
                return new CDtDMSException(createErrorIdString(i_message, "040"), i_exception);
		    }
            return new CDtDMSException(createErrorIdString(i_message, "040"), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "040"));
		}

        //==============================================================================
        /// <summary>
        ///     CDtDMSException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>CDtDMSException instance.</returns>
        //==============================================================================
        public static CDtDMSException NewInstance(string i_message) {
		    return NewInstance(i_message, null);
		}

        //==============================================================================
        /// <summary>
        ///     Create an error Id string by appending API name and error number to the passed i_value.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exceptionId">exception id.</param>
        /// <returns>Error Id string</returns>
        //==============================================================================
        protected static string createErrorIdString(string i_message, string i_exceptionId) {
            // A null message gives an empty builder, so the result is just the suffix.
            StringBuilder l_buffer = new StringBuilder(i_message);
            // The suffix is appended with no separator. Message "Bad path", module "M", API number
            // "12" and id "700" give "Bad pathEM12700". With no attributed method on the stack the
            // message is returned unchanged.
            if (!string.IsNullOrEmpty(getPublicApiName())) {
                l_buffer.Append(getPublicApiName()).Append(i_exceptionId);
            }
            return l_buffer.ToString();
        }

        //==============================================================================
        /// <summary>
        ///     Get the string which indicates API name from the attribute that was granted to API.
        /// </summary>
        /// <returns>API name</returns>
        //==============================================================================
        private static string getPublicApiName() {
            string l_apiName = string.Empty;
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();

            if (l_apiIdAttribute != null) {
                // Module id "M" and API number "12" give "EM12".
                l_apiName = new StringBuilder("E").Append(l_apiIdAttribute.ModuleId).Append(l_apiIdAttribute.ApiNumber).ToString();
                
            }
            return l_apiName;
        }

        //==============================================================================
        /// <summary>
        ///     Get the attribute of API that has CDtApiIdAttribute from public API method and the previous API method.
        /// </summary>
        /// <returns>Module Id and API number</returns>
        //==============================================================================
        protected static CDtApiIdAttribute getAttribute() {
            // Frame 0 is this method and the last frame is the outermost caller.
            StackFrame[] l_aStackFrames = new StackTrace(false).GetFrames();
            CDtApiIdAttribute l_apiIdAttribute = null;

            if (l_aStackFrames != null) {
                // Scanning from the end returns the outermost attributed method. An attributed API
                // that calls another attributed API reports its own id, not the inner one's.
                for (int l_iIndex = l_aStackFrames.Length - 1; l_iIndex >= 0; l_iIndex--) {
                    // Inherit is false, so an attribute declared only on a base method is not seen
                    // on an override.
                    object[] l_userAttributes = l_aStackFrames[l_iIndex].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    // A method that carries more than one such attribute is passed over.
                    if (l_userAttributes != null && l_userAttributes.Length == 1) {
                        l_apiIdAttribute = l_userAttributes[0] as CDtApiIdAttribute;
                        if (l_apiIdAttribute != null) {
                            return l_apiIdAttribute;
                        }
                    }
                }
            }
            // Null when no frame matches or no frames were captured.
            return l_apiIdAttribute;
        }

        //==============================================================================
        /// <summary>
        ///     Concatenate the API number and the error code and parse the result as an integer.
        /// </summary>
        /// <param name="i_apiNumber">API number</param>
        /// <param name="i_errorcode">Error code</param>
        /// <returns>Combined error code, or -1 if it can't be parsed.</returns>
        //==============================================================================
        protected static int getErrorCode(string i_apiNumber, string i_errorcode) {
            Int32 l_i32ErrorCode = -1;
            try {
                // The two strings are joined, not added: "12" and "700" parse to 12700. Leading
                // zeros drop out, so "0" and "030" give 30. A null API number leaves only the id,
                // so "700" gives 700. Text that is not a number, or a value above Int32.MaxValue,
                // gives -1.
                if (Int32.TryParse(i_apiNumber + i_errorcode, out l_i32ErrorCode)) {
                    return l_i32ErrorCode;
                }
                return -1;
            } catch (System.ArgumentException) {
                return -1;
            }
        }
        #endregion

        #region "method"
        //==============================================================================
        /// <summary>
        ///     Set extra property information.
        /// </summary>
        /// <param name="i_propertyName">The name of the propery to set.</param>
        /// <param name="i_propertyType">The type of the property to set.</param>
        /// <param name="i_propertyValue">The value of the propery to set.</param>
        /// <returns>none</returns>
        //==============================================================================
        public void SetProperty(string i_propertyName, Type i_propertyType, object i_propertyValue) {
            // The checks run in this order, so a bad name is reported before a duplicate or a
            // missing type.
            if (string.IsNullOrEmpty(i_propertyName)) {
                throw CDtArgumentException.NewInstance("i_propertyName can't be null or empty");
            }

            // An existing name is never overwritten. Call RemoveProperty first to replace a value.
            if (properties.ContainsKey(i_propertyName)) {
                throw CDtArgumentException.NewInstance(string.Format(CultureInfo.InvariantCulture, "i_propertyName({0}) is alredy used.", i_propertyName));
            }

            if (i_propertyType == null) {
                throw CDtArgumentException.NewInstance(string.Format(CultureInfo.InvariantCulture, "i_propertyType can't be null."));
            }

            // The value may be null. Only the name and the type are required.
            properties.Add(i_propertyName, new CDtExceptionExtraProperty(i_propertyType, i_propertyValue));
        }

        //==============================================================================
        /// <summary>
        ///     Get propery value.
        /// </summary>
        /// <param name="i_propertyName">The name of the propery to get.</param>
        /// <returns>Value of the property.</returns>
        //==============================================================================
        public object GetPropertyValue(string i_propertyName) {
            if (string.IsNullOrEmpty(i_propertyName)) {
                throw CDtArgumentException.NewInstance("i_propertyName can't be null or empty");
            }
            // An unknown name throws KeyNotFoundException from the dictionary. Check HasProperty
            // first.
            return properties[i_propertyName].PropertyValue;
        }

        //==============================================================================
        /// <summary>
        ///     Get the type of the specified propery.
        /// </summary>
        /// <param name="i_propertyName">The name of the propery to get.</param>
        /// <returns>The type of the specified property.</returns>
        //==============================================================================
        public Type GetPropertyType(string i_propertyName) {
            if (string.IsNullOrEmpty(i_propertyName)) {
                throw CDtArgumentException.NewInstance("i_propertyName can't be null or empty");
            }
            // An unknown name throws KeyNotFoundException here as well.
            return properties[i_propertyName].PropertyType;
        }

        //==============================================================================
        /// <summary>
        ///     Check whether the specified propery was set or not.
        /// </summary>
        /// <param name="i_propertyName">The name of the propery to get.</param>
        /// <returns>True if the specified property was set.</returns>
        //==============================================================================
        public bool HasProperty(string i_propertyName) {
            if (string.IsNullOrEmpty(i_propertyName)) {
                throw CDtArgumentException.NewInstance("i_propertyName can't be null or empty");
            }
            return properties.ContainsKey(i_propertyName);
        }

        //==============================================================================
        /// <summary>
        ///     Remove the specified property information.
        /// </summary>
        /// <param name="i_propertyName">The name of the propery to remove.</param>
        /// <returns>none</returns>
        //==============================================================================
        public void RemoveProperty(string i_propertyName) {
            if (string.IsNullOrEmpty(i_propertyName)) {
                throw CDtArgumentException.NewInstance("i_propertyName can't be null or empty");
            }
            // Removing a name that was never set does nothing and does not throw.
            properties.Remove(i_propertyName);
        }

        //==============================================================================
        /// <summary>
        ///     Get property names which are managed by this exception
        /// </summary>
        /// <returns>List of exception property names</returns>
        //==============================================================================
        public IList<string> GetPropertyNames() {
            // Returns a copy, so changing the list does not change the stored properties. The
            // order follows the dictionary and is not guaranteed.
            List<string> l_ret = new List<string>();
            l_ret.AddRange(properties.Keys);
            return l_ret;
        }
        #endregion
        #region "method"
        //==============================================================================
        /// <summary>
        ///  GetObjectData
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        //=============================================================================
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            // The key strings are written exactly as they stand, spelling included. Anything
            // reading the data back must use the same keys.
            info.AddValue("Module ID", this._ModuleId);
            info.AddValue("Retuen Code", this._returnCode);
        }
        #endregion
        #region "Extra property class"

        //=============================================================================
        /// <summary>
        /// Extra property class
        /// </summary>
        //=============================================================================
        private class CDtExceptionExtraProperty {
            //=============================================================================
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="i_propertyType">Property type</param>
            /// <param name="i_propertyValue">Property value</param>
            //=============================================================================
            public CDtExceptionExtraProperty(Type i_propertyType, object i_propertyValue) {
                // The setters are protected, so the values are fixed once this constructor has
                // run.
                PropertyType = i_propertyType;
                PropertyValue = i_propertyValue;
            }

            //==============================================================================
            /// <summary>
            /// Property type<br/>
            /// Property type of extra property
            /// </summary>
            //==============================================================================
            public Type PropertyType { get; protected set; }

            //==============================================================================
            /// <summary>
            /// Property value<br/>
            /// Set property value of extra property.
            /// </summary>
            //==============================================================================
            public object PropertyValue { get; protected set; }
        } 
        #endregion
    }  // class CDtDMSException
}
