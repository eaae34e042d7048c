/*
 * Connection contract: endpoints, start and stop control, timeout and retry settings, plus a
 * message-mapping delegate.
 */
using Keysight.IINA.CommFabric.Messages;

namespace Keysight.IINA.CommFabric.Transport
{
    public interface IConnection
    {
        string Address { get; }
        string Destination { get; }   

        void Start();
        void Stop();

        int Timeout { get; set; }
        int MaxRetries { get; set; }
    }

    public delegate IMessage ProcessInput(IMessage value);
}
