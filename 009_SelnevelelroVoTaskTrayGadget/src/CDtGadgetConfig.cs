/*
 * Holds the gadget's persisted state as six boolean flags behind plain get/set properties, with no
 * validation or change notification. CDtSystemSetting.GgadgetConfig obtains its instance from
 * CDtSettingFileUtility.ReadGadgetConfig on first access and keeps it afterwards.
 */
using Selnevel.iW.Common.Library.Log;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの設定情報を格納するクラスです。
    /// </summary>
    public class CDtGadgetConfig
    {
        /// <summary>
        /// The three completion-style flags and the license flag start false on a fresh instance.
        /// </summary>
        private bool m_initialCreationDone = false;
        /// <summary>
        /// Starts true, unlike the other completion flags, so a newly constructed instance treats
        /// the initial notification as already done.
        /// </summary>
        private bool m_initialNotificationDone = true;
        private bool m_upgradeProcessDone = false;
        private bool m_isConfirmedLicense = false;
        /// <summary>
        /// Both annotation controls, print and fax, default to enabled.
        /// </summary>
        private bool m_enabledPrintAnnotation = true;
        private bool m_enabledFaxAnnotation = true;

        /// <summary>
        /// 初回起動が終了しているかどうかを設定、取得します。
        /// </summary>
        public bool InitialCreationDone
        {
            get { return m_initialCreationDone; }
            set { m_initialCreationDone = value; }
        }

        /// <summary>
        /// 初回通知が終了しているかどうかを設定、取得します。
        /// </summary>
        public bool InitialNotificationDone
        {
            get { return m_initialNotificationDone; }
            set { m_initialNotificationDone = value; }
        }

        /// <summary>
        /// アップグレード処理が終了しているかどうかを設定、取得します。
        /// </summary>
        public bool UpgradeProcessDone
        {
            get { return m_upgradeProcessDone; }
            set { m_upgradeProcessDone = value; }
        }

        /// <summary>
        /// ライセンス情報をダイアログで表示するかどうかを設定、取得します。
        /// </summary>
        public bool IsConfirmedLicense
        {
            get { return m_isConfirmedLicense; }
            set { m_isConfirmedLicense = value; }
        }

        /// <summary>
        /// 文書印刷制御の有効無効を設定、取得します。
        /// </summary>
        public bool EnabledPrintAnnotation
        {
            get { return m_enabledPrintAnnotation; }
            set { m_enabledPrintAnnotation = value; }
        }

        /// <summary>
        /// ファクス送信制御の有効無効を設定、取得します。
        /// </summary>
        public bool EnabledFaxAnnotation
        {
            get { return m_enabledFaxAnnotation; }
            set { m_enabledFaxAnnotation = value; }
        }

    }
}
