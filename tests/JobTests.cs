/*
 * Tests the add-in against one StandInHost that the static constructor boots for the whole class.
 * Page jobs are checked through EventHandler's escaped callback, Jet jobs through the
 * JetSuccessful event and its channel, along with startup registration and the host-facing
 * readers. Answers may arrive after RunJob returns, so tests wait up to Timeout before asserting.
 */
using System;
using System.IO;
using System.Threading;
using CyvaVio.CommonOffice.Interfaces;
using CyvaVio.CommonOffice.Interfaces.Authentication;
using CyvaVio.CommonOffice.Interfaces.Presentation;
using CyvaVio.CommonOffice.Interfaces.View;
using GALLEZA.Agents.Bootstrapping;
using GALLEZA.Core.Composition;
using GALLEZA.Core.Help;
using GALLEZA.JobHandler;
using GALLEZA.Service.Client;
using Stubs;
using Xunit;
using EventHandler = GALLEZA.JobHandler.EventHandler;

namespace Tests
{
    // One class, so that the tests run one at a time: the container and standard error are the process's.
    public class JobTests
    {
        /// <summary>
        /// OpenHelp's topic is read back from this host's LastTopic.
        /// </summary>
        private static readonly StandInHost Host = new StandInHost();
        /// <summary>
        /// A missed answer fails its wait after this long instead of hanging the run.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        static JobTests()
        {
            Bootstrapper.Run(Host);
        }

        private class MessageBoxConfigurator : IContainerConfigurator
        {
            public IMessageBoxService MessageBox;

            public void ConfigureContainer(IServiceContainer container)
            {
                // T is inferred as IMessageBoxService, the field's type, not the StandInHost it
                // holds.
                container.RegisterInstance(MessageBox);
            }
        }

        [Fact]
        public void StartUpRegistersTheHostsServicesOnce()
        {
            Assert.Same(Host, IoC.Get<IContextSensitiveHelp>());
            var services = IoC.Get<IFrameworkServices>();
            Assert.Same(Host, services.GetInstance<IAuthenticationClient>());
            // Both lookups must give one object: the help provider is created once.
            Assert.Same(IoC.Get<IHelpProvider>(), IoC.Get<IHelpProvider>());

            var other = new StandInHost();
            // Runs start-up again with another host; the asserts expect the first host's help to
            // stay and the already fetched services to see the new message box.
            Bootstrapper.Run(other, new MessageBoxConfigurator { MessageBox = other });
            Assert.Same(Host, IoC.Get<IContextSensitiveHelp>());
            Assert.Same(other, services.GetInstance<IMessageBoxService>());
        }

        [Fact]
        public void PageJobCallsBackWithTheEscapedResultAndJob()
        {
            var answered = new ManualResetEventSlim();
            string result = null, job = null;
            var handler = new EventHandler { Callback = (r, j) => { result = r; job = j; answered.Set(); } };

            handler.RunJob("{\"method\":\"GetSymbolTypes\"}");

            Assert.True(answered.Wait(Timeout));
            // {"d":["RIC","ISIN","CUSIP","SEDOL"]} after escape: { is %7B, " is %22, : is %3A, [
            // is %5B, comma is %2C; letters stay.
            Assert.Equal("%7B%22d%22%3A%5B%22RIC%22%2C%22ISIN%22%2C%22CUSIP%22%2C%22SEDOL%22%5D%7D", result);
            // The job is echoed back, escaped the same way.
            Assert.Equal("%7B%22method%22%3A%22GetSymbolTypes%22%7D", job);
        }

        [Theory]
        [InlineData("{\"method\":\"GetSymbolTypes\"}", true)]
        [InlineData("{\"method\":\"NoSuchMethod\"}", false)]
        public void PageJobCallsNothingBackAfterResetOrForAnUnknownMethod(string request, bool reset)
        {
            var called = false;
            var handler = new EventHandler { Callback = (r, j) => called = true };
            if (reset)
            {
                handler.Reset();
            }
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                handler.RunJob(request);
                // Polls up to Timeout for the logged NullReferenceException, which may be written
                // after RunJob returns; only then is called checked.
                Assert.True(SpinWait.SpinUntil(() => error.ToString().Contains("NullReferenceException"), Timeout));
            }
            finally
            {
                // Restoring in finally keeps later tests from writing into this StringWriter when
                // the wait fails.
                Console.SetError(standardError);
            }
            Assert.False(called);
        }

        [Fact]
        public void JetJobSendsTheResultOnItsChannel()
        {
            var handler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());
            var answered = new ManualResetEventSlim();
            string result = null, job = null, channel = null;
            handler.JetSuccessful += (r, j, c) => { result = r; job = j; channel = c; answered.Set(); };

            handler.RunJob("{\"method\":\"GetRTParameter\"}", "channel1");

            Assert.True(answered.Wait(Timeout));
            // Jet answers are not escaped: the setting "RT" comes wrapped as {"d":"RT"}.
            Assert.Equal("{\"d\":\"RT\"}", result);
            Assert.Equal("{\"method\":\"GetRTParameter\"}", job);
            Assert.Equal("channel1", channel);
        }

        [Fact]
        public void JetOpenHelpShowsTheTopicAndSendsAnEmptyObject()
        {
            var handler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());
            var answered = new ManualResetEventSlim();
            string result = null, channel = null;
            handler.JetSuccessful += (r, j, c) => { result = r; channel = c; answered.Set(); };

            handler.RunJob("{\"method\":\"OpenHelp\",\"data\":{\"topic\":\" x \"}}", "help");

            Assert.True(answered.Wait(Timeout));
            // The topic " x " reaches the host's help trimmed.
            Assert.Equal("x", Host.LastTopic);
            Assert.Equal("{}", result);
            Assert.Equal("help", channel);
        }

        [Theory]
        [InlineData("NoSuchMethod")]
        [InlineData("Equals")]
        public void JetJobRunsNoMethodThatIsNotAnOperation(string method)
        {
            var handler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());
            var sent = false;
            handler.JetSuccessful += (r, j, c) => sent = true;

            // Equals is public on every object, yet must not run: only operation methods are
            // reachable by name, and ExecuteJob then returns null.
            Assert.Null(handler.ExecuteJob("{\"method\":\"" + method + "\"}", "channel1"));
            Assert.False(sent);
        }

        [Fact]
        public void HostFormReadsTheSettings()
        {
            var handler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());

            Assert.Equal("RT", handler.GetRTParameter());
            // Compact JSON, with no spaces, of the symbol-type array.
            Assert.Equal("[\"RIC\",\"ISIN\",\"CUSIP\",\"SEDOL\"]", handler.GetSymbolTypes());
        }

        [Fact]
        public void ScreenDpiIsTheDisplays()
        {
            var dpi = JobHandler.GetScreenDpi();

            // Any positive reading passes; no exact value is expected.
            Assert.True(dpi.Dpix > 0 && dpi.Dpiy > 0);
        }
    }
}
