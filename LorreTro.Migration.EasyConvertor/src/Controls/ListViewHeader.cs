using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor.Controls
{
    /// <summary>
    /// Gives a details list view its columns and shares the list width among them by weight.
    /// </summary>
    internal sealed class ListViewHeader
    {
        private readonly ListView listView;
        private readonly int[] weights;
        private readonly string[] titles;

        public ListViewHeader(ListView listView, int[] weights, string[] titles)
        {
            this.listView = listView;
            this.weights = weights;
            this.titles = titles;
        }

        /// <summary>
        /// Replaces the list view's columns with one column per title.
        /// </summary>
        public void InitializeListViewHeader()
        {
            listView.Columns.Clear();
            foreach (string title in titles)
            {
                listView.Columns.Add(title);
            }

            AdjustColumnWidths();
        }

        /// <summary>
        /// Sets each column's width to its weight's share of the client width; for weights 2 and
        /// 1 the columns take two thirds and one third.
        /// </summary>
        public void AdjustColumnWidths()
        {
            int total = 0;
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                total += weights[i];
            }

            int width = listView.ClientSize.Width;
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                listView.Columns[i].Width = width * weights[i] / total;
            }
        }
    }
}
