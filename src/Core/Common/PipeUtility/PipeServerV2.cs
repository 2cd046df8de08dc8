/*
 * Each loop pass makes a new server stream, waits for one client and deserializes one object with
 * a PipeMessageBinder as binder. It passes that object to the receiver, then disposes the stream
 * and listens again.
 */
using System;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using IXVEVO.Omen.Core.Common.Extensions;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    /// <summary>
    /// Listens on a named pipe in the background: one message per connection, handed to the receiver.
    /// </summary>
    public class PipeServerV2
    {
        private readonly string _pipeName;
        private readonly Action<object> _receive;

        public PipeServerV2(string pipeName, Action<object> receive)
        {
            _pipeName = pipeName;
            _receive = receive;
        }

        public void StartServer()
        {
            // A background thread, so it doesn't keep the process alive, and nothing ever stops
            // the loop.
            new Thread(() =>
            {
                while (true)
                {
                    // Failures in connecting, deserializing and the receiver are caught alike and
                    // logged, and the loop goes on.
                    try
                    {
                        using (var server = new NamedPipeServerStream(_pipeName))
                        {
                            server.WaitForConnection();
                            // The receiver runs on this thread, so the next client waits until it
                            // returns.
                            _receive(new BinaryFormatter { Binder = new PipeMessageBinder() }.Deserialize(server));
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"Pipe {_pipeName}: {ex.Message}");
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
