using System.Collections.Generic;

namespace CoreCsharpControls
{
    /// <summary>
    /// The items of a SelListBox. Every change is passed on to the owner's rows, so items and rows
    /// stay in step.
    /// </summary>
    public class SelListObjectCollection
    {
        public SelListObjectCollection(SelListBox owner)
        {
            m_owner = owner;
        }
        public int Count
        {
            get { return m_items.Count; }
        }
        public RowItemArray this[int index]
        {
            get { return m_items[index]; }
        }
        public void Add(RowItemArray row)
        {
            m_items.Add(row);
            m_owner.InternalAddRow(row);
        }
        public void Clear()
        {
            m_items.Clear();
            m_owner.Clear();
        }
        /// <summary>
        /// Rows keep the index they were built with, so the rows are built again from the rest.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
            m_owner.Clear();
            m_owner.InternalAddRowRange(m_items.ToArray());
        }
        SelListBox m_owner;
        List<RowItemArray> m_items = new List<RowItemArray>();
    }
}
