/*
 * Holds a text field whose content is a RichTextBox XAML string, and builds previews by filling
 * that XAML with database values. A preview parses the stored XAML into a fresh XmlDocument and
 * selects the TextBlocks that sit directly in FlowDocument paragraphs. It resolves each one's Text
 * attribute to a database field, then writes in the current record's value, formatted by the
 * output style when one is set. It may remove an emptied line, then converts each TextBlock to a
 * Run. GetStringFlowDocumentXamlPreview then cuts the FlowDocument element out of the result. The
 * two nested undo/redo commands swap the field's text position setting or XAML string with a value
 * they hold.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Markup;
	using System.Xml;
	using Selnevel.elroVo.Editor.Variable.Common.Exception;
	using Selnevel.elroVo.Editor.Variable.VariableLib;
	using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
	using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
	using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

	/// <summary>
	/// Defines the <see cref="CDtTextField" />.
	/// </summary>
	public class CDtTextField : CDtField
	{
		#region Fields

		private RichTextBox m_AnalyzedRichTextBox;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// 【constructor】初期化を行います。
		/// </summary>
		/// <param name="i_Name">フィールド名称</param>
		/// <param name="i_ID">フィールドID</param>
		/// <param name="i_TextFieldProperty">テキスト項目プロパティ</param>
		internal CDtTextField(string i_Name, string i_ID, CDtTextFieldProperty i_TextFieldProperty)
			: base(i_Name, i_ID, i_TextFieldProperty)
		{
			try
			{
				// Every logged method pairs a start entry here with an end entry in finally, so
				// the end entry is written even when the body throws.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				this.FieldKind = DtFieldKind.Text;

				// パラメータの検査
				if (string.IsNullOrEmpty(i_TextFieldProperty.RTBXamlString) == true)
				{
					// Rejecting an empty string here means every later LoadXml in this class has a
					// non-empty string to parse.
					throw new CDtArgumentException("RTBXamlString null", "VRL", MethodBase.GetCurrentMethod());
				}

				((CDtTextFieldProperty)this.FieldProperty).RTBXamlString = i_TextFieldProperty.RTBXamlString;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion Constructors

		#region Destructors

		/// <summary>
		/// Finalizes an instance of the <see cref="CDtTextField" /> class.
		/// finallyで呼び出される重複デストラクタの呼び出し未実装コンパイルワーニング対応
		/// </summary>
		[SuppressMessage(
			"Microsoft.Maintainability",
			"CA1502:AvoidExcessiveComplexity",
			Justification = "重複デストラクタの呼び出し未実装コンパイルワーニング対応")]
		~CDtTextField()
		{
			// The finalizer writes a start and an end log entry and releases nothing.
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion Destructors

		#region Properties

		internal RichTextBox AnalyzedRichTextBox
		{
			get
			{
				return m_AnalyzedRichTextBox;
			}

			set
			{
				m_AnalyzedRichTextBox = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// フィールドのプロパティを取得します。
		/// </summary>
		/// <returns>フィールドプロパティ</returns>
		public override CDtFieldProperty GetProperty()
		{
			// Hands out the result of Clone on the text property rather than FieldProperty itself.
			return ((CDtTextFieldProperty)(this.FieldProperty)).Clone();
		}

		/// <summary>
		/// フィールドの複製を行います。
		/// </summary>
		/// <returns>フィールド</returns>
		public override CDtField Clone()
		{
			// Goes through the constructor, so the clone's XAML is checked for emptiness again and
			// the clone's FieldKind is set to Text.
			return new CDtTextField(Name, this.FieldID, (CDtTextFieldProperty)(this.GetProperty()));
		}

		/// <summary>
		/// RichTextBoxのXamlデータ文字列（生データ）を取得します。
		/// </summary>
		/// <returns>Xaml文字列</returns>
		public string GetStringRTBXaml()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Returns the stored XAML exactly as held, with no database substitution and no
				// Run conversion.
				return ((CDtTextFieldProperty)this.FieldProperty).RTBXamlString;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// FlowDocumentのXamlデータ文字列（プレビュー処理）を取得します。
		/// </summary>
		/// <param name="i_DataBase">プレビューで使用するデータベース</param>
		/// <returns>Xaml文字列</returns>
		public string GetStringFlowDocumentXamlPreview(CDtVariableDataBase i_DataBase)
		{
			// Starts empty so that the finally block logs an empty string if either stage throws.
			string retFlowDocumentXamlString = string.Empty;

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_DataBase);

				// RichTextBoxのXamlデータ文字列（プレビュー処理）を取得
				string richTextBoxXamlString = this.GetStringRTBXamlPreview(i_DataBase);

				// FlowDocumentのXamlデータ文字列を取得
				retFlowDocumentXamlString = GetStringFlowDocument(richTextBoxXamlString);

				return retFlowDocumentXamlString;
			}
			finally
			{
				// The result is logged through LogCommentPersonalInfo because it carries
				// substituted database values.
				CDtDefines.LogCommentPersonalInfo("retFlowDocumentXamlString:{0}", retFlowDocumentXamlString);
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// RichTextBoxのXamlデータ文字列（プレビュー処理）を取得します。
		/// </summary>
		/// <param name="i_DataBase">プレビューで使用するデータベース</param>
		/// <returns>Xaml文字列</returns>
		public string GetStringRTBXamlPreview(CDtVariableDataBase i_DataBase)
		{
			bool notFoundDBField = false;

			// The flag from the two-argument overload is discarded here; callers that need to know
			// about unmatched names must use that overload.
			return GetStringRTBXamlPreview(i_DataBase, out notFoundDBField);
		}

		/// <summary>
		/// RichTextBoxのXamlデータ文字列（プレビュー処理）を取得します。
		/// </summary>
		/// <param name="i_DataBase">プレビューで使用するデータベース</param>
		/// <param name="notFoundDBField">データベース存在フラグ</param>
		/// <returns>Xaml文字列</returns>
		public string GetStringRTBXamlPreview(CDtVariableDataBase i_DataBase, out bool notFoundDBField)
		{
			// Starts empty so that the finally block logs an empty string when the null check
			// throws.
			string retRTBXamlString = string.Empty;

			// 初期化
			notFoundDBField = false;

			try
			{
				// 開始ログ
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_DataBase);

				// パラメータの検査
				if (i_DataBase == null)
				{
					throw new CDtArgumentException("DataBase is null", "VRL", MethodBase.GetCurrentMethod());
				}

				// データベースフィールドが存在しない場合
				Collection<CDtDBField> dBFieldCollection = i_DataBase.GetDBFieldCollection();
				// With no database fields the stored XAML is returned unchanged, so its TextBlocks
				// are not turned into Runs and notFoundDBField stays false.
				if (dBFieldCollection.Count <= 0)
				{
					return retRTBXamlString = this.GetStringRTBXaml();
				}

				// テキストフィールドのXMLドキュメントを取得する
				XmlDocument xmlDocumentAtPreview = this.GetXmlDocumentAtRichTextBox();

				// The substitution works on a fresh parse of the stored XAML, so RTBXamlString
				// itself is never modified by a preview.
				XmlNodeList textBlockNodes = GetDBFieldNodes(xmlDocumentAtPreview);

				// データベースフィールドをデータを検索して置き換える
				retRTBXamlString = this.ReplaceForPreview(
					xmlDocumentAtPreview, textBlockNodes, i_DataBase, dBFieldCollection, out notFoundDBField);

				return retRTBXamlString;
			}
			finally
			{
				CDtDefines.LogCommentPersonalInfo("retRTBXamlString:{0}", retRTBXamlString);
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 引数で指定されたデータベースにデータベースフィールドが存在しているか存在チェックを行います。
		/// </summary>
		/// <param name="i_DataBase">存在チェックを行うデータベース</param>
		/// <param name="ExistInvalidDBField">無効データベースフィールドの有無</param>
		/// <returns>成否</returns>
		public bool ExistDBField(CDtVariableDataBase i_DataBase, ref bool ExistInvalidDBField)
		{
			// Becomes true as soon as any FlowDocument/Paragraph/TextBlock exists, whether or not
			// its name matches a database field.
			bool retExist = false;

			// テキストフィールドのXMLドキュメントを取得する
			XmlDocument xmlDocumentAtRTB = this.GetXmlDocumentAtRichTextBox();

			// データベースフィールドの存在位置を取得する
			XmlNodeList textBlockNodes = GetDBFieldNodes(xmlDocumentAtRTB);

			// SelectNodes returns an empty list rather than null when nothing matches, so the
			// Count test decides the result.
			if (textBlockNodes != null && 0 < textBlockNodes.Count)
			{
				retExist = true;

				foreach (var item in textBlockNodes)
				{
					// 無効データベースフィールドの有無を判定する
					if (SeekDBField((XmlNode)item, i_DataBase) == -1)
					{
						// The flag is only ever set to true here and never reset, so the caller
						// must set it to false before calling.
						ExistInvalidDBField = true;
						break;
					}
				}
			}

			return retExist;
		}

		/// <summary>
		/// 指定したデータベースに関連付けされたテキストフィールド内のデータベースフィールドが存在し、
		/// データベースの対象レコードのフィールド名に該当する値が空の場合にtrueを返します。
		/// </summary>
		/// <param name="i_DataBase">存在チェックを行うデータベース</param>
		/// <returns>データベースフィールドが空かどうか</returns>
		internal bool ExistEmptyValueDBField(CDtVariableDataBase i_DataBase)
		{
			// Returns true for the first TextBlock whose name matches a database field and whose
			// value in the current record is null or empty. TextBlocks with unmatched names are
			// passed over.
			bool retExist = false;

			// テキストフィールドのXMLドキュメントを取得する
			XmlDocument xmlDocumentAtRTB = this.GetXmlDocumentAtRichTextBox();

			// データベースフィールドの存在位置を取得する
			XmlNodeList textBlockNodes = GetDBFieldNodes(xmlDocumentAtRTB);

			if (textBlockNodes != null && 0 < textBlockNodes.Count)
			{
				foreach (var item in textBlockNodes)
				{
					// ELEMENT単位でDBFIELD名を含んでいるか確かめる
					int dbFieldIndex = 0;

					// 指定したTextBlockに対応する、DBFieldを含んだTextBlockのインデックスを取得する
					dbFieldIndex = SeekDBField((XmlNode)item, i_DataBase);

					// DBFieldが含まれていて値が空の場合
					if (dbFieldIndex != -1 &&
						string.IsNullOrEmpty(i_DataBase.GetDBFieldValueAtCurrentRecord(i_DataBase.GetDBFieldCollection()[dbFieldIndex])))
					{
						// The index from SeekDBFieldName is used directly into
						// GetDBFieldCollection, so the two must use the same ordering.
						retExist = true;
						break;
					}
				}
			}

			return retExist;
		}

		/// <summary>
		///  指定した行が要素削除可能かどうか判定し、該当するなら削除を行います。
		/// </summary>
		/// <param name="i_paragraphNode">段落Node</param>
		private static void SqueezeLine(XmlNode i_paragraphNode)
		{
			// Currentノードより前に-有効文字列あり-ではない場合
			bool beforeIsSpaceOrEmpty = true;

			// TextBlockが存在しているかどうか
			bool existsTextBlock = false;

			// TextBlockが一つの場合
			bool existsOneTextBlock = true;

			// 一つ前のノード
			XmlNode beforeNode = null;

			// 判定が終了したかどうか
			bool checkFinished = false;

			// Walks the paragraph's children from the first one, not from the TextBlock that
			// triggered the call. It stops at a second TextBlock or at the first LineBreak after a
			// TextBlock. beforeNode keeps the latest LineBreak seen. beforeIsSpaceOrEmpty is reset
			// at each LineBreak met before a TextBlock and is cleared by any non-empty other
			// element.
			foreach (XmlNode node in i_paragraphNode.ChildNodes)
			{
				switch (node.Name)
				{
					// TextBlock
					case "TextBlock":
						if (existsTextBlock == true)
						{
							// A second TextBlock clears beforeNode and existsOneTextBlock, so a
							// paragraph holding two TextBlocks is never changed.
							existsOneTextBlock = false;
							beforeNode = null;
							checkFinished = true;
						}
						else
						{
							existsTextBlock = true;
						}

						break;

					// 改行
					case "LineBreak":
						// A LineBreak after the TextBlock ends the scan and becomes the node
						// removed. For children [TextBlock, LineBreak, Run "x"], that break is
						// dropped, so the emptied field's line merges into the next one.
						beforeNode = node;
						if (existsTextBlock == true)
						{
							checkFinished = true;
						}
						else
						{
							// A LineBreak before the TextBlock restarts the empty-line test. For
							// [Run "abc", LineBreak, TextBlock], the flag is true again and this
							// break is removed.
							beforeIsSpaceOrEmpty = true;
						}

						break;

					// その他の要素
					default:

						// 何か値がある場合
						if (string.IsNullOrEmpty(node.InnerText) == false)
						{
							// Non-empty text counts both before and after the TextBlock. For [Run
							// "abc", TextBlock], nothing is removed.
							beforeIsSpaceOrEmpty = false;
							existsOneTextBlock = false;
						}

						break;
				}

				if (checkFinished == true)
				{
					break;
				}
			}

			// Removing only beforeNode takes out one line break. The whole paragraph is removed
			// only when it holds the TextBlock plus nothing but empty elements and no LineBreak,
			// as in a paragraph of a lone TextBlock.
			if (existsTextBlock && beforeIsSpaceOrEmpty && beforeNode != null)
			{
				// TextBlockの前の要素削除
				i_paragraphNode.RemoveChild(beforeNode);
			}
			else if (existsOneTextBlock)
			{
				// Paragraph削除
				i_paragraphNode.ParentNode.RemoveChild(i_paragraphNode);
			}
		}

		/// <summary>
		/// データベースフィールドの値が無い場合、段落を外します
		/// </summary>
		/// <param name="xmlDoc">XMLドキュメント</param>
		/// <param name="textBlockNodes">文字列フィールドのTextBlock群</param>
		/// <param name="i_DataBase">データベース</param>
		/// <param name="dbFieldCollection">データベースフィールドコレクション</param>
		/// <param name="notFoundDBField">データベース存在フラグ</param>
		/// <returns>置き換え後のXAML文字列</returns>
		[SuppressMessage(
			"Microsoft.Maintainability",
			"CA1502:AvoidExcessiveComplexity",
			Justification = "責任範囲として既知の課題")]
		private string ReplaceForPreview(
			XmlDocument xmlDoc,
			XmlNodeList textBlockNodes,
			CDtVariableDataBase i_DataBase,
			Collection<CDtDBField> dbFieldCollection,
			out bool notFoundDBField)
		{
			// 初期化
			notFoundDBField = false;

			// Each selected TextBlock is first given its value, then SqueezeLine may edit its
			// paragraph, and finally the TextBlock is swapped for a Run.
			foreach (XmlNode item in textBlockNodes)
			{
				// 0件のデータベースの場合、ループから抜ける
				if (i_DataBase.RecordCount == 0)
				{
					// An empty record set ends the loop at the first item, so no TextBlock is
					// substituted or converted to a Run.
					break;
				}

				// A TextBlock without a Text attribute skips substitution but is still converted
				// to a Run below.
				var textNode = item.Attributes["Text"];

				if (textNode != null)
				{
					// データベースフィールド名を取得
					string dbFieldName = textNode.Value;
					// Drops the first and last characters; a 6-character value yields its 4 inner
					// characters. A value shorter than two characters makes Substring throw.
					dbFieldName = dbFieldName.Substring(1, dbFieldName.Length - 2);

					// データベースフィールド名を検索する
					int dbFieldIndex = i_DataBase.SeekDBFieldName(dbFieldName);

					// データベースフィールドのインデックスが-1以外の場合
					string strDBValue = string.Empty;
					// SeekDBFieldName returns -1 for an unknown name; otherwise the index selects
					// the field from dbFieldCollection.
					if (dbFieldIndex != -1)
					{
						// データベースフィールドのデータ値を取得する
						strDBValue =
							i_DataBase.GetDBFieldValueAtCurrentRecord(dbFieldCollection[dbFieldIndex]);

						// 出力書式設定の出力書式後のデータを取得する
						if (((CDtTextFieldProperty)this.FieldProperty).OutputStyleSetting != null)
						{
							// Formatting is applied only when an OutputStyleSetting exists;
							// without one, the raw database string is shown.
							strDBValue = GetStringDetailedPreview(strDBValue, dbFieldCollection[dbFieldIndex].DataType, ((CDtTextFieldProperty)this.FieldProperty).OutputStyleSetting);
						}
					}
					else
					{
						// An unmatched name leaves strDBValue empty, so it is treated like an
						// empty value by the squeeze test below.
						notFoundDBField = true;
					}

					//// データベースフィールドが見つからないか、空文字列の場合、要素の値が一つならば、段落を外す
					if (string.IsNullOrEmpty(strDBValue) &&
						((CDtTextFieldProperty)this.FieldProperty).TextPositionSetting.IsKerningEmptyDBField == true)
					{
						// Runs before the Text attribute is rewritten and before the Run
						// conversion. Both empty and unmatched values trigger it, but only when
						// IsKerningEmptyDBField is set.
						SqueezeLine(item.ParentNode);
					}

					// In XAML an attribute starting with "{" is read as a markup extension, and
					// the "{}" prefix escapes it. For example, a value of "{abc}" is written as
					// "{}{abc}", and the loaded Run shows "{abc}".
					textNode.Value = strDBValue.StartsWith("{", StringComparison.Ordinal) ? "{}" + strDBValue : strDBValue;
				}

				// データベースフィールドのデータ値に置き換えられたXmlNodeをRunのXMLに置き換える
				ReplaceXmlTextBlockToRun(xmlDoc, item);
			}

			// Returns the whole document, including paragraphs or line breaks that SqueezeLine
			// removed.
			return xmlDoc.InnerXml;
		}

		/// <summary>
		/// FlowDocumentのXamlデータ文字列を取得します。
		/// </summary>
		/// <param name="i_RTBXamlString">キャンバス上フィールドのRTB由来のXamlデータ文字列</param>
		/// <returns>フィールドのRTB由来のXamlデータ文字列</returns>
		private string GetStringFlowDocument(string i_RTBXamlString)
		{
			// Holds the input until it is trimmed, so the finally block logs the untrimmed XAML if
			// a step throws.
			string retFlowDocumentXamlString = i_RTBXamlString;

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// データ有無チェック
				if (string.IsNullOrEmpty(i_RTBXamlString) == true)
				{
					throw new CDtArgumentException("VRL", MethodBase.GetCurrentMethod());
				}

				// The first opening tag and the first closing tag are found case-insensitively.
				// Anything outside them, such as an enclosing wrapper element, is discarded.
				int start = retFlowDocumentXamlString.IndexOf("<FlowDocument", StringComparison.OrdinalIgnoreCase);
				int end = retFlowDocumentXamlString.IndexOf("</FlowDocument>", StringComparison.OrdinalIgnoreCase);

				if (start == -1 || end == -1)
				{
					// Missing either tag yields an empty string rather than an exception.
					return string.Empty;
				}

				// xmlns = fieldFlowDocumentXamlStringから<FlowDocumentと</FlowDocumentを抜き出す
				retFlowDocumentXamlString = retFlowDocumentXamlString.Substring(start, end - start) + "</FlowDocument>";

				// xmlns = WPFの名前空間の設定
				retFlowDocumentXamlString = retFlowDocumentXamlString.Replace(
					"<FlowDocument",
					"<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"");

				return retFlowDocumentXamlString;
			}
			finally
			{
				CDtDefines.LogCommentPersonalInfo("retFlowDocumentXamlString:{0}", retFlowDocumentXamlString);
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// XMLのTextBlockノードをRunのノードに書き換えます
		/// </summary>
		/// <param name="i_XmlDocument">対象とするXmlDocument</param>
		/// <param name="i_TextBlockNode">対象とするTextBlockノード</param>
		private void ReplaceXmlTextBlockToRun(XmlDocument i_XmlDocument, XmlNode i_TextBlockNode)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// TextBlockをRunの構成にする
				string xamlTextBlock = i_TextBlockNode.OuterXml;

				TextBlock textBlock;
				using (var ms = new MemoryStream(new UTF8Encoding().GetBytes(xamlTextBlock)))
				{
					textBlock = XamlReader.Load(ms) as TextBlock;
				}

				// Only text, background, font family, size, foreground, weight, style and
				// decorations are carried over to the Run; other TextBlock properties are lost.
				var run = new Run();
				run.Text = textBlock.Text;
				run.Background = textBlock.Background;
				run.FontFamily = textBlock.FontFamily;
				run.FontSize = textBlock.FontSize;
				run.Foreground = textBlock.Foreground;
				run.FontWeight = textBlock.FontWeight;
				run.FontStyle = textBlock.FontStyle;
				run.TextDecorations = textBlock.TextDecorations;

				// XMLドキュメントの文字列っにする
				string xamlRun = XamlWriter.Save(run);

				using (var ms = new MemoryStream(new UTF8Encoding().GetBytes(xamlRun)))
				{
					// Runノードを追加する
					XmlNode newNode = i_TextBlockNode.ParentNode.AppendChild(
						i_XmlDocument.ReadNode(
							XmlReader.Create(ms)));

					// TextBlockノードを削除する
					i_TextBlockNode.ParentNode.ReplaceChild(newNode, i_TextBlockNode);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 出力書式後の後のデータを取得する
		/// </summary>
		/// <param name="value">表示文字列</param>
		/// <param name="dataType">データタイプ</param>
		/// <param name="outputStyleSetting">出力書式設定</param>
		/// <returns>表示文字列</returns>
		[SuppressMessage(
			"Naming",
			"CA1725:パラメーター名は .NET Framework 識別子の規則に従う必要があります",
			MessageId = "0",
			Justification = "定義書通り")]
		private string GetStringDetailedPreview(string value, DtDBDataType dataType, CDtOutputStyleSetting outputStyleSetting)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// パラメータチェック
				// valueが空白の場合
				if (string.IsNullOrEmpty(value))
				{
					// An empty value is returned as is, which keeps it empty for the squeeze test
					// in ReplaceForPreview.
					return value;
				}

				string retDetailedPreview = string.Empty;

				switch (dataType)
				{
					case DtDBDataType.String:
						retDetailedPreview = value;
						break;

					// 出力書式設定が数値の形式の場合
					case DtDBDataType.Number:
						retDetailedPreview = GetStringNumberDetailedPreview(value, outputStyleSetting);
						break;

					// 出力書式設定が通貨の形式の場合
					case DtDBDataType.Currency:
						retDetailedPreview = GetStringCurrencyDetailedPreview(value, outputStyleSetting);
						break;

					// 出力書式設定が日付／時刻の形式の場合
					case DtDBDataType.DateTime:
						retDetailedPreview = GetStringDateTimeDetailedPreview(value, outputStyleSetting);
						break;

					// Any data type other than String, Number, Currency and DateTime returns an
					// empty string, so such values show as blank.
					default:
						break;
				}

				return retDetailedPreview;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw new CDtPreviewFailedException(
					MethodBase.GetCurrentMethod().Name + ":" + dataType.ToString(),
					ex,
					"VRL",
					MethodBase.GetCurrentMethod());
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 出力書式後の後の数値のデータを取得する
		/// </summary>
		/// <param name="value">表示文字列</param>
		/// <param name="outputStyleSetting">出力書式設定</param>
		/// <returns>表示文字列</returns>
		private static string GetStringNumberDetailedPreview(string value, CDtOutputStyleSetting outputStyleSetting)
		{
			string detailedPreview = "";
			double dValue = 0.0;
			try
			{
				// Parsing tries the current culture first and falls back to the invariant culture
				// only on FormatException. If the invariant parse fails too, the exception
				// propagates to GetStringDetailedPreview.
				dValue = Double.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (FormatException ex)
			{
				CDtDefines.Logger.LogWarning(ex.Message);
				dValue = Double.Parse(value, CultureInfo.InvariantCulture);
			}

			// The "N" format takes its group separator and decimal digits from the setting's
			// NumberFormatInfo. For example, 1234.5 with 2 digits and a "," separator gives
			// "1,234.50".
			detailedPreview = dValue.ToString("N", outputStyleSetting.NumberFormatInfo);

			// 出力ゼロ設定がFalseかつ、変換後文字列が-1 < x < 1以内の場合
			if (!outputStyleSetting.IsNumberZeroOutput && (-1 < dValue && dValue < 1))
			{
				// 出力ゼロ抑止
				detailedPreview = RemoveLeadingZero(detailedPreview);
			}

			return detailedPreview;
		}

		/// <summary>
		/// 出力書式後の後の日付・時刻のデータを取得する
		/// </summary>
		/// <param name="value">表示文字列</param>
		/// <param name="outputStyleSetting">出力書式設定</param>
		/// <returns>表示文字列</returns>
		private static string GetStringDateTimeDetailedPreview(string value, CDtOutputStyleSetting outputStyleSetting)
		{
			string detailedPreview = "";
			try
			{
				DateTime dt = DateTime.MaxValue;
				DtDateTime dateTime = outputStyleSetting.DateTimeFormat.DateTime;

				// DateTime出力時に特定した時の書式
				try
				{
					// NoCurrentDateDefault gives a time-only string the date 0001-01-01 instead of
					// today's date, which IsNotSetDate then relies on.
					dt = DateTime.Parse(value, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault);
				}
				catch (FormatException ex)
				{
					CDtDefines.Logger.LogWarning(ex.Message);
					dt = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);
				}

				// These adjustments run only when DateTimeRawDataMode is off; in raw mode the
				// configured date/time choice is used unchanged.
				if (CDtDefaultSetting.DefaultProperty.DateTimeRawDataMode == false)
				{
					// 強制的に日付、または時間に設定されている場合
					if (IsNotSetDate(dt, value))
					{
						// 日付から時間のみを出力
						if (dateTime == DtDateTime.DateAndTime)
						{
							// A value with no date part shows only its time when both were
							// requested.
							dateTime = DtDateTime.Time;
						}
						else if (dateTime == DtDateTime.Date)
						{
							// A value with no date part produces an empty string when only the
							// date is requested.
							detailedPreview = string.Empty;
							return detailedPreview;
						}
					}
					else if (IsNotSetTime(dt) && (dateTime == DtDateTime.DateAndTime))
					{
						// 時間から日付のみを出力
						dateTime = DtDateTime.Date;
					}
				}

				// The false argument loads the culture's stock settings without the user's
				// overrides. The patterns below are then set on a clone of its DateTimeFormatInfo.
				CultureInfo ci = new CultureInfo(outputStyleSetting.DateTimeFormat.CultureName, false);
				DateTimeFormatInfo dtfi = ci.DateTimeFormat.Clone() as DateTimeFormatInfo;

				// 対象カルチャはあと何種類のカレンダーに対応しているか取得
				string dtfi_DefaltCalendar = string.Empty;
				// Records the default calendar's Gregorian subtype so that the right Gregorian
				// variant can be matched below. If the default calendar is not Gregorian, this
				// stays empty.
				GregorianCalendar gc = ci.DateTimeFormat.Calendar as GregorianCalendar;

				if (gc != null)
				{
					dtfi_DefaltCalendar = gc.CalendarType.ToString();
				}

				// Picks the first optional calendar whose class name equals CalendarClassName.
				// Gregorian variants share one class name, so only the one whose subtype matches
				// the default is taken. If the default is not Gregorian, every Gregorian candidate
				// is skipped. With no match, the culture's default calendar remains.
				foreach (System.Globalization.Calendar item in ci.OptionalCalendars)
				{
					// 対象カレンダーのカルチャ定義
					if (item.GetType().FullName == outputStyleSetting.DateTimeFormat.CalendarClassName)
					{
						gc = item as GregorianCalendar;

						if (gc != null)
						{
							// グレゴリオ暦の種類が等しくない場合
							if (gc.CalendarType.ToString() != dtfi_DefaltCalendar)
							{
								continue;
							}

							dtfi.Calendar = item;
						}
						else
						{
							dtfi.Calendar = item;
						}

						break;
					}
				}

				// Long and short patterns get the same values because "f" uses the long date
				// pattern with the short time pattern, while "d", "t" and the general format use
				// the short date pattern and the short or long time pattern.
				dtfi.LongDatePattern = outputStyleSetting.DateTimeFormat.DatePattern;
				dtfi.ShortDatePattern = outputStyleSetting.DateTimeFormat.DatePattern;

				dtfi.LongTimePattern = outputStyleSetting.DateTimeFormat.TimePattern;
				dtfi.ShortTimePattern = outputStyleSetting.DateTimeFormat.TimePattern;

				dtfi.AMDesignator = outputStyleSetting.DateTimeFormat.AMDesignator;
				dtfi.PMDesignator = outputStyleSetting.DateTimeFormat.PMDesignator;

				switch (dateTime)
				{
					case DtDateTime.DateAndTime:
						detailedPreview = dt.ToString("f", dtfi);
						break;

					case DtDateTime.Date:
						detailedPreview = dt.ToString("d", dtfi);
						break;

					case DtDateTime.Time:
						detailedPreview = dt.ToString("t", dtfi);
						break;

					default:
						detailedPreview = dt.ToString(dtfi);
						break;
				}

				return detailedPreview;
			}
			finally
			{
				// Only an end entry is logged here, and it includes the formatted result.
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "detailedPreview={0}", detailedPreview);
			}
		}

		/// <summary>
		/// 日付として未設定かどうか
		/// </summary>
		/// <param name="i_dateTime">時刻</param>
		/// <param name="i_Value">表示文字列</param>
		/// <returns>日付として未設定か</returns>
		private static bool IsNotSetDate(DateTime i_dateTime, string i_Value)
		{
			bool retDate = false;

			// A date of 0001-01-01 comes either from a time-only string under NoCurrentDateDefault
			// or from an explicit date. Reparsing without that flag tells the two apart. For
			// "13:45", the reparse fills in today's date, so the result is true. An explicit
			// 0001-01-01 stays unchanged, so the result is false.
			if (i_dateTime.Year == 1 && i_dateTime.Month == 1 && i_dateTime.Day == 1)
			{
				DateTime dt = DateTime.MaxValue;
				try
				{
					dt = DateTime.Parse(i_Value, CultureInfo.CurrentCulture);
				}
				catch (FormatException ex)
				{
					CDtDefines.Logger.LogWarning(ex.Message);
					dt = DateTime.Parse(i_Value, CultureInfo.InvariantCulture);
				}

				if (dt.Year != 1 || dt.Month != 1 || dt.Day != 1)
				{
					retDate = true;
				}
			}

			return retDate;
		}

		/// <summary>
		/// 時刻として未設定かどうか
		/// </summary>
		/// <param name="i_dateTime">時刻</param>
		/// <returns>時刻として未設定か</returns>
		private static bool IsNotSetTime(DateTime i_dateTime)
		{
			bool retTime = false;

			// Milliseconds are ignored, so a value at 00:00:00.5 still counts as having no time.
			if (i_dateTime.Hour == 0 && i_dateTime.Minute == 0 && i_dateTime.Second == 0)
			{
				retTime = true;
			}

			return retTime;
		}

		/// <summary>
		/// 出力書式後の後の通貨のデータを取得する
		/// </summary>
		/// <param name="value">表示文字列</param>
		/// <param name="outputStyleSetting">出力書式設定</param>
		/// <returns>表示文字列</returns>
		private static string GetStringCurrencyDetailedPreview(string value, CDtOutputStyleSetting outputStyleSetting)
		{
			double dValue = 0.0;
			string detailedPreview = "";
			try
			{
				dValue = Double.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (FormatException ex)
			{
				CDtDefines.Logger.LogWarning(ex.Message);
				dValue = Double.Parse(value, CultureInfo.InvariantCulture);
			}

			// The "C" format uses the currency symbol and digits from NumberFormatInfo. For
			// example, 0.25 with a "$" symbol and 2 digits gives "$0.25", which becomes "$.25"
			// when zero output is off.
			detailedPreview = dValue.ToString("C", outputStyleSetting.NumberFormatInfo);

			// 出力ゼロ設定がFalseかつ、変換後文字列が-1 < x < 1以内の場合
			if (!outputStyleSetting.IsCurrencyZeroOutput && -1 < dValue && dValue < 1)
			{
				// 出力ゼロ抑止
				detailedPreview = RemoveLeadingZero(detailedPreview);
			}

			return detailedPreview;
		}

		/// <summary>
		/// 最初の数字が0の場合、その0を削除する
		/// </summary>
		/// <param name="i_Text">表示文字列</param>
		/// <returns>表示文字列</returns>
		private static string RemoveLeadingZero(string i_Text)
		{
			// Only the first digit anywhere in the string is checked, so signs and currency
			// symbols before it are kept. "-0.50" becomes "-.50", while "1.00" and strings without
			// digits come back unchanged.
			int index = i_Text.IndexOfAny("0123456789".ToCharArray());
			return (index >= 0 && i_Text[index] == '0') ? i_Text.Remove(index, 1) : i_Text;
		}

		/// <summary>
		/// データベースフィールドの文字列のテキストブロックのインデックスを取得する
		/// </summary>
		/// <param name="i_TextBlockNode">テキストフィールドのXMLドキュメントの文字列のテキストブロック</param>
		/// <param name="i_DataBase">データベース</param>
		/// <returns>データベースフィールドのインデックス</returns>
		private static int SeekDBField(XmlNode i_TextBlockNode, CDtVariableDataBase i_DataBase)
		{
			// Returns -1 both for a TextBlock without a Text attribute and for a name the database
			// does not know.
			int dbFieldIndex = -1;

			var textNode = i_TextBlockNode.Attributes["Text"];

			if (textNode != null)
			{
				// データベースフィールド名の取得
				string dbFieldName = textNode.Value;
				dbFieldName = dbFieldName.Substring(1, dbFieldName.Length - 2);

				// データベースフィールド名からデータベースフィールドのインデックスを取得する
				dbFieldIndex = i_DataBase.SeekDBFieldName(dbFieldName);
			}

			return dbFieldIndex;
		}

		/// <summary>
		/// テキストフィールドのXMLドキュメントの文字列を取得する
		/// </summary>
		/// <returns>テキストフィールドのXMLドキュメント</returns>
		private XmlDocument GetXmlDocumentAtRichTextBox()
		{
			// Parses the stored XAML anew on each call, so callers may edit the returned document
			// freely. Malformed XAML makes LoadXml throw XmlException.
			XmlDocument xmlDocumentAtRTB = new XmlDocument();
			xmlDocumentAtRTB.LoadXml(((CDtTextFieldProperty)this.FieldProperty).RTBXamlString);
			return xmlDocumentAtRTB;
		}

		/// <summary>
		/// データベースフィールドの存在位置を取得する
		/// </summary>
		/// <param name="i_XmlDocument">XmlDocumentオブジェクト</param>
		/// <returns>取得ノード</returns>
		private static XmlNodeList GetDBFieldNodes(XmlDocument i_XmlDocument)
		{
			// XPath has no default namespace, so the WPF namespace is bound to a prefix;
			// unprefixed names would match only elements in no namespace.
			XmlNamespaceManager nsManager = new XmlNamespaceManager(i_XmlDocument.NameTable);

			// Only TextBlocks that are direct children of a Paragraph that is itself a direct
			// child of a FlowDocument are found. TextBlocks nested deeper are not substituted.
			string xpathString = string.Format(
				CultureInfo.InvariantCulture,
				"//{0}:FlowDocument/{0}:Paragraph/{0}:TextBlock",
				"NAMESPACE");

			nsManager.AddNamespace("NAMESPACE", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
			return i_XmlDocument.SelectNodes(xpathString, nsManager);
		}

		#endregion Methods

		/// <summary>
		/// Defines the <see cref="CDtSetTextPositionCommand" />.
		/// </summary>
		internal class CDtSetTextPositionCommand : IUndoRedoCommand
		{
			// データ
			private CDtTextField m_TextField;
			/// <summary>
			/// Holds the setting that is not currently applied. Each swap exchanges it with the
			/// field's setting.
			/// </summary>
			private CDtTextPositionSetting m_TextPositionSetting;

			public CDtSetTextPositionCommand(CDtTextField i_TextField, CDtTextPositionSetting i_TextPositionSetting)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_TextField, i_TextPositionSetting);
					m_TextField = i_TextField;
					m_TextPositionSetting = i_TextPositionSetting;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			public void Do()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					// Do, Undo and Redo all call Swap, so each call toggles between the two
					// settings. If the field has A and the command holds B, Do leaves the field
					// with B and the command with A, and Undo restores A.
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			public void Undo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			public void Redo()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					Swap();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			public object GetObject()
			{
				return m_TextField;
			}

			private void Swap()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					// Clones are exchanged in both directions, so the command and the field never
					// hold the same setting instance.
					CDtTextPositionSetting textPositionSetting = ((CDtTextFieldProperty)m_TextField.FieldProperty).TextPositionSetting.Clone();
					((CDtTextFieldProperty)m_TextField.FieldProperty).TextPositionSetting = m_TextPositionSetting.Clone();
					m_TextPositionSetting = textPositionSetting.Clone();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// Defines the <see cref="CDtSetTextFieldSetRichTextBoxXamlCommand" />.
		/// </summary>
		internal class CDtSetTextFieldSetRichTextBoxXamlCommand : CDtUndoRedoCommand, IUndoRedoCommand
		{
			// データ
			private CDtTextField m_TextField;
			/// <summary>
			/// Holds the XAML that is not currently applied; Set exchanges it with the field's
			/// string.
			/// </summary>
			private string m_XamlString;

			public CDtSetTextFieldSetRichTextBoxXamlCommand(CDtTextField i_textField, string i_XamlString)
				: base(true)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_textField, i_XamlString);
					m_TextField = i_textField;
					m_XamlString = i_XamlString;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			internal override void DoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					// DoAction, UndoAction and RedoAction all call Set, so each call swaps the
					// field's XAML with the held string.
					Set();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			internal override void UndoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					Set();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			internal override void RedoAction()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					Set();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			private void Set()
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
					// The new string is assigned directly, without the emptiness check that the
					// constructor applies.
					string xamlString = ((CDtTextFieldProperty)m_TextField.FieldProperty).RTBXamlString;
					((CDtTextFieldProperty)m_TextField.FieldProperty).RTBXamlString = m_XamlString;
					m_XamlString = xamlString;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			public object GetObject()
			{
				// Returns the text field this command changes.
				return m_TextField;
			}
		}
	}
}
