namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.Contracts;
    using System.Globalization;

    /// <summary>
    /// 入力元文書データ取得時の指定事項を格納する構造体のマネージ定義。
    /// </summary>
    /// <remarks>
    ///   日本語での意味づけは以下。
    ///   - 共有文書に対するアプリケーションウィンドウのウィンドウハンドル。
    ///   - 取得結果。
    ///   - 取得仕様チェックボックスの情報。
    ///   - 記憶装置取得仕様チェックボックスの情報。
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    public class CIwCCDSt_OPENDOCUMENTPROP : CIwAbstractCCDData
    {
        #region フィールド
        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_HWND wnd;]参照
        /// </summary>
        private IntPtr _wnd;
        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_RESULT result;]参照
        /// </summary>
        private int _result;
        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_ULONG listType;]参照
        /// </summary>
        private int _listType;
        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_USHORT idList[1];]参照
        /// ここはリストなので、コレクションです
        /// </summary>
        private Collection<ushort> _idList;
        #endregion

        #region プロパティ
        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_HWND wnd;]の値を設定または取得
        /// </summary>
        /// <remarks>
        /// 共有文書に対するアプリケーションウィンドウのウィンドウハンドル。
        /// </remarks>
        public IntPtr Wnd
        {
            get
            {
                return _wnd;
            }

            set
            {
                _wnd = value;
            }
        }

        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_RESULT result;]の値を設定または取得。
        /// </summary>
        /// <remarks>
        /// 取得結果情報。
        /// </remarks>
        public int Result
        {
            get
            {
                return _result;
            }

            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_ULONG listType;]の値を設定または取得。
        /// </summary>
        public int ListType
        {
            get
            {
                return _listType;
            }

            set
            {
                _listType = value;
            }
        }

        /// <summary>
        /// [CCD_OPENDOCUMENTPROP構造体のCIO_USHORT idList[1];]の値を取得。
        /// </summary>
        /// <remarks>
        /// このクラスは、リストです。
        /// 最大長を指定しなくても後で値を設定できるようにクラスタイプ（参照型）だが、
        /// アクセッサメソッドを指定し値オブジェクトとして扱ってください。<br/>
        /// 記憶装置取得仕様チェックボックスを指定した場合に有効となります。<br/>
        /// 取得しようとする仕様に対応したACセグメント番号を指定して下さい。
        /// </remarks>
        public Collection<ushort> IDList
        {
            get
            {
                // Returns the internal collection itself, not a copy. Adding or removing IDs
                // through it changes the computed unmanaged size.
                return _idList;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// クラスのインスタンスを初期化するメソッド
        /// </summary>
        /// <remarks>
        /// 公開プロパティを初期化する<br/>
        /// 戻り値:void
        /// </remarks>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwCCDSt_OPENDOCUMENTPROP"/>
        public CIwCCDSt_OPENDOCUMENTPROP()
        {
            try
            {
                // 1. プロパティの初期化
                IntPtr wnd = new System.IntPtr(0);
                _wnd = wnd;
                _result = 0;
                _listType = 0;
                // Must be assigned before UnmanagedDataSize is ever read, because that getter
                // dereferences _idList.
                _idList = new Collection<ushort>();
                // Goes to the base setter and has no lasting effect: the overridden getter
                // recomputes from IDList, giving 16 for the new empty list.
                UnmanagedDataSize = 0;
            }

            // 3. 想定外の例外のログ
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the size of the data allocated to unmanaged.
        /// </summary>
        /// <remarks>IDリストのサイズは可変であるため、なるべく必要なリスト数にしてください
        /// </remarks>
        public override uint UnmanagedDataSize
        {
            get
            {
                // 1.固定部のサイズ(24)からidList分(8)を引き、idListの要素数分のサイズを加算する
                uint ret = 0;
                ret = 24;
                ret -= sizeof(ulong);
                // With three IDs the result is 24 - 8 + 3 * 2 = 22; with none it is 16. The count
                // is read on every call, so the size follows every change made to IDList.
                ret += (uint)(_idList.Count * sizeof(ushort));

                // Only the getter is overridden, so this calls the base setter. The stored value
                // is rewritten on each read, and a value assigned from outside is never returned.
                UnmanagedDataSize = ret;
                return ret;
            }
        }

        /// <summary>
        /// オブジェクトの情報を文字列に変換して返す。
        /// </summary>
        /// <remarks>
        /// 戻り値:string型
        /// </remarks>
        /// <returns>
        /// 自身の全プロパティの情報を返却
        /// </returns>
        /// <seealso cref="CIwCCDSt_OPENDOCUMENTPROP.ToString"/>
        public override string ToString()
        {
            string ret = null;
            int roopCount;

            // Builds its own text instead of calling base.ToString(). Reading UnmanagedDataSize
            // here also rewrites the base field.
            ret = string.Format(CultureInfo.CurrentCulture, "UnmanagedDataSize: {0} Wnd: {1} Result: {2} ListType: {3}", UnmanagedDataSize, Wnd, Result, ListType);

            // An empty list prints "No Data"; otherwise each ID is listed with its index.
            if (0 == _idList.Count)
            {
                ret += " IDList: No Data";
            }
            else
            {
                for (roopCount = 0; roopCount < _idList.Count; roopCount++)
                {
                    ret += string.Format(CultureInfo.CurrentCulture, " IDList[{0}]: {1}", roopCount, _idList[roopCount]);
                }
            }
            return ret;
        }
        #endregion
    }
}
