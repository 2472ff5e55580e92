/*
 * Pairs a 32-bit ID with a support flag, and serves as the element type of the long-ID support
 * lists. The flag is stored as a byte in the SUPPORT member. The inherited Support property reads
 * it through CpcaSupport, treating 1 as true and any other value as false, and writes 1 or 2. A
 * new entry starts at READY, so it reports supported until it is changed.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 属性Luid対応状態
    /// </summary>
    public class CpcaStructUnsignedLongSupport : CpcaStructObjectSupport
    {
        /// <summary>
        /// IDキー
        /// </summary>
        public const String OBJECT_ID = "Id";
        /// <summary>
        /// 状態キー
        /// </summary>
        public const String SUPPORT = "Support";

        /// <summary>
        /// ID参照プロパティ
        /// </summary>
        public UInt32 Id
        {
            // The cast matches the CpcaUnsignedLong placed first in m_objects.
            get { return ((CpcaUnsignedLong)this[OBJECT_ID]).Value; }
            set { ((CpcaUnsignedLong)this[OBJECT_ID]).Value = value; }
        }

        /// <summary>
        /// The base Support property gets and sets the flag through the member this returns.
        /// </summary>
        protected override CpcaUnsignedByte CpcaSupport
        {
            // Example: a stored byte of 3 reads as unsupported, and setting Support to true stores
            // 1.
            get { return (CpcaUnsignedByte)this[SUPPORT]; }
        }

        /// <summary>
        /// 構造体のメンバ変数のキーのリスト
        /// </summary>
        static readonly String[] m_names = new String[] { OBJECT_ID, SUPPORT };
        /// <summary>
        /// 構造体のメンバ変数の名前のリスト
        /// </summary>
        protected override IList<String> Names { get { return m_names; } }

        /// <summary>
        /// 構造体のメンバ変数のダミー
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[]
        {
          new CpcaUnsignedLong(), new CpcaUnsignedByte(CpcaStructObjectSupport.READY)
        };
        /// <summary>
        /// 構造体のメンバ変数のダミーのリスト
        /// </summary>
        protected override IList<CpcaObject> Objects { get { return m_objects; } }
    }
}
