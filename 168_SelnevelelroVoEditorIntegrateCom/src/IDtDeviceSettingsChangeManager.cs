namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 装置設定変更管理インターフェース
    /// </summary>
    public interface IDtDeviceSettingsChangeManager
    {
        /// <summary>
        /// 装置設定変更検知を抑止する (返却値を Dispose すると抑止を解除する)
        /// </summary>
        /// <returns>抑止の解除に使う管理オブジェクト</returns>
        IDtDeviceSettingsChangeDisabled DisableDeviceSettingsChange();
    }
}
