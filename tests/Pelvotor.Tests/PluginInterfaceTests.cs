using Xunit;

namespace Pelvotor.Tests
{
    public class PluginInterfaceTests
    {
        [Fact]
        public void EveryPluginKindDerivesFromThePluginBase()
        {
            Assert.True(typeof(PelvoTor.api.v0600.IPlugin).IsAssignableFrom(typeof(PelvoTor.api.v0600.ICommandHandlerPlugin)));
            Assert.True(typeof(PelvoTor.api.v0000.IPlugin).IsAssignableFrom(typeof(PelvoTor.api.v0000.IEventPlugin)));
        }
    }
}
