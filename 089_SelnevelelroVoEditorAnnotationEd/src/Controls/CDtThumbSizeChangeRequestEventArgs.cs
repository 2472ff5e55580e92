namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Preview thumbnail width and height change request event argument class.<br />
    /// プレビューサムネイルの幅、高さ変更リクエストのイベント引数クラス。<br />
    /// </summary>
    public class CDtThumbSizeChangeRequestEventArgs : EventArgs
    {
        #region Fields

        private static CIwLogger s_logger = CIwLogManager.GetLogger( "ANO" );

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the CDtThumbSizeChangeRequestEventArgs class.<br />
        /// CDtThumbSizeChangeRequestEventArgsクラスのコンストラクタです。<br />
        /// </summary>
        public CDtThumbSizeChangeRequestEventArgs()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                
                // NaN marks a size not yet set. Handlers must test with double.IsNaN, since NaN
                // never equals itself.
                this.Width = Double.NaN;
                this.Height = Double.NaN;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        #endregion

        #region Other method

        /// <summary>
        /// Internal, so only this assembly fills in the size; outside handlers can only read it.
        /// Values are stored as given, without range checks.
        /// </summary>
        internal void SetProperty( double i_width, double i_height )
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_width, i_height);
                
                this.Width = i_width;
                this.Height = i_height;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Convert to a string representing an object specified by the base class expression.<br />
        /// ベースクラスが表現するオブジェクトを、指定する文字列へ変換する。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture, "Base: {0} Width: {1}  Height: {2}", base.ToString(), this.Width, this.Height);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Width of changeable thumbnail.<br />
        /// 変更可能なサムネイルの幅。<br />
        /// </summary>
        public double Width
        {
            get;
            private set;
        }

        /// <summary>
        /// Height of changeable thumbnail.<br />
        /// 変更可能なサムネイルの高さ<br />
        /// </summary>
        public double Height
        {
            get;
            private set;
        }

        #endregion
    }
}
