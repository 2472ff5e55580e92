/*
 * Change-detection helpers that compare a new and an old property value, both passed as object,
 * and return true when they differ. The string-based variants treat null and empty as equal. The
 * bool and Int64 variants use the type test `as`, so a value of another boxed type becomes null
 * before the comparison. Dates are compared as local-time strings at either day or second
 * precision, and extension properties are compared only for their string values.
 */
using System;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
  /// <summary>
  /// Browser Property Check Utility Class
  /// </summary>
  public static class CDtPropertyCheckUtility
  {
    /// <summary>
    /// newstringvalueoldstringvalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckStringUpdated(object i_newValue, object i_oldValue)
    {
      // `as string` turns any non-string into null. So new "" against old null reports no change,
      // and so does new 5 against old null.
      string newValue = i_newValue as string;
      string oldValue = i_oldValue as string;

      if (string.IsNullOrEmpty(newValue))
      {
        if (!string.IsNullOrEmpty(oldValue))
        {
          return true;
        }
      }
      else if (!newValue.Equals(oldValue))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// newdatetimevalueoldatetimevalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <param name="i_isDateOnly">年月日のみで比較するか</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckDateTimeUpdated(object i_newValue, object i_oldValue, bool i_isDateOnly)
    {
      // A value that is not a boxed DateTime becomes null here and is then treated like a missing
      // date.
      DateTime? newValue = i_newValue as DateTime?;
      DateTime? oldValue = i_oldValue as DateTime?     ;

      //UTCの文字列を、ローカル時刻にして、変更判定する
      //ex. 2015/05/08 23:59:59+9:00を比較すると変更された事と判定されてしまう。
      //    2015/05/08+9:00で開いたが、データベースでは2015/05/08 23:59:59になっている。
      //    このままだと、変更されたと判定されるが、実際は、秒単位の違いを無視して、変更されてないと処理したい

      if (newValue == null)
      {
        //null判定
        if (oldValue != null)
        {
          // A new value of null against an existing old value counts as a change. Both null falls
          // through to false.
          return true;
        }
      }
      else
      {
        //null判定　不一致
        if (oldValue != null)
        {
          //ローカル時刻に変更する
          newValue = CDtBrowserConvertUtility.ParseToDateTimeLocal(newValue);
          // Both sides are converted to local time before formatting, so the same instant stored
          // in different time zones compares equal.
          oldValue = CDtBrowserConvertUtility.ParseToDateTimeLocal(oldValue);

          string newValueStr;
          string oldValueStr;
          
          // In date-only mode, only ToShortDateString is compared, so 00:00:00 and 23:59:59 on the
          // same local day report no change. Otherwise ToLongTimeString drops fractions, so
          // differences under one second are ignored.
          if (i_isDateOnly)
          {
            //通常比較は年月日
            newValueStr = newValue.Value.ToShortDateString();
            oldValueStr = oldValue.Value.ToShortDateString();
          }
          else
          {
            //アイテム日付比較は、年月日、時分秒
            newValueStr = newValue.Value.ToShortDateString() + " " + newValue.Value.ToLongTimeString();
            oldValueStr = oldValue.Value.ToShortDateString() + " " + oldValue.Value.ToLongTimeString();
          }

          if (!newValueStr.Equals(oldValueStr))
          {
            return true;
          }
        }
        else
        {
          //null判定  オブジェクトが取得できず、前回値はnull
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// newboolvalueoldboolvalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckBooleanPropertyUpdated(object i_newValue, object i_oldValue)
    {
      // A boxed non-bool becomes null. The lifted != reports a change for null against false, but
      // not for null against null.
      bool? newValue = i_newValue as bool?;
      bool? oldValue = i_oldValue as bool?;

      if (newValue != oldValue)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// newdoublevalueolddoublevalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckDoubleUpdated(object i_newValue, object i_oldValue)
    {
      // Both values are compared in the string form produced by ParseToString, with null and empty
      // treated as equal.
      string newValue = CDtBrowserConvertUtility.ParseToString(i_newValue);
      string oldValue = CDtBrowserConvertUtility.ParseToString(i_oldValue);

      if (string.IsNullOrEmpty(newValue))
      {
        if (!string.IsNullOrEmpty(oldValue))
        {
          return true;
        }
      }
      else if (!newValue.Equals(oldValue))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// newint64valueoldint64value変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckInt64PropertyUpdated(object i_newValue, object i_oldValue)
    {
      // `as long?` does not convert other numeric types. A boxed int yields null, so boxed int 1
      // against boxed long 1 reports a change.
      long? newValue = i_newValue as long?;
      long? oldValue = i_oldValue as long?;

      if (newValue != oldValue)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// newint32valueoldint32value変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckInt32PropertyUpdated(object i_newValue, object i_oldValue)
    {
      string newValue = CDtBrowserConvertUtility.ParseToString(i_newValue);
      string oldValue = CDtBrowserConvertUtility.ParseToString(i_oldValue);

      if (string.IsNullOrEmpty(newValue))
      {
        if (!string.IsNullOrEmpty(oldValue))
        {
          return true;
        }
      }
      else if (!newValue.Equals(oldValue))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// newdecimalvalueolddecimalvalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckDecimalPropertyUpdated(object i_newValue, object i_oldValue)
    {
      string newValue = CDtBrowserConvertUtility.ParseToString(i_newValue);
      string oldValue = CDtBrowserConvertUtility.ParseToString(i_oldValue);

      if (string.IsNullOrEmpty(newValue))
      {
        if (!string.IsNullOrEmpty(oldValue))
        {
          return true;
        }
      }
      else if (!newValue.Equals(oldValue))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// CDtItemExtensionProperty変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckExtensionPropertyUpdated(object i_newValue, object i_oldValue)
    {
      CDtItemExtensionProperty newExtension = i_newValue as CDtItemExtensionProperty;
      CDtItemExtensionProperty oldExtension = i_oldValue as CDtItemExtensionProperty;

      if (newExtension != null && oldExtension != null)
      {
        // When both extensions exist but the format is not string, the method reports no change.
        if (newExtension.Format.Equals(typeof(string)))
        {
          string newValue = newExtension.Value as string;
          string oldValue = oldExtension.Value as string;
          if (string.IsNullOrEmpty(newValue))
          {
            if (!string.IsNullOrEmpty(oldValue))
            {
              return true;
            }
          }
          else if (!newValue.Equals(oldValue))
          {
            return true;
          }
        }
      }
      else
      {
        // Exactly one null extension counts as a change. Both null returns false.
        if ((newExtension == null && oldExtension != null)
          || (newExtension != null && oldExtension == null))
        {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// unknownvalueunknownvalue変更判定
    /// </summary>
    /// <param name="i_newValue">含まれる値のnew</param>
    /// <param name="i_oldValue">含まれる値のold</param>
    /// <returns>変更されていればtrue</returns>
    public static bool CheckUnknownPropertyUpdated(object i_newValue, object i_oldValue)
    {
      // Equality follows the new value's own Equals. A boxed int 1 against a boxed long 1 is
      // unequal and reports a change.
      if (i_newValue == null)
      {
        if (i_oldValue != null)
        {
          return true;
        }
      }
      else if (!i_newValue.Equals(i_oldValue))
      {
        return true;
      }

      return false;
    }
  }
}
