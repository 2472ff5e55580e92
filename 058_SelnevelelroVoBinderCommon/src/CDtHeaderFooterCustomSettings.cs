/*
 * Describes one saved favourite for headers and footers. It holds a name, a GUID id, and two
 * optional CDtHeaderFooter objects, one for layouted pages and one for document pages, each paired
 * with a display flag. XML reading and writing go through CDtXmlSerializeHelper, driven by a list
 * that pairs each element name with the property of the same name. Equals requires the same id and
 * name, then calls IsSameSettingsData, which compares only the two header/footer objects and their
 * flags, with null handling. Clone copies the header/footer objects through their own Clone, while
 * Dispose disposes them and sets them to null.
 */
namespace Selnevel.elroVo.Binder.Common
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// ヘッダー/フッター図形お気に入りの設定クラス
    /// </summary>
    public class CDtHeaderFooterCustomSettings : IDtXmlSerializable, IDisposable
    {
        #region コンストラクタ

        /// <summary>
        /// ヘッダー/フッター図形お気に入りの設定クラスのデフォルトの初期化クラス
        /// </summary>
        public CDtHeaderFooterCustomSettings()
        {
            // Default state: empty name, Guid.Empty id, no header/footer objects and both flags
            // off. The file class creates each favourite in this state before reading its XML.
            this.CustomSettingsName = string.Empty;
            this.CustomSettingsId = Guid.Empty;
            this.LayoutedPageHeaderFooter = null;
            this.IsLayoutedPageHeaderFooter = false;
            this.DocumentPageHeaderFooter = null;
            this.IsDocumentPageHeaderFooter = false;
        }

        /// <summary>
        /// ヘッダー/フッター図形お気に入りの設定クラスの初期化クラス
        /// </summary>
        /// <param name="i_customSettingsName">図形お気に入りの設定名</param>
        /// <param name="i_customSettingsId">GUID</param>
        /// <param name="i_layoutedPageHeaderFooter">ヘッダー/フッターオブジェクトの「1面付ページ」の情報</param>
        /// <param name="i_isLayoutedPageHeaderFooter">「1面付ページ」のUI表示状態</param>
        /// <param name="i_documentPageHeaderFooter">ヘッダー/フッターオブジェクトの「文書ページ」の情報</param>
        /// <param name="i_isDocumentPageHeaderFooter">「文書ページ」のUI表示状態</param>
        public CDtHeaderFooterCustomSettings(
            string i_customSettingsName, 
            Guid i_customSettingsId,
            CDtHeaderFooter i_layoutedPageHeaderFooter,
            bool i_isLayoutedPageHeaderFooter,
            CDtHeaderFooter i_documentPageHeaderFooter,
            bool i_isDocumentPageHeaderFooter)
        {
            // A null name stays null; otherwise string.Copy gives this instance its own string
            // object with the same text.
            this.CustomSettingsName = i_customSettingsName == null ? null : string.Copy(i_customSettingsName);
            this.CustomSettingsId = i_customSettingsId;
            // The header/footer objects are kept by reference, not copied, so Dispose on this
            // instance disposes the very objects the caller passed. Clone passes fresh clones
            // here, so a cloned favourite owns separate objects.
            this.LayoutedPageHeaderFooter = i_layoutedPageHeaderFooter;
            this.IsLayoutedPageHeaderFooter = i_isLayoutedPageHeaderFooter;
            this.DocumentPageHeaderFooter = i_documentPageHeaderFooter;
            this.IsDocumentPageHeaderFooter = i_isDocumentPageHeaderFooter;
        }

        #endregion コンストラクタ

        #region プロパティ

        //// タグ名称

        /// <summary>
        /// 図形お気に入りの設定名のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_CUSTOM_SETTINGS_NAME = "CustomSettingsName";

        /// <summary>
        /// GUID(図形お気に入りの設定の識別に使用)のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_CUSTOM_SETTINGS_GUID = "CustomSettingsId";

        /// <summary>
        /// ヘッダー/フッターオブジェクトの「1面付ページ」の情報のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_LAYOUTED_PAGE_HEADER_FOOTER = "LayoutedPageHeaderFooter";

        /// <summary>
        /// 「1面付ページ」のUI表示状態のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_IS_LAYOUTED_PAGE_HEADER_FOOTER = "IsLayoutedPageHeaderFooter";

        /// <summary>
        /// ヘッダー/フッターオブジェクトの「文書ページ」の情報のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_DOCUMENT_PAGE_HEADER_FOOTER = "DocumentPageHeaderFooter";

        /// <summary>
        /// 「文書ページ」のUI表示状態のタグ名称
        /// </summary>
        private const string XML_ELEMENT_NAME_IS_DOCUMENT_PAGE_HEADER_FOOTER = "IsDocumentPageHeaderFooter";

        //// プロパティ

        /// <summary>
        /// 図形お気に入りの設定名を取得します
        /// </summary>
        public string CustomSettingsName
        {
            get;
            // Code elsewhere in this assembly can rename the favourite or change its id after
            // construction; the remaining four properties have private setters.
            internal set;
        }

        /// <summary>
        /// GUID(図形お気に入りの設定の識別に使用)を取得します
        /// </summary>
        public Guid CustomSettingsId
        {
            get;
            internal set;
        }

        /// <summary>
        /// ヘッダー/フッターオブジェクトの「1面付ページ」の情報を取得します
        /// </summary>
        public CDtHeaderFooter LayoutedPageHeaderFooter
        {
            get;
            private set;
        }

        /// <summary>
        /// 「1面付ページ」のUI表示状態を取得します
        /// </summary>
        public bool IsLayoutedPageHeaderFooter
        {
            get;
            private set;
        }

        /// <summary>
        /// ヘッダー/フッターオブジェクトの「文書ページ」の情報を取得します
        /// </summary>
        public CDtHeaderFooter DocumentPageHeaderFooter
        {
            get;
            private set;
        }

        /// <summary>
        /// 「文書ページ」のUI表示状態を取得します
        /// </summary>
        public bool IsDocumentPageHeaderFooter
        {
            get;
            private set;
        }

        #endregion プロパティ

        #region 関数

        /// <summary>
        /// Becomes true only at the end of Dispose(true), so the header/footer objects are disposed
        /// at most once through this instance.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 他のオブジェクトとの比較結果用の文字列で表現します
        /// </summary>
        /// <returns>他のオブジェクトとの比較結果用の文字列</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        public override string ToString()
        {
            // base.ToString() is object's default, which gives the full type name. Each value is
            // labelled with its XML element name, and a null header/footer object prints as empty
            // text.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_CUSTOM_SETTINGS_NAME, this.CustomSettingsName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_CUSTOM_SETTINGS_GUID, this.CustomSettingsId);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_LAYOUTED_PAGE_HEADER_FOOTER, this.LayoutedPageHeaderFooter);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_IS_LAYOUTED_PAGE_HEADER_FOOTER, this.IsLayoutedPageHeaderFooter);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_DOCUMENT_PAGE_HEADER_FOOTER, this.DocumentPageHeaderFooter);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", XML_ELEMENT_NAME_IS_DOCUMENT_PAGE_HEADER_FOOTER, this.IsDocumentPageHeaderFooter);
            return sb.ToString();
        }

        /// <summary>
        /// このインスタンスと、指定したオブジェクトが等しいかどうか判断
        /// </summary>
        /// <param name="obj">このインスタンスと比較するオブジェクト</param>
        /// <returns><code>true</code>は、等しい。 <code>false</code>は、等しくない。</returns>
        public override bool Equals(object obj)
        {
            // Checks run in order: null or other type, then id, then name, and only then the
            // header/footer contents; the first mismatch decides the result.
            bool retIsTrue = true;

            // 実際のデータに対する比較を行う
            CDtHeaderFooterCustomSettings derivedTarget = obj as CDtHeaderFooterCustomSettings;
            retIsTrue = derivedTarget != null;
            
            // GUID比較
            if (retIsTrue)
            {
                // object.Equals on two boxed Guid values gives the same answer as comparing the
                // Guids directly.
                retIsTrue = object.Equals(this.CustomSettingsId, derivedTarget.CustomSettingsId);
            }

            // GUID比較でFalseが返ったら、classの内容比較の必要がない
            if (retIsTrue)
            {
                // Static string.Equals compares the text ordinally and treats two null names as
                // equal.
                retIsTrue = string.Equals(this.CustomSettingsName, derivedTarget.CustomSettingsName);
            }

            // ヘッダーフッターの比較は最後に行う
            if (retIsTrue)
            {
                // derivedTarget is non-null here, so IsSameSettingsData cannot throw its
                // ArgumentNullException.
                retIsTrue = this.IsSameSettingsData(derivedTarget);
            }

            return retIsTrue;
        }

        /// <summary>
        /// 指定されたオブジェクトが、現在のヘッダー・フッターお気に入りの設定情報と、同じ設定情報を持っているかどうか判断
        /// </summary>
        /// <param name="i_headerFooterCustomSettings">設定情報が比較対象であるお気に入りの設定情報</param>
        /// <returns>指定されたオブジェクトが、現在のヘッダー・フッターお気に入りの設定情報と、同じ設定情報を持っているなら<code>true</code>、持っているのが異なるなら<code>false</code></returns>
        public bool EqualsSettingsData(object i_headerFooterCustomSettings)
        {
            // Runs the same three checks as Equals, with name before id. Since every check must
            // pass in both methods, they return the same value for any input.
            bool retIsEquals = true;

            // A null argument, or one of another type, gives false rather than an exception.
            CDtHeaderFooterCustomSettings compareHeaderFooterCustomSettings = i_headerFooterCustomSettings as CDtHeaderFooterCustomSettings;
            if (compareHeaderFooterCustomSettings == null)
            {
                retIsEquals = false;
            }

            if (retIsEquals)
            {
                retIsEquals = string.Equals(this.CustomSettingsName, compareHeaderFooterCustomSettings.CustomSettingsName);
            }
            
            if (retIsEquals)
            {
                retIsEquals = this.CustomSettingsId.Equals(compareHeaderFooterCustomSettings.CustomSettingsId);
            }

            if (retIsEquals)
            {
                retIsEquals = this.IsSameSettingsData(compareHeaderFooterCustomSettings);
            }

            return retIsEquals;
        }

        /// <summary>
        /// 現在のオブジェクトの Hash コードを返します。
        /// </summary>
        /// <returns>32 ビット符号付き整数のハッシュ コード</returns>
        public override int GetHashCode()
        {
            // Every value that Equals compares also enters the hash, and a null object adds 0.
            // Flags hash to 1 or 0, so two true flags cancel (1 ^ 1 = 0) and give the same hash as
            // two false flags. Equal instances hash alike as long as CDtHeaderFooter's hash agrees
            // with its Equals.
            int retHashCode = 0;

            retHashCode ^= this.CustomSettingsName == null ? 0 : this.CustomSettingsName.GetHashCode();
            retHashCode ^= this.CustomSettingsId.GetHashCode();
            retHashCode ^= this.LayoutedPageHeaderFooter == null ? 0 : this.LayoutedPageHeaderFooter.GetHashCode();
            retHashCode ^= this.IsLayoutedPageHeaderFooter.GetHashCode();
            retHashCode ^= this.DocumentPageHeaderFooter == null ? 0 : this.DocumentPageHeaderFooter.GetHashCode();
            retHashCode ^= this.IsDocumentPageHeaderFooter.GetHashCode();

            return retHashCode;
        }

        /// <summary>
        /// 指定した CDtHeaderFooterCustomSettings と同じ値を持つ新しい CDtHeaderFooterCustomSettings を作成します。
        /// </summary>
        /// <returns>このインスタンスと同じ値を持つ新しい CDtHeaderFooterCustomSettings</returns>
        public CDtHeaderFooterCustomSettings Clone()
        {
            // The constructor copies the name string and keeps the cloned header/footer objects,
            // so the result shares neither with this instance. Id and flags are value types and
            // copy directly.
            CDtHeaderFooterCustomSettings dest =
                new CDtHeaderFooterCustomSettings(
                        this.CustomSettingsName,
                        this.CustomSettingsId,
                        this.LayoutedPageHeaderFooter == null ? null : this.LayoutedPageHeaderFooter.Clone(),
                        this.IsLayoutedPageHeaderFooter,
                        this.DocumentPageHeaderFooter == null ? null : this.DocumentPageHeaderFooter.Clone(),
                        this.IsDocumentPageHeaderFooter);

            return dest;
        }

        /// <summary>
        /// 指定されたヘッダー・フッターお気に入りの設定情報と、ヘッダー・フッターお気に入りの設定情報が同じ設定情報を持っているかどうか判断
        /// </summary>
        /// <param name="i_compareObject">比較対象のヘッダー・フッターお気に入りの設定情報</param>
        /// <returns>指定されたヘッダー・フッターお気に入りの設定情報と、ヘッダー・フッターお気に入りの設定情報が同じ設定情報を持っているなら<code>true</code>、持っているのが異なるなら<code>false</code></returns>
        /// <exception cref="System.ArgumentNullException">比較するヘッダー・フッターお気に入りの設定情報が、指定されなかった場合</exception>
        public bool IsSameSettingsData(CDtHeaderFooterCustomSettings i_compareObject)
        {
            // Unlike Equals, a null argument throws rather than returning false. Name and id are
            // not compared, so two favourites with different names but the same header/footer data
            // and flags return true.
            bool retIsEquals = true;
            if (i_compareObject == null)
            {
                throw new ArgumentNullException("i_compareObject");
            }

            // ヘッダーフッター「1面付ページ」の比較
            if (retIsEquals)
            {
                // Null on this side matches only null on the other. Otherwise
                // CDtHeaderFooter.Equals decides, including how it treats a null argument.
                if (this.LayoutedPageHeaderFooter == null)
                {
                    retIsEquals = i_compareObject.LayoutedPageHeaderFooter == null;
                }
                else
                {
                    retIsEquals = this.LayoutedPageHeaderFooter.Equals(i_compareObject.LayoutedPageHeaderFooter);
                }
            }

            // ヘッダーフッター「1面付ページ」UIチェックボックスのon/offの比較
            if (retIsEquals)
            {
                // The flags are compared even when both header/footer objects are null, so two
                // empty favourites still differ if one flag differs.
                retIsEquals = this.IsLayoutedPageHeaderFooter.Equals(i_compareObject.IsLayoutedPageHeaderFooter);
            }

            // ヘッダーフッター「文書ページ」の情報比較
            if (retIsEquals)
            {
                if (this.DocumentPageHeaderFooter == null)
                {
                    retIsEquals = i_compareObject.DocumentPageHeaderFooter == null;
                }
                else
                {
                    retIsEquals = this.DocumentPageHeaderFooter.Equals(i_compareObject.DocumentPageHeaderFooter);
                }
            }

            // ヘッダーフッター「文書ページ」UIチェックボックスのon/offの比較
            if (retIsEquals)
            {
                retIsEquals = this.IsDocumentPageHeaderFooter.Equals(i_compareObject.IsDocumentPageHeaderFooter);
            }

            return retIsEquals;
        }

        /// <summary>
        /// 資源を解放するアプリケーション定義のタスクを実行します。
        /// </summary>
        public void Dispose()
        {
            // Releases the header/footer objects through Dispose(true), then tells the runtime
            // that no finalization is needed; failures are logged and rethrown.
            string METHOD_NAME = nameof(CDtHeaderFooterCustomSettings) + "." + CIwLogger.GetMethodName(nameof(Dispose));

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, null);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch(Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, null);
            }
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        /// <remarks>
        /// Dispose(Boolean)メソッドで解放するオブジェクトが、IDisposableを実装しているオブジェクトの場合は、Disposeメソッドの実装でDisposeする
        /// Dispose(Boolean)メソッドは、2つの異なるシナリオで呼び出されます。
        /// 1つ目は、アプリケーションのコードから呼び出すシナリオです。
        ///  このシナリオでは、アプリケーションのコードからDisposeメソッドが直接(あるいは間接的に)呼び出されることで、派生クラスと基底クラスの管理対象オブジェクト及び管理対象外オブジェクトを解放することが出来ます。
        /// 2つ目は、ファイナライザから呼び出すシナリオです。
        ///  このシナリオでは、管理対象オブジェクトが使用する他の管理対象オブジェクト及び、呼び出し先でFinallizeを行うオブジェクトにはアクセスしません。
        /// 管理対象オブジェクトがIDisposableを実装している場合は、Disposeを呼び出します。(参照されているオブジェクトが呼び出し先でDisposeの呼出しを行わない場合)
        /// 管理対象外のリソースを解放します。
        /// ファイナライザ内で、必ず、派生クラスでオーバーライドされた仮想Disposeメソッドに、falseを渡して、直接呼び出してください。派生クラスのコードは実行しない。
        /// </remarks>
        /// <param name="i_disposing">特定の解放を行う場合は <code>true</code>、それ以外は <code>false</code></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "解放処理はエラーが発生したとしてもアプリケーション動作に影響を与えない為、全てのExceptionを捕捉する。")]
        protected virtual void Dispose(bool i_disposing)
        {
            string METHOD_NAME = nameof(CDtHeaderFooterCustomSettings) + "." + CIwLogger.GetMethodName(nameof(Dispose));

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_disposing);

                //// 既にDisposeされていないかどうかチェック
                if (!this.m_disposed)
                {
                    //// Disposeメソッドから呼ばれたかどうかチェック
                    if (i_disposing)
                    {
                        //// 他がこのデータのプロパティを参照している可能性があるため、プロパティ自体の参照を削除する
                        if (this.DocumentPageHeaderFooter != null)
                        {
                            // The document-page object is released before the layouted-page one.
                            // Once both are null, GetHashCode and IsSameSettingsData still work,
                            // so two disposed favourites with the same name, id and flags compare
                            // equal.
                            this.DocumentPageHeaderFooter.Dispose();
                            this.DocumentPageHeaderFooter = null;
                        }

                        //// 他がこのデータのプロパティを参照している可能性があるため、プロパティ自体の参照を削除する
                        if (this.LayoutedPageHeaderFooter != null)
                        {
                            this.LayoutedPageHeaderFooter.Dispose();
                            this.LayoutedPageHeaderFooter = null;
                        }
                        
                        //// Disposeメソッド経由でDispose完了
                        this.m_disposed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, null);
            }
        }

        /// <summary>
        /// このクラスの情報を文字列に変換
        /// </summary>
        /// <returns>変換済み文字列</returns>
        public string SerializeXml()
        {
            // A new mapping list is built on each call and handed, with this instance, to
            // CDtXmlSerializeHelper, which produces the text.
            List<CDtXmlSerializeHelpInformation> informationList = getXmlSerializeInformationList();
            return CDtXmlSerializeHelper.Serialize(this, informationList);
        }

        /// <summary>
        /// 文字列から情報を復元
        /// </summary>
        /// <param name="i_element">対象ノード</param>
        public void DeserializeXml(XmlNode i_element)
        {
            //// 事前にNULLチェック。アプリの動作に関わるので、エラーにしておく
            if (i_element == null)
            {
                // A null node is logged and then rejected before anything in this instance
                // changes.
                ArgumentNullException ex = new ArgumentNullException("i_element", "ヘッダーフッターのお気に入りの設定として不正なNodeが指定されました");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            List<CDtXmlSerializeHelpInformation> informationList = getXmlSerializeInformationList();
            // Uses the same mapping as SerializeXml, so both directions agree on element and
            // member names.
            CDtXmlSerializeHelper.Deserialize(i_element, this, informationList);
        }

        /// <summary>
        /// シリアライズ情報リストの取得
        /// </summary>
        /// <returns>シリアライズ情報リスト</returns>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            // There are six entries, one per property, and each uses the same string as element
            // name and member name. Renaming a property therefore also needs its constant changed,
            // and changing a constant changes the element name in newly written files so that
            // older files no longer match it.
            List<CDtXmlSerializeHelpInformation> informationList = new List<CDtXmlSerializeHelpInformation>();

            CDtXmlSerializeHelpInformation informationCustomSettingsName = new CDtXmlSerializeHelpInformation();
            informationCustomSettingsName.XmlElementName = XML_ELEMENT_NAME_CUSTOM_SETTINGS_NAME;
            informationCustomSettingsName.MemberDataName = XML_ELEMENT_NAME_CUSTOM_SETTINGS_NAME;
            informationList.Add(informationCustomSettingsName);

            CDtXmlSerializeHelpInformation informationGuid = new CDtXmlSerializeHelpInformation();
            informationGuid.XmlElementName = XML_ELEMENT_NAME_CUSTOM_SETTINGS_GUID;
            informationGuid.MemberDataName = XML_ELEMENT_NAME_CUSTOM_SETTINGS_GUID;
            informationList.Add(informationGuid);

            CDtXmlSerializeHelpInformation informationLayoutedPageHeaderFooter = new CDtXmlSerializeHelpInformation();
            informationLayoutedPageHeaderFooter.XmlElementName = XML_ELEMENT_NAME_LAYOUTED_PAGE_HEADER_FOOTER;
            informationLayoutedPageHeaderFooter.MemberDataName = XML_ELEMENT_NAME_LAYOUTED_PAGE_HEADER_FOOTER;
            informationList.Add(informationLayoutedPageHeaderFooter);

            CDtXmlSerializeHelpInformation informationIsLayoutedPageHeaderFooter = new CDtXmlSerializeHelpInformation();
            informationIsLayoutedPageHeaderFooter.XmlElementName = XML_ELEMENT_NAME_IS_LAYOUTED_PAGE_HEADER_FOOTER;
            informationIsLayoutedPageHeaderFooter.MemberDataName = XML_ELEMENT_NAME_IS_LAYOUTED_PAGE_HEADER_FOOTER;
            informationList.Add(informationIsLayoutedPageHeaderFooter);

            CDtXmlSerializeHelpInformation informationDocumentPageHeaderFooter = new CDtXmlSerializeHelpInformation();
            informationDocumentPageHeaderFooter.XmlElementName = XML_ELEMENT_NAME_DOCUMENT_PAGE_HEADER_FOOTER;
            informationDocumentPageHeaderFooter.MemberDataName = XML_ELEMENT_NAME_DOCUMENT_PAGE_HEADER_FOOTER;
            informationList.Add(informationDocumentPageHeaderFooter);

            CDtXmlSerializeHelpInformation informationIsDocumentPageHeaderFooter = new CDtXmlSerializeHelpInformation();
            informationIsDocumentPageHeaderFooter.XmlElementName = XML_ELEMENT_NAME_IS_DOCUMENT_PAGE_HEADER_FOOTER;
            informationIsDocumentPageHeaderFooter.MemberDataName = XML_ELEMENT_NAME_IS_DOCUMENT_PAGE_HEADER_FOOTER;
            informationList.Add(informationIsDocumentPageHeaderFooter);

            return informationList;
        }

        #endregion 関数
    }
}
