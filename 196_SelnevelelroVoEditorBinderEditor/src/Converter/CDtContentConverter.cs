/*
 * One-way value converter that hands a binding the Content of a ContentControl. Null and anything
 * that is not a ContentControl convert to null. Converting back is refused with
 * NotSupportedException, so a binding that uses this converter can only flow from source to
 * target.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;


namespace Selnevel.elroVo.Editor.Binder.Editor.Converter 
{
    /// <summary>
    /// CustomPanelオブジェクトのコンテンツを抽出するコンバータクラス
    /// </summary>
    [ValueConversion(typeof(ContentControl), typeof(UIElement))]
    public class CDtContentConverter : IValueConverter
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtContentConverter()
        {
        }
        #endregion

        #region オーバーライド
        /// <summary>
        /// 文字列化処理
        /// </summary>
        /// <returns>基底クラスで文字列化された文字列</returns>
        public override String ToString()
        {
            // Delegates the formatting to CIwToStringFormatter, passing the current culture, the
            // label "Base" and the base type's text.
            return Selnevel.iW.Common.Library.Log.CIwToStringFormatter.Format(CultureInfo.CurrentCulture, 
                                                                                "Base", base.ToString()
                                                                          );
        }
        #endregion

        #region interface IValueConverter メンバ
        /// <summary>
        /// スキーマのCDtPositionプロパティのオブジェクトをCDtPanelのオブジェクトへ変換-Convertメソッド
        /// </summary>
        /// <param name="value">変換されるオブジェクト(CustomPanel)</param>
        /// <param name="targetType">ターゲットのタイプ</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャクラス</param>
        /// <returns> UIElementのオブジェクトを返却</returns>
        public object Convert(object value, Type targetType, 
                                            object parameter, 
                                            CultureInfo culture)
        {
            // The as cast turns null and every non-ContentControl value into null instead of
            // throwing.
            ContentControl _content = value as ContentControl;
            if (_content != null)
            {
                // Returns the content object itself, which is null when the control holds no
                // content.
                return _content.Content;
            }
            
            return null;
        }

        /// <summary>
        /// CDtPanelのオブジェクトからスキーマのCDtPositionプロパティのオブジェクトへの戻し処理
        /// (現時点で問いてない)
        /// </summary>
        /// <param name="value">変換されるオブジェクト(UIElement)</param>
        /// <param name="targetType">ターゲットのタイプ</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャクラス</param>
        /// <returns> ContentControlのオブジェクトを返却</returns>
        public object ConvertBack(object value, Type targetType, 
                                                object parameter, 
                                                CultureInfo culture)
        {
            // Every call throws, so no value can be written back through this converter.
            throw new NotSupportedException();
        }

        #endregion
    }
}
