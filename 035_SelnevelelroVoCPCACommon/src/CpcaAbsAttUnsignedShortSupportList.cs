/*
 * Gives attributes whose payload is a list of 16-bit-ID support entries a lookup, an
 * insert-or-update and a map conversion. The list is whatever Data returns, and the 8- and 16-bit
 * length subclasses supply it as CpcaStructUnsignedShortSupport elements. Each method casts Data
 * to CpcaValiableLengthList and each element to that struct type, and checks entries in list
 * order.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// アトリビュート:SupAttListBase, 16ビット
    /// </summary>
    public abstract class CpcaAbsAttUnsignedShortSupportList : CpcaAttribute
    {
        /// <summary>
        /// 対応しているかどうか
        /// </summary>
        /// <param name="i_id">機器ID</param>
        /// <returns>true:対応, false:未対応</returns>
        /// <exception cref="ArgumentOutOfRangeException">指定したIDを持っていないとき</exception>
        public bool IsSupport(UInt16 i_id)
        {
            CpcaValiableLengthList list = (CpcaValiableLengthList)this.Data;

            for (int i = 0; i < list.Count; i++)
            {
                // Only the first entry with this ID is consulted, so a later duplicate has no
                // effect on the answer.
                if (i_id == ((CpcaStructUnsignedShortSupport)list[i]).Id)
                {
                    return ((CpcaStructUnsignedShortSupport)list[i]).Support;
                }
            }

            // Throws for an ID that is absent, and for any ID on an empty list, instead of
            // returning false.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// リスト内に指定したIDを固体識別情報を追加
        /// </summary>
        /// <param name="i_id">属性ID</param>
        /// <param name="i_ready">適用状態</param>
        public void Add(UInt16 i_id, bool i_ready)
        {
            CpcaValiableLengthList list = (CpcaValiableLengthList)this.Data;
            for (int i = 0; i < list.Count; i++)
            {
                // A found ID has its flag replaced where it stands, so Add by itself never adds a
                // second entry for that ID.
                if (i_id == ((CpcaStructUnsignedShortSupport)list[i]).Id)
                {
                    ((CpcaStructUnsignedShortSupport)list[i]).Support = i_ready;
                    return;
                }
            }

            // Example: Add(300, false) with no entry for 300 appends Id 300 with support byte 2 at
            // the end of the list.
            CpcaStructUnsignedShortSupport support = new CpcaStructUnsignedShortSupport();
            support.Id = i_id;
            support.Support = i_ready;
            list.Add(support);
        }

        /// <summary>
        /// Dictionaryに変換する
        /// </summary>
        /// <returns>変換したDictionary</returns>
        public IDictionary<UInt16, Boolean> ToDictionary()
        {
            Dictionary<UInt16, Boolean> dic = new Dictionary<UInt16, Boolean>();
            CpcaValiableLengthList data = (CpcaValiableLengthList)this.Data;

            for (int i = 0; i < data.Count; i++)
            {
                // For a repeated ID only the first entry is copied, consistent with IsSupport and
                // without the duplicate-key exception.
                if (!dic.ContainsKey(((CpcaStructUnsignedShortSupport)data[i]).Id))
                {
                    dic.Add(((CpcaStructUnsignedShortSupport)data[i]).Id, ((CpcaStructUnsignedShortSupport)data[i]).Support);
                }
            }
            // The result is a new Dictionary that is not linked back to the list.
            return dic;
        }
    }
}
