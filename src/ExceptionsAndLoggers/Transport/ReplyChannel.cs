/*
 * Server-side channel that reads length-prefixed requests from each accepted connection, passes
 * each one to ProcessInputHandler and writes back a length-prefixed reply. Every frame is a 4-byte
 * length in BitConverter byte order followed by that many bytes of message. The nested Connection
 * does the framing: it receives the prefix and then the body through asynchronous reads that
 * re-post themselves until the requested count arrives, then signals an event the servicing thread
 * waits on.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Keysight.IINA.CommFabric.Logging;
using Keysight.IINA.CommFabric.Messages;

namespace Keysight.IINA.CommFabric.Transport
{
  public class ReplyChannel : AbstractReplyChannel
  {
    public ProcessInput ProcessInputHandler { private get; set; }

    public override void Close()
    {
      lock (mResource)
      {
        base.Close();
      }
    }

    protected override void ServiceConnection(Socket socket)
    {
      try
      {
        var connection = new Connection(socket, mExitRequest, mLogger);
        WaitHandle[] events = {mExitRequest};
        // WaitAny with a zero timeout only polls the exit event: it returns 0 once exit is
        // requested and WaitTimeout otherwise, so the loop ends on exit or disconnect.
        while (socket.Connected && WaitHandle.WaitAny(events, 0) != 0)
        {
          try
          {
            connection.ReadIncomingServiceRequest();
          }
          catch (OperationCanceledException)
          {
            // Cancellation is rethrown so that it ends the whole connection through the outer
            // handler, not just this request.
            throw;
          }
          catch (Exception ex)
          {
            // Log receive exception (possible close) and end this connection
            mLogger.WriteLine(GetType().Name + ": error reading/handling request.  " + ex.Message);
            break;
          }

          // With no handler set, the request is read and discarded and no reply is sent.
          if (ProcessInputHandler != null)
          {
            var request = Message.FromBytes(connection.Buffer, connection.BufferLength);
            IMessage reply = ProcessInputHandler(request);
            connection.SendReply(reply);
          }
        }
      }
      catch (OperationCanceledException)
      {
        mLogger.WriteLine("Error", GetType().Name + ": operation canceled ... exiting ServiceConnection");
      }
      catch (Exception ex)
      {
        mLogger.WriteLine("Error", string.Format("{0}: unexpected exit from ServiceConnection\n{1}", GetType().Name, ex));
      }
    }

    private class Connection
    {
      private readonly ManualResetEvent mReceiveComplete = new ManualResetEvent(false);
      private int mWriteIndex;
      private int mRequestedSize;
      private Exception mReceiveError;

      private readonly Socket mSocket;
      private readonly WaitHandle[] mReceiveEvents;
      private readonly ILogger mLogger;

      public Connection(Socket socket, WaitHandle exitRequest, ILogger logger)
      {
        mSocket = socket;
        // Starts at 1024 bytes and is only ever replaced by a larger array, so it may be longer
        // than the current message; BufferLength gives the valid count.
        Buffer = new byte[1024];
        BufferLength = 0;
        mWriteIndex = 0;
        mReceiveEvents = new WaitHandle[] { exitRequest, mReceiveComplete };
        mLogger = logger;
      }

      public int BufferLength { get; private set; }

      public byte[] Buffer { get; private set; }

      public void ReadIncomingServiceRequest()
      {
        mWriteIndex = 0;
        mRequestedSize = 4;
        mReceiveError = null;
        mReceiveComplete.Reset();
        mSocket.BeginReceive(Buffer, 0, mRequestedSize, SocketFlags.None, OnReceivedData, this);

        var exit = false;
        do
        {
          // The prefix wait runs in 10-second slices so a dropped connection is noticed while no
          // data arrives; index 0 is exit and index 1 means the read finished.
          switch (WaitHandle.WaitAny(mReceiveEvents, 10000))
          {
            case 0:
              throw new OperationCanceledException("Operation cancelled (exit)");
            case 1:
              exit = true;
              break;
            case WaitHandle.WaitTimeout:
              if (!mSocket.Connected)
                throw new Exception("Socket connection terminated.");
              break;
          }
        } while (!exit);
        // Errors raised in the read callback are carried back and thrown on this thread.
        if (mReceiveError != null)
          throw mReceiveError;

        var bufferSize = BitConverter.ToInt32(Buffer, 0);
        // For example, a prefix of 300 reuses the 1024-byte buffer, while 5000 allocates a new
        // 5000-byte one.
        if (bufferSize < 0 || bufferSize > MaxMessageSize)
          throw new Exception(string.Format("Invalid request size {0}", bufferSize));
        if (Buffer.Length < bufferSize)
          Buffer = new byte[bufferSize];
        mWriteIndex = 0;
        mRequestedSize = bufferSize;
        mReceiveComplete.Reset();
        mSocket.BeginReceive(Buffer, 0, mRequestedSize, SocketFlags.None, OnReceivedData, this);
        // The body wait has no timeout; only exit or the end of the read ends it.
        if (WaitHandle.WaitAny(mReceiveEvents) == 0)
          throw new OperationCanceledException("Operation cancelled (exit)");
        if (mReceiveError != null)
          throw mReceiveError;

        BufferLength = mRequestedSize;
      }

      private static void OnReceivedData(IAsyncResult result)
      {
        try
        {
          var connection = result.AsyncState as Connection;
          // Static because the Connection arrives as the async state; a read of zero bytes means
          // the peer closed.
          if (connection?.mSocket == null || !connection.mSocket.Connected)
            throw new Exception("Socket connection terminated.");

          var readCount = connection.mSocket.EndReceive(result);
          if (readCount == 0)
            throw new Exception("Socket connection terminated.");

          // A short read posts another receive for the rest at the current write index, e.g. after
          // 100 of 300 bytes, 200 are requested from offset 100.
          connection.mWriteIndex += readCount;
          if (connection.mWriteIndex < connection.mRequestedSize)
          {
            connection.mSocket.BeginReceive(connection.Buffer, connection.mWriteIndex,
              connection.mRequestedSize - connection.mWriteIndex, SocketFlags.None, out var sockErr,
              OnReceivedData, connection);
            if (sockErr != SocketError.Success)
              throw new SocketException((int) sockErr);
          }
          else
          {
            connection.mReceiveComplete.Set();
          }
        }
        catch (Exception ex)
        {
          // Any failure is stored and the event set, so the waiting thread wakes and rethrows it.
          if (result.AsyncState is Connection connection)
          {
            connection.mReceiveError = ex;
            connection.mReceiveComplete.Set();
          }
        }
      }

      public void SendReply(IMessage reply)
      {
        var buffer = reply.ToBytes();
        var length = BitConverter.GetBytes(buffer.Length);
        var fullSize = buffer.Length + length.Length;
        var frame = new byte[fullSize];
        Array.Copy(length, 0, frame, 0, length.Length);
        Array.Copy(buffer, 0, frame, length.Length, buffer.Length);

        // The send is only started here; OnSendData finishes it and drops any error.
        mSocket.BeginSend(frame, 0, fullSize, SocketFlags.None, OnSendData, this);
      }

      private static void OnSendData(IAsyncResult result)
      {
        try
        {
          var connection = result.AsyncState as Connection;
          if (connection?.mSocket == null || !connection.mSocket.Connected)
            return;
          connection.mSocket.EndSend(result);
        }
        catch
        {
          // ignored
        }
      }
    }
  }
}
