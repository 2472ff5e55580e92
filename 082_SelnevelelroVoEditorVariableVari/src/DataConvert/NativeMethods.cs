using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    /// <summary>
    /// Marshal methods of WindowsAPI
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Gets the contents read from INI File (limited to 65535 characters).
        /// 
        /// 引数1　iniファイル［セクションキー］
        /// 引数2　iniファイル［キー］
        /// 引数3　指定した［セクション/キー］が見つからない場合に代わりにリターンされる文字列
        /// 引数4　リターン文字列を受け取るバッファ（そのバッファ以上の文字列をもらうと戻り文字列は切り捨てられる）
        /// 引数5　リターン文字列を受けるバッファのサイズ
        /// 引数6　INIファイルのフルパス
        /// 戻り値　バッファにコピーされた文字数（終端の NULL 文字は含まない）
        /// コメント　リターン文字列がバッファ内に収まらないと返り値は（nSize - 1）になる
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName,
            string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);

        /// <summary>
        /// Informations using WriteInIniFile.
        /// 
        /// 引数1　iniファイル［セクションキー］
        /// 引数2　iniファイル［キー］
        /// 引数3　キーへの設定文字列
        /// 引数4　INIファイルのフルパス
        /// 戻り値　0 : エラー
        ///         0以上: 成功
        /// コメント　lpApplicationName、lpKeyName が既に存在する場合は新規の書き込みに上書きされる。
        /// 尚、呼び出す毎にファイルの読み込み、書き出しをおこなうため
        /// データ量の多いファイルに対して本関数を何度も呼び出すと、ものすごく遅くなる
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName,
            string lpstring, string lpFileName);
    }
}
