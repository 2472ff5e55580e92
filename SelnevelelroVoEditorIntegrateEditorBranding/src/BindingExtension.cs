using System;
using System.Windows;
using System.Windows.Markup;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Branding
{
    /// <summary>
    /// XAML から用語集の文字列を参照するマークアップ拡張
    /// （<c>{editorHelpers:Binding GetString, DictionaryKey=キー}</c>）。
    /// アプリケーションのリソースにマージされた用語集（gl_elrovo_*.xaml）のキーを動的リソースとして参照するので、
    /// 用語集が後からマージされても表示に反映される。
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class BindingExtension : MarkupExtension
    {
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public BindingExtension()
        {
        }

        /// <summary>
        /// 取得方法を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="i_path">取得方法（GetString: 用語集の文字列）</param>
        public BindingExtension(string i_path)
        {
            this.Path = i_path;
        }

        /// <summary>
        /// 取得方法（GetString: 用語集の文字列）
        /// </summary>
        [ConstructorArgument("i_path")]
        public string Path { get; set; }

        /// <summary>
        /// 用語集のキー
        /// </summary>
        public string DictionaryKey { get; set; }

        /// <summary>
        /// 用語集のキーを動的リソースとして参照した値を返します。
        /// </summary>
        /// <param name="serviceProvider">サービスプロバイダー</param>
        /// <returns>設定先に与える値</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(this.DictionaryKey))
            {
                throw new InvalidOperationException("DictionaryKey is not set.");
            }
            return new DynamicResourceExtension(this.DictionaryKey).ProvideValue(serviceProvider);
        }
    }
}
