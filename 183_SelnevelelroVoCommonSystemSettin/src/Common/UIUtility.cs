/*
 * Walks up the logical tree, starting from an element itself, to find the nearest element of a
 * given type.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{
    /// <summary>UI周辺のユーティリティーです。</summary>
    public static class UIUtility
    {
        /// <summary>
        /// 指定したオブジェクトを開始地点とする論理ツリーから、目的の型の直近のインスタンスを検索します。
        /// </summary>
        /// <param name="i_startObject">検索の開始地点</param>
        /// <param name="i_type">目的の型</param>
        /// <returns>目的の型のインスタンス。見つからなかった場合はnull。</returns>
        public static FrameworkElement FindFrameworkElementFromLogicalParent(FrameworkElement i_startObject, Type i_type)
        {
            // A null type returns null without walking the tree.
            if (i_type == null)
            {
                return null;
            }

            FrameworkElement result = i_startObject;
            while (result != null)
            {
                // IsInstanceOfType also matches derived types, and the start element is tested
                // before any parent.
                if (i_type.IsInstanceOfType(result))
                {
                    break;
                }

                // The search ends with null at the root, or when a logical parent is not a
                // FrameworkElement.
                result = result.Parent as FrameworkElement;
            }

            return result;
        }
    }
}
