/*
 * Defines the two search modes and an interface that exposes the current one; Search is 0, so it
 * is the default.
 */
namespace QuameFen.LotManager.Droid.UI.Search
{
    public enum SearchMode
    {
        Search
        ,InventoryCheck
    }
    public interface ISearchMode
    {
        SearchMode SearchMode { get; }
    }
}
