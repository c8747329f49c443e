using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using Common.Core.Exceptions;
using Xunit;

namespace App.Tests
{
    public class FilterTests
    {
        private static readonly ValueTransformer Same = x => x;

        private static bool Run(Filter filter, object item, ValueTransformer transformer)
        {
            filter.Item = item;
            return filter.Matches(transformer);
        }

        [Fact]
        public void ObjectFilters_TestTheTransformedItem()
        {
            Assert.True(Run(new NullCondition(), "x", x => null));
            Assert.False(Run(new NullCondition(), "", Same));

            Assert.True(Run(new BooleanConversionCondition(), "True", Same));
            Assert.False(Run(new BooleanConversionCondition(), "yes", Same));

            var even = new PredicateFilter { Predicate = o => (int)o % 2 == 0 };
            Assert.True(Run(even, 3, x => (int)x + 1));
            Assert.False(Run(even, 3, Same));
        }

        [Theory]
        [InlineData(StringFilter.StringMatchMode.Contains, "ell", true)]
        [InlineData(StringFilter.StringMatchMode.Contains, "ELL", false)]
        [InlineData(StringFilter.StringMatchMode.StartsWith, "He", true)]
        [InlineData(StringFilter.StringMatchMode.StartsWith, "el", false)]
        [InlineData(StringFilter.StringMatchMode.EndsWith, "lo", true)]
        [InlineData(StringFilter.StringMatchMode.EndsWith, "LO", false)]
        public void StringFilter_MatchesByModeOrdinallyByDefault(StringFilter.StringMatchMode mode, string text, bool expected)
        {
            var filter = new StringFilter { Mode = mode, Text = text };

            Assert.Equal(expected, Run(filter, "Hello", Same));
        }

        [Fact]
        public void StringFilter_HonoursAnotherComparison()
        {
            var filter = new StringFilter { Text = "ELL", Comparison = StringComparison.OrdinalIgnoreCase };

            Assert.True(Run(filter, "Hello", Same));
        }

        [Fact]
        public void RegexCondition_TestsTheItemAsText()
        {
            var digits = new RegexCondition { Pattern = new Regex(@"^\d+$") };

            Assert.True(Run(digits, 42, Same));
            Assert.False(Run(digits, 42, x => "n" + x));
            // A null value reaches the pattern as an empty string.
            Assert.True(Run(new RegexCondition { Pattern = new Regex("^$") }, "x", x => null));
        }

        [Theory]
        [InlineData(NumericFilter.NumericOperator.Equal, 5, true)]
        [InlineData(NumericFilter.NumericOperator.Equal, 6, false)]
        [InlineData(NumericFilter.NumericOperator.NotEqual, 6, true)]
        [InlineData(NumericFilter.NumericOperator.NotEqual, 5, false)]
        [InlineData(NumericFilter.NumericOperator.GreaterThan, 6, true)]
        [InlineData(NumericFilter.NumericOperator.GreaterThan, 5, false)]
        [InlineData(NumericFilter.NumericOperator.GreaterThanOrEqual, 5, true)]
        [InlineData(NumericFilter.NumericOperator.GreaterThanOrEqual, 4, false)]
        [InlineData(NumericFilter.NumericOperator.LessThan, 4, true)]
        [InlineData(NumericFilter.NumericOperator.LessThan, 5, false)]
        [InlineData(NumericFilter.NumericOperator.LessThanOrEqual, 5, true)]
        [InlineData(NumericFilter.NumericOperator.LessThanOrEqual, 6, false)]
        public void NumericFilter_ComparesWithComparand(NumericFilter.NumericOperator op, int item, bool expected)
        {
            var filter = new NumericFilter { Operator = op, Comparand = 5 };

            Assert.Equal(expected, Run(filter, item, Same));
        }

        [Fact]
        public void NumericFilter_ConvertsTheTransformedItemToANumber()
        {
            var filter = new NumericFilter { Operator = NumericFilter.NumericOperator.Equal, Comparand = 3 };

            Assert.True(Run(filter, "3", Same));
            Assert.True(Run(filter, "abc", x => ((string)x).Length));
            Assert.Throws<FormatException>(() => Run(filter, "abc", Same));
        }

        [Fact]
        public void NotFilter_InvertsItsOperandWithTheSameTransformer()
        {
            var five = new NumericFilter { Operator = NumericFilter.NumericOperator.Equal, Comparand = 5, Item = 4 };
            var not = new NotFilter { Operand = five };

            Assert.True(not.Matches(Same));
            Assert.False(not.Matches(x => (int)x + 1));
        }

        [Fact]
        public void FiltersWithoutTheirPart_Throw()
        {
            Assert.Throws<NullReferenceException>(() => new NotFilter().Matches(Same));
            Assert.Throws<NullReferenceException>(() => Run(new PredicateFilter(), 1, Same));
            Assert.Throws<NullReferenceException>(() => Run(new RegexCondition(), "a", Same));
        }
    }

    public class RegistrationResultTests
    {
        private static RegistrationServiceResult FailingAt(int stage, Exception exception)
        {
            // Stages in pipeline order; every stage from the failed one on is false.
            return new RegistrationServiceResult
            {
                IsCodeCorrect = stage > 0,
                IsOnline = stage > 1,
                IsConnected = stage > 2,
                HasServerResponse = stage > 3,
                IsResponseFormatValid = stage > 4,
                IsServerSucceeded = stage > 5,
                IsLicenseDataValid = stage > 6,
                IsDataIntegrityValid = stage > 7,
                IsDataSaved = stage > 8,
                IsUsernameValid = stage > 9,
                Exception = exception
            };
        }

        [Theory]
        [InlineData(0, RegistrationResult.IncorrectCode)]
        [InlineData(1, RegistrationResult.OnlineRequired)]
        [InlineData(2, RegistrationResult.ConnectionError)]
        [InlineData(3, RegistrationResult.ServerNoResponse)]
        [InlineData(4, RegistrationResult.ResponseFormatError)]
        [InlineData(5, RegistrationResult.ServerError)]
        [InlineData(6, RegistrationResult.InvalidLicenseData)]
        [InlineData(7, RegistrationResult.DataIntegrityViolated)]
        [InlineData(8, RegistrationResult.DataSaveError)]
        [InlineData(9, RegistrationResult.IncorrectUsername)]
        [InlineData(10, RegistrationResult.Successful)]
        public void FromRegistrationServiceResult_ReportsFirstFailedStage(int stage, RegistrationResult expected)
        {
            var packed = RegistrationResultConverter.FromRegistrationServiceResult(FailingAt(stage, new ErrorCodeException(5)));

            int detail = expected == RegistrationResult.ServerError ? 5 : 0;
            Assert.Equal(((int)expected << 24) + detail, packed);
        }

        [Fact]
        public void FromRegistrationServiceResult_ServerErrorWithOtherException_HasNoDetail()
        {
            var packed = RegistrationResultConverter.FromRegistrationServiceResult(FailingAt(5, new InvalidOperationException()));

            Assert.Equal((int)RegistrationResult.ServerError << 24, packed);
        }

        [Fact]
        public void GetErrorDescription_UnpacksServerErrorDetail()
        {
            var packed = RegistrationResultConverter.FromRegistrationServiceResult(FailingAt(5, new ErrorCodeException(5)));

            Assert.Equal("Registration server failed to process the request.\r\nMaximum users for this serial number reached",
                RegistrationResultConverter.GetErrorDescription(packed));
        }

        [Theory]
        [InlineData(((int)RegistrationResult.ServerError << 24) + 99, "Registration server failed to process the request.")]
        [InlineData((int)RegistrationResult.IncorrectUsername << 24, "Unknown error occurred")]
        [InlineData(-1, "Unknown error occurred")]
        public void GetErrorDescription_UnknownCodeOrDetail_ShowsTheNumber(int packed, string message)
        {
            Assert.Equal(string.Format("{0} (Error code: {1:N0})", message, packed),
                RegistrationResultConverter.GetErrorDescription(packed));
        }
    }

    public class HotkeyInfoTests
    {
        private const int WM_HOTKEY = 0x0312;

        [Fact]
        public void GetHotkeyInfo_DecodesKeyFromHighWordAndModifierFromLowWord()
        {
            var info = HotkeyInfo.GetHotkeyInfo(WM_HOTKEY, new IntPtr((0x41 << 16) | 0x0003));

            Assert.Equal(CodeFlags.Value65, info.Key);
            Assert.Equal(Options.Flag1 | Options.Flag2, info.Modifier);
        }

        [Fact]
        public void GetHotkeyInfo_OtherMessage_GivesNull()
        {
            Assert.Null(HotkeyInfo.GetHotkeyInfo(0x0100, new IntPtr(0x00410003)));
        }
    }

    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class EchoService : IEchoService
    {
        public EchoService() : this("type:") { }

        public EchoService(string prefix) { Prefix = prefix; }

        public string Prefix { get; private set; }

        public string Echo(string text) { return Prefix + text; }
    }

    public class DerivedEchoService : EchoService
    {
        public DerivedEchoService() : base("derived:") { }
    }

    public class TestServiceUri : ServiceUriBase
    {
        public override string HostName { get; set; }
        public override string ServiceName { get; set; }

        // Read once by every open attempt (through ServiceUri).
        public int BaseUriReads;
        public override string BaseUri { get { BaseUriReads++; return base.BaseUri; } }
    }

    public class ServiceUriTests
    {
        [Fact]
        public void Addresses_AreBuiltFromTheParts()
        {
            var uri = new TestServiceUri { UriScheme = "http", HostName = "127.0.0.1:8080", ServiceName = "svc", UserName = "bob", ServiceAddr = "colors" };

            Assert.Equal("http://127.0.0.1:8080/svc", uri.BaseUri);
            Assert.Equal("http://127.0.0.1:8080/svc/bob/colors/static/", uri.ServiceUri);
            Assert.Equal(uri.ServiceUri + uri.EndpointName, uri.EndpointAddressUri);
            // The host adds the endpoint relative to ServiceUri; that must land on the client address.
            Assert.Equal(new Uri(uri.EndpointAddressUri), new Uri(new Uri(uri.ServiceUri), uri.EndpointName));

            uri.Suffix = "live";
            Assert.Equal("http://127.0.0.1:8080/svc/bob/colors/live/", uri.ServiceUri);
        }

        [Fact]
        public void ComputeMd5Hex_HashesUtf16TextAsUppercaseHex()
        {
            string expected;
            using (var md5 = MD5.Create())
                expected = BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes("net.pipe://host/svc"))).Replace("-", "");

            var hash = ServiceUriBase.ComputeMd5Hex("net.pipe://host/svc");

            Assert.Equal(expected, hash);
            Assert.Matches("^[0-9A-F]{32}$", hash);
        }
    }

    public class ServiceHostManagerTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static BasicHttpBinding Binding()
        {
            var timeout = TimeSpan.FromSeconds(5);
            return new BasicHttpBinding { OpenTimeout = timeout, SendTimeout = timeout, CloseTimeout = timeout, ReceiveTimeout = timeout };
        }

        private static ServiceHostManager Manager(int port)
        {
            return new ServiceHostManager
            {
                AssociatedWCFUri = new TestServiceUri { UriScheme = "http", HostName = "127.0.0.1:" + port, ServiceName = "echo", UserName = "tester", ServiceAddr = "unit" },
                HostBinding = Binding(),
                ContractType = typeof(IEchoService),
                ServiceType = typeof(EchoService)
            };
        }

        private static string CallEcho(ServiceUriBase uri, string text)
        {
            var endpoint = new ClientEndpoint { AssociatedWCFUri = uri, ClientBinding = Binding() };
            var factory = new ChannelFactory<IEchoService>(endpoint.ClientBinding, endpoint.Address);
            try
            {
                return factory.CreateChannel().Echo(text);
            }
            finally
            {
                factory.Abort();
            }
        }

        [Fact]
        public void TryOpenHost_OpensAServiceThatClientsCanCall()
        {
            var manager = Manager(FreePort());
            try
            {
                Assert.True(manager.TryOpenHost());
                Assert.Equal(CommunicationState.Opened, manager.Host.State);
                Assert.Equal("type:hi", CallEcho(manager.AssociatedWCFUri, "hi"));

                // An open host is kept as it is.
                var host = manager.Host;
                Assert.True(manager.TryOpenHost());
                Assert.Same(host, manager.Host);
            }
            finally
            {
                manager.CloseHost();
            }
            Assert.Equal(CommunicationState.Closed, manager.Host.State);
        }

        [Theory]
        [InlineData(typeof(EchoService), "given:hi")]
        [InlineData(typeof(DerivedEchoService), "type:hi")]
        public void TryOpenHost_HostsTheInstanceOnlyWhenItsTypeIsServiceType(Type instanceType, string expected)
        {
            var manager = Manager(FreePort());
            manager.ServiceSingletonInstance = instanceType == typeof(EchoService) ? new EchoService("given:") : new DerivedEchoService();
            try
            {
                Assert.True(manager.TryOpenHost());
                Assert.Equal(expected, CallEcho(manager.AssociatedWCFUri, "hi"));
            }
            finally
            {
                manager.CloseHost();
            }
        }

        [Fact]
        public void TryOpenHost_OnATakenPort_GivesUpAfterNineAttemptsAndCanRetryLater()
        {
            var taken = new TcpListener(IPAddress.Loopback, 0);
            taken.Start();
            int port = ((IPEndPoint)taken.LocalEndpoint).Port;
            var manager = Manager(port);
            var uri = (TestServiceUri)manager.AssociatedWCFUri;
            try
            {
                Assert.False(manager.TryOpenHost());
                Assert.Equal(9, uri.BaseUriReads);
                Assert.Equal(0, manager.FailureCount);

                // A later call starts a new run and replaces the failed host.
                taken.Stop();
                Assert.True(manager.TryOpenHost());
                Assert.Equal(CommunicationState.Opened, manager.Host.State);
            }
            finally
            {
                taken.Stop();
                manager.CloseHost();
            }
        }
    }
}
