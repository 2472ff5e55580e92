/*
 * Holds the feeder settings for the UI. It keeps a reference to the dictionary it is given, so
 * reads and writes go straight into that shared object without copying. Each bool property reads
 * its key with a default when the key is missing. A write stores the value only when it differs
 * from what the property currently reports, and then raises a change notification.
 * SetSettingsDictionary refills the held dictionary in place, and Update re-raises both
 * notifications so bound views refresh.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーシステム設定モデルクラスです。
    /// </summary>
    public class CDtFeederSystemSettingsModel : CDtSystemSettingsModelBase
    {   
        /// <summary>
        /// Shared with the plugin. A null value here makes both getters throw until
        /// SetSettingsDictionary replaces it.
        /// </summary>
        private IDictionary<DtFeederSettingsKind, object> m_settingsDictionary;
        public const string PROPERTY_NAME_IS_AUTO_LAUNCH = "IsAutoLaunchChecked";
        public const string PROPERTY_NAME_IS_UNREADONLY = "IsUnReadOnlyChecked";
        /// <summary>
        /// フィーダーシステム属性リスト
        /// </summary>
        public IDictionary<DtFeederSettingsKind, object> SettingsDictionary { get { return this.m_settingsDictionary; } }
        #region プロパティ名
        /// <summary>
        /// 自動起動有無チェックボックスのチェック状態を取得、設定します。
        /// </summary>
        public bool IsAutoLaunchChecked
        {
            get
            {
                // A missing key reads as true. If the stored value is not a boxed bool, the
                // unboxing cast throws.
                bool temp = true;
                object tempObject = null;
                if (m_settingsDictionary.TryGetValue(DtFeederSettingsKind.IsAutoLaunch, out tempObject))
                {
                    temp = (bool)tempObject;
                }
                return temp;
            }
            set
            {
                // The comparison uses the getter, so defaults count. If the key is absent and the
                // value set is true, nothing is stored and nothing is raised.
                if (!this.IsAutoLaunchChecked.Equals(value))
                {
                    m_settingsDictionary[DtFeederSettingsKind.IsAutoLaunch] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_LAUNCH);
                }
            }

        }
        /// <summary>
        /// フィーダーモデル読み取りONリードチェックボックスのチェック状態を取得、設定します。
        /// </summary>
        public bool IsUnReadOnlyChecked
        {
            get
            {
                // The default here is false, the opposite of IsAutoLaunchChecked.
                bool temp = false;
                object tempObject = null;
                if (m_settingsDictionary.TryGetValue(DtFeederSettingsKind.IsUnReadOnly, out tempObject))
                {
                    temp = (bool)tempObject;
                }
                return temp;
            }
            set
            {
                if (!this.IsUnReadOnlyChecked.Equals(value))
                {
                    m_settingsDictionary[DtFeederSettingsKind.IsUnReadOnly] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_UNREADONLY);
                }
            }

        }
        #endregion

        #region   コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtFeederSystemSettingsModel(IDictionary<DtFeederSettingsKind, object> i_settingsDictionary)
        {
            // The reference is stored as given, without null check or copy.
            m_settingsDictionary = i_settingsDictionary;
        }

        #endregion

        #region   公開メソッド

        /// <summary>
        /// システム設定を更新する
        /// </summary>
        public void SetSettingsDictionary(IDictionary<DtFeederSettingsKind, object> i_settingsDictionary)
        {
            if (i_settingsDictionary == null)
            {
                throw new ArgumentNullException("i_settingsDictionary");
            }

            // Refilling the held instance in place, instead of swapping it, keeps the plugin's
            // reference pointing at the current data. The argument must be a different instance,
            // because Clear runs before the copy.
            if (m_settingsDictionary == null)
            {
                m_settingsDictionary = new Dictionary<DtFeederSettingsKind, object>();
            }
            else
            {
                m_settingsDictionary.Clear();
            }
                                    
            foreach (KeyValuePair<DtFeederSettingsKind, object> keyValue in i_settingsDictionary)
            {
                m_settingsDictionary.Add(keyValue.Key, keyValue.Value);
            }
        }

        /// <summary>
        /// 表示を更新する
        /// </summary>
        public void Update()
        {
            // Both names are raised without any check for change, so every listener re-reads both
            // values.
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_LAUNCH);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_UNREADONLY);
        }

        #endregion
    }
}
