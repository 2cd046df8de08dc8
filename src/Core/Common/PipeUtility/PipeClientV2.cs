/*
 * Sends one PerseusRevMsg per call to a local named pipe with a fresh connection each time, which
 * matches PipeServerV2 reading one message per connection.
 */
using System;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using IXVEVO.Omen.Core.Common.Extensions;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    public class PipeClientV2
    {
        private const int ConnectTimeout = 500;
        private readonly string _pipeName;

        public PipeClientV2(string pipeName)
        {
            _pipeName = pipeName;
        }

        public Task SendMsgAsync(PerseusRevMsg msg)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (var client = new NamedPipeClientStream(_pipeName))
                    {
                        // Waits at most 500 ms for a listening server and otherwise throws
                        // TimeoutException into the catch.
                        client.Connect(ConnectTimeout);
                        new BinaryFormatter().Serialize(client, msg);
                    }
                }
                catch (Exception ex)
                {
                    // Pipe errors are logged, not rethrown, so the returned task doesn't fault for
                    // them.
                    this.LogError($"Pipe {_pipeName}: {ex.Message}");
                }
            });
        }
    }
}
