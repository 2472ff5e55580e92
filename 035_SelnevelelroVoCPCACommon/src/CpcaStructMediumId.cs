/*
 * Identifies a medium by type, color and size. The three values are stored as CPCA member objects
 * under name constants and read or written as plain numbers through the CpcaStructure name
 * indexer.
 */
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;
namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 媒体ID
    /// </summary>
    public class CpcaStructMediumId : CpcaStructure
    {
        public const string TYPE = "Type";
        public const string COLOR = "Color";
        public const string SIZE = "Size";

        private static readonly string[] m_names = new string[] {
            TYPE, COLOR, SIZE,
        };

        /// <summary>
        /// Per-instance objects in the order of m_names: two one-byte values for Type and Color,
        /// then a two-byte value for Size.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedShort(),
        };

        /// <summary>
        /// 媒体種類
        /// </summary>
        public byte Type
        {
            get { return (this[TYPE] as CpcaUnsignedByte).Value; }
            set { (this[TYPE] as CpcaUnsignedByte).Value = value; }
        }

        /// <summary>
        /// メディアの色
        /// </summary>
        public byte Color
        {
            get { return (this[COLOR] as CpcaUnsignedByte).Value; }
            set { (this[COLOR] as CpcaUnsignedByte).Value = value; }
        }

        /// <summary>
        /// 大きさ
        /// </summary>
        public ushort Size
        {
            // Size is a two-byte unsigned value from 0 to 65535; a wrong entry type makes the as
            // cast give null and the access throw NullReferenceException.
            get { return (this[SIZE] as CpcaUnsignedShort).Value; }
            set { (this[SIZE] as CpcaUnsignedShort).Value = value; }
        }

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
