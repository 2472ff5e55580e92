using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert.Abstract
{
    /// <summary>
    /// アノテーション 丸め込み処理結果クラス(抽象クラス)
    /// </summary>
    /// <remarks>
    /// <para><b>使用例</b></para>
    /// <code>
    /// [C#]
    /// using System;
    /// using System.Collections.Generic;
    /// using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
    ///
    /// // クラスの定義例
    /// public class ConcreteAnnotationConvertResultClass : CDtAbstractAnnotationConvertResult<CDtRoundedIweAnnotationInfo>
    /// {
    ///     /// <summary>
    ///     /// 既定のコンストラクタ。
    ///     /// ConcreteAnnotationConvertResultClass クラスの新しいインスタンスを初期化します。
    ///     /// </summary>
    ///     public ConcreteAnnotationConvertResultClass()
    ///     {
    ///     }
    ///
    ///     /// <summary>
    ///     /// パラメータを文字列化したオブジェクトを返します。
    ///     /// </summary>
    ///     /// <returns>パラメータが設定された文字列オブジェクト</returns>
    ///     public override string ToString()
    ///     {
    ///         // 本メソッドは、本クラスのパラメータ情報をデバッグログに出力する際に使用されます。
    ///     }
    /// }
    ///
    /// [Visual Basic]
    /// Imports System
    /// Imports System.Collections.Generic
    /// Imports Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
    ///
    /// // クラスの定義例
    /// Public Class ConcreteAnnotationConvertResultClass
    ///     Inherits CDtAbstractAnnotationConvertResult(Of CDtRoundedIweAnnotationInfo)
    ///
    ///     ''' <summary>
    ///     ''' 既定のコンストラクタ。
    ///     ''' ConcreteAnnotationConvertResultClass クラスの新しいインスタンスを初期化します。
    ///     ''' </summary>
    ///     Public Sub New()
    ///     End Sub
    ///
    ///     ''' <summary>
    ///     ''' パラメータを文字列化したオブジェクトを返します。
    ///     ''' </summary>
    ///     ''' <returns>パラメータが設定された文字列オブジェクト</returns>
    ///     Public Overrides Function ToString() As String
    ///         ' 本メソッドは、本クラスのパラメータ情報をデバッグログに出力する際に使用されます。
    ///     End Function
    /// End Class
    /// </code>
    /// </remarks>
    public abstract class CDtAbstractAnnotationConvertResult<T> where T : CDtAbstractRoundedAnnotationInfo
    {
        /// <summary>
        /// ログで出力するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAbstractAnnotationConvertResult";

        /// <summary>
        /// アノテーション丸め込み情報のリストを格納する連想配列
        /// </summary>
        private Dictionary<int, IList<T>> _roundedAnnotationList;

        /// <summary>
        /// 丸め込みが行われているかどうか。
        /// </summary>
        public bool IsRounded
        {
            // Only code in this assembly can set the flag; it turns true on the first successful
            // AddRoundedInfoList and nothing here clears it.
            get;
            internal set;
        }

        /// <summary>
        /// アノテーション丸め込み情報のリストへの参照を取得する
        /// </summary>
        public Dictionary<int, IList<T>> RoundedAnnotationList
        {
            get
            {
                // Returns the live dictionary, not a copy; entries added through it directly leave
                // IsRounded unchanged. Keys are page numbers, each mapped to a list that
                // AddRoundedInfoList requires to be non-empty.
                return this._roundedAnnotationList;
            }
        }

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtAbstractAnnotationConvertResult クラスの新しいインスタンスを初期化します。
        /// </summary>
        protected CDtAbstractAnnotationConvertResult()
        {
            this.IsRounded = false;
            this._roundedAnnotationList = new Dictionary<int, IList<T>>();
        }

        #endregion

        #region Publicメソッド

        /// <summary>
        /// アノテーション丸め込み情報のリストを追加する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <param name="i_roundedAnnotaitonInfoList">アノテーション情報のリスト</param>
        public void AddRoundedInfoList(int i_pageNum, IList<T> i_roundedAnnotaitonInfoList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." +
                                                                System.Reflection.MethodInfo.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                            i_pageNum, i_roundedAnnotaitonInfoList);

                // 異常データチェック
                { // 引数に渡されたデータが不正であるかを確認
                    // Page 0 is accepted; only negative numbers are rejected.
                    if (i_pageNum < 0)
                    {
                        throw new ArgumentOutOfRangeException("i_pageNum");
                    }
                    if (i_roundedAnnotaitonInfoList == null)
                    {
                        throw new ArgumentNullException("i_roundedAnnotaitonInfoList");
                    }
                    // An empty list is rejected, so every page stored through this method holds at
                    // least one rounded item.
                    if (i_roundedAnnotaitonInfoList.Count == 0)
                    {
                        throw new ArgumentException("アノテーション情報のリストが空です", "i_roundedAnnotaitonInfoList");
                    }
                }

                // The flag is set before Add; a duplicate page number makes Dictionary.Add throw
                // ArgumentException, but the flag was already true from the earlier entry for that
                // page.
                this.IsRounded = true;
                // The caller's list is stored by reference, so later changes to it show up here.
                this._roundedAnnotationList.Add(i_pageNum, i_roundedAnnotaitonInfoList);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." +
                                                        System.Reflection.MethodInfo.
                                                            GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Dictionary does not override ToString, so the log shows the collection's type name,
            // not its entries.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, IsRounded: {1}, RoundedAnnotationList: {2}",
                base.ToString(), this.IsRounded, this.RoundedAnnotationList);
        }
        #endregion
    }
}
