/*
 * Holds the state shared by both channel kinds: the socket, a lock object, the opened and exit
 * events, a log file per class, and settings such as Timeout, MaxRetries and NoDelay. CreateSocket
 * turns an address string into an IPv4 endpoint. Close sets the exit event before shutting down
 * the socket and closing the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Keysight.IINA.CommFabric.Logging;

namespace Keysight.IINA.CommFabric.Transport
{
  public abstract class AbstractSocket
  {
    protected System.Net.Sockets.Socket mSocket;
    private bool mNoDelay;
    protected readonly ILogger mLogger;
    protected readonly object mResource = new object();
    protected readonly ManualResetEvent mIsOpened = new ManualResetEvent(false);
    protected readonly ManualResetEvent mExitRequest = new ManualResetEvent(false);
    /// <summary>
    /// Largest accepted frame body, 16 * 1024 * 1024 = 16,777,216 bytes; the channels reject any
    /// length prefix above this.
    /// </summary>
    protected const int MaxMessageSize = 16 * 1024 * 1024;

    protected abstract string LogFileName { get; }

    protected AbstractSocket()
    {
      Timeout = 1000;
      NoDelay = true;
      // SetupLogging reads the abstract LogFileName from inside the constructor. This works
      // because C# runs the derived class's property initializers before the base constructor.
      mLogger = new SimpleLogger(SetupLogging());
    }

    private StreamWriter SetupLogging()
    {
      if (!Directory.Exists(Path.GetDirectoryName(LogFileName)))
        Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
      // Opened for append with ReadWrite sharing, so other handles may open the same file at the
      // same time.
      return new StreamWriter(File.Open(LogFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
    }

    /// <summary>
    /// In milliseconds; RequestChannel uses it as the send wait and as the delay between retries.
    /// </summary>
    public int Timeout { get; set; }

    public int MaxRetries { get; set; }

    public string Address { get; set; }

    public int Port { get; set; }

    public string Destination
    {
      get { return string.Format("{0}:{1}", Address, Port); }
    }

    public bool NoDelay
    {
      get { return mNoDelay; }
      set
      {
        mNoDelay = value;
        // Also applied to a socket that already exists; before any socket is made, only the field
        // changes.
        mSocket?.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Tcp,
          System.Net.Sockets.SocketOptionName.NoDelay, value);
      }
    }

    public virtual void Close()
    {
      lock (mResource)
      {
        // Set first so threads waiting on the exit event are released before the socket is shut
        // down.
        mExitRequest.Set();
        if (mSocket != null && mSocket.Connected)
        {
          mSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
          mSocket.Close();
        }

        mLogger.Flush();
        mLogger.Close();
      }
    }

    protected System.Net.Sockets.Socket CreateSocket(string address, int port,
      out System.Net.IPEndPoint endPoint)
    {
      IPAddress userIpAddress;
      Address = address;
      Port = port;

      IPAddress ip = null;
      IPAddress.TryParse(address, out userIpAddress);
      try
      {
        // A literal IP that appears in the DNS result is kept; otherwise the first IPv4 entry is
        // used. If the lookup throws, the literal IP becomes the fallback.
        IPHostEntry entry = Dns.GetHostEntry(Address);
        if (userIpAddress != null)
          ip = entry.AddressList.FirstOrDefault(x => x.Equals(userIpAddress));

        if (ip == null)
        {
          foreach (IPAddress entryAddress in entry.AddressList)
          {
            if (entryAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
              ip = entryAddress;
              break;
            }
          }
        }
      }
      catch (System.Net.Sockets.SocketException ex)
      {
        mLogger.WriteLine("SocketException for address " + address + ": " + ex.Message, "AbstractSocket");
        if (userIpAddress != null)
          ip = userIpAddress;
      }

      if (ip == null)
      {
        try
        {
          string[] addressParts = Address.Split(".:".ToCharArray());
          byte[] bytes = new byte[4];
          for (int index = 0; index < 4; ++index)
            bytes[index] = byte.Parse(addressParts[index]);
          ip = new IPAddress(bytes);
        }
        catch
        {
          throw new IOException(
            "Could not find an 'AddressFamily.InterNetwork' instance or create an IPAddress");
        }
      }
      
      endPoint = new IPEndPoint(ip, Port);
      // The socket is always an IPv4 TCP stream, and it is neither bound nor connected here.
      return new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
        System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
    }
  }
}
