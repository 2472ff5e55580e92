/*
 * Extends Dictionary with IXmlSerializable so a dictionary can be written to and read from XML as
 * a sequence of KeyValue child elements inside the wrapper element supplied by the containing
 * serializer. WriteXml serializes each entry through an XmlSerializer for the nested KeyValue
 * type. ReadXml reverses this, deserializing KeyValue elements until it reaches the wrapper's end
 * element and adding each one to the dictionary. The protected constructor passes binary
 * serialization data on to Dictionary, matching the Serializable attribute.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// XML出力可能Dictionry
    /// </summary>
    /// <typeparam name="TKey">キー</typeparam>
    /// <typeparam name="TValue">値</typeparam>
    [Serializable()]
    public class CDtSerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region [public]

        #region [public] Constructor

        /// <summary>
        /// 初期化
        /// </summary>
        public CDtSerializableDictionary()
            : base()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected CDtSerializableDictionary(
            SerializationInfo i_serializationInfo
            , StreamingContext i_context) 
            : base(i_serializationInfo, i_context)
        {
        }

        #endregion [public] Constructor

        #region [public] Method [for IXmlSerializable]

        /// <summary>
        /// Schema取得    
        /// </summary>
        public XmlSchema GetSchema()
        {
            // No schema is supplied; the XML layout is defined only by ReadXml and WriteXml.
            return (null);
        }

        /// <summary>
        /// XMLからの読込
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw (new ArgumentNullException("reader"));
            }

            XmlSerializer serializer = new XmlSerializer(typeof(KeyValue));
            // An empty dictionary is written as an empty wrapper element, which has no end element;
            // the reader only moves past it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            // Moves from the wrapper start element onto its first child.
            reader.Read();
            
            // Elementが存在しない場合
            if (reader.IsEmptyElement)
            {
                // An empty first child, such as a self-closing KeyValue element, is rejected
                // instead of being deserialized.
                throw (new ArgumentException("readerにElementがありません"));
            }

            // Each Deserialize call consumes one KeyValue element and leaves the reader on the
            // next node, so the loop ends at the wrapper's end element.
            while (XmlNodeType.EndElement != reader.NodeType)
            {
                KeyValue keyValue = serializer.Deserialize(reader) as KeyValue;
                if (keyValue != null)
                {
                    // Add throws on a key already present, so a duplicate key in the XML stops
                    // reading with an ArgumentException.
                    this.Add(keyValue.Key, keyValue.Value);
                }
            }
            // Steps past the wrapper's end element so the containing serializer continues with the
            // next sibling.
            reader.Read();
        }

        /// <summary>
        /// XMLへの書込
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw (new ArgumentNullException("writer"));
            }

            XmlSerializer serializer = new XmlSerializer(typeof(KeyValue));
            // Entries are written in the dictionary's enumeration order, and the wrapper element
            // itself is not written here.
            foreach (TKey key in Keys)
            {
                serializer.Serialize(writer,
                    new KeyValue(key, this[key]));
            }
        }

        #endregion [public] method [for IXmlSerializable]

        #region [public] Class

        /// <summary>
        /// Key Value
        /// </summary>
        public class KeyValue
        {
            /// <summary>
            /// 初期化
            /// </summary>
            public KeyValue()
            {
            }
        
            /// <summary>
            /// 初期化
            /// </summary>
            public KeyValue(
                TKey i_key,
                TValue i_value)
            {
                Key = i_key;
                Value = i_value;
            }

            /// <summary>
            /// Key
            /// </summary>
            public TKey Key { get; set; }

            /// <summary>
            /// Value
            /// </summary>
            public TValue Value { get; set; }
        }
        #endregion [public] Class
        #endregion [public]
    }
}
