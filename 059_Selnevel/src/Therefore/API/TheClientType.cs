/*
 * Numbers the client kinds passed to an add-in's GetHandledEvents.
 */
namespace Therefore.API
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheClientType")]
    public enum TheClientType
    {
        NavigatorClient = 1,
        ViewerClient = 2,
        CaptureClient = 4,
        CustomApplication = 6,
        /// <summary>
        /// This shares the value 6 with CustomApplication, so the two cannot be told apart at
        /// runtime.
        /// </summary>
        CategoryDialogClient = 6,
        CaseManagerClient = 7,
        WorkflowDLL = 0x29,
        CustomService = 0x2a
    }
}
