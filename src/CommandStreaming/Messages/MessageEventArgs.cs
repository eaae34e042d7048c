/*
 * Carries one IMessage as the payload of an event, fixed at construction and read-only afterwards.
 */
using System;
using Keysight.IINA.CommFabric.Messages;

namespace Keysight.IINA.CommFabric
{
  public class MessageEventArgs : EventArgs
  {
    public MessageEventArgs(IMessage request)
    {
      Request = request;
    }
    public IMessage Request { get; }
  }
}
