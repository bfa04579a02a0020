/*
 * Changes Telerik item filtering so that an empty or whitespace-only search text lists the
 * candidate items, while any other text goes to the base class matching unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.Wspolne
{
    public class EmptyTextFilteringBehavior : FilteringBehavior
    {
        public override IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            // displays all items except escapedItems (i.e. already chosen)
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // OfType<object> turns the non-generic IList into a sequence, and escapedItems is
                // checked with Contains, so object equality decides which items are left out.
                return items.OfType<object>().Where(x => !escapedItems.Contains(x));
            }
            else
                return base.FindMatchingItems(searchText, items, escapedItems, textSearchPath, textSearchMode);
        }
    }
}
