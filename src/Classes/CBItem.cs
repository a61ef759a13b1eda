namespace FileOrganiser.Classes
{
    /// <summary>
    /// A combo or list box entry: the text shown and the object it stands for.
    /// </summary>
    public class CBItem
    {
        public string Text { get; set; }
        public object Data { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
