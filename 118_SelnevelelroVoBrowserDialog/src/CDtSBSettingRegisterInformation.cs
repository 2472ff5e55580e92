using System;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// **********************************************************************
    /// <summary>
    /// This class is save information input by user 
    /// </summary>
    /// **********************************************************************
    public class CDtSBSettingRegisterInformation
    {
        #region Define
        // Custom menu button
        CDtCustomMenuButton m_customMenuButton;

        // AddButtonInfo
        AddButtonInfo m_addButtonInfo;

        // Save SendButtonData
        CDtSBSettingSendButtonData m_sendButtonData;

        // Save ButtonSpecInfo
        CDtSBSettingButtonSpecInformation m_buttonSpecInfo;

        // Exist logon status flag
        Boolean m_logonStatus;
        #endregion

        #region Add Event
        #endregion

        #region Property
        /// **********************************************************************
        /// <summary>
        /// Property for setting CustomMenuButton by CDtCustomMenuButton class
        /// </summary>
        /// **********************************************************************
        public CDtCustomMenuButton CustomMenuButton
        {
            get { return m_customMenuButton; }
            set { m_customMenuButton = value; }
        }

        /// **********************************************************************
        /// <summary>
        /// Property for setting AddButtonInformation by AddButtonInfo class
        /// </summary>
        /// **********************************************************************
        public AddButtonInfo AddButtonInformation
        {
            // Read-only, like SendButtonData and ButtonSpecInfo: the constructor fixes these
            // objects for the life of the holder. The pages change their contents, not the
            // objects.
            get { return m_addButtonInfo; }
        }

        /// **********************************************************************
        /// <summary>
        /// Property for setting SendButtonData by CDtSBSettingSendButtonData class
        /// </summary>
        /// **********************************************************************
        public CDtSBSettingSendButtonData SendButtonData
        {
            get { return m_sendButtonData; }
        }

        /// **********************************************************************
        /// <summary>
        /// Property for setting ButtonSpecInfo by CDtSBSettingButtonSpecInformation class
        /// </summary>
        /// **********************************************************************
        public CDtSBSettingButtonSpecInformation ButtonSpecInfo
        {
            get { return m_buttonSpecInfo; }
        }

        /// **********************************************************************
        /// <summary>
        /// Property for getting and setting LogonStatus by Bool
        /// </summary>
        /// **********************************************************************
        public Boolean LogonStatus
        {
            get { return m_logonStatus; }
            set { m_logonStatus = value; }
        }

        /// **********************************************************************
        /// <summary>
        /// Property for getting and setting IsShared by Bool
        /// </summary>
        /// **********************************************************************
        public Boolean IsShared
        {
            // This is an auto-property, unlike LogonStatus. The constructor still sets it to false
            // explicitly, which is already its default.
            get;
            set;
        }
        #endregion

        /// **********************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_customMenuButton">Custom menu button information</param>
        /// <param name="i_addButtonInfo">設定情報を取得するためのクラス</param>
        /// <param name="i_sendButtonData">CDtSBSettingSendButtonData</param>
        /// <param name="i_buttonSpecInfo">ボタン個別設定画面へ表示する設定値</param>
        /// <return>none</return>
        /// **********************************************************************
        public CDtSBSettingRegisterInformation(
                    CDtCustomMenuButton i_customMenuButton,
                    AddButtonInfo i_addButtonInfo,
                    CDtSBSettingSendButtonData i_sendButtonData,
                    CDtSBSettingButtonSpecInformation i_buttonSpecInfo)
        {
            //initial variable
            m_customMenuButton   = i_customMenuButton;
            // Arguments are stored as given, with no null check. A null passed here shows up only
            // when a page reads the property.
            m_addButtonInfo      = i_addButtonInfo;
            m_sendButtonData     = i_sendButtonData;
            m_buttonSpecInfo     = i_buttonSpecInfo;
            // A new holder always starts with LogonStatus and IsShared false. Callers set them
            // after construction.
            m_logonStatus        = false;
            this.IsShared        = false;
        }
    }
}
