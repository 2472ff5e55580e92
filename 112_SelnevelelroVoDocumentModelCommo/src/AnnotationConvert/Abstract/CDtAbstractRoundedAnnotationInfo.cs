using System;

namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert.Abstract
{
    /// <summary>
    /// アノテーションの丸め込み情報クラス(抽象クラス)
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
    /// public class ConcreteRoundedAnnotationInfoClass : CDtAbstractRoundedAnnotationInfo
    /// {
    ///     /// <summary>
    ///     /// 既定のコンストラクタ。
    ///     /// ConcreteRoundedAnnotationInfoClass クラスの新しいインスタンスを初期化します。
    ///     /// </summary>
    ///     public ConcreteRoundedAnnotationInfoClass()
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
    /// Public Class ConcreteRoundedAnnotationInfoClass
    ///     Inherits CDtAbstractRoundedAnnotationInfo
    ///
    ///     ''' <summary>
    ///     ''' 既定のコンストラクタ。
    ///     ''' ConcreteRoundedAnnotationInfoClass クラスの新しいインスタンスを初期化します。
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
    public abstract class CDtAbstractRoundedAnnotationInfo
    {
        /// <summary>
        /// アノテーションIDを取得し、設定します。
        /// </summary>
        /// <remarks><para>-1の場合は、アノテーションではない文章</para></remarks>
        public int AnnotaionID
        {
            // Defaults to 0; per the remarks -1 marks text that is not an annotation, so the
            // default is not that marker.
            get;
            set;
        }

        /// <summary>
        /// 丸め込みの設定を取得し、設定します。
        /// </summary>
        /// <remarks>
        /// <para>フォントを含む場合、丸め込みが発生しない可能性もある</para>
        /// <para>ないアノテーションの場合、フォントの丸め込み発生し、フラグが立つ</para>
        /// </remarks>
        public DtRoundedSettings RoundedSettings
        {
            // Defaults to None, the value for no rounding.
            get;
            set;
        }

        /// <summary>
        /// フォント名を取得し、設定します。
        /// </summary>
        public string FontName
        {
            // Empty by default, not null.
            get;
            set;
        }

        #region Publicメソッド

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtAbstractRoundedAnnotationInfo クラスの新しいインスタンスを初期化します。
        /// </summary>
        protected CDtAbstractRoundedAnnotationInfo()
        {
            // The constructor is protected, so only derived info classes can create instances.
            this.AnnotaionID = 0;
            this.RoundedSettings = DtRoundedSettings.None;
            this.FontName = string.Empty;
        }
        #endregion
    }
}
