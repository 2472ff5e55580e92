/*
 * Collects the outcome of building print-settings control data: a recorded exception and a cancel
 * flag, the print-mode and colour preview data, and two dictionaries keyed by attribute and by
 * detail setting. The dictionaries are marked XmlIgnore and mirrored by Xml properties that copy
 * to and from CDtSerializableDictionary, so XML output carries the same entries.
 * GetPrintSettingsControlData returns the entry for an attribute, creating and storing an empty
 * one on the first request.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Selnevel.elroVo.Binder.Common;

    /// <summary>
    /// プリント設定制御データ作成結果情報クラスを提供します。
    /// </summary>
    [System.SerializableAttribute()]
    public class CDtPrintSettingsControlDataCreationResult
    {
        #region プロパティ
        /// <summary>
        /// データ生成時処理の実行結果を取得／設定します。
        /// </summary>
        [XmlIgnore()]
        public System.Exception Result
        {
            // The result is null when no exception was recorded; the constructor starts it at
            // null.
            get;
            set;
        }

        /// <summary>
        /// データ生成時処理の実行結果がキャンセルかどうかを取得／設定します。
        /// </summary>
        [XmlIgnore()]
        public bool IsCanceled
        {
            get;
            set;
        }

        /// <summary>
        /// プリント設定制御部品情報（カラー／モノクロ指定）を取得／設定を行います。
        /// </summary>
        public CDtPrintSettingsControlData PrintModeData
        {
            get;
            set;
        }

        /// <summary>
        /// プレビュー情報（カラー指定固定時の情報）を取得／設定を行います。
        /// </summary>
        public CDtPrintSettingsControlData PreviewWithColorMode
        {
            get;
            set;
        }

        /// <summary>
        /// 編集モデルプロパティ属性と、その属性に対応したプリント設定制御部品情報のリストを取得／設定します。
        /// </summary>
        [XmlIgnore()]
        public IDictionary<DtAttribute, CDtPrintSettingsControlData> PrintSettingsDataList
        {
            // XmlSerializer cannot handle IDictionary, which is why this property is ignored and
            // mirrored by XmlPrintSettingsDataList.
            get;
            set;
        }

        /// <summary>
        /// プリント設定詳細可視性情報のリストを取得／設定します。
        /// </summary>
        [XmlIgnore()]
        public IDictionary<DtDetailPrintSettings, bool> DetailPrintSettingsVisibilityList
        {
            get;
            set;
        }

        /// <summary>
        /// XML出力で使用する線形リスト(編集モデルプロパティ属性と、その属性に対応したプリント設定制御部品情報リスト)を取得／設定します。
        /// PrintSettingsDataListとXmlPrintSettingsDataListは等価です。
        /// </summary>
        public CDtSerializableDictionary<DtAttribute, CDtPrintSettingsControlData> XmlPrintSettingsDataList
        {
            get
            {
                // A new copy is built on each read, so adding to the returned dictionary does not
                // change PrintSettingsDataList. A null source yields an empty copy.
                var list = new CDtSerializableDictionary<DtAttribute, CDtPrintSettingsControlData>();
                if (PrintSettingsDataList != null)
                {
                    foreach (var pair in PrintSettingsDataList)
                    {
                        list.Add(pair.Key, pair.Value);
                    }
                }

                return list;
            }
            set
            {
                // Entries are added to the existing dictionary rather than replacing it. Entries
                // already present stay, and a key that is already present makes Add throw
                // ArgumentException. A null value is ignored.
                if (value != null)
                {
                    if (PrintSettingsDataList == null)
                    {
                        // The dictionary is recreated only if it was set to null.
                        PrintSettingsDataList = new Dictionary<DtAttribute, CDtPrintSettingsControlData>();
                    }

                    foreach (var pair in value)
                    {
                        PrintSettingsDataList.Add(new KeyValuePair<DtAttribute, CDtPrintSettingsControlData>(pair.Key, pair.Value));
                    }
                }
            }
        }

        /// <summary>
        /// XML出力で使用する線形リスト(プリント設定詳細可視性情報のリスト)を取得／設定します。
        /// DetailPrintSettingsVisibilityListとXmlDetailPrintSettingsVisibilityListは等価です。
        /// </summary>
        public CDtSerializableDictionary<DtDetailPrintSettings, bool> XmlDetailPrintSettingsVisibilityList
        {
            get
            {
                // Reads work the same way as XmlPrintSettingsDataList: a fresh copy each time,
                // empty when the source is null.
                var list = new CDtSerializableDictionary<DtDetailPrintSettings, bool>();
                if (DetailPrintSettingsVisibilityList != null)
                {
                    foreach (var pair in DetailPrintSettingsVisibilityList)
                    {
                        list.Add(pair.Key, pair.Value);
                    }
                }

                return list;
            }
            set
            {
                // Writes follow the same merge rule: existing entries remain and a repeated key
                // throws.
                if (value != null)
                {
                    if (DetailPrintSettingsVisibilityList == null)
                    {
                        DetailPrintSettingsVisibilityList = new Dictionary<DtDetailPrintSettings, bool>();
                    }

                    foreach (var pair in value)
                    {
                        DetailPrintSettingsVisibilityList.Add(new KeyValuePair<DtDetailPrintSettings, bool>(pair.Key, pair.Value));
                    }
                }
            }
        }
        #endregion


        #region コンストラクタ

        /// <summary>
        /// 新規にインスタンスを生成し、戻り値、例外情報を初期化します。
        /// </summary>
        public CDtPrintSettingsControlDataCreationResult()
        {
            this.Result = null;
            this.IsCanceled = false;
            // Every member starts non-null, so GetPrintSettingsControlData and the Xml getters
            // work on a fresh instance.
            this.PrintModeData = new CDtPrintSettingsControlData();
            this.PreviewWithColorMode = new CDtPrintSettingsControlData();
            this.PrintSettingsDataList = new Dictionary<DtAttribute, CDtPrintSettingsControlData>();
            this.DetailPrintSettingsVisibilityList = new Dictionary<DtDetailPrintSettings, bool>();
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 指定した属性に対応するプリント設定制御部品情報を返します。
        /// </summary>
        /// <param name="i_attribute">編集モデルプロパティの属性</param>
        /// <returns>属性に対応するプリント設定制御部品情報</returns>
        public CDtPrintSettingsControlData GetPrintSettingsControlData(DtAttribute i_attribute)
        {
            CDtPrintSettingsControlData data = null;

            // This is a get-or-create lookup. A missing attribute gets a new empty entry that is
            // stored, so later calls return the same instance. If PrintSettingsDataList was set to
            // null, this line throws NullReferenceException.
            if (!PrintSettingsDataList.TryGetValue(i_attribute, out data))
            {
                data = new CDtPrintSettingsControlData();
                PrintSettingsDataList.Add(i_attribute, data);
            }

            return data;
        }

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("Base: ").Append(base.ToString());
            stringBuilder.Append(" Result: ").Append(Result);
            stringBuilder.Append(" IsCanceled: ").Append(IsCanceled);
            stringBuilder.Append(" PrintModeData: ").Append(PrintModeData);
            stringBuilder.Append(" PreviewWithColorMode: ").Append(PreviewWithColorMode);
            // The dictionaries do not override ToString, so these print their type names rather
            // than their contents.
            stringBuilder.Append(" PrintSettingsDataList: ").Append(PrintSettingsDataList);
            stringBuilder.Append(" DetailPrintSettingsVisibilityList: ").Append(DetailPrintSettingsVisibilityList);

            return stringBuilder.ToString();
        }
        #endregion
    }
}
