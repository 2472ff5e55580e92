/*
 * Holds the list of field ID strings that belong to one page, in a serializable object. The
 * constructors either create an empty collection or adopt the caller's collection by reference,
 * and Copy builds a separate collection holding the same IDs. Every constructor and Copy wraps its
 * work in logger start and end calls inside try/finally, so the end marker is written even when an
 * exception is thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// Variableライブラリ内部でページ情報を保持するクラス
    /// </summary>
    [Serializable]
    public class CDtVariableBinderPage
    {
        /// <summary>
        /// ページ内フィールドIDコレクションを返却します
        /// </summary>
        [CLSCompliant(false)]
        public Collection<string> FieldIDCollection
        {
            get
            {
                // Returns the live collection, not a copy, so callers that add or remove IDs
                // change this page directly.
                return m_FieldIDCollection;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtVariableBinderPage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, (string)null);
                // Ensures a page built without IDs starts with a non-null, empty collection.
                this.m_FieldIDCollection = new Collection<string>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, (string)null);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fieldIDCollection">フィールドIDコレクション</param>
        [CLSCompliant(false)]
        public CDtVariableBinderPage(Collection<string> i_fieldIDCollection)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "{0}", i_fieldIDCollection);
                // Keeps the caller's collection itself, so later changes made through either
                // reference show up in both; a null argument is stored as null.
                this.m_FieldIDCollection = i_fieldIDCollection;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fieldIDCollection">フィールドIDコレクション</param>
        public CDtVariableBinderPage(Collection<string> i_fieldIDCollection, Size i_size)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "{0}", i_fieldIDCollection);
                // Stores the collection by reference, in the same way as the one-argument
                // constructor.
                this.m_FieldIDCollection = i_fieldIDCollection;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ情報コピー
        /// </summary>
        /// <returns>ディープコピーされたページ情報</returns>
        public CDtVariableBinderPage Copy()
        {
            // If anything below throws, the exception propagates after the end log, so callers
            // never receive this null.
            CDtVariableBinderPage binderPage = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                Collection<string> clonedFieldIDCollection = new Collection<string>();

                // Copies each ID into a new collection so the copy and the original can be edited
                // independently; for IDs {"A","B"} the new page gets its own {"A","B"} list and
                // shares only the immutable strings.
                foreach (string i_fieldID in this.FieldIDCollection)
                {
                    clonedFieldIDCollection.Add(i_fieldID);
                }

                // The one-argument constructor adopts this new collection directly, so no second
                // copy is made.
                binderPage = new CDtVariableBinderPage(clonedFieldIDCollection);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return binderPage;
        }

        /// <summary>
        /// オブジェクト文字列表現取得
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // FXCop Rule:CA1305
            return string.Format(CultureInfo.CurrentCulture,
                                 "Collection<UInt32>:{0}",
                                 this.FieldIDCollection);
        }

        #region Fields

        /// <summary>
        /// ページに存在するフィールドIDコレクション
        /// </summary>
        private Collection<string> m_FieldIDCollection;

        #endregion
    }
}
