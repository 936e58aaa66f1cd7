using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows.Threading;

namespace Common
{
    /// <summary>
    /// Keeps one copy of the program running. The first copy owns the name and listens on a pipe
    /// of that name; a later copy hands it its command line and, with exit set, ends at once.
    /// </summary>
    public class OnlyOne
    {
        /// <summary>
        /// Raised in the first copy, on the thread that created it, with a later copy's command
        /// line.
        /// </summary>
        public event VoidStringDelegate Message;

        public string Name;
        private Mutex Owner;
        private NamedPipeServerStream Server;
        private Dispatcher Dispatcher;

        public OnlyOne(string name, bool exit)
        {
            Name = name;
            bool first;
            Owner = new Mutex(true, name, out first);
            if (first)
            {
                Dispatcher = Dispatcher.CurrentDispatcher;
                Listen();
                return;
            }
            Send(Environment.CommandLine);
            if (exit)
                Environment.Exit(0);
        }

        private void Send(string message)
        {
            // The first copy may be closing and no longer listen; the message is then lost.
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", Name, PipeDirection.Out))
                {
                    client.Connect(1000);
                    using (StreamWriter writer = new StreamWriter(client))
                        writer.Write(message);
                }
            }
            catch (Exception)
            {
            }
        }

        private void Listen()
        {
            lock (this)
            {
                if (Owner == null)
                    return;
                Server = new NamedPipeServerStream(Name, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                Server.BeginWaitForConnection(Connected, Server);
            }
        }

        private void Connected(IAsyncResult result)
        {
            NamedPipeServerStream server = (NamedPipeServerStream)result.AsyncState;
            try
            {
                server.EndWaitForConnection(result);
                string message;
                using (StreamReader reader = new StreamReader(server))
                    message = reader.ReadToEnd();
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (Message != null)
                        Message(message);
                }));
            }
            catch (Exception)
            {
                // Close disposed the pipe, or the other copy went away before its message.
            }
            Listen();
        }

        /// <summary>
        /// Gives the name up and stops listening.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                Owner.ReleaseMutex();
                Owner.Close();
                Owner = null;
                Server.Close();
            }
        }
    }
}
