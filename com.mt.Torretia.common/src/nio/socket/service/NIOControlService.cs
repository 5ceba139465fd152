/*
 * Runs one selector thread that owns every instrument socket this class opens and does all socket
 * work on it. Other threads hand over connects, disconnects, commands and most data-acquisition
 * requests through queues, and each pass of run handles them in a fixed order. After that it
 * selects once for up to 50 ms and handles connect, write and read readiness. Each connection is
 * named by a random UUID attached to its selection key. The same UUID keys its 1024-byte buffers,
 * its response parser and, while connecting, its pending entry. Parsed responses go to the
 * communication service or to the data-acquisition service.
 */
using java.io;
using java.lang;
using java.net;
using java.nio;
using java.nio.channels;
using java.util;
using java.util.concurrent;
using System.Runtime.CompilerServices;
using com.mt.Torretia.common.data.acquisition.service;
using com.mt.Torretia.common.nio.socket.model;
using com.mt.Torretia.common.model.instrument;
using com.mt.Torretia.common.model.program;
using com.mt.Torretia.common.model;
using IKVM.Runtime;
namespace com.mt.Torretia.common.nio.socket.service
{
	public class NIOControlService : Thread
	{
		/// <summary>
		/// Fair single-permit lock, static and so shared by all instances. It guards
		/// incomingCommands while sendCommand scans it for duplicates and while run drains and
		/// requeues it.
		/// </summary>
		private static readonly Semaphore SEMAPHORE = new Semaphore(1, true);
		
		private readonly int READ_BUFFER_SIZE;
		
		/// <summary>
		/// Matches the 5000 ms limit that cleanUpConnectionPool allows a connect to stay pending
		/// before failing it.
		/// </summary>
		private const int CONNECTION_CONFIRM_TIMEOUT = 5000;
		/// <summary>
		/// Matches the 1000 ms cap on the read loop in readData.
		/// </summary>
		private const int READ_TIMEOUT = 1000;
		/// <summary>
		/// Matches the 50 ms wait passed to selector.select in run.
		/// </summary>
		private const int SELECTOR_TIMEOUT = 50;
		/// <summary>
		/// Matches the 50 ms sleep run takes when no channel is registered.
		/// </summary>
		private const int EMPTY_SELECTOR_TIMEOUT = 50;
		
		private readonly string DA_STOPPED_MSG;
		
		private readonly NIOCommunicationService communicationService;
		
		/// <summary>
		/// Shared by the selector thread, a pool thread that creates it and public callers that
		/// pause or resume it; null means no acquisition service exists.
		/// </summary>
		private DataAcquisitionService dataAcquisitionService;
		
		/// <summary>
		/// These queues are filled by public methods on any thread and emptied only by run on the
		/// selector thread.
		/// </summary>
		private readonly Queue incomingConnectionsQueue;
		
		private readonly Queue incomingDisconnectsQueue;
		
		/// <summary>
		/// Commands waiting to be written; run takes one per pass and puts the others back at the
		/// tail.
		/// </summary>
		private readonly BlockingQueue incomingCommands;
		
		private readonly Queue startDataAcquisitionQueue;
		
		private readonly Queue stopDataAcquisitionQueue;
		
		private readonly Queue dataAcquisitionResultsQueue;
		
		private readonly Queue statusDataAcquisitionResultsQueue;
		
		/// <summary>
		/// The four maps are keyed by the connection UUID stored as the selection key attachment,
		/// and are read and written from the selector thread.
		/// </summary>
		private readonly Map responseBuffers;
		
		private readonly Map commandBuffers;
		
		/// <summary>
		/// Holds connections from createConnect whose connect has not finished. Each entry leaves
		/// on success or failure in confirmConnection, or on timeout in cleanUpConnectionPool.
		/// </summary>
		private readonly Map pendingConnections;
		
		private readonly Map responseParsers;
		
		/// <summary>
		/// Fixed pool of 10 threads that runs data-acquisition creation and result reading off the
		/// selector thread.
		/// </summary>
		private readonly ExecutorService executorService;
		
		private TorretiaLogger LOG;
		
		private Selector selector;
		
		/// <summary>
		/// Counts responses pushed into the data-acquisition service; incremented only on the
		/// selector thread.
		/// </summary>
		public int daReceivedCnt;
		
		/// <summary>
		/// Set by abort; run checks it after each pass and leaves the loop.
		/// </summary>
		private bool aborted;
		
		// Synchronized with destroyDataAcquisitionService: it runs on a pool thread, the destroy on
		// the selector thread.
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void createDataAcquisitionService(TorretiaDataAcquisitionRequest request)
		{
			// Only the first request creates and starts the service; later requests reuse it and
			// just register their instruments on it.
			if (null == dataAcquisitionService)
			{
				dataAcquisitionService = new DataAcquisitionService(request, request.getProgramLines().ToArray(), request.getIntegrationConfigurations().ToArray(), LOG);
				dataAcquisitionService.start();
			}
			foreach (InstrumentMappedModel instrumentMappedModel in request.getMappedInstrumentModels())
			{
				dataAcquisitionService.registerInstrument(instrumentMappedModel.getInstrumentModel(), instrumentMappedModel.getInstrumentSerialNumber(), instrumentMappedModel.getUuid(), instrumentMappedModel.getDataRate(), instrumentMappedModel.getInstrumentSettings());
			}
			// The service is left paused after setup, so acquisition starts only on a later resume
			// or toggle.
			dataAcquisitionService.pauseDataAcquisition();
			request.getCallback().success();
		}
		
		/// <summary>
		/// Walks every registered key and tears down connections whose channel is closed or whose
		/// connect has been pending for 5000 ms or more. For example, a connect started at t=1000
		/// fails on the first pass at t&gt;=6000. Runs at the start of every pass of run and after
		/// each connection failure.
		/// </summary>
		private void cleanUpConnectionPool()
		{
			Iterator iterator = selector.keys().iterator();
			while (iterator.hasNext())
			{
				SelectionKey selectionKey = (SelectionKey)iterator.next();
				if (!selectionKey.isValid())
				{
					continue;
				}
				SocketChannel socketChannel = (SocketChannel)selectionKey.channel();
				// The attachment is the connection UUID set at registration, so it keys the
				// pending map and is passed on to destroyConnection.
				string text = selectionKey.attachment().ToString();
				if (null == socketChannel || !socketChannel.isOpen())
				{
					LOG.debug(new StringBuilder().append("Key ID: ").append(text).append(" is closed")
						.toString());
					destroyConnection(new TorretiaConnection(text, null));
				}
				else if (!socketChannel.isConnected() || socketChannel.isConnectionPending())
				{
					// Only keys still in pendingConnections can time out; an unconnected channel
					// without a pending entry is left alone.
					if (pendingConnections.containsKey(text) && java.lang.System.currentTimeMillis() - ((TorretiaConnection)pendingConnections.get(text)).getConnectionStartedTime() >= 5000)
					{
						// The waiting caller gets "Device unavailable" and its logger is disposed
						// before the pending entry and the key are removed.
						LOG.debug(new StringBuilder().append("Key ID: ").append(text).append(" is timeout")
							.toString());
						LOG.debug("NIOControlService->cleanUpConnectionPool: clean up");
						((TorretiaConnection)pendingConnections.get(text)).getCallback().error("Device unavailable");
						((TorretiaConnection)pendingConnections.get(text)).getLogger().dispose();
						pendingConnections.remove(text);
						destroyConnection(new TorretiaConnection(text, null));
					}
				}
			}
		}
		
		/// <summary>
		/// A service that exists and is not paused takes the result request itself. When the
		/// service is absent or paused, a DataAcquisitionReaderTask serves the request on a pool
		/// thread instead.
		/// </summary>
		private void readDataAcquisitionData(TorretiaDataAcquisitionResult result)
		{
			if (null != dataAcquisitionService && !dataAcquisitionService.isPausing())
			{
				dataAcquisitionService.pushDataAcquisitionResultRequest(result);
				return;
			}
			// The Thread is only used as a Runnable: the pool calls its run, which runs the task,
			// and the Thread itself is never started.
			executorService.execute(new Thread(new DataAcquisitionReaderTask(this, result)));
		}
		
		/// <summary>
		/// Interrupts the current service with the stop request, which is null when abort calls
		/// this. It then drops the reference so the next start request builds a fresh service.
		/// Nothing happens when no service exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void destroyDataAcquisitionService(TorretiaDataAcquisitionRequest request)
		{
			LOG.debug("NIOControlService->destroyDataAcquisitionService: start");
			if (null != dataAcquisitionService)
			{
				dataAcquisitionService.interrupt(request);
				dataAcquisitionService = null;
			}
			LOG.debug("NIOControlService->destroyDataAcquisitionService: end");
		}
		
		/// <summary>
		/// Forwards a status request to the service, or fails it at once with "Data Acquisition
		/// stopped" when none exists; a paused service still receives it.
		/// </summary>
		private void checkDataAcquisitionStatus(TorretiaDataAcquisitionResult result)
		{
			if (null != dataAcquisitionService)
			{
				dataAcquisitionService.pushDataAcquisitionStatusRequest(result);
				return;
			}
			LOG.debug("NIOControlService->checkDataAcquisitionStatus: Data Acquisition stopped");
			result.getCallback().error("Data Acquisition stopped");
		}
		
		/// <summary>
		/// Opens a connection or reuses one. A request for a host and port that is already pending
		/// is refused with "Device unavailable". A request matching a registered channel gets that
		/// channel's UUID back through success, and no new socket is opened. Otherwise a new
		/// non-blocking channel is registered for connect readiness, and confirmConnection or the
		/// timeout in cleanUpConnectionPool settles it.
		/// </summary>
		private void createConnect(TorretiaConnection connection)
		{
			try
			{
				LOG.debug(new StringBuilder().append("start connecting to ").append(connection.getDestinationHost()).append(":").append(connection.getDestinationPort())
					.toString());
				Iterator iterator = pendingConnections.values().iterator();
				while (iterator.hasNext())
				{
					TorretiaConnection torretiaConnection = (TorretiaConnection)iterator.next();
					if (torretiaConnection.getDestinationHost().Equals(connection.getDestinationHost()) && torretiaConnection.getDestinationPort() == connection.getDestinationPort())
					{
						LOG.debug("NIOControlService->createConnect: connection is pending");
						connection.getCallback().error("Device unavailable");
						connection.getLogger().dispose();
						return;
					}
				}
				Iterator iterator2 = selector.keys().iterator();
				while (iterator2.hasNext())
				{
					SelectionKey selectionKey = (SelectionKey)iterator2.next();
					if (selectionKey.isValid())
					{
						SocketChannel socketChannel = (SocketChannel)selectionKey.channel();
						string hostAddress = socketChannel.socket().getInetAddress().getHostAddress();
						if (hostAddress.Equals(connection.getDestinationHost()) && socketChannel.socket().getPort() == connection.getDestinationPort())
						{
							LOG.debug(new StringBuilder().append("Existing connection found! : ").append(selectionKey.attachment().ToString())
								.toString());
							connection.getCallback().success(selectionKey.attachment().ToString());
							connection.getLogger().dispose();
							return;
						}
					}
				}
				SocketChannel socketChannel2 = SocketChannel.open();
				socketChannel2.configureBlocking(false);
				InetSocketAddress inetSocketAddress = new InetSocketAddress(connection.getDestinationHost(), connection.getDestinationPort());
				// In non-blocking mode the handshake may still be running when connect returns;
				// finishConnect in confirmConnection completes it.
				socketChannel2.connect(inetSocketAddress);
				string text = UUID.randomUUID().toString();
				// Interest 8 is OP_CONNECT; the random UUID attached here identifies the
				// connection in every other method.
				socketChannel2.register(selector, 8, text);
				LOG.debug(new StringBuilder().append("connected, UID assigned: ").append(text)
					.toString());
				// Both buffers are fixed at 1024 bytes for the life of the connection.
				responseBuffers.put(text, ByteBuffer.allocate(1024));
				commandBuffers.put(text, ByteBuffer.allocate(1024));
				// cleanUpConnectionPool measures the 5000 ms connect timeout from this start time.
				connection.setConnectionStartedTime(java.lang.System.currentTimeMillis());
				pendingConnections.put(text, connection);
				// One parser per connection, built for the requested instrument model, turns the
				// bytes read into responses.
				responseParsers.put(text, InstrumentFactory.createInstrument(connection.getInstrumentModel(), LOG));
			}
			catch (System.Exception ex)
			{
				// A failure that does not map to a java.lang.Exception is rethrown. Otherwise the
				// request fails with the exception's message and the pool is swept.
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				LOG.debug(new StringBuilder().append("NIOControlService->createConnect: Exception during connecting").append(error.getMessage())
					.toString());
				connection.getCallback().error(error.getMessage());
				cleanUpConnectionPool();
			}
		}
		
		/// <summary>
		/// Finds the key whose attachment equals the connection's UUID and drops its buffers and
		/// parser. It tells the communication service about the disconnect, then closes the channel
		/// and cancels the key. A null or unknown UUID matches nothing. Used for requested
		/// disconnects and after every connection failure.
		/// </summary>
		private void destroyConnection(TorretiaConnection connection)
		{
			Iterator iterator = selector.keys().iterator();
			while (iterator.hasNext())
			{
				SelectionKey selectionKey = (SelectionKey)iterator.next();
				if (null != connection.getUuid() && connection.getUuid().Equals(selectionKey.attachment().ToString()))
				{
					LOG.debug(new StringBuilder().append("destroyConnection: ").append(connection.getUuid())
						.toString());
					commandBuffers.remove(connection.getUuid());
					responseBuffers.remove(connection.getUuid());
					responseParsers.remove(connection.getUuid());
					if (null != selectionKey.channel())
					{
						SocketChannel socketChannel = (SocketChannel)selectionKey.channel();
						// The communication service hears of the disconnect before the channel is
						// closed, even if closing then fails.
						communicationService.processDisconnect(connection.getUuid());
						try
						{
							LOG.debug(new StringBuilder().append("disconnecting from ").append(socketChannel.getRemoteAddress())
								.toString());
							if (selectionKey.channel().isOpen())
							{
								selectionKey.channel().close();
							}
							// A cancelled key is not selected again and leaves selector.keys() on
							// the next select.
							selectionKey.cancel();
							if (null != connection.getCallback())
							{
								// Success is reported only when the close and the cancel did not
								// throw.
								connection.getCallback().success();
							}
						}
						catch (System.Exception ex)
						{
							Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
							if (error == null)
							{
								throw;
							}
							LOG.debug(new StringBuilder().append("an exception during disconnect: ").append(error.getMessage())
								.toString());
							error.printStackTrace();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Arms the command's connection by setting interest 5 (OP_READ | OP_WRITE) on the key with
		/// the matching UUID. The write itself happens later in the same pass of run if that key is
		/// reported writable. A missing or invalid key fails the command with "Device unavailable"
		/// instead.
		/// </summary>
		private void prepareChannel4Write(TorretiaCommand command)
		{
			bool connectionFound = false;
			bool connectionValid = false;
			Iterator iterator = selector.keys().iterator();
			while (iterator.hasNext())
			{
				SelectionKey selectionKey = (SelectionKey)iterator.next();
				if (null != command.getUuid() && command.getUuid().Equals(selectionKey.attachment().ToString()))
				{
					connectionFound = true;
					connectionValid = selectionKey.isValid();
					if (connectionValid)
					{
						selectionKey.interestOps(5);
					}
				}
			}
			if (!connectionFound || !connectionValid)
			{
				LOG.debug(new StringBuilder().append("prepareChannel4Write -> Command '").append(command.getCommand()).append("' isConnectionFound: ")
					.append(connectionFound)
					.append(", isConnectionValid: ")
					.append(connectionValid)
					.toString());
				command.pollCallback().error("Device unavailable");
			}
		}
		
		/// <summary>
		/// Encodes the command text as Windows-1252, one byte per character. Any failure, whether
		/// in encoding or in writing, tears the connection down through handleWriteException.
		/// </summary>
		private void writeASCIIData(SelectionKey key, TorretiaCommand command)
		{
			try
			{
				writeData(key, command, java.lang.String.instancehelper_getBytes(command.getCommand(), "Windows-1252"));
			}
			catch (System.Exception ex)
			{
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				handleWriteException(key.attachment().ToString(), error);
			}
		}
		
		/// <summary>
		/// Sends the command's raw bytes unchanged; failures are handled as for text commands.
		/// </summary>
		private void writeBinaryData(SelectionKey key, TorretiaCommand command)
		{
			try
			{
				writeData(key, command, command.getBinaryCommand());
			}
			catch (System.Exception ex)
			{
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				handleWriteException(key.attachment().ToString(), error);
			}
		}
		
		/// <summary>
		/// Completes a connect the selector reported as connectable. On success the caller receives
		/// the UUID and the key switches to read interest (1). The connection is then handed to the
		/// communication service with its instrument model and logger. Every other outcome,
		/// including finishConnect returning false or no pending entry, goes to the catch: the
		/// caller gets the error message and the connection is destroyed.
		/// </summary>
		private void confirmConnection(SelectionKey key)
		{
			LOG.debug("confirm connection");
			// With no pending connections at all the key is left as it is; run then sets it to
			// read interest.
			if (pendingConnections.isEmpty())
			{
				return;
			}
			string uuid = key.attachment().ToString();
			SocketChannel channel = (SocketChannel)key.channel();
			try
			{
				if (null != pendingConnections.get(uuid) && channel.finishConnect())
				{
					((TorretiaConnection)pendingConnections.get(uuid)).getCallback().success(uuid);
					key.interestOps(1);
					communicationService.addConnection(uuid, ((TorretiaConnection)pendingConnections.get(uuid)).getInstrumentModel(), ((TorretiaConnection)pendingConnections.get(uuid)).getLogger());
					pendingConnections.remove(uuid);
				}
				else
				{
					// Routes the unfinished and unknown cases into the same failure handling as a
					// thrown error.
					throw new ConnectionPendingException();
				}
			}
			catch (System.Exception ex)
			{
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				LOG.debug(new StringBuilder().append("cannot connect!: ").append(error.getLocalizedMessage())
					.toString());
				if (null != pendingConnections.get(uuid))
				{
					LOG.debug(new StringBuilder().append("NIOControlService->confirmConnection: ").append(error.getMessage())
						.toString());
					((TorretiaConnection)pendingConnections.get(uuid)).getCallback().error(error.getMessage());
					((TorretiaConnection)pendingConnections.get(uuid)).getLogger().dispose();
					pendingConnections.remove(uuid);
				}
				// Destroy runs even when the UUID had no pending entry, so a stray connectable key
				// is removed too.
				destroyConnection(new TorretiaConnection(uuid, null));
				cleanUpConnectionPool();
			}
		}
		
		/// <summary>
		/// Reads into the connection's response buffer and lets isBufferProcessed parse after each
		/// read. It loops while bytes keep arriving and the buffer is not fully processed, for at
		/// most 1000 ms. For example, a reply split over two packets gets a second read if the
		/// first parse left bytes unconsumed. A read error destroys the connection and sweeps the
		/// pool.
		/// </summary>
		private void readData(SelectionKey key)
		{
			SocketChannel socketChannel = (SocketChannel)key.channel();
			string uuid = key.attachment().ToString();
			string remoteAddress = "FindThisInCode";
			long startTime = java.lang.System.currentTimeMillis();
			try
			{
				remoteAddress = socketChannel.getRemoteAddress().ToString();
				// A return of -1 means end of stream and 0 means nothing is available now; both
				// end the loop below.
				long bytesRead = socketChannel.read((ByteBuffer)responseBuffers.get(uuid));
				while (!isBufferProcessed(uuid) && bytesRead > 0)
				{
					if (java.lang.System.currentTimeMillis() - startTime >= 1000L)
					{
						break;
					}
					bytesRead = socketChannel.read((ByteBuffer)responseBuffers.get(uuid));
				}
				// End of stream: the instrument closed its socket, so the connection is torn down.
				if (bytesRead < 0)
				{
					destroyConnection(new TorretiaConnection(uuid, null));
					cleanUpConnectionPool();
				}
			}
			catch (System.Exception ex)
			{
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				LOG.debug(new StringBuilder().append("exception during data read: ").append(remoteAddress).append(" - ")
					.append(error.getMessage())
					.toString());
				destroyConnection(new TorretiaConnection(uuid, null));
				cleanUpConnectionPool();
			}
		}
		
		/// <summary>
		/// Writes only when the command belongs to this key. The per-connection buffer is cleared,
		/// filled and flipped, then written in one call. Data over 1024 bytes makes put throw,
		/// which the caller treats as a write failure. After the write the command is handed to the
		/// communication service.
		/// </summary>
		private void writeData(SelectionKey key, TorretiaCommand command, byte[] data)
		{
			SocketChannel socketChannel = (SocketChannel)key.channel();
			string uuid = key.attachment().ToString();
			if (null != command.getUuid() && command.getUuid().Equals(uuid))
			{
				((ByteBuffer)commandBuffers.get(uuid)).clear();
				((ByteBuffer)commandBuffers.get(uuid)).put(data);
				((ByteBuffer)commandBuffers.get(uuid)).flip();
				socketChannel.write((ByteBuffer)commandBuffers.get(uuid));
				communicationService.processIncomingCommand(command);
			}
		}
		
		/// <summary>
		/// Shared failure path for both write kinds: logs, destroys the connection by UUID and
		/// sweeps the pool.
		/// </summary>
		private void handleWriteException(string uuid, Exception e)
		{
			LOG.debug(new StringBuilder().append("Exception during command sending: ").append(e.getMessage())
				.toString());
			destroyConnection(new TorretiaConnection(uuid, null));
			cleanUpConnectionPool();
		}
		
		/// <summary>
		/// Runs the connection's parser over its response buffer and routes every response, each
		/// tagged with the connection UUID. Returns true only when at least one response came out
		/// and the buffer then has nothing remaining. compact keeps any leftover bytes at the front
		/// for the next read.
		/// </summary>
		private bool isBufferProcessed(string uuid)
		{
			bool processed = false;
			List list = ((BaseInstrument)responseParsers.get(uuid)).parseResponse((ByteBuffer)responseBuffers.get(uuid));
			if (!list.isEmpty())
			{
				Iterator iterator = list.iterator();
				while (iterator.hasNext())
				{
					TorretiaResponse torretiaResponse = (TorretiaResponse)iterator.next();
					torretiaResponse.setUuid(uuid);
					// Acquisition responses go only to the data-acquisition service; with no
					// service they are passed to nobody.
					if (torretiaResponse.isDataAcquisition() && null != dataAcquisitionService)
					{
						dataAcquisitionService.pushDataAcquisitionResponse(torretiaResponse);
						communicationService.refreshInstrumentState(uuid);
						daReceivedCnt++;
					}
					else if (!torretiaResponse.isDataAcquisition())
					{
						// Other responses go to the communication service. AUX ones are also fed
						// to the acquisition service, and each such feed increments daReceivedCnt.
						bool responseProcessed = communicationService.processIncomingResponse(torretiaResponse);
						if (torretiaResponse.isAUX() && null != dataAcquisitionService)
						{
							dataAcquisitionService.pushDataAcquisitionResponse(torretiaResponse);
							communicationService.refreshInstrumentState(uuid);
							daReceivedCnt++;
						}
						// A response the communication service did not accept gets one retry after
						// 50 ms. The retry result is not checked, and an interrupt during the
						// sleep skips the retry.
						if (!responseProcessed)
						{
							try
							{
								Thread.sleep(50L);
								communicationService.processIncomingResponse(torretiaResponse);
							}
							catch (InterruptedException ex)
							{
								ex.printStackTrace();
							}
						}
					}
					processed = true;
				}
			}
			// Unconsumed bytes mean a partial response is still waiting, so readData should read
			// again.
			if (((ByteBuffer)responseBuffers.get(uuid)).hasRemaining())
			{
				processed = false;
			}
			((ByteBuffer)responseBuffers.get(uuid)).compact();
			return processed;
		}
		
		/// <summary>
		/// Only builds state. The selector is opened when the thread starts in run, so
		/// destroyAllConnections does nothing before that.
		/// </summary>
		public NIOControlService(NIOCommunicationService communicationService, TorretiaLogger logger)
			: base()
		{
			READ_BUFFER_SIZE = 1024;
			DA_STOPPED_MSG = "Data Acquisition stopped";
			dataAcquisitionService = null;
			// The pool lives as long as the service; run shuts it down when its loop ends.
			executorService = Executors.newFixedThreadPool(10);
			selector = null;
			daReceivedCnt = 0;
			aborted = false;
			
			this.communicationService = communicationService;
			// Blocking queue types let any thread enqueue without further locking.
			incomingConnectionsQueue = new LinkedBlockingQueue();
			incomingDisconnectsQueue = new LinkedBlockingQueue();
			incomingCommands = new LinkedBlockingQueue();
			startDataAcquisitionQueue = new LinkedBlockingQueue();
			stopDataAcquisitionQueue = new LinkedBlockingQueue();
			dataAcquisitionResultsQueue = new LinkedBlockingDeque();
			statusDataAcquisitionResultsQueue = new LinkedBlockingDeque();
			responseBuffers = new HashMap();
			commandBuffers = new HashMap();
			pendingConnections = new HashMap();
			responseParsers = new HashMap();
			
			LOG = logger;
		}
		
		/// <summary>
		/// Queues a command unless one with the same UUID and the same parsed command is already
		/// waiting; a duplicate fails with "The command is already in queue". The scan and the add
		/// both hold SEMAPHORE, so run cannot drain the queue between them. If the wait for the
		/// permit is interrupted, the command is logged and neither queued nor answered.
		/// </summary>
		public virtual void sendCommand(TorretiaCommand candidate)
		{
			try
			{
				SEMAPHORE.acquire();
				try
				{
					bool alreadyQueued = false;
					Iterator iterator = ((Collection)incomingCommands).iterator();
					while (iterator.hasNext())
					{
						TorretiaCommand torretiaCommand = (TorretiaCommand)iterator.next();
						if (torretiaCommand.getUuid().Equals(candidate.getUuid()) && torretiaCommand.parseCommand().Equals(candidate.parseCommand()))
						{
							alreadyQueued = true;
						}
					}
					if (alreadyQueued)
					{
						candidate.pollCallback().error("The command is already in queue");
					}
					else
					{
						incomingCommands.add(candidate);
					}
				}
				finally
				{
					SEMAPHORE.release();
				}
			}
			catch (InterruptedException ex)
			{
				LOG.debug(new StringBuilder().append("NIOControlService -> sendCommand: ").append(ex.getMessage())
					.toString());
			}
		}
		
		/// <summary>
		/// Returns at once; the connect happens on the selector thread and its outcome arrives
		/// through the connection's callback.
		/// </summary>
		public virtual void openConnection(TorretiaConnection connection)
		{
			incomingConnectionsQueue.add(connection);
		}
		
		/// <summary>
		/// The disconnect runs on the selector thread in a later pass.
		/// </summary>
		public virtual void closeConnection(TorretiaConnection connection)
		{
			incomingDisconnectsQueue.add(connection);
		}
		
		/// <summary>
		/// Closes every connection the selector holds, each as closeConnection would (on the
		/// selector thread, the communication service told first).
		/// </summary>
		public virtual void destroyAllConnections()
		{
			if (null == selector)
			{
				return;
			}
			// Iterates a copy of the key set, since the selector thread may change it meanwhile;
			// keys are only queued here, not closed.
			foreach (SelectionKey selectionKey in selector.keys().toArray())
			{
				closeConnection(new TorretiaConnection(selectionKey.attachment().ToString(), null));
			}
		}
		
		/// <summary>
		/// Creation runs later on a pool thread, and the caller is answered through the request's
		/// callback.
		/// </summary>
		public virtual void startDataAcquisition(TorretiaDataAcquisitionRequest request)
		{
			startDataAcquisitionQueue.add(request);
		}
		
		public virtual void getDataAcquisitionStatus(TorretiaDataAcquisitionResult result)
		{
			statusDataAcquisitionResultsQueue.add(result);
		}
		
		/// <summary>
		/// Unlike start and stop, pause and resume act at once on the caller's thread against the
		/// current service, and do nothing when none exists.
		/// </summary>
		public virtual void togglePauseDataAcquisition()
		{
			if (null != dataAcquisitionService)
			{
				if (dataAcquisitionService.isPausing())
				{
					dataAcquisitionService.resumeDataAcquisition();
				}
				else
				{
					dataAcquisitionService.pauseDataAcquisition();
				}
			}
		}
		
		public virtual void pauseDataAcquisitionService()
		{
			if (dataAcquisitionService != null && !dataAcquisitionService.isPausing())
			{
				dataAcquisitionService.pauseDataAcquisition();
			}
		}
		
		public virtual void resumeDataAcquisitionService()
		{
			if (dataAcquisitionService != null && dataAcquisitionService.isPausing())
			{
				dataAcquisitionService.resumeDataAcquisition();
			}
		}
		
		public virtual void stopDataAcquisition(TorretiaDataAcquisitionRequest request)
		{
			stopDataAcquisitionQueue.add(request);
		}
		
		public virtual void getDataAcquisitionResults(TorretiaDataAcquisitionResult result)
		{
			dataAcquisitionResultsQueue.add(result);
		}
		
		/// <summary>
		/// Main loop of the selector thread. Each pass sweeps dead and timed-out connections,
		/// serves one acquisition result, stops or starts acquisition and answers one status
		/// request. It then drains all connects and disconnects, picks one command to write, and
		/// selects and handles ready keys. The loop ends on interrupt or abort; on exit the
		/// selector is closed if open and the pool is stopped.
		/// </summary>
		public override void run()
		{
			try
			{
				selector = Selector.open();
				// Reused lists: drainedCommands holds the queue contents while they are sorted,
				// and deferredCommands holds commands to requeue after the pick.
				ArrayList deferredCommands = new ArrayList();
				ArrayList drainedCommands = new ArrayList();
				while (!isInterrupted())
				{
					try
					{
						cleanUpConnectionPool();
						if (!((Collection)dataAcquisitionResultsQueue).isEmpty())
						{
							// A result request is held back while a stop is waiting. It is served
							// on a later pass, after the stop has destroyed the service, by a
							// reader task.
							if (((Collection)stopDataAcquisitionQueue).isEmpty())
							{
								readDataAcquisitionData((TorretiaDataAcquisitionResult)dataAcquisitionResultsQueue.poll());
							}
							else
							{
								LOG.debug("NIOControlService->run: readDataAcquisitionData after stop");
							}
						}
						// Stop is handled before start in the same pass, so when both are queued
						// together the old service goes away before the new one is created.
						if (!((Collection)stopDataAcquisitionQueue).isEmpty())
						{
							LOG.debug("NIOControlService->run: destroyDataAcquisitionService start");
							destroyDataAcquisitionService((TorretiaDataAcquisitionRequest)stopDataAcquisitionQueue.poll());
							LOG.debug("NIOControlService->run: destroyDataAcquisitionService end");
						}
						if (!((Collection)startDataAcquisitionQueue).isEmpty())
						{
							TorretiaDataAcquisitionRequest request = (TorretiaDataAcquisitionRequest)startDataAcquisitionQueue.poll();
							LOG.debug("NIOControlService->run: createDataAcquisitionService start");
							// Creation runs on a pool thread so the selector loop does not wait
							// for it; the lock on the create and destroy methods keeps it apart
							// from a stop.
							executorService.execute(new Thread(new DataAcquisitionServiceStarter(this, request)));
							LOG.debug("NIOControlService->run: createDataAcquisitionService end");
						}
						if (!((Collection)statusDataAcquisitionResultsQueue).isEmpty())
						{
							checkDataAcquisitionStatus((TorretiaDataAcquisitionResult)statusDataAcquisitionResultsQueue.poll());
						}
						// Unlike commands, connects and disconnects are drained completely each
						// pass.
						while (!((Collection)incomingConnectionsQueue).isEmpty())
						{
							createConnect((TorretiaConnection)incomingConnectionsQueue.poll());
						}
						while (!((Collection)incomingDisconnectsQueue).isEmpty())
						{
							destroyConnection((TorretiaConnection)incomingDisconnectsQueue.poll());
						}
						TorretiaCommand command;
						SEMAPHORE.acquire();
						try
						{
							if (!((Collection)incomingCommands).isEmpty())
							{
								// Sorts the queue: commands passing checkAllCommandsProcessed go
								// straight back, those failing it for a live instrument are
								// deferred, and the rest are dropped without a callback. Example:
								// [A passes, B fails with live instrument, C fails with dead
								// instrument] becomes [A]. A is picked, then B is appended,
								// leaving [B].
								drainedCommands.clear();
								while (!((Collection)incomingCommands).isEmpty())
								{
									drainedCommands.add(((Queue)incomingCommands).poll());
								}
								Iterator iterator = drainedCommands.iterator();
								while (iterator.hasNext())
								{
									TorretiaCommand torretiaCommand = (TorretiaCommand)iterator.next();
									if (communicationService.checkAllCommandsProcessed(torretiaCommand))
									{
										incomingCommands.add(torretiaCommand);
									}
									else if (communicationService.isInstrumentAlive(torretiaCommand.getUuid()))
									{
										deferredCommands.add(torretiaCommand);
									}
								}
							}
							// At most one command is armed for writing per pass.
							command = (TorretiaCommand)((Queue)incomingCommands).poll();
							if (null != command)
							{
								prepareChannel4Write(command);
							}
							// Deferred commands rejoin at the tail after the pick, so they are
							// never picked in the pass that deferred them.
							if (!deferredCommands.isEmpty())
							{
								Iterator deferredIterator = deferredCommands.iterator();
								while (deferredIterator.hasNext())
								{
									incomingCommands.add(deferredIterator.next());
								}
								deferredCommands.clear();
							}
						}
						finally
						{
							SEMAPHORE.release();
						}
						// With no channels registered, the thread sleeps 50 ms and starts the next
						// pass; an interrupt here ends run.
						if (selector.keys().isEmpty())
						{
							try
							{
								Thread.sleep(50L);
								continue;
							}
							catch (InterruptedException)
							{
								LOG.debug("got interrupted exception");
								return;
							}
						}
						// Waits up to 50 ms. A pass with no ready key goes straight to the next
						// pass, so the queues keep being polled.
						if (0 == selector.select(50L))
						{
							continue;
						}
						Set selectedKeys = selector.selectedKeys();
						Iterator keyIterator = selectedKeys.iterator();
						while (keyIterator.hasNext())
						{
							SelectionKey selectionKey = (SelectionKey)keyIterator.next();
							// Removing each key as it is handled keeps the selected set from
							// reporting it again on the next select.
							keyIterator.remove();
							if (!selectionKey.isValid())
							{
								continue;
							}
							// Only the command picked in this pass is written, and only on its own
							// key when that key is reported writable.
							if (selectionKey.isWritable() && null != command && selectionKey.attachment().ToString().Equals(command.getUuid()))
							{
								TorretiaCommand.CmdType type = command.getType();
								if (type == TorretiaCommand.CmdType.ASCII)
								{
									writeASCIIData(selectionKey, command);
								}
								else if (type == TorretiaCommand.CmdType.BINARY)
								{
									writeBinaryData(selectionKey, command);
								}
								else if (type == TorretiaCommand.CmdType.DUMMY)
								{
									// A DUMMY command never touches the socket. The connection's
									// parser answers it locally, and the answer goes to the
									// command's callback if it has one.
									BaseInstrument instrument = (BaseInstrument)responseParsers.get(command.getUuid());
									LOG.debug(new StringBuilder().append(instrument.getInstrumentModel()).append(" >>> Dummy command is here")
										.toString());
									string message = instrument.processDummy(command);
									TorretiaCallback callback = command.pollCallback();
									if (callback != null)
									{
										callback.success(message);
									}
								}
							}
							// Connect and read readiness exclude each other here; a key that has
							// just connected is read on a later pass.
							if (selectionKey.isConnectable())
							{
								confirmConnection(selectionKey);
							}
							else if (selectionKey.isReadable())
							{
								readData(selectionKey);
							}
							// Every handled key drops back to read-only interest, so write
							// interest set by prepareChannel4Write lasts until the key is next
							// selected.
							selectionKey.interestOps(1);
						}
						selectedKeys.clear();
					}
					catch (CancelledKeyException)
					{
						// A key cancelled while this pass handled it, for example after a peer
						// reset, ends the pass early without stopping the loop.
						LOG.debug("Selection key cleaned when connection was reset by peer");
					}
					catch (InterruptedException ex)
					{
						SEMAPHORE.release();
						LOG.debug(new StringBuilder().append("InterruptedException in Semaphore: ").append(ex.getMessage())
							.toString());
					}
					catch (System.Exception ex)
					{
						// Other failures are mapped to Java throwables. OutOfMemoryError and
						// Exception are logged and the loop keeps going; anything else propagates.
						Throwable error = ByteCodeHelper.MapException<Throwable>(ex, ByteCodeHelper.MapFlags.None);
						if (error is OutOfMemoryError)
						{
							LOG.debug(new StringBuilder().append("OutOfMemoryError in IKVM fix: ").append(error.getMessage())
								.toString());
						}
						else if (error is Exception)
						{
							LOG.debug(new StringBuilder().append("Exception in IKVM fix: ").append(error.getMessage())
								.toString());
						}
						else
						{
							throw;
						}
					}
					// Catching InterruptedException clears the interrupt flag, so aborted is what
					// still ends the loop in that case.
					if (aborted)
					{
						break;
					}
				}
			}
			catch (IOException ex)
			{
				// Only Selector.open sits outside the inner catch, so this handles a failure to
				// open the selector.
				LOG.debug(new StringBuilder().append("IOExeption during selector opening: ").append(ex.getMessage())
					.toString());
			}
			catch (System.Exception ex)
			{
				Exception error = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
				if (error == null)
				{
					throw;
				}
				LOG.debug(new StringBuilder().append("Exeption during selector opening: ").append(error.getLocalizedMessage())
					.append(" / ")
					.append(error.getCause())
					.toString());
			}
			finally
			{
				// Closing the selector deregisters its keys, and shutdownNow interrupts tasks
				// still running in the pool.
				LOG.debug("close selector");
				if (selector.isOpen())
				{
					try
					{
						selector.close();
					}
					catch (IOException ex)
					{
						ex.printStackTrace();
					}
				}
				if (null != executorService && !executorService.isShutdown())
				{
					executorService.shutdownNow();
				}
			}
		}
		
		/// <summary>
		/// Stops acquisition first, then interrupts the thread and sets aborted, so run leaves its
		/// loop after the current pass at the latest.
		/// </summary>
		public virtual void abort()
		{
			destroyDataAcquisitionService(null);
			interrupt();
			aborted = true;
		}
		
		/// <summary>
		/// Pool task that calls createDataAcquisitionService for one start request.
		/// </summary>
		internal class DataAcquisitionServiceStarter : Runnable
		{
			private readonly TorretiaDataAcquisitionRequest request;
			
			private readonly NIOControlService service;
			
			internal DataAcquisitionServiceStarter(NIOControlService service, TorretiaDataAcquisitionRequest request)
			{
				this.service = service;
				this.request = request;
			}
			
			public virtual void run()
			{
				service.createDataAcquisitionService(request);
			}
		}
		
		/// <summary>
		/// Pool task that serves one result request with a new DataAcquisitionReaderService, used
		/// when no unpaused acquisition service can take it.
		/// </summary>
		internal class DataAcquisitionReaderTask : Runnable
		{
			private readonly TorretiaDataAcquisitionResult result;
			
			private readonly NIOControlService service;
			
			internal DataAcquisitionReaderTask(NIOControlService service, TorretiaDataAcquisitionResult result)
			{
				this.service = service;
				this.result = result;
			}
			
			public virtual void run()
			{
				service.LOG.debug("NIOControlService->DataAcquisitionReaderService in separated thread: start");
				DataAcquisitionReaderService dataAcquisitionReaderService = new DataAcquisitionReaderService(service.LOG);
				dataAcquisitionReaderService.processRequest(result, null);
				service.LOG.debug("NIOControlService->DataAcquisitionReaderService in separated thread: end");
			}
		}

	}
}
