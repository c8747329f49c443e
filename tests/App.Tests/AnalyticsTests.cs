using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GoogleAnalytics.MeasurementProtocol;
using GoogleAnalytics.MeasurementProtocol.Measurements;
using Microsoft.Win32;
using Xunit;

// The analytics tests point the process-wide default web proxy at a listener, which the WCF
// client in the host tests would also use, so test classes do not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    public class AnalyticsTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        // A key path that does not exist, so cid stays empty.
        private static GeneralMeasurements General()
        {
            return new GeneralMeasurements("UA-1234-5", "1", @"SOFTWARE\AppTests\" + Guid.NewGuid());
        }

        // --- Tracker ---

        [Fact]
        public async Task Track_SendsGeneralPartFollowedByEveryQueuedMeasurement()
        {
            var general = General();
            var tracker = new Tracker(general);
            var page = new AppViewPageMeasurement("Main", "App", "1.0");
            var ev = new EventMeasurement("App", "Cat", "Act", "Lbl", "1.0", 3);
            tracker.AddMeasurement(page);
            tracker.AddMeasurement(ev);

            using (var proxy = new ProxyListener(answer: true))
            {
                Assert.True(tracker.Track());

                Assert.Equal("GET " + general + page + ev + " HTTP/1.1", await Received(proxy));
            }
            Assert.Throws<InvalidOperationException>(() => tracker.DequeMeasurement());
        }

        [Fact]
        public async Task Track_EmptiesQueueWhenSendingFails()
        {
            var tracker = new Tracker(General());
            tracker.AddMeasurement(new AppViewPageMeasurement("Main", "App", "1.0"));

            using (var proxy = new ProxyListener(answer: false))
            {
                tracker.Track();

                await Received(proxy);
            }
            Assert.Throws<InvalidOperationException>(() => tracker.DequeMeasurement());
        }

        [Fact]
        public void Track_ReturnsFalseAndEmptiesQueueWhenBuildingFails()
        {
            var tracker = new Tracker(General());
            tracker.AddMeasurement(new ThrowingMeasurement());
            tracker.AddMeasurement(new AppViewPageMeasurement("Main", "App", "1.0"));

            Assert.False(tracker.Track());

            Assert.Throws<InvalidOperationException>(() => tracker.DequeMeasurement());
        }

        [Fact]
        public void AddMeasurement_RefusesNullAndMeasurementAlreadyQueued()
        {
            var tracker = new Tracker(General());
            var page = new AppViewPageMeasurement("Main", "App", "1.0");

            Assert.True(tracker.AddMeasurement(page));
            Assert.False(tracker.AddMeasurement(page));
            Assert.False(tracker.AddMeasurement(null));

            Assert.Same(page, tracker.DequeMeasurement());
            Assert.Throws<InvalidOperationException>(() => tracker.DequeMeasurement());
        }

        [Fact]
        public void DequeMeasurement_OnEmptyQueue_Throws()
        {
            var tracker = new Tracker(General());

            Assert.Throws<InvalidOperationException>(() => tracker.DequeMeasurement());
        }

        // --- GeneralMeasurements ---

        [Theory]
        [InlineData("UA-1234")]
        [InlineData("UA-1234-5x")]
        [InlineData("xUA-1234-5")]
        [InlineData("UA-12a4-5")]
        public void GeneralMeasurements_RefusesMalformedTrackingId(string trackingId)
        {
            Assert.Throws<ArgumentException>(
                () => new GeneralMeasurements(trackingId, "1", @"SOFTWARE\AppTests\" + Guid.NewGuid()));
        }

        [Fact]
        public void GeneralMeasurements_TakesCidFromInstallKeyUnderLocalMachine()
        {
            var path = @"SOFTWARE\AppTests\" + Guid.NewGuid();
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(path))
                {
                    key.SetValue("InstallKey", "install-42");
                }

                var general = new GeneralMeasurements("UA-1234-5", "1", path);

                Assert.Equal("install-42", general.UserId);
                Assert.StartsWith("http://www.google-analytics.com/collect?v=1&tid=UA-1234-5&cid=install-42&ul=",
                    general.ToString());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(path, false);
            }
        }

        [Fact]
        public void GeneralMeasurements_MissingKey_GivesEmptyCid()
        {
            var general = General();

            Assert.Equal(string.Empty, general.UserId);
            Assert.Contains("&cid=&ul=", general.ToString());
        }

        // --- Measurement fragments ---

        [Theory]
        [InlineData(7u, "&t=event&an=App&av=1.2&ec=Cat&ea=Act&el=Lbl&ev=7")]
        [InlineData(0u, "&t=event&an=App&av=1.2&ec=Cat&ea=Act&el=Lbl")]
        public void EventMeasurement_Fragment_LeavesOutZeroValue(uint value, string expected)
        {
            var ev = new EventMeasurement("App", "Cat", "Act", "Lbl", "1.2", value);

            Assert.Equal(expected, ev.ToString());
        }

        [Theory]
        [InlineData(true, "&t=exception&an=App&av=1.2&exd=Boom&exf=1")]
        [InlineData(false, "&t=exception&an=App&av=1.2&exd=Boom&exf=0")]
        public void Exceptions_Fragment_MarksFatal(bool isFatal, string expected)
        {
            var ex = new Exceptions("Boom", isFatal, "App", "1.2");

            Assert.Equal(expected, ex.ToString());
        }

        [Fact]
        public void AppViewPageMeasurement_Fragment_EndsWithPage()
        {
            var page = new AppViewPageMeasurement("Main", "App", "1.0");

            Assert.Equal("&t=appview&an=App&av=1.0&cd=Main", page.ToString());
        }

        // --- Helpers ---

        private static async Task<string> Received(ProxyListener proxy)
        {
            var first = await Task.WhenAny(proxy.RequestLine, Task.Delay(Wait));
            Assert.True(first == proxy.RequestLine, "no request reached the listener");
            return await proxy.RequestLine;
        }

        private sealed class ThrowingMeasurement : IMeasurement
        {
            public override string ToString()
            {
                throw new InvalidOperationException("cannot build");
            }
        }

        /// <summary>
        /// Stands in for a web proxy on 127.0.0.1: takes one connection, gives back its request
        /// line, then answers 200 with an empty body or closes the connection without an answer.
        /// </summary>
        private sealed class ProxyListener : IDisposable
        {
            private readonly TcpListener _listener;
            private readonly IWebProxy _oldProxy;

            public Task<string> RequestLine { get; }

            public ProxyListener(bool answer)
            {
                _listener = new TcpListener(IPAddress.Loopback, 0);
                _listener.Start();
                var port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                _oldProxy = WebRequest.DefaultWebProxy;
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
                RequestLine = Serve(answer);
            }

            private async Task<string> Serve(bool answer)
            {
                using (var client = await _listener.AcceptTcpClientAsync())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var line = await reader.ReadLineAsync();
                    while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                    {
                    }
                    if (answer)
                    {
                        var reply = Encoding.ASCII.GetBytes(
                            "HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        await stream.WriteAsync(reply, 0, reply.Length);
                    }
                    return line;
                }
            }

            public void Dispose()
            {
                WebRequest.DefaultWebProxy = _oldProxy;
                _listener.Stop();
            }
        }
    }
}
