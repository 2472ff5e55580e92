/*
 * Each index data part is a single bit, so parts combine with bitwise OR, for example 1 | 8 = 9
 * for user and document-info data.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheIndexDataPart")]
  public enum TheIndexDataPart
  {
    UserIndexData = 1,
    StreamIndexData = 2,
    CaptureIndexData = 4,
    DocInfoIndexData = 8,
    COLDIndexData = 16, // 0x00000010
    SignatureIndexData = 32, // 0x00000020
    AutoAppendIndexData = 64, // 0x00000040
    /// <summary>
    /// 127 is the OR of all seven bits from 1 to 64.
    /// </summary>
    AllIndexData = 127, // 0x0000007F
  }
}
