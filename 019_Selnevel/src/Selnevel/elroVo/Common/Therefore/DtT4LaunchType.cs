/*
 * Defines two launch modes, Open and Import, with fixed values 0 and 1.
 */
namespace Selnevel.elroVo.Common.Therefore
{
    public enum DtT4LaunchType
    {
        Open = 0,
        Import = 1,
    }
}
