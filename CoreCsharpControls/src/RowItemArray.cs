using System.Collections.Generic;

namespace CoreCsharpControls
{
    /// <summary>
    /// The cells of one row. A UserReference of -1 (the default) names the row by its position.
    /// </summary>
    public class RowItemArray : List<RowItem>
    {
        public RowItemArray()
        {
            UserReference = -1;
            InitialState = SelListRow.States.Normal;
        }
        public object UserReference { get; set; }
        public bool HasDeleteButton { get; set; }
        public SelListRow.States InitialState { get; set; }
    }
}
