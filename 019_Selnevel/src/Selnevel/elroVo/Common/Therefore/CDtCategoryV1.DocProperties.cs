/*
 * Builds a CDtFileItem from one Therefore query result row. For each requested property it clones
 * the property without its value, finds the selected property with the same CanonicalName to get a
 * column key, and fills the clone from that column of the row. Basic properties go through a
 * switch on the item name into BasicProperties, with some values taken from row members or
 * constants instead. Every other property type is converted by
 * ConvertValueForCDtItemPropertyFormat and added to ExtendProperties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
	/// <summary>
	///  Therefore™ サーバと通信を行うクラスです。
	/// </summary>
	internal partial class CDtCategoryV1 : CDtCategory
	{
		#region protected で定義されているメソッド
		#region 文書情報を作る
		/// <summary>
		/// <para>・ドキュメントオブジェクトを作成する。 </para>
		/// <para>・ドキュメントオブジェクトは、列（属性）の配列 </para>
		/// </summary>
		/// <param name="rowObj">Therefore検索結果</param>
		/// <param name="reqProperties">出力対象（要求）プロパティ</param>
		/// <param name="selectProperties">取得プロパティ</param>
		/// <returns>文書オブジェクト</returns>
		protected CDtFileItem CreateDocProperties(object rowObj, IList<CDtItemProperty> reqProperties, Dictionary<int, CDtItemProperty> selectProperties)
		{
			CDtThereforeLogger logger = new CDtThereforeLogger();
			string methodName = MethodBase.GetCurrentMethod().Name;
			logger.MethodEnter(methodName);

			// The cast sits before the try block, so if rowObj is not a TheQueryResultRow the
			// exception escapes without MethodLeave being logged.
			TheQueryResultRow docInfoTemp = (TheQueryResultRow)rowObj;

			try
			{
				CDtFileItem docInfo = new CDtFileItem(null);

				foreach (CDtItemProperty prop in reqProperties)
				{
					//選択状態を初期化したものを複製
					CDtItemProperty tempReqProp = prop.CloneExceptValue();

					//値を取得する方法 ＝ 場所 値取得キー
					int resultValueKey = 0;
					// If no selected property matches, resultValueKey stays 0 and column 0 is
					// read. Single throws if two selected entries share the canonical name.
					IEnumerable<KeyValuePair<int, CDtItemProperty>> resultValueKeys = selectProperties.Where(
						prop_ => prop_.Value != null && prop_.Value.CanonicalName.Equals(tempReqProp.CanonicalName)
					);
					if (resultValueKeys.Count() != 0)
					{
						resultValueKey = resultValueKeys.Single().Key;
					}

					//値取得キーから値を取得
					if (tempReqProp.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
					{
						switch (tempReqProp.Item)
						{
							case "Selnevel.elroVo.Author":
							case "Selnevel.elroVo.Editor":
							case "Selnevel.elroVo.CheckoutUser":
								// A null cell leaves Value as cloned (without a value), but the
								// property is still added.
								if (docInfoTemp[resultValueKey] != null)
								{
									tempReqProp.Value = Convert.ChangeType(docInfoTemp[resultValueKey], tempReqProp.Format);
								}
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							case "Selnevel.elroVo.Created":
							case "Selnevel.elroVo.Modified":
							case "Selnevel.elroVo.CheckoutDateTime":
								if (docInfoTemp[resultValueKey] != null)
								{
									// The value is converted to DateTime first, then passed
									// through ChangeKindUtcForDateTime before being stored.
									DateTime value = (DateTime)Convert.ChangeType(docInfoTemp[resultValueKey], typeof(DateTime));
									tempReqProp.Value = CDtThereforeUtil.ChangeKindUtcForDateTime(value);
								}
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							// No column lookup is used here; the number comes from the row's DocNo
							// and is stored as an invariant-culture string.
							case "Selnevel.elroVo.Id":
								// Therefore は DocNo をIDとして扱うため文字列変換して代入
								tempReqProp.Value = docInfoTemp.DocNo.ToString(CultureInfo.InvariantCulture);
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							case "Selnevel.elroVo.FileSize":
								tempReqProp.Value = docInfoTemp.SizeLong;
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							case "Selnevel.elroVo.CurrentVersion":
								// Therefore のファイル世代番号は VersionNo から取得
								tempReqProp.Value = docInfoTemp.VersionNo.ToString(CultureInfo.InvariantCulture);
								docInfo.BasicProperties.Add(tempReqProp);
								break;

							//固定値代入
							case "Selnevel.elroVo.FileType":
								tempReqProp.Value = DtItemType.FILE;
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							case "Selnevel.elroVo.FileExtension":
								// Column 0 is read as an int. Only when it equals 1 is the
								// extension taken from the matched column, with surrounding '|'
								// trimmed and lowercased, so "|PDF|" becomes "pdf". Any other
								// value gives EXTENSION_TYPE_THEX, and a null column 0 leaves
								// Value unset.
								if (docInfoTemp[0] != null)
								{
									if ((int)Convert.ChangeType(docInfoTemp[0], typeof(int)) == 1)
									{
										if (docInfoTemp[resultValueKey] != null)
										{
											string extension = (string)Convert.ChangeType(docInfoTemp[resultValueKey], tempReqProp.Format);
											tempReqProp.Value = extension.Trim('|').ToLowerInvariant();
										}
									}
									else
									{
										tempReqProp.Value = EXTENSION_TYPE_THEX;
									}
								}
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							//チェックアウトステータス プロパティ
							case "Selnevel.elroVo.IsCheckout":
								if (docInfoTemp[resultValueKey] != null)
								{
									// Only 1 and 0 map to true and false; any other integer leaves
									// Value unset.
									int isCheckOut = (int)Convert.ChangeType(docInfoTemp[resultValueKey], typeof(int));
									if (isCheckOut == 1)//YES
									{
										tempReqProp.Value = true;
									}
									else if (isCheckOut == 0)//No
									{
										tempReqProp.Value = false;
									}
								}
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							//自分がチェックアウトしているファイルか
							case "Selnevel.elroVo.IsMyCheckoutFile":
								// The cell is cast straight to string, so a non-string value
								// throws here.
								tempReqProp.Value = IsMyCheckOutUser((string)docInfoTemp[resultValueKey]);
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							// Summary is added without any value being assigned.
							case "Selnevel.elroVo.Summary":
								docInfo.BasicProperties.Add(tempReqProp);
								break;
							// Basic items not named above are not added to the result at all.
							default:
								break;
						}
					}
					else
					{
						if (docInfoTemp[resultValueKey] != null)
						{
							ConvertValueForCDtItemPropertyFormat(docInfoTemp[resultValueKey], tempReqProp);
						}

						// Extended properties are always added, even when the cell was null and no
						// value was converted.
						docInfo.ExtendProperties.Add(tempReqProp);
					}
				}

				return docInfo;
			}
			finally
			{
				// Runs on both a normal return and an exception thrown inside the try.
				logger.MethodLeave(methodName);
			}
		}
		#endregion
		#endregion
	}

}
