namespace MobosPC.Common
{
    /// <summary>
    /// A row of a list: its id, its text and its line type (group or element).
    /// </summary>
    public class ItemElement
    {
        public ItemElement(int id, string text, int lineType)
        {
            Id = id;
            Text = text;
            LineType = lineType;
        }

        public int Id { get; }
        public string Text { get; }
        public int LineType { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
