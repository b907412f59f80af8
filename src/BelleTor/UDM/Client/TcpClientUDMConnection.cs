/*
 * Wraps one TCP connection to the UDM server that carries text lines. sendMessage writes a message
 * as UTF-8 followed by the single byte in nl, and receiveMessage reads bytes up to a carriage
 * return into a fixed-size buffer and decodes them as UTF-8. The constructor connects at once, and
 * reconnect opens a new connection to the same server and port. Any send or receive failure other
 * than a read timeout sets the disconnected flag and surfaces as a UDMConnectionException. While
 * the flag is set, sendMessage does nothing and receiveMessage returns false.
 */
using System;
using System.Net.Sockets;
using System.Text;

using log4net;

namespace BelleTor.UDM.Client
{

    #region TcpClientUDMConnection

    internal class TcpClientUDMConnection : Contract.IUDMConnection, IDisposable
    {
        #region logger

        private static readonly ILog log = LogManager.GetLogger(typeof(TcpClientUDMConnection));

        #endregion

        #region TCP client interface implementation

        /// <summary>
        /// inputBufferSize bounds the bytes kept per received line, and a longer line is truncated
        /// by receiveMessage. Throws UDMConnectionException when the connection cannot be made.
        /// </summary>
        internal TcpClientUDMConnection(String server, int port, int inputBufferSize)
        {
            inputBuffer = new byte[inputBufferSize];
            this.server = server;
            this.port = port;
            connect(server, port);
        }

        private void connect(String server, int port)
        {
            try
            {
                // Connects synchronously. The flag is cleared only after the stream is obtained,
                // so a failed connect leaves the flag as it was.
                tcpClient = new TcpClient(server, port);
                networkStream = tcpClient.GetStream();
                disconnected = false;

                // The stream capability checks run only when warnings are logged; a missing
                // capability is logged but does not stop the connection.
                if (log.IsWarnEnabled)
                {
                    if (!networkStream.CanRead)
                    {
                        log.ErrorFormat("network stream for server '{0}', port '{1}' can not be read",
                                                        server, port);
                    }
                    if (!networkStream.CanWrite)
                    {
                        log.ErrorFormat("network stream for server '{0}', port '{1}' can not be written",
                                                        server, port);
                    }
                    if (!networkStream.CanTimeout)
                    {
                        log.WarnFormat("network stream for server '{0}', port '{1}' does not support timeouts; this may cause problems on turn down",
                                                        server, port);
                    }
                }

            }
            catch (Exception e)
            {
                String msg = String.Format(
                    "establishing TCP connection to address {0}:{1}' failed",
                    server, port);

                log.Error(msg);
                log.Error("exception thrown:", e);
                // Every connect failure, such as an unresolvable host or a refused connection,
                // reaches callers as UDMConnectionException with the original as inner exception.
                throw new Contract.UDMConnectionException(msg, e);
            }
        }

        public void sendMessage(String message)
        {
            // A send on a connection known to be down is dropped silently, without an exception.
            if (disconnected)
            {
                return;
            }

            try
            {
                Byte[] dataOut = Encoding.UTF8.GetBytes(message);
                // The message and its terminator are two separate writes; if the second fails, the
                // server may already hold the message bytes without a line end.
                networkStream.Write(dataOut, 0, dataOut.Length);
                networkStream.Write(nl, 0, nl.Length);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("message '{0}' has been sent to UDM server",
                                                    message);
                }
            }
            catch (ObjectDisposedException ode)
            {
                String msg = String.Format(
                    "message '{0}' could not be sent properly since " +
                    "socket connection has been closed unexpectedly",
                    message);
                        log.Warn(msg);
                        log.Warn("exception thrown:", ode);
                // Each failure branch marks the connection down before rethrowing, so later sends
                // are dropped and Disconnected reports true until a reconnect succeeds.
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, ode);
            }
            catch (System.IO.IOException ioe)
            {
                String msg = String.Format(
                    "message '{0}' could not be sent properly due to an IO exception",
                    message);
                log.WarnFormat(msg);
                log.Warn("IO exception thrown", ioe);
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, ioe);
            }
            catch (Exception e)
            {
                String msg = String.Format(
                    "message '{0}' could not be sent properly due to an exception",
                    message);
                log.WarnFormat(msg);
                log.Warn("exception thrown", e);
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, e);
            }
        }

        /// <summary>
        /// Returns true with the line when a line ends, or when the stream ends after some bytes
        /// were read. Returns false with null or a partial line on a read timeout. Throws
        /// UDMConnectionException on end of stream with no bytes, or on any other error. timeout is
        /// the stream's ReadTimeout in milliseconds.
        /// </summary>
        public bool receiveMessage(out String message, int timeout)
        {
            if (disconnected)
            {
                                message = String.Empty;
                return false;
            }

            int inputBufferFill = 0;
            bool truncated = false;

            try
            {
                // ReadTimeout and blocking mode are set on every call so that each call uses its
                // own timeout.
                networkStream.ReadTimeout = timeout;
                tcpClient.Client.Blocking = true;
                int read = -1;
                while (true)
                {
                    // Reads one byte at a time so that nothing past the line end is consumed.
                    read = networkStream.ReadByte();
                    if (read < 0) break;
                    if (read == '\r')
                    {
                        // The byte after a carriage return is read and dropped without a check, so
                        // a line must end with two bytes, carriage return first.
                        networkStream.ReadByte();
                        break;
                    }
                    // Bytes beyond the buffer are still read up to the line end but not kept, so
                    // the next call starts at the next line. For example, with a 4-byte buffer,
                    // 'ABCDEF' plus the line end yields 'ABCD' and an error log.
                    if (inputBufferFill < inputBuffer.Length)
                    {
                        inputBuffer[inputBufferFill++] = (byte)read;
                    }
                    else
                    {
                        truncated = true;
                    }
                }

                if (truncated)
                {
                    log.ErrorFormat(
                        "message exceeds input buffer size of {0} bytes and has been truncated",
                        inputBuffer.Length);
                }

                // End of stream before any byte becomes an IOException without an inner socket
                // error, so the IOException handler below marks the connection down and throws
                // UDMConnectionException. If some bytes were read first, they are returned as the
                // message.
                if (read < 0 && inputBufferFill == 0)
                {
                    message = null;
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat(
                          "end of socket stream detected, thow IO exception",
                          timeout);
                    }
                    throw new System.IO.IOException("end of stream encountered");
                }

                message = Encoding.UTF8.GetString(inputBuffer, 0, inputBufferFill);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat( // verbose log
                                                    "message '{0}' has been received from UDM server",
                                                    message);
                }

                // Encoding.GetString does not return null, so this path returns true.
                return message != null;
            }
            catch (ObjectDisposedException ode)
            {
                String msg =
                   "message may be truncated and not complete since" +
                   " socket connection has been closed unexpectedly";
                log.Error(msg);
                log.Error("exception thrown: ", ode);
                message = null;
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, ode);
            }
            catch (System.IO.IOException ioe)
            {
                if (ioe.InnerException is SocketException)
                {
                    SocketException se = ioe.InnerException as SocketException;
                    // A timeout is not treated as a failure: the connection stays up and false is
                    // returned. Bytes of a partly read line are handed back here and are gone from
                    // the stream, so the next call does not join them to the rest of that line.
                    if (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock)
                    {
                        if (inputBufferFill > 0)
                        {
                            message = Encoding.UTF8.GetString(inputBuffer, 0, inputBufferFill);

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat(
                                       "reading from socket timedout;" +
                                       " but partial message '{0}' w/o NL received from UDM server",
                                       message);
                            }
                        }
                        else
                        {
                            message = null;
                        }

                        return false;
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.ErrorFormat(
                          "IO exception is a socket exception with error code {0}",
                          se.ErrorCode);
                    }
                }

                String msg = "IO exception on socket connection happened";
                log.Error(msg);
                log.Error("exception thrown: ", ioe);
                message = null;
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, ioe);
            }
            catch (Exception e)
            {
                String msg = "exception happened";
                log.Error(msg);
                log.Error("exception thrown: ", e);
                message = null;
                disconnected = true;
                throw new Contract.UDMConnectionException(msg, e);
            }
        }

        public bool Disconnected
        {
            get { return disconnected; }
        }

        public void reconnect()
        {
            connect(server, port);
        }

        /// <summary>
        /// Closes the underlying socket and then the client; the disconnected flag is left
        /// unchanged.
        /// </summary>
        public void Dispose()
        {
            tcpClient.Client.Close();
            tcpClient.Close();
        }

        #endregion

        #region state 

        private readonly Byte[] inputBuffer;
        /// <summary>
        /// Volatile so that a change made on one thread is seen by readers on other threads; it
        /// starts true until connect succeeds.
        /// </summary>
        private volatile bool disconnected = true;
        private readonly string server;
        private readonly int port;
        private static Byte[] nl = { 0x0A };
        private TcpClient tcpClient;
        private NetworkStream networkStream;

        #endregion
    }

    #endregion

}
