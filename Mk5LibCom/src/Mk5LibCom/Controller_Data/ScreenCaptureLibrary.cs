/*
 * Captures a controller's screen as a Bitmap over UDP and FTP. GetScreenCaptureAsync copies its
 * arguments into static fields that every helper reads, so a second call made while the first is
 * running replaces that call's addresses, stream and token. For Mk5 passports it deletes the old
 * capture file, sends a PDO trigger, polls FTP once a second until a download reaches
 * MaxStreamSize, then decodes raw 16-bit pixels. For Mk5s passports it sends a write request,
 * waits 500 ms and downloads a ready-made BMP.
 */
using Mk5LibCom.Controller_Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using Ixnera = telvedor.Ixnera;

namespace Mk5LibCom.Controller_Data
{
    public static class ScreenCaptureLibrary
    {
        /// <summary>
        /// Bound used by DeleteScreenCaptureMk5; its counter runs 0..5 while passing the check, so
        /// the loop ends after six failed requests.
        /// </summary>
        private const int MaxRetries = 5;                       
        /// <summary>
        /// Polling ends once one download is at least this long; the decoder then reads 320 × 240 ×
        /// 2 = 153600 bytes of it.
        /// </summary>
        private const int MaxStreamSize = 156160;
        
        /// <summary>
        /// Shared by every FTP delete and download request in this class.
        /// </summary>
        private static NetworkCredential NetworkCredential = new NetworkCredential(@"<ftp-user>", @"<ftp-password>");
        /// <summary>
        /// Read-only wrapper, so the accepted set cannot change at run time.
        /// </summary>
        private static readonly IList<Ixnera.eMasterModule> ValidControllerTypes 
            = new ReadOnlyCollection<Ixnera.eMasterModule>(new List<Ixnera.eMasterModule> 
                {   Ixnera.eMasterModule.Mk5_Graphic,
                    Ixnera.eMasterModule.Mk5_GraphicPlus, 
                    Ixnera.eMasterModule.Mk5_Standard, 
                    Ixnera.eMasterModule.Mk5s_Touch,
                    Ixnera.eMasterModule.Mk5s_Swipe,
                    Ixnera.eMasterModule.Mk5s_SwipePlus, 
                    Ixnera.eMasterModule.Mk5s_TouchSSR});

        /// <summary>
        /// Set at the start of each GetScreenCaptureAsync call and read by every helper.
        /// </summary>
        private static IPAddress IpAddressController;
        private static IPAddress IpAddressNetworkcard;

        /// <summary>
        /// Replaced by each download, so after polling it holds only the latest file, not
        /// accumulated data.
        /// </summary>
        private static MemoryStream MemoryStream;
        private static IProgress<int> ProgressScreenCapture;
        private static CancellationToken CancelToken;

        public static async Task<Bitmap> GetScreenCaptureAsync(Mk5Passport passport, IPAddress ipAddressController, IPAddress ipAddresssNetworkcard, 
            IProgress<int> progressScreenCapture, CancellationToken cancelToken)
        {
            if (passport == null)
                throw new ArgumentNullException(nameof(passport));

            IpAddressController = ipAddressController;
            IpAddressNetworkcard = ipAddresssNetworkcard;
            ProgressScreenCapture = progressScreenCapture;
            CancelToken = cancelToken;

            Bitmap bitmapImage = null;

            if (passport.IsMk5)
            {
                // An empty stream makes the polling check below see length 0 before the first
                // download.
                MemoryStream = new MemoryStream();

                // Clearing the old file first keeps polling from reading back a capture left by an
                // earlier request.
                DeleteScreenCaptureMk5();

                await CreateScreenCaptureAsync(CreateMk5ScreenCaptureCommand());

                // No time limit: the loop ends on a long enough download or on any exception from
                // GetScreenCaptureMk5, including a file-unavailable reply, which is thrown rather
                // than retried.
                while (MemoryStream.Length < MaxStreamSize)
                {
                    GetScreenCaptureMk5();
                    // Blocks the calling thread; cancellation is noticed only at the next
                    // download's token check.
                    Thread.Sleep(1000);
                }

                bitmapImage = ConvertMemoryStreamToBitmap();
            }
            else if (passport.IsMk5s)
            {
                // Fixed 500 ms wait, then a single download with no polling, so a slow controller
                // surfaces as a ScreenCaptureException or WebException.
                await CreateScreenCaptureAsync(CreateMk5sScreenCaptureCommand());
                Thread.Sleep(500);
                bitmapImage = GetScreenCaptureMk5s();
            }
            else
            {
                // Passports that are neither Mk5 nor Mk5s are rejected here.
                throw new Exception($"Unknown ControllerType: {passport.ControllerType}");
            }
            return bitmapImage;
        }

        public static bool IsValidControllerType(byte controllerType)
        {
            // Any byte casts to the enum; validity comes only from membership in
            // ValidControllerTypes.
            return IsValidControllerType((Ixnera.eMasterModule)controllerType);
        }

        public static bool IsValidControllerType(Ixnera.eMasterModule controllerType)
        {
            return ValidControllerTypes.Contains(controllerType);
        }

        /// <summary>
        /// Builds a fresh sender per request from the stored addresses, so GetScreenCaptureAsync
        /// must set them first.
        /// </summary>
        private static async Task CreateScreenCaptureAsync(Mk5UdpMessage screenCaptureRequest)
        {
            //send command via udp
            Mk5UdpSender mk5UdpSender = new Mk5UdpSender();

            mk5UdpSender.NumberOf1secLoops = 60;
            mk5UdpSender.ControllerIP = IpAddressController.ToString();
            mk5UdpSender.NetworkCardIP = IpAddressNetworkcard.ToString();

            try
            {
                // A TimeoutException is swallowed, so this completes normally when no reply
                // arrives.
                await mk5UdpSender.SendReceiveDataAsync(screenCaptureRequest);
            }
            catch (TimeoutException)
            {
                // We do nothing at a timeout, as the PSI 1 message stating to store 
                // the data inside an image is not answered by the controller.
            }
            catch (Exception)
            {
                // A bare throw preserves the original stack trace for every other failure.
                throw;
            }
        }

        private static void DeleteScreenCaptureMk5()
        {
            //delete ftp component
            int nrRetries = 0;

            do
            {
                // Only failures increment the counter, so a successful delete does not end the
                // loop; the next attempt runs immediately.
                try
                {
                    //Ftp request initialization
                    FtpWebRequest ftpWebRequestDelete = (FtpWebRequest)WebRequest.Create(new Uri($"ftp://{IpAddressController}/SCREENCAPTURE.txt"));
                    ftpWebRequestDelete.Method = WebRequestMethods.Ftp.DeleteFile;
                    ftpWebRequestDelete.Credentials = NetworkCredential;
                    ftpWebRequestDelete.GetResponse();
                }
                catch (Exception)
                {
                    // 500 ms pause after each failure, about 3 s in total for six failures.
                    Thread.Sleep(500);
                    nrRetries++;
                }

            } while (nrRetries <= MaxRetries);
        }

        /// <summary>
        /// Downloads the whole capture file into a new MemoryStream and reports its length;
        /// cancellation is checked once, before the request.
        /// </summary>
        private static void GetScreenCaptureMk5()
        {
            Stream ftpStream = null;

            try
            {
                //cancellation check
                CancelToken.ThrowIfCancellationRequested();

                //Ftp request initialization
                FtpWebRequest ftpWebRequestDownload = (FtpWebRequest)WebRequest.Create(new Uri($"ftp://{IpAddressController}/SCREENCAPTURE.txt"));
                ftpWebRequestDownload.Method = WebRequestMethods.Ftp.DownloadFile;
                ftpWebRequestDownload.UseBinary = true;
                ftpWebRequestDownload.Credentials = NetworkCredential;

                using (ftpStream = ftpWebRequestDownload.GetResponse().GetResponseStream())
                {
                    MemoryStream = new MemoryStream();
                    byte[] buffer = new byte[2048];

                    // Copies in 2048-byte chunks until Read returns 0 at the end of the FTP
                    // stream.
                    int bytesRead = ftpStream.Read(buffer, 0, buffer.Length);
                    while (bytesRead > 0)
                    {
                        MemoryStream.Write(buffer, 0, bytesRead);
                        bytesRead = ftpStream.Read(buffer, 0, buffer.Length);
                    }

                    // Reports the byte count of this download, not a percentage; callers can
                    // compare it with MaxStreamSize.
                    ProgressScreenCapture?.Report((int)MemoryStream.Length);
                }     
            }
            catch (WebException ex)
            {
                // Response is null when no server reply was received, for example when the
                // connection failed.
                FtpWebResponse response = (FtpWebResponse)ex.Response;
                // FTP status 550 (file unavailable) becomes a ScreenCaptureException; any other
                // WebException is rethrown unchanged.
                if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    throw new ScreenCaptureException("Unable to find the image file on the controller", ex);
                }
                
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ftpStream?.Close();
            }
        }

        /// <summary>
        /// Decodes little-endian RGB565 pixels row by row into a 320×240 bitmap.
        /// </summary>
        private static Bitmap ConvertMemoryStreamToBitmap()
        {
            Bitmap bitmap320x240 = new Bitmap(320, 240);

            if (MemoryStream == null)
                return null;

            // Rewinds because writing left the position at the end of the data.
            MemoryStream.Position = 0;

            for (int y = 0; y < 240; y++)
            {
                for (int x = 0; x < 320; x++)
                {
                    // ReadByte returns -1 past the end, which casts to 0xFF, so a short stream
                    // yields bright pixels instead of an error.
                    byte LSB = (byte)MemoryStream.ReadByte();
                    byte MSB = (byte)MemoryStream.ReadByte();
                    UInt16 color16 = (UInt16)((MSB << 8) | LSB);

                    // Each 5- or 6-bit field is shifted up to 8 bits; bytes 0x1F, 0xF8 give
                    // 0xF81F, which decodes to red 248, green 0 and blue 248.
                    int red = ((color16 >> 11) & 0b011111) << 3;    //5bits : 00011111
                    int green = ((color16 >> 5) & 0b111111) << 2;   //6bits : 00111111
                    int blue = ((color16 >> 0) & 0b011111) << 3;    //5bits : 00011111
                    bitmap320x240.SetPixel(x, y, Color.FromArgb(red, green, blue));
                    // Checked once per pixel, so cancelling stops decoding within one pixel.
                    CancelToken.ThrowIfCancellationRequested();
                }
            }
            return bitmap320x240;
        }

        /// <summary>
        /// Header-only request with no records; CreateScreenCaptureAsync sends it and ignores a
        /// missing reply.
        /// </summary>
        private static Mk5UdpMessage CreateMk5ScreenCaptureCommand()
        {
            Mk5UdpMessage psiMessage = new Mk5UdpMessage();

            psiMessage.SetDataHeader(ePsiFunc.PDO, 0xFF10, eACFunc.write, 0, 1, 0);

            return psiMessage;
        }

        /// <summary>
        /// Downloads screen.bmp and decodes it with GDI+ in one pass.
        /// </summary>
        private static Bitmap GetScreenCaptureMk5s()
        {
            Stream ftpStream = null;

            try
            {
                //Ftp request initialization
                FtpWebRequest ftpWebRequestDownload = (FtpWebRequest)WebRequest.Create(new Uri($"ftp://{IpAddressController}/screen.bmp"));
                ftpWebRequestDownload.Method = WebRequestMethods.Ftp.DownloadFile;
                ftpWebRequestDownload.UseBinary = true;
                ftpWebRequestDownload.Credentials = NetworkCredential;

                using (ftpStream = ftpWebRequestDownload.GetResponse().GetResponseStream())
                {
                    using (Bitmap streamBitmap = new Bitmap(ftpStream))
                    {
                        // A Bitmap built from a stream needs that stream for its whole lifetime,
                        // so a detached copy is returned before the stream is disposed.
                        return new Bitmap(streamBitmap);
                    }
                }
            }
            catch (WebException ex)
            {
                FtpWebResponse response = (FtpWebResponse)ex.Response;
                if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    throw new ScreenCaptureException("Unable to find the image file on the controller", ex);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ftpStream?.Close();
            }
        }

        /// <summary>
        /// Write request carrying one record: index 0x3400, subindex 0x16, value 1.
        /// </summary>
        private static Mk5UdpMessage CreateMk5sScreenCaptureCommand()
        {
            Mk5UdpMessage psiMessage = new Mk5UdpMessage();

            //create screen capture command
            psiMessage.SetDataHeader(ePsiFunc.Question, 0x0001, eACFunc.write, 0, 1, 0);
            psiMessage.Add(0x3400, (byte)0x16, (byte)0x00, (byte)0, (byte)0x00, (byte)0x00, (byte)1);

            return psiMessage;
        }
    }
}
