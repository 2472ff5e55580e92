/*
 * Adds lookup, insert-or-update and map conversion over a list of byte-ID support entries. The
 * list is whatever Data returns, and a subclass supplies it, as the 8- and 16-bit length variants
 * do. Every method casts Data to CpcaValiableLengthList and each element to
 * CpcaStructUnsignedByteSupport, and scans the list linearly from the start.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// アトリビュート:SupAttListBase, 8ビット
    /// </summary>
    public abstract class CpcaAbsAttUnsignedByteSupportList : CpcaAttribute
    {
        /// <summary>
        /// 対応しているかどうか
        /// </summary>
        /// <param name="i_id">機器ID</param>
        /// <returns>true:対応, false:未対応</returns>
        /// <exception cref="ArgumentOutOfRangeException">指定したIDを持っていないとき</exception>
        public bool IsSupport(Byte i_id)
        {
            CpcaValiableLengthList list = (CpcaValiableLengthList)this.Data;

            for (int i = 0; i < list.Count; i++)
            {
                // The first matching entry decides the result, so a later duplicate ID is never
                // read here.
                if (i_id == ((CpcaStructUnsignedByteSupport)list[i]).Id)
                {
                    return ((CpcaStructUnsignedByteSupport)list[i]).Support;
                }
            }

            // An unknown ID, including any ID on an empty list, throws instead of returning false.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// リスト内に指定したIDを固体識別情報を追加
        /// </summary>
        /// <param name="i_id">属性ID</param>
        /// <param name="i_ready">適用状態</param>
        public void Add(Byte i_id, bool i_ready)
        {
            CpcaValiableLengthList list = (CpcaValiableLengthList)this.Data;
            for (int i = 0; i < list.Count; i++)
            {
                // An existing ID is updated in place, so Add by itself never appends a second
                // entry for one ID.
                if (i_id == ((CpcaStructUnsignedByteSupport)list[i]).Id)
                {
                    ((CpcaStructUnsignedByteSupport)list[i]).Support = i_ready;
                    return;
                }
            }

            // Example: Add(5, false) on an empty list appends Id 5 with support byte 2, and a
            // later Add(5, true) rewrites that byte to 1.
            CpcaStructUnsignedByteSupport support = new CpcaStructUnsignedByteSupport();
            support.Id = i_id;
            support.Support = i_ready;
            list.Add(support);
        }

        /// <summary>
        /// Dictionaryに変換する
        /// </summary>
        /// <returns>変換したDictionary</returns>
        public IDictionary<Byte, Boolean> ToDictionary()
        {
            Dictionary<Byte, Boolean> dic = new Dictionary<Byte, Boolean>();
            CpcaValiableLengthList data = (CpcaValiableLengthList)this.Data;

            for (int i = 0; i < data.Count; i++)
            {
                // Keeps the first entry for a repeated ID, matching IsSupport, and avoids the
                // exception Dictionary.Add throws on a duplicate key.
                if (!dic.ContainsKey(((CpcaStructUnsignedByteSupport)data[i]).Id))
                {
                    dic.Add(((CpcaStructUnsignedByteSupport)data[i]).Id, ((CpcaStructUnsignedByteSupport)data[i]).Support);
                }
            }
            // A new Dictionary; editing it leaves the list unchanged.
            return dic;
        }
    }
}
