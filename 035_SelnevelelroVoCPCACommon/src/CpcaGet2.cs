/*
 * Builds requests with operation ID 102 and reads their replies. A request gathers object handles
 * and attribute IDs into two separate CpcaList16 lists in CpcaGet2TxData, together with a
 * separation size and an optional parameter type and buffer. A reply, held in
 * CpcaStructGet2RxData, is read by index as records of attribute information, or converted into a
 * dictionary keyed by uint and then by ushort. SetPacketMode chooses the data part from TxRx. Each
 * accessor checks the direction first and throws InvalidOperationException when it is used on the
 * wrong kind of packet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// GETオペコード
    /// </summary>
    public class CpcaGet2 : Packet.CpcaPacket
    {
        /// <summary>
        /// 符号
        /// </summary>
        public const ushort ID = 102;

        /// <summary>
        /// インスタンスの生成
        /// </summary>
        public CpcaGet2()
        {
            // The OptionalType setter throws unless TxRx is TX. Construction therefore needs the
            // packet to be in TX mode already, with CpcaGet2TxData as its data part.
            OptionalType = CpcaID.OptionalParameterType.NONE;
            OperationId = ID;
            FlagRequestReply = true;
        }

        /// <summary>
        /// オブジェクト識別子追加
        /// </summary>
        /// <param name="i_handle">オブジェクト識別子</param>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        public void AddObjectHandle(uint i_handle)
        {
            // Each call appends to the list, and nothing removes or deduplicates entries, so
            // adding the same handle twice lists it twice.
            if (Direction.TX != TxRx)
            {
                throw new InvalidOperationException();
            }

            ((CpcaGet2TxData)Data).ObjectHandleList.Add(new Data.CpcaUnsignedLong(i_handle));
        }

        /// <summary>
        /// 属性ID追加
        /// </summary>
        /// <param name="i_attributeId">属性ID</param>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        public void AddAttributeId(ushort i_attributeId)
        {
            // Attribute IDs go into their own list; nothing here pairs them with handles by index.
            if (Direction.TX != TxRx)
            {
                throw new InvalidOperationException();
            }

            ((CpcaGet2TxData)Data).AttributeList.Add(new Data.CpcaUnsignedShort(i_attributeId));
        }

        /// <summary>
        /// オブジェクト属性取得
        /// </summary>
        /// <param name="i_index">オブジェクトリストのインデックス</param>
        /// <returns>オブジェクト属性</returns>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        public CpcaStructRecord GetObjectAttribute(int i_index)
        {
            if (TxRx != Direction.RX)
            {
                throw new InvalidOperationException();
            }

            // Casts the entry at i_index to CpcaStructRecord; an entry of any other type throws
            // InvalidCastException.
            return (CpcaStructRecord)((Data.CpcaList)((CpcaStructGet2RxData)Data).ObjectAttributeList)[i_index];
        }

        /// <summary>
        /// 属性情報取得
        /// </summary>
        /// <param name="i_objectIndex">オブジェクトリストのインデックス</param>
        /// <param name="i_attributeIndex">属性リストのインデックス</param>
        /// <returns>属性情報</returns>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        public Attribute.CpcaAttributeInformation GetAttributeInformation(int i_objectIndex, int i_attributeIndex)
        {
            if (TxRx != Direction.RX)
            {
                throw new InvalidOperationException();
            }

            // Goes through GetObjectAttribute, so the RX check runs twice; i_attributeIndex then
            // indexes that record's AttributeInformationList.
            return GetObjectAttribute(i_objectIndex).AttributeInformationList[i_attributeIndex];
        }

        /// <summary>
        /// 変換アクション
        /// 受信パケットのオブジェクトを辞書配列に変換します
        /// </summary>
        /// <param name="i_map">属性情報対応表</param>
        /// <param name="i_dictionary">辞書配列 属性情報を合わせるとき NULLのとき指定の配列に属性情報を追加する</param>
        /// <returns>属性情報を配置する辞書配列</returns>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "For .Net 2.0 Compatibility")]
        public IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> ToDictionary(IDictionary<ushort, Type> i_map, IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> i_dictionary)
        {
            if (TxRx != Direction.RX)
            {
                throw new InvalidOperationException();
            }

            // The reply data part does the conversion; i_dictionary is passed through as given.
            return ((CpcaStructGet2RxData)Data).ToDictionary(i_map, i_dictionary);
        }

        /// <summary>
        /// 変換アクション
        /// 受信パケットのオブジェクトを辞書配列に変換します
        /// </summary>
        /// <param name="i_map">属性情報対応表</param>
        /// <returns>属性情報を配置する辞書配列</returns>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "For .Net 2.0 Compatibility")]
        public IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // Passes null as the target dictionary. The RX check happens in the two-argument
            // overload.
            return ToDictionary(i_map, null);
        }

        /// <summary>
        /// オペコード生成
        /// </summary>
        protected override void SetPacketMode()
        {
            // Every direction other than TX gets the reply layout.
            Data = Direction.TX != TxRx ? new CpcaStructGet2RxData() as CpcaObject : new CpcaGet2TxData() as CpcaObject;
        }

        /// <summary>
        /// 分割サイズ
        /// </summary>
        /// <value>分割サイズ</value>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        public ushort SeparationSize
        {
            get
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaGet2TxData)Data).SeparationSize;
            }
            set
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaGet2TxData)Data).SeparationSize = value;
            }
        }

        /// <summary>
        /// オプションパラメータ
        /// </summary>
        /// <value>オプションパラメータ</value>
        /// <exception cref="ArgumentException">パラメータ不正時</exception>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Array Element Access")]
        public byte[] OptionalParameter
        {
            get
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaGet2TxData)Data).OptionalParameter;
            }

            set
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }
                // Null and empty arrays are refused here. An empty buffer is stored only when
                // OptionalType is set to a value whose byte is 0.
                if (null == value || 0 == value.Length)
                {
                    throw new ArgumentException();
                }
                ((CpcaGet2TxData)Data).OptionalParameter = value;
            }
        }

        /// <summary>
        /// オプションパラメータ種別
        /// </summary>
        /// <value>オプションパラメータ種別</value>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        public CpcaID.OptionalParameterType OptionalType
        {
            get
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }
                return (CpcaID.OptionalParameterType)((CpcaGet2TxData)Data).OptionalType;
            }
            set
            {
                if (Direction.TX != TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaGet2TxData)Data).OptionalType = (byte)value;
                // Byte 0 writes an empty buffer straight into the data part, which skips the
                // non-empty rule above. Setting type 0 after a parameter therefore wipes that
                // parameter, while other types leave the buffer as it is.
                if (0 == (byte)value)
                {
                    // バッファ
                    ((CpcaGet2TxData)Data).OptionalParameter = new byte[0];
                }
            }
        }

        /// <summary>
        /// オブジェクト数
        /// </summary>
        public int ObjectCount
        {
            get
            {
                if (Direction.RX != TxRx)
                {
                    throw new InvalidOperationException();
                }


                // Returns the number of object records in the reply and is valid only on RX.
                return ((Data.CpcaList)((CpcaStructGet2RxData)Data).ObjectAttributeList).Count;
            }
        }
    }

    /// <summary>
    /// The request data part for operation 102. Each name in m_names pairs with the value object at
    /// the same position in m_objects: SeparationSize is a ushort and OptionalType a byte.
    /// OptionalParameter is a CpcaField8. ObjectList is a CpcaList16 of CpcaUnsignedLong, and
    /// AttributeList a CpcaList16 of CpcaUnsignedShort.
    /// </summary>
    public class CpcaGet2TxData : Selnevel.elroVo.CPCA.Common.Data.CpcaStructure
    {
        public const string SEPARATION_SIZE = "SeparationSize";
        public const string OPTIONAL_TYPE = "OptionalType";
        public const string OPTIONAL_PARAMETER = "OptionalParameter";
        public const string OBJECT_LIST = "ObjectList";
        public const string ATTRIBUTE_LIST = "AttributeList";
        /// <summary>
        /// The static name array is shared by every instance and must match m_objects in length and
        /// order.
        /// </summary>
        private static readonly string[] m_names = {SEPARATION_SIZE, OPTIONAL_TYPE, OPTIONAL_PARAMETER, OBJECT_LIST, ATTRIBUTE_LIST };
        /// <summary>
        /// Value objects are created per instance, so each packet holds its own values while
        /// sharing the names.
        /// </summary>
        private CpcaObject[] m_objects = {
                                                     new Data.CpcaUnsignedShort(),
                                                     new Data.CpcaUnsignedByte(),
                                                     new Data.CpcaField8(),
                                                     new Data.CpcaList16(typeof(Data.CpcaUnsignedLong)),
                                                     new Data.CpcaList16(typeof(Data.CpcaUnsignedShort))
                                                 };

        /// <summary>
        /// 分割サイズ
        /// </summary>
        /// <value>分割サイズ</value>
        public ushort SeparationSize
        {
            get
            {
                return ((Data.CpcaUnsignedShort)this[SEPARATION_SIZE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedShort)this[SEPARATION_SIZE]).Value = value;
            }
        }

        /// <summary>
        /// オプションパラメータ種別
        /// </summary>
        /// <value>オプションパラメータ種別</value>
        public byte OptionalType
        {
            get
            {
                return ((Data.CpcaUnsignedByte)this[OPTIONAL_TYPE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedByte)this[OPTIONAL_TYPE]).Value = value;
            }
        }

        /// <summary>
        /// オプションパラメータ
        /// </summary>
        /// <value>オプションパラメータ</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Array Element Access")]
        public byte[] OptionalParameter
        {
            get
            {
                return ((Data.CpcaField8)this[OPTIONAL_PARAMETER]).Value;
            }
            set
            {
                ((Data.CpcaField8)this[OPTIONAL_PARAMETER]).Value = value;
            }
        }

        /// <summary>
        /// オブジェクト識別子リスト
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed")]
        public Data.CpcaValiableLengthList ObjectHandleList
        {
            get
            {
                // The getter returns the stored list itself, and AddObjectHandle and
                // AddAttributeId add to it in place.
                return (Data.CpcaValiableLengthList)this[OBJECT_LIST];
            }
        }

        /// <summary>
        /// 属性リスト
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed")]
        public Data.CpcaValiableLengthList AttributeList
        {
            get
            {
                return (Data.CpcaValiableLengthList)this[ATTRIBUTE_LIST];
            }
        }

        protected override IList<string> Names
        {
            get
            {
                return m_names;
            }
        }

        protected override IList<CpcaObject> Objects
        {
            get
            {
                return m_objects;
            }
        }
    }
}
