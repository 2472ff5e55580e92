/*
 * Declares a single validity check that implementing view models must supply.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    public interface IViewModelInterFace
    {
        bool IsValid();
    }
}
