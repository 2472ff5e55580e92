using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// The structure which has attribute to modify.
    /// </summary>
    public abstract class CpcaAbsStructSetData : CpcaStructure
    {
        /// <summary>
        /// Key name for identifier for object handle.
        /// </summary>
        public const string OBJECT_HANDLE = "ObjectHandle";

        /// <summary>
        /// Key name for identifier for attribute ID.
        /// </summary>
        public const string ATTRIBUTE_ID = "AttributeId";

        /// <summary>
        /// Key name for identifier for attribute data.
        /// </summary>
        public const string ATTRIBUTE_DATA = "AttributeData";

        /// <summary>
        /// Gets the decoded Attribute.
        /// </summary>
        /// <param name="i_map">Attribute ID and class</param>
        /// <returns>Attribute</returns>
        /// <exception cref="ArgumentNullException">i_map is a null reference</exception>
		public CpcaAttribute GetAttribute(IDictionary<UInt16, Type> i_map)
		{
			// The map is checked before the data, so a null map is reported as
			// ArgumentNullException even when no data is present.
			if (null == i_map)
			{
				throw new ArgumentNullException();
			}
			// The data slot may be null before the Attribute setter or SetDataSize fills it, or it
			// may hold zero bytes. Both cases throw InvalidOperationException instead of decoding
			// nothing.
			if ((null == this[ATTRIBUTE_DATA]) || (0 == this.AttributeData.Length))
			{
				throw new InvalidOperationException();
			}
            return CpcaAttributeFactory.CreateCpcaAttribute(i_map, this.AttributeId, this.AttributeData);
        }

        /// <summary>
        /// Sets the length of the Attribute data.
        /// </summary>
        /// <param name="i_size">Length of the Attribute data</param>
		public void SetDataSize(int i_size)
		{
            // This replaces the data item with a zero-filled buffer of i_size bytes; for example,
            // 4 gives four zero bytes. A negative size throws OverflowException.
            this[ATTRIBUTE_DATA] = new CpcaAny(new Byte[i_size]);
		}

        /// <summary>
        /// Object handle.
        /// </summary>
        public UInt32 ObjectHandle
        {
            get { return ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value; }
            set { ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value; }
        }

        /// <summary>
        /// Attribute ID.
        /// </summary>
        public UInt16 AttributeId
        {
            get { return ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value; }
            set { ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value = value; }
        }

        /// <summary>
        /// Attribute.
        /// </summary>
        public virtual CpcaAttribute Attribute
        {
            set
            {
                // Encode runs at assignment, so the stored bytes reflect the attribute at this
                // moment. Changes made to value afterwards need another assignment. A null value
                // throws NullReferenceException.
                this.AttributeId = value.AttributeId;
                //Set a value after packing.
                this[ATTRIBUTE_DATA] = new CpcaAny(value.Data.Encode());
            }
        }

        /// <summary>
        /// Attribute data.
        /// </summary>
        public Byte[] AttributeData
        {
            get { return ((CpcaAny)this[ATTRIBUTE_DATA]).Value; }
            set { ((CpcaAny)this[ATTRIBUTE_DATA]).Value = value; }
        }
    }
}
