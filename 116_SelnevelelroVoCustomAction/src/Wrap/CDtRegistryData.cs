/*
 * Holds one registry entry to be written, checked or removed: a key path under the base key, a
 * value name (null for the key's default value) and the data (null meaning the key is only
 * created). The constructor substitutes [INSTALLDIR] in the path, the name and any string data
 * with CDtThereforeUtility.GetInstallPath(), so the install path must be set before entries are
 * built. The ToString text is also fixed at construction.
 */
using System;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    internal class CDtRegistryData
    {

        string m_address;
        /// <summary>
        /// 登録・削除を行うレジストリアドレスを取得する。
        /// </summary>
        public string Address
        {
            get { return m_address; }
        }
        string m_keyValue;
        /// <summary>
        /// 登録・削除を行うアドレスのキー値を取得する。
        /// </summary>
        public string KeyValue
        {
            get { return m_keyValue; }
        }
        object m_dataValue;
        /// <summary>
        /// 登録・削除を行うアドレスのキー値の値を取得する。
        /// </summary>
        public object DataValue
        {
            get { return m_dataValue; }
        }

        string toStringValue;

        public CDtRegistryData( string i_address, string i_keyValue, object i_dataValue )
        {
            this.m_address = GetReplace( i_address );
            this.m_keyValue = GetReplace( i_keyValue );
            // Only string data goes through substitution; data of any other type is stored as
            // given.
            if (null != i_dataValue && (i_dataValue.GetType() == typeof(string)))
            {
                this.m_dataValue = GetReplace((string)i_dataValue);
            }
            else
            {
                this.m_dataValue = i_dataValue;
            }

            // Null parts print as empty brackets, e.g. SOFTWARE\Classes\X with a null name and
            // data X gives [SOFTWARE\Classes\X][][X].
            this.toStringValue = string.Format( "[{0}][{1}][{2}]", this.m_address, this.m_keyValue, this.m_dataValue );
        }

        internal static string GetReplace( string i_value )
        {
            if (null == i_value)
            {
                return null;
            }
            return i_value.Replace( "[INSTALLDIR]", CDtThereforeUtility.GetInstallPath() );
        }

        /// <summary>
        /// 最初に登録した値を返却する。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.toStringValue;
        }
    }
}
