/*
 * Models the fixed 20-byte header that begins every CPCA packet: nine fields of 2, 1, 1, 2, 2, 2,
 * 4, 4 and 2 bytes, each held as a typed CPCA object and reached by name through the inherited
 * indexer. Typed properties read and write those objects, and the single flag byte is split into
 * four bit flags. During decoding, the handler registered for the signature name throws
 * InvalidDataException when the signature is not CPCA_SIGNATURE. CpcaPacket owns one instance and
 * forwards its header properties here, while CpcaPacketFactory decodes a standalone one just to
 * learn the operation id.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Packet
{
	internal class CpcaHeader : CpcaStructure
	{
		#region definitions
		internal const string SIGNATURE			= "signature";
		internal const string VERSION			= "version";
		internal const string FLAG				= "flag";
		internal const string OPERATION_ID		= "operationId";
		internal const string BLOCK_NUMBER		= "blockNumber";
		internal const string DATA_LENGTH		= "dataLength";
		internal const string USER_ID			= "userId";
		internal const string PASSWORD			= "password";
		internal const string STATUS_CODE		= "statusCode";

		/// <summary>
		/// Each name is at the same index as the field it labels in m_objects.
		/// </summary>
		private static readonly string [] m_names = 
			{
				SIGNATURE,
				VERSION,
				FLAG,
				OPERATION_ID,
				BLOCK_NUMBER,
				DATA_LENGTH,
				USER_ID,
				PASSWORD,
				STATUS_CODE,
			};

		/// <summary>
		/// Bit masks within the flag byte. FLAG_REPLY | FLAG_CONTINUE is 0x03, the exact value
		/// CpcaPacket compares against when scanning streamed replies.
		/// </summary>
		internal const byte FLAG_REPLY			= 0x01;
		internal const byte FLAG_CONTINUE		= 0x02;
		internal const byte FLAG_REQUEST_REPLY	= 0x04;
		internal const byte FLAG_MULTI_CHANNEL  = 0x8;
		#endregion definitions

		#region CPCA data

		/// <summary>
		/// Per-instance field objects in wire order. Their sizes add up to 20 bytes, matching
		/// CpcaPacket.CPCA_HEADER_SIZE (0x14). Signature and version start with their defaults, and
		/// the others use their types' parameterless constructors.
		/// </summary>
		private CpcaObject [] m_objects = 
			{
				new CpcaUnsignedShort(CpcaPacket.CPCA_SIGNATURE),	// signature	2
				new CpcaUnsignedByte(CpcaPacket.CPCA_DEFAULT_VERSION),//version	1
				new CpcaUnsignedByte(),					// flag			1
				new CpcaUnsignedShort(),				// operationId	2
				new CpcaUnsignedShort(),				// blockNumber	2
				new CpcaUnsignedShort(),				// dataLength	2
				new CpcaUnsignedLong(),					// userId		4
				new CpcaUnsignedLong(),					// password		4
				new CpcaUnsignedShort(),				// statusCode	2
			};
		#endregion
		#region decode

		/// <summary>
		/// Static and shared by every header; only the signature field has a handler.
		/// </summary>
		private static Dictionary<string, MemberDecodedHandler> m_handlers = InitHandlers();

		private static Dictionary<string, MemberDecodedHandler> InitHandlers()
		{
			return new Dictionary<string, MemberDecodedHandler>()
			{
				{SIGNATURE, new MemberDecodedHandler(signatureDecodeHandler)},
			};
		}

		/// <summary>
		/// Throws InvalidDataException when the decoded signature is not 0xCDCA, so a foreign
		/// buffer fails at the header instead of yielding garbage fields.
		/// </summary>
		private static void signatureDecodeHandler(CpcaObject i_object, string i_name)
		{
			if (SIGNATURE == i_name)
			{
                CpcaHeader theObject = (CpcaHeader)i_object;
				if (CpcaPacket.CPCA_SIGNATURE != ((CpcaUnsignedShort)theObject[SIGNATURE]).Value)
				{
					throw new InvalidDataException();
				}
			}
		}
		#endregion decode

		#region constructor

		public CpcaHeader()
		{

		}

		#endregion constructor

		#region properties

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

        protected override IDictionary<string, MemberDecodedHandler> DecodeHandlers
		{
			get
			{
				return m_handlers;
			}
		}

		public UInt16 OperationId
        {
			set
			{
				((CpcaUnsignedShort)this[OPERATION_ID]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedShort)this[OPERATION_ID]).Value;
			}
		}

		public UInt16 BlockNumber
		{
			set
			{
				((CpcaUnsignedShort)this[BLOCK_NUMBER]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedShort)this[BLOCK_NUMBER]).Value;
			}
		}

        /// <summary>
        /// CpcaPacket.Encode overwrites this from the encoded data size before the header is
        /// encoded.
        /// </summary>
        internal UInt16 DataLength
		{
			set
			{
				((CpcaUnsignedShort)this[DATA_LENGTH]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedShort)this[DATA_LENGTH]).Value;
			}
		}

		public UInt32 UserId
		{
			set
			{
				((CpcaUnsignedLong)this[USER_ID]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedLong)this[USER_ID]).Value;
			}
		}

		public UInt32 Password
		{
			set
			{
				((CpcaUnsignedLong)this[PASSWORD]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedLong)this[PASSWORD]).Value;
			}
		}

        internal UInt16 StatusCode
		{
			set
			{
				((CpcaUnsignedShort)this[STATUS_CODE]).Value = value;
			}
			get
			{
				return ((CpcaUnsignedShort)this[STATUS_CODE]).Value;
			}
		}

        /// <summary>
        /// The channel number is the high byte of the status code. Setting 5 stores 0x0500,
        /// replacing any low byte with zero; reading 0x0501 yields 5.
        /// </summary>
        internal Byte ChannelNumber
		{
			set
			{
				StatusCode = (ushort)(value << 8);
			}
			get
			{
				return (byte)(StatusCode >> 8);
			}
		}

		public bool FlagReply
		{
			set
			{
				setFlag(FLAG_REPLY, value);
			}
			get
			{
				return getFlag(FLAG_REPLY);
			}
		}

		public bool FlagContinue
		{
			set
			{
				setFlag(FLAG_CONTINUE, value);
			}
			get
			{
				return getFlag(FLAG_CONTINUE);
			}
		}

		public bool FlagRequestReply
		{
			set
			{
				setFlag(FLAG_REQUEST_REPLY, value);
			}
			get
			{
				return getFlag(FLAG_REQUEST_REPLY);
			}
		}

		public bool FlagMultiChannel
		{
			set
			{
				setFlag(FLAG_MULTI_CHANNEL, value);
			}
			get
			{
				return getFlag(FLAG_MULTI_CHANNEL);
			}
		}

        #endregion properties

        /// <summary>
        /// Sets the mask bits with OR, or clears them with AND of the complement, leaving other
        /// flag bits as they were. For example, clearing 0x02 from 0x03 leaves 0x01.
        /// </summary>
        private void setFlag(byte i_flag, bool i_value)
        {
            if (i_value)
            {
                ((CpcaUnsignedByte)this[FLAG]).Value |= i_flag;
            }
            else
            {
                ((CpcaUnsignedByte)this[FLAG]).Value &= (byte)~i_flag;
            }
        }

		/// <summary>
		/// True only when every bit in the mask is set; with the single-bit masks used here, this
		/// is a plain bit test.
		/// </summary>
		private bool getFlag(byte i_flag)
		{
			if ((((CpcaUnsignedByte)this[FLAG]).Value & i_flag) != i_flag)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
