/*
 * Provides two visual-tree searches used by the multi-select tree: one walks up from an element to
 * the nearest ancestor of a given type, the other walks down depth-first to the first descendant
 * of a given type. Both test candidates with Type.IsInstanceOfType, so derived types match too.
 * Both turn a null argument into a logged error and a null result instead of throwing it to the
 * caller. The tree view also uses the logger held here for its call tracing.
 */
using System;

using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// マルチセレクトコントロールの定義クラス。
	/// </summary>
	internal static class CDtMultiSelectConstants
	{
		/// <summary>
		/// ロガー情報。
		/// </summary>
		internal static readonly CIwLogger Logger = CDtDefines.Logger;

		/// <summary>
		/// 検索対象要素オブジェクトから指定の型のビジュアルツリーの最初の親の要素オブジェクトを
		/// 取り出し、返します。
		/// </summary>
		/// <param name="i_startObject">ビジュアルツリーの取得対象とする要素。</param>
		/// <param name="i_type">取得したいビジュアルツリーの親要素の型。</param>
		/// <returns>要素の最初の親。ない場合は null を返します。</returns>
		internal static DependencyObject GetDependencyObjectFromVisualTree(
			DependencyObject i_startObject,
			Type i_type)
		{
			try
			{
				if (i_startObject == null)
				{
					throw new ArgumentNullException("i_startObject");
				}
				if (i_type == null)
				{
					throw new ArgumentNullException("i_type");
				}

				// The start element itself is tested first, so it is returned when it already has
				// the requested type; the loop ends with null once GetParent runs past the root.
				DependencyObject parentObject = i_startObject;
				while (parentObject != null)
				{
					if (i_type.IsInstanceOfType(parentObject))
					{
						break;
					}
					parentObject = VisualTreeHelper.GetParent(parentObject);
				}

				return parentObject;
			}
			catch (ArgumentNullException exception)
			{
				// ログ出力。
				Logger.LogErrorException(exception);
				return null;
			}
		}

		/// <summary>
		/// 指定されたオブジェクトから特定の型の子を検索します。
		/// </summary>
		/// <param name="i_startObject">子の検索を開始するオブジェクト。</param>
		/// <param name="i_type">検索する子の型。</param>
		/// <returns>一致した子オブジェクト。一致しない場合は null。</returns>
		internal static DependencyObject FindVisualChild(
			DependencyObject i_startObject,
			Type i_type)
		{
			try
			{
				if (i_startObject == null)
				{
					throw new ArgumentNullException("i_startObject");
				}

				if (i_type == null)
				{
					throw new ArgumentNullException("i_type");
				}

				// Children are visited in index order and each child is tested before its own
				// subtree, so the first match in pre-order depth-first order wins; the start
				// object itself is never tested.
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_startObject); i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(i_startObject, i);
					if (child != null)
					{
						// 渡された型のオブジェクトかどうか確認。
						if (i_type.IsInstanceOfType(child))
						{
							return child;
						}

						DependencyObject ret = FindVisualChild(child, i_type);
						if (ret != null)
						{
							return ret;
						}
					}
				}
			}
			catch (ArgumentNullException exception)
			{
				// ログ出力。
				Logger.LogErrorException(exception);
			}
			return null;
		}
	}
}
