/*
 * Holds a display name paired with an integer id for a list entry.
 */
namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    internal class ListBoxData
    {
        public string Name { get; set; }
        public int    Id   { get; set; }
    }
}
