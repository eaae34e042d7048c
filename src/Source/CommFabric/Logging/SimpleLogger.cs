/*
 * Writes timestamped, category-tagged lines to a caller-supplied StreamWriter and flushes after
 * each one; the synchronized methods lock on the instance, so lines from concurrent callers don't
 * interleave.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Keysight.IINA.CommFabric.Logging
{
    internal class SimpleLogger : ILogger
    {
        private StreamWriter mLogger;
        internal SimpleLogger(StreamWriter loggingStream)
        {
            mLogger = loggingStream;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Close()
        {
            mLogger?.Close();
            // Nulling the writer turns every later WriteLine and Flush into a no-op instead of a
            // write to a closed stream.
            mLogger = null;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Flush()
        {
            mLogger?.Flush();
        }

        public void WriteLine(string message)
        {
            WriteLine(string.Empty, message);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void WriteLine(string category, string message)
        {
            mLogger?.WriteLine($"{System.DateTime.Now} - {category:10} - {message}");
            mLogger?.Flush();
        }
    }
}
