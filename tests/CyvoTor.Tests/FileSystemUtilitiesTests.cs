/*
 * Checks how FileSystemUtilities formats byte counts and transfer rates under the invariant
 * culture. The constructor sets the culture before each test, because xUnit makes a new instance
 * for each one.
 */
using System.Globalization;
using System.Threading;
using CyvoTor.DownloadManager;
using Xunit;

namespace CyvoTor.Tests
{
    public class FileSystemUtilitiesTests
    {
        public FileSystemUtilitiesTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Theory]
        [InlineData(1L, "1 Byte")]
        [InlineData(1023L, "1023 Bytes")]
        [InlineData(1024L, "1.00 KB")]
        [InlineData(1048575L, "1,024.00 KB")]
        [InlineData(1048576L, "1.00 MB")]
        [InlineData(1073741824L, "1.00 GB")]
        [InlineData(1099511627776L, "1.00 TB")]
        public void FormatsBytesInTheirUnit(long totalBytes, string formatted)
        {
            Assert.Equal(formatted, new FileSystemUtilities().GetFormattedBytes(totalBytes));
        }

        [Theory]
        [InlineData(1024, "1024 KB/sec")]
        [InlineData(1536, "1.5 MB/sec")]
        public void FormatsTheTransferRateInKilobytesOrMegabytesPerSecond(int transferRate, string formatted)
        {
            Assert.Equal(formatted, new FileSystemUtilities().GetTransferSpeed(transferRate));
        }
    }
}
