/*
 * Describes one filter condition: a logical operator that joins it to other conditions, a database
 * field name, a comparison condition and the value to compare against. All constructors and Clone
 * write start and end entries through CDtDefines.Logger, with the end entry in a finally block so
 * it is written even when the body throws. Clone goes through the copy constructor, which chains
 * to the four-argument constructor, so every copying path ends in the same four assignments.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    /// <summary>
    /// フィルター設定情報クラス
    /// </summary>
    public class CDtFilteringSetting
    {
        /// <summary>
        /// 論理演算子
        /// </summary>
        private DtLogicOperator m_LogicOperator;
        /// <summary>
        /// 論理演算子を取得/設定する
        /// </summary>
        public DtLogicOperator LogicOperator
        {
            get
            {
                return this.m_LogicOperator;
            }
            set
            {
                this.m_LogicOperator = value;
            }
        }

        /// <summary>
        /// DBフィールド名
        /// </summary>
        private string m_DBFieldName;
        /// <summary>
        /// DBフィールド名を取得/設定する
        /// </summary>
        public string DBFieldName
        {
            get
            {
                return this.m_DBFieldName;
            }
            set
            {
                this.m_DBFieldName = value;
            }
        }

        /// <summary>
        /// フィルター条件
        /// </summary>
        private DtFilterCondition m_FilterCondition;
        /// <summary>
        /// フィルター条件を取得/設定する
        /// </summary>
        public DtFilterCondition FilterCondition
        {
            get
            {
                return this.m_FilterCondition;
            }
            set
            {
                this.m_FilterCondition = value;
            }
        }

        /// <summary>
        /// フィルター値
        /// </summary>
        private string m_FilteringValue;
        /// <summary>
        /// フィルター値を取得/設定する
        /// </summary>
        public string FilteringValue
        {
            get
            {
                return this.m_FilteringValue;
            }
            set
            {
                this.m_FilteringValue = value;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtFilteringSetting()
        {
            // Starts with NONE, empty strings and Equal, so a setting built without values has no
            // null field name or filter value.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                this.m_LogicOperator = DtLogicOperator.NONE;
                this.m_DBFieldName = string.Empty;
                this.m_FilterCondition = DtFilterCondition.Equal;
                this.m_FilteringValue = string.Empty;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_FilteringSetting">CDtFilteringSettingオブジェクト</param>
        public CDtFilteringSetting(CDtFilteringSetting i_FilteringSetting)
            : this(
                i_FilteringSetting.LogicOperator,
                i_FilteringSetting.DBFieldName,
                i_FilteringSetting.FilterCondition,
                i_FilteringSetting.FilteringValue)
        {
            // By the time this body runs, the chained four-argument constructor has already copied
            // all four values, so this body only logs. As a result, the inner constructor's start
            // and end entries appear in the log before this constructor's start entry.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_FilteringSetting });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_LogicOperator">論理演算子</param>
        /// <param name="i_DBFieldName">DBフィールド名</param>
        /// <param name="i_FilterCondition">フィルター条件</param>
        /// <param name="i_FilteringValue">フィルター値</param>
        public CDtFilteringSetting(
            DtLogicOperator i_LogicOperator,
            string i_DBFieldName,
            DtFilterCondition i_FilterCondition,
            string i_FilteringValue)
        {
            try
            {
                // All four arguments are logged first and then stored exactly as given, with no
                // check for null strings or for a NONE operator.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { i_LogicOperator, i_DBFieldName, i_FilterCondition, i_FilteringValue });

                this.m_LogicOperator = i_LogicOperator;
                this.m_DBFieldName = i_DBFieldName;
                this.m_FilterCondition = i_FilterCondition;
                this.m_FilteringValue = i_FilteringValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトを複製する
        /// </summary>
        public CDtFilteringSetting Clone()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // The copy is a separate object, so later changes made through the setters of
                // either instance do not affect the other; the two strings are shared, which is
                // harmless because strings are immutable.
                return new CDtFilteringSetting(this);
            }
            finally
            {
                // This runs after the new object has been built, because the finally block
                // executes after the return value is computed.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
