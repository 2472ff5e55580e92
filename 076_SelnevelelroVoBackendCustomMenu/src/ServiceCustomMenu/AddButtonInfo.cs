namespace Selnevel.elroVo.Backend.CustomMenu
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The button that the custom menu service's addButton operation adds to the device's menu
    /// (a data type of the service's client, ServiceSoapClient).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = ServiceSoapClient.SERVICE_NAMESPACE)]
    public class AddButtonInfo
    {
        /// <summary>
        /// Action ID (the send button's UUID).
        /// </summary>
        [XmlElement(Order = 0)]
        public string actionId { get; set; }

        /// <summary>
        /// Icon ID, from the function's ability information.
        /// </summary>
        [XmlElement(Order = 1)]
        public string iconId { get; set; }

        /// <summary>
        /// Function name.
        /// </summary>
        [XmlElement(Order = 2)]
        public string functionName { get; set; }

        /// <summary>
        /// Button name.
        /// </summary>
        [XmlElement(Order = 3)]
        public string name { get; set; }

        /// <summary>
        /// Button comment.
        /// </summary>
        [XmlElement(Order = 4)]
        public string comment { get; set; }

        /// <summary>
        /// Button type ("shared" or "personal").
        /// </summary>
        [XmlElement(Order = 5)]
        public string type { get; set; }

        /// <summary>
        /// Button data (the device setting).
        /// </summary>
        [XmlElement(DataType = "base64Binary", Order = 6)]
        public byte[] data { get; set; }
    }
}
