/*
 * Parses the protocol file shipped beside the test binaries from JSON into the device parameter
 * message, then checks three of its fields.
 */
using System;
using System.IO;
using NovelBusMessageDefine;
using Xunit;

namespace NovelSPECTScanTestActivity.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void ShippedProtocolParsesIntoTheDeviceParameters()
        {
            // BaseDirectory ends with a separator, so appending Protocol directly names the
            // subfolder.
            string jsonString = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "Protocol", "Tc99mStatic.json"));
            NmScanEntireProtoParam acqParam = NmScanEntireProtoParam.Parser.ParseJson(jsonString);
            Assert.Equal("Tc99m140.5", acqParam.EnergyWindow);
            Assert.Equal(256u, acqParam.MatrixSize);
            Assert.Equal(540u, acqParam.ScanTime);
        }
    }
}
