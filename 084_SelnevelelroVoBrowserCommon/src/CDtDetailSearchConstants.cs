/*
 * Defines which search operators each kind of property value supports and converts between
 * operators and their localized display texts. GetValueType maps a property's .NET type, refined
 * by a text type for strings, to a search value type. GetOperatorText and GetOperators then pick,
 * in table order, the rows of the static operator table that have that value type.
 * GetSerchOperatorByStr turns a selected display text back into an operator and GetOperatorName
 * goes the other way, both by scanning the same table from the top. The display texts are read
 * from localized data once at type initialization, and the table, declared after them, captures
 * the loaded texts.
 */
using System.Reflection;
using System.Collections.ObjectModel;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 詳細検索用定義
    /// </summary>
    public struct DT_VALUE_TYPE_OPERATOR_BIND
    {
        #region メンバフィールド
        /// <summary>
        /// The three fields form one operator table row: the value type the row applies to, the
        /// operator, and the operator's display text.
        /// </summary>
        private DtSearchValueType m_valueType;
        private DtSearchOperator m_operator;
        private string m_operatorText;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 詳細検索用定義コンストラクタ
        /// </summary>
        /// <param name="i_valueType">検索値タイプ</param>
        /// <param name="i_operator">演算子</param>
        /// <param name="i_operatorText">演算子の表示</param>
        [System.CLSCompliant(false)]
        public DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType i_valueType, DtSearchOperator i_operator, string i_operatorText)
        {
            m_valueType = i_valueType;
            m_operator = i_operator;
            m_operatorText = i_operatorText;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 検索値タイプ
        /// </summary>
        public DtSearchValueType ValueType
        {
            // Being a struct, a row copied out of the table is independent, so setting these
            // properties on a copy never changes the shared table.
            set { m_valueType = value; }

            get { return m_valueType; }
        }

        /// <summary>
        /// 演算子
        /// </summary>
        [System.CLSCompliant(false)]
        public DtSearchOperator SearchOperator
        {
            set { m_operator = value; }
            get { return m_operator; }
        }

        /// <summary>
        /// 演算子の表示
        /// </summary>
        public string OperatorText
        {
            set { m_operatorText = value; }
            get { return m_operatorText; }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// オブジェクトの比較
        /// </summary>
        /// <param name="obj">比較オブジェクト</param>
        /// <returns>true:同じ、false:違い</returns>
        public override bool Equals(object obj)
        {
            // Null and objects of any other type compare unequal.
            if (!(obj is DT_VALUE_TYPE_OPERATOR_BIND))
            {
                return false;
            }
            DT_VALUE_TYPE_OPERATOR_BIND bind = (DT_VALUE_TYPE_OPERATOR_BIND)obj;

            // All three fields must match. The text comparison is ordinal and case-sensitive, so
            // two rows with the same value type and operator but different display texts are
            // unequal.
            return m_valueType.Equals(bind.m_valueType) &&
                   m_operator.Equals(bind.m_operator) &&
                   m_operatorText.Equals(bind.m_operatorText);
        }

        /// <summary>
        /// 比較演算子(==)のオーバーロード
        /// </summary>
        /// <param name="bindX">左オペランド</param>
        /// <param name="bindY">右オペランド</param>
        /// <returns>true:同じ、false:違い</returns>
        public static bool operator ==(DT_VALUE_TYPE_OPERATOR_BIND bindX, DT_VALUE_TYPE_OPERATOR_BIND bindY)
        {
            // Both operators delegate to Equals, so they follow its field-by-field rule.
            return bindX.Equals(bindY);
        }

        /// <summary>
        /// 比較演算子(!=)のオーバーロード
        /// </summary>
        /// <param name="bindX">左オペランド</param>
        /// <param name="bindY">右オペランド</param>
        /// <returns>true:違い、false:同じ</returns>
        public static bool operator !=(DT_VALUE_TYPE_OPERATOR_BIND bindX, DT_VALUE_TYPE_OPERATOR_BIND bindY)
        {
            return !bindX.Equals(bindY);
        }

        /// <summary>
        /// ハッシュコードを取得
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// 詳細検索用の定数管理クラス
    /// </summary>
    public sealed class CDtDetailSearchConstants
    {
        #region 定数
        /// <summary>最大検索項目数</summary>
        public static readonly int MAX_PROPERTY_NUM = 5;
        
        /// <summary>デフォルトの検索項目数</summary>
        public static readonly int DEFAULT_PROPERTY_NUM = 2;
       
        /// <summary>
        /// キーワードに設定できる最大文字数
        /// </summary>
        public static readonly int KEY_WORD_MAXSIZE = 128;

        /// <summary>検索対象 [すべて]</summary>
        public static readonly string SEARCH_TARGET_ALL = "All";

        /// <summary>検索対象 [フォルダ]</summary>
        public static readonly string SEARCH_TARGET_FOLDER = "Folder";

        /// <summary>検索対象 [文書]</summary>
        public static readonly string SEARCH_TARGET_DOCUMENT = "Document";

        /// <summary>検索対象 [なし]</summary>
        public static readonly string SEARCH_TARGET_NONE = "None";

        /// <summary>コンテンツオペレータ </summary>
        public static readonly string CONTAINS_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0027");

        /// <summary>Start With演算子 </summary>
        public static readonly string START_WITH_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0028");

        /// <summary>equals演算子 </summary>
        public static readonly string EQUALS_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0029");

        /// <summary>notEquals演算子 </summary>
        public static readonly string NOT_EQUALS_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0030");

        /// <summary>greaterThanOrEqual(&gt;=)演算子 </summary>
        public static readonly string GREATER_THAN_OR_EQUAL_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0031");

        /// <summary>lessThanOrEqual(&lt;=)演算子 </summary>
        public static readonly string LESS_THAN_OR_EQUAL_OPERATOR_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0032");

        /// <summary>greaterThanOrEqual(&gt;=:Datetime) 演算子 </summary>
        public static readonly string GREATER_THAN_OR_EQUAL_OPERATOR_OF_DATETIME_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0034");

        /// <summary> lessThanOrEqual(&lt;=:Datetime) 演算子 </summary>
        public static readonly string LESS_THAN_OR_EQUAL_OPERATOR_OF_DATETIME_TEXT = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0033");

        /// <summary>デフォルトの検索項目</summary>
        public const string DEFAULT_PROPERTY_ID = "Selnevel.elroVo.FileLeafName";

        #endregion

        #region 変数

        /// <summary>
        /// 検索値タイプ毎の演算子定義masterテーブル
        /// </summary>
        private static readonly DT_VALUE_TYPE_OPERATOR_BIND[] s_valueOperationMap = 
        {

            //テキスト列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.StringType , DtSearchOperator.Contains            , CONTAINS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.StringType , DtSearchOperator.StartWith           , START_WITH_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.StringType , DtSearchOperator.Equals              , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.StringType , DtSearchOperator.NotEquals           , NOT_EQUALS_OPERATOR_TEXT),

            //Notes列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NoteType   , DtSearchOperator.Contains            , CONTAINS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NoteType   , DtSearchOperator.StartWith           , START_WITH_OPERATOR_TEXT),

            //数値列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NumberType , DtSearchOperator.Equals              , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NumberType , DtSearchOperator.NotEquals           , NOT_EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NumberType , DtSearchOperator.GreaterThanOrEqual  , GREATER_THAN_OR_EQUAL_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.NumberType , DtSearchOperator.LessThanOrEqual     , LESS_THAN_OR_EQUAL_OPERATOR_TEXT),

            //倍精度列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DoubleType , DtSearchOperator.Equals              , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DoubleType , DtSearchOperator.NotEquals           , NOT_EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DoubleType , DtSearchOperator.GreaterThanOrEqual  , GREATER_THAN_OR_EQUAL_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DoubleType , DtSearchOperator.LessThanOrEqual     , LESS_THAN_OR_EQUAL_OPERATOR_TEXT),

            //日付列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DatetimeType , DtSearchOperator.Equals             , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DatetimeType , DtSearchOperator.LessThanOrEqual    , LESS_THAN_OR_EQUAL_OPERATOR_OF_DATETIME_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.DatetimeType , DtSearchOperator.GreaterThanOrEqual , GREATER_THAN_OR_EQUAL_OPERATOR_OF_DATETIME_TEXT),

            //ブール列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.BooleanType , DtSearchOperator.Equals             , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.BooleanType , DtSearchOperator.NotEquals          , NOT_EQUALS_OPERATOR_TEXT),

            //Choice列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.ChoiceType , DtSearchOperator.Equals              , EQUALS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.ChoiceType , DtSearchOperator.NotEquals           , NOT_EQUALS_OPERATOR_TEXT),

            //追記列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.Annotation , DtSearchOperator.Contains            , CONTAINS_OPERATOR_TEXT),
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.Annotation , DtSearchOperator.StartWith           , START_WITH_OPERATOR_TEXT),

            //色列
            new DT_VALUE_TYPE_OPERATOR_BIND(DtSearchValueType.Color      , DtSearchOperator.Equals              , EQUALS_OPERATOR_TEXT),

        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 詳細検索用コンスタントクラスコンストラクタ
        /// </summary>
        private CDtDetailSearchConstants()
        {
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// プロパティタイプから表示用のオペレータコレクションを取得する
        /// </summary>
        /// <param name="i_propertyType">プロパティタイプ</param>
        /// <param name="i_textType">テキストタイプ</param>
        /// <returns>検索演算子</returns>
        [System.CLSCompliant(false)]
        public static Collection<string> GetOperatorText(MemberInfo i_propertyType, DtTextType i_textType)
        {
            // The as cast yields null both for a null argument and for a MemberInfo that is not a
            // Type. Either case returns an empty collection instead of reaching GetValueType.
            if (i_propertyType as System.Type == null)
            {
                return new Collection<string>();
            }

            // Strings are split further by i_textType, so one .NET type can yield different
            // operator lists.
            DtSearchValueType valueType = GetValueType(i_propertyType, i_textType);

            // A fresh copy of the table is taken on each call.
            Collection<DT_VALUE_TYPE_OPERATOR_BIND> tempCollection = getSearchValueTypeOperationMap();

            Collection<string> retCollection = new Collection<string>();

            // Table order is kept. A plain string property yields the contains, starts-with,
            // equals and not-equals texts in that order, and a DateTime property yields equals,
            // then the date-specific less-or-equal and greater-or-equal texts.
            for (int idx = 0; idx < tempCollection.Count; ++idx)
            {
                if (tempCollection[idx].ValueType.Equals(valueType))
                {
                    retCollection.Add(tempCollection[idx].OperatorText);
                }
            }

            return retCollection;
        }

        /// <summary>
        /// プロパティタイプからオペレータコレクションを取得する
        /// </summary>
        /// <param name="i_propertyType">プロパティタイプ</param>
        /// <param name="i_textType">テキストタイプ</param>
        /// <returns>検索演算子</returns>
        [System.CLSCompliant(false)]
        public static Collection<DT_VALUE_TYPE_OPERATOR_BIND> GetOperators(MemberInfo i_propertyType, DtTextType i_textType)
        {
            // Same guard as GetOperatorText, but whole rows are returned so callers keep each
            // operator paired with its text.
            if (i_propertyType as System.Type == null)
            {
                return new Collection<DT_VALUE_TYPE_OPERATOR_BIND>();
            }

            DtSearchValueType valueType = GetValueType(i_propertyType, i_textType);

            Collection<DT_VALUE_TYPE_OPERATOR_BIND> tempCollection = getSearchValueTypeOperationMap();

            Collection<DT_VALUE_TYPE_OPERATOR_BIND> retCollection = new Collection<DT_VALUE_TYPE_OPERATOR_BIND>();

            for (int idx = 0; idx < tempCollection.Count; ++idx)
            {
                if (tempCollection[idx].ValueType.Equals(valueType))
                {
                    // Adding a struct row stores a copy of it.
                    retCollection.Add(tempCollection[idx]);
                }
            }

            return retCollection;
        }

        /// <summary>
        /// コンボボックスで選択した演算子から
        /// iW-ECM用演算子を取得する
        /// </summary>
        /// <param name="i_selectStr">コンボボックス選択値</param>
        /// <returns>検索演算子</returns>
        [System.CLSCompliant(false)]
        public static DtSearchOperator GetSerchOperatorByStr(string i_selectStr)
        {
            // A null selection is passed to ValidateArgument before the table scan.
            if (i_selectStr == null)
            {
                i_selectStr = CDtBrowserUtility.ValidateArgument<string>(i_selectStr, "i_selectStr");
            }

            Collection<DT_VALUE_TYPE_OPERATOR_BIND> tempCollection = getSearchValueTypeOperationMap();

            // The first row whose display text equals the selection wins, compared ordinally and
            // case-sensitively. Rows that use the same text constant always carry the same
            // operator, so for example the equals text found in the string rows gives Equals.
            for (int idx = 0; idx < tempCollection.Count; ++idx)
            {
                string operatorText = tempCollection[idx].OperatorText;

                if(i_selectStr.Equals(operatorText))
                {
                    return tempCollection[idx].SearchOperator;
                }
            }
            // A text found in no row falls back to Contains, so an unknown selection searches as
            // contains.
            return DtSearchOperator.Contains;

        }

        /// <summary>
        /// iW-ECM用演算子から演算子の表示用文字列を取得する
        /// </summary>
        /// <param name="i_operator">検索演算子</param>
        /// <returns>演算子の表示用文字列</returns>
        [System.CLSCompliant(false)]
        public static string GetOperatorName(DtSearchOperator i_operator)
        {
            // Scanning from the top returns the text of the first row with the operator.
            // LessThanOrEqual first appears in the number rows, so the general less-or-equal text
            // is returned rather than the date-specific one, and Equals yields the text from the
            // string rows.
            Collection<DT_VALUE_TYPE_OPERATOR_BIND> tempCollection = getSearchValueTypeOperationMap();

            for (int idx = 0; idx < tempCollection.Count; ++idx)
            {
                if (i_operator.Equals(tempCollection[idx].SearchOperator))
                {
                    return tempCollection[idx].OperatorText;
                }
            }

            // An operator that appears in no row gives an empty string.
            return string.Empty;
        }

        /// <summary>
        /// プロパティタイプから値タイプを取得する
        /// </summary>
        /// <param name="i_propertyType">プロパティタイプ</param>
        /// <param name="i_textType">テキストタイプ</param>
        /// <returns>検索値タイプ</returns>
        [System.CLSCompliant(false)]
        public static DtSearchValueType GetValueType(MemberInfo i_propertyType, DtTextType i_textType)
        {
            // A null argument goes through ValidateArgument before the type comparisons.
            if (i_propertyType == null)
            {
                i_propertyType = CDtBrowserUtility.ValidateArgument<MemberInfo>(i_propertyType, "i_propertyType");
            }

            DtSearchValueType retType = DtSearchValueType.NoneType;

            // Matching is by exact type equality, so int, float or a nullable type such as bool?
            // equals none of the listed types and falls through to NoneType.
            if (i_propertyType.Equals(typeof(bool)))
            {
                retType = DtSearchValueType.BooleanType;
            }
            else if (i_propertyType.Equals(typeof(System.DateTime)))
            {
                retType = DtSearchValueType.DatetimeType;
            }
            else if (i_propertyType.Equals(typeof(long)))
            {
                retType = DtSearchValueType.NumberType;
            }
            else if (i_propertyType.Equals(typeof(double)))
            {
                retType = DtSearchValueType.DoubleType;
            }
            else if (i_propertyType.Equals(typeof(string)))
            {
                // For strings the text type picks the value type: List maps to ChoiceType, Note to
                // NoteType, Annotation to Annotation, and any other text type to StringType.
                // Unlike NoteType and Annotation, StringType also offers equals and not-equals.
                if (i_textType == DtTextType.List)
                    retType = DtSearchValueType.ChoiceType;
                else if (i_textType == DtTextType.Note)
                    retType = DtSearchValueType.NoteType;
                else if (i_textType == DtTextType.Annotation)
                    retType = DtSearchValueType.Annotation;
                else
                    retType = DtSearchValueType.StringType;
            }
            else if (i_propertyType.Equals(typeof(System.Drawing.Color)))
            {
                // This compares against System.Drawing.Color; color properties get only the equals
                // operator.
                retType = DtSearchValueType.Color;
            }
            else
            {
                // NoneType matches no table row, so operator lookups for such a type return empty
                // collections.
                retType = DtSearchValueType.NoneType;
            }

            return retType;
        }

        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 演算子定義masterテーブルの内容をリストで返します。
        /// </summary>
        /// <returns>検索演算子リスト</returns>
        private static Collection<DT_VALUE_TYPE_OPERATOR_BIND> getSearchValueTypeOperationMap()
        {
            // The static array is copied into a new collection on every call, so callers can add
            // or remove entries without touching the shared table. With 24 rows, each lookup scans
            // them all.
            Collection<DT_VALUE_TYPE_OPERATOR_BIND> retCollection = new Collection<DT_VALUE_TYPE_OPERATOR_BIND>();

            for (int idx = 0; idx < s_valueOperationMap.Length; ++idx)
            {
                retCollection.Add(s_valueOperationMap[idx]);
            }
            return retCollection;
        }
        #endregion
    }
}
