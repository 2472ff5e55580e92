/*
 * Builds a Get2 request (operation 0x0066) that names object handles and attribute IDs, and reads
 * the response as a list of records, one per object, each holding attribute information. The
 * packet's direction decides the data layout: SetPacketMode installs CpcaGet2TxData for requests
 * and CpcaStructGet2RxData otherwise. Every request-only or response-only member throws
 * InvalidOperationException when called in the other direction. ToDictionary hands decoding to the
 * received data, passing on the map from attribute ID to Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet.BTO;

namespace Selnevel.elroVo.CPCA.Common.Packet
{
	public class CpcaGet2 : CpcaPacket
	{
		/// <summary>
		/// new hides the inherited ID, so code reading ID through the base type sees the base
		/// constant, not 0x0066.
		/// </summary>
		public new const UInt16 ID = 0x0066;

		/// <summary>
		/// The OptionalType setter throws unless TxRx is REQUEST, so construction succeeds only if
		/// the packet is already in request mode with CpcaGet2TxData as its data. Choosing NONE
		/// also stores an empty optional parameter.
		/// </summary>
		public CpcaGet2()
		{
			this.OptionalType = CpcaID.OptionalParameterType.NONE;
			this.OperationId = ID;
			this.FlagRequestReply = true;
		}

		/// <summary>
		/// Each call appends one handle to the request's list, and duplicates are not filtered.
		/// </summary>
		public void AddObjectHandle( UInt32 i_handle )
		{
			if ( Direction.REQUEST != this.TxRx ) {
				throw new InvalidOperationException();
			}

			( (CpcaGet2TxData)this.Data ).ObjectHandleList.Add( new CpcaUnsignedLong( i_handle ) );
		}

		public void AddAttributeId( UInt16 i_attributeId )
		{
			if ( Direction.REQUEST != this.TxRx ) {
				throw new InvalidOperationException();
			}

			( (CpcaGet2TxData)this.Data ).AttributeList.Add( new CpcaUnsignedShort( i_attributeId ) );
		}

		/// <summary>
		/// i_index is a position among the response's records, bounded by ObjectCount, not an
		/// object handle.
		/// </summary>
		public Common.CpcaStructRecord GetObjectAttribute( Int32 i_index )
		{
			if ( Direction.RESPONSE != this.TxRx ) {
				throw new InvalidOperationException();
			}

			return (Common.CpcaStructRecord)( (CpcaStructGet2RxData)this.Data ).ObjectAttributeList[i_index];
		}

		/// <summary>
		/// Both indices are positions: first the record, then the attribute inside that record.
		/// </summary>
		public CpcaAttributeInformation GetAttributeInformation( Int32 i_objectIndex, Int32 i_attributeIndex )
		{
			if ( Direction.RESPONSE != this.TxRx ) {
				throw new InvalidOperationException();
			}

			return GetObjectAttribute( i_objectIndex ).AttributeInformationList[i_attributeIndex];
		}

		/// <summary>
		/// i_dictionary is passed through to the received data unchanged, and the one-argument
		/// overload passes null.
		/// </summary>
		public IDictionary<UInt32, IDictionary<UInt16, CpcaAttribute>> ToDictionary( IDictionary<UInt16, System.Type> i_map, IDictionary<UInt32, IDictionary<UInt16, CpcaAttribute>> i_dictionary )
		{
			if ( Direction.RESPONSE != this.TxRx ) {
				throw new InvalidOperationException();
			}

			return ( (CpcaStructGet2RxData)this.Data ).ToDictionary( i_map, i_dictionary );
		}

		public IDictionary<UInt32, IDictionary<UInt16, CpcaAttribute>> ToDictionary( IDictionary<UInt16, System.Type> i_map )
		{
			return ToDictionary( i_map, null );
		}

		protected override void SetPacketMode()
		{
			CpcaObject data = null;

			// Any direction other than REQUEST, not only RESPONSE, gets the receive layout.
			if ( Direction.REQUEST != this.TxRx ) {
				data = new CpcaStructGet2RxData();
			}
			else {
				data = new CpcaGet2TxData();
			}

			this.Data = data;
		}

		public UInt16 SeparationSize
		{
			get {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				return ( (CpcaGet2TxData)this.Data ).SeparationSize;
			}

			set {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				( (CpcaGet2TxData)this.Data ).SeparationSize = value;
			}
		}

		public Byte[] OptionalParameter
		{
			get {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				return ( (CpcaGet2TxData)this.Data ).OptionalParameter;
			}

			set {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				// Null and empty arrays are refused, so the only way to clear the parameter is to
				// set OptionalType to NONE.
				if ( ( null == value )
				|| ( 0 == value.Length ) ) {
					throw new ArgumentException();
				}

				( (CpcaGet2TxData)this.Data ).OptionalParameter = value;
			}
		}

		public CpcaID.OptionalParameterType OptionalType
		{
			get {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				return (CpcaID.OptionalParameterType)( (CpcaGet2TxData)this.Data ).OptionalType;
			}

			set {
				if ( Direction.REQUEST != this.TxRx ) {
					throw new InvalidOperationException();
				}

				( (CpcaGet2TxData)this.Data ).OptionalType = (Byte)value;

				// Choosing NONE discards any parameter stored before, so when both are set, the
				// type must come first. Setting NONE after a parameter loses its bytes.
				if ( (Byte)CpcaID.OptionalParameterType.NONE == (Byte)value ) {
					( (CpcaGet2TxData)this.Data ).OptionalParameter = new Byte[0];
				}
			}
		}

		public Int32 ObjectCount
		{
			get {
				if ( Direction.RESPONSE != this.TxRx ) {
					throw new InvalidOperationException();
				}

				return ( (CpcaStructGet2RxData)this.Data ).ObjectAttributeList.Count;
			}
		}
	}

	/// <summary>
	/// m_objects holds the five request fields and m_names their names at the same positions:
	/// separation size, optional type, optional parameter bytes, a CpcaList16 of handles and
	/// another of attribute IDs.
	/// </summary>
	public class CpcaGet2TxData : CpcaStructure
	{
		public const String SEPARATION_SIZE = "SeparationSize";
		public const String OPTIONAL_TYPE = "OptionalType";
		public const String OPTIONAL_PARAMETER = "OptionalParameter";
		public const String OBJECT_LIST = "ObjectList";
		public const String ATTRIBUTE_LIST = "AttributeList";

		public UInt16 SeparationSize
		{
			get { return ( (CpcaUnsignedShort)this[SEPARATION_SIZE] ).Value; }
			set { ( (CpcaUnsignedShort)this[SEPARATION_SIZE] ).Value = value; }
		}
		public Byte OptionalType
		{
			get { return ( (CpcaUnsignedByte)this[OPTIONAL_TYPE] ).Value; }
			set { ( (CpcaUnsignedByte)this[OPTIONAL_TYPE] ).Value = value; }
		}
		public Byte[] OptionalParameter
		{
			get { return ( (CpcaField8)this[OPTIONAL_PARAMETER] ).Value; }
			set { ( (CpcaField8)this[OPTIONAL_PARAMETER] ).Value = value; }
		}
		public CpcaValiableLengthList ObjectHandleList
		{
			get { return (CpcaValiableLengthList)this[OBJECT_LIST]; }
		}
		public CpcaValiableLengthList AttributeList
		{
			get { return (CpcaValiableLengthList)this[ATTRIBUTE_LIST]; }
		}

		private CpcaObject[] m_objects = new CpcaObject[] {
                new CpcaUnsignedShort(),
                new CpcaUnsignedByte(),
                new CpcaField8(),
                new CpcaList16( typeof(CpcaUnsignedLong) ),
                new CpcaList16( typeof(CpcaUnsignedShort) )
        };

		private static readonly String[] m_names = { SEPARATION_SIZE, OPTIONAL_TYPE, OPTIONAL_PARAMETER, OBJECT_LIST, ATTRIBUTE_LIST };

		protected override IList<string> Names
		{
			get { return m_names; }
		}

		protected override IList<CpcaObject> Objects
		{
			get { return m_objects; }
		}
	}

	/// <summary>
	/// One response record: a record number, which ObjectHandle exposes under a second name,
	/// followed by the attribute information list that ToDictionary converts.
	/// </summary>
	public class CpcaStructRecord : CpcaStructure
	{
		public const String RECORD_NUMBER = "RecordNumber";
		public const String ATTRIBUTES = "Attributes";

		public IDictionary<UInt16, CpcaAttribute> ToDictionary( IDictionary<UInt16, System.Type> i_map, IDictionary<UInt16, CpcaAttribute> i_dictionary )
		{
			return this.AttributeInformationList.ToDictionary( i_map, i_dictionary );
		}

		public UInt32 RecordNumber
		{
			get { return ( (CpcaUnsignedLong)this[RECORD_NUMBER] ).Value; }
			set { ( (CpcaUnsignedLong)this[RECORD_NUMBER] ).Value = value; }
		}

		// CPCA2.00用に改名
		public UInt32 ObjectHandle
		{
			get { return this.RecordNumber; }
			set { this.RecordNumber = value; }
		}

		public CpcaAbsStructAttributeInformationList AttributeInformationList
		{
			get { return (CpcaAbsStructAttributeInformationList)this[ATTRIBUTES]; }
		}

		private CpcaObject[] m_objects = new CpcaObject[] {
                new CpcaUnsignedLong(),
                new CpcaStructAttributeInformationList16()
        };

		private static readonly String[] m_names = { RECORD_NUMBER, ATTRIBUTES };

		protected override IList<string> Names
		{
			get { return m_names; }
		}

		protected override IList<CpcaObject> Objects
		{
			get { return m_objects; }
		}
	}
}
