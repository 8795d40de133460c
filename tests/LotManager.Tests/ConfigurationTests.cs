using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database;
using QuameFen.Shared.Core.Database;
using TinyIoC;
using Xunit;

namespace LotManager.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public async Task ValuesAreKeptInSQLiteAcrossANewDatabaseManager()
        {
            string sName = "ConfigTest" + Guid.NewGuid().ToString("N");
            var oFirst = new DatabaseManager(sName);
            TinyIoCContainer.Current.Register<DatabaseManager>(oFirst);
            Assert.True(await new ConfigurationDataModel().Set<long>("SessionID", 4242));
            Assert.True(await new ConfigurationDataModel().Set<long>("SessionID", 4343));
            oFirst.Close();

            var oSecond = new DatabaseManager(sName);
            TinyIoCContainer.Current.Register<DatabaseManager>(oSecond);
            Assert.Equal(4343, await new ConfigurationDataModel().Get<long>("SessionID"));
            Assert.Equal(0, await new ConfigurationDataModel().Get<long>("NoSuchKey"));
            oSecond.Close();
            System.IO.File.Delete(oSecond.FileName);
        }
    }
}
