/*
 * Listens for TCP connections and hands each accepted socket to the subclass's ServiceConnection
 * on a thread of its own. Start binds and listens, then launches a background listener thread that
 * posts one asynchronous accept at a time and waits for that accept to be taken before posting the
 * next. Each accepted connection runs on an unnamed thread, which is given a ServiceConnection
 * name and kept in a shared list under mResource until it returns. Close signals the exit event
 * through the base class, joins the listener, then waits on each tracked connection thread in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Keysight.IINA.CommFabric.Transport
{
  public abstract class AbstractReplyChannel : AbstractSocket, IConnection
  {
    /// <summary>
    /// Threads currently servicing connections; AcceptConnection adds and removes entries under
    /// mResource, and Close drains the list.
    /// </summary>
    private readonly List<Thread> mConnectionThreads = new List<Thread>();
    private Thread mListenerThread;
    /// <summary>
    /// Next id used to name a service thread; it starts at 1 and only advances under mResource.
    /// </summary>
    private int mConnectionId = 1;
    /// <summary>
    /// Cleared before each BeginAccept and set once that accept finishes, so the listener has at
    /// most one pending accept at a time.
    /// </summary>
    private readonly ManualResetEvent mReadyToConnect = new ManualResetEvent(true);
    private const int MAX_CONNECTIONS = 8;

    protected override string LogFileName { get; } = System.IO.Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Keysight", "S9100A", "Logs", "CommFabric-ReplyChannel.log");

    protected abstract void ServiceConnection(Socket socket);

    public void Start()
    {
      Open(Address, Port);
    }

    public void Stop()
    {
      Close();
    }

    private void Open(string address, int port)
    {
      lock (mResource)
      {
        if (mSocket != null && mSocket.Connected)
          return;

        try
        {
          IPEndPoint endPoint;
          mSocket = CreateSocket(address, port, out endPoint);
          if (mSocket == null)
            throw new System.IO.IOException(string.Format("Failed to open socket for {0}:{1}", address,
              port));
          mSocket.Bind(endPoint);
          // The value passed to Listen is the backlog of pending connections, not a limit on how
          // many are serviced at once.
          mSocket.Listen(MAX_CONNECTIONS);
          // ConnectionListener sets mIsOpened when it starts; Open waits up to 5000 ms for that
          // and goes on without error if the wait times out.
          mIsOpened.Reset();
          mListenerThread = new Thread(ConnectionListener)
          {
            IsBackground = true,
            Name = string.Format("ConnectionListener {0}", endPoint)
          };
          // Cleared so an exit signaled by an earlier Close does not end the new listener at once.
          mExitRequest.Reset();
          mListenerThread.Start();
          mIsOpened.WaitOne(5000);
        }
        catch
        {
          // Forgets the half-opened socket so a later Open starts from scratch.
          mSocket = null;
          throw;
        }
      }
    }

    public override void Close()
    {
      lock (mResource)
      {
        base.Close();
        if (mListenerThread != null)
        {
          mListenerThread.Join(1000);
          mListenerThread = null;
        }

        // The lock is released around each Join because an exiting service thread locks mResource
        // to remove itself, and holding the lock would keep that thread from finishing. The entry
        // is removed afterwards in case the thread did not exit within 1000 ms.
        while (mConnectionThreads.Count > 0)
        {
          Thread thread = mConnectionThreads[0];
          Monitor.Exit(mResource);
          thread.Join(1000);
          Monitor.Enter(mResource);
          mConnectionThreads.Remove(thread);
        }

        mSocket?.Dispose();
      }
    }

    public int ConnectionCount
    {
      get { return mConnectionThreads.Count; }
    }

    /// <summary>
    /// Method that takes incoming connection requests and dispatches the
    /// incoming service request to another thread.
    /// </summary>
    protected void ConnectionListener()
    {
      mIsOpened.Set();
      WaitHandle[] events = {mExitRequest, mReadyToConnect};
      int retVal;
      do
      {
        try
        {
          // If BeginAccept throws, the error is logged and the event is set again, so the next
          // WaitAny returns at once and another accept is tried.
          mReadyToConnect.Reset();
          mSocket.BeginAccept(AcceptConnection, null);
        }
        catch (Exception ex)
        {
          if (mSocket.Connected)
            break;
          mLogger.WriteLine("Error", "ReplyChannel: " + ex.Message + "-" + ex.StackTrace);
          mReadyToConnect.Set();
        }

        // WaitAny returns 0 when exit is requested, which ends the loop; 1 means the last accept
        // finished and a new one may be posted.
        retVal = WaitHandle.WaitAny(events);
      } while (retVal != 0);
    }

    /// <summary>
    /// Method that accepts an incoming connection and dispatches that connection to a service handler
    /// </summary>
    /// <param name="args">IAsyncResult</param>
    private void AcceptConnection(IAsyncResult args)
    {
      string logInfo = "<listener>";
      try
      {
        Thread thread = Thread.CurrentThread;
        // A callback running on a named thread, such as the listener when the accept completes at
        // once, is moved to a new unnamed thread that re-enters this method. This keeps the named
        // thread from being held for the life of the connection.
        if (thread.Name != null)
        {
          thread = new Thread(parameters => { AcceptConnection((IAsyncResult) parameters); });
          thread.Start(args);
          return;
        }
        else
        {
          Socket socket;
          lock (mResource)
          {
            // The thread is named and registered before EndAccept so Close can join it; a name
            // such as ServiceConnection3 also marks it as taken over.
            int id = mConnectionId++;
            thread.Name = string.Format("ServiceConnection{0}", id);
            mConnectionThreads.Add(thread);

            try
            {
              socket = mSocket.EndAccept(args);
              socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
            }
            catch (ObjectDisposedException)
            {
              mLogger.WriteLine(
                "'AbstractReplyChannel.AcceptConnection' is exiting because socket was closed/disposed");
              return;
            }
            finally
            {
              // Set in finally so the listener can post the next accept even when EndAccept fails.
              mReadyToConnect.Set();
            }

            logInfo = string.Format("ServiceConnection( {0}, {1}, ... )", id, socket.RemoteEndPoint);
          }

          try
          {
            ServiceConnection(socket);
          }
          finally
          {
            // The socket is closed here whatever ServiceConnection did, and errors from closing
            // are dropped.
            try
            {
              if (socket.Connected)
                socket.Close();
            }
            catch
            {
            }
          }
        }
      }
      catch (Exception ex)
      {
        mLogger.WriteLine("Error", ex.Message + "-" + ex.StackTrace);
      }
      finally
      {
        // Runs on every exit path, including the early return after a disposed socket, so the
        // thread does not stay in the list.
        lock (mResource)
        {
          mConnectionThreads.Remove(Thread.CurrentThread);
        }
      }

      mLogger.WriteLine("Info", "Exiting " + logInfo);
    }
  }
}
