/*
 * Read-write company lot ID contract.
 */
namespace QuameFen.Shared.Core.Database.PrivateProperty.Common
{
    public interface ICompanyLotID
    {
        long CompanyLotID { get; set; }
    }
}
