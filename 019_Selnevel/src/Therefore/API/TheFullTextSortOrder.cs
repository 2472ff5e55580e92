/*
 * Full-text sort orders with implicit values 0, 1 and 2 in declaration order.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheFullTextSortOrder")]
  public enum TheFullTextSortOrder
  {
    ByRelevance,
    ByDate,
    ByHitCount,
  }
}
