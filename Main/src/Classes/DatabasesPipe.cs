/*
 * Passes a list of database paths from one process to another over a local named pipe. Send joins
 * the paths with newlines and writes them as one string, and Receive waits for a client, reads
 * that string and splits it back into a list. Both ends wrap the pipe in StreamWrapper, so each
 * side uses the same string framing. Failures are logged through CustomTrace rather than thrown:
 * Receive returns an empty list and Send returns false.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;

namespace Main.Classes
{
    public static class DatabasesPipe
    {
        private const string pipeName = "DatabasesPipeAC";

        public static List<string> Receive()
        {
            try
            {
                // Up to 100 server instances may share the pipe name, so several Receive calls can
                // wait at once; each waits at WaitForConnection with no timeout.
                using (NamedPipeServerStream server = new NamedPipeServerStream(pipeName, PipeDirection.In, 100))
                {
                    server.WaitForConnection();

                    var strWrapper = new StreamWrapper(server);
                    string word = strWrapper.ReadString();
                    server.Disconnect();

                    // Empty lines are dropped, so "a", "", "b" sent together arrive as [a, b], and
                    // an empty send gives an empty list.
                    return new List<string>(word.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                }
            } 
            catch (Exception ex)
            {
                CustomTrace.WriteLine($"Unable to receive database paths from Named Pipe: {ex.Message}");

                return new List<string>();
            }
        }

        /// <summary>
        /// Hands the paths, one per line, to the program that listens on the pipe. False when none
        /// answers within half a second.
        /// </summary>
        public static bool Send(IEnumerable<string> databases)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(500);
                    new StreamWrapper(client).WriteString(string.Join(Environment.NewLine, databases));
                    return true;
                }
            }
            catch (Exception ex)
            {
                CustomTrace.WriteLine($"Unable to send database paths to Named Pipe: {ex.Message}");

                return false;
            }
        }
    }
}
