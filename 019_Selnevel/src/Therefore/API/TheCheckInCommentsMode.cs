/*
 * Three levels of check-in comment handling, coded 0 for disabled, 1 for allowed and 2 for
 * mandatory.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheCheckInCommentsMode")]
  public enum TheCheckInCommentsMode
  {
    CommentsDisabled = 0,
    CommentsAllowed = 1,
    CommentsMandatory = 2,
  }
}
