/*
 * Records how one print attribute was affected by a print-settings conflict: its attribute ID, two
 * flags and an AttributeStateKind state. ToString joins these into one line of text. None of the
 * properties is validated, and the file does not set any of them itself.
 */
namespace Selnevel.elroVo.Binder.Conflict {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using Selnevel.elroVo.Binder.Common;

    /// <summary>
    /// 印刷設定の競合で影響を受けた属性情報クラス
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "外部仕様")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "外部仕様")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "外部仕様")]
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "CDtAffectedAttributeData")]
    internal class CDtAffectedAttributeData {

        /// <summary>
        /// 属性状態
        /// </summary>
        public enum AttributeStateKind {

            /// <summary>
            /// 状態未定義（競合解消処理でのみ使用するもの）
            /// </summary>
            None,

            /// <summary>
            /// 有効
            /// </summary>
            Valid,

            /// <summary>
            /// 無効
            /// </summary>
            Invalid,

            /// <summary>
            /// 条件
            /// </summary>
            Condition
        }

        #region メンバプロパティー

        /// <summary>
        /// 属性IDの取得／設定をします。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "外部仕様")]
        public DtAttribute AttributeID {

            // InvariantCulture 使用可能
            [SuppressMessage( "Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Enum.ToString", Justification = "外部仕様" )]
            get;
            
            // A plain auto property with no range check, so any DtAttribute value, named or not,
            // is stored as given.
            set;
        }

        /// <summary>
        /// 四捨五入判定値を持っているかの取得／設定をします。
        /// </summary>
        public bool IsRoundValue {
            // Defaults to false on a new instance, as does IsUpdateAlternative; callers set both
            // flags.
            get;
            set;
        }

        /// <summary>
        /// 代替値から値を更新するかの取得／設定をします。
        /// </summary>
        public bool IsUpdateAlternative {
            get;
            set;
        }

        /// <summary>
        /// 属性状態の取得／設定を行います。
        /// </summary>
        public AttributeStateKind AttributeState {
            // A new instance starts at None, the enum's first and therefore zero value, until a
            // caller assigns Valid, Invalid or Condition.
            get;
            set;
        }

        #endregion

        #region メンバメソッド

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "1.0.0 ライブラリ／アプリ統合")]
        public override string ToString() {
            // Every segment, the first included, begins with ", ", and all values are formatted
            // with the current culture.
            StringBuilder sb = new StringBuilder();
            // base here is object, so this segment holds the type's full name rather than any
            // field.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AttributeID: {0}", this.AttributeID);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsRoundValue: {0}", this.IsRoundValue);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsUpdateAlternative: {0}", this.IsUpdateAlternative);
            // The enum is written by member name, for example "AttributeState: None" on a fresh
            // instance.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AttributeState: {0}", this.AttributeState);

            return sb.ToString();
        }

        #endregion

    }
}
