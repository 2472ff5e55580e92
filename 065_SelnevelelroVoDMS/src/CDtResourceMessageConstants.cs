/*
 * Holds one message constant for an XML settings-file load error.
 */
namespace Selnevel.elroVo.DMS
{
    public static class CDtResourceMessageConstants
    {
        public const string MESSAGE_XML_LOAD_ERROR = "XML設定ファイルの読込み時にエラーが発生しました。";
    }
}
