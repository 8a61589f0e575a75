/*
 * Tests DownloadService against a local HttpListener that answers a single request with either a
 * fixed body or a 404. Each download test waits up to 30 seconds for the completed callback and
 * then checks the result bytes, the error or the progress reports, while the last test checks the
 * argument guards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CyviNia.GamerGift.Wpf.Updater.Services;
using Xunit;

namespace CyviNia.GamerGift.Wpf.Updater.Tests
{
    public class DownloadServiceTests
    {
        private static HttpListener Serve(byte[] body, out Uri address)
        {
            // Port 0 lets the system pick a free port, and the TcpListener is stopped at once so
            // that HttpListener can take that port.
            var tcpListener = new TcpListener(IPAddress.Loopback, 0);
            tcpListener.Start();
            var port = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
            tcpListener.Stop();
            address = new Uri($"http://127.0.0.1:{port}/package.zip");

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves one request in the background: a null body gives a 404, and any other body is
            // sent whole with its length set.
            Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }

                // Closing the response ends it, which lets the client's download complete.
                context.Response.Close();
            });
            return listener;
        }

        private static DownloadDataCompletedEventArgs Download(byte[] body, Action<DownloadProgressChangedEventArgs> progress)
        {
            // Disposing the listener after the download stops it and frees the port.
            using (Serve(body, out var address))
            {
                var completed = new TaskCompletionSource<DownloadDataCompletedEventArgs>();
                // The completed callback feeds the task source, and SetResult would throw if that
                // callback ran twice.
                new DownloadService().Download(address, e => completed.SetResult(e), progress);
                // Wait returns false after 30 seconds without completion, which fails the test
                // instead of hanging it.
                Assert.True(completed.Task.Wait(TimeSpan.FromSeconds(30)));
                return completed.Task.Result;
            }
        }

        [Fact]
        public void DownloadReturnsServedBytesAndReportsProgress()
        {
            var body = new byte[100000];
            // Seeding with 1 means every run serves the same 100000 bytes.
            new Random(1).NextBytes(body);
            var progressCalled = false;

            var result = Download(body, e => progressCalled = true);

            Assert.Null(result.Error);
            Assert.Equal(body, result.Result);
            Assert.True(progressCalled);
        }

        [Fact]
        public void DownloadReportsMissingFileAsError()
        {
            // The 404 is expected to arrive as a WebException in the event args rather than be
            // thrown, and a null progress callback is accepted.
            var result = Download(null, null);

            Assert.IsType<WebException>(result.Error);
        }

        [Fact]
        public void DownloadRejectsNullAddressOrCompletedCallback()
        {
            var service = new DownloadService();

            // A null address and a null completed callback must each throw ArgumentNullException
            // from the call itself.
            Assert.Throws<ArgumentNullException>(() => service.Download(null, e => { }, null));
            Assert.Throws<ArgumentNullException>(() => service.Download(new Uri("http://127.0.0.1/"), null, null));
        }
    }
}
