/*
 * Builds and reads packets for list operations whose replies can arrive in several parts.
 * CpcaAbsOpContinuable runs the multi-part exchange: it calls GetUdpResponse on one request
 * object, keeps each reply, and while a reply's status code is 29 or 4 it switches that request to
 * continuation mode 3 with the reply's ContinuationId and asks again. CpcaAbsOpList adds an object
 * handle, an attribute ID and a map from attribute ID to attribute class. Every send path first
 * checks that the map contains the current AttributeId. OnBeforeDecode copies the map into each
 * received reply, so CpcaListRxData can choose the attribute class once it has decoded the
 * AttributeId field. The data-part classes reach their fields by name through the Names and
 * Objects lists a concrete layout supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// リスト形式オペレーションコードベースクラス
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Compatibility")]
    public abstract class CpcaAbsOpList : CpcaAbsOpContinuable
    {
        #region methods

        /// <summary>
        /// UDPにてレスポンスを取得（連続取得）
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_target">送信先IPアドレス</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        public override IList<CpcaAbsOpContinuable> GetUdpResponses(IDictionary<ushort, Type> i_dictionary, IPAddress i_target)
        {
            // The check comes before StartIndex is touched, so a request whose map lacks its
            // AttributeId throws InvalidOperationException and keeps its StartIndex.
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            // Every multi-part fetch starts at element 0 and never continues from an earlier run's
            // offset. The base IPAddress overload opens a socket and makes a virtual call to
            // GetUdpResponses(dictionary, client). That call lands in the UdpClient override
            // below, so the check and the reset run a second time.
            StartIndex = 0;
            return base.GetUdpResponses(i_dictionary, i_target);
        }

        /// <summary>
        /// UDPソケットにてレスポンスを取得（連続取得）
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_client">UDPクライアントソケット</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "Reviewed")]
        public override IList<CpcaAbsOpContinuable> GetUdpResponses(IDictionary<ushort, Type> i_dictionary, UdpClient i_client)
        {
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            // The reset is repeated here for callers that pass their own socket and skip the
            // IPAddress overload.
            StartIndex = 0;
            return base.GetUdpResponses(i_dictionary, i_client);
        }

        /// <summary>
        /// UDPにてレスポンスを取得
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_target">送信先IPアドレス</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        public override Packet.CpcaPacket GetUdpResponse(IDictionary<ushort, Type> i_dictionary, IPAddress i_target)
        {
            // The single-reply UDP and TCP paths make the same map check, but they leave
            // StartIndex as the caller set it.
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            return base.GetUdpResponse(i_dictionary, i_target);
        }

        /// <summary>
        /// UDPソケットにてレスポンスを取得
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_client">UDPクライアントソケット</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "Reviewed")]
        public override Packet.CpcaPacket GetUdpResponse(IDictionary<ushort, Type> i_dictionary, UdpClient i_client)
        {
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            return base.GetUdpResponse(i_dictionary, i_client);
        }

        /// <summary>
        /// TCPにてレスポンスを取得（属性情報取得不可）
        /// 目的のレスポンスが来るまで戻らないため、属性値応答に対して使用すると永久に戻らない可能性があることに注意
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_target">送信先IPアドレス</param>
        /// <param name="i_trail">トレイルなし 継続IDなしのオペコードを指定</param>
        /// <returns>レスポンス群配列</returns>
        /// <remarks>目的のレスポンスが来るまで戻らないため、属性値応答に対して使用すると永久に戻らない可能性があることに注意する</remarks>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        public override IList<Packet.CpcaPacket> GetTcpResponse(IDictionary<ushort, Type> i_dictionary, IPAddress i_target, params Packet.CpcaPacket[] i_trail)
        {
            // The TCP overloads only add the readiness check; they pass i_trail to the base
            // unchanged.
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            return base.GetTcpResponse(i_dictionary, i_target, i_trail);
        }

        /// <summary>
        /// TCPにてレスポンスを取得（属性情報取得不可）
        /// 目的のレスポンスが来るまで戻らないため、属性値応答に対して使用すると永久に戻らない可能性があることに注意
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_client">TCPクライアントソケット</param>
        /// <param name="i_trail">トレイルなし 継続IDなしのオペコードを指定</param>
        /// <returns>レスポンス群配列</returns>
        /// <remarks>目的のレスポンスが来るまで戻らないため、属性値応答に対して使用すると永久に戻らない可能性があることに注意する</remarks>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "Reviewed")]
        public override IList<Packet.CpcaPacket> GetTcpResponse(IDictionary<ushort, Type> i_dictionary, TcpClient i_client, params Packet.CpcaPacket[] i_trail)
        {
            if (!isReadyToSend())
            {
                throw new InvalidOperationException();
            }
            return base.GetTcpResponse(i_dictionary, i_client, i_trail);
        }

        #endregion

        #region properties

        /// <summary>
        /// オブジェクト識別子
        /// </summary>
        public uint ObjectHandle
        {
            get
            {
                // The getter and setter use the request layout when TxRx is REQUEST and
                // CpcaListRxData in every other case. A data part of any other type throws
                // InvalidCastException.
                return (Direction.REQUEST == TxRx) ? ((CpcaAbsStructListTxData)Data).ObjectHandle
                                              : ((CpcaListRxData)Data).ObjectHandle;
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaAbsStructListTxData)Data).ObjectHandle   = value;
                }
                else
                {
                    ((CpcaListRxData)Data).ObjectHandle = value;
                }
            }
        }

        /// <summary>
        /// 属性識別子
        /// </summary>
        public ushort AttributeId
        {
            get
            {
                // isReadyToSend reads this on a request, so set AttributeId and AttributeMap
                // before any Get*Response call.
                return (Direction.REQUEST == TxRx) ? ((CpcaAbsStructListTxData)Data).AttributeId
                                              : ((CpcaListRxData)Data).AttributeId;
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaAbsStructListTxData)Data).AttributeId   = value;
                }
                else
                {
                    ((CpcaListRxData)Data).AttributeId = value;
                }
            }
        }

        /// <summary>
        /// 属性情報
        /// </summary>
        /// <exception cref="InvalidOperationException">送信パケットのとき</exception>
        public virtual Attribute.CpcaAttribute Attribute
        {
            get
            {
                // Only replies carry attribute data; on a request both the getter and the setter
                // throw.
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaListRxData)Data).Attribute;
            }
            set
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaListRxData)Data).Attribute = value;
            }
        }

        /// <summary>
        /// データフォーマットを取得するためのマップ
        /// </summary>
        /// <value>
        /// データフォーマットを取得するためのマップ
        /// レスポンス時の属性情報変換に必要
        /// </value>
        public IDictionary<ushort, Type> AttributeMap
        {
            // Only subclasses read the map back, as CpcaGetListElement.SetPacketMode does.
            protected get
            {
                return m_attributeMap;
            }
            set
            {
                // The packet keeps the map for isReadyToSend and OnBeforeDecode. On a reply it is
                // also pushed into CpcaListRxData, whose decode handler needs it. OnBeforeDecode
                // calls this setter on each received reply before decoding, which is how the reply
                // gets the map. On a request nothing is written into the data part.
                m_attributeMap = value;
                if (Direction.RESPONSE == TxRx)
                {
                    ((CpcaListRxData)Data).AttributeMap = value;
                }
            }
        }

        /// <summary>
        /// リスト16フラグ
        /// </summary>
        /// <value>リスト16フラグ</value>
        public bool IsList16
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// 内部パケットフォーマット生成用辞書配列
        /// </summary>
        private IDictionary<ushort, Type> m_attributeMap;

        /// <summary>
        /// 受信デコード前イベント
        /// </summary>
        /// <param name="i_rxPacket">受信パケットオブジェクト</param>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods")]
        protected override void OnBeforeDecode(Packet.CpcaPacket i_rxPacket)
        {
            ((CpcaAbsOpList)i_rxPacket).AttributeMap = m_attributeMap;
        }

        /// <summary>
        /// オペコードの送信準備ができているかどうか
        /// </summary>
        /// <returns>オペコードの送信準備ができているかどうか</returns>
        private bool isReadyToSend()
        {
            // Returns true only when a map is set and contains the current AttributeId. For
            // example, with the map {5→T}, AttributeId 5 gives true. AttributeId 7, or a null map,
            // gives false, and the calling method then throws InvalidOperationException.
            return (null != m_attributeMap)
                    && m_attributeMap.ContainsKey(AttributeId);
        }
    }

    /// <summary>
    /// リスト形式オペレーションコード送信データ部抽象クラス
    /// </summary>
    public abstract class CpcaAbsStructListTxData : CpcaAbsStructContinuableTxData
    {
        /// <summary>
        /// オブジェクト識別子
        /// </summary>
        public const string OBJECT_HANDLE = "ObjectHandle";

        /// <summary>
        /// 属性識別子
        /// </summary>
        public const string ATTRIBUTE_ID = "AttributeId";

        /// <summary>
        /// オブジェクト識別子
        /// </summary>
        /// <value>オブジェクト識別子</value>
        public uint ObjectHandle
        {
            get
            {
                // Fields are fetched by name. The concrete layout must hold a CpcaUnsignedLong
                // under "ObjectHandle" and a CpcaUnsignedShort under "AttributeId", or these casts
                // fail.
                return ((Data.CpcaUnsignedLong)this[OBJECT_HANDLE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value;
            }
        }

        /// <summary>
        /// 属性識別子
        /// </summary>
        /// <value>属性識別子</value>
        public ushort AttributeId
        {
            get
            {
                return ((Data.CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value = value;
            }
        }
    }

    /// <summary>
    /// リスト形式オペレーションコード受信データ部クラス
    /// </summary>
    public class CpcaListRxData : CpcaAbsStructContinuableRxData
    {
        /// <summary>
        /// オブジェクト識別子
        /// </summary>
        public const string OBJECT_HANDLE = "ObjectHandle";

        /// <summary>
        /// 属性識別子
        /// </summary>
        public const string ATTRIBUTE_ID = "AttributeId";

        /// <summary>
        /// 属性情報
        /// </summary>
        public const string ATTRIBUTES = "Attributes";

        /// <summary>
        /// 0固定項目フィールド名
        /// </summary>
        public const string ZERO_BYTE = "ZeroByte";

        /// <summary>
        /// フィールド情報
        /// </summary>
        private CpcaObject[] m_objects;

        /// <summary>
        /// 名前照会配列
        /// </summary>
        private static readonly string[] m_names = { "ContinuationId",
                                                       "ListChanged",
                                                       OBJECT_HANDLE,
                                                       ATTRIBUTE_ID,
                                                       "TotalCount",
                                                       "StartIndex",
                                                       ATTRIBUTES};

        /// <summary>
        /// デコードハンドラ対応表
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "Reviewed")]
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Reviewed")]
        private static IDictionary<string, MemberDecodedHandler> m_handlers = initHandlers();

        /// <summary>
        /// 属性情報
        /// </summary>
        private IDictionary<ushort, Type> m_attributeMap;

        /// <summary>
        /// インスタンスの生成
        /// </summary>
        public CpcaListRxData()
        {
            // Each slot matches m_names by position: ContinuationId is a ushort, ListChanged a
            // byte, ObjectHandle a CpcaUnsignedLong holding a uint, and AttributeId, TotalCount
            // and StartIndex are ushorts. Each instance gets fresh value objects. The last slot,
            // Attributes, starts null and only attributeIdDecodeHandler fills it.
            m_objects = new CpcaObject[]
                            {
                                new Data.CpcaUnsignedShort(),
                                new Data.CpcaUnsignedByte(),
                                new Data.CpcaUnsignedLong(),
                                new Data.CpcaUnsignedShort(),
                                new Data.CpcaUnsignedShort(),
                                new Data.CpcaUnsignedShort(),
                                null
                            };
        }

        /// <summary>
        /// オブジェクト識別子
        /// </summary>
        /// <value>オブジェクト識別子</value>
        public uint ObjectHandle
        {
            get
            {
                return ((Data.CpcaUnsignedLong)this[OBJECT_HANDLE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value;
            }
        }

        /// <summary>
        /// 属性識別子
        /// </summary>
        /// <value>属性識別子</value>
        public ushort AttributeId
        {
            get
            {
                return ((Data.CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value = value;
            }
        }

        /// <summary>
        /// 属性情報
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Attribute.CpcaAttribute Attribute
        {
            get
            {
                // If the decoded AttributeId was 0, the slot holds a CpcaUnsignedShort and this
                // cast throws InvalidCastException. Read it only for nonzero IDs.
                return (Attribute.CpcaAttribute)this[ATTRIBUTES];
            }
            set
            {
                this[ATTRIBUTES] = value;
            }
        }

        /// <summary>
        /// 属性情報
        /// </summary>
        public IDictionary<ushort, Type> AttributeMap
        {
            set
            {
                // The property is set-only. attributeIdDecodeHandler reads the map, so it must be
                // assigned before the AttributeId field is decoded.
                m_attributeMap = value;
            }
        }

        /// <summary>
        /// 名前照会配列
        /// </summary>
        protected override IList<string> Names
        {
            get
            {
                return m_names;
            }
        }

        /// <summary>
        /// フィールド情報
        /// </summary>
        protected override IList<CpcaObject> Objects
        {
            get
            {
                return m_objects;
            }
        }

        /// <summary>
        /// デコードハンドラ対応表
        /// </summary>
        protected override IDictionary<string, MemberDecodedHandler> DecodeHandlers
        {
            get
            {
                // The table is static and shared by every instance; its one entry ties the
                // AttributeId field to attributeIdDecodeHandler.
                return m_handlers;
            }
        }

        /// <summary>
        /// 属性識別子取得ハンドラ
        /// </summary>
        /// <param name="i_object">オブジェクト</param>
        /// <param name="i_name">フィールド名</param>
        /// <exception cref="System.IO.InvalidDataException">属性情報対応表に存在しない場合</exception>
        private static void attributeIdDecodeHandler(CpcaObject i_object, string i_name)
        {
            // The handler is static, so the instance being decoded arrives as i_object; anything
            // but a CpcaListRxData throws InvalidCastException.
            CpcaListRxData obj = (CpcaListRxData)i_object;
            // It still checks the field name, although the table registers it only for
            // AttributeId.
            if (ATTRIBUTE_ID == i_name)
            {
                // フォーマットを変更
                if (0 == obj.AttributeId)
                {
                    // AttributeId 0 puts a plain CpcaUnsignedShort into the Attributes slot and
                    // needs no map entry.
                    obj.Members[ATTRIBUTES] = new Data.CpcaUnsignedShort();
                }
                else
                {
                    // A nonzero ID with no map, or an ID the map lacks, stops decoding with
                    // InvalidDataException and does not leave the slot null.
                    if (null == obj.m_attributeMap || !obj.m_attributeMap.ContainsKey(obj.AttributeId))
                    {
                        throw new InvalidDataException();
                    }
                    // Creates the mapped type through its parameterless constructor. The type must
                    // derive from CpcaAttribute and its Data must be a CpcaList, or the casts
                    // throw. Its list gets IsForListOpe set before it goes into the slot. For
                    // example, the map {16→T} with a decoded AttributeId of 16 installs a new T.
                    Attribute.CpcaAttribute attribute = (Attribute.CpcaAttribute)Activator.CreateInstance(obj.m_attributeMap[obj.AttributeId]);
                    ((Data.CpcaList)attribute.Data).IsForListOpe = true;
                    obj.Members[ATTRIBUTES] = attribute;
                }
            }
        }

        /// <summary>
        /// ハンドラ対応表生成
        /// </summary>
        /// <returns>ハンドラ対応表</returns>
        [SuppressMessage("Microsoft.Design","CA1006:DoNotNestGenericTypesInMemberSignatures")]
        private static IDictionary<string, MemberDecodedHandler> initHandlers()
        {
            // The table is built once by the static initializer.
            return new Dictionary<string, MemberDecodedHandler>()
            {
                { ATTRIBUTE_ID, attributeIdDecodeHandler }
            };
        }
    }

    /// <summary>
    /// 継続取得オペレーションコード抽象クラス
    /// </summary>
    public abstract class CpcaAbsOpContinuable : Packet.CpcaPacket
    {
        #region methods

        /// <summary>
        /// UDPにてレスポンスを取得（連続取得）
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_target">送信先IPアドレス</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public virtual IList<CpcaAbsOpContinuable> GetUdpResponses(IDictionary<ushort, Type> i_dictionary, IPAddress i_target)
        {
            // The socket is disposed once the whole multi-part exchange ends, also when an
            // exception escapes. The inner call is virtual, so an override such as CpcaAbsOpList's
            // runs.
            using (UdpClient client = BindByUdp(i_target))
            {
                return GetUdpResponses(i_dictionary, client);
            }
        }

        /// <summary>
        /// UDPソケットにてレスポンスを取得（連続取得）
        /// </summary>
        /// <param name="i_dictionary">属性値オブジェクト対応表</param>
        /// <param name="i_client">送信先UDPクライアントソケット</param>
        /// <returns>属性情報 フォーマットは送信する属性と、送信する属性により変わる 送信する属性に対応する属性情報のみが格納されている</returns>
        /// <exception cref="InvalidOperationException">属性識別子未設定 もしくは、パケットが送信パケットでないとき</exception>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public virtual IList<CpcaAbsOpContinuable> GetUdpResponses(IDictionary<ushort, Type> i_dictionary, UdpClient i_client)
        {
            // Replies are kept in arrival order. The list is empty if the first GetUdpResponse
            // returns null.
            List<CpcaAbsOpContinuable> list = new List<CpcaAbsOpContinuable>();

            // The first request goes out with mode 1 and ContinuationId 0. Both setters throw
            // InvalidOperationException unless this packet is a request.
            ContinuationMode = 1;
            ContinuationId = 0;

            CpcaAbsOpContinuable response;
            do
            {
                // Each pass sends this same request object, so whatever the branch below changes
                // is what the next pass carries. A reply that is not a CpcaAbsOpContinuable throws
                // InvalidCastException.
                response = (CpcaAbsOpContinuable)GetUdpResponse(i_dictionary, i_client);
                if (null == response)
                {
                    // A null reply ends the loop, and the replies gathered so far are returned.
                    break;
                }
                list.Add(response);
                // 継続
                if (29 == response.StatusCode || 4 == response.StatusCode)
                {
                    // Status 29 or 4 keeps the loop going, and the reply's ContinuationId is
                    // echoed in mode 3. For example, replies with status 29, 29 and then any other
                    // code give three passes in modes 1, 3 and 3, and a list of three replies.
                    ContinuationMode = 3;
                    ContinuationId = response.ContinuationId;
                }
            } while (29 == response.StatusCode || 4 == response.StatusCode);
            
            // After a multi-part run the request stays in mode 3 with the last ContinuationId;
            // reusing it is fine because the top of the method resets both.
            return list;
        }

        #endregion

        #region properties

        /// <summary>
        /// 継続ID
        /// </summary>
        /// <value>継続ID</value>
        public ushort ContinuationId
        {
            get
            {
                return (Direction.REQUEST == TxRx) ? ((CpcaAbsStructContinuableTxData)Data).ContinuationId
                                              : ((CpcaAbsStructContinuableRxData)Data).ContinuationId;
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaAbsStructContinuableTxData)Data).ContinuationId = value;
                }
                else
                {
                    ((CpcaAbsStructContinuableRxData)Data).ContinuationId = value;
                }
            }
        }

        /// <summary>
        /// 開始位置
        /// </summary>
        /// <value>開始位置</value>
        public ushort StartIndex
        {
            get
            {
                return (Direction.REQUEST == TxRx) ? ((CpcaAbsStructContinuableTxData)Data).StartIndex
                                              : ((CpcaAbsStructContinuableRxData)Data).StartIndex;
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaAbsStructContinuableTxData)Data).StartIndex = value;
                }
                else
                {
                    ((CpcaAbsStructContinuableRxData)Data).StartIndex = value;
                }
            }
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
                // Only requests carry SeparationSize and ContinuationMode; on a reply these throw
                // InvalidOperationException.
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaAbsStructContinuableTxData)Data).SeparationSize;
            }
            set
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                ((CpcaAbsStructContinuableTxData)Data).SeparationSize = value;
            }
        }

        /// <summary>
        /// 継続モード
        /// </summary>
        /// <value>継続モード</value>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        public byte ContinuationMode
        {
            get
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaAbsStructContinuableTxData)Data).ContinuationMode;
            }
            set
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                ((CpcaAbsStructContinuableTxData)Data).ContinuationMode = value;
            }
        }

        /// <summary>
        /// リスト変更
        /// </summary>
        /// <value>リスト変更</value>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Message Layer Definition")]
        public byte ListChanged
        {
            get
            {
                // Only replies carry ListChanged and TotalCount; on a request these throw
                // InvalidOperationException.
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaAbsStructContinuableRxData)Data).ListChanged;
            }
            set
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }

                ((CpcaAbsStructContinuableRxData)Data).ListChanged = value;
            }
        }

        /// <summary>
        /// オブジェクト総数(要素カウント)
        /// </summary>
        /// <value>オブジェクト総数(要素カウント)</value>
        /// <exception cref="InvalidOperationException">受信パケットではないとき</exception>
        public ushort TotalCount
        {
            get
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaAbsStructContinuableRxData)Data).TotalCount;
            }
            set
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAbsStructContinuableRxData)Data).TotalCount = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// 継続取得オペレーションコード送信データ部抽象クラス
    /// </summary>
    public abstract class CpcaAbsStructContinuableTxData : Data.CpcaStructure
    {
        /// <summary>
        /// 継続ID
        /// </summary>
        public const string CONTINUATION_ID = "ContinuationId";

        /// <summary>
        /// 分割サイズ
        /// </summary>
        public const string SEPARATION_SIZE = "SeparationSize";

        /// <summary>
        /// 継続モード
        /// </summary>
        public const string CONTINUATION_MODE = "ContinuationMode";
 
        /// <summary>
        /// 開始位置
        /// </summary>
        public const string START_INDEX = "StartIndex";

        /// <summary>
        /// 継続ID
        /// </summary>
        /// <value>継続ID</value>
        public ushort ContinuationId
        {
            get
            {
                // A concrete layout must define CpcaUnsignedShort fields named ContinuationId,
                // SeparationSize and StartIndex and a CpcaUnsignedByte named ContinuationMode, or
                // these casts fail.
                return ((Data.CpcaUnsignedShort)this[CONTINUATION_ID]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedShort)this[CONTINUATION_ID]).Value = value;
            }
        }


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
        /// 継続モード
        /// </summary>
        /// <value>継続モード</value>
        public byte ContinuationMode
        {
            get
            {
                return ((Data.CpcaUnsignedByte)this[CONTINUATION_MODE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedByte)this[CONTINUATION_MODE]).Value = value;
            }
        }

        /// <summary>
        /// 開始位置
        /// </summary>
        /// <value>開始位置</value>
        public ushort StartIndex
        {
            get
            {
                return ((Data.CpcaUnsignedShort)this[START_INDEX]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedShort)this[START_INDEX]).Value = value;
            }
        }
    }
}
