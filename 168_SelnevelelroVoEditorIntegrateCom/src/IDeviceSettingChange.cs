namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// デバイス設定の変更通知を受けるダイアログ（またはその DataContext）のインターフェース
    /// </summary>
    public interface IDeviceSettingChange
    {
        /// <summary>
        /// デバイス設定が変更されたことを通知する
        /// </summary>
        void DeviceSettingChange();
    }
}
