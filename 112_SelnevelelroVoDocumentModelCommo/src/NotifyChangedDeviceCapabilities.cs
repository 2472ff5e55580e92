namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// DeviceCapabilitiesキャッシュが更新されたことを通知します。
    /// </summary>
    /// <param name="i_printerName">キャッシュが更新されたプリンタ名</param>
    public delegate void NotifyChangedDeviceCapabilities(string i_printerName);
}
