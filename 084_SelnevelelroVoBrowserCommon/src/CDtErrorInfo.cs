namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml;

///<summary>
/// Error information.
///</summary>
    public class CDtErrorInfo
    {
        /// <summary>
        /// Initializes a new instance of the CDtErrorInfo class.
        /// </summary>
        public CDtErrorInfo()
        {
            // Defaults to the local time at construction. GetErrorInfoFromXML replaces it with the
            // time read from the file.
            this.TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the CDtErrorInfo class.
        /// </summary>
        /// <param name="code">code</param>
        /// <param name="errorValue">errorValue</param>
        /// <param name="type">Type.</param>
        public CDtErrorInfo(string code, string errorValue, string type)
        {
            this.TimeStamp = DateTime.Now;
            this.Code = code;
            this.ErrorString = errorValue;
            this.ErrorType = type;
        }

        /// <summary>
        /// Gets or sets TimeStamp.
        /// </summary>
        public DateTime TimeStamp
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        public string Code
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        public string ErrorType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ErrorValue.
        /// </summary>
        public string ErrorString
        {
            get;
            set;
        }

        /// <summary>
        /// Return Strings that represents the current object. 
        /// </summary>
        /// <returns>A string that represents the current object. </returns>
        public override string ToString()
        {
            // AppendFormat renders a null Code, ErrorType or ErrorString as empty text, so this
            // never throws on unset properties.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "Code={0}", this.Code);
            sb.AppendFormat(CultureInfo.InvariantCulture, ", Type={0}", this.ErrorType);
            // The "o" round-trip format is the same one CreateErrorXML writes, so this text
            // matches the file's TimeStamp attribute, including kind and offset.
            sb.AppendFormat(CultureInfo.InvariantCulture, ", TimeStamp={0}", XmlConvert.ToString(this.TimeStamp, "o"));
            sb.AppendFormat(CultureInfo.InvariantCulture, ", ErrorString={0}", this.ErrorString);
            return sb.ToString();
        }
    }
}
