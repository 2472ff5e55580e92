/*
 * Client kinds, passed as the first argument of each ITheServer.Connect overload.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheClientType")]
  public enum TheClientType
  {
    NavigatorClient = 1,
    ViewerClient = 2,
    CaptureClient = 4,
    /// <summary>
    /// CustomApplication and CategoryDialogClient both equal 6 and cannot be told apart once
    /// converted.
    /// </summary>
    CustomApplication = 6,
    CategoryDialogClient = 6,
    CaseManagerClient = 7,
    WorkflowDLL = 41, // 0x00000029
    CustomService = 42, // 0x0000002A
  }
}
