namespace Selnevel.elroVo.Binder.Preview
{
  using System;
  using System.Globalization;
  using Selnevel.iW.Common.Exception;

  /// <summary>
  /// PDF 差込情報ビュー用画像生成処理キャンセル時に出る例外を表すクラスです。
  /// </summary>
  [Serializable]
  [CLSCompliant(false)]
  public class CDtCancelCreateImageException : CIwException
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CDtCancelCreateImageException() : base()
    {
      // The parameterless constructor sets return code 3, while both constructors that take a
      // message set 2.
      this._returnCode = 3;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_message">メッセージ</param>
    public CDtCancelCreateImageException(string i_message) : base(i_message, "BPV")
    {
      this._returnCode = 2;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_messgae">メッセージ</param>
    /// <param name="i_innerException">内部例外</param>
    public CDtCancelCreateImageException(string i_messgae, Exception i_innerException) : base(i_messgae, i_innerException, "BPV")
    {
      this._returnCode = 2;
    }

    /// <summary>
    /// 文字列に変換する。
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
      // Only the base description is returned, prefixed with "Base : ", since this class adds no
      // fields of its own.
      return
        String.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
    }
  }
}
