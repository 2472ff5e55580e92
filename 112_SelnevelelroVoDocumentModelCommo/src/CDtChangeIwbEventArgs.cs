/*
 * Carries one batch of document changes on top of the data of CDtChangeEventArgs: chapter edits,
 * print settings for the whole document and per chapter or page number, and three flags. The
 * nested CDtPrintSettings holds attribute-level print changes in three collections and can test,
 * merge and clone them. HasChangedData reports whether anything is set, checking the base data
 * first. Merge folds a later pack into this one. The copy constructor that takes another
 * CDtChangeIwbEventArgs clones the print settings but keeps the source's chapter list object.
 * CDtChangeEventArgsController keeps one instance as its cache and merges incoming packs into it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 同期イベント引数のインターフェースクラス.
    /// </summary>
    public class CDtChangeIwbEventArgs : CDtChangeEventArgs
    {
        /// <summary>ログのクラス名.</summary>
        private const string LOG_CLASS_NAME = "CDtChangeIwbEventArgs";


        #region プロパティ変数
        /// <summary> DTアプリからIWBへ送る章の情報リスト.</summary>
        public IList<CDtChapterChangeSettings> ChapterSettingsList { set; get; }

        /// <summary>ドキュメントのプリント変更内容.</summary>
        public CDtPrintSettings DocumentPrintSettings { set; get; }

        /// <summary>章の印刷変更情報.
        /// int 章の番号.
        /// </summary>
        public IDictionary<int, CDtPrintSettings> ChapterPrintSettingsList { set; get; }

        /// <summary>ページの印刷変更情報.
        /// int ページの番号.
        /// </summary>
        public IDictionary<int, CDtPrintSettings> PagePrintSettingsList { set; get; }

        /// <summary>印刷モードが変更されたかどうか.</summary>
        public bool IsChangedPrintMode { set; get; }

        /// <summary> オリジナル文書がインポートされたフラグ. </summary>
        public bool IsOriginalDocumentImported { set; get; }

        /// <summary>インポート時に重大なエラーが発生したかどうか.</summary>
        public bool IsImportSeriousErrorOccurred { set; get; }
        #endregion


        #region メンバクラス
        /// <summary>
        /// 文書印刷設定.
        /// </summary>
        public class CDtPrintSettings
        {
            /// <summary>ログのクラス名.</summary>
            private const string LOG_CLASS_NAME = "CDtPrintSettings";


            /// <summary>変更のチェック済み属性リスト</summary>
            public IDictionary<Enum, DtKind> ChangedAttributeList { set; get; }

            /// <summary>機能チェックした属性リスト</summary>
            public IDictionary<Enum, bool> IsValidAttributeList { set; get; }

            /// <summary>更新情報の伝達リスト.</summary>
            public IList<Enum> UpdateAlternativeList { set; get; }


            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public CDtPrintSettings()
            {
                // A new instance starts with three empty collections, which HasChangedData reports
                // as no change.
                ChangedAttributeList = new Dictionary<Enum, DtKind>();
                IsValidAttributeList = new Dictionary<Enum, bool>();
                UpdateAlternativeList = new List<Enum>();
            }

            /// <summary>
            /// コピーコンストラクタ.
            /// 他インスタンスのプロパティ変数コピー.
            /// </summary>
            /// <param name="i_printSettings">CDtPrintSettingsのインスタンス.</param>
            public CDtPrintSettings(CDtPrintSettings i_printSettings)
            {
                if (i_printSettings == null)
                {
                    // A null source throws before any property is set.
                    throw new ArgumentNullException("i_printSettings");
                }

                // The new instance holds its own copies of the three collections. A change made
                // through either instance is not seen through the other. Clone relies on this
                // constructor.
                this.ChangedAttributeList = new Dictionary<Enum, DtKind>(i_printSettings.ChangedAttributeList);
                this.IsValidAttributeList = new Dictionary<Enum, bool>(i_printSettings.IsValidAttributeList);
                this.UpdateAlternativeList = new List<Enum>(i_printSettings.UpdateAlternativeList);
            }

            /// <summary>
            /// 各種データの変更の有無をチェック.
            /// </summary>
            /// <returns>各種データの変更の有無</returns>
            public bool HasChangedData()
            {
                bool hasChange = false;

                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtPrintSettings.HasChangedData"), null);

                    // 変更の有無チェック
                    // 変更のチェック済み属性リストに変更があるか？
                    if (!hasChange)
                    {
                        // Any entry counts as a change, whatever its value: an entry of
                        // DtKind.None here, or false in IsValidAttributeList, still makes the
                        // result true. The later checks are skipped once one collection is found
                        // non-empty.
                        if (0 < this.ChangedAttributeList.Count)
                        {
                            hasChange = true;
                        }
                    }

                    // 機能チェックした属性リストに変更があるか？
                    if (!hasChange)
                    {
                        if (0 < this.IsValidAttributeList.Count)
                        {
                            hasChange = true;
                        }
                    }

                    // 更新情報の伝達リストに変更があるか？
                    if (!hasChange)
                    {
                        if (0 < this.UpdateAlternativeList.Count)
                        {
                            hasChange = true;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtPrintSettings.HasChangedData"), string.Format("Return = {0}", hasChange));
                }

                return hasChange;
            }
            
            /// <summary>
            /// 指定の CDtPrintSettings と結合して、
            /// 情報を更新.
            /// </summary>
            /// <param name="i_printSettings">印刷設定情報.</param>
            public void Merge(CDtPrintSettings i_printSettings)
            {
                // Throws before this instance is changed in any way.
                if (i_printSettings == null)
                {
                    throw new ArgumentNullException("i_printSettings");
                }

                // 変更のチェック済み属性リスト
                IDictionary<Enum, DtKind> change_list = new Dictionary<Enum, DtKind>(i_printSettings.ChangedAttributeList);
                // The loop runs over a snapshot of the incoming entries. Merging an instance with
                // itself therefore never enumerates a collection that is being written.
                for (int i = 0, length = change_list.Count; i < length; i++)
                {
                    // Boxed enum keys compare by type and value, so members of different enum
                    // types that share a number stay separate keys.
                    var l_pair = change_list.ElementAt(i);
                    var l_key = l_pair.Key;
                    
                    // あれば更新、存在しなければ挿入
                    if (this.ChangedAttributeList.ContainsKey(l_key))
                    {
                        // The incoming value replaces an existing one. Example: this has {A: Add}
                        // and the incoming settings have {A: Delete, B: Update}; the result is {A:
                        // Delete, B: Update}.
                        this.ChangedAttributeList[l_key] = l_pair.Value;
                    }
                    else
                    {
                        this.ChangedAttributeList.Add(l_key, l_pair.Value);
                    }
                }

                // 機能チェックした属性リスト
                IDictionary<Enum, bool> is_valid_list = new Dictionary<Enum, bool>(i_printSettings.IsValidAttributeList);
                for (int i = 0, length = is_valid_list.Count; i < length; i++)
                {
                    var l_pair = is_valid_list.ElementAt(i);
                    var l_key = l_pair.Key;

                    // あれば更新、存在しなければ挿入
                    if (this.IsValidAttributeList.ContainsKey(l_key))
                    {
                        // Same replace-or-insert rule as above; an incoming false overwrites a
                        // stored true.
                        this.IsValidAttributeList[l_key] = l_pair.Value;
                    }
                    else
                    {
                        this.IsValidAttributeList.Add(l_key, l_pair.Value);
                    }
                }

                // 更新情報の伝達リスト
                ICollection<Enum> update_enum_list = new List<Enum>(i_printSettings.UpdateAlternativeList);
                for (int i = 0, length = update_enum_list.Count; i < length; i++)
                {
                    var l_value = update_enum_list.ElementAt(i);
                    
                    // 存在しなければ挿入
                    if (!this.UpdateAlternativeList.Contains(l_value))
                    {
                        // Works as an ordered set: existing entries keep their place, and each new
                        // value is appended once. Example: this [X] merged with incoming [Y, X, Y]
                        // gives [X, Y].
                        this.UpdateAlternativeList.Add(l_value);
                    }
                }
            }

            /// <summary>
            /// CDtPrintSettingsインスタンスの作成.
            /// </summary>
            /// <returns>CDtPrintSettingsのインスタンス</returns>
            public CDtPrintSettings Clone()
            {
                // The clone holds its own copies of the collections; see the copy constructor.
                return new CDtPrintSettings(this);
            }

            /// <summary>
            /// 文字列表現.
            /// </summary>
            /// <returns>文字列表現</returns>
            public override string ToString()
            {
                var str = string.Empty;

                try
                {
                    StringBuilder builder = new StringBuilder();
                    builder.AppendFormat(CultureInfo.CurrentCulture, " ChangedAttributeList: ");
                    if (ChangedAttributeList != null)
                    {
                        foreach (var l_value in ChangedAttributeList)
                        {
                            builder.AppendFormat(CultureInfo.CurrentCulture, "[ Enum={0}, DtKind={1} ], ", l_value.Key, l_value.Value);
                        }

                        if (ChangedAttributeList.Count > 0)
                        {
                            // Each entry ends with a comma and a space; removing the last two
                            // characters drops the final separator. The other two lists below are
                            // trimmed the same way.
                            builder.Remove(builder.Length - 2, 2);
                        }
                    }
                    builder.AppendFormat(CultureInfo.CurrentCulture, " IsValidAttributeList: ");
                    if (IsValidAttributeList != null)
                    {
                        foreach (var l_value in IsValidAttributeList)
                        {
                            builder.AppendFormat(CultureInfo.CurrentCulture, " [ Enum={0}, IsValid={1} ], ", l_value.Key, l_value.Value.ToString());
                        }

                        if (IsValidAttributeList.Count > 0)
                        {
                            builder.Remove(builder.Length - 2, 2);
                        }
                    }
                    builder.AppendFormat(CultureInfo.CurrentCulture, " UpdateAlternativeList: ");
                    if (UpdateAlternativeList != null)
                    {
                        foreach (var l_value in UpdateAlternativeList)
                        {
                            builder.AppendFormat(CultureInfo.CurrentCulture, "  [ Enum={0} ], ", l_value);
                        }

                        if (UpdateAlternativeList.Count > 0)
                        {
                            builder.Remove(builder.Length - 2, 2);
                        }
                    }

                    str = builder.ToString();
                }
                catch (Exception)
                {
                    str = string.Empty;
                    throw;
                }

                return str;
            }
            /// <summary>
            /// ドキュメント基準の変更データ属性定義.
            /// </summary>
            public enum DtKind
            {
                /// <summary> 特に意味なしのデフォルト値 </summary>
                None = 0,
                /// <summary> 追加 </summary>
                Add,
                /// <summary> 削除 </summary>
                Delete,
                /// <summary> 更新 </summary>
                Update
            }
        }
        #endregion


        #region コンストラクタ
        /// <summary>
        /// コンストラクタ.
        /// 新規でプロパティ変数を作成.
        /// </summary>
        public CDtChangeIwbEventArgs()
        {
            // Null here keeps HasChangedData false for a new pack, since any non-null chapter list
            // counts as a change. The other containers start empty.
            this.ChapterSettingsList = null;
            this.DocumentPrintSettings = new CDtPrintSettings();
            this.ChapterPrintSettingsList = new Dictionary<int, CDtPrintSettings>();
            this.PagePrintSettingsList = new Dictionary<int, CDtPrintSettings>();

            this.IsChangedPrintMode = false;
            this.IsOriginalDocumentImported = false;
            this.IsImportSeriousErrorOccurred = false;
        }

        /// <summary>
        /// コピーコンストラクタ.
        /// 他インスタンスのプロパティ変数コピー.
        /// </summary>
        /// <param name="i_arguments">CDtChangeEventArgsのインスタンス.</param>
        public CDtChangeIwbEventArgs(CDtChangeEventArgs i_arguments) :
            base(i_arguments)
        {
            // The base constructor has already run with the argument when this check is reached.
            // Only the base part comes from the argument; every property declared here gets the
            // parameterless defaults. This also happens for a CDtChangeIwbEventArgs held in a
            // CDtChangeEventArgs-typed variable, because the overload is chosen by the static
            // type.
            if (i_arguments == null)
            {
                throw new ArgumentNullException("i_arguments");
            }
            this.ChapterSettingsList = null;
            this.DocumentPrintSettings = new CDtPrintSettings();
            this.ChapterPrintSettingsList = new Dictionary<int, CDtPrintSettings>();
            this.PagePrintSettingsList = new Dictionary<int, CDtPrintSettings>();

            this.IsChangedPrintMode = false;
            this.IsOriginalDocumentImported = false;
            this.IsImportSeriousErrorOccurred = false;
        }

        /// <summary>
        /// コピーコンストラクタ.
        /// 他インスタンスのプロパティ変数コピー.
        /// </summary>
        /// <param name="i_arguments">CDtChangeIwbEventArgsのインスタンス.</param>
        public CDtChangeIwbEventArgs(CDtChangeIwbEventArgs i_arguments) :
            base(i_arguments)
        {
            if (i_arguments == null)
            {
                throw new ArgumentNullException("i_arguments");
            }
            // The chapter list is the source's own list object. The print settings are cloned into
            // new dictionaries, and those clones hold their own copies of the inner collections
            // (see the CDtPrintSettings copy constructor).
            this.ChapterSettingsList = i_arguments.ChapterSettingsList;
            // The source's print settings must be non-null, because Clone is called on them
            // directly, as it is on each dictionary value below.
            this.DocumentPrintSettings = i_arguments.DocumentPrintSettings.Clone();

            IDictionary<int, CDtPrintSettings> chapter_tmp = new Dictionary<int, CDtPrintSettings>();
            foreach (var l_pair in i_arguments.ChapterPrintSettingsList)
            {
                chapter_tmp.Add(l_pair.Key, l_pair.Value.Clone());
            }
            this.ChapterPrintSettingsList = chapter_tmp;

            IDictionary<int, CDtPrintSettings> page_tmp = new Dictionary<int, CDtPrintSettings>();
            foreach (var l_pair in i_arguments.PagePrintSettingsList)
            {
                page_tmp.Add(l_pair.Key, l_pair.Value.Clone());
            }
            this.PagePrintSettingsList = page_tmp;

            // The flags are plain values and are copied as they are.
            this.IsChangedPrintMode = i_arguments.IsChangedPrintMode;
            this.IsOriginalDocumentImported = i_arguments.IsOriginalDocumentImported;
            this.IsImportSeriousErrorOccurred = i_arguments.IsImportSeriousErrorOccurred;
        }
        #endregion


        #region インターフェース

        /// <summary>
        /// 各種データの変更の有無をチェック.
        /// </summary>
        /// <returns>各種データの変更の有無</returns>
        public override bool HasChangedData() 
        {
            bool hasChange = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeIwbEventArgs.HasChangedData"), null);

                // 変更の有無チェック
                // 基本クラスのインスタンス.
                hasChange = base.HasChangedData();

                // 章の変更情報.
                if (!hasChange) 
                {
                    // The checks run in order: base data, chapter list, document settings, chapter
                    // and page dictionaries, then the three flags. A non-null chapter list counts
                    // even when it is empty.
                    if (this.ChapterSettingsList != null)
                    {
                        hasChange = true;
                    }
                }

                // ドキュメント
                if (!hasChange)
                {
                    // The document settings count only if one of their three collections has an
                    // entry.
                    if (this.DocumentPrintSettings.HasChangedData())
                    {
                        hasChange = true;
                    }
                }

                // 章の印刷変更情報.
                if (!hasChange)
                {
                    // A chapter or page entry counts by being present, even if its
                    // CDtPrintSettings is empty.
                    if (this.ChapterPrintSettingsList.Count > 0)
                    {
                        hasChange = true;
                    }
                }

                // ページの印刷変更情報.
                if (!hasChange)
                {
                    if (this.PagePrintSettingsList.Count > 0)
                    {
                        hasChange = true;
                    }
                }

                // 印刷モードの変更.
                if (!hasChange)
                {
                    if (this.IsChangedPrintMode)
                    {
                        hasChange = true;
                    }
                }

                // オリジナル文書のインポート.
                if (!hasChange)
                {
                    if (this.IsOriginalDocumentImported)
                    {
                        hasChange = true;
                    }
                }

                // インポートエラー.
                if (!hasChange)
                {
                    if (this.IsImportSeriousErrorOccurred)
                    {
                        hasChange = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeIwbEventArgs.HasChangedData"), string.Format("Return = {0}", hasChange));
            }

            return hasChange;
        }
        

        /// <summary>
        /// 指定の イベント引数と結合して、
        /// 情報を更新.
        /// </summary>
        /// <param name="i_changeEventArgs">印刷設定情報.</param>
        public override void Merge(CDtChangeEventArgs i_changeEventArgs)
        {
            // The base data is merged first, whatever the argument's type. The rest runs only when
            // the argument is a CDtChangeIwbEventArgs.
            base.Merge(i_changeEventArgs);

            CDtChangeIwbEventArgs changedEventArg = i_changeEventArgs as CDtChangeIwbEventArgs;
            if (changedEventArg != null)
            {
                if ((changedEventArg.ChapterSettingsList != null))
                {
                    // The list is created only when there is something to add, so merging an empty
                    // list never turns HasChangedData on.
                    if ((0 < changedEventArg.ChapterSettingsList.Count))
                    {
                        if ((this.ChapterSettingsList == null))
                        {
                            this.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                        }

                        foreach (var l_value in changedEventArg.ChapterSettingsList)
                        {
                            // Entries are appended in order with no duplicate check, and the same
                            // objects are shared with the incoming pack.
                            this.ChapterSettingsList.Add(l_value);
                        }
                    }
                }

                // ドキュメント
                this.DocumentPrintSettings.Merge(changedEventArg.DocumentPrintSettings);

                // 章の印刷変更情報.
                foreach (var l_key in changedEventArg.ChapterPrintSettingsList.Keys)
                {
                    if (this.ChapterPrintSettingsList.ContainsKey(l_key))
                    {
                        // When both packs have the same chapter number, the attribute collections
                        // are combined by CDtPrintSettings.Merge.
                        this.ChapterPrintSettingsList[l_key].Merge(changedEventArg.ChapterPrintSettingsList[l_key]);
                    }
                    else
                    {
                        // For a new chapter number, the incoming CDtPrintSettings object itself is
                        // stored, not a clone, so a later merge into this key also changes that
                        // object.
                        this.ChapterPrintSettingsList.Add(l_key, changedEventArg.ChapterPrintSettingsList[l_key]);
                    }
                }

                // ページの印刷変更情報.
                foreach (var l_key in changedEventArg.PagePrintSettingsList.Keys)
                {
                    if (this.PagePrintSettingsList.ContainsKey(l_key))
                    {
                        this.PagePrintSettingsList[l_key].Merge(changedEventArg.PagePrintSettingsList[l_key]);
                    }
                    else
                    {
                        // Pages follow the same rule as chapters, including storing the incoming
                        // object for a new page number.
                        this.PagePrintSettingsList.Add(l_key, changedEventArg.PagePrintSettingsList[l_key]);
                    }
                }

                // Each flag works as a logical OR: a true value here stays true even if the
                // incoming pack has false, and a false value here takes the incoming value.
                if (!this.IsChangedPrintMode)
                {
                    this.IsChangedPrintMode = changedEventArg.IsChangedPrintMode;
                }

                if (!this.IsOriginalDocumentImported)
                {
                    this.IsOriginalDocumentImported = changedEventArg.IsOriginalDocumentImported;
                }

                if (!this.IsImportSeriousErrorOccurred)
                {
                    this.IsImportSeriousErrorOccurred = changedEventArg.IsImportSeriousErrorOccurred;
                }
            }
        }
        

        /// <summary>
        /// 文字列表現.
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            var str = string.Empty;

            try
            {
                StringBuilder builder = new StringBuilder();
                // The argument is a backslash followed by n, written out as two characters rather
                // than a line break, so the text stays on one line with visible markers.
                builder.AppendFormat(CultureInfo.CurrentCulture, "{0}IsChangedPrintMode: {1}", "\\n", IsChangedPrintMode);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}IsOriginalDocumentImported: {1}", "\\n", IsOriginalDocumentImported);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}IsImportSeriousErrorOccurred: {1}", "\\n", IsImportSeriousErrorOccurred);
                builder.AppendFormat(CultureInfo.CurrentCulture, ", {0} ", base.ToString());
                builder.AppendFormat(CultureInfo.CurrentCulture, "{0}ChapterSettingsList: {0}", "\\n");
                if (ChapterSettingsList != null)
                {
                    foreach (var l_value in ChapterSettingsList)
                    {
                        builder.AppendFormat(CultureInfo.CurrentCulture, " ( {0} ), {1}", l_value, "\\n");
                    }

                    if (ChapterSettingsList.Count > 0)
                    {
                        // Each item ends with a comma, a space, a backslash and n, four characters
                        // in all; removing four drops the last separator. The two dictionaries
                        // below are trimmed the same way.
                        builder.Remove(builder.Length - 4, 4);
                    }
                }
                // The print settings are written through CDtPrintSettings.ToString.
                builder.AppendFormat(CultureInfo.CurrentCulture, "{0}DocumentPrintSettings: {0}{1}", "\\n", DocumentPrintSettings);
                builder.AppendFormat(CultureInfo.CurrentCulture, "{0}ChapterPrintSettingsList: {0}", "\\n");
                if (ChapterPrintSettingsList != null)
                {
                    foreach (var l_value in ChapterPrintSettingsList)
                    {
                        builder.AppendFormat(CultureInfo.CurrentCulture, " ( ChapterIndex={0}, PrintSettings={1} ), {2}", l_value.Key, l_value.Value, "\\n");
                    }

                    if (ChapterPrintSettingsList.Count > 0)
                    {
                        builder.Remove(builder.Length - 4, 4);
                    }
                }
                builder.AppendFormat(CultureInfo.CurrentCulture, "{0}PagePrintSettingsList: {0}", "\\n");
                if (PagePrintSettingsList != null)
                {
                    foreach (var l_value in PagePrintSettingsList)
                    {
                        builder.AppendFormat(CultureInfo.CurrentCulture, " ( PageIndex={0}, PrintSettings={1} ), {2}", l_value.Key, l_value.Value, "\\n");
                    }

                    if (PagePrintSettingsList.Count > 0)
                    {
                        builder.Remove(builder.Length - 4, 4);
                    }
                }

                str = builder.ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return str;
        }
        #endregion
    }
}
