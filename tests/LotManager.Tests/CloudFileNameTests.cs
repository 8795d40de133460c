/*
 * Checks that CloudFileName round-trips: a name built from its parts parses back to the same type,
 * session, date, remote path and file name.
 */
using System;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using Xunit;

namespace LotManager.Tests
{
    public class CloudFileNameTests
    {
        [Fact]
        public void ANameBuiltFromItsPartsParsesBackFromItsPath()
        {
            var dDate = new DateTime(2026, 12, 13, 10, 15, 30, 123);
            var oBuilt = new CloudFileName(CloudFileName.CloudFileNameTypeEnum.SignatureJpeg, "7", "5001", "", "9001", dDate, "", "", "", "");

            // The folder prefix and the "?dl=1" suffix show that parsing takes only the name
            // itself from a path or link.
            var oParsed = new CloudFileName("/upload/" + oBuilt.FileName + "?dl=1");

            Assert.True(oParsed.isValid());
            Assert.Equal(CloudFileName.CloudFileNameTypeEnum.SignatureJpeg, oParsed.getFiletype());
            Assert.Equal("5001", oParsed.getSessionId());
            Assert.Equal(dDate, oParsed.getDate());
            // The remote path is formed from the parts "7" and "9001".
            Assert.Equal("/7/Jobs/9001/", oParsed.getRemotePath());
            Assert.Equal(oBuilt.FileName, oParsed.FileName);
        }

        [Fact]
        public void ANameOffTheSchemeIsNotValid()
        {
            Assert.False(new CloudFileName("holiday.jpg").isValid());
        }
    }
}
