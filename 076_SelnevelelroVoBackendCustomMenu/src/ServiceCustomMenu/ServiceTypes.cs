namespace Selnevel.elroVo.Backend.CustomMenu
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Answer of the custom menu service's getFunction: the applications that the device offers.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class FunctionResult
    {
        /// <summary>
        /// Whether the call succeeded.
        /// </summary>
        [XmlElement(Order = 0)]
        public bool result { get; set; }

        /// <summary>
        /// The applications.
        /// </summary>
        [XmlElement("application", Order = 1)]
        public Application[] application { get; set; }
    }

    /// <summary>
    /// One application of a device, with its functions.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class Application
    {
        /// <summary>
        /// Application name.
        /// </summary>
        [XmlElement(Order = 0)]
        public string appName { get; set; }

        /// <summary>
        /// Application ID.
        /// </summary>
        [XmlElement(Order = 1)]
        public string appId { get; set; }

        /// <summary>
        /// The application's functions.
        /// </summary>
        [XmlElement("function", Order = 2)]
        public Function[] function { get; set; }
    }

    /// <summary>
    /// One function of an application, with its abilities.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class Function
    {
        /// <summary>
        /// Function name.
        /// </summary>
        [XmlElement(Order = 0)]
        public string functionName { get; set; }

        /// <summary>
        /// The function's abilities.
        /// </summary>
        [XmlElement("ability", Order = 1)]
        public string[] ability { get; set; }
    }

    /// <summary>
    /// Answer of the custom menu service's getFunctionAbilityInfo.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class FunctionAbilityResult
    {
        /// <summary>
        /// Whether the call succeeded.
        /// </summary>
        [XmlElement(Order = 0)]
        public bool result { get; set; }

        /// <summary>
        /// What a button of the function needs (icons, button schema, device setting).
        /// </summary>
        [XmlElement(Order = 1)]
        public RemoteAddButton remoteAddButton { get; set; }
    }

    /// <summary>
    /// What a button of a function needs: its icon IDs, button schema and device setting.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class RemoteAddButton
    {
        /// <summary>
        /// Icon IDs.
        /// </summary>
        [XmlElement("iconId", Order = 0)]
        public string[] iconId { get; set; }

        /// <summary>
        /// Button schema.
        /// </summary>
        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] schemaData { get; set; }

        /// <summary>
        /// Device setting.
        /// </summary>
        [XmlElement(DataType = "base64Binary", Order = 2)]
        public byte[] settingData { get; set; }
    }

    /// <summary>
    /// Answer of the custom menu service's addButton.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class AddButtonResult
    {
        /// <summary>
        /// Whether the button was added.
        /// </summary>
        [XmlElement(Order = 0)]
        public bool result { get; set; }

        /// <summary>
        /// The device's detail text ("button_over", "session_error", ...).
        /// </summary>
        [XmlElement(Order = 1)]
        public string detail { get; set; }
    }
}
