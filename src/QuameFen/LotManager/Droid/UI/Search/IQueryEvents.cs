/*
 * Search callback contract with a single OnSearch method that takes no arguments.
 */
namespace QuameFen.LotManager.Droid.UI.Search
{
    public interface IQueryEvents
    {
        void OnSearch();
    }
}
