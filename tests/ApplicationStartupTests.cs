/*
 * Checks that ApplicationStartup.Configuration runs the subclass's own Configure first and then
 * the Configure of each IApplicationStartUp implementation it finds. Every step is recorded in one
 * shared list.
 */
using System;
using System.Collections.Generic;
using Owin;
using Xunit;
using Jade.Client.Web;

namespace Jade.Client.Web.Tests
{
    public class ApplicationStartupTests
    {
        /// <summary>
        /// Static, so the startup classes, which the test does not hold references to, write into
        /// the same list the assertion reads.
        /// </summary>
        private static readonly List<string> Calls = new List<string>();

        public class TestStartup : ApplicationStartup
        {
            public TestStartup()
            {
                Calls.Add("created");
            }

            public override void Configure(IAppBuilder app)
            {
                Calls.Add("own");
            }
        }

        public class FoundStartUp : IApplicationStartUp
        {
            public void Configure(IAppBuilder app)
            {
                Calls.Add("found");
            }
        }

        [Fact]
        public void ConfiguresItselfThenEachFoundStartUpOnce()
        {
            new TestStartup().Configuration(new AppBuilder());

            // A single "found" entry shows FoundStartUp ran once, and only after the subclass's
            // own Configure.
            Assert.Equal(new[] { "created", "own", "found" }, Calls);
        }
    }
}
