/*
 * Groups Bates number options by their horizontal place on a page, with one collection of
 * CIwBatesNumberOption each for left, centre and right. An instance is built from an
 * IW_BATES_NUMBER_POSITION pointer through FromUnmanaged. CIwBatesNumberData holds two of these,
 * one as its header and one as its footer.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 番付与位置のオプション情報
    /// </summary>
    public partial class CIwBatesNumberPosition
    {
        /// <summary>
        /// Each collection may hold several options, none, or be null. The setters replace the
        /// collection object itself, so a caller that keeps the old reference goes on editing a
        /// list this position no longer uses.
        /// </summary>
        private Collection<CIwBatesNumberOption> _leftOptions;
        private Collection<CIwBatesNumberOption> _centerOptions;
        private Collection<CIwBatesNumberOption> _rightOptions;

        /// <summary>
        /// 番付与を左側に付加するオプションを設定/取得する
        /// </summary>
        /// <value>番付与を左側に付加するオプション</value>
        public Collection<CIwBatesNumberOption> LeftOptions
        {
            get { return _leftOptions; }
            set { _leftOptions = value; }
        }

        /// <summary>
        /// 番付与を中央に付加するオプションを設定/取得する
        /// </summary>
        /// <value>番付与を中央に付加するオプション</value>
        public Collection<CIwBatesNumberOption> CenterOptions
        {
            get { return _centerOptions; }
            set { _centerOptions = value; }
        }

        /// <summary>
        /// 番付与を右側に付加するオプションを設定/取得する
        /// </summary>
        /// <value>番付与を右側に付加するオプション</value>
        public Collection<CIwBatesNumberOption> RightOptions
        {
            get { return _rightOptions; }
            set { _rightOptions = value; }
        }

        /// <summary>
        /// 番付与位置のオプション情報を指定して、CIwBatesNumberPositionクラスを初期化する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域CIwBatesNumberPosition</param>
        public unsafe CIwBatesNumberPosition(IW_BATES_NUMBER_POSITION* i_unmanaged)
        {
            // The pointer is passed on unchecked to FromUnmanaged.
            FromUnmanaged(i_unmanaged);
        }

        /// <summary>
        /// 現在の CIwBatesNumberPosition オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwBatesNumberPosition オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // Collection<T> does not override ToString, so each slot prints the collection's type
            // name, not the options in it. A null collection prints as empty text.
            String str_return = string.Format(CultureInfo.CurrentCulture, "Left: {0} Center: {1} Right: {2}",
                                                                              this.LeftOptions,
                                                                              this.CenterOptions,
                                                                              this.RightOptions);
            return str_return;
        }
    }
}
