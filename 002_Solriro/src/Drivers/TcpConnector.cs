/*
 * Sends ASCII text commands to a device over TCP and collects each reply. Open connects to the
 * device's Ethernet address and first port, and Close drops the stream so Open can run again.
 * SendCommand runs the exchange on a new thread, while BlockSendCommand runs it on the caller's
 * thread. Both append NewLine, write the command, then read until the text holds NewLine and no
 * more bytes are waiting. The reply and the status go into volatile fields that GetResponse and
 * GetResponseStatus read, and ResponseReceivedEvent fires on the exchange's thread once it ends,
 * whether it succeeded or not.
 */
using System.Net.Sockets;
using System;
using Solriro.Devices;
using System.Threading;
using System.Text;
using System.IO;

namespace Solriro.Drivers
{
    public class TcpConnector
    {
        public enum ResponseStatus
        {
            /// <summary>
            /// ReadTimeout also marks a failed write or a closed connection, and Recieving marks an
            /// exchange in progress.
            /// </summary>
            Recieved, ReadTimeout, Recieving
        }
        /// <summary>
        /// レスポンス結果が変化した時に起動される。
        /// </summary>
        public event EventHandler ResponseReceivedEvent;

        volatile NetworkStream networkStream = null;
        private TcpClient tcp;
        public string NewLine { get; set; }
        volatile private string response = string.Empty;

        volatile private ResponseStatus responseStatus = ResponseStatus.Recieving;

        public TcpConnector()
        {
            // A carriage return is the default terminator, both appended to commands and expected
            // in replies.
            NewLine = "\r";
        }

        ~TcpConnector()
        {
            if (networkStream != null)
            {
                networkStream.Close();
            }

        }

        /// <summary>
        /// 排他制御付接続
        /// </summary>
        /// <param name="dev"></param>
        public bool Open(Device dev)
        {
            // If a stream is already held, this returns false without reconnecting, so Close must
            // run first.
            if (networkStream != null)
            {
                return false;
            }
            try
            {
                tcp = new TcpClient(dev.ConnectionInfo.Ethernet.IpAddress, (int)dev.ConnectionInfo.Ethernet.Port1);
                networkStream = tcp.GetStream();
            }
            catch (System.Exception)
            {
                // Any connection failure returns false and leaves networkStream null.
                return false; 
            }
            return true;
        }

        public void Close()
        {
            if (networkStream != null)
            {
                networkStream.Close();
                networkStream = null;
            }
        }

        public void SendCommand(string command)
        {
            // Returns at once, so the outcome comes through the event or GetResponseStatus.
            Thread th = new Thread(new ParameterizedThreadStart(DoSendCommand));
            th.Start(command);
        }

        public void BlockSendCommand(string command)
        {
            DoSendCommand(command);
        }

        public string GetResponse()
        {
            return response;
        }

        public ResponseStatus GetResponseStatus()
        {
            return responseStatus;
        }

        protected virtual void OnResponseReceivedEvent(EventArgs e)
        {
            if (ResponseReceivedEvent != null)
                ResponseReceivedEvent(this, e);
        }

        private void DoSendCommand(Object command)
        {
            string cmd = (string)command;
            cmd += NewLine;
            responseStatus = ResponseStatus.Recieving;
            try
            {
                networkStream.Write(Encoding.ASCII.GetBytes(cmd), 0, Encoding.ASCII.GetBytes(cmd).Length);

                // Each Read below waits at most 1000 ms, so a reply that stalls ends as
                // ReadTimeout.
                networkStream.ReadTimeout = 1000;
            }
            catch (Exception)
            {
                responseStatus = ResponseStatus.ReadTimeout;
                response = string.Empty;
                // レスポンス変化を通知。
                OnResponseReceivedEvent(EventArgs.Empty);
                return;
            }

            MemoryStream memoryStream = new MemoryStream();

            Byte[] recieveBuff = new Byte[256];
            Int32 recievedLength = 0;
            do
            {
                try
                {
                    recievedLength = networkStream.Read(recieveBuff, 0, recieveBuff.Length);
                }
                catch (IOException)
                {
                    responseStatus = ResponseStatus.ReadTimeout;
                    response = string.Empty;
                    // レスポンス変化を通知。
                    OnResponseReceivedEvent(EventArgs.Empty);
                    return;
                }
                // Read returning 0 means the peer closed the connection.
                if (recievedLength == 0)
                {
                    System.Console.WriteLine("サーバーが切断しました。");
                    responseStatus = ResponseStatus.ReadTimeout;
                    response = string.Empty;
                    // レスポンス変化を通知。
                    OnResponseReceivedEvent(EventArgs.Empty);
                    return;
                }
                memoryStream.Write(recieveBuff, 0, recievedLength);
                // 改行を受け取るまでは応答の途中
            } while (networkStream.DataAvailable || !Encoding.ASCII.GetString(memoryStream.ToArray()).Contains(NewLine));

            // The stored response keeps its trailing NewLine.
            response = Encoding.ASCII.GetString(memoryStream.ToArray());

            responseStatus = ResponseStatus.Recieved;

            // レスポンス変化を通知。
            OnResponseReceivedEvent(EventArgs.Empty);


            memoryStream.Close();
        }
    }
}
