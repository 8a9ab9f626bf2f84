/*
 * Sends one UDP datagram to a controller and waits for one reply, opening a new UdpClient bound to
 * the network card for each call and closing it afterwards. A named semaphore lets only one call
 * run at a time, and each step is limited by a 2-second timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.UDP
{
	public class UdpClientWrapper : IUdpClientWrapper
	{
		private const int ReceiveTimeout = 2000;
		private UdpClient udpClient;
		/// <summary>
		/// Because the semaphore is named, it is a system-wide object, so any process on the
		/// machine that opens the same name shares the single slot.
		/// </summary>
		private static readonly Semaphore semaphore = new Semaphore(1, 1, "TheOneAndOnlyUdpClientSemaphore");

		public bool IsBusy { get; private set; }

		private void InitConnection(IPEndPoint networkcardEndPoint)
		{
			udpClient = new UdpClient(networkcardEndPoint);
		}

		private void CloseConnection()
		{
			try
			{
				udpClient.Client.Close();
			}
			catch (ObjectDisposedException e)
			{
				System.Console.WriteLine(e.ToString());
			}
			catch (Exception exc)
			{
				System.Console.WriteLine(exc.ToString());
			}
		}

		public async Task<byte[]> SendReceiveDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, byte[] data)
		{
			// When the semaphore is not acquired within 6 seconds, a TimeoutException is thrown
			// before the try block, so Release only runs for a held semaphore.
			if (!semaphore.WaitOne(6000))
			{
				throw new TimeoutException();
			}

			try
			{
				IsBusy = true;
				InitConnection(networkcardEndPoint);
				// The send waits at most 2 seconds; if the delay finishes first, the send is not
				// checked and the code continues to the receive.
				await Task.WhenAny(udpClient.SendAsync(data, data.Length, controllerEndPoint), Task.Delay(ReceiveTimeout)).ConfigureAwait(continueOnCapturedContext: false);
				await Task.Delay(40).ConfigureAwait(continueOnCapturedContext: false);
				// WhenAny returns whichever task finished first; if the delay won, the result is
				// not a Task<UdpReceiveResult>, so a TimeoutException is thrown.
				if (await Task.WhenAny(udpClient.ReceiveAsync(), Task.Delay(ReceiveTimeout)).ConfigureAwait(continueOnCapturedContext: false) is Task<UdpReceiveResult> task)
				{
					return task.Result.Buffer;
				}

				throw new TimeoutException();
			}
			finally
			{
				IsBusy = false;
				// Closing the socket here lets the next call bind the same network-card endpoint
				// again.
				CloseConnection();
				semaphore.Release();
			}
		}
	}
}
