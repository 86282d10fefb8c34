/*
 * Sends UDP broadcasts from a chosen local IPv4 address and stores incoming datagrams in a list.
 * Open binds the client and sets the broadcast target to the same port number. Receive takes only
 * the datagrams already queued, and the list keeps growing until Clear.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
namespace Solriro.Drivers
{
    class UdpConnector
    {
        UdpClient client;
        IPEndPoint remoteEp;
        List<byte[]> receiveData = new List<byte[]>();

        public UdpConnector()
        {
            
        }

        public List<byte[]> RecivedData
        {
            get { return receiveData; }
        }

        public bool Open(int port, string localIp)
        {
            IPAddress ipa = new IPAddress(0);
            // Returns false for text that is not an IP address.
            if (IPAddress.TryParse(localIp, out ipa) == false)
                return false;

            // Loopback addresses and any non-IPv4 address such as IPv6 are refused.
            if( IPAddress.IsLoopback(ipa) ||  
                (ipa.AddressFamily != AddressFamily.InterNetwork)
                )
                return false;

            try
            {
                client = new UdpClient(new IPEndPoint(ipa, port));

                if(client == null || client.Client == null)
                    return false;
                client.Client.EnableBroadcast = true;
                remoteEp = new IPEndPoint(IPAddress.Broadcast, port);

            }
            catch
            {
                return false;
            }
            return true;
        }
        public void Broadcast(byte[] command)
        {
            //送信する文字列
            try
            {                
                // Send errors are ignored, so the caller gets no sign of failure.
                client.Send(command, command.Length, remoteEp);
            }
            catch
            {
                
            }
        }

        public void Receive()
        {
            // Reads only datagrams already waiting, so Receive returns at once when none have
            // arrived.
            while (client.Available > 0)
            {
                IPEndPoint ip = null;
                //受信時にブロック
                byte[] recive = client.Receive(ref ip);

                receiveData.Add(recive);
            }
        }

        public void Clear()
        {
            receiveData.Clear();
        }

        public void Close()
        {
            if (client != null)
                client.Close();
        }
    }
}
