/*
 * Holds one registry entry as address, key name and data value. When constructed, every
 * [INSTALLDIR] token in the address, key and string data is replaced by the install path.
 * Non-string data is kept as given, and the ToString text is built once because the fields never
 * change afterwards.
 */
using System;
using Selnevel.elroVo.OfficeToolbar;

namespace Selnevel.elroVo.OfficeToolbar {
    internal class CDtRegistryData {
        private string m_address;
        private string m_keyValue;
        private object m_dataValue;
        private string toStringValue;

        public CDtRegistryData( string i_address, string i_keyValue, object i_dataValue ) {
            this.m_address = GetReplace( i_address );
            this.m_keyValue = GetReplace( i_keyValue );
            // i_dataValue must not be null, since GetType is called on it.
            if( i_dataValue.GetType() == typeof( string ) ) {
                this.m_dataValue = GetReplace( (string)i_dataValue );
            } else {
                this.m_dataValue = i_dataValue;
            }


            this.toStringValue = "[" + this.m_address + "][" + this.m_keyValue + "][" + this.m_dataValue + "]";
        }
        internal static string GetReplace( string i_value ) {

            // Null passes through unchanged, so a missing address or key stays null.
            if( i_value == null ) {
                return null;
            }
            return i_value.Replace( "[INSTALLDIR]", CDtAbstractOfficeToolbar.GetInstallPath() );
        }

        public string Address {
            get {
                return m_address;
            }
        }

        public string KeyValue {
            get {
                return m_keyValue;
            }
        }

        public object DataValue {
            get {
                return m_dataValue;
            }
        }

        public override string ToString() {
            return this.toStringValue;
        }

    }
}
