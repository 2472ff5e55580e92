/*
 * Defines the list-element request with operation ID 103, a concrete CpcaAbsOpList, so it inherits
 * the multi-part fetch, the map check and the reply decoding. SetPacketMode installs
 * CpcaGetListElementTxData for requests and CpcaListRxData for every other direction, and hands
 * the reply its attribute map. The request layout adds an optional-parameter type byte and buffer
 * to the continuation and list fields that its base classes look up by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// リスト要素取得オペコードクラス
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Get")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Message Layer Definition")]
    public class CpcaGetListElement : CpcaAbsOpList
    {
        public const ushort ID = 103;

        public CpcaGetListElement() : base()
        {
            // Only the operation ID and the request/reply flag are set here; the data layout comes
            // from SetPacketMode.
            OperationId = ID;
            FlagRequestReply = true;
        }

        /// <summary>
        /// オプションパラメータ種別
        /// </summary>
        /// <value>オプションパラメータ種別</value>
        public byte OptionalParameterType
        {
            get
            {
                // Request-only, like OptionalParameter below; on any other direction both throw
                // InvalidOperationException.
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaGetListElementTxData)Data).OptionalParameterType;
            }
            set
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                ((CpcaGetListElementTxData)Data).OptionalParameterType = value;
            }
        }

        /// <summary>
        /// オプションパラメータ
        /// </summary>
        /// <value>オプションパラメータ</value>
        /// <exception cref="InvalidOperationException">送信パケットではないとき</exception>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Array Element Access")]
        public byte[] OptionalParameter
        {
            get
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                return ((CpcaGetListElementTxData)Data).OptionalParameter;
            }
            set
            {
                if (Direction.REQUEST != TxRx)
                {
                    throw new InvalidOperationException();
                }

                ((CpcaGetListElementTxData)Data).OptionalParameter = value;
            }
        }

        /// <summary>
        /// オペコードのデータ部クラスの選択
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override void SetPacketMode()
        {
            // Only RESPONSE gets the reply layout; every other direction gets the request layout.
            Data = Direction.RESPONSE == TxRx ? new CpcaListRxData() as CpcaObject
                                        : new CpcaGetListElementTxData() as CpcaObject;

            // Copies the map this packet holds at this moment. A later AttributeMap assignment on
            // the reply, such as the one made by OnBeforeDecode, replaces it.
            if (Direction.REQUEST != TxRx)
            {
                ((CpcaListRxData)Data).AttributeMap = AttributeMap;
            }
        }
    }

    /// <summary>
    /// 送信データフォーマット
    /// </summary>
    public class CpcaGetListElementTxData : CpcaAbsStructListTxData
    {
        /// <summary>
        /// These strings must match entries in m_names, because the accessors find fields by name.
        /// By position the layout is: ContinuationId ushort, SeparationSize ushort,
        /// ContinuationMode byte, OpParameterType byte, OpParameter CpcaField8, ObjectHandle
        /// CpcaUnsignedLong, AttributeId ushort, StartIndex ushort. Every name and type the base
        /// classes ask for is present, so their casts hold.
        /// </summary>
        public const string OPTIONAL_PARAMETER_TYPE = "OpParameterType";
        public const string OPTIONAL_PARAMETER = "OpParameter";

        /// <summary>
        /// 名称配列
        /// </summary>
        private static readonly string[] m_names = { "ContinuationId",
                                                       "SeparationSize",
                                                       "ContinuationMode",
                                                       "OpParameterType",
                                                       "OpParameter",
                                                       "ObjectHandle",
                                                       "AttributeId",
                                                       "StartIndex" };

        /// <summary>
        /// オブジェクト配列
        /// </summary>
        private CpcaObject[] m_objects = {
                                                     new Data.CpcaUnsignedShort(),
                                                     new Data.CpcaUnsignedShort(),
                                                     new Data.CpcaUnsignedByte(),
                                                     new Data.CpcaUnsignedByte(),
                                                     new Data.CpcaField8(),
                                                     new Data.CpcaUnsignedLong(),
                                                     new Data.CpcaUnsignedShort(),
                                                     new Data.CpcaUnsignedShort()
                                                };

        /// <summary>
        /// オプションパラメータ種別
        /// </summary>
        /// <value>オプションパラメータ種別</value>
        public byte OptionalParameterType
        {
            get
            {
                return ((Data.CpcaUnsignedByte)this[OPTIONAL_PARAMETER_TYPE]).Value;
            }
            set
            {
                ((Data.CpcaUnsignedByte)this[OPTIONAL_PARAMETER_TYPE]).Value = value;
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
        /// 名称配列
        /// </summary>
        protected override IList<string> Names
        {
            get
            {
                // Names and Objects must stay aligned by index; renaming or reordering one without
                // the other breaks the casts in every accessor.
                return m_names;
            }
        }

        /// <summary>
        /// オブジェクト配列
        /// </summary>
        protected override IList<CpcaObject> Objects
        {
            get
            {
                return m_objects;
            }
        }
    }
}
