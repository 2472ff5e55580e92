/*
 * Provides two unrelated helpers: resolving a Type from its name, and checking the arguments of
 * the search API. Type lookup tries Type.GetType and then every assembly loaded in the current
 * AppDomain. Search validation walks the condition tree recursively. It carries the first operator
 * seen by ref, so operator mixing is judged across nested lists as well as within one list.
 */
using System;
using System.Drawing;
using System.Reflection;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// DMSサーバの独自実装メソッドを提供するクラス
	/// </summary>
	public static class CDtDMSCommonMethod
	{
		/// <summary>
		/// 型名から型クラスのインスタンスを取得する
		/// </summary>
		/// <param name="typeName">型名</param>
		/// <returns>指定した型</returns>
		public static Type GetTypeFromTypeName(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
			}
			Type type = getTypeFromTypeNameCore(typeName);
			// When lookup fails and the name contains ".Color", the method touches
			// System.Drawing.Color, retries, and otherwise falls back to typeof(Color). Such names
			// therefore always resolve to a type, while other unknown names return null.
			if (type == null && typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)
			{
				Color color = Color.Red;
				bool? ans1 = color.IsEmpty; // warning CS0219回避
				type = getTypeFromTypeNameCore(typeName);
				if (type == null)
				{
					type = typeof(Color);
				}
			}
			return type;
		}

		/// <summary>
		/// 型名から型クラスのインスタンスを取得する
		/// </summary>
		/// <param name="typeName">型名</param>
		/// <returns>指定した型</returns>
		private static Type getTypeFromTypeNameCore(string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type == null)
			{
				Assembly[] assemblys = AppDomain.CurrentDomain.GetAssemblies();
				// Assemblies are searched in the order GetAssemblies returns them and the first
				// match wins, so a name found in two assemblies resolves to the earlier one.
				foreach (Assembly assembly in assemblys)
				{
					type = assembly.GetType(typeName);
					if (type != null)
					{
						break;
					}
				}
			}
			return type;
		}

		/// <summary>
		/// DMS独自の Search API の引数検証
		/// </summary>
		/// <param name="i_searchCondition">絞り込み搜索条件</param>
		/// <param name="i_folder">搜索基点のフォルダ アイテム</param>
		/// <param name="i_maxCount">抽出件数</param>
		/// <param name="i_inlineFlg">全文搜索条件指定</param>
		/// <param name="i_allowMix">演算子の混在を許可するか</param>
		public static void ValidateSearchApiArguments(CDtSearchCondition i_searchCondition, CDtItem i_folder, int i_maxCount, bool i_inlineFlg, bool i_allowMix)
		{
			// DMS独自の引数チェック
			checkSearchCollection(i_searchCondition, i_inlineFlg, i_allowMix);
			// Operator and attribute checks run before the count and folder checks.
			checkData(i_maxCount, i_folder);
		}

		/// <summary>
		/// DMS独自の Search API の引数検証
		/// </summary>
		/// <param name="i_maxCount">抽出件数</param>
		/// <param name="i_folder">フォルダ アイテム</param>
		private static void checkData(int i_maxCount, CDtItem i_folder)
		{
			// A count of zero is accepted, and so is a null folder; a non-null folder must be a
			// FOLDER.
			if (i_maxCount < 0)
			{
				throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
			}
			if (i_folder != null && i_folder.FileType != DtItemType.FOLDER)
			{
				throw CDtArgumentException.NewInstance("Parameter 'Folder' is not folder item.");
			}
		}

		/// <summary>
		/// DMS独自の Search API の引数検証
		/// </summary>
		/// <param name="i_searchCondition">絞り込み搜索条件</param>
		/// <param name="inlineFlg">全文搜索条件指定</param>
		/// <param name="allowMix">演算子の混在を許可するか</param>
		private static void checkSearchCollection(CDtSearchCondition i_searchCondition, bool inlineFlg, bool allowMix)
		{
			// 引数未設定チェック
			if (i_searchCondition == null)
			{
				// A null condition passes with no checks.
				return;
			}
			string symbol = null;
			checkSearchCollection(i_searchCondition.SearchValueList, inlineFlg, allowMix, ref symbol);
		}

		/// <summary>
		/// DMS独自の Search API の引数検証
		/// </summary>
		/// <param name="searchValue">絞り込み搜索条件</param>
		/// <param name="inlineFlg">全文搜索条件指定</param>
		/// <param name="allowMixSymbol">演算子の混在を許可するか</param>
		/// <param name="symbol">演算子</param>
		private static void checkSearchCollection(CDtSearchValueList searchValue, bool inlineFlg, bool allowMixSymbol, ref string symbol)
		{
			for (int i = 0; i < searchValue.Count; i++)
			{
				if (searchValue[i] is CDtSearchData)
				{
					CDtSearchData cDtSearchData = searchValue[i] as CDtSearchData;
					// With inlineFlg true, every search datum must be the full-text property; with
					// it false, none may be, so text and attribute criteria never mix in one
					// condition.
					if (cDtSearchData.ItemProperty.Item.Equals("Selnevel.elroVo.FileInLineText"))
					{
						if (!inlineFlg)
						{
							throw CDtArgumentException.NewInstance("The attribute search can't be done.SearchCondition is invalid.");
						}
					}
					else if (inlineFlg)
					{
						throw CDtArgumentException.NewInstance("The text search can't be done.SearchCondition is invalid.");
					}
					// DateTime values must have Kind Utc; Local or Unspecified values are
					// rejected.
					if (cDtSearchData.ItemProperty.Format == typeof(DateTime) && ((DateTime)cDtSearchData.ItemProperty.Value).Kind != DateTimeKind.Utc)
					{
						throw CDtArgumentException.NewInstance("DateTime.Kind is illegal. DateTime.Kind must be DateTimeKind.Utc. :DateTime.Kind=" + ((DateTime)cDtSearchData.ItemProperty.Value).Kind.ToString());
					}
				}
				else if (searchValue[i] is CDtSearchValueList)
				{
					// Nested lists share the same symbol, so with allowMix false, "a AND (b OR c)"
					// throws at OR.
					checkSearchCollection(searchValue[i] as CDtSearchValueList, inlineFlg, allowMixSymbol, ref symbol);
				}
				else
				{
					if (!(searchValue[i] is string))
					{
						throw CDtArgumentException.NewInstance("An unsupported type(" + searchValue[i].GetType() + ") is in the array.");
					}
					// The first operator string anywhere in the tree is recorded. Later ones are
					// compared with case-sensitive Equals, so "and" after "AND" counts as mixed.
					if (symbol == null)
					{
						symbol = (searchValue[i] as string);
					}
					else if (!allowMixSymbol && !symbol.Equals(searchValue[i] as string))
					{
						throw CDtArgumentException.NewInstance("Any operation symbol is mixed.SearchCondition is invalid.");
					}
					// Regardless of allowMix, a list whose last element is AND or OR in any case
					// is rejected, for example ["a", "AND"].
					if (i == searchValue.Count - 1 && (string.Equals((string)searchValue[i], "OR", StringComparison.OrdinalIgnoreCase) || string.Equals((string)searchValue[i], "AND", StringComparison.OrdinalIgnoreCase)))
					{
						throw CDtArgumentException.NewInstance("SearchCondition can't end with AND/OR operator.");
					}
				}
			}
		}
	}
}
