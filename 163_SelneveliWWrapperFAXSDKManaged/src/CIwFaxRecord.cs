/*
 * Defines two value types, each pairing an entry count with a native pointer, whose equality
 * depends on the entry count alone.
 */
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using System;
using System.Security.Permissions;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// FAXレコードID情報を格納する構造体です。<br />
    /// </summary>
    public struct CARECORDID : IEquatable<CARECORDID>
    {
        /// <summary>
        /// エントリ数
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 EntryNumber { get; set; }
        /// <summary>
        /// FAXレコードID
        /// </summary>
        public IntPtr RecordIdList { get; set; }

        public override int GetHashCode()
        {
            return (int)(EntryNumber ^ EntryNumber);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a boxed CARECORDID, null included, is unequal.
            if (!(obj is CARECORDID))
            {
                return false;
            }

            CARECORDID other = (CARECORDID)obj;

            return Equals(other);
        }

        public bool Equals(CARECORDID other)
        {
            // Compares only EntryNumber and ignores RecordIdList, so two values with the same
            // count but different lists are equal.
            return EntryNumber == other.EntryNumber;
        }

        public static bool operator ==(CARECORDID left, CARECORDID right)
        {
            // Both operators route through Equals, so they follow the same count-only rule.
            return left.Equals(right);
        }

        public static bool operator !=(CARECORDID left, CARECORDID right)
        {
            return !left.Equals(right);
        }
    }

    /// <summary>
    /// FAXレコードタグ情報を格納する構造体です。<br />
    /// </summary>
    public struct CARECORDPROP : IEquatable<CARECORDPROP>
    {
        /// <summary>
        /// エントリ数
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 EntryNumber { get; set; }
        /// <summary>
        /// FAXレコードプロパティ情報
        /// </summary>
        public IntPtr RecordList { get; set; }

        public override int GetHashCode()
        {
            return (int)(EntryNumber ^ EntryNumber);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a boxed CARECORDPROP, null included, is unequal.
            if (!(obj is CARECORDPROP))
            {
                return false;
            }

            CARECORDPROP other = (CARECORDPROP)obj;

            return Equals(other);
        }

        public bool Equals(CARECORDPROP other)
        {
            // As with CARECORDID, only EntryNumber is compared; RecordList plays no part.
            return EntryNumber == other.EntryNumber;
        }

        public static bool operator ==(CARECORDPROP left, CARECORDPROP right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CARECORDPROP left, CARECORDPROP right)
        {
            return !left.Equals(right);
        }
    }
}
