/*
 * Runs a TCP server that accepts clients in a loop and serves each one on its own task. Every
 * chunk read from a client goes to the ICommandAnalyzer, and any non-empty reply is written back
 * on the same stream. Events report connections, received chunks, sent replies and disconnects,
 * and exceptions thrown by event handlers are swallowed so a subscriber cannot stop accepting or
 * serving. One cancellation token stops both the listener and the per-client loops.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Net.Sockets {
    public class AsynchronousTcpListener {
        public delegate void ConnectedEventHandler(object sender, ConnectedEventArgs e);
        public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);
        public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
        public delegate void DataSendEventHandler(object sender, DataSendEventArgs e);

        public event AsynchronousTcpListener.ConnectedEventHandler OnConnected;
        public event AsynchronousTcpListener.DisconnectedEventHandler OnDisconnected;
        public event AsynchronousTcpListener.DataReceivedEventHandler OnDataReceived;
        public event AsynchronousTcpListener.DataSendEventHandler OnDataSend;

        /// <summary>
        /// Starts as the wildcard endpoint with port 0 and is replaced by the bound local endpoint
        /// once listening begins.
        /// </summary>
        public IPEndPoint EndPoint { get; private set; } = new IPEndPoint(IPAddress.Parse("0.0.0.0"), 0);
        
        private readonly ICommandAnalyzer _commandAnalyzer;
        /// <summary>
        /// Size of the reusable read buffer, which is the largest request one read pass can return;
        /// the default is 1000 bytes.
        /// </summary>
        private readonly int _bufferSize;

        public AsynchronousTcpListener(ICommandAnalyzer commandAnalyzer, int bufferSize = 1000) {
            this._commandAnalyzer = commandAnalyzer ?? throw new ArgumentNullException(nameof(commandAnalyzer));
            this._bufferSize = bufferSize;
        }

        public Task StartListeningAsync(IPAddress address) {
            return StartListeningAsync(address, CancellationToken.None);
        }

        public Task StartListeningAsync(IPAddress address, CancellationToken token) {
            return StartListeningAsync(new IPEndPoint(address, 0), token);
        }

        public Task StartListeningAsync(IPEndPoint endPoint) {
            return StartListeningAsync(endPoint, CancellationToken.None);
        }

        public Task StartListeningAsync(IPEndPoint endPoint, CancellationToken token) {
            this.EndPoint = endPoint ?? throw new ArgumentNullException(nameof(endPoint));
            var listner = new TcpListener(this.EndPoint);
            listner.Start();
            // Reassigned after Start so EndPoint holds the port actually bound. For example, a
            // requested port 0 becomes the port the system assigned.
            this.EndPoint = (IPEndPoint)listner.LocalEndpoint;
            // On cancellation the listener is stopped, which makes the pending accept throw and
            // ends the loop below.
            token.Register(() => {
                try {
                    listner.Stop();
                }
                catch (ObjectDisposedException) {
                }
            });
            return Task.Run(async () => {
                while (true) {
                    TcpClient client = null;
                    try {
                        client = await listner.AcceptTcpClientAsync().ConfigureAwait(false);
                    }
                    catch (ObjectDisposedException) {
                        break;
                    }
                    catch (SocketException) {
                        break;
                    }
                    try {
                        OnConnected?.Invoke(this, new ConnectedEventArgs(client.Client.RemoteEndPoint));
					}catch { }
                    // Each client is served without being awaited, so the accept loop can take the
                    // next connection at once.
                    Task.Run(() => this.ReceiveAndSendAsync(client, token), token);
                }
            }, token);
        }

        private async Task ReceiveAndSendAsync(TcpClient client, CancellationToken token) {
            try {
                var buff = new byte[this._bufferSize];
                using (var stream = client.GetStream()) {
                    while (true) {
                        // Cancellation is checked between the read, the analysis and the write, so
                        // a cancelled token stops the client loop at the next step.
                        token.ThrowIfCancellationRequested();
                        byte[] request = await this.ReadAsync(client, stream, buff, token).ConfigureAwait(false);
                        try {
                            OnDataReceived?.Invoke(this, new DataReceivedEventArgs(client.Client.RemoteEndPoint, request));
						}catch{ }
                        token.ThrowIfCancellationRequested();
                        byte[] response = this._commandAnalyzer.MakeResponses(client.Client.RemoteEndPoint, request);
                        token.ThrowIfCancellationRequested();
                        // An empty reply means nothing is written and OnDataSend is not raised;
                        // the loop goes back to reading.
                        if (response.Length > 0) {
                            await stream.WriteAsync(response, 0, response.Length, token).ConfigureAwait(false);
                            try {
                                OnDataSend?.Invoke(this, new DataSendEventArgs(client.Client.RemoteEndPoint, response));
							}catch { }
                        }
                    }
                }
            }
            catch (ZeroByteDataReceivedException) {
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// Reads one request into buff and keeps reading only while more data is already waiting.
        /// With a 1000-byte buffer, a first read of 300 bytes with data still waiting leaves rest
        /// at 700; a second read of 200 with nothing waiting breaks the loop and returns 500 bytes.
        /// Reading also stops once the buffer is full, so a longer message arrives over several
        /// calls.
        /// </summary>
        private async Task<byte[]> ReadAsync(TcpClient client, NetworkStream stream, byte[] buff, CancellationToken token) {
            int offset = 0;
            int rest = buff.Length;
            while (rest > 0) {
                int read = await stream.ReadAsync(buff, offset, rest, token).ConfigureAwait(false);
                offset += read;
                token.ThrowIfCancellationRequested();
                // Zero bytes means the peer closed the connection. OnDisconnected is raised, and
                // the exception unwinds to ReceiveAndSendAsync, which treats it as a normal end.
                if (read == 0) {
                    try {
                        OnDisconnected?.Invoke(this, new DisconnectedEventArgs(client.Client.RemoteEndPoint));
                    }catch (Exception) { }
                    throw new ZeroByteDataReceivedException();
                }
                if (stream.DataAvailable) {
                    rest -= read;
                    continue;
                }
                break;
            }
            // Returns a copy of the filled part, so reusing buff on the next call does not alter
            // earlier requests.
            return buff.Take(offset).ToArray();
        }

        [Serializable]
        public class ZeroByteDataReceivedException : ApplicationException {
            public ZeroByteDataReceivedException() { }
            public ZeroByteDataReceivedException(string message) : base(message) { }
            public ZeroByteDataReceivedException(string message, Exception innerException) : base(message, innerException) { }
            protected ZeroByteDataReceivedException(
              SerializationInfo info,
              StreamingContext context) : base(info, context) { }
        }

        public class ConnectedEventArgs : EventArgs {
            public EndPoint RemoteEndPoint { get; private set; }

            public ConnectedEventArgs(EndPoint remoteEndPoint) {
                this.RemoteEndPoint = remoteEndPoint;
            }
        }

        public class DisconnectedEventArgs : EventArgs {
            public EndPoint RemoteEndPoint { get; private set; }
            public bool ErrorOccurred { get; private set; }
            public Exception Exception { get; private set; }

            public DisconnectedEventArgs(EndPoint remoteEndPoint) : this(remoteEndPoint, null) {

            }

            /// <summary>
            /// ErrorOccurred depends only on whether an exception was supplied. The one-argument
            /// constructor, used for a zero-byte read, reports no error.
            /// </summary>
            public DisconnectedEventArgs(EndPoint remoteEndPoint, Exception exception) {
                this.RemoteEndPoint = remoteEndPoint;
                this.Exception = exception;
                this.ErrorOccurred = exception != null;
            }
        }

        public class DataReceivedEventArgs : EventArgs {
            public EndPoint RemoteEndPoint { get; private set; }
            public byte[] Packet { get; private set; }

            public DataReceivedEventArgs(EndPoint remoteEndPoint, byte[] packet) {
                this.RemoteEndPoint = remoteEndPoint;
                this.Packet = packet;
            }
        }

        public class DataSendEventArgs : EventArgs {
            public EndPoint RemoteEndPoint { get; private set; }
            public byte[] Packet { get; private set; }

            public DataSendEventArgs(EndPoint remoteEndPoint, byte[] packet) {
                this.RemoteEndPoint = remoteEndPoint;
                this.Packet = packet;
            }
        }
    }
}
