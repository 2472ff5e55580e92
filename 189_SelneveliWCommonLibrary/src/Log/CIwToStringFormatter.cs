/*
 * Builds a one-line "name:value " text from alternating name and value arguments, for use in
 * ToString overrides such as CIwPairAction's. Values that are lists or other enumerables, except
 * strings, are expanded by one of two getStringFrom overloads into the form "{[0]a[1]b}". A null
 * provider or argument array throws ArgumentNullException, and an empty or odd-length list throws
 * InvalidOperationException.
 */
namespace Selnevel.iW.Common.Library.Log
{
    using System;
    using System.Collections;
    using System.Text;

    /// <summary>
    /// ToString作成用のヘルパークラス
    /// </summary>
    public static class CIwToStringFormatter
    {
        /// <summary>
        /// 値を:で結合し、空白で区切った文字列を返す
        /// </summary>
        /// <param name="i_provider">フォーマット情報</param>
        /// <param name="i_args">値のペア構造体</param>
        /// <returns>区切られた文字列</returns>
        /// <remarks>
        /// ログで利用される本メソッドの性質上、処理時間をかけていい分けにはいかない
        /// 1度ツールの端に差し込んだら寿命までコピー＆ペーストできる手軽な作りにしたいので
        /// ハッシュコードの仕組みなどを盛り込まずに最も分かりやすい単純な作成処理だけで記述
        /// </remarks>
        public static string Format(IFormatProvider i_provider, params object[] i_args)
        {
            if (i_provider == null)
            {
                throw new ArgumentNullException("i_provider");
            }

            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }

            StringBuilder builder = new StringBuilder();

            int count = i_args.Length;

            if (count == 0)
            {
                throw new InvalidOperationException("argsにが空なのはNG");
            }

            // ("A", 1, "B") is rejected here because the last name has no value.
            if ((count % 2) == 1)
            {
                throw new InvalidOperationException("argsに奇数のリストは不可");
            }

            for (int i = 0; i < count; i += 2)
            {
                object value = i_args[i + 1];
                // IList is tested first so that its elements can be indexed. Strings are excluded
                // from both tests because a string is also an IEnumerable of its characters.
                IList list = value as IList;
                IEnumerable enumerable = value as IEnumerable;

                // リストはインデックス付きで記述する
                if ((list != null) && (value is string) == false)
                {
                    value = getStringFrom(i_provider, list);
                }
                else if ((enumerable != null) && (value is string) == false)
                {
                    value = getStringFrom(i_provider, enumerable);
                }

                // Every pair ends with a space, so the result has a trailing one; ("Base", "x",
                // "n", new[] {1, 2}) gives "Base:x n:{[0]1[1]2} ".
                builder.AppendFormat(i_provider, "{0}:{1} ", i_args[i], value);
            }

            return builder.ToString();
        }

        /// <summary>
        /// 巡回可能型を文字列化に変換
        /// </summary>
        /// <param name="i_provider">フォーマット情報</param>
        /// <param name="i_list">巡回可能型</param>
        /// <returns>文字列</returns>
        /// <remarks>
        /// ログで利用される本メソッドの性質上、処理時間をかけていい分けにはいかない
        /// 1度ツールの端に差し込んだら寿命までコピー＆ペーストできる手軽な作りにしたいので
        /// ハッシュコードの仕組みなどを盛り込まずに最も分かりやすい単純な作成処理だけで記述
        /// </remarks>
        private static string getStringFrom(IFormatProvider i_provider, IList i_list)
        {
            StringBuilder builder = new StringBuilder("{");

            for (int i = 0; i < i_list.Count; ++i)
            {
                // Elements are joined with no separator; each is marked only by its index in
                // brackets.
                builder.AppendFormat(i_provider, "[{0}]{1}", i, i_list[i]);
            }

            builder.Append("}");

            return builder.ToString();
        }

        /// <summary>
        /// 巡回可能型を文字列化に変換
        /// </summary>
        /// <param name="i_provider">フォーマット情報</param>
        /// <param name="i_list">リスト</param>
        /// <returns>文字列</returns>
        private static string getStringFrom(IFormatProvider i_provider, IEnumerable i_list)
        {
            StringBuilder builder = new StringBuilder("{");
            var enumerator = i_list.GetEnumerator();
            int index = 0;
            while (enumerator.MoveNext())
            {
                // The index is counted by hand, since an enumerable has no indexer. A dictionary,
                // for example, is printed entry by entry as its key/value pairs.
                builder.AppendFormat(i_provider, "[{0}]{1}", index, enumerator.Current);
                index++;
            }

            builder.Append("}");

            return builder.ToString();
        }
    }
}
