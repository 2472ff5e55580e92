namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Setting Dialog Data
    /// </summary>
    public interface IDtSettingDialogData
    {
        /// <summary>
        /// Returns a ToString in force that the object was embodied.
        /// </summary>
        /// <returns>String</returns>
        string ToString();
    }
}
