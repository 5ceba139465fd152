/*
 * Listens on the socket from a thread-pool thread and turns each received datagram into an
 * InstrumentDto, using the broadcasting library's getDevice, then adds it to the shared result.
 * The loop ends only when a receive times out: the result type becomes SUCCESS if any instrument
 * was collected, otherwise NOT_FOUND. Any other exception is recorded in HasErrors and
 * ErrorMessage. In every case the socket is closed and the wait handle is signalled, so a caller
 * blocked on it reads a finished result.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.mt.Torretia.common.broadcasting;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
	class IdentifyResponseHandler
		: BroadcastResponseHandler
	{
		public IdentifyResponseHandler( Socket client, int port, EventWaitHandle waitHandle )
			: base( client, port, waitHandle )
		{

		}

		public override void Proccess()
		{
			ThreadPool.QueueUserWorkItem( ( o ) =>
			{
				var @continue = true;
				try
				{
					while( @continue )
					{
						try
						{
							var endPoint = new IPEndPoint( IPAddress.Any, _port );

							var data = new byte[1024];
							EndPoint remoteEP = (EndPoint) endPoint;
							// remoteEP is filled with the sender's address; the buffer takes at
							// most 1024 bytes of the datagram.
							_client.ReceiveFrom( data, ref remoteEP);
							var remoteEndPoint = remoteEP as IPEndPoint;

							var brh = new com.mt.Torretia.common.broadcasting.BroadcastResponseHandler();
							if( remoteEndPoint != null )
							{
								var bContinue = true;
								var jsonResponse = brh.getDevice( remoteEndPoint.Address.ToString(), remoteEndPoint.Port, data );
								if( jsonResponse != null )
								{
									if( bContinue )
									{
										var instr = new InstrumentDto()
										{
											Ip = jsonResponse.getString( "ip" ),
											Port = jsonResponse.getInt( "port" ),
											Message = jsonResponse.getString( "message" )
										};
										_result.Instruments.Add( instr );
									}
								}
							}
						}
						catch( SocketException ex )
						{
							// Other socket errors are swallowed and the loop receives again; only
							// a timeout ends discovery.
							if( ex.SocketErrorCode == SocketError.TimedOut )
							{
								@continue = false;
								_result.ResultType = _result.Instruments.Count > 0 ? BroadcastResultType.SUCCESS : BroadcastResultType.NOT_FOUND;
							}
						}
					}
				}
				catch( Exception ex )
				{
					_result.HasErrors = true;
					_result.ErrorMessage = ex.Message;
				}
				finally
				{
					_client.Close();
					_client = null;
					// Signalled last, after the result fields and socket are settled.
					_waitHandle.Set();
				}
			} );
		}
	}
}
