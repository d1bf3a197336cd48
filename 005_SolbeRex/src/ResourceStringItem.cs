/*
 * One localised string: its group (Type, e.g. "DialogString" or "Translat"), the numeric Id or the
 * text Key it is looked up by, and the translated Text.
 */
namespace SolbeRex
{
    public class ResourceStringItem
    {
        public string Type { get; set; }
        public int Id { get; set; }
        public string Key { get; set; }
        public string Text { get; set; }
    }
}
