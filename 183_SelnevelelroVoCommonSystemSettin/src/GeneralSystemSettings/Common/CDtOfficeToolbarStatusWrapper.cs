/*
 * Wraps CDtOfficeToolbarStatus to present the Office toolbar as two flags, installed and enabled,
 * for the settings screen. InitializeStatus queries Office through the wrapped object and stores
 * the results in the properties. SetStatus records the requested value and writes it back only
 * when Office is installed. Registry errors from the wrapped object are logged and shown in a
 * message box instead of being thrown.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    using System.Collections.Generic;
    using System.Reflection;
    using Selnevel.elroVo.Library.UI;
    using Selnevel.elroVo.OfficeToolbar;
    using Selnevel.elroVo.Common.SystemSettings.Common;

    /// <summary>
    /// CDTOfficeToolbarStatusのラップクラス。
    /// </summary>
    public class CDtOfficeToolbarStatusWrapper
    {
        /// <summary>
        /// クラス識別番号
        /// </summary>
        private const string CLASS_IDENTIFIER_NUMBER = "34";

        /// <summary>
        /// CDtOfficeToolbarStatus
        /// </summary>
        private CDtOfficeToolbarStatus m_status;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="status">CDtOfficeToolbarStatus</param>
        public CDtOfficeToolbarStatusWrapper(CDtOfficeToolbarStatus status)
        {
            // A null status is accepted. Both methods then skip every query and leave the flags as
            // they are.
            this.m_status = status;
        }

        /// <summary>
        /// OfficeToolbarがインストールされているかどうか。
        /// IsOfficeInstalled
        /// </summary>
        public bool IsInstalled
        {
            get;
            set;
        }

        /// <summary>
        /// OfficeToolbarが有効かどうか。
        /// </summary>
        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 情報メッセージ。
        /// </summary>
        public CDtMessageData InformationMessageData
        {
            get;
            set;
        }

        #region Status - Initialize
        /// <summary>
        /// Status初期化処理。
        /// </summary>
        /// <returns>Status</returns>
        public IList<bool> InitializeStatus()
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name;

            IList<bool> resultList = new List<bool>();

            try
            {
                // With no wrapped status, the properties keep their current values, false by
                // default, and the list still reports them.
                if (this.m_status != null)
                {
                    CDtDefines.Logger.LogComment(15u,
                        "CDtOfficeToolbarStatus:IsOfficeInstalled at {0}", methodName);
                    // The checks run in order: Office installed, then the loader check, then the
                    // stored enabled state. The toolbar counts as enabled only when all three
                    // pass, so an installed Office with a failing loader check gives [true,
                    // false].
                    if (this.m_status.IsOfficeInstalled())
                    {
                        this.IsInstalled = true;

                        CDtDefines.Logger.LogComment(15u,
                            "CDtOfficeToolbarStatus:IsOtkLoaderCorrect at {0}", methodName);
                        if (this.m_status.IsOtkLoaderCorrect())
                        {
                            this.IsEnabled = this.m_status.IsEnabled();
                        }
                        else
                        {
                            this.IsEnabled = false;
                        }
                    }
                    else
                    {
                        this.IsInstalled = false;

                        this.IsEnabled = false;
                    }
                }
            }
            catch (CDtOfficeRegistryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // 16.9.14 MG_SSD_0004
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0004", "SSG34021");

                // On a registry error both flags are forced to false, even if IsInstalled had
                // already been set to true before the failure.
                this.IsInstalled = false;
                this.IsEnabled = false;
            }
            finally
            {
                // 戻り値を設定
                resultList.Clear();
                // The list holds IsInstalled at index 0 and IsEnabled at index 1. It is filled in
                // finally, so it reflects whatever the try or catch left. Other exception types
                // still propagate, and then no list is returned.
                resultList.Add(this.IsInstalled);
                resultList.Add(this.IsEnabled);
            }

            return resultList;
        }
        #endregion Status - Initialize

        #region Status - Set
        /// <summary>
        /// Status設定処理。
        /// </summary>
        /// <param name="i_isEnabled">OfficeToolbarを有効にするか、無効にするか</param>
        public void SetStatus(bool i_isEnabled)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name;

            try
            {
                // The requested value is stored before the null check, so IsEnabled reflects the
                // request even when nothing is written.
                this.IsEnabled = i_isEnabled;

                if (this.m_status == null)
                {
                    return;
                }

                bool isToolbarEnabled = this.IsEnabled;

                // A request to enable is turned into false when the loader check fails, while a
                // request to disable is written as false without that check. In the first case
                // IsEnabled keeps the requested true, so it can differ from the value written.
                if (this.IsEnabled)
                {
                    CDtDefines.Logger.LogComment(15u,
                        "CDtOfficeToolbarStatus:IsOtkLoaderCorrect at {0}", methodName);
                    if (this.m_status.IsOtkLoaderCorrect())
                    {
                        isToolbarEnabled = true;
                    }
                    else
                    {
                        isToolbarEnabled = false;
                    }
                }

                // OfficeからOfficeToolbar の設定を取得
                CDtDefines.Logger.LogComment(15u,
                    "CDtOfficeToolbarStatus:IsOfficeInstalled at {0}", methodName);
                // The value is written only when Office is installed. Otherwise the call ends with
                // no change and no message.
                if (this.m_status.IsOfficeInstalled())
                {
                    CDtDefines.Logger.LogComment(15u,
                        "CDtOfficeToolbarStatus:SetEnabled {0} at {1}", isToolbarEnabled, methodName);
                    this.m_status.SetEnabled(isToolbarEnabled);
                }
            }
            catch (CDtOfficeRegistryException ex)
            {
                // Registry errors are logged and shown, and IsEnabled keeps the requested value.
                CDtDefines.Logger.LogErrorException(ex);
                // 16.9.14 MG_SSD_0007
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0007", "SSG34031");
            }
        }
        #endregion Status - Set
    }
}
