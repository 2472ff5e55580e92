/*
 * Three full-text context modes, off, on and size, coded 0 to 2.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheFullTextContext")]
  public enum TheFullTextContext
  {
    FTContextOff = 0,
    FTContextOn = 1,
    FTContextSize = 2,
  }
}
