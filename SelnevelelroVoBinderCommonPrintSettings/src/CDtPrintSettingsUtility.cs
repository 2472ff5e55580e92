using System;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Common.PrintSettings
{
    /// <summary>
    /// 印刷設定値を扱うユーティリティクラス
    /// </summary>
    public static class CDtPrintSettingsUtility
    {
        /// <summary>
        /// 印刷設定値の複製を作成する
        /// </summary>
        /// <remarks>
        /// ICloneable、または公開の引数なし Clone メソッドを持つ値(スタンプ、ヘッダー・フッター等の設定クラス)は複製を返す。
        /// 列挙・数値・文字列・構造体などの値はそのまま返す(変更されないため共有してよい)。
        /// </remarks>
        /// <param name="i_value">印刷設定値</param>
        /// <returns>複製した印刷設定値</returns>
        public static object CopyValue(object i_value)
        {
            if (i_value == null)
            {
                return null;
            }

            var cloneable = i_value as ICloneable;
            if (cloneable != null && !(i_value is string))
            {
                return cloneable.Clone();
            }

            Type type = i_value.GetType();
            if (type.IsValueType)
            {
                return i_value;
            }

            MethodInfo clone = type.GetMethod("Clone", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            return (clone != null) ? clone.Invoke(i_value, null) : i_value;
        }

        /// <summary>
        /// 印刷設定値が等しいかを判定する
        /// </summary>
        /// <remarks>
        /// 文字列は改行コード(CRLF/CR/LF)の違いを無視して比較する。
        /// </remarks>
        /// <param name="i_value1">印刷設定値1</param>
        /// <param name="i_value2">印刷設定値2</param>
        /// <returns>true:等しい false:等しくない</returns>
        public static bool AttributeValueEquals(object i_value1, object i_value2)
        {
            string text1 = i_value1 as string;
            string text2 = i_value2 as string;
            if (text1 != null && text2 != null)
            {
                return string.Equals(normalizeNewLine(text1), normalizeNewLine(text2), StringComparison.Ordinal);
            }
            return object.Equals(i_value1, i_value2);
        }

        /// <summary>
        /// 改行コードを LF にそろえる
        /// </summary>
        private static string normalizeNewLine(string i_text)
        {
            return i_text.Replace("\r\n", "\n").Replace('\r', '\n');
        }
    }
}
