using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Packet;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Notify packet.
    /// </summary>
    public class CpcaNotify : CpcaPacket
    {
        /// <summary>
        /// OperationID for this packet.
        /// </summary>
        public const ushort ID = 0x0a;

        /// <summary>
        /// The structure is kept in a field so the accessors below read it directly instead of
        /// casting Data.
        /// </summary>
        private CpcaNotifyRxData m_data = new CpcaNotifyRxData();

        /// <summary>
        /// Constructor.
        /// </summary>
        public CpcaNotify()
            : base()
        {
            // The direction is fixed to RX here, and SetPacketMode does nothing, so Data stays
            // this m_data instance.
            this.OperationId = ID;
            this.FlagRequestReply = true;
            this.TxRx = Direction.RESPONSE;
            this.Data = this.m_data;
        }

        /// <summary>
        /// Returns the dictionary object registered with a received event.
        /// </summary>
        /// <param name="i_map">Attribute class correspond to Attribute ID</param>
        /// <param name="i_dictionary">A dictionary storing Attribute ID and Attribute</param>
        /// <returns>A dictionary storing Attribute ID and Attribute</returns>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(
            IDictionary<ushort, Type> i_map
            , IDictionary<ushort, CpcaAttribute> i_dictionary
            )
        {
            return this.EventInformationList.ToDictionary(i_map, i_dictionary);
        }

        /// <summary>
        /// Registers a received event with a dictionary object.
        /// </summary>
        /// <param name="i_map">Attribute class correspond to Attribute ID</param>
        /// <returns>A dictionary storing Attribute ID and Attribute</returns>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(
            IDictionary<ushort, Type> i_map
            )
        {
            // This overload has no existing dictionary to fill, so null is passed for
            // i_dictionary.
            return ToDictionary(i_map, null);
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void SetPacketMode()
        {
            //DO NOTHING
        }

        #region Public property

        /// <summary>
        /// Returns List of EventInformation.
        /// </summary>
        public CpcaAbsStructEventInformationList EventInformationList
        {
            get
            {
                // If Data were reassigned, these accessors would still read m_data, not the new
                // object.
                return this.m_data.EventInformationList;
            }
        }

        /// <summary>
        /// Number of EventInformation
        /// </summary>
        public int Count
        {
            get
            {
                // This counts the entries in the event information list, which need not equal the
                // number of attributes in a dictionary built from it.
                return this.EventInformationList.Count;
            }
        }

        /// <summary>
        /// Object handle
        /// </summary>
        public uint ObjectHandle
        {
            get
            {
                return this.m_data.ObjectHandle;
            }
            set
            {
                this.m_data.ObjectHandle = value;
            }
        }

        #endregion

    }
}
