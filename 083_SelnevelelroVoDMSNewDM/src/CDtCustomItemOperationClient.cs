/*
 * Performs item operations on the server through ClientEnvironment.WebServiceCommunicator:
 * property updates including renames, folder creation, removability checks, deletion, and move or
 * copy within one list or across lists. Each public method first validates its items with
 * CDtArgumentValidator or a private check, turns them into server references with CDtItemParser,
 * then calls the communicator. Every call reads ClientEnvironment, which is set by the public
 * constructor; the parameterless one is private. CDtDuplicatedException is re-raised with a path
 * filled in: the target path for renames and new folders, or the source location for move and copy
 * when the server gave no path.
 */
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// 独自操作クラス
	/// </summary>
	internal class CDtCustomItemOperationClient
	{
		/// <summary>
		/// NewDM環境
		/// </summary>
		public CDtClientEnvironment ClientEnvironment { get; set; }

		/// <summary>
		/// 独自操作クラス
		/// </summary>
		private CDtCustomItemOperationClient()
		{
			// 使用禁止
		}

		/// <summary>
		/// 独自操作クラス
		/// </summary>
		/// <param name="i_environment">NewDM環境</param>
		public CDtCustomItemOperationClient(CDtClientEnvironment i_environment)
		{
			// The environment supplies the site path, cabinet path, server date info and
			// communicator for every later call; it is not null-checked here.
			this.ClientEnvironment = i_environment;
		}

		/// <summary>
		/// アイテムのプロパティ更新
		/// </summary>
		/// <param name="i_item">更新する項目</param>
		/// <param name="i_properties">更新する属性(Keyに属性名、Valueに編集後の値を格納)</param>
		/// <returns>ファイル名あるいはフォルダ名</returns>
		public string UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
		
			// Starts with the current leaf name. A rename replaces it, so the return value and any
			// duplicate error name the new item.
			string iFileLeafName = CDtItemParser.GetFileLeafName(i_item);

			// 更新対象プロパティを設定
			List<Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty> properties = new List<Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty>();
			// Values are converted to their server string form using the environment's server date
			// information.
			CDtItemPropertyValueConvertor convertor = new CDtItemPropertyValueConvertor(this.ClientEnvironment.ServerDateInfo);
			Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty property;

			for (int i = 0; i < i_properties.Count; i++)
			{
				// Every element must be a CDtItemPropertyNewDM, or the cast throws
				// InvalidCastException.
				CDtItemPropertyNewDM cdtPropertyNewDM = (CDtItemPropertyNewDM)i_properties[i];
				// The name property becomes a FileLeafRef update. For a file "old.docx" renamed to
				// Value "new", the value sent is "new" plus the item's extension from
				// CDtItemParser, so a rename keeps the extension.
				if (cdtPropertyNewDM.Item == "Selnevel.elroVo.Name")
				{
					// ファイル名更新時は新しいファイル名/フォルダ名を取得
					checkUpdateNameValue(i_item, i_properties[i]);
					property = createNameProperty(i_item, cdtPropertyNewDM);
					iFileLeafName = property.PropertyValue;
				}
				else
				{
					// Other properties with a null Value are skipped, so they are not sent at all.
					if (cdtPropertyNewDM.Value == null)
					{
						continue;
					}
					property = new Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty();
					property.PropertyName = cdtPropertyNewDM.CanonicalName;
					property.PropertyValue = convertor.GetPropertyValueString(cdtPropertyNewDM);
				}
				// Property references are flagged with PropertyType 1; this applies to the name
				// entry as well.
				if (cdtPropertyNewDM.PropertyType == DtPropertyType.PropertyRef)
				{
					property.PropertyType = 1;
				}
				properties.Add(property);
			}

			Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty[] propertyArray = properties.ToArray();
			// Webサービスを実行
			try
			{
				// All collected properties go in one call; if every property was skipped, an empty
				// array is still sent.
				this.ClientEnvironment.WebServiceCommunicator.UpdateItemProperties(this.ClientEnvironment.SitePath, CDtItemParser.GetFileRef(i_item), propertyArray, true);
			}
			catch (CDtDuplicatedException ex)
			{
				// The duplicate is reported at parent URL + "/" + new leaf name, which is where
				// the renamed item would collide.
				throw CDtDuplicatedException.NewInstance(ex.Message, CDtItemParser.GetParentItemUrl(i_item) + @"/" + iFileLeafName, ex.InnerException);
			}

			return iFileLeafName;
		}

		/// <summary>
		/// ファイル名変更値のチェック
		/// </summary>
		/// <param name="item">更新するアイテム</param>
		/// <param name="property">ファイル名の情報</param>
		private static void checkUpdateNameValue(CDtItem item, CDtItemProperty property)
		{
			// Null, or a value whose ToString is empty, is rejected before any request is built.
			object newValue = property.Value;
			// 新規ファイル名の空白チェック
			if (newValue == null || string.IsNullOrEmpty(newValue.ToString()))
			{
				throw CDtDMSArgumentException.NewInstance(property.Item + "value is empty.", item.Location, 1);
			}
		}

		/// <summary>
		/// ファイル名変更用のプロパティを作成
		/// </summary>
		/// <param name="item">更新するアイテム</param>
		/// <param name="property">ファイル名の情報</param>
		/// <returns>変更後のプロパティ</returns>
		private static Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty createNameProperty(CDtItem item, CDtItemProperty property)
		{
			Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty retProperty = new Selnevel.elroVo.DMS.NewDM.WebDocumentService.ItemProperty();
			retProperty.PropertyName = "FileLeafRef";
			// Any FileType other than FILE or FOLDER leaves PropertyValue unassigned.
			switch (item.FileType)
			{
				case DtItemType.FILE:
					// ファイルの拡張子を変更しないための実装
					retProperty.PropertyValue = property.Value + CDtItemParser.GetExtension(item);
					break;
				case DtItemType.FOLDER:
					retProperty.PropertyValue = property.Value.ToString();
					break;
				default:
					break;
			}
			return retProperty;
		}

		/// <summary>
		/// フォルダ作成
		/// </summary>
		/// <param name="i_item">作成するフォルダ</param>
		/// <exception cref="CDtCommunicationException">通信に失敗</exception>
		public void CreateFolder(CDtItem i_item)
		{
			// cabinet配下のパスかチェック
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_item);

			// colorの取得
			string hexToString = string.Format(
					CultureInfo.InvariantCulture,
					"#{0:X2}{1:X2}{2:X2}{3:X2}",
					CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.A
					, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.R
					, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.G
					, CDtItem.COLOR_PROPERTY_DEFAULT_VALUE.B);

			// フォルダ情報取得
			string FileRef = CDtItemParser.GetFileRef(CDtItemParser.GetParentItem(i_item));
			// The folder is created under its parent's FileRef with its own leaf name. The default
			// color is written as "#AARRGGBB" in two-digit hex; for example, A=255, R=0, G=128,
			// B=255 gives "#FF0080FF".
			try
			{
				// WebService
				this.ClientEnvironment.WebServiceCommunicator.CreateFolder(this.ClientEnvironment.SitePath, FileRef, CDtItemParser.GetFileLeafName(i_item), hexToString);
			}
			catch (CDtDuplicatedException ex)
			{
				// フォルダのパスをセットして再スロー
				throw CDtDuplicatedException.NewInstance(ex.Message, i_item.Location, ex.InnerException);
			}
		}

		/// <summary>
		/// サーバー要素が削除可能かを返す
		/// </summary>
		/// <param name="i_item">該当アイテム</param>
		/// <returns>削除可能か</returns>
		public bool CanRemove(CDtItem i_item)
		{
			// The scope check and the cabinet existence check come before the server is asked.
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_item);
			this.ClientEnvironment.CheckCabinetExists();

			string iFileRef = CDtItemParser.GetFileRef(i_item);
			bool ret = this.ClientEnvironment.WebServiceCommunicator.CanRemove(this.ClientEnvironment.SitePath, iFileRef);

			// Throws instead of returning false, so a normal return is always true.
			if (!ret)
			{
				throw CDtAccessDeniedException.NewInstance("CanRemove service was failed. returncode:=false.");
			}

			return ret;
		}

		/// <summary>
		/// 削除
		/// </summary>
		/// <param name="i_item">削除するアイテム</param>
		/// <param name="i_force">子アイテムを持つフォルダでも削除する場合はtrue</param>
		/// <param name="i_operationKind">操作終了後の動作 0:ごみ箱に入れる 1:完全削除</param>
		public void Delete(CDtItem i_item, bool i_force, int i_operationKind)
		{
			// cabinet配下のパスかチェック
			CDtArgumentValidator.ValidateArgument(this.ClientEnvironment.CabinetPath, i_item);

			// Only folders are checked for children, and existsSubItems runs only when i_force is
			// false, so forcing skips that request.
			if (i_item.FileType == DtItemType.FOLDER && !i_force && this.existsSubItems(i_item))
			{
				// folderで子アイテムがある場合で、強制フラグがfalseの場合。
				// 例外を投げる
				throw CDtAccessDeniedException.NewInstance("item has children. Couldnt move. i_item=:" + i_item);
			}

			// Any positive i_operationKind (1, 2, ...) becomes 1, which the method's doc comment
			// describes as full deletion; 0 or a negative value becomes 0.
			int destroyItem = 0;
			if (i_operationKind > 0)
			{
				destroyItem = 1;
			}
			// The cabinet existence check runs after the argument and child checks, just before
			// the delete request.
			this.ClientEnvironment.CheckCabinetExists();
			// WebService
			this.ClientEnvironment.WebServiceCommunicator.DeleteListItem(this.ClientEnvironment.SitePath, CDtItemParser.GetFileRef(i_item), destroyItem);
		}

		/// <summary>
		/// アイテムの同一リスト内移動
		/// </summary>
		/// <param name="i_sourceItem">移動対象アイテム</param>
		/// <param name="i_destItem">移動先アイテム</param>
		/// <param name="i_force">強制する場合はtrue</param>
		public void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// i_sourceItem,i_destItemが引数チェック
			// NewDM移動
			this.checkMoveItem(i_sourceItem, i_destItem, i_force);
			try
			{
				// WebService実行
				this.ClientEnvironment.WebServiceCommunicator.MoveItem(
						this.ClientEnvironment.SitePath,
						CDtItemParser.GetFileRef(i_sourceItem),
						CDtItemParser.GetFileRef(i_destItem),
						i_force);
			}
			catch (CDtDuplicatedException ex)
			{
				// A server exception that already names a path is rethrown unchanged with throw;,
				// which keeps its stack; otherwise the source item's location is attached.
				// InnerCopy, ExtensionMove and ExtensionCopy use the same rule.
				if (string.IsNullOrEmpty(ex.Path))
				{
					throw CDtDuplicatedException.NewInstance(ex.Message, i_sourceItem.Location, ex.InnerException);
				}
				throw;
			}
		}

		/// <summary>
		/// アイテムの同一リスト内コピー
		/// </summary>
		/// <param name="i_sourceItem">コピー対象アイテム</param>
		/// <param name="i_destItem">コピー先アイテム</param>
		/// <param name="i_force">強制する場合はtrue</param>
		public void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// i_sourceItem,i_destItemが引数チェックOK
			this.checkMoveItem(i_sourceItem, i_destItem, i_force);
			try
			{
				// WebService実行
				this.ClientEnvironment.WebServiceCommunicator.CopyItem(
						this.ClientEnvironment.SitePath,
						CDtItemParser.GetFileRef(i_sourceItem),
						CDtItemParser.GetFileRef(i_destItem),
						i_force,
						true);
			}
			catch (CDtDuplicatedException ex)
			{
				if (string.IsNullOrEmpty(ex.Path))
				{
					throw CDtDuplicatedException.NewInstance(ex.Message, i_sourceItem.Location, ex.InnerException);
				}
				throw;
			}
		}

		/// <summary>
		/// アイテムの異なるリスト間移動
		/// </summary>
		/// <param name="i_sourceItem">移動対象アイテム</param>
		/// <param name="i_destItem">移動先アイテム</param>
		/// <param name="i_force">強制する場合はtrue</param>
		public void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// i_sourceItem,i_destItemが引数チェックOK
			checkMoveItemEx(i_sourceItem, i_destItem, i_force);
			try
			{
				// WebService実行
				this.ClientEnvironment.WebServiceCommunicator.MoveItemEx(
						this.ClientEnvironment.SitePath,
						CDtItemParser.GetFileRef(i_sourceItem),
						CDtItemParser.GetFileRef(i_destItem),
						i_force);
			}
			catch (CDtDuplicatedException ex)
			{
				if (string.IsNullOrEmpty(ex.Path))
				{
					throw CDtDuplicatedException.NewInstance(ex.Message, i_sourceItem.Location, ex.InnerException);
				}
				throw;
			}
		}

		/// <summary>
		///  アイテムの異なるリスト間コピー
		/// </summary>
		/// <param name="i_sourceItem">コピー対象アイテム</param>
		/// <param name="i_destItem">コピー先アイテム</param>
		/// <param name="i_force">強制する場合はtrue</param>
		public void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// i_sourceItem,i_destItemが引数チェックOK
			checkMoveItemEx(i_sourceItem, i_destItem, i_force);
			try
			{
				// WebService実行
				this.ClientEnvironment.WebServiceCommunicator.CopyItemEx(
						this.ClientEnvironment.SitePath,
						CDtItemParser.GetFileRef(i_sourceItem),
						CDtItemParser.GetFileRef(i_destItem),
						i_force,
						true);
			}
			catch (CDtDuplicatedException ex)
			{
				if (string.IsNullOrEmpty(ex.Path))
				{
					throw CDtDuplicatedException.NewInstance(ex.Message, i_sourceItem.Location, ex.InnerException);
				}
				throw;
			}
		}

		/// <summary>
		/// サブアイテムの有無を確認
		/// </summary>
		/// <param name="i_folder">確認するフォルダアイテム</param>
		/// <returns>アイテムがある場合はtrue</returns>
		private bool existsSubItems(CDtItem i_folder)
		{
			// アイテム一覧を取得
			string nextPageToken = null;

			// パスで取得しアイテムリストの有無を確認
			CDtItemListClient itemListClient = new CDtItemListClient(this.ClientEnvironment);
			// Asks for at most one entry with no filters, which is enough to tell an empty folder
			// from a non-empty one; nextPageToken is not read afterwards.
			int iSubItemCount = itemListClient.GetItemList(
					i_folder,
					null,
					null,
					1,
					ref nextPageToken).Count;
			if (iSubItemCount == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 移動する引数の妥当性を判断する
		/// </summary>
		/// <param name="sourceItem">移動元</param>
		/// <param name="destItem">移動先</param>
		/// <param name="force">強制するフラグ</param>
		private void checkMoveItem(CDtItem sourceItem, CDtItem destItem, bool force)
		{
			// cabinet配下のパスかチェック
			CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, sourceItem);
			// Both items must lie inside the cabinet and pass the name rules before the type rule
			// below is applied.
			CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, destItem);

			// ファイルからフォルダに移動する場合又はフォルダからファイルに移動する場合、不整合が発生するため、例外終了
			if ((sourceItem.FileType == DtItemType.FILE && destItem.FileType != DtItemType.FILE)
					|| (sourceItem.FileType == DtItemType.FOLDER && destItem.FileType != DtItemType.FOLDER))
			{
				// A file must go to a file and a folder to a folder; a source of any other
				// FileType passes whatever the destination. For example, a FILE source with a
				// FOLDER destination throws here.
				throw CDtArgumentException.NewInstance("Parameter is illegal. i_sourceItem.FileType=" + sourceItem.FileType + ", i_destItem.FileType=" + destItem.FileType + ", i_force=" + force);
			}
		}

		/// <summary>
		/// 移動する引数の妥当性を判断する
		/// </summary>
		/// <param name="i_sourceItem">移動元</param>
		/// <param name="i_destItem">移動先</param>
		/// <param name="i_force">強制するフラグ</param>
		private static void checkMoveItemEx(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// 空アイテムの引数チェック
			// SourceRootのサイトパスは不問
			CDtArgumentValidator.ValidateArgument(i_sourceItem);
			// Unlike checkMoveItem, there is no cabinet-scope check here, only the null and name
			// rules, so items outside the cabinet are accepted for cross-list moves and copies.
			CDtArgumentValidator.ValidateArgument(i_destItem);
			// ファイルからフォルダに移動する場合又はフォルダからファイルに移動する場合、不整合が発生するため、例外終了
			if ((i_sourceItem.FileType == DtItemType.FILE && i_destItem.FileType != DtItemType.FILE)
					|| (i_sourceItem.FileType == DtItemType.FOLDER && i_destItem.FileType != DtItemType.FOLDER))
			{
				throw CDtArgumentException.NewInstance("Parameter is illegal. i_sourceItem.FileType=" + i_sourceItem.FileType + ", i_destItem.FileType=" + i_destItem.FileType + ", i_force=" + i_force);
			}
		}
	}
}
