namespace Pomocne
{
    /// <summary>
    /// One item of a combo box list: the id or value it stands for and the name it shows.
    /// </summary>
    public class MyComboBoxList
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public object Val { get; set; }
    }
}
