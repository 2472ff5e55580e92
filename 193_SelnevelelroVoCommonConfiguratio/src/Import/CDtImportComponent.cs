/*
 * Holds one component's setting ID, module name and namespace, which can only be set from inside
 * this assembly, and reports whether all three are filled in.
 */
using System.Globalization;

namespace Selnevel.elroVo.Common.Configuration.Import {
    /// <summary>
    /// 実装のみ
    /// CDtComponent
    /// </summary>
    public class CDtImportComponent {
        /// <summary>
        /// 設定ID
        /// </summary>
        public string SettingID {
            get;
            internal set;
        }

        /// <summary>
        /// リフレクションに使用するモジュール名
        /// </summary>
        public string Module {
            get;
            internal set;
        }

        /// <summary>
        /// リフレクションに使用する名前空間文字列
        /// </summary>
        public string NameSpace {
            get;
            internal set;
        }

        /// <summary>
        /// Checks SettingID, Module and NameSpace in that order and returns false at the first one
        /// that is null or empty; returns true only when all three are set.
        /// </summary>
        public bool ValidateProperty() {
            //設定IDチェック
            if( string.IsNullOrEmpty( SettingID ) ) {
                return false;
            }
            //モジュール名チェック
            if( string.IsNullOrEmpty( Module ) ) {
                return false;
            }
            //名前空間チェック
            if( string.IsNullOrEmpty( NameSpace ) ) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// デバッグ用
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Invariant culture keeps the text the same under any thread culture, and a null value
            // prints as empty brackets.
            return string.Format( CultureInfo.InvariantCulture, "SettingID=[{0}], Module=[{1}], NameSpace=[{2}]", SettingID, Module, NameSpace );
        }
    }
}
