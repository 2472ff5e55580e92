namespace Selnevel.elroVo.CPCA.Common.Attribute
{
    /// <summary>
    /// A device attribute (or event): its id and the data object that carries its value. Encoding
    /// and decoding act on the data object.
    /// </summary>
    public abstract class CpcaAttribute : CpcaObject
    {
        /// <summary>
        /// The attribute id.
        /// </summary>
        public abstract ushort AttributeId { get; }

        /// <summary>
        /// The data object of the value. Implementations return the same instance on every call.
        /// </summary>
        public abstract CpcaObject Data { get; }

        public override byte[] Encode()
        {
            return Data.Encode();
        }

        public override int Decode(byte[] i_buffer, int i_start)
        {
            return Data.Decode(i_buffer, i_start);
        }

        public override int ByteLength
        {
            get { return Data.ByteLength; }
        }
    }
}
