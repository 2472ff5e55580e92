/*
 * Integer codes for category field kinds, as passed through COM.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheCategoryFieldType")]
  public enum TheCategoryFieldType
  {
    StringField = 1,
    IntField = 2,
    DateField = 3,
    LabelField = 4,
    /// <summary>
    /// MoneyField and DecimalField share the value 5, so converting 5 back to a name yields only
    /// one of them, and a switch cannot list both.
    /// </summary>
    MoneyField = 5,
    DecimalField = 5,
    LogicalField = 6,
    DateTimeField = 7,
    NumericCounter = 8,
    TextCounter = 9,
    TableField = 10, // 0x0000000A
    ImageField = 12, // 0x0000000C
    TabControlField = 13, // 0x0000000D
    CustomField = 99, // 0x00000063
  }
}
