namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System;

    /// <summary>
    /// IWZ のドキュメントプロパティを表すクラス
    /// </summary>
    /// <remarks>
    /// ドキュメントプロパティは XML ファイルの文字列データのため、
    /// メソッドで利用するには型に応じて型変換する必要がある。
    /// 型変換した値は、本クラスのプロパティ値ではなく、
    /// 戻り値や引数に格納することで公開する。
    /// </remarks>
    [Serializable]
    public class CDtIwzProperty
    {
        /// <summary>
        /// プロパティの初期化処理
        /// </summary>
        /// <param name="i_name">プロパティ名</param>
        /// <param name="i_type">型の内部名称</param>
        /// <param name="i_value">値</param>
        public CDtIwzProperty(string i_name, string i_type, string i_value)
        {
            // No validation is done. Value stays the raw XML string, and callers convert it using
            // TypeName. Any of the three may be null or empty.
            this.Name = i_name;
            this.TypeName = i_type;
            this.Value = i_value;
        }

        /// <summary>
        /// プロパティ名
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// .NETオブジェクト型名
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// 値
        /// </summary>
        /// <remarks>
        /// 値そのものは XML ファイルの文字列データであり、
        /// 取得する場合は型に応じて型変換する必要がある。
        /// </remarks>
        public string Value
        {
            get;
            set;
        }
    }
}
