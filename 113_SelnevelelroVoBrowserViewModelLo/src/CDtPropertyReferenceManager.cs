/*
 * Holds display settings for properties (width, type, text alignment, control name, binding path
 * and visibility), grouped first by a DtPropertyReferenceType and then by property id.
 * CDtPropertyReferenceInfo carries one fixed entry, and CDtPropertyReferenceManager stores entries
 * in a two-level dictionary that its constructor creates. Callers register entries with
 * AddPropertyReferenceInfo and read them back with GetBindingPath or GetPropertyReferenceInfo,
 * usually through the shared Instance. Lookups return null rather than throwing when a type or id
 * has not been registered, so entries must be added before they can be found.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティ参照情報
    /// </summary>
    public class CDtPropertyReferenceInfo
    {
        #region メンバー変数

        /// <summary>
        /// プロパティID
        /// </summary>
        private string m_propertyId;

        /// <summary>
        /// 幅
        /// </summary>
        private double m_width;

        /// <summary>
        /// プロパティタイプ
        /// </summary>
        private string m_type;

        /// <summary>
        /// テキスト配置
        /// </summary>
        private string m_textAlignment;

        /// <summary>
        /// コントロール名
        /// </summary>
        private string m_control;

        /// <summary>
        /// バインド情報
        /// </summary>
        private string m_bindingPath;

        /// <summary>
        /// 表示するか
        /// </summary>
        private bool m_isVisible;

        #endregion

        #region プロパティ

        /// <summary>
        /// プロパティID
        /// </summary>
        public string PropertyId
        {
            // Each getter only returns its field and there are no setters, so the public
            // constructor fixes every value, and an entry can change only by being replaced in the
            // manager.
            get { return m_propertyId; }
        }

        /// <summary>
        /// 幅
        /// </summary>
        public double Width
        {
            get { return m_width; }
        }

        /// <summary>
        /// プロパティタイプ
        /// </summary>
        public string PropertyType
        {
            get { return m_type; }
        }

        /// <summary>
        /// テキスト配置
        /// </summary>
        public string TextAlignment
        {
            get { return m_textAlignment; }
        }

        /// <summary>
        /// コントロール名
        /// </summary>
        public string Control
        {
            get { return m_control; }
        }

        /// <summary>
        /// バインド情報
        /// </summary>
        public string BindingPath
        {
            get { return m_bindingPath; }
        }

        /// <summary>
        /// 表示するか
        /// </summary>
        public bool IsVisible
        {
            get { return m_isVisible; }
        }

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPropertyReferenceInfo()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_width">幅</param>
        /// <param name="i_type">プロパティタイプ</param>
        /// <param name="i_textAlignment">テキスト配置</param>
        /// <param name="i_control">コントロール名</param>
        /// <param name="i_bindingPath">バインド情報</param>
        /// <param name="i_isVisible">表示するか</param>
        public CDtPropertyReferenceInfo(string i_propertyId, double i_width, string i_type, string i_textAlignment, string i_control, string i_bindingPath, bool i_isVisible)
        {
            // Values are stored as given with no checks; a null or empty id is accepted here, but
            // AddPropertyReferenceInfo then silently ignores such an entry.
            m_propertyId = i_propertyId;
            m_width = i_width;
            m_type = i_type;
            m_textAlignment = i_textAlignment;
            m_control = i_control;
            m_bindingPath = i_bindingPath;
            m_isVisible = i_isVisible;
        }
        #endregion
    }

    /// <summary>
    /// プロパティリファレンスマネージャ
    /// </summary>
    public sealed class CDtPropertyReferenceManager
    {
        #region メンバー変数

        /// <summary>
        /// プロパティリファレンス情報
        /// 
        /// キー：プロパティリファレンス情報タイプ
        /// バリュー：プロパティリファレンス情報
        ///           プロパティリファレンス情報
        ///           キー：プロパティリファレンス情報ID
        ///           バリュー：プロパティリファレンス情報
        /// </summary>
        internal Dictionary<DtPropertyReferenceType, Dictionary<string, CDtPropertyReferenceInfo>> m_propertyReferenceInfoDictionary;
        #endregion
        #region インスタンスプロパティ

        /// <summary>
        /// シングルトン
        /// </summary>
        public static CDtPropertyReferenceManager Instance
        {
            // Returns the one instance created by the static field initializer; an instance built
            // with the public constructor gets its own empty dictionary and shares no entries with
            // this one.
            get { return s_instance; }
        }
        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPropertyReferenceManager()
        {
            // Starts empty; the inner dictionary for a type is created on the first
            // AddPropertyReferenceInfo call for that type.
            m_propertyReferenceInfoDictionary = new Dictionary<DtPropertyReferenceType, Dictionary<string, CDtPropertyReferenceInfo>>();
        }
        #endregion

        #region メソッド

        /// <summary>
        /// バインド情報
        /// </summary>
        /// <param name="i_type">プロパティリファレンスタイプ</param>
        /// <param name="i_propertyId">プロパティID</param>
        /// <returns>バインド情報がNULLだとNULL</returns>
        public string GetBindingPath(DtPropertyReferenceType i_type, string i_propertyId)
        {
            // Checking the id first also keeps a null key away from TryGetValue, which would throw
            // ArgumentNullException for it.
            if (string.IsNullOrEmpty(i_propertyId))
            {
                return null;
            }

            // Each miss returns null, so a null result can mean an unknown type, an unknown id, or
            // a registered entry whose BindingPath is itself null, and callers cannot tell these
            // apart.
            Dictionary<string, CDtPropertyReferenceInfo> propertyReferenceInfo = null;

            // プロパティリファレンス情報の辞書にタイプのキーがない場合
            if (!m_propertyReferenceInfoDictionary.TryGetValue(i_type, out propertyReferenceInfo) || propertyReferenceInfo == null)
            {
                return null;
            }

            // Id keys use the dictionary's default string comparison, which is ordinal and
            // case-sensitive, so "Name" and "name" are separate entries.
            CDtPropertyReferenceInfo dtPropertyReferenceInfo = null;

            // プロパティリファレンス情報の辞書にプロパティIDのキーがない場合
            if (!propertyReferenceInfo.TryGetValue(i_propertyId, out dtPropertyReferenceInfo) || dtPropertyReferenceInfo == null)
            {
                return null;
            }

            // バインド情報を返す
            return dtPropertyReferenceInfo.BindingPath;
        }

        /// <summary>
        /// GetPropertyReferenceInfo
        /// </summary>
        /// <param name="i_type">プロパティリファレンスタイプ</param>
        /// <returns>プロパティリファレンス情報がNULLだとNULL</returns>
        public Dictionary<string, CDtPropertyReferenceInfo> GetPropertyReferenceInfo(DtPropertyReferenceType i_type)
        {

            // Stays null when the type has never been added, and that null is what the caller
            // receives.
            Dictionary<string, CDtPropertyReferenceInfo> propertyReferenceInfo = null;

            // プロパティリファレンス情報の辞書にタイプのキーがある場合
            if (m_propertyReferenceInfoDictionary.ContainsKey(i_type))
            {
                m_propertyReferenceInfoDictionary.TryGetValue(i_type, out propertyReferenceInfo);
            }

            // The returned dictionary is the manager's own inner dictionary, not a copy, so adding
            // or removing items through it changes what later lookups see.
            return propertyReferenceInfo;
        }

        /// <summary>
        /// AddPropertyReferenceInfo
        /// </summary>
        /// <param name="i_type">プロパティリファレンスタイプ</param>
        /// <param name="i_propertyReferenceInfo">プロパティリファレンス情報</param>
        public void AddPropertyReferenceInfo(DtPropertyReferenceType i_type, CDtPropertyReferenceInfo i_propertyReferenceInfo)
        {
            // Null entries and entries without an id are dropped with no error, so nothing is
            // stored and any lookup for them returns null.
            if (i_propertyReferenceInfo == null || string.IsNullOrEmpty(i_propertyReferenceInfo.PropertyId))
            {
                return;
            }

            Dictionary<string, CDtPropertyReferenceInfo> propertyReferenceInfo = null;

            // プロパティリファレンス情報の辞書にタイプのキーがない場合
            if (!m_propertyReferenceInfoDictionary.ContainsKey(i_type))
            {
                // キーを追加
                propertyReferenceInfo = new Dictionary<string, CDtPropertyReferenceInfo>();
                // The same dictionary object is both stored in the outer map and kept in the local
                // variable, so the entry added below lands in the stored map.
                m_propertyReferenceInfoDictionary.Add(i_type, propertyReferenceInfo);
            }
            else if (!m_propertyReferenceInfoDictionary.TryGetValue(i_type, out propertyReferenceInfo))
            {
                // プロパティリファレンス情報のタイプのバリューがなければ、作成して追加する
                propertyReferenceInfo = new Dictionary<string, CDtPropertyReferenceInfo>();
                m_propertyReferenceInfoDictionary[i_type] = propertyReferenceInfo;
            }

            // プロパティリファレンス情報の辞書にプロパティIDのキーがない場合
            if (!propertyReferenceInfo.ContainsKey(i_propertyReferenceInfo.PropertyId))
            {
                // An id that is already present is overwritten below instead of making Add throw,
                // so the last entry added wins; for example, adding id "A" with width 80 and then
                // with width 120 leaves width 120.
                propertyReferenceInfo.Add(i_propertyReferenceInfo.PropertyId, i_propertyReferenceInfo);
            }
            else
            {
                propertyReferenceInfo[i_propertyReferenceInfo.PropertyId] = i_propertyReferenceInfo;
            }
        }
        #endregion

        #region メンバー変数

        /// <summary>
        /// シングルトン
        /// </summary>
        private static readonly CDtPropertyReferenceManager s_instance = new CDtPropertyReferenceManager();
        #endregion
    }
}
