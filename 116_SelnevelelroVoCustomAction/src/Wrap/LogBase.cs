/*
 * Base class that gives each derived instance its own logger, created on first use under the
 * category the subclass returns from LOG_CATEGORY. It adds helpers that write function start and
 * end lines, comments at level 1 and exceptions. The start and end helpers find the calling
 * method's name by walking the stack, and each name lookup also writes a comment line. ErrorCodes
 * holds the Win32 error numbers that the custom-action methods return.
 */
using System;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    using System.Diagnostics;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 基底ログクラス
    /// </summary>
    public abstract class LogBase
    {
        #region 定数
        /// <summary>
        /// ログ出力レベル
        /// </summary>
        [CLSCompliant(false)]
        protected const UInt32 LOG_LEVEL = 1;

        /// <summary>
        /// エラーコード
        /// </summary>
        protected enum ErrorCodes
        {
            /// <summary>成功</summary>
            ERROR_SUCCESS = 0,
            /// <summary>無効操作</summary>
            ERROR_INVALID_FUNCTION = 1,

            /// <summary>レジストリIOエラー</summary>
            ERROR_REGISTRY_IO_FAILED = 1016,
        }
        #endregion

        #region プロパティ


        #endregion

        #region メンバ変数

        /// <summary>
        /// 自身が使用するロガー。
        /// </summary>
        private CIwLogger m_logger;
        #endregion

        #region 抽象メソッド

        /// <summary>
        /// ログカテゴリ
        /// </summary>
        protected abstract string LOG_CATEGORY { get; }

        #endregion

        #region コンストラクタ

        #endregion

        #region プロパティ
        /// <summary>
        /// 現行クラスのロガー。
        /// </summary>
        [CLSCompliant(false)]
        protected CIwLogger logger
        {
            get
            {
                // The logger is created on first access rather than in a constructor, so the
                // category always comes from the derived override.
                if (this.m_logger == null)
                {
                    this.m_logger = CIwLogManager.GetLogger( this.LOG_CATEGORY );
                }
                return this.m_logger;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 関数の開始行を出力する。
        /// </summary>
        protected void writeFunctionStart()
        { this.logger.LogFunctionStart( this.logMethodName, "", new object[0] ); }

        /// <summary>
        /// 関数の開始行を出力する。
        /// </summary>
        /// <param name="i_format">記録するフォーマット文字列。</param>
        /// <param name="i_args">フォーマットに入れ込む引数。</param>
        protected void writeFunctionStart( string i_format, params object[] i_args )
        {
            this.logger.LogFunctionStart( this.logMethodName, i_format, i_args );
        }
        /// <summary>
        /// 関数の終了行を出力する。
        /// </summary>
        protected void writeFunctionEnd()
        {
            this.logger.LogFunctionEnd( this.logMethodName, "", new object[0] );
        }

        /// <summary>
        /// 関数の終了行を出力する。
        /// </summary>
        /// <param name="i_format">記録するフォーマット文字列。</param>
        /// <param name="i_args">フォーマットに入れ込む引数。</param>
        protected void writeFunctionEnd( string i_format, params object[] i_args )
        {
            this.logger.LogFunctionEnd( this.logMethodName, i_format, i_args );
        }

        /// <summary>
        /// ログコメントを出力する。
        /// </summary>
        /// <param name="i_message">記録するメッセージ。</param>
        protected void writeLogComment( string i_message )
        {
            // Passing the message through a {0} format means any braces inside it are printed
            // literally rather than read as placeholders.
            writeLogComment( "{0}", i_message );
        }
        /// <summary>
        /// ログコメントを出力する。
        /// </summary>
        /// <param name="i_format">記録するフォーマット文字列。</param>
        /// <param name="i_args">フォーマットに入れ込む引数。</param>
        protected void writeLogComment( string i_format, params object[] i_args )
        {
            // Every comment is written at the single level LOG_LEVEL (1).
            this.logger.LogComment( LOG_LEVEL, i_format, i_args );
        }

        /// <summary>
        /// 例外ログを出力する。
        /// </summary>
        /// <param name="exception">例外クラス。</param>
        protected void writeLogException( Exception exception )
        {
            this.logger.LogErrorException( exception );
        }
        #endregion

        #region アクセサ
        /// <summary>
        /// ログメソッド名を取得する。
        /// </summary>
        protected string logMethodName
        {
            get
            {
                // Each name lookup writes this extra comment first, so every start or end line is
                // preceded by a Get method name line. writeLogComment does not read logMethodName,
                // so this does not recurse.
                this.writeLogComment( "Get method name at [" + this.GetType().FullName + "]" );
                // Frame 0 is this getter, frame 1 is the writeFunctionStart or writeFunctionEnd
                // helper, and frame 2 is its caller. The helpers must therefore be called directly
                // from the method to be named; calling them through another helper would log that
                // helper's name instead.
                return ( new StackTrace( false ).GetFrame( 2 ).GetMethod().Name );
            }
        }
        #endregion

    }
}
