/*
 * Client-side base channel: Start records the target and launches a background thread running the
 * subclass's RunLoop, while the TCP connection itself is made only on demand by GetSocket.
 * GetSocket reuses the shared socket while it is connected and otherwise connects a new one to
 * Destination. Close signals exit, shuts the socket down and joins the run-loop thread for up to
 * 1000 ms.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Keysight.IINA.CommFabric.Transport
{
  public abstract class AbstractRequestChannel : AbstractSocket, IConnection
  {
    private Thread mRequestThread;

    protected override string LogFileName { get; } = System.IO.Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Keysight", "S9100A", "Logs", "CommFabric-RequestChannel.log");

    protected abstract void RunLoop();

    public void Start()
    {
      mLogger.WriteLine("Socket", string.Format("Opening the socket to {0}:{1}", Address, Port));
      Open(Address, Port);
    }

    public void Stop()
    {
      Close();
    }

    protected virtual void Open(string address, int port)
    {
      Address = address;
      Port = port;
      mRequestThread = new Thread(RunLoop)
      {
        IsBackground = true,
        Name = string.Format("RunLoop:{0}", port)
      };
      // Cleared so an exit left by an earlier Close does not stop the new loop; Open then waits up
      // to 5000 ms for RunLoop to set mIsOpened.
      mExitRequest.Reset();
      mRequestThread.Start();
      mIsOpened.WaitOne(5000);
    }

    public override void Close()
    {
      lock (mResource)
      {
        base.Close();
        if (mSocket != null && mSocket.Connected)
        {
          mSocket.Shutdown(SocketShutdown.Both);
          mSocket.Close();
        }

        if (mRequestThread != null)
        {
          mRequestThread.Join(1000);
          mRequestThread = null;
        }

        mSocket?.Dispose();
      }
    }

    protected Socket GetSocket()
    {
      lock (mResource)
      {
        if (mSocket != null && mSocket.Connected)
          return mSocket;
        string[] destinationParts = Destination.Split(':');
        if (destinationParts.Length != 2 || !int.TryParse(destinationParts[1], out int port))
          throw new Exception("Invalid destination '" + Destination + "' -- must be address:port");
        Socket socket = OpenSocket(destinationParts[0], port);
        mSocket = socket;
        return socket;
      }
    }

    protected virtual Socket OpenSocket(string address, int port)
    {
      lock (mResource)
      {
        Socket socket = CreateSocket(address, port, out IPEndPoint endPoint);
        if (socket == null)
          throw new System.IO.IOException(string.Format("Failed to create socket for {0}:{1}", address,
            port));
        // NoDelay comes from the property, which defaults to true; Connect blocks until the
        // connection is made or fails.
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, NoDelay);
        socket.Connect(endPoint);
        
        return socket;
      }
    }
  }
}
