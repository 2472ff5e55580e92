/*
 * Wraps one fax filter type and defines equality and hash code by that type alone. Two conditions
 * with the same type therefore count as duplicates in hashing and in LINQ Distinct.
 */
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// FAX文書一覧ビューのフィルタ条件クラス
    /// </summary>
    public class CDtFaxLibraryFilterCondition : IEquatable<CDtFaxLibraryFilterCondition>
    {

        /// <summary>
        /// FAXビューフィルタタイプ
        /// </summary>
        public DtFaxFilterType FaxFilterType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_faxFilterType">FAXビューフィルタ条件</param>
        public CDtFaxLibraryFilterCondition( DtFaxFilterType i_faxFilterType)
        {
            this.FaxFilterType = i_faxFilterType;
        }

        public override bool Equals(object obj)
        {
            CDtFaxLibraryFilterCondition param = obj as CDtFaxLibraryFilterCondition;
            if (param != null)
            {
                return (this.FaxFilterType == param.FaxFilterType);
            }

            // For null or any other type, falls back to object reference equality, which gives
            // false in both cases.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return FaxFilterType.GetHashCode();
        }

        /// <summary>
        /// Typed equality used by EqualityComparer&lt;T&gt;.Default; null never equals a condition.
        /// </summary>
        bool IEquatable<CDtFaxLibraryFilterCondition>.Equals(CDtFaxLibraryFilterCondition other)
        {
            if (other == null)
            {
                return false;
            }
         
            return this.FaxFilterType == other.FaxFilterType;
        }

    }

   

}
