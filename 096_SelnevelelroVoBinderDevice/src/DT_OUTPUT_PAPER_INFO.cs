using System;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 出力用紙サイズ情報（デバイスケイパビリティの出力用紙サイズ情報リストの要素）
    /// </summary>
    [Serializable]
    internal struct DT_OUTPUT_PAPER_INFO
    {
        /// <summary>
        /// 用紙幅（0.1mm）
        /// </summary>
        public short paperWidth;

        /// <summary>
        /// 用紙高さ（0.1mm）
        /// </summary>
        public short paperHeight;

        /// <summary>
        /// 用紙名
        /// </summary>
        public string paperName;

        /// <summary>
        /// 用紙情報（PAPERINFO のビットフラグ）
        /// </summary>
        public uint paperInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_paperWidth">用紙幅</param>
        /// <param name="i_paperHeight">用紙高さ</param>
        /// <param name="i_paperName">用紙名</param>
        /// <param name="i_paperInfo">用紙情報</param>
        public DT_OUTPUT_PAPER_INFO(short i_paperWidth, short i_paperHeight, string i_paperName, uint i_paperInfo)
        {
            paperWidth = i_paperWidth;
            paperHeight = i_paperHeight;
            paperName = i_paperName;
            paperInfo = i_paperInfo;
        }
    }
}
