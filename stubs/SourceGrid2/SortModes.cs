// Stands in for the sort-mode names of the later SourceGrid and DevAge grid libraries (not served by any registry)
// that two tables give a column's SortMode, written from this project's calls. A column's SortMode is an int of
// the table's header: 0 not sorted (sorted by a click on the header), 1 ascending, 2 descending.
namespace SourceGrid
{
    public static class ColumnInfo
    {
        public static class SortModeEnum
        {
            public const int DoubleClick = 0;
        }
    }
}

namespace DevAge.Windows.Forms
{
    public static class GridSortMode
    {
        public const int Ascending = 1;
    }
}
