/*
 * Keeps the user's saved search conditions in memory and mirrors them to one XML file under the
 * per-user application data folder. ConditionList is filled lazily from that file on first access.
 * SaveSearchCondition puts new entries at index 0. The save, delete and rename methods change the
 * list first and then rewrite the whole file through writeSearchConditionFile. SaveSearchCondition
 * and UpdateSearchConditionRename undo their in-memory change when that write reports failure,
 * while SaveSearchConditions and DeleteSearchCondition ignore its result. Instances come only from
 * CreateInstance, each with its own cache, but every instance reads and writes the same file path.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索条件コンテナクラスです。
    /// </summary>
    public class CDtSearchConditionContainer
    {
        #region フィールド
        /// <summary>検索条件リストの最大数定義</summary>
        public static readonly int SEARCH_CONDITION_LIST_MAX_SIZE = 100;

        /// <summary>検索条件リスト</summary>
        private Collection<CDtSearchConditionData> m_conditionList;

        /// <summary>検索フォルダ</summary>
        internal static readonly string SEARCH_FOLDER = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.SEARCH_FOLDER;

        /// <summary>FILE PATH 定義</summary>
        private static readonly string SEARCH_CONDITION_PATH = SEARCH_FOLDER + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.SEARCH_CONDITION_FILE_NAME;

        /// <summary>キャビネット情報</summary>
        private CDtSearchCabinetInfo m_searchCabinetInfo;
        #endregion

        #region プロパティ
        /// <summary>
        /// 検索条件リストを取得します。
        /// </summary>
        /// <returns>検索条件リスト</returns>
        public Collection<CDtSearchConditionData> ConditionList
        {
            get
            {
                if (this.m_conditionList == null)
                {
                    // The list is created and assigned before the file is read because
                    // ReadSearchConditionFile adds entries through this same property; reading
                    // first would re-enter the getter while the field is still null and recurse.
                    this.m_conditionList = new Collection<CDtSearchConditionData>();

                    // A missing file, or an IOException while loading, leaves the list empty
                    // instead of failing the property access.
                    this.ReadSearchConditionFile();
                }

                return this.m_conditionList;
            }
        }

        /// <summary>
        /// キャビネット情報を取得します。
        /// </summary>
        public CDtSearchCabinetInfo SearchCabinetInfo
        {
            get
            {
                if (this.m_searchCabinetInfo == null)
                {
                    // Created once per container and filled with the saved cabinet search history
                    // by CDtSearchPaneUserSettings.LoadSearchPaneInputData; later calls return the
                    // same object.
                    this.m_searchCabinetInfo = new CDtSearchCabinetInfo();

                    // キャビネットの検索履歴を取得
                    CDtSearchPaneUserSettings.LoadSearchPaneInputData(this.m_searchCabinetInfo);
                }

                return this.m_searchCabinetInfo;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        private CDtSearchConditionContainer()
        {
        }

        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtSearchConditionContainer CreateInstance()
        {
            // The constructor is private, so this is the only way to get a container; each call
            // makes a fresh one whose list and cabinet info load independently on first use.
            return new CDtSearchConditionContainer();
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 検索条件を保存します。
        /// </summary>
        /// <param name="i_conditions">検索条件データの一覧</param>
        public void SaveSearchConditions(System.Collections.IList i_conditions)
        {
            // 検索条件リストのクリア
            this.ConditionList.Clear();

            // 検索条件リストを追加
            if (i_conditions != null)
            {
                // The foreach casts each element to CDtSearchConditionData, so an element of
                // another type throws InvalidCastException after the list has already been
                // cleared. A null argument just leaves the list empty before it is written out. No
                // 100-entry cap is applied here, unlike SaveSearchCondition.
                foreach (CDtSearchConditionData conditionData in i_conditions)
                {
                    this.ConditionList.Add(conditionData);
                }
            }

            // 検索条件ファイルを書き込む
            this.writeSearchConditionFile();
        }

        /// <summary>
        /// 検索条件を取得します。
        /// </summary>
        /// <returns>検索条件</returns>
        public CDtSearchConditionData[] GetSearchConditionList()
        {
            // Returns a copy of the list as an array, so callers can change the array without
            // touching the stored list; the condition objects themselves are shared between both.
            var arr = new CDtSearchConditionData[this.ConditionList.Count];
            this.ConditionList.CopyTo(arr, 0);
            return arr;
        }

        /// <summary>
        /// 検索条件を保存します。
        /// </summary>
        /// <param name="i_search">検索条件データ</param>
        /// <returns>true：保存成功、false：保存失敗</returns>
        public bool SaveSearchCondition(CDtSearchConditionData i_search)
        {
            // 検索条件リストに追加
            this.ConditionList.Insert(0, i_search);

            // 上限 (100件) を超えている場合は、古いものから削除
            CDtSearchConditionData lateData = null;
            // Trims from the end, where the oldest entries sit, until at most
            // SEARCH_CONDITION_LIST_MAX_SIZE remain. lateData keeps only the last entry removed.
            // With 100 stored, the insert gives 101 and exactly one entry is dropped.
            while (this.ConditionList.Count > SEARCH_CONDITION_LIST_MAX_SIZE)
            {
                // 古い検索条件データを保存
                lateData = this.ConditionList[this.ConditionList.Count - 1];

                // 上限 (100件) を超えた場合
                this.ConditionList.Remove(lateData);
            }

            // 検索条件ファイルに書き込む
            bool isSaveDone = this.writeSearchConditionFile();

            // Rollback on a failed write removes the new entry and re-appends the dropped one. For
            // example, 100 entries become 101 after the insert and 100 after the drop; on failure,
            // removing the new entry leaves 99, and re-appending lateData restores the same 100 in
            // their earlier order.
            if (!isSaveDone)
            {
                // 書き込みに失敗した場合は、もとの状態に復帰させる
                this.ConditionList.Remove(i_search);

                if (lateData != null)
                {
                    this.ConditionList.Add(lateData);
                }
            }

            return isSaveDone;
        }

        /// <summary>
        /// 検索条件を削除します。
        /// </summary>
        /// <param name="i_search">検索条件データ</param>
        public void DeleteSearchCondition(CDtSearchConditionData i_search)
        {
            // 検索条件リストから削除
            this.ConditionList.Remove(i_search);

            // 検索条件ファイルに書きこむ
            this.writeSearchConditionFile();
        }

        /// <summary>
        /// 検索条件に割り当てるIDを生成します。
        /// </summary>
        /// <returns>検索条件のID</returns>
        public string NextId()
        {
            string nextId = string.Empty;

            bool isExist;

            Random r = new Random();

            // IDをランダムで生成して、現在使用されていないIDを取得する
            do
            {
                isExist = false;

                // Next(9999) yields 0 to 9998, formatted without padding, so 7 becomes "7". The
                // draw repeats until no stored condition has that Id.
                nextId = r.Next(9999).ToString(CultureInfo.InvariantCulture);

                foreach (CDtSearchConditionData search in this.ConditionList)
                {
                    if (search.Id.Equals(nextId))
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            while (isExist);

            return nextId;
        }

        /// <summary>
        /// 検索条件の名前を変更します。
        /// </summary>
        /// <param name="i_id">検索条件ID</param>
        /// <param name="i_name">変更する名前</param>
        /// <returns>true：保存成功、false：保存失敗</returns>
        public bool UpdateSearchConditionRename(string i_id, string i_name)
        {
            // パラメータをチェック
            if (string.IsNullOrEmpty(i_name))
            {
                // A null or empty name is rejected before any lookup, so nothing is changed or
                // written.
                return false;
            }

            // Only the first entry with a matching Id is renamed; an unknown Id falls through to
            // return false without writing.
            foreach (CDtSearchConditionData timeSearch in this.ConditionList)
            {
                // IDが一致したものを変更
                if (timeSearch.Id.Equals(i_id))
                {
                    // もとの検索条件名称を保持しておく
                    string tempConditionName = timeSearch.SearchConditionName;

                    // 保存可能な検索条件名称に変換する
                    string tempSearchConditionName = CDtSearchUtility.GetSearchConditionName(i_name);

                    // 指定された検索条件名と変更後の検索条件名が異なっていれば、変更後の名称を適用する
                    if (!i_name.Equals(tempSearchConditionName))
                    {
                        i_name = tempSearchConditionName;
                    }

                    // The stored name is always the value returned by
                    // CDtSearchUtility.GetSearchConditionName, whether or not it differs from
                    // i_name.
                    timeSearch.SearchConditionName = i_name;

                    bool isApprove = this.writeSearchConditionFile();

                    // 別名保存に失敗した場合は検索条件名をもとに戻す
                    if (!isApprove)
                    {
                        // On a failed write the previous name is put back, so the in-memory entry
                        // keeps its prior name.
                        timeSearch.SearchConditionName = tempConditionName;
                    }

                    return isApprove;
                }
            }

            return false;
        }

        /// <summary>
        /// 指定IDに紐づく検索条件を返します。
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <returns>検索条件</returns>
        public CDtSearchConditionData GetSearchCondition(string i_id)
        {
            // A null or empty id throws ArgumentException. Null is returned only when a non-empty
            // id matches no entry.
            if (string.IsNullOrEmpty(i_id))
            {
                throw new ArgumentException("ArgumentException : conditionListID");
            }

            foreach (CDtSearchConditionData condition in this.ConditionList)
            {
                if (i_id.Equals(condition.Id))
                {
                    return condition;
                }
            }

            return null;
        }

        /// <summary>
        /// 検索条件ファイルを読み込みます。
        /// </summary>
        public void ReadSearchConditionFile()
        {
            // 検索条件ファイルが存在しない場合
            if (!File.Exists(SEARCH_CONDITION_PATH))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                // ファイル読込
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // Only IOException is caught here. The list stays as it was, and the next save
                // overwrites the file.
                access.LoadXmlFile(ref doc, SEARCH_CONDITION_PATH);
            }
            catch (IOException)
            {
                // 検索条件ファイルの読み込みに失敗しても処理を継続し、
                // 次回のファイルセーブ時に上書きする。
                return;
            }

            XmlElement e = doc.DocumentElement;
            // A document without a root element leaves the list unchanged.
            if (e == null)
            {
                return;
            }

            XmlNodeList nodeList = e.ChildNodes;
            // Set when any loaded entry reports IsSaveAfterInitial. The file is then rewritten
            // once, after all entries are read, so the write sees the complete list.
            bool isSaveAfterSmologically = false;

            foreach (XmlElement conditionNode in nodeList)
            {
                // Children named other than condition are skipped. Entries are appended without
                // clearing the list first, so calling this method again on a loaded container adds
                // the file's entries a second time.
                if (conditionNode.Name.Equals("condition"))
                {
                    // ノードから検索条件データを生成します
                    var searchCondition = new CDtSearchConditionData(conditionNode);
                    if (searchCondition.IsSaveAfterInitial)
                    {
                        isSaveAfterSmologically = true;
                    }

                    // 検索条件リストへ追加
                    this.ConditionList.Add(searchCondition);
                }
            }

            if (isSaveAfterSmologically)
            {
                this.writeSearchConditionFile();
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 検索条件ファイルを書き込みます。
        /// </summary>
        /// <returns>true：保存成功、false：保存失敗</returns>
        private bool writeSearchConditionFile()
        {
            // 格納フォルダの存在確認
            DirectoryInfo parentDirPath = Directory.GetParent(SEARCH_CONDITION_PATH);
            // Creates the file's parent folder when it is absent, logging the folder path and this
            // method's name at debug level.
            if (!Directory.Exists(parentDirPath.FullName))
            {
                CDtDefines.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.Debug, "CreateDirectory:{0} at {1}", parentDirPath.FullName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                Directory.CreateDirectory(parentDirPath.FullName);
            }

            // ファイルの存在確認
            if (!File.Exists(SEARCH_CONDITION_PATH))
            {
                // When no file exists yet, a minimal document with an empty SearchConditionList
                // root is written first, so the load below finds a root element to fill.
                using (XmlTextWriter writer = new XmlTextWriter(SEARCH_CONDITION_PATH, System.Text.Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("SearchConditionList");
                    writer.WriteAttributeString("xmlns", string.Empty);
                    writer.WriteString(string.Empty);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }

            // 新規XMLドキュメントを作成
            XmlDocument doc = new XmlDocument();
            CDtXmlFileAccess access = new CDtXmlFileAccess();

            // ファイルの存在確認
            if (File.Exists(SEARCH_CONDITION_PATH))
            {
                // XMLファイルを読み込み
                access.LoadXmlFile(ref doc, SEARCH_CONDITION_PATH);
            }

            XmlElement e = doc.DocumentElement;
            if (e == null)
            {
                // A loaded document with no root element makes the method return false before
                // anything is saved.
                return false;
            }

            // RemoveAll clears the root's existing children and attributes, so the file is rebuilt
            // from the in-memory list rather than merged with old content.
            e.RemoveAll();

            // Entries are written in list order, so the newest-first order kept by
            // SaveSearchCondition carries into the file.
            foreach (CDtSearchConditionData data in this.ConditionList)
            {
                // 要素を生成
                XmlElement conditionElement = doc.CreateElement("condition");

                // Each condition becomes one element whose attributes carry its fields. Values are
                // formatted with invariant culture so they do not depend on the user's locale.
                conditionElement.SetAttribute("m_id", data.Id);

                if (!string.IsNullOrEmpty(data.SearchVer))
                {
                    conditionElement.SetAttribute("ver", data.SearchVer);
                }

                conditionElement.SetAttribute("m_location", data.Location);

                conditionElement.SetAttribute("locationLibrary", data.LocationLibrary);

                conditionElement.SetAttribute("root", data.Root);

                conditionElement.SetAttribute("m_easySearchWordList", data.EasySearchWordList);

                conditionElement.SetAttribute("m_searchConditionName", data.SearchConditionName);

                conditionElement.SetAttribute("m_easySearchValid", data.EasySearchValid.ToString(CultureInfo.InvariantCulture));
                conditionElement.SetAttribute("m_detailSearchValidd", data.DetailSearchValid.ToString(CultureInfo.InvariantCulture));

                conditionElement.SetAttribute("m_easySearchAndOperator", data.DetailSearchAndOperator.ToString(CultureInfo.InvariantCulture));
                conditionElement.SetAttribute("m_deitalSearchAndOperator", data.DetailSearchAndOperator.ToString(CultureInfo.InvariantCulture));

                conditionElement.SetAttribute("m_isUnusedIndexSearch", data.IsUnusedIndexSearch.ToString(CultureInfo.InvariantCulture));
                conditionElement.SetAttribute("m_isUnusedDataBaseSearch", data.IsUnusedDataBaseSearch.ToString(CultureInfo.InvariantCulture));

                conditionElement.SetAttribute("m_searchItemType", data.SearchItemType.ToString(CultureInfo.InvariantCulture));

                for (int propertyIndex = 0; propertyIndex < data.SearchProperty.Count; propertyIndex++)
                {
                    // List fields are flattened into attributes numbered from 1. For example, a
                    // SearchProperty of two items gives m_property_1 and m_property_2.
                    int index = propertyIndex + 1;
                    conditionElement.SetAttribute("m_property_" + index, data.SearchProperty[propertyIndex].ToString(CultureInfo.InvariantCulture));
                }

                // SearchVer decides the naming layout. Without a version, names are written as
                // m_propertyName_N from SearchPropertyName. With one, they are written as
                // m_itemName_N from SearchItemName, alongside the ver attribute written above.
                if (string.IsNullOrEmpty(data.SearchVer))
                {
                    for (int propertyNameIndex = 0; propertyNameIndex < data.SearchPropertyName.Count; propertyNameIndex++)
                    {
                        int index = propertyNameIndex + 1;
                        conditionElement.SetAttribute("m_propertyName_" + index, data.SearchPropertyName[propertyNameIndex]);
                    }
                }
                else
                {
                    for (int propertyNameIndex = 0; propertyNameIndex < data.SearchItemName.Count; propertyNameIndex++)
                    {
                        int index = propertyNameIndex + 1;
                        conditionElement.SetAttribute("m_itemName_" + index, data.SearchItemName[propertyNameIndex]);
                    }
                }

                for (int operatorIndex = 0; operatorIndex < data.SearchOperator.Count; operatorIndex++)
                {
                    int index = operatorIndex + 1;
                    // Operators, and below them value types, are written as integers through an
                    // int cast rather than as names.
                    conditionElement.SetAttribute("m_operator_" + index, ((int)data.SearchOperator[operatorIndex]).ToString(CultureInfo.InvariantCulture));
                }

                for (int valueIndex = 0; valueIndex < data.SearchValue.Count; valueIndex++)
                {
                    int index = valueIndex + 1;
                    conditionElement.SetAttribute("m_value_" + index, data.SearchValue[valueIndex].ToString(CultureInfo.InvariantCulture));
                }

                for (int valueTypeIndex = 0; valueTypeIndex < data.ValueType.Count; valueTypeIndex++)
                {
                    int index = valueTypeIndex + 1;
                    conditionElement.SetAttribute("m_valueType_" + index, ((int)data.ValueType[valueTypeIndex]).ToString(CultureInfo.InvariantCulture));
                }

                conditionElement.SetAttribute("m_lastModifiedTime", data.UpdateTime.ToString(CultureInfo.InvariantCulture));

                // 木構造を構成
                e.AppendChild(conditionElement);

                // These three attributes are set after AppendChild, and they still reach the saved
                // file because the element is already part of the document tree.
                conditionElement.SetAttribute("isCategoryContentsSearch", data.IsCategoryContentsSearch.ToString(CultureInfo.InvariantCulture));
                conditionElement.SetAttribute("isCategoryIndexSearch", data.IsCategoryIndexSearch.ToString(CultureInfo.InvariantCulture));
                conditionElement.SetAttribute("isCategorySynonymDictionary", data.IsCategorySynonymDictionarySearch.ToString(CultureInfo.InvariantCulture));
            }

            // XMLファイルを書き込む
            return !access.SaveXmlFile(doc, SEARCH_CONDITION_PATH);
        }
        #endregion
    }
}
