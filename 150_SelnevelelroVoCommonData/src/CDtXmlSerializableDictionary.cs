using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// ディクショナリを実装したクラス
    /// </summary>
    [Serializable]
    public class CDtXmlSerializableDictionary : Dictionary<string, object>, IXmlSerializable
    {
        #region コンストラクタ
        /// <summary>
        /// Binary deserialization of a [Serializable] Dictionary subclass calls this constructor.
        /// Removing it breaks that path.
        /// </summary>
        protected CDtXmlSerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        public CDtXmlSerializableDictionary() : base()
        {
        }
        #endregion

        #region IXmlSerializable メンバ
        /// <summary>
        /// スキーマの初期化を行います。
        /// </summary>
        /// <returns>スキーマ</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // IXmlSerializable implementations return null here. The shape is defined by Element.
            return null;
        }

        /// <summary>
        /// xmlの読み込みを行います。
        /// </summary>
        /// <param name="reader">XMlリーダー</param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader != null)
            {
                var serializer = new XmlSerializer(typeof(Element));
                // This moves past the wrapper start tag onto the first Element, or past a
                // self-closing wrapper, which holds no entries. The loop ends at the wrapper's end
                // tag, which is then read as well.
                bool isEmpty = reader.IsEmptyElement;
                reader.Read();
                if (isEmpty)
                {
                    return;
                }
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    var element = serializer.Deserialize(reader) as Element;
                    if (element != null)
                    {
                        // Add throws on a duplicate key. That includes keys already present before
                        // ReadXml, since nothing is cleared first.
                        Add(element.Key, element.Value);
                    }
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// xmlの書き込みを行います。
        /// </summary>
        /// <param name="writer">ｘｍｌライター</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            var serializer = new XmlSerializer(typeof(Element));
            foreach (string key in Keys)
            {
                // Each entry goes through Element.Value. An enum value in the dictionary makes
                // WriteXml throw, and each value's runtime type must be one XmlSerializer can
                // write as object.
                serializer.Serialize(writer, new Element(key, this[key]));
            }
        }
        #endregion

        #region オーバーライド
        /// <summary>
        /// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">現在のオブジェクトと比較するオブジェクト。</param>
        /// <returns>等しい場合true</returns>
        public override bool Equals(object obj)
        {
            var other = obj as CDtXmlSerializableDictionary;
            if (other == null)
            {
                return false;
            }
            // Two dictionaries are equal when they have the same key count and every key maps to a
            // value equal by that value's own Equals, or to null on both sides.
            if (this.Keys.Count != other.Keys.Count)
            {
                return false;
            }
            foreach (string key in this.Keys)
            {
                if (!other.ContainsKey(key) || !object.Equals(this[key], other[key]))
                {
                    //キーに対応する値がなかったら
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 現在の Object のハッシュ値を返します。
        /// </summary>
        /// <returns>現在の Object のハッシュ値。</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// 一つの要素
    /// </summary>
    public class Element
    {
        object m_value;

        #region コンストラクタ
        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        public Element()
        {
            // 引数無しのデフォルトコンストラクタはXmlSerializerの要件
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">要素</param>
        public Element(string key, object value)
            : this()
        {
            Key = key;
            Value = value;
        }
        #endregion

        /// <summary>
        /// キーを取得および設定します。
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 要素を取得および設定します。
        /// </summary>
        public object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // This runs for the two-argument constructor as well as for XmlSerializer
                // assignments.
                if (value is Enum)
                {
                   throw new InvalidOperationException("Enum type is not supported. you have to cast this to Int32 or other primitive type.");
                }
                m_value = value;        
            }
        }

        /// <summary>
        /// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">現在のオブジェクトと比較するオブジェクト。</param>
        /// <returns>等しい場合true</returns>
        public override bool Equals(object obj)
        {
            var other = obj as Element;
            if (other == null)
            {
                return false;
            }
            // The key comparison is ordinal and case-sensitive.
            return this.Key.Equals(other.Key)
                    && this.Value.Equals(other.Value);
        }

        /// <summary>
        /// 現在の Object のハッシュ値を返します。
        /// </summary>
        /// <returns>現在の Object のハッシュ値。</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
