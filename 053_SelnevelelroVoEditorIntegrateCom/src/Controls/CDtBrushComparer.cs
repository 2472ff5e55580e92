/*
 * Lets hash-based collections and lookups treat two solid-colour brushes with equal colour and
 * opacity as the same brush, while any other kind of brush matches only itself.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Media;

    /// <summary>
    /// ブラシを色で比較するクラス（EqualityComparerクラスのBrush版）
    /// </summary>
    /// <remarks>
    /// 単色ブラシ同士は色と不透明度が同じなら等しいとし、それ以外のブラシは同じインスタンスのときだけ等しいとする。
    /// </remarks>
    public class CDtBrushComparer : IEqualityComparer<Brush>
    {
        #region IEqualityComparer<Brush>

        /// <summary>
        /// 2つのブラシが等しいかどうかを返す
        /// </summary>
        /// <param name="x">比較するブラシ</param>
        /// <param name="y">比較するブラシ</param>
        /// <returns>等しい場合true</returns>
        public bool Equals(Brush x, Brush y)
        {
            // Covers both the same instance and two nulls.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            SolidColorBrush solidX = x as SolidColorBrush;
            SolidColorBrush solidY = y as SolidColorBrush;
            // A non-solid brush reaches this point only when it differs from the other by
            // reference, so it never equals any other brush.
            if (solidX == null || solidY == null)
            {
                return false;
            }
            return solidX.Color == solidY.Color && solidX.Opacity == solidY.Opacity;
        }

        /// <summary>
        /// ブラシのハッシュコードを返す
        /// </summary>
        /// <param name="obj">ブラシ</param>
        /// <returns>ハッシュコード</returns>
        public int GetHashCode(Brush obj)
        {
            if (obj == null)
            {
                return 0;
            }

            SolidColorBrush solid = obj as SolidColorBrush;
            if (solid == null)
            {
                // Uses the identity hash, ignoring any overridden GetHashCode, to agree with
                // Equals comparing these brushes by reference.
                return RuntimeHelpers.GetHashCode(obj);
            }
            // Built from the same two values Equals compares, so equal solid brushes hash alike. A
            // brush whose colour changes while it is stored as a key will hash differently
            // afterwards.
            return solid.Color.GetHashCode() ^ solid.Opacity.GetHashCode();
        }

        #endregion
    }
}
