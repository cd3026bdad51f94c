using System;
using System.Collections.Generic;
using System.Linq;
using Qtech.Qasa.PluginInterface;
using QasaHost;
using Xunit;

// Mono's Windows Forms is not safe to drive from several test threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalvaLin.Tests
{
    /// <summary>
    /// The start: the host's own discovery finds each plug-in, and Initialize gives it its Default
    /// form with the host and the plug-in set.
    /// </summary>
    public class PluginTests
    {
        private sealed class TestHost : IPluginHost
        {
        }

        [Theory]
        [InlineData("12.3 Customer", typeof(CalvaLin.Customer.Default))]
        [InlineData("12.6 Currency", typeof(CalvaLin.Maintenance.Currency.Default))]
        [InlineData("13.5 Department", typeof(CalvaLin.Maintenance.Department.Default))]
        [InlineData("12.5.11 MachineAndPreventive", typeof(CalvaLin.Maintenance.MachineAndPreventive.Default))]
        [InlineData("13.5 Module", typeof(CalvaLin.Maintenance.Module.Default))]
        public void PluginOpensItsFormWithHostSet(string name, Type formType)
        {
            List<IPlugin> myPlugins = PluginLoader.FindPlugins(AppDomain.CurrentDomain.BaseDirectory);
            IPlugin myPlugin = Assert.Single(myPlugins, p => p.mName == name);
            IPluginHost myHost = new TestHost();

            myPlugin.Host = myHost;
            myPlugin.Initialize();

            Assert.IsType(formType, myPlugin.mForm);
            dynamic myForm = myPlugin.mForm;
            Assert.Same(myHost, (IPluginHost)myForm.PluginHost);
            Assert.Same(myPlugin, (IPlugin)myForm.Plugin);
        }
    }
}
