/*
 * Extends output icon info with device state: the device status, whether that status is shown, and
 * a remote UI path for launching. These three values travel with the icon info when it is copied.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 出力ボタン情報デバイスアイコン用情報
    /// </summary>
    public class CDtOutputDeviceIconInfo : CDtOutputIconInfo
    {
        public CDtOutputDeviceIconInfo()
        {
        }

        /// <summary>
        /// デバイスステータス
        /// </summary>
        public DtDeviceStatus DeviceStatus
        {
            get;
            set;
        }

        /// <summary>
        /// ステータス表示フラグ
        /// </summary>
        public bool IsDisplayStatus
        {
            get;
            set;
        }

        /// <summary>
        /// 起動用リモートUIパス
        /// </summary>
        public string RemoteUI
        {
            get;
            set;
        }

        /// <summary>
        /// 別の<see cref="CDtOutputIconInfo"/>クラスへアイコン情報をコピーする
        /// </summary>
        /// <param name="o_clone">アイコン情報のコピー先</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            // Base fields are copied first; the device fields follow only when the target is also
            // a device info, so copying into a plain CDtOutputIconInfo keeps just the base fields.
            base.CopyTo(o_clone);
            var iconInfo = o_clone as CDtOutputDeviceIconInfo;
            if (iconInfo != null)
            {
                iconInfo.DeviceStatus = this.DeviceStatus;
                iconInfo.IsDisplayStatus = this.IsDisplayStatus;
                iconInfo.RemoteUI = this.RemoteUI;
            }
        }
    }
}
