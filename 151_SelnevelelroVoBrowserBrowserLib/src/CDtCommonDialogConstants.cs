/*
 * Splits the file-name text typed into a common dialog into single names, and checks every name
 * against the selected file type's extensions. A name without double quotes is taken whole. Quoted
 * input must be a run of quoted names, or a FormatException is thrown. GetTextBoxFileNames fills a
 * collection supplied by the caller, and CheckSelectedFileTypes checks a collection of the same
 * kind.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.BrowserLib
{
  /// <summary>
  /// 共通ダイアログで使われる定数情報を定義しているクラス。
  /// </summary>
  internal static class CDtCommonDialogConstants
  {
    /// <summary>
    /// テキストボックスにパス付きファイル名を複数指定した時に、１ファイル名ごとに分割を行う。
    /// </summary>
    /// <param name="i_fileNames">テキストボックスの文字列</param>
    /// <param name="o_selectedFiles">1要素に1ファイルの文字列のファイル名</param>
    public static void GetTextBoxFileNames(string i_fileNames, Collection<string> o_selectedFiles)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart("CDtCommonDialogConstants." + CIwLogger.GetMethodName("GetTextBoxFileNames"));

        if (o_selectedFiles == null)
        {
          o_selectedFiles = CDtBrowserUtility.ValidateArgument<Collection<string>>(o_selectedFiles, "o_selectedFiles");
        }

        if (i_fileNames != null && !string.IsNullOrEmpty(i_fileNames.Trim()))
        {
          // Without any quote, the whole trimmed text is a single name, even when it contains
          // spaces.
          if (i_fileNames.IndexOf('"') < 0)
          {
            o_selectedFiles.Add(i_fileNames.Trim());
          }
          else
          {
            // 「"」によるエスケープのフォーマットチェック
            i_fileNames = i_fileNames.Trim();
            // Quoted input must both start and end with a quote after trimming; for example,
            // a.txt" is rejected.
            if (!i_fileNames.StartsWith("\"", StringComparison.Ordinal) || !i_fileNames.EndsWith("\"", StringComparison.Ordinal))
            {
              throw new FormatException("ファイル名の入力形式が正しくありません。");
            }

            string[] splitFileNames = i_fileNames.Split(new char[] { '"' }, StringSplitOptions.None);
            // An odd piece count means the quotes are balanced: "a.txt" "b.txt" splits into ["",
            // "a.txt", " ", "b.txt", ""], which is five pieces. "a"b" splits into four pieces and
            // is rejected.
            if (splitFileNames.Length % 2 == 0)
            {
              throw new FormatException("ファイル名の入力形式が正しくありません。");
            }

            // Only the odd indices are names. Text at the even indices is discarded, so "a"x"b"
            // yields a and b, and x is dropped.
            for (int i = 1; i < splitFileNames.Length; i += 2)
            {
              string filename = splitFileNames[i];
              if (!string.IsNullOrEmpty(filename))
              {
                o_selectedFiles.Add(filename);
              }
            }

            // 足りないファイル名があればエラー
            if (o_selectedFiles.Count != splitFileNames.Length / 2)
            {
              throw new FormatException("ファイル名の入力形式が正しくありません。");
            }
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtCommonDialogConstants." + CIwLogger.GetMethodName("GetTextBoxFileNames"));
      }
    }

    /// <summary>
    /// 選択したファイルのファイルタイプによって
    /// ファイルリストの選択不可を判断するために用いる。
    /// </summary>
    /// <param name="i_textBoxFileNames">テキストボックスのファイル名一覧</param>
    /// <param name="i_selectedFileTypeData">選択中のファイルタイプ</param>
    /// <returns>チェック結果</returns>
    internal static bool CheckSelectedFileTypes(Collection<string> i_textBoxFileNames, CDtFileTypeData i_selectedFileTypeData)
    {
      if (i_textBoxFileNames == null)
      {
        i_textBoxFileNames = CDtBrowserUtility.ValidateArgument<Collection<string>>(i_textBoxFileNames, "i_textBoxFileNames");
      }

      if (i_selectedFileTypeData == null)
      {
        i_selectedFileTypeData = CDtBrowserUtility.ValidateArgument<CDtFileTypeData>(i_selectedFileTypeData, "i_selectedFileTypeData");
      }

      // Stops at the first name that does not match. An empty collection returns true.
      foreach (string textBoxFileName in i_textBoxFileNames)
      {
        if (!CDtBrowserUtility.CheckSelectedFileType(textBoxFileName, i_selectedFileTypeData.ExtensionList))
        {
          return false;
        }
      }

      return true;
    }
  }
}
