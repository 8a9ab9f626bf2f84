/*
 * Inserts a tab page into a tab control's pages and keeps every page ordered by its integer Tag.
 */
using System.Linq;
using System.Windows.Forms;

namespace Modi5
{
    public static class TabPageCollectionExtensions
    {
        public static void AddPage(this TabControl.TabPageCollection tabPagesCollection, TabPage page)
        {
            tabPagesCollection.Add(page);

            // Each page's Tag must be a boxed int, or the cast throws.
            var sortedPages = tabPagesCollection.Cast<TabPage>().OrderBy(p => (int)p.Tag).ToArray();

            tabPagesCollection.Clear();
            tabPagesCollection.AddRange(sortedPages);
        }
    }
}
