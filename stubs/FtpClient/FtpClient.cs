// Stands in for the FTPStuff.FtpClient library, which is not served here: the members Mk5FtpSender
// calls, handing each FTP command on to FluentFTP over one control connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using FluentFTP;
using FluentFTP.Exceptions;

namespace FTPStuff
{
    public class FtpClient
    {
        /// <summary>Reply code set when the server gives no answer at all.</summary>
        public const int NoAnswer = 999;

        public class FtpException : Exception
        {
            public FtpException(string message, Exception inner) : base(message, inner) { }
        }

        private FluentFTP.FtpClient client;

        public string Server { get; set; }
        /// <summary>Seconds.</summary>
        public int Timeout { get; set; } = 30;
        public string Username { get; set; }
        public string Password { get; set; }
        public bool BinaryMode { get; set; } = true;
        /// <summary>Code of the last reply on the control connection.</summary>
        public int Code { get; private set; }
        /// <summary>Socket error of the last failed data connection.</summary>
        public int dataResultCode { get; private set; }

        /// <summary>Connects and logs in from the given local address.</summary>
        public void Login(IPAddress localAddress)
        {
            Close();
            client = new FluentFTP.FtpClient(Server, Username, Password);
            client.Config.ConnectTimeout = client.Config.ReadTimeout = Timeout * 1000;
            client.Config.DataConnectionConnectTimeout = client.Config.DataConnectionReadTimeout = Timeout * 1000;
            client.Config.SocketLocalIp = localAddress;
            client.Config.DataConnectionType = FtpDataConnectionType.PASV;
            Run(() => { client.Connect(); return true; }, true);
        }

        public void ChangeDir(string dir) => Command("CWD " + dir);

        public void DeleteFile(string remoteFile) => Command("DELE " + remoteFile);

        /// <summary>Stores a local file under its own name in the current directory.</summary>
        public void Upload(string localPath)
        {
            SetDataType();
            Check(Run(() => client.UploadFile(localPath, Path.GetFileName(localPath), FtpRemoteExists.NoCheck), false), localPath);
        }

        public void DownloadPasv(string remoteFile, string localPath) => DownloadPasv(remoteFile, localPath, null);

        /// <summary>Retrieves a remote file over a passive data connection, from the given local address when set.</summary>
        public void DownloadPasv(string remoteFile, string localPath, string localAddress)
        {
            if (IPAddress.TryParse(localAddress, out IPAddress address))
            {
                client.Config.SocketLocalIp = address;
            }
            SetDataType();
            Check(Run(() => client.DownloadFile(localPath, remoteFile, FtpLocalExists.Overwrite), false), remoteFile);
        }

        public void Close()
        {
            if (client == null)
            {
                return;
            }
            try
            {
                client.Disconnect();
            }
            catch (Exception)
            {
                // the connection is gone already
            }
            client.Dispose();
            client = null;
        }

        private void SetDataType()
        {
            client.Config.DownloadDataType = client.Config.UploadDataType = BinaryMode ? FtpDataType.Binary : FtpDataType.ASCII;
        }

        private void Command(string command)
        {
            FtpReply reply = Run(() => client.Execute(command), false);
            if (!reply.Success)
            {
                throw new FtpException(reply.Code + " " + reply.Message, null);
            }
        }

        private void Check(FtpStatus status, string file)
        {
            if (status != FtpStatus.Success)
            {
                throw new FtpException("Transfer of " + file + " failed (" + Code + ")", null);
            }
        }

        private T Run<T>(Func<T> action, bool login)
        {
            if (client == null)
            {
                Code = NoAnswer;
                throw new FtpException("Not logged in", null);
            }
            dataResultCode = 0;
            try
            {
                T result = action();
                SetCode(client.LastReply.Code);
                return result;
            }
            catch (Exception ex)
            {
                Code = NoAnswer;
                if (!login)
                {
                    SetCode(client.LastReply.Code);
                }
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e is FtpCommandException commandException)
                    {
                        SetCode(commandException.CompletionCode);
                    }
                    else if (e is SocketException socketException && !login)
                    {
                        dataResultCode = socketException.ErrorCode;
                    }
                }
                throw new FtpException(ex.Message, ex);
            }
        }

        private void SetCode(string code)
        {
            if (int.TryParse(code, out int value))
            {
                Code = value;
            }
        }
    }
}
