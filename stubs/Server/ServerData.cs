// Replacement of the lot-service host: the seed data read from the data file (data.json).
using System.Collections.Generic;

namespace LotManager.Server
{
    /// <summary>
    /// The data file as a whole. Member names match the file's (case-insensitive).
    /// </summary>
    public class ServerData
    {
        public CompanyData Company { get; set; } = new CompanyData();
        public List<UserData> Users { get; set; } = new List<UserData>();
        public List<LotData> Lots { get; set; } = new List<LotData>();
        public List<MakeAndModelData> MakesAndModels { get; set; } = new List<MakeAndModelData>();
    }

    public class CompanyData
    {
        public int ID { get; set; }
        public string Name { get; set; } = "";
        public string ShortName { get; set; } = "";
    }

    public class UserData
    {
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
    }

    public class LotData
    {
        public long ID { get; set; }
        public string Description { get; set; } = "";
    }

    public class MakeAndModelData
    {
        public string Make { get; set; } = "";
        public string Model { get; set; } = "";
    }
}
