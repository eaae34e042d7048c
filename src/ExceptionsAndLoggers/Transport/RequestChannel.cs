/*
 * Carries one request/reply transaction at a time between caller threads and a single background
 * run loop. SendMessageWaitForReply serializes the payload into a numbered Message, queues it,
 * signals mRequestAvailable and blocks on mResponseAvailable. RunLoop dequeues the request, Send
 * writes it as a length-prefixed frame with retries, and ReceiveReply reads the length-prefixed
 * reply into the shared Buffer before setting mResponseAvailable. The caller then parses Buffer
 * itself, so Buffer and BufferLength pass between the two threads. A request queued while a reply
 * is still awaited makes the run loop abandon that reply and drop the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Keysight.IINA.CommFabric.Messages;
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Transport
{
  public class RequestChannel : AbstractRequestChannel
  {
    private readonly WaitHandle[] mSendEvents;
    private readonly WaitHandle[] mReceiveEvents;
    private readonly WaitHandle[] mResponseEvents;

    /// <summary>
    /// Pre-incremented for each request, so the first message carries sequence 1.
    /// </summary>
    private int mSequenceCounter;
    private int mRequestedSize;
    private int mWriteIndex;
    private Exception mReceiveError;

    /// <summary>
    /// Starts set, so RunLoop's first wait returns at once and finds the queue empty. It is also
    /// one of the receive events, where being set means a newer request has arrived.
    /// </summary>
    private readonly ManualResetEvent mRequestAvailable = new ManualResetEvent(true);
    private readonly ManualResetEvent mSendComplete = new ManualResetEvent(false);
    private readonly ManualResetEvent mResponseAvailable = new ManualResetEvent(false);
    private readonly Queue<IMessage> mQueuedItems = new Queue<IMessage>();
    private readonly ManualResetEvent mReceiveComplete = new ManualResetEvent(false);
    /// <summary>
    /// Admits one caller at a time through enqueue and wait; a caller that times out releases it
    /// while its request may still be in progress.
    /// </summary>
    private readonly object mTransactionLock = new object();

    public RequestChannel()
    {
      mSendEvents = new WaitHandle[] { mExitRequest, mSendComplete };
      mReceiveEvents = new WaitHandle[] { mExitRequest, mReceiveComplete, mRequestAvailable };
      mResponseEvents = new WaitHandle[] { mExitRequest, mResponseAvailable };
      Buffer = new byte[1024];
      BufferLength = 0;
    }

    private int BufferLength { get; set; }

    private byte[] Buffer { get; set; }

    public IMessagePayload SendMessageWaitForReply(IMessagePayload messageToSend, TimeSpan timeout)
    {
      lock (mTransactionLock)
      {
        Message request = new Message {MessageType = messageToSend.MessageType, Sequence = ++mSequenceCounter};
        request.Payload = JsonConvert.SerializeObject(messageToSend, Formatting.None);
        // Enqueue, reset and set share the queue lock with RunLoop's dequeue, so the run loop
        // never clears a signal meant for a request it has not taken.
        lock (mQueuedItems)
        {
          mQueuedItems.Enqueue(request);
          mResponseAvailable.Reset();
          mRequestAvailable.Set();
        }

        var waitResult = WaitHandle.WaitAny(mResponseEvents, timeout);
        switch (waitResult)
        {
          case 0:
            // On exit the result is null; a reply is parsed from the shared Buffer and cast, which
            // gives null if it is not an IMessagePayload.
            return null;
          case 1:
            return MessageHandler.InterpretMessage(Message.FromBytes(Buffer, BufferLength)) as IMessagePayload;
          case WaitHandle.WaitTimeout:
            var msg = string.Format("Timed out waiting for a response to message {0}", messageToSend.MessageType);
            mLogger.WriteLine("Error", msg);
            throw new TimeoutException(msg);
          default:
            throw new ApplicationException(string.Format("{0} received an unhandled wait result {1}",
              GetType().Name, waitResult));
        }
      }
    }


    public override void Close()
    {
      lock (mResource)
      {
        base.Close();
      }
    }

    protected override void RunLoop()
    {
      mIsOpened.Set();

      try
      {
        WaitHandle[] events = {mExitRequest, mRequestAvailable};
        while (WaitHandle.WaitAny(events) != 0)
        {
          mRequestAvailable.Reset();
          while (mQueuedItems.Count > 0)
          {
            IMessage request;
            lock (mQueuedItems)
            {
              // Reset again under the queue lock with each dequeue, so while this request's reply
              // is read, mRequestAvailable is set only by requests queued after it.
              mRequestAvailable.Reset();
              request = mQueuedItems.Dequeue();
            }
            try
            {
              Send(request);
              ReceiveReply();
            }
            catch (OperationCanceledException)
            {
              throw;
            }
            catch (TimeoutException ex)
            {
              mLogger.WriteLine("Error", string.Format("Timeout sending message {0}. Discarding request.\n{1}", request.MessageType,
                ex));
              // The timed-out request is dropped; its caller's own wait times out separately.
              mRequestAvailable.Reset();
            }
            catch (Exception ex)
            {
              // Other errors, including an abandoned reply, are logged and the loop goes on to the
              // next queued request.
              mLogger.WriteLine("Error", string.Format("{0}: error {1}", GetType().Name, ex));
            }
          }
        }
      }
      catch (OperationCanceledException)
      {
        mLogger.WriteLine("Error", GetType().Name + ": operation canceled ... exiting RunLoop");
      }
      catch (Exception ex)
      {
        mLogger.WriteLine("Error", string.Format("{0}: unexpected exit from RunLoop\n{1}", GetType().Name, ex));
      }
    }

    private void Send(IMessage request)
    {
      var buffer = request.ToBytes();
      var bufferSize = BitConverter.GetBytes(buffer.Length);
      var frame = new byte[buffer.Length + bufferSize.Length];
      Array.Copy(bufferSize, 0, frame, 0, bufferSize.Length);
      Array.Copy(buffer, 0, frame, bufferSize.Length, buffer.Length);
      // Makes MaxRetries + 1 attempts: with MaxRetries 2, i runs 2, 1, 0, and only a failure at i
      // == 0 throws TimeoutException, even when the cause is a failed connect.
      for (var i = MaxRetries; i >= 0; i--)
      {
        Socket socket;

        try
        {
          socket = GetSocket();
        }
        catch (Exception ex)
        {
          if (i == 0)
            throw new TimeoutException("socket.BeginSend timed out", ex);
          // Waiting on the exit event serves as the Timeout delay between retries and still ends
          // at once on exit.
          if (mExitRequest.WaitOne(Timeout))
            throw new OperationCanceledException(string.Format("Operation canceled (exit). Timeout = {0}ms", Timeout));
          mLogger.WriteLine("Error", string.Format("Retry send of Message {0}. ({1})", request.MessageType,
            ex.Message));
          continue;
        }

        mSendComplete.Reset();
        socket.BeginSend(frame, 0, frame.Length, SocketFlags.None, out var sockErr, OnSent, socket);
        var wait = WaitHandle.WaitAny(mSendEvents, Timeout);
        switch (wait)
        {
          case 0:
            throw new OperationCanceledException("Operation canceled (exit)");
          case WaitHandle.WaitTimeout:
            if (i == 0)
              throw new TimeoutException(
                string.Format("socket.BeginSend timed out. Timeout = {0}ms", Timeout));

            lock (mResource)
            {
              // Clearing the socket makes the next GetSocket open a new connection for the retry.
              mSocket = null;
            }

            mLogger.WriteLine(string.Format("Retry send of Message {0}. Timeout = {1}ms", request.MessageType,
              Timeout));
            break;
          default:
            // Index 1 means OnSent finished the send.
            return;
        }
      }
    }

    private void OnSent(IAsyncResult result)
    {
      try
      {
        if (!(result.AsyncState is Socket socket))
          throw new Exception("Invalid value for IAsyncResult.AsyncState (expected Socket)");
        if (socket.Connected)
        {
          socket.EndSend(result);
          mSendComplete.Set();
        }
      }
      catch
      {
        // ignored: the send stays incomplete, so Send times out and retries
      }
    }

    private void ReceiveReply()
    {
      // BufferLength stays 0 until the whole body has arrived.
      BufferLength = 0;
      mRequestedSize = 4;
      mWriteIndex = 0;
      mReceiveError = null;
      mReceiveComplete.Reset();
      mSocket.BeginReceive(Buffer, 0, mRequestedSize, SocketFlags.None, OnReceivedData, this);
      
      WaitForReceive();

      var bufferSize = BitConverter.ToInt32(Buffer, 0);
      if (bufferSize < 0 || bufferSize > MaxMessageSize)
      {
        // After a bad prefix the framing of the stream is lost, so the connection is dropped and
        // reopened on the next send.
        DropConnection();
        throw new IOException(string.Format("Invalid reply size {0}", bufferSize));
      }
      if (Buffer.Length < bufferSize)
        Buffer = new byte[bufferSize];
      mWriteIndex = 0;
      mRequestedSize = bufferSize;
      mReceiveComplete.Reset();
      mSocket.BeginReceive(Buffer, 0, mRequestedSize, SocketFlags.None, OnReceivedData, this);
      WaitForReceive();

      BufferLength = mRequestedSize;
      lock (mQueuedItems)
      {
        // A newer request means that this reply's caller has timed out
        if (mQueuedItems.Count == 0)
          mResponseAvailable.Set();
      }
    }

    private void WaitForReceive()
    {
      // WaitAny returns the lowest signaled index, so a finished read (1) wins over a newer
      // request (2) when both are set; index 2 alone abandons the pending reply.
      var wait = WaitHandle.WaitAny(mReceiveEvents);
      if (wait == 0)
        throw new OperationCanceledException("Operation cancelled (exit)");
      Exception error = wait == 2 ? new IOException("Reply abandoned for a newer request") : mReceiveError;
      if (error == null)
        return;

      DropConnection();
      throw error;
    }

    // Closes the connection and waits for its pending receive to end, so that no late reply is read
    private void DropConnection()
    {
      lock (mResource)
      {
        // OnReceivedData sets mReceiveComplete on success or error, so this wait ends once the
        // closed socket's callback has run; after a read that already completed, the event is
        // still set and the wait returns at once.
        mSocket.Close();
        mReceiveComplete.WaitOne();
        mSocket = null;
      }
    }

    /// <summary>
    /// Uses the same accumulate-and-repost scheme as the reply side, with the RequestChannel itself
    /// as the async state; any error is stored and the event set so WaitForReceive rethrows it.
    /// </summary>
    private static void OnReceivedData(IAsyncResult result)
    {
      try
      {
        var channel = result.AsyncState as RequestChannel;
        if (channel?.mSocket == null || !channel.mSocket.Connected)
          throw new IOException("Socket connection terminated.");
        var readCount = channel.mSocket.EndReceive(result);
        if (readCount == 0)
          throw new IOException("Socket connection terminated.");
        channel.mWriteIndex += readCount;
        if (channel.mWriteIndex < channel.mRequestedSize)
        {
          channel.mSocket.BeginReceive(channel.Buffer, channel.mWriteIndex,
            channel.mRequestedSize - channel.mWriteIndex,
            SocketFlags.None, out var sockErr, OnReceivedData, channel);
          if (sockErr != SocketError.Success)
            throw new SocketException((int) sockErr);
        }
        else
        {
          channel.mReceiveComplete.Set();
        }
      }
      catch (Exception ex)
      {
        if (result.AsyncState is RequestChannel channel)
        {
          channel.mReceiveError = ex;
          channel.mReceiveComplete.Set();
        }
      }
    }
  }
}
