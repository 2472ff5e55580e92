using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// フィルタリング条件を表示文字列に変換するコンバータです (フィルタリング設定ダイアログ)。
    /// </summary>
    /// <remarks>
    /// values[0] is a condition or a list of conditions, values[1] the view model's
    /// ConditionGlossaryDict; the result is the condition's text or the list of texts. The
    /// condition combo boxes show these texts, which CDtFilterSettingDialogViewModel maps back to
    /// conditions when the selection changes.
    /// </remarks>
    public class CDtFilterConditionTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// 条件 (または条件の一覧) を表示文字列 (または表示文字列の一覧) に変換します。
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IDictionary<DtFilterCondition, string> dictionary = (values != null && values.Length > 1) ? values[1] as IDictionary<DtFilterCondition, string> : null;
            if (dictionary == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (values[0] is DtFilterCondition)
            {
                string text;
                return dictionary.TryGetValue((DtFilterCondition)values[0], out text) ? text : null;
            }

            IEnumerable<DtFilterCondition> conditions = values[0] as IEnumerable<DtFilterCondition>;
            Collection<string> texts = new Collection<string>();
            if (conditions != null)
            {
                foreach (DtFilterCondition condition in conditions)
                {
                    string text;
                    if (dictionary.TryGetValue(condition, out text))
                    {
                        texts.Add(text);
                    }
                }
            }
            return texts;
        }

        /// <summary>
        /// 逆変換はしません (選択の変更はビューモデルのコマンドが反映する)。
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
