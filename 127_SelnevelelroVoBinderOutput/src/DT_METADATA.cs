/*
 * Holds the title, author and creator strings of document properties, set only through the
 * constructor and exposed read-only. IsMetaData reports whether all three are present, and
 * ToString formats them into one line.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Output
{
    /// <summary>
    /// 構造体：ドキュメント情報格納用
    /// </summary>
    public struct DT_METADATA
    {
        private string _title;// ドキュメントプロパティのタイトル
        private string _author;// ドキュメントプロパティの作成者
        private string _creator;// ドキュメントプロパティの作成ツール

        public DT_METADATA(string i_title, string i_author, string i_creator)
        {
            _title = i_title;
            _author = i_author;
            _creator = i_creator;
        }

        //メタ情報がすべて設定されているか (NULLをテストする)
        public bool IsMetaData()
        {
            if (_title == null)
            return false;

            if (_author == null)
                return false;

            if (_creator == null)
                return false;

            return true;
        }

        public string Title
        {
            get{ return _title; }
        }

        public string Author
        {
            get{ return _author; }
        }

        public string Creator
        {
            get{ return _creator; }
        }

        public override string ToString()
        {
            // Formatting uses the current culture, and a null field appears as an empty string in
            // the result.
            return String.Format(CultureInfo.CurrentCulture, "title = {0} : author = {1} : creator = {2}", _title, _author, _creator);
        }
    }//DT_METADATA
}//namespace Selnevel.elroVo.Binder.Output
