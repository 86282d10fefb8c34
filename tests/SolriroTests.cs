/*
 * Tests cover three areas: looking up catalog products from device ids, exchanging lines with a
 * TcpConnector over a loopback TcpListener, and saving and loading mock devices. Each TCP test
 * gives the connector a Device whose Ethernet options point at the listener's port. The mock test
 * changes the static DeviceMockManager.MockPath and puts it back afterwards, so other tests see
 * the original path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Solriro.Devices;
using Solriro.Drivers;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// 002_Solriro (機器カタログ、TCP 接続、モックデバイス) のテスト
    /// </summary>
    public class SolriroTests
    {
        [Fact]
        public void Device_LooksUpProductFromUnitsXml()
        {
            // The name argument does not decide the product: wd passes an empty name and is still
            // expected to resolve to a product name, so the lookup goes through the DeviceId.
            var usb = new Device(new DeviceId(new byte[] { 0x04, 0x02, 0, 0, 0, 0, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36 }),
                null, "SF-4D", new ConnectionInfo(), "x.xx", "PASSWORD", null, null);
            var wd = new Device(new DeviceId((ushort)0x38, "00:11:22:33:44:55"),
                null, "", new ConnectionInfo(), "1.00", "PASSWORD", null, null);

            Assert.Equal("SF-4D", usb.Product.Name);
            Assert.Equal("iQWAVE-M", wd.Product.Name);
            Assert.True(ProductManager.ContainsUid(0x0401));
            // An unknown uid gives null rather than an exception.
            Assert.Null(ProductManager.GetProductFrom(0x7777));
        }

        [Fact]
        public async Task TcpConnector_SendsLineAndReadsReply_ThenReopens()
        {
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint, so
            // tests do not collide on a fixed port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // The peer runs on a background task because AcceptTcpClient blocks until the
                // connector connects.
                Task<string> peer = Task.Run(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream s = client.GetStream();
                        s.ReadTimeout = 5000;
                        var line = new StringBuilder();
                        int b;
                        // Reading stops at '\r' or at end of stream (-1). The '\r' is not
                        // appended, which is why the peer returns "RD 01" without a terminator.
                        while ((b = s.ReadByte()) >= 0 && b != '\r')
                        {
                            line.Append((char)b);
                        }
                        // 応答は2つのセグメントに分かれて届く
                        byte[] reply = Encoding.ASCII.GetBytes("OK " + line);
                        s.Write(reply, 0, reply.Length);
                        // The 200 ms pause splits the reply into two writes. The connector must
                        // keep reading until the trailing '\r' rather than return the first
                        // segment, so the expected response is "OK RD 01\r".
                        Task.Delay(200).Wait();
                        s.Write(Encoding.ASCII.GetBytes("\r"), 0, 1);
                        return line.ToString();
                    }
                });
                var conn = new ConnectionInfo { Type = ConnectionInfo.Types.Ether, Ethernet = new EthernetOptions { IpAddress = "127.0.0.1", Port1 = (ushort)port } };
                var dev = new Device(new DeviceId((ushort)0x38, "00:11:22:33:44:55"), null, "WD", conn, "1.00", "PASSWORD", null, null);
                var tcp = new TcpConnector();

                Assert.True(tcp.Open(dev));
                tcp.BlockSendCommand("RD 01");

                // Racing the peer against a 5 s delay makes a hung peer fail the assertion instead
                // of blocking the test forever.
                Assert.Same(peer, await Task.WhenAny(peer, Task.Delay(5000)));
                Assert.Equal("RD 01", await peer);
                Assert.Equal(TcpConnector.ResponseStatus.Recieved, tcp.GetResponseStatus());
                Assert.Equal("OK RD 01\r", tcp.GetResponse());

                tcp.Close();
                // The second Open succeeds without a second Accept because the OS completes the
                // handshake and queues the connection in the listener backlog.
                Assert.True(tcp.Open(dev));
                tcp.Close();

                // 切断後の送信は例外にせず、タイムアウトとして通知する
                tcp.BlockSendCommand("RD 01");
                Assert.Equal(TcpConnector.ResponseStatus.ReadTimeout, tcp.GetResponseStatus());
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void TcpConnector_PeerSilent_ReportsReadTimeout()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                var conn = new ConnectionInfo { Type = ConnectionInfo.Types.Ether, Ethernet = new EthernetOptions { IpAddress = "127.0.0.1", Port1 = (ushort)port } };
                var dev = new Device(new DeviceId((ushort)0x38, "00:11:22:33:44:55"), null, "WD", conn, "1.00", "PASSWORD", null, null);
                var tcp = new TcpConnector();

                // The listener never accepts or replies, but Open still succeeds through the
                // backlog. The read therefore times out and the response is empty.
                Assert.True(tcp.Open(dev));
                tcp.BlockSendCommand("RD 01");

                Assert.Equal(TcpConnector.ResponseStatus.ReadTimeout, tcp.GetResponseStatus());
                Assert.Equal(string.Empty, tcp.GetResponse());
                tcp.Close();
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void DeviceMockManager_SavesAndLoadsMocks_SkippingBrokenFiles()
        {
            // The GUID "N" format gives 32 hex digits without hyphens, so each run gets its own
            // directory.
            string dir = Path.Combine(Path.GetTempPath(), "sf4d-mocks-" + Guid.NewGuid().ToString("N"));
            string saved = DeviceMockManager.MockPath;
            try
            {
                DeviceMockManager.MockPath = dir;
                // Two extra files that are not valid devices are added next to the created mocks.
                // Assert.Single then shows that LoadMocks skips them and keeps only the real mock.
                DeviceMockManager.CreateMockDevs();
                File.WriteAllText(Path.Combine(dir, "broken.bin"), "not a device");
                File.WriteAllText(Path.Combine(dir, "x.bin"), "x");

                DeviceMockManager.LoadMocks();

                Device mock = Assert.Single(DeviceMockManager.GetMockDevices());
                Assert.Equal("My SF-C20", mock.Name);
                Assert.Equal("COM1", mock.ConnectionInfo.VirtualComName);
                Assert.Equal("SF-C20", mock.Product.Name);
                Assert.Equal("04010000000048454C4C4F21", mock.DeviceId.CodeString);
            }
            finally
            {
                DeviceMockManager.MockPath = saved;
                // The directory is deleted only if it exists, since setup may have failed before
                // creating it. The recursive delete also removes the written files.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
