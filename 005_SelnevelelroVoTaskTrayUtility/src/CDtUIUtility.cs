/*
 * Declares a parameterless void delegate type, callable by an argument-free DynamicInvoke.
 */
namespace Selnevel.elroVo.TaskTray.Utility
{
    public delegate void ShowErrorMsgDelegate();
}
