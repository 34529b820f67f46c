/*
 * Turns on TCP keep-alive for a client's socket and sets its timing through a socket IO control
 * call.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Galvolix.CommonUtilities.Net.Sockets {
    public static class TcpClientEx {
        public static void SetKeepAlive(this TcpClient tcpClient, int time) {
            tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            // Three 4-byte fields: the enabled flag 1, the idle time in milliseconds before the
            // first probe, and a probe interval of 1000 ms.
            byte[] keepAlive = new byte[12];
            BitConverter.GetBytes(1).CopyTo(keepAlive, 0);
            BitConverter.GetBytes(time).CopyTo(keepAlive, 4);
            BitConverter.GetBytes(1000).CopyTo(keepAlive, 8);
            tcpClient.Client.IOControl(-1744830460, keepAlive, null); //SIO_KEEPALIVE_VALS
        }
    }
}
