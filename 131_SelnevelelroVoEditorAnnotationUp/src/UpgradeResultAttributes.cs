using System.ComponentModel;
using Selnevel.elroVo.Common.Configuration.Upgrade;
namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// アップグレード実行結果属性
    /// </summary>
    [System.FlagsAttribute()]
    internal enum UpgradeResultAttributes : uint
    {
        /// <summary>属性なし(Warning時にはこの値が入る)</summary>
        None = 0,
        /// <summary>XMLファイルの読込み失敗によるエラー</summary>
        XmlException = 1,
        /// <summary>I/Oエラー</summary>
        IOException = 2,
        /// <summary>アクセス制御エラー</summary>
        AccessException = 4,
        /// <summary>制約条件エラー</summary>
        InvalidDataException = 8,
        /// <summary>書き込みエラー</summary>
        Write = 16,
        /// <summary>想定外のエラー</summary>
        Unknown = 32,
    }
}
