/*
 * Gives typed static access to the fax cooperation values held in one shared
 * CDtSystemConfiguration, which the static constructor opens once. Each property getter starts
 * from a built-in default, passes it by reference to getFaxSystemSettingsValue, and returns
 * whatever is left in it. Read errors are logged and do not propagate. Setters go through
 * setFaxSystemSettingsValue, which logs and rethrows. SaveFax force-saves the FAX configuration
 * unless IsWriteSystemConfigFile is false, and Refresh reloads it, from defaults when asked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// FAX連携システム設定情報の値を保持するクラス
    /// </summary>
    public static class CDtFaxCooperationSystemSettingManager
    {
        /// <summary>
        /// The single configuration instance shared by every property and method; it stays in place
        /// even when Open fails in the static constructor.
        /// </summary>
        static CDtSystemConfiguration s_systemFaxSettings = new CDtSystemConfiguration();
        /// <summary>
        /// Gates SaveFax only; getters and setters still work on the shared configuration when it
        /// is false.
        /// </summary>
        static bool s_isWriteSystemConfigFile = true;

        #region properties

        /// <summary> DocumentNameMatching </summary>
        public static bool IsDocumentNameMatchingChecked
        {
            get
            {
                var value = false;
                // False is the result when the key yields nothing else.
                getFaxSystemSettingsValue( "DocumentNameMatching", ref value );
                return value;
            }
            set
            {
                setFaxSystemSettingsValue( "DocumentNameMatching", value );
            }
        }

        /// <summary> FAXSendKey(SelectedSplitCharacter) </summary>
        public static string SelectedSplitCharacter
        {
            get
            {
                // The default separator is "-", which matches the separator used by the default
                // DocumentNameRule.
                var value = "-";
                getFaxSystemSettingsValue( "SelectedSplitCharacter", ref value );
                return value;
            }
            set
            {
                setFaxSystemSettingsValue( "SelectedSplitCharacter", value );
            }
        }

        /// <summary> (SelectedDocumentNamePosition) </summary>
        public static int SelectedDocumentNamePosition
        {
            get
            {
                var buf = "1";
                getFaxSystemSettingsValue( "SelectedDocumentNamePosition", ref buf );
                int intBuf = 0;
                // The value is stored as a string and TryParse uses the current culture. For
                // example, "2" gives 2, while "x" is logged and the default 1 is returned.
                if ( Int32.TryParse( buf, out intBuf ) == true )
                {
                    return intBuf;
                }
                else
                {
                    CDtDefines.Logger.LogComment( 15, "Int32.Parse Error is SelectedDocumentNamePosition:{0}", buf );
                    buf = "1";
                    // Parsing the constant "1" always succeeds, so this branch always returns 1.
                    return Int32.Parse( buf, CultureInfo.InvariantCulture );
                }
            }
            set
            {
                // Written with the invariant culture so the getter can parse it back.
                setFaxSystemSettingsValue( "SelectedDocumentNamePosition", value.ToString( CultureInfo.InvariantCulture ) );
            }
        }

        /// <summary>(DocumentNamingRule) </summary>
        public static string DocumentNameRule
        {
            get
            {
                // The default rule splits a name into three "-"-separated parts. For example,
                // "A-B-C" gives registName A, splitName2 B and splitName3 C.
                var value = "^(?<registName>[^-]+)-(?<splitName2>[^-]+)-(?<splitName3>[^-]+)";
                getFaxSystemSettingsValue( "DocumentNameRule", ref value );
                return value;
            }
            set
            {
                setFaxSystemSettingsValue( "DocumentNameRule", value );
            }
        }


        /// <summary> FAXSendKeyList</summary>
        public static IList<string> FAXSendKey
        {
            get
            {
                IList<string> selectedFAXSendKey = new List<string>();
                getFaxSystemSettingsValue( "FAXSendKeyList", ref selectedFAXSendKey );
                // An empty list, whether the key is missing or stored empty, falls back to
                // registName and faxNumber; this list has no setter.
                if ( selectedFAXSendKey.Count == 0 )
                {
                    selectedFAXSendKey = new List<string> { "registName" ,"faxNumber" };
                }
                return selectedFAXSendKey;
            }
        }

        /// <summary>(SelectedFAXSendKey) </summary>
        public static string SelectedFAXSendKey
        {
            get
            {
                var value = "registName";
                getFaxSystemSettingsValue( "SelectedFAXSendKey", ref value );
                return value;
            }
            set
            {
                setFaxSystemSettingsValue( "SelectedFAXSendKey", value );
            }
        }

        /// <summary> SplitCharacterList</summary>
        public static IList<string> SplitCharacter
        {
            get
            {
                IList<string> splitCharacter = new List<string>();
                getFaxSystemSettingsValue( "SplitCharacterList", ref splitCharacter );
                // An empty list falls back to hyphen, underscore and space as the split
                // characters.
                if ( splitCharacter.Count == 0 )
                {
                    splitCharacter = new List<string> { "-" , "_" , " " } ;
                }
                return splitCharacter;
            }
        }

        /// <summary> AreaCode </summary>
        public static string AreaCode
        {
            get
            {
                var value = "";
                getFaxSystemSettingsValue( "AreaCode", ref value );
                return value;
            }
            set
            {
                setFaxSystemSettingsValue( "AreaCode", value );
            }
        }


        /// <summary>TargetAddressBook</summary>
        public static int TargetAddressBook
        {
            get
            {
                var buf = "0";
                // Same parsing as SelectedDocumentNamePosition, but the default and fallback are
                // 0.
                getFaxSystemSettingsValue( "TargetAddressBook", ref buf );
                int intBuf = 0;
                if ( Int32.TryParse( buf, out intBuf ) == true )
                {
                    return intBuf;
                }
                else
                {
                    CDtDefines.Logger.LogComment( 15, "Int32.Parse Error is TargetAddressBook:{0}", buf );
                    buf = "0";
                    // Parsing the constant "0" always succeeds, so this branch always returns 0.
                    return Int32.Parse( buf, CultureInfo.InvariantCulture );
                }
            }
            set
            {
                setFaxSystemSettingsValue( "TargetAddressBook", value.ToString( CultureInfo.InvariantCulture ) );
            }
        }
        /// <summary>
        /// IsWriteSystemConfigFile
        /// </summary>
        public static bool IsWriteSystemConfigFile
        {
            get
            {
                return s_isWriteSystemConfigFile;
            }
            set
            {
                s_isWriteSystemConfigFile = value;
            }
        }

        #endregion

        /// <summary>
        /// Runs before the first use of any member. An Open failure is logged and shown in a
        /// message box instead of being thrown, so the type still initializes.
        /// </summary>
        static CDtFaxCooperationSystemSettingManager()
        {
            try
            {
                s_isWriteSystemConfigFile = true;
                s_systemFaxSettings.Open( i_isDefaultLoad: false , i_configurationType: CDtSystemConfiguration.DtConfigurationType.FAXConfiguration );
            }
            catch ( CDtSystemConfigurationException exception )
            {
                CDtDefines.Logger.LogErrorException( exception );
                CDtMessageBoxHelper.ShowMessageBox( false, "MG_SSD_0012", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) );
            }
        }

        #region method
        /// <summary>
        /// Saveを行う
        /// </summary>
        public static void SaveFax()
        {
            if ( s_isWriteSystemConfigFile == false )
            {
                return;
            }
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod( ).DeclaringType.Name + "." + MethodInfo.GetCurrentMethod( ).Name, string.Empty );
                // Saves with ForceSave for the FAX configuration type. A configuration error is
                // logged and then rethrown to the caller.
                s_systemFaxSettings.Save( CDtSystemConfiguration.DtSaveType.ForceSave,
                    CDtSystemConfiguration.DtConfigurationType.FAXConfiguration );
            }
            catch ( CDtSystemConfigurationException exception )
            {
                CDtDefines.Logger.LogErrorException( exception );
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod( ).DeclaringType.Name + "." + MethodInfo.GetCurrentMethod( ).Name );
            }
        }

        /// <summary>
        /// Reload を行う
        /// </summary>
        /// <param name="i_isDefaultLoad">default configuration file is loaded, true</param>
        public static void Refresh( bool i_isDefaultLoad )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodInfo.GetCurrentMethod( ).DeclaringType.Name + "." + MethodInfo.GetCurrentMethod( ).Name );
                // Exceptions are not caught here; the finally block only makes sure the end of the
                // call is logged.
                s_systemFaxSettings.Refresh( i_isDefaultLoad, CDtSystemConfiguration.DtConfigurationType.FAXConfiguration );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodInfo.GetCurrentMethod( ).DeclaringType.Name + "." + MethodInfo.GetCurrentMethod( ).Name );
            }
        }

        /// <summary>
        /// 引数の値をFAX連携システム設定情報から取得する。
        /// </summary>
        /// <param name="i_key">対象キー</param>
        /// <param name="o_value">キーに対して保存されているFAX連携設定引数</param>
        private static void getFaxSystemSettingsValue<TValue>( string i_key, ref TValue o_value )
        {
            // The caller's value doubles as the default. It is passed into GetValueFAX, and
            // whatever buffer holds afterwards is copied back, also after a caught configuration
            // error.
            var buffer = o_value;
            try
            {
                s_systemFaxSettings.GetValueFAX( i_key, ref buffer );
            }
            catch (CDtSystemConfigurationException exception)
            {
                CDtDefines.Logger.LogError( "Key：{0} 詳細エラー内容：{1}", i_key, exception.Message );
            }
            o_value = buffer;
        }

        /// <summary>
        /// 引数の値をFAX連携システム設定情報に設定する。
        /// </summary>
        /// <param name="i_key">変更対象キー</param>
        /// <param name="i_value">i_keyに対して設定するFAX連携設定引数</param>
        private static void setFaxSystemSettingsValue<TValue>( string i_key, TValue i_value )
        {
            try
            {
                // Unlike the getter, errors here are rethrown, so a failed write is not silent.
                s_systemFaxSettings.SetValueFAX ( i_key, i_value );
            }
            catch ( CDtSystemConfigurationException exception )
            {
                CDtDefines.Logger.LogError( "Key：{0} 詳細エラー内容：{1}" , i_key , exception.Message );
                throw;
            }
        }

        #endregion
    }
}
