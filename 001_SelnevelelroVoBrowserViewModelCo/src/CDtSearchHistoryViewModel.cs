/*
 * Keeps a user's search history as bindable collections and stores it in one XML file: easy-search
 * keywords, easy-search properties, detailed search conditions per cabinet address, and search
 * locations with the root each was started from. Initialize reads the file once and appends its
 * contents to the collections. AddSearchCondition records location-to-root pairs in a dictionary
 * kept beside the ordered location list. WriteHistoryFile drops detailed entries whose address
 * starts with none of the given cabinet names, then rebuilds the file from memory. A location is
 * written only if it is in both the list and the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Marvel.Library.UI.Library.SelnevelUtility;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
  /// <summary>
  ///   検索履歴 ViewModel クラスです。
  /// </summary>
  public class CDtSearchHistoryViewModel : CDtViewModelBase
  {
    /// <summary>
    ///   履歴ファイル格納パス
    /// </summary>
    [NotNull]
    private static readonly string SEARCH_HISTORY_PATH;

    /// <summary>
    /// 初期化完了フラグ
    /// </summary>
    private bool m_isInitialized;
    /// <summary>
    /// 画面状態オブジェクト
    /// </summary>
    private CDtCommonStatusViewModel m_status;
    /// <summary>
    /// 簡単検索履歴
    /// </summary>
    private ObservableCollection<CDtSearchEasyHistoryItemViewModel> m_easySearchHistories;
    /// <summary>
    /// 簡単プロパティ履歴
    /// </summary>
    private ObservableCollection<CDtSearchEasyHistoryItemViewModel> m_easyPropertyHistories;
    /// <summary>
    /// 検索場所履歴
    /// </summary>
    private ObservableCollection<string> m_searchLocationHistories;
    /// <summary>
    /// 検索場所に紐づくルート情報
    /// </summary>
    private Dictionary<string, CDtSearchHistoryLocationData> m_locationHistoryDictionary = new Dictionary<string, CDtSearchHistoryLocationData>();
    /// <summary>
    /// 詳細検索履歴
    /// </summary>
    private ObservableCollection<CDtSearchHistoryData> m_detailSearchHistories;

    /// <summary>
    ///     <see cref="CDtSearchHistoryViewModel"/> クラスの静的メンバを初期化します。
    /// </summary>
    static CDtSearchHistoryViewModel()
    {
      // Built once per process in the static constructor, so every instance reads and writes the
      // same file.
      SEARCH_HISTORY_PATH = CDtSearchConditionContainer.SEARCH_FOLDER + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.SEARCH_HISTORY_FILE_NAME;
    }

    /// <summary>
    ///     <see cref="CDtSearchHistoryViewModel"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    private CDtSearchHistoryViewModel(CDtCommonStatusViewModel i_status)
    {
      this.m_status = i_status;
      this.m_easySearchHistories = new ObservableCollection<CDtSearchEasyHistoryItemViewModel>();
      this.m_searchLocationHistories = new ObservableCollection<string>();
      // The list starts with one empty entry. No empty key ever enters the dictionary, so
      // writeHistoryFile skips this entry and it never reaches the file.
      this.m_searchLocationHistories.Add(String.Empty);

      // The easy-property collection is not created here; its getter creates it on first use.
      this.m_detailSearchHistories = new ObservableCollection<CDtSearchHistoryData>();
    }

    /// <summary>
    ///     <see cref="CDtSearchHistoryViewModel"/> クラスの新しいインスタンスを作成します。
    /// </summary>
    [NotNull]
    public static CDtSearchHistoryViewModel CreateInstance(CDtCommonStatusViewModel i_status)
    {
      // 戻り値
      return new CDtSearchHistoryViewModel(i_status);
    }

    /// <summary>
    /// 画面状態オブジェクトを取得します
    /// </summary>
    public CDtCommonStatusViewModel Status
    {
      get
      {
        return this.m_status;
      }
    }

    /// <summary>
    /// 簡単検索履歴を取得します。
    /// </summary>
    public ObservableCollection<CDtSearchEasyHistoryItemViewModel> EasySearchHistories
    {
      get
      {
        // The reader and writer go through these getters rather than the fields, so a missing
        // backing collection is created on demand and never seen as null.
        if (this.m_easySearchHistories == null)
        {
          this.m_easySearchHistories = new ObservableCollection<CDtSearchEasyHistoryItemViewModel>();
        }
        return this.m_easySearchHistories;
      }
    }

    /// <summary>
    /// 簡単プロパティ履歴を取得します。
    /// </summary>
    public ObservableCollection<CDtSearchEasyHistoryItemViewModel> EasyPropertyHistories
    {
      get
      {
        if (this.m_easyPropertyHistories == null)
        {
          this.m_easyPropertyHistories = new ObservableCollection<CDtSearchEasyHistoryItemViewModel>();
        }
        return this.m_easyPropertyHistories;
      }
    }

    /// <summary>
    /// 検索対象場所履歴を取得します。
    /// </summary>
    public ObservableCollection<string> SearchLocationHistories
    {
      get
      {
        if (this.m_searchLocationHistories == null)
        {
          this.m_searchLocationHistories = new ObservableCollection<string>();
          // A recreated list gets the same leading empty entry as the constructor gives, so both
          // paths start in the same shape.
          this.m_searchLocationHistories.Add(String.Empty);
        }
        return this.m_searchLocationHistories;
      }
    }

    /// <summary>
    /// 検索対象場所に紐づくルート履歴
    /// </summary>
    public Dictionary<string, CDtSearchHistoryLocationData> LocationHistoryDictionary
    {
      get
      {
        // Returns the live dictionary, not a copy. Changes made through it change what
        // writeHistoryFile saves.
        return this.m_locationHistoryDictionary;
      }
    }

    /// <summary>
    /// 詳細検索履歴を取得します
    /// </summary>
    public ObservableCollection<CDtSearchHistoryData> DetailSearchHistories
    {
      get
      {
        if (this.m_detailSearchHistories == null)
        {
          this.m_detailSearchHistories = new ObservableCollection<CDtSearchHistoryData>();
        }
        return this.m_detailSearchHistories;
      }
    }

    /// <summary>
    /// View Model を初期化します。
    /// </summary>
    public void Initialize()
    {
      // 初期化が完了していない場合
      if (!this.m_isInitialized)
      {
        // 履歴ファイルの読み込み
        this.readHistoryFile();

        // 初期化が完了したフラグを立てる
        this.m_isInitialized = true;
      }
    }

    /// <summary>
    /// 与えられたアドレスを元に、詳細検索履歴データを取得します。
    /// </summary>
    /// <param name="i_location">アドレス</param>
    /// <returns>詳細検索履歴データ</returns>
    [CLSCompliant(false)]
    public CDtSearchHistoryData GetDetailSearchHistory(String i_location)
    {
      // Linear scan that returns the first entry whose address equals the argument, ignoring case;
      // for example "\\SRV\cab" finds a stored "\\srv\cab". Null, an empty argument or no match
      // returns null.
      CDtSearchHistoryData result = null;
      if (!String.IsNullOrEmpty(i_location))
      {
        foreach (var item in this.DetailSearchHistories)
        {
          if (item.CabinetAddress.Equals(i_location, StringComparison.OrdinalIgnoreCase))
          {
            result = item;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// 検索条件を追加する
    /// </summary>
    /// <param name="i_location">検索場所</param>
    /// <param name="i_cabinetLocation">スタート場所</param>
    public void AddSearchCondition(String i_location, String i_cabinetLocation)
    {
      // Updates only the location-to-root dictionary. SearchLocationHistories is read here but
      // never changed.
      String romovedLocation = String.Empty;

      // When the list is full at MAX_SEARCH_LOCATION_NUM entries, the entry at index 10 is kept as
      // the candidate whose root data may be dropped.
      if (this.SearchLocationHistories.Count == CDtSearchHelper.MAX_SEARCH_LOCATION_NUM)
      {
        romovedLocation = this.SearchLocationHistories[10];
      }

      // A null or empty location leaves the dictionary unchanged.
      if (!String.IsNullOrEmpty(i_location))
      {
        var searchLocationData = new CDtSearchHistoryLocationData();

        // リストに再度格納され、かつ、次に削除するアイテムがディクショナリにある場合はとっておく
        if (!String.IsNullOrEmpty(romovedLocation) && !this.SearchLocationHistories.Contains(romovedLocation) && this.m_locationHistoryDictionary.ContainsKey(romovedLocation))
        {
          // This branch runs when the candidate is non-empty, no longer in the list and still in
          // the dictionary. The candidate's dictionary entry is replaced by the new location's
          // entry, and the method returns early.
          searchLocationData.Location = i_location;
          searchLocationData.Root = i_cabinetLocation;
          this.m_locationHistoryDictionary.Remove(romovedLocation);
          this.m_locationHistoryDictionary.Add(i_location, searchLocationData);
          return;
        }

        // ディクショナリにデータがある場合は、無条件に削除
        if (this.m_locationHistoryDictionary.ContainsKey(i_location))
        {
          // Dictionary.Add throws on a key that already exists, so an existing entry is removed
          // first. Calling with ("A","R1") and then ("A","R2") leaves A mapped to R2.
          this.m_locationHistoryDictionary.Remove(i_location);
        }

        // デクショナリにデータを格納
        searchLocationData.Location = i_location;
        searchLocationData.Root = i_cabinetLocation;
        this.m_locationHistoryDictionary.Add(i_location, searchLocationData);
      }
    }

    /// <summary>
    /// ディクショナリから検索場所にひもづくルート情報を取得
    /// </summary>
    /// <param name="i_location">検索場所</param>
    /// <returns>検索場所に紐づくルート情報データ</returns>
    [CLSCompliant(false)]
    public CDtSearchHistoryLocationData GetLocationHistoryData(String i_location)
    {
      CDtSearchHistoryLocationData result = null;
      if (!String.IsNullOrEmpty(i_location))
      {
        // TryGetValue leaves result null on a miss. The dictionary uses the default comparer, so
        // keys match case-sensitively, unlike the case-insensitive address match in
        // GetDetailSearchHistory.
        this.m_locationHistoryDictionary.TryGetValue(i_location, out result);
      }

      return result;
    }

    /// <summary>
    ///     履歴ファイルを書き込みます。
    /// </summary>
    /// <param name="i_cabinets">接続に成功したキャビネット一覧</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "コメント参照")]
    public void WriteHistoryFile(IList<String> i_cabinets)
    {
      if (i_cabinets == null)
      {
        // A null list is handed to CDtBrowserUtility.ValidateArgument, and its return value
        // replaces the argument.
        i_cabinets = CDtBrowserUtility.ValidateArgument<IList<String>>(i_cabinets, "i_cabinets");
      }

      // Entries to drop are gathered first and removed after the scan, because removing from an
      // ObservableCollection while foreach walks it throws InvalidOperationException.
      var removeTargets = new List<CDtSearchHistoryData>();

      foreach (CDtSearchHistoryData histData in this.DetailSearchHistories)
      {
        var isRemove = true;
        foreach (String serverName in i_cabinets)
        {
          // An entry is kept if its address starts with any cabinet name, ignoring case. With
          // cabinets {"\\srv1"}, "\\SRV1\cab" is kept and "\\srv2\cab" is dropped. An empty list
          // drops every entry.
          if (histData.CabinetAddress.StartsWith(serverName, StringComparison.OrdinalIgnoreCase))
          {
            isRemove = false;
            break;
          }
        }

        if (isRemove)
        {
          removeTargets.Add(histData);
        }
      }

      // 保存対象から除外するキャビネットのデータを削除
      foreach (var removeTarget in removeTargets)
      {
        // Removal raises collection-changed events, so bound views update before the file is
        // rewritten.
        this.DetailSearchHistories.Remove(removeTarget);
      }

      // 履歴ファイルを書き込む
      this.writeHistoryFile();
    }

    /// <summary>
    /// 履歴ファイルを読み込みます
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "コメント参照")]
    private void readHistoryFile()
    {
      // Only XmlException is caught at this level. IOException from loading is handled in the
      // inner try, and other exceptions reach the caller.
      try
      {
        // 履歴情報のファイルがないか？
        if (!File.Exists(SEARCH_HISTORY_PATH))
        {
          // With no file there is no history, and the collections keep what they already hold.
          return;
        }

        // XML ドキュメントに読み込む
        var xmlDocument = new XmlDocument();
        try
        {
          var fileAccess = new CDtXmlFileAccess();
          fileAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, SEARCH_HISTORY_PATH);
        }
        catch (IOException exception)
        {
          CDtDefines.Logger.LogErrorException(exception);
          // After a logged IO failure nothing is loaded. Initialize still sets its flag, so the
          // file is not read again.
          return;
        }

        // ドキュメント要素がある場合
        XmlElement historyElement = xmlDocument.DocumentElement;
        // A document with no root element adds nothing.
        if (historyElement != null)
        {
          // ドキュメントルーツ直下の要素のループ
          foreach (XmlElement element in historyElement.ChildNodes)
          {
            // 要素がキーワードの場合
            if (element.Name.Equals("keyword"))
            {
              // キーワード情報を作成
              var keyword = new CDtSearchEasyHistoryItemViewModel();

              // 属性がある場合
              if (element.Attributes != null)
              {
                // 詳細検索フラグの属性を取得
                XmlNode isDetailSearchNode = element.Attributes.GetNamedItem("isDetail");

                // A missing isDetail attribute leaves IsDetailSearch at the value the new item
                // starts with.
                if (isDetailSearchNode != null)
                {
                  var isDetailSearch = false;

                  // TryParse accepts "True" or "true", which matches the bool.ToString text the
                  // writer produces. Any other text is ignored and does not throw.
                  if (Boolean.TryParse(isDetailSearchNode.Value, out isDetailSearch))
                  {
                    keyword.IsDetailSearch = isDetailSearch;
                  }
                }
              }

              // 要素文字列をキーワードとして、履歴に保存
              keyword.DisplayName = element.InnerText;
              // Keywords are appended in file order, after any items already in the collection.
              this.EasySearchHistories.Add(keyword);
            }
            else if (element.Name.Equals("easyproperty"))
            {
              // easy検索のプロパティ情報を作成
              var easyProperty = new CDtSearchEasyHistoryItemViewModel();
              easyProperty.DisplayName = element.InnerText;
              // IsPropertyOnly marks items loaded from easyproperty elements, setting them apart
              // from keyword items that share the same item type.
              easyProperty.IsPropertyOnly = true;

              this.EasyPropertyHistories.Add(easyProperty);
            }
            // 要素が詳細検索の場合
            else if (element.Name.Equals("detailsearch"))
            {
              // ノードリストを作成
              XmlNodeList informationList = element.ChildNodes;
              if (informationList != null)
              {
                // If the detailsearch element holds more than one cabinetlist, the result from the
                // last one replaces the earlier ones.
                Collection<CDtSearchHistoryData> infomation = null;
                foreach (XmlElement itemElement in informationList)
                { 
                  if (itemElement.Name.Equals("cabinetlist"))
                  {
                    // キャビネットアドレス一覧取得
                    infomation = getSearchHistoryData(itemElement);              
                  }
                }

                foreach (CDtSearchHistoryData data in infomation)
                { 
                  // Detailed entries are appended in the order getSearchHistoryData produced them.
                  this.DetailSearchHistories.Add(data);
                }
              }
            }
            else if (element.Name.Equals("locationhistory"))
            {
              // ノードリストを作成
              XmlNodeList informationList = element.ChildNodes;
              if (informationList != null)
              {
                foreach (XmlElement itemElement in informationList)
                {
                  // Each searchlocation is handled on its own. setSearchHistoryLocationData logs
                  // and skips its own argument and format errors, so one bad entry does not stop
                  // the rest.
                  if (itemElement.Name.Equals("searchlocation"))
                  {
                    // 検索場所履歴を設定
                    this.setSearchHistoryLocationData(itemElement);
                  }
                }
              }
            }
          }
        }
      }
      catch (XmlException exception)
      {
        // Malformed XML is logged and swallowed. Initialize still marks itself initialized
        // afterward.
        CDtDefines.Logger.LogErrorException(exception);
      }
    }

    /// <summary>
    /// 検索情報を取得します
    /// </summary>
    /// <param name="xmlInfo">対象となるXML要素</param>
    /// <returns>検索情報</returns>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "コメント参照")]
    private static Collection<CDtSearchHistoryData> getSearchHistoryData(IXPathNavigable xmlInfo)
    {
      // Pairs sibling elements by order: each propertylist is stored with the address from the
      // last cabinetaddress before it. For example, cabinetaddress A, propertylist P1,
      // cabinetaddress B, propertylist P2 gives (A,P1) and (B,P2). A propertylist with no address
      // before it gets the empty string.
      var informations = new Collection<CDtSearchHistoryData>();

      try
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), null, null);

        // 対象の要素がXMLの要素の場合
        var xmlElement = xmlInfo as XmlElement;
        // A non-element argument throws ArgumentException, which the catch below logs, and an
        // empty collection is returned.
        if (xmlInfo is XmlElement)
        {
          // 子ノード一覧を作成
          XmlNodeList childNodes = xmlElement.ChildNodes;
          if (childNodes != null)
          {
            // The address carries over from one propertylist to the next until another
            // cabinetaddress element replaces it.
            var cabinetAddress = String.Empty;

            // 子ノードのループ
            foreach (XmlElement childElement in childNodes)
            {
              // キャビネットアドレスの場合
              if (childElement.Name.Equals("cabinetaddress"))
              {
                // 属性を取得
                cabinetAddress = childElement.Attributes.GetNamedItem("address").Value;
              }

              // プロパティ一覧の場合
              else if (childElement.Name.Equals("propertylist"))
              {
                // プロパティ情報を取得
                List<CDtSearchHistoryProperty> property = getPropertyInfo(childElement);
                // getPropertyInfo has no catch of its own. A FormatException from its type
                // conversion ends the loop here.
                var searchHistory = new CDtSearchHistoryData(cabinetAddress, property);
                informations.Add(searchHistory);
              }
            }
          }
        }
        else
        {
          throw new ArgumentException("ArgumentException : XmlElement");
        }
      }
      catch (ArgumentException exception)
      {
        // Each catch logs the error and falls through to return the entries collected before the
        // failure, so the result can be partial.
        CDtDefines.Logger.LogErrorException(exception);
      }
      catch (InvalidOperationException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
      catch (FormatException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
      finally
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), "DataCount={0}", informations.Count);
      }

      return informations;
    }

    /// <summary>
    /// プロパティ情報を取得します
    /// </summary>
    /// <param name="xmlInfo">対象となるXML要素</param>
    /// <returns>プロパティ情報のリスト</returns>
    private static List<CDtSearchHistoryProperty> getPropertyInfo(IXPathNavigable xmlInfo)
    {
      try
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), null, null);

        // Reads property and valuelist siblings in pairs. A property element sets the id or
        // display name and the value type, and the next valuelist builds one
        // CDtSearchHistoryProperty from them.
        var result = new List<CDtSearchHistoryProperty>();

        // 子ノードのループ
        XmlNodeList childNodes = (xmlInfo as XmlElement).ChildNodes;
        if (childNodes != null)
        {
          var displayName = String.Empty;
          var propertyId = String.Empty;
          var searchValueType = default(DtSearchValueType);

          foreach (XmlElement childElement in childNodes)
          {
            // 属性情報の場合
            if (childElement.Name.Equals("property", StringComparison.OrdinalIgnoreCase))
            {
              // プロパティIDを作成
              XmlAttributeCollection attributes = childElement.Attributes;

              // プロパティIDが存在する場合
              if (attributes.GetNamedItem("propertyid") != null)
              {
                // propertyid takes precedence, matching the writer, which emits displayname only
                // when the id is empty.
                propertyId = attributes.GetNamedItem("propertyid").Value;
              }
              else
              {
                // Element names here are compared ignoring case, while readHistoryFile compares
                // element names case-sensitively.
                displayName = attributes.GetNamedItem("displayname").Value;
              }

              // The type is stored as integer text and parsed with the invariant culture, matching
              // the Int16 text written at save time. Non-numeric text throws FormatException,
              // which is left to the caller's catch.
              searchValueType = (DtSearchValueType)Convert.ToInt32(attributes.GetNamedItem("type").Value, CultureInfo.InvariantCulture);
            }

            // 検索値一覧の場合
            else if (childElement.Name.Equals("valuelist", StringComparison.OrdinalIgnoreCase))
            {
              // プロパティ情報を作成
              var property = new CDtSearchHistoryProperty();

              // プロパティIDが存在する場合
              if (!String.IsNullOrEmpty(propertyId))
              {
                // The id and display name are set exclusively, so each property has at most one of
                // the two identifiers assigned here.
                property.PropertyID = propertyId;
              }
              else
              {
                property.DisplayName = displayName;
              }

              // The type used is the one from the latest property element before this valuelist.
              property.SearchValueType = searchValueType;

              // 検索値一覧を設定
              property.SetSearchValue(getValueList(childElement));

              // 一覧に追加
              result.Add(property);
            }
          }
        }

        // 戻り値
        return result;
      }
      finally
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), null, null);
      }
    }

    /// <summary>
    /// 検索値一覧を取得します
    /// </summary>
    /// <param name="xmlInfo">対象となるXML要素</param>
    /// <returns>検索条件一覧</returns>
    private static Collection<String> getValueList(IXPathNavigable xmlInfo)
    {
      try
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), null, null);

        // Returns an empty collection for a non-element argument or an element with no children.
        var valueList = new Collection<String>();

        var xmlElement = xmlInfo as XmlElement;

        if (xmlElement != null)
        {
          XmlNodeList chilNodes = xmlElement.ChildNodes;

          if (chilNodes != null)
          {
            foreach (XmlElement childElement in chilNodes)
            {
              // 検索値のノードの場合
              if (childElement.Name.Equals("searchvalue", StringComparison.OrdinalIgnoreCase))
              {
                var value = childElement.Attributes.GetNamedItem("value").Value;
                // Empty values are dropped, so a value saved as an empty string is gone after a
                // reload.
                if (!String.IsNullOrEmpty(value))
                {
                  valueList.Add(value);
                }
              }
            }
          }
        }

        // The finally block still writes the end log on both a normal return and an exception.
        return valueList;
      }
      finally
      {
        // ログ出力
        CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtSearchHistoryViewModel).Name + "." + CIwLogger.GetMethodName(), null, null);
      }
    }

    /// <summary>
    /// ロケーション履歴を設定します。
    /// </summary>
    /// <param name="xmlInfo">対象となるXML要素</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "コメント参照")]
    private void setSearchHistoryLocationData(IXPathNavigable xmlInfo)
    {
      try
      {
        // 対象の要素がXMLの要素の場合
        var xmlElement = xmlInfo as XmlElement;
        if (xmlInfo is XmlElement)
        {
          // 子ノード一覧を作成
          XmlNodeList childNodes = xmlElement.ChildNodes;
          if (childNodes != null)
          {
            // Location and root start empty. If a child element appears more than once, the last
            // one wins.
            var result = new CDtSearchHistoryLocationData(String.Empty, String.Empty);

            // 子ノードのループ
            foreach (XmlElement childElement in childNodes)
            {
              // 場所のノードの場合
              if (childElement.Name.Equals("location"))
              {
                result.Location = childElement.InnerText;
              }
              //  ルートの場合
              else if (childElement.Name.Equals("root"))
              {
                result.Root = childElement.InnerText;
              }
            }

            // An entry is kept only when both parts are non-empty. This is the same rule the
            // writer applies, and it keeps empty keys out of the dictionary.
            if (!String.IsNullOrEmpty(result.Location) && !String.IsNullOrEmpty(result.Root))
            {
              // Loaded locations go after the leading empty entry, in file order, so the saved
              // order is restored.
              this.SearchLocationHistories.Add(result.Location);
              // The list and dictionary are filled together, which keeps the invariant that
              // writeHistoryFile depends on to emit this location.
              this.m_locationHistoryDictionary.Add(result.Location, result);
            }
          }
        }
        else
        {
          throw new ArgumentException("ArgumentException : XmlElement");
        }
      }
      catch (ArgumentException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
      catch (InvalidOperationException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
      catch (FormatException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
    }

    /// <summary>
    ///   履歴ファイルを書き込みます。
    /// </summary>
    private void writeHistoryFile()
    {
      // ディレクトリがない場合
      DirectoryInfo historyDirectory = Directory.GetParent(SEARCH_HISTORY_PATH);
      // The parent folder is created if it is missing, so the skeleton file below can be created.
      if (!Directory.Exists(historyDirectory.FullName))
      {
        // ログ出力
        CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", historyDirectory.FullName, GetType().Name + "." + CIwLogger.GetMethodName());
        // ディレクトリを作成
        Directory.CreateDirectory(historyDirectory.FullName);
      }

      // ファイルがない場合
      if (!File.Exists(SEARCH_HISTORY_PATH))
      {
        // A new file gets an XML declaration and an empty history root. That gives the load below
        // a document element to rebuild under.
        using (var xmlWriter = new XmlTextWriter(SEARCH_HISTORY_PATH, System.Text.Encoding.UTF8))
        {
          // 最初にフォーマッティングを設定・XMLやXML宣言を記述
          xmlWriter.Formatting = Formatting.Indented;
          xmlWriter.WriteStartDocument();

          xmlWriter.WriteStartElement("history");
          // The empty default-namespace attribute is later cleared by RemoveAll along with the
          // root's children.
          xmlWriter.WriteAttributeString("xmlns", string.Empty);
          xmlWriter.WriteString(string.Empty);
          xmlWriter.WriteEndElement();

          xmlWriter.WriteEndDocument();
        }
      }

      // XML ドキュメントに読み込む
      var xmlDocument = new XmlDocument();
      var fileAccess = new CDtXmlFileAccess();

      if (File.Exists(SEARCH_HISTORY_PATH))
      {
        // The document is loaded only to reuse its root element. All earlier content is discarded
        // next.
        fileAccess.LoadXmlFileWithoutMessageShowing(ref xmlDocument, SEARCH_HISTORY_PATH);
      }

      // ドキュメント要素がない場合
      XmlNode historyElement = xmlDocument.DocumentElement;
      if (historyElement == null)
      {
        // If no root element exists, the method returns without saving, and the file on disk stays
        // as it was.
        return;
      }

      // RemoveAll clears the root's children and attributes. Each save is a full snapshot of
      // memory, not a merge with the file.
      historyElement.RemoveAll();

      // 保持しているキーワード履歴の数だけループ
      foreach (CDtSearchEasyHistoryItemViewModel keyword in this.EasySearchHistories)
      {
        // 要素作成 Keyword
        XmlElement keywordElement = xmlDocument.CreateElement("keyword");
        // bool.ToString writes "True" or "False", which Boolean.TryParse reads back on load.
        keywordElement.SetAttribute("isDetail", keyword.IsDetailSearch.ToString());
        keywordElement.InnerText = keyword.DisplayName;

        historyElement.AppendChild(keywordElement);
      }

      // 保持しているプロパティ履歴の数だけループ
      foreach (CDtSearchEasyHistoryItemViewModel property in this.EasyPropertyHistories)
      {
        // 要素作成 easyproperty
        XmlElement propertyElement = xmlDocument.CreateElement("easyproperty");
        // Easy properties are written as text only. The reader marks them property-only again, so
        // that flag is not stored.
        propertyElement.InnerText = property.DisplayName;

        historyElement.AppendChild(propertyElement);
      }

      // detailsearch要素を作成
      XmlNode detailSearchNode = xmlDocument.CreateNode(XmlNodeType.Element, "detailsearch", null);

      // cabinetlist要素を作成して場所を作成
      XmlNode cabinetHistoryNode = xmlDocument.CreateNode(XmlNodeType.Element, "cabinetlist", null);

      // 詳細検索履歴ループ
      foreach (var searchHistory in this.DetailSearchHistories)
      {
        // キャビネットアドレス要素を作成
        XmlNode keywordNode = xmlDocument.CreateNode(XmlNodeType.Element, "cabinetaddress", null);
        // Every save writes exactly one detailsearch with one cabinetlist, even when empty. Each
        // entry becomes a cabinetaddress element followed by its propertylist, and the reader
        // pairs them by that order.
        XmlAttribute cabinetAddress = xmlDocument.CreateAttribute("address");
        cabinetAddress.Value = searchHistory.CabinetAddress;
        keywordNode.Attributes.Append(cabinetAddress);

        // propertylist要素を作成して場所を作成
        XmlNode propertyListElement = xmlDocument.CreateNode(XmlNodeType.Element, "propertylist", null);

        // プロパティ一覧ループ
        foreach (var property in searchHistory.SearchProperty)
        {
          // searchproperty要素を作成
          XmlNode searchPropertyElement = xmlDocument.CreateNode(XmlNodeType.Element, "property", null);

          // プロパティIDが空じゃないなら
          if (!String.IsNullOrEmpty(property.PropertyID))
          {
            // The id is preferred over the display name, so a property with both is stored by id
            // only.
            XmlAttribute attributeID = xmlDocument.CreateAttribute("propertyid");
            attributeID.Value = property.PropertyID;
            searchPropertyElement.Attributes.Append(attributeID);
          }
          else
          {
            XmlAttribute attributeName = xmlDocument.CreateAttribute("displayname");
            attributeName.Value = property.DisplayName;
            searchPropertyElement.Attributes.Append(attributeName);
          }

          // プロパティの値の種類
          XmlAttribute attributeValueType = xmlDocument.CreateAttribute("type");
          // The enum goes to Int16 and then invariant-culture text, which Convert.ToInt32 in
          // getPropertyInfo parses back.
          attributeValueType.Value = Convert.ToInt16(property.SearchValueType, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
          searchPropertyElement.Attributes.Append(attributeValueType);

          // 検索値要素作成
          XmlNode valuelistElement = xmlDocument.CreateNode(XmlNodeType.Element, "valuelist", null);

          // 値一覧ループ
          foreach (var item in property.SearchValue)
          {
            // 検索値
            XmlNode valueElement = xmlDocument.CreateNode(XmlNodeType.Element, "searchvalue", null);

            // value属性作成
            XmlAttribute valueAttribute = xmlDocument.CreateAttribute("value");
            // Every value is written, including empty ones, but getValueList drops the empty ones
            // on reload.
            valueAttribute.Value = item;
            valueElement.Attributes.Append(valueAttribute);

            // 値ノード
            valuelistElement.AppendChild(valueElement);
          }

          // searchproperty要素にリンク
          propertyListElement.AppendChild(searchPropertyElement);
          // property and valuelist are appended as adjacent siblings in that order.
          // getPropertyInfo relies on this to pair each valuelist with the property before it.
          propertyListElement.AppendChild(valuelistElement);
        }

        // キャビネットアドレス要素にリンク
        cabinetHistoryNode.AppendChild(keywordNode);

        // キャビネット一覧要素にリンク
        cabinetHistoryNode.AppendChild(propertyListElement);
      }

      // 詳細検索要素にリンク
      detailSearchNode.AppendChild(cabinetHistoryNode);

      // ルートリンクにリンク
      historyElement.AppendChild(detailSearchNode);

      // locationhistory要素を作成
      XmlNode locationHistoryNode = xmlDocument.CreateNode(XmlNodeType.Element, "locationhistory", null);

      // ロケーション管理の件数分だけループ
      foreach (var keyword in this.SearchLocationHistories)
      {
        // The list sets the file order. Items without a dictionary entry, such as the leading
        // empty string, are skipped, and dictionary entries missing from the list are not written.
        CDtSearchHistoryLocationData history = null;
        if (this.m_locationHistoryDictionary.TryGetValue(keyword, out history))
        {
          // searchlocation要素を作成
          XmlNode searchLocationElement = xmlDocument.CreateNode(XmlNodeType.Element, "searchlocation", null);

          // 場所作成
          XmlElement locationElement = xmlDocument.CreateElement("location");

          // ルート作成
          XmlElement rootElement = xmlDocument.CreateElement("root");

          // Both parts must be non-empty, mirroring the check on load. An entry that fails it is
          // left out of locationhistory.
          if (!String.IsNullOrEmpty(history.Location) && !String.IsNullOrEmpty(history.Root))
          {
            locationElement.InnerText = history.Location;
            rootElement.InnerText = history.Root;

            searchLocationElement.AppendChild(locationElement);
            searchLocationElement.AppendChild(rootElement);
            // After all locations are appended, locationhistory is attached to the root and the
            // whole document is saved through CDtXmlFileAccess.SaveXmlFile.
            locationHistoryNode.AppendChild(searchLocationElement);
          }
        }
      }

      // ルート要素にリンク
      historyElement.AppendChild(locationHistoryNode);

      // 履歴ファイルに保存
      fileAccess.SaveXmlFile(xmlDocument, SEARCH_HISTORY_PATH);
    }
  }
}
