using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PMod.UI
{
    /// <summary>
    /// Texts like the template on a grid of rows and columns; cells are counted row by row.
    /// </summary>
    public class TextTable
    {
        protected List<UnityEngine.UI.Text> cells = new List<UnityEngine.UI.Text>();
        private int columns;
        private float rowHeight;
        private float columnWidth;

        public TextTable(Vector3 position, UnityEngine.UI.Text template, int rows, int columns, float rowHeight, float columnWidth)
        {
            this.columns = columns;
            this.rowHeight = rowHeight;
            this.columnWidth = columnWidth;
            for (int i = 0; i < rows * columns; i++)
            {
                UnityEngine.UI.Text cell = UIHelper.Instance.CreateOverworldText();
                cell.fontSize = template.fontSize;
                cell.alignment = template.alignment;
                cells.Add(cell);
            }
            SetTablePosition(position);
        }

        public void SetTablePosition(Vector3 position)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].transform.position = new Vector3(
                    position.x + ((i % columns) * columnWidth), position.y - ((i / columns) * rowHeight), position.z);
            }
        }

        /// <summary>
        /// Cells past the values are emptied.
        /// </summary>
        public virtual void SetEntryValues(string[] values)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].text = i < values.Length ? values[i] : "";
            }
        }

        public void SetEntryValue(int index, string text)
        {
            cells[index].text = text;
        }

        public void SetVisibility(bool visible)
        {
            cells.ForEach(cell => cell.enabled = visible);
        }
    }

    /// <summary>
    /// A table that shows a window of a longer list.
    /// </summary>
    public class ScrollableTextTable : TextTable
    {
        private string[] entries = new string[0];
        private int offset = 0;
        private bool stopAtEnds;

        /// <summary>
        /// With stopAtEnds false, scrolling past an end goes round to the other.
        /// </summary>
        public ScrollableTextTable(Vector3 position, UnityEngine.UI.Text template, int rows, int columns, float rowHeight, float columnWidth, bool stopAtEnds)
            : base(position, template, rows, columns, rowHeight, columnWidth)
        {
            this.stopAtEnds = stopAtEnds;
        }

        /// <summary>
        /// Keeps the whole list, null as none, and shows its start.
        /// </summary>
        public override void SetEntryValues(string[] values)
        {
            entries = values ?? new string[0];
            offset = 0;
            base.SetEntryValues(entries);
        }

        /// <summary>
        /// Moves the window by delta entries.
        /// </summary>
        public void Scroll(int delta)
        {
            int positions = Math.Max(0, entries.Length - cells.Count) + 1;
            int to = stopAtEnds ?
                Math.Min(Math.Max(offset + delta, 0), positions - 1) :
                (((offset + delta) % positions) + positions) % positions;
            offset = to;
            base.SetEntryValues(entries.Skip(offset).ToArray());
        }
    }
}
