/*
 * Holds DH session key settings read from a custom policy XML element: a parameter size and a
 * server-generate flag. SessionKeySecurityPolicy's factory creates this class for the algorithm id
 * "DH". Size and ServerGenerate return their defaults, 0 and false, until deserialize finds the
 * matching elements.
 */
using System;
using System.Xml;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.POLICY
{
    public class SessionKeySecurityDHPolicy : SessionKeySecurityPolicy, IXmlData
    {
        public const string	ALGORITHM_ID            = "DH";
	
        private const string DH_PARAM_SIZE          = "DHParamSize";
        private const string DH_SERVER_GENERATE     = "DHServerGenerate";

        private Int32       _size;
        private bool        _bServerGenerate;

        public SessionKeySecurityDHPolicy() 
        {
            this._size = 0;
            this._bServerGenerate = false;
        }

        public override string getAlgorithm()
        {
            return SessionKeySecurityDHPolicy.ALGORITHM_ID;
        }

        public Int32 Size
        {
            get { return this._size; }
        }

        public bool ServerGenerate
        {
            get { return this._bServerGenerate; }
        }

        public override void serialize(XmlDocument xmlDoc, XmlElement parent)
        {
        }

        public override void deserialize(XmlElement parent)
        {
            XmlNodeList  nodeList;

            nodeList = parent.GetElementsByTagName(SessionKeySecurityDHPolicy.DH_PARAM_SIZE, 
                                                   "http://selnevel.schema/wls-custom-policy-schema");

            // Only a single exact match is read. Int32.Parse throws FormatException or
            // OverflowException on text that is not a valid 32-bit integer, for example "abc" or
            // "3000000000".
            if (nodeList.Count == 1)
            {
                this._size = Int32.Parse(nodeList.Item(0).InnerText);
            }

            nodeList = parent.GetElementsByTagName(SessionKeySecurityDHPolicy.DH_SERVER_GENERATE,
                                                   "http://selnevel.schema/wls-custom-policy-schema");
            if (nodeList.Count == 1)
            {
                // Case-sensitive exact match: "true" sets the flag, while "True", "1" or padded
                // text clear it. With no element, or with several, the previous value stays.
                if (nodeList.Item(0).InnerText == "true")
                {
                    this._bServerGenerate = true;
                }
                else
                {
                    this._bServerGenerate = false;
                }
            }
        }
    }
}
