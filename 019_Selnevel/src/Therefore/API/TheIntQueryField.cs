/*
 * Numeric codes for built-in query fields. Each _DESC member is the negation of its ascending
 * counterpart, so negating a value switches variants: LastModified 3 becomes LastModified_DESC -3.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheIntQueryField")]
  public enum TheIntQueryField
  {
    DocSize = 1,
    FileCount = 2,
    LastModified = 3,
    OldVersion = 4,
    CreatedOn = 5,
    CreatedByDisplayName = 6,
    ModifiedByDisplayName = 7,
    CheckedOutOn = 8,
    CheckedOutByDisplayName = 9,
    IsCheckedOut = 10, // 0x0000000A
    /// <summary>
    /// The ascending values skip 12, so there is no -12 member either, and casting 12 gives an
    /// unnamed enum value.
    /// </summary>
    Extension = 11, // 0x0000000B
    CreatedBy = 13, // 0x0000000D
    CreatedByUserNo = 14, // 0x0000000E
    ModifiedBy = 15, // 0x0000000F
    ModifiedByUserNo = 16, // 0x00000010
    CheckedOutBy = 17, // 0x00000011
    CheckedOutByUserNo = 18, // 0x00000012
    /// <summary>
    /// Math.Abs of a _DESC value gives back the ascending field: Math.Abs(-14) is 14, which is
    /// CreatedByUserNo.
    /// </summary>
    DocSize_DESC = -1, // 0xFFFFFFFF
    FileCount_DESC = -2, // 0xFFFFFFFE
    LastModified_DESC = -3, // 0xFFFFFFFD
    OldVersion_DESC = -4, // 0xFFFFFFFC
    CreatedOn_DESC = -5, // 0xFFFFFFFB
    CreatedByDisplayName_DESC = -6, // 0xFFFFFFFA
    ModifiedByDisplayName_DESC = -7, // 0xFFFFFFF9
    CheckedOutOn_DESC = -8, // 0xFFFFFFF8
    CheckedOutByDisplayName_DESC = -9, // 0xFFFFFFF7
    IsCheckedOut_DESC = -10, // 0xFFFFFFF6
    Extension_DESC = -11, // 0xFFFFFFF5
    CreatedBy_DESC = -13, // 0xFFFFFFF3
    CreatedByUserNo_DESC = -14, // 0xFFFFFFF2
    ModifiedBy_DESC = -15, // 0xFFFFFFF1
    ModifiedByUserNo_DESC = -16, // 0xFFFFFFF0
    CheckedOutBy_DESC = -17, // 0xFFFFFFEF
    CheckedOutByUserNo_DESC = -18, // 0xFFFFFFEE
  }
}
