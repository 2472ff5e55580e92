using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    using Selnevel.elroVo.Editor.Binder.Editor.Converter;

    /// <summary>
    ///  選択された印刷対象ファイルに応じて、ボタンの活性状態を変更するバインディングクラスです。
    /// ※直接 myButton.IsEnabled にバインドしても実現できますが、
    /// 　比較的頻繁にボタンの使用制御の変更要求が発生するため
    /// 　コンバータ/データバインディングを共通化し、生成インスタンス数を抑えます。
    /// </summary>
    public class CDtTargetObjectIsEnabledBinding : Binding
    {
        /// <summary>
        /// 内部で使用する、
        /// ValueConverter です。
        /// </summary>
        private static CDtNotNullToBooleanConverter s_converter = new CDtNotNullToBooleanConverter();

        /// <summary>
        ///  コンストラクタです。
        /// </summary>
        public CDtTargetObjectIsEnabledBinding()
        {
            // 自身をバインディング元に指定
            this.RelativeSource = new RelativeSource(RelativeSourceMode.Self);

            // 片方向バインディング指定
            this.Mode = BindingMode.OneWay;

            // バインディング元プロパティ名指定
            this.Path = new System.Windows.PropertyPath("TargetObject");

            // 設定した値を boolean に変換して受け取る Converter の指定
            this.Converter = s_converter;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>クラスの文字表現</returns>
        public override string ToString()
        {
            // Only the base text is shown here. The self source, TargetObject path, one-way mode
            // and shared converter set in the constructor are not added.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
