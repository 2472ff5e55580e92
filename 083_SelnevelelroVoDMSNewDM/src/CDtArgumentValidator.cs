/*
 * Static argument checks for item operations. Null arguments raise CDtArgumentException, while
 * forbidden names and paths outside the cabinet raise CDtDMSArgumentException carrying the item
 * location. The cabinet overload runs the item name checks first, so one call covers both checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// 旧DMSサーバプロトコルハンドラーの引数チェッククラス
	/// </summary>
	internal static class CDtArgumentValidator
	{
		/// <summary>
		/// 使用禁止文字(/\:*?"<>|#{}%&~)
		/// </summary>
		public static readonly string[] SUPPRESSION_CHARACTERS = new string[] { "/", "\\", ":", "*", "?", "\"", "<", ">", "|", "#", "{", "}", "%", "&", "~" };

		/// <summary>
		/// nullチェックを行います
		/// </summary>
		/// <param name="i_argument">引数</param>
		public static void ValidateArgument(string i_argument)
		{
			if (i_argument == null)
			{
				throw CDtArgumentException.NewInstance("Expected variable is not null, but null.");
			}
		}

		/// <summary>
		/// nullチェックを行います
		/// </summary>
		/// <param name="i_argument">引数</param>
		public static void ValidateArgument(CDtItem i_argument)
		{
			// 引数チェック
			if ((i_argument == null) || (i_argument.Location == null))
			{
				throw CDtArgumentException.NewInstance("Argument i_item is null.");
			}
			// ファイル名の末端を取得
			string iLeafRef = CDtItemParser.GetFileLeafName(i_argument);

			// 使用禁止文字が含まれていないかチェック
			foreach (string suppressionCharachter in SUPPRESSION_CHARACTERS)
			{
				// Only the leaf name from CDtItemParser is tested, so separators in the parent
				// part of Location are allowed; "a#b.txt" fails here.
				if (iLeafRef.IndexOf(suppressionCharachter, StringComparison.OrdinalIgnoreCase) != -1)
				{
					throw CDtDMSArgumentException.NewInstance(
							"A suppression character is included in URL. 【" + string.Join(" ", SUPPRESSION_CHARACTERS) + "】",
							i_argument.Location,
							(uint)1);
				}
			}

			// ドットの位置をチェック
			if (iLeafRef.StartsWith(".", StringComparison.OrdinalIgnoreCase) || iLeafRef.EndsWith(".", StringComparison.OrdinalIgnoreCase))
			{
				// Reached only when no forbidden symbol is present. ".hidden" and "name." fail
				// here, and "a..b" fails the next check.
				throw CDtDMSArgumentException.NewInstance(
							"Dot symbol is included at the first or last in URL.",
							i_argument.Location,
							(uint)1);
			}

			// ドット2連続のチェック
			if (iLeafRef.IndexOf("..", StringComparison.OrdinalIgnoreCase) != -1)
			{
				throw CDtDMSArgumentException.NewInstance(
							"A consecutive period is included in URL.",
							i_argument.Location,
							(uint)1);
			}
		}

		/// <summary>
		/// 引数チェックを行います
		/// </summary>
		/// <param name="i_cabinetPath">キャビネットパス</param>
		/// <param name="i_item">アイテム</param>
		public static void ValidateArgument(string i_cabinetPath, CDtItem i_item)
		{
			// 使用禁止文字を含む場合、判定(/\:*?"<>|#{}%&~)
			ValidateArgument(i_item);

			// 配下のパスかチェック
			if (!i_item.Location.StartsWith(i_cabinetPath, StringComparison.OrdinalIgnoreCase))
			{
				throw CDtDMSArgumentException.NewInstance("Item.Location is out of cabinet scope. CabinetRootLocation=" + i_cabinetPath + " Item.Location=" + i_item.Location);
			}
		}

		/// <summary>
		/// 引数チェックを行います
		/// </summary>
		/// <param name="i_argument">引数</param>
		public static void ValidateArgument(ref CDtThumbnailsRequest i_argument)
		{
			// nullの場合は暗黙的にCDtThumbnailsRequestのインスタンスを作成する
			// 引数チェック
			if (i_argument == null)
			{
				// Replaces a null argument through ref, so the caller's variable holds a default
				// request afterwards; this overload never throws.
				i_argument = new CDtThumbnailsRequest();
			}
		}

		/// <summary>
		/// 引数チェックを行います
		/// </summary>
		/// <param name="i_argument">引数</param>
		public static void ValidateArgument(IList<CDtItemProperty> i_argument)
		{
			// 引数チェック
			if (i_argument == null)
			{
				throw CDtArgumentException.NewInstance("Argument i_requestProperties is null.");
			}
		}

		/// <summary>
		/// 引数チェックを行います
		/// </summary>
		/// <param name="i_argument">引数(更新対象プロパティのリスト)</param>
		public static void ValidateUpdatePropertiesArgument(IList<CDtItemProperty> i_argument)
		{
			// There is no null check here; a null list fails inside Where. Read-only properties
			// are checked first, then duplicate keys, and both checks walk the whole list.
			IEnumerable<CDtItemProperty> invalidItemProperties = i_argument.Where(x => x.IsSystemEditable == false);

			// 読み取り専用のプロパティと重複していないかをチェック
			if (invalidItemProperties.Count() > 0)
			{
				System.Text.StringBuilder errreason = new System.Text.StringBuilder("Uneditable itemproperty is specified. ItemProperty=");
				foreach (CDtItemProperty dt in invalidItemProperties)
				{
					errreason.Append(dt.Item);
					errreason.Append(",");
				}

				// Names of all non-editable properties are listed. For properties A and B, the
				// message ends "ItemProperty=A,B" once the trailing comma is trimmed.
				throw CDtArgumentException.NewInstance(errreason.ToString().TrimEnd(','));
			}

			// プロパティのKeyの重複チェック
			foreach (CDtItemProperty property in i_argument)
			{
				try
				{
					// SingleOrDefault throws InvalidOperationException when two or more entries
					// share this Item key, and that is turned into the duplicate-key error. The
					// returned value itself is not used.
					i_argument.SingleOrDefault(x => x.Item == property.Item);
				}
				catch (InvalidOperationException)
				{
					throw CDtDMSArgumentException.NewInstance("Item has already been added. Key in dictionary: '" + property.Item + "'  Key being added: '" + property.Item + "'");
				}
			}
		}

		/// <summary>
		/// 引数チェック:ファイルチェック
		/// </summary>
		/// <param name="i_file">アイテム</param>
		public static void ValidateFileArgument(CDtItem i_file)
		{
			// FileType が File でない場合
			if (i_file.FileType != DtItemType.FILE)
			{
				// Only DtItemType.FILE passes; folders and any other type are rejected, and the
				// item itself is not null-checked.
				throw CDtArgumentException.NewInstance("Item's FileType isn't File. Item=" + i_file.Location);
			}
		}
	}
}
