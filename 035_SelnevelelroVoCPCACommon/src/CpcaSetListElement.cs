/*
 * Builds and reads the SetListElement operation (ID 0x6A), whose body differs by direction.
 * SetPacketMode installs CpcaSetListElementRxData for a response and CpcaSetListElementTxData
 * otherwise, and every property checks TxRx to cast Data to the matching type. Request-only
 * members (Attribute, AttributeData, HandlingMode and the optional parameter pair) throw
 * InvalidOperationException on a response. Index, which reports the rejected attribute, throws on
 * anything else, while ObjectHandle and AttributeId work both ways. The casts hold only while Data
 * is the object SetPacketMode built for the current TxRx; otherwise they raise
 * InvalidCastException.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Packet;
using Selnevel.elroVo.CPCA.Common;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// SetListElement command.
    /// </summary>
    public class CpcaSetListElement : CpcaPacket
    {
        /// <summary>
        /// OperationID for this packet.
        /// </summary>
        public const UInt16 ID = 0x6A;

        /// <summary>
        /// Constructor
        /// </summary>
        public CpcaSetListElement()
            : base()
        {
            // This constructor sets no Data; SetPacketMode supplies the body according to TxRx.
            this.OperationId = ID;
            this.FlagRequestReply = true;
        }

        /// <summary>
        /// Object handle.
        /// </summary>
        public UInt32 ObjectHandle
        {
            get 
            {
                // Both body types carry an ObjectHandle, so this branch only picks the cast for
                // the body type now held in Data.
                if (Direction.RESPONSE == this.TxRx)
                {
                    return ((CpcaSetListElementRxData)this.Data).ObjectHandle;
                }
                else
                {
                    return ((CpcaSetListElementTxData)this.Data).ObjectHandle;
                }
            }
            set 
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    ((CpcaSetListElementRxData)this.Data).ObjectHandle = value;                    
                }
                else
                {
                    ((CpcaSetListElementTxData)this.Data).ObjectHandle = value;
                }
            }
        }

        /// <summary>
        /// Attribute ID.
        /// </summary>
        public UInt16 AttributeId
        {
            get 
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    return ((CpcaSetListElementRxData)this.Data).AttributeId;
                }
                else
                {
                    return ((CpcaSetListElementTxData)this.Data).AttributeId;
                }
            }
            set
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    ((CpcaSetListElementRxData)this.Data).AttributeId = value;
                }
                else
                {
                    ((CpcaSetListElementTxData)this.Data).AttributeId = value;
                }
            }
        }

        /// <summary>
        /// Attribute.
        /// </summary>
        public CpcaAttribute Attribute
        {
            // On a request, the Tx body copies the attribute's ID, marks its Data as a list
            // operation, and stores the encoded bytes; that Data must be a CpcaList or the cast
            // fails.
            set
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    // A response body has no attribute data, so setting an attribute is refused.
                    throw new InvalidOperationException();
                }
                ((CpcaSetListElementTxData)this.Data).Attribute = value;
            }
        }

        /// <summary>
        /// Attribute data.
        /// </summary>
        public Byte[] AttributeData
        {
            get
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                // Returns the encoded bytes held in the Tx body's attribute data slot, for example
                // the ones stored by the Attribute setter.
                return ((CpcaSetListElementTxData)this.Data).AttributeData;
            }
        }

        /// <summary>
        /// Handling mode.
        /// </summary>
        public Byte HandlingMode
        {
            get
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaSetListElementTxData)this.Data).HandlingMode;
            }
            set
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaSetListElementTxData)this.Data).HandlingMode = value;
            }
        }

        /// <summary>
        /// Optional parameter type.
        /// </summary>
        public Byte OptionalParameterType
        {
            get
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaSetListElementTxData)this.Data).OptionalParameterType;
            }
            set
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaSetListElementTxData)this.Data).OptionalParameterType = value;
            }
        }

        /// <summary>
        /// Optional parameter.
        /// </summary>
        public Byte[] OptionalParameter
        {
            get
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaSetListElementTxData)this.Data).OptionalParameter;
            }
            set
            {
                if (Direction.RESPONSE == this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaSetListElementTxData)this.Data).OptionalParameter = value;
            }
        }

        /// <summary>
        /// Index of rejected Attribute.
        /// </summary>
        public UInt16 Index
        {
            get
            {
                // The check is inverted here: Index exists only in the response body, where it
                // gives the position of the attribute the device rejected.
                if (Direction.RESPONSE != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaSetListElementRxData)this.Data).Index;
            }
            set
            {
                if (Direction.RESPONSE != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaSetListElementRxData)this.Data).Index = value;
            }
        }

        /// <summary>
        /// Set Packet mode.
        /// </summary>
        protected override void SetPacketMode()
        {
            CpcaObject data;
            // Each call builds a new, empty body, so values set through the properties before a
            // call are dropped; fill fields only after the body for the current direction is in
            // place.
            if (Direction.RESPONSE == this.TxRx)
            {
                data = new CpcaSetListElementRxData();
            }
            else
            {
                data = new CpcaSetListElementTxData();
            }
            // Replacing Data here is what makes the casts in the properties valid for the current
            // TxRx.
            this.Data = data;
        }
    }
}
