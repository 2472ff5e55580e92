/*
 * Multi-value converter that turns a resource key into its resource text using a
 * CDtResourceManager supplied as the second binding input. A missing or unset input returns
 * UnsetValue. A key the manager cannot resolve is returned as its own text, so a lookup miss never
 * leaves the display blank.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.CommonUI.Controls.Converter;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;

namespace Selnevel.elroVo.Editor.Binder.Editor.Converter
{
    /// <summary>
    /// リソースキーからリソース文字列に変換するコンバータクラス。
    /// </summary>
    public class CDtResourceKeyToResourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// CDtResourceKeyToResourceConverterの新しいインスタンスを初期化します。
        /// </summary>
        public CDtResourceKeyToResourceConverter()
        {
        }

        /// <summary>
        /// CDtResourceKeyToResourceConverterのデバッグ用文字列を返却します。
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// リソースキーをもとにリソースを取得し、そのリソース内容を返却する。
        /// </summary>
        /// <param name="values">リソースキーとリソースマネージャー</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">コンバータパラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>リソース文字列</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                // A null array throws ArgumentNullException rather than returning a value.
                throw new ArgumentNullException("values");
            }

            // The shared checker looks at the first two entries, and when it reports them null or
            // unset the binding gets UnsetValue.
            if (CDtConvertertParameterChecker.IsValuesNullOrUnsetValue(values, 2))
            {
                return DependencyProperty.UnsetValue;
            }

            object resourceKey = values[0];
            // If the second input is not a CDtResourceManager, this is null, the lookup is
            // skipped, and the key object is returned as it came in, without being turned into a
            // string.
            CDtResourceManager resourceManager = values[1] as CDtResourceManager;
            if (
                    (resourceManager != null)
                    &&
                    (resourceKey != null)
                )
            {
                // The key's text is saved first because resourceKey is overwritten by the lookup
                // result and reused as the return value.
                string tmpName = string.Copy(resourceKey.ToString());
                resourceKey = resourceManager.FindResource(resourceKey.ToString());

                // リソースが取得できなかった場合は元の文字列を保持しておく
                if (resourceKey == null)
                {
                    // On a lookup miss, a key whose text is "PrintTitle" with no matching resource
                    // returns "PrintTitle".
                    resourceKey = tmpName;
                }
            }

            // Returns the resource found, the key text on a miss, or the original key object when
            // no manager was available.
            return resourceKey;
        }

        /// <summary>
        /// CDtResourceKeyToResourceConverter.ConvertBackはサポートしていません。
        /// </summary>
        /// <param name="value">変換されたバインディングのターゲット オブジェクトの value。</param>
        /// <param name="targetTypes">ソース コレクション内の各アイテムの型。</param>
        /// <param name="parameter">Binding の ConverterParameter 値である、使用する変換子のパラメータ。</param>
        /// <param name="culture">コンバーターで使用する文化情報。</param>
        /// <returns>null</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns null, so no value is written back to the sources.
            return null;
        }
    }
}
