/*
 * Grid panels over lists. AddData and ClearData only change the list and set a flag. A 500 ms
 * timer rebinds the grid on the next tick once the flag is set, so many adds in a row give a
 * single redraw.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>A grid over a list; a timer shows the list again once AdaPerubahan says it changed.</summary>
    public class DataPanel<T> : UserControl
    {
        readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        readonly BindingSource Source = new BindingSource();
        /// <summary>
        /// A WinForms timer, so ticks run on the UI thread; it starts with the control.
        /// </summary>
        readonly Timer Refresher = new Timer { Interval = 500, Enabled = true };

        public DataPanel()
        {
            Controls.Add(Grid);
            Grid.DataSource = Source;
            Refresher.Tick += (s, e) =>
            {
                if (!AdaPerubahan) return;
                // Cleared before rebinding, so a later change sets it again for the next tick.
                AdaPerubahan = false;
                // Setting null first forces a rebind; giving the same list again would not refresh
                // the grid.
                Source.DataSource = null;
                Source.DataSource = Datas;
                Translate();
            };
        }

        /// <summary>
        /// Setting a new list does not raise the flag, so the grid shows it only after the next
        /// change.
        /// </summary>
        public List<T> Datas { get; set; } = new List<T>();

        public bool AdaPerubahan { get; set; }

        public void AddData(T data)
        {
            Datas.Add(data);
            AdaPerubahan = true;
        }

        public void ClearData()
        {
            Datas.Clear();
            AdaPerubahan = true;
        }

        /// <summary>Heads each column with its field's name in words.</summary>
        public void Translate()
        {
            foreach (DataGridViewColumn column in Grid.Columns)
            {
                // \B skips the first letter and puts a space before each later capital:
                // "OpenHours" gives "Open Hours", and "ExtId" gives "Ext Id".
                column.HeaderText = Regex.Replace(column.DataPropertyName, "(\\B[A-Z])", " $1");
            }
        }
    }

    public class LogPanel : DataPanel<Log>
    {
        public void AddData(string tool, string message, string category, bool addToDebug)
        {
            AddData(new Log { Time = DateTime.Now, Tool = tool, Category = category, Message = message });
            // Debug output goes only to the console.
            if (addToDebug) Console.WriteLine($"{tool} [{category}] {message}");
        }
    }
}
