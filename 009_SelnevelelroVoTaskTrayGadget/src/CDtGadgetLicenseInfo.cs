/*
 * Holds the gadget's license state as one shared object: a license type code, the trial days left,
 * and two display flags. GetInstance creates the object on its first call and returns that same
 * object on every later call, so values written through the setters are seen by every later
 * reader. IsValid is not stored; it is worked out from the type and the day count each time it is
 * read.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.License.LicenseManager;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのライセンス情報クラス(シングルトン)
    /// </summary>
    public class CDtGadgetLicenseInfo
    {
        // ライセンスモード
        private uint m_licenseType = AppCertConst.APPCERT_LICENSETYPE_UNKNOWN;

        // 表示種別
        private bool m_isNeedMessage;
        // 用語解説書のライセンス文からのリンクが存在するかどうか
        private bool m_isExistLicenseGlossary;

        /// <summary>
        /// Filled in by GetInstance on its first call and null until then.
        /// </summary>
        private static CDtGadgetLicenseInfo s_instance;

        // 試用版の日数
        private uint m_trialDays;

        #region プロパティ
        /// <summary>
        /// ライセンスが有効かを参照します。
        /// </summary>
        public bool IsValid
        {
            get
            {
                // False only for a trial license with zero days left. For example, a trial with 0
                // days gives false and a trial with 5 days gives true.
                bool result = !((m_licenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL) && (m_trialDays == 0));
                // On top of the trial check, the UNKNOWN and CAL types never count as valid,
                // whatever the day count. A new instance starts as UNKNOWN, so it reads as invalid
                // until LicenseType is set.
                return result != false && (m_licenseType != AppCertConst.APPCERT_LICENSETYPE_UNKNOWN &&
                    m_licenseType != AppCertConst.APPCERT_LICENSETYPE_CAL);
            }
        }

        /// <summary>
        /// ライセンスモードを参照・設定します。
        /// </summary>
        public uint LicenseType
        {
            get
            {
                return m_licenseType;
            }

            set
            {
                m_licenseType = value;
            }
        }

        /// <summary>
        /// 表示区分を参照・設定します。
        /// </summary>
        public bool IsNeedMessage
        {
            get
            {
                return m_isNeedMessage;
            }
            set
            {
                m_isNeedMessage = value;
            }
        }

        /// <summary>
        /// 用語解説書のライセンスメッセージ内からのリンクが存在するかどうかを参照・設定します。
        /// </summary>
        public bool IsExistLicenseGlossary
        {
            get
            {
                return m_isExistLicenseGlossary;
            }
            set
            {
                m_isExistLicenseGlossary = value;
            }
        }

        /// <summary>
        /// 日数を参照・設定します。
        /// </summary>
        public uint TrialDays
        {
            get
            {
                // IsValid looks at this only when the type is trial; for other types the value has
                // no effect on validity.
                return m_trialDays;
            }
            set
            {
                m_trialDays = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// シングルトンのインスタンスを取得します。
        /// </summary>
        /// <returns>シングルトンのインスタンス</returns>
        public static CDtGadgetLicenseInfo GetInstance()
        {
            if (null == s_instance)
            {
                s_instance = new CDtGadgetLicenseInfo();
            }
            return s_instance;
        }
        #endregion
    }
}
