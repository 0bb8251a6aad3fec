using System;
using Xunit;

namespace LorreTro.Migration.Tests
{
    public class EngineTests
    {
        [Fact]
        public void CreateSessionRefusesAnEmptyAddress()
        {
            Assert.Throws<ArgumentException>(() => ConversionEngine.GetInstance().CreateSession(Platform.VMware, "", "u", "p"));
        }
    }
}
