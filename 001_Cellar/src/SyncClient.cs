/*
 * Runs one TCP session with the sync server and drives the registered listeners through it in a
 * strict request/reply exchange. Start resolves the host and connects. Then, for each listener in
 * the order it was added, it calls Initialize, writes every message SendMessage yields, reads one
 * framed reply per message for HandleMessage, and finally calls UnInitialize. After all listeners,
 * a two-byte closing sequence is written. Failures are caught and reported through SetLastError
 * and the Error event, and WorkComplete fires only when the whole exchange finished.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;

namespace MibeTo.Mobile.Framework 
{
	///<summary>Manage connection with MibeTo server</summary>
	public class SyncClient
	{
		private string m_server;
		private int m_port;
		/// <summary>
		/// Listeners in registration order. Start runs them in this order, so a listener added
		/// later starts only after the earlier ones are done.
		/// </summary>
		private ArrayList m_list = new ArrayList();
		private Cellar m_cellar = null;
		private Exception m_lastError = null;

		/// <summary>Create a SyncClient instance.</summary>
		/// <param name="server">server address</param>
		/// <param name="port">access TCP/IP port</param>
		internal SyncClient(string server, int port, Cellar cellar)
		{
			// A null name and a whitespace-only name both throw ArgumentNullException. Ports below
			// 1025 throw ArgumentOutOfRangeException, so 1025 is the smallest port accepted.
			if(server == null)
			{
				throw new System.ArgumentNullException("server");
			}
			if(server.Trim() == String.Empty)
			{
				throw new System.ArgumentNullException("server");
			}
			if(port < 1025) // must be above reserved ports
			{
				throw new System.ArgumentOutOfRangeException("port");
			}
			m_cellar = cellar;
			m_server = server;
			m_port = port;
		}

		internal Cellar Cellar 
		{
			get
			{
				return m_cellar;
			}
		}

		internal void Add(ISocketListener listener)
		{
			m_list.Add(listener);
		}

		internal void Remove(ISocketListener listener)
		{
			m_list.Remove(listener);
		}

		/// <summary>
		/// Initialize connection with MibeTo server
		/// </summary>
		public void Start()
		{
			BinaryReader streamReader=null;
			BinaryWriter streamWriter=null;
			NetworkStream stream=null;
			bool error = true;
			
			Socket tcpClient = null;
			try
			{
				// Resolve server hosting the tcp service
				IPHostEntry hostEntry = Dns.Resolve(m_server);
				// Only the first resolved address is tried.
				IPAddress ipAddress = hostEntry.AddressList[0];
				
				IPEndPoint hostEndPoint = new IPEndPoint(ipAddress, m_port);
				// Create a TCP/IP socket.
				tcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );				
				
				try
				{
					// Linger is on with a 10-second timeout, so closing the socket waits for
					// pending data such as the closing sequence.
					LingerOption lo = new LingerOption(true, 10);
					tcpClient.SetSocketOption(SocketOptionLevel.Socket, 
						SocketOptionName.Linger, lo);
					// Make Connection
		
					tcpClient.Connect(hostEndPoint);
		
					if(!tcpClient.Connected)
					{
						throw new ApplicationException("Impossible de contacter le serveur");
					}
					tcpClient.SetSocketOption(SocketOptionLevel.Socket, 
						SocketOptionName.ReceiveBuffer, 2048);
					FireConnected();
		
					// The stream owns the socket (third argument true), so closing the stream also
					// closes the socket.
					stream = new NetworkStream(tcpClient,FileAccess.ReadWrite,true);
					streamReader = new BinaryReader(stream);
					streamWriter = new BinaryWriter(stream);
	
					for(int i=0;i < m_list.Count;i++)
					{
						ISocketListener listener = (ISocketListener)m_list[i];
						listener.Initialize();
						Message msg = listener.SendMessage();
						while(msg != null)
						{
							byte[] send = msg.Data;
							streamWriter.Write(send,0,send.Length);                     
			
							byte[] buff = new byte[2048];
							// A reply frame is a header byte, a two-byte length in the platform's
							// byte order, then the payload. If the first read returned only the
							// header byte, a second read fetches more so the length can be
							// decoded.
							int i2Read = streamReader.Read(buff,0,buff.Length);
							if(i2Read == 1)
							{
								i2Read += stream.Read(buff,1,buff.Length - 1);
							}
							// When nothing beyond the header was read, no reply is handled and the
							// next message is sent.
							if(i2Read > 1)
							{
								UInt16 iLen = BitConverter.ToUInt16(buff,1);
								if(iLen == 0 || iLen > buff.Length + 1)
								{
									throw new IOException("Longueur de trame invalide");
								}
								// The loop waits for one byte fewer than the length field says.
								// For a field of 40, reading continues until at least 39 bytes are
								// in the buffer. A zero length is rejected before this decrement.
								iLen--;
								while(iLen > i2Read)
								{
									// Waiting complete response
									int iRead = stream.Read(buff,i2Read,buff.Length-i2Read);
									if(iRead <= 0)
									{
										throw new IOException("Connexion interrompue");
									}
									i2Read += iRead;
								}

								EventLog2.Write("Record Header (" + buff[0] + ")  len = (" + (iLen + 1) + ")  receive = (" + i2Read + ")");
								
								// The payload, which is everything after the three prefix bytes,
								// becomes a new Message under the received header. Its read offset
								// is rewound so the listener parses it from the start.
								Message mReceive = new Message(buff[0],false,i2Read - 3);
								mReceive.Append(buff,3,i2Read - 3);
								mReceive.ResetOffSet();
								// A false return drops this listener's remaining messages;
								// UnInitialize still runs for it.
								if(!listener.HandleMessage(mReceive))
								{
									break;
								}
							}
							msg = listener.SendMessage();
						}
						listener.UnInitialize();
					}

					// Sent once, after every listener has finished. error is cleared only after
					// this write, so WorkComplete needs the full run to succeed.
					byte[] quit = new byte[2];
					quit[0] = 0xab;
					quit[1] = 0xac;
					streamWriter.Write(quit);
					EventLog2.Write("Exit message");
					error = false;

				}
				catch(IOException ioe)
				{
					// An exception raised inside the listener loop skips UnInitialize for the
					// current listener and every later one.
					SetLastError(ioe);
				}
				catch(ArgumentNullException ae)
				{
					SetLastError(ae);
				}
				catch(SocketException se)
				{
					SetLastError(se);
				}
				catch(Exception exc)
				{
					SetLastError(exc);
				}
			}
			catch(Exception ex)
			{
				SetLastError(ex); 
			}
			finally
			{
				if(streamReader != null)
				{
					streamReader.Close();
					streamReader = null;
				}
				if(streamWriter != null)
				{
					streamWriter.Close();
					streamWriter = null;
				}
				if(stream != null)
				{
					stream.Close();
					stream = null;
				}
				// Close runs in its own try because tcpClient is still null when name resolution
				// or socket creation failed. Such a failure is logged, not rethrown.
				try
				{
					tcpClient.Close();
					tcpClient = null;
				}
				catch(Exception exc) 
				{
					EventLog2.Write(exc);
				}
			}
			if(!error)
			{
				FireWorkComplete();
			}
		}

		private EventHandler m_EvdWorkComplete;

		public event EventHandler WorkComplete
		{
			add
			{
				m_EvdWorkComplete += value;
			}
			remove
			{
				m_EvdWorkComplete -= value;
			}
		}
		private void FireWorkComplete()
		{
			if(m_EvdWorkComplete != null)
			{
				m_EvdWorkComplete(this, EventArgs.Empty);
			}
		}

		private EventHandler m_connected;

		/// <summary>Event fired when connection is complete</summary>
		public event EventHandler Connected
		{
			add
			{
				m_connected += value;
			}
			remove
			{
				m_connected -= value;
			}
		}
		private void FireConnected()
		{
			if(m_connected != null)
			{
				m_connected(this, EventArgs.Empty);
			}
		}

		private EventHandler m_error;

		/// <summary>Event fired when an error occured</summary>
		public event EventHandler Error
		{
			add
			{
				m_error += value;
			}
			remove
			{
				m_error -= value;
			}
		}

		/// <summary>
		/// The exception is stored for GetLastError before Error is raised, so handlers can read
		/// it. A later failure replaces the earlier one.
		/// </summary>
		private void SetLastError(Exception e)
		{
			m_lastError = e;
			if(m_error != null)
			{
				m_error(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Return the last error if any
		/// </summary>
		/// <returns>Error in if production, null otherwise</returns>
		public Exception GetLastError()
		{
			return m_lastError;
		}

		/// <summary>
		/// Number of registered listeners.
		/// </summary>
		public int Count
		{
			get 
			{ 
				return m_list.Count;
			}
		}

	}

}
