/*
 * Records timed instrument readings into an HDF5 file on a worker thread, with a simple license
 * record at the end. Other threads only enqueue work: instrument registrations, raw responses,
 * result requests and status requests. The run loop drains these queues in a fixed order on each
 * cycle. Each instrument's rows are buffered in blocks of about two seconds and written as matrix
 * blocks. Pause and resume share a monitor with the loop, and interrupt stops the thread before
 * writing the last data and closing the file.
 */
using System;
using System.Threading;

#pragma warning disable 1591

namespace com.mt.Torretia.common.data.acquisition.service {
    public class DataAcquisitionService : java.lang.Thread {
        /// <summary>
        /// Milliseconds the run loop sleeps after each cycle.
        /// </summary>
        const int THREAD_SLEEP_TIMEOUT = 50;
        const int SECONDS_PER_BLOCK = 2;
        const string INSTRUMENT_IS_NOT_READY = "Instrument is not ready";
        private nio.socket.model.TorretiaLogger LOG;
        /// <summary>
        /// Lock for pauseThreadFlag; the run loop waits on it while paused, and
        /// resumeDataAcquisition notifies it.
        /// </summary>
        private object PAUSE_MONITOR;
        private bool pauseThreadFlag;
        /// <summary>
        /// Starts false and becomes true on the first pause or resume; until then
        /// pushDataAcquisitionResponse drops every response.
        /// </summary>
        private bool isServiceReady;
        /// <summary>
        /// Maps a response uuid to its DataAcquisitionItem; only the run loop adds to it, from
        /// notRegisteredInstruments.
        /// </summary>
        private java.util.concurrent.ConcurrentHashMap watchedInstruments;
        private string fileName;
        /// <summary>
        /// Holds the requested duration plus one second, so 1000 * (programDuration - 1) is the
        /// requested duration in milliseconds.
        /// </summary>
        private long programDuration;
        private string username;
        private string sampleId;
        private java.util.concurrent.BlockingQueue notRegisteredInstruments;
        private java.util.concurrent.BlockingQueue incomingResponses;
        private java.util.concurrent.BlockingQueue resultsQueue;
        private java.util.concurrent.BlockingQueue statusQueue;
        /// <summary>
        /// Used for all writes, and also handed out as the reader through getHD5Reader.
        /// </summary>
        private ch.systemsx.cisd.hdf5.IHDF5Writer HDF5Writer;
        public virtual bool isPausing() {
            return pauseThreadFlag;
        }
        /// <summary>
        /// Called by the run loop before it processes responses; it blocks for as long as the pause
        /// flag is set.
        /// </summary>
        public virtual void checkForPaused() {
            object monitor;
            Monitor.Enter(monitor = PAUSE_MONITOR);
            try {
                while (pauseThreadFlag) {
                    try {
                        // Responses already queued when the pause began are thrown away, so no
                        // stale samples are recorded after a resume.
                        while (!((java.util.Collection)incomingResponses).isEmpty()) {
                            ((java.util.Queue)incomingResponses).poll();
                        }
                        // Releases the monitor until resumeDataAcquisition calls notify; the while
                        // loop then checks the flag again, and exceptions from the wait are
                        // ignored.
                        java.lang.Object.instancehelper_wait(PAUSE_MONITOR);
                    }
                    catch (Exception) {
                    }
                }
            }
            finally {
                Monitor.Exit(monitor);
            }
        }
        /// <summary>
        /// Turns queued responses into rows with an elapsed time and adds them to each instrument's
        /// current block, writing the block once it is full.
        /// </summary>
        private void processIncomingQueue() {
            bool durationReached = false;
            // Cap on elapsed time in milliseconds; for example, a requested duration of 60 gives
            // programDuration 61 and a cap of 60000.
            long duration = 1000L * (programDuration - 1L);
            long timestamp = 0L;
            try {
                while (!((java.util.Collection)incomingResponses).isEmpty()) {
                    nio.socket.model.TorretiaResponse torretiaResponse = (nio.socket.model.TorretiaResponse)((java.util.Queue)incomingResponses).poll();
                    // Responses whose uuid is not registered get null here and are dropped after
                    // being polled.
                    data.acquisition.model.DataAcquisitionItem dataAcquisitionItem = (data.acquisition.model.DataAcquisitionItem)watchedInstruments.@get(torretiaResponse.getUuid());
                    if (null != dataAcquisitionItem && (dataAcquisitionItem.getInstrument().isDataAcquisitionResponse(torretiaResponse) || dataAcquisitionItem.getInstrument().isAUXResponse(torretiaResponse) || torretiaResponse.isDataAcquisition())) {
                        long[] values = dataAcquisitionItem.getInstrument().parseDataAcquisitionResponse(torretiaResponse);
                        if (null != values) {
                            // -2 is set by pauseDataAcquisition, so this is the first sample after
                            // a pause: time advances by one sample step at most, and the wall
                            // clock replaces the response timestamp as the new reference.
                            if (-2L == dataAcquisitionItem.getLastTimestamp()) {
                                // Duration 0 means nothing has been timed yet, so it stays 0
                                // rather than starting at one step.
                                if (0L != dataAcquisitionItem.getDuration()) {
                                    dataAcquisitionItem.setDuration(calculateDuration(dataAcquisitionItem, torretiaResponse));
                                }
                                timestamp = java.lang.System.currentTimeMillis();
                            }
                            else if (-1L != dataAcquisitionItem.getLastTimestamp()) {
                                dataAcquisitionItem.setDuration(calculateDuration(dataAcquisitionItem, torretiaResponse));
                                timestamp = torretiaResponse.getTimestamp();
                            }
                            else {
                                dataAcquisitionItem.setDuration(0L);
                                timestamp = torretiaResponse.getTimestamp();
                            }
                            // Clamps to the cap, so the final row shows exactly the requested
                            // duration even if the step goes past it.
                            if (dataAcquisitionItem.getDuration() >= duration) {
                                dataAcquisitionItem.setDuration(duration);
                                durationReached = true;
                            }
                            // The first column of every stored row is replaced with the elapsed
                            // milliseconds.
                            values[0] = dataAcquisitionItem.getDuration();
                            dataAcquisitionItem.setLastTimestamp(timestamp);
                            dataAcquisitionItem.getCurrentBlock().add(values);
                            // The block is full at twice the data rate in rows; for example, 10
                            // samples per second gives 20 rows.
                            if (dataAcquisitionItem.getDataRate() * 2f <= dataAcquisitionItem.getCurrentBlock().size()) {
                                writeBlock(dataAcquisitionItem);
                            }
                        }
                        // When the cap is reached, the loop stops draining for this cycle, and any
                        // responses left in the queue wait for the next one.
                        if (durationReached)
                            break;
                    }
                }
            }
            catch (Exception e) {
                java.lang.Throwable.instancehelper_printStackTrace(e);
                LOG.debug(new java.lang.StringBuilder().append("DA: GOT exception! ").append(java.lang.Throwable.instancehelper_getMessage(e)).toString());
            }
        }
        /// <summary>
        /// Handles one result request per cycle; the writer is flushed first so the reader service
        /// sees all rows written so far.
        /// </summary>
        private void processResultsQueue() {
            if (!((java.util.Collection)resultsQueue).isEmpty()) {
                nio.socket.model.TorretiaDataAcquisitionResult torretiaDataAcquisitionResult = (nio.socket.model.TorretiaDataAcquisitionResult)((java.util.Queue)resultsQueue).poll();
                ((ch.systemsx.cisd.hdf5.IHDF5LegacyWriter)HDF5Writer).flush();
                // getHD5Reader returns the same open writer, so the reader service reads the file
                // that is still being written.
                DataAcquisitionReaderService dataAcquisitionReaderService = new DataAcquisitionReaderService(this.LOG);
                dataAcquisitionReaderService.processRequest(torretiaDataAcquisitionResult, getHD5Reader());
            }
        }
        /// <summary>
        /// Answers one status request per cycle, using the callback on the request.
        /// </summary>
        private void processStatusQueue() {
            if (!((java.util.Collection)statusQueue).isEmpty()) {
                nio.socket.model.TorretiaDataAcquisitionResult torretiaDataAcquisitionResult = (nio.socket.model.TorretiaDataAcquisitionResult)((java.util.Queue)statusQueue).poll();
                ((ch.systemsx.cisd.hdf5.IHDF5LegacyWriter)HDF5Writer).flush();
                bool isReady = false;
                java.util.Iterator iterator = watchedInstruments.values().iterator();
                while (iterator.hasNext()) {
                    data.acquisition.model.DataAcquisitionItem dataAcquisitionItem = (data.acquisition.model.DataAcquisitionItem)iterator.next();
                    // Matches by instrument model and serial number rather than uuid; if several
                    // items match, the last one decides isReady.
                    if (dataAcquisitionItem.getInstrument().getInstrumentModel().Equals((object)torretiaDataAcquisitionResult.getModel()) && dataAcquisitionItem.getInstrument().getSerialNumber().Equals((object)torretiaDataAcquisitionResult.getSerialNumber())) {
                        long duration = 1000L * (programDuration - 1L);
                        // A negative last timestamp (-1 or the -2 set by a pause) counts as ready;
                        // otherwise the item is ready only once its elapsed time reaches the cap.
                        if (dataAcquisitionItem.getLastTimestamp() < 0L) {
                            isReady = true;
                        }
                        else {
                            isReady = dataAcquisitionItem.getDuration() >= duration;
                        }
                        this.LOG.debug(new java.lang.StringBuilder().append("processStatusQueue ").append(dataAcquisitionItem.getInstrument().getInstrumentModel()).append(" isReady: ").append(isReady).toString());
                    }
                }
                // When no watched instrument matches, isReady stays false and the callback gets
                // the not-ready error.
                if (isReady) {
                    torretiaDataAcquisitionResult.getCallback().success();
                }
                else {
                    torretiaDataAcquisitionResult.getCallback().error(INSTRUMENT_IS_NOT_READY);
                }
            }
        }
        /// <summary>
        /// Copies the buffered rows into a matrix of round(2 * dataRate) rows, writes it as the
        /// item's current block and then starts a fresh block.
        /// </summary>
        private void writeBlock(data.acquisition.model.DataAcquisitionItem daItem) {
            int rows = java.lang.Math.round(daItem.getDataRate() * 2f);
            int columns = daItem.getInstrument().getDataAcquisitionResponseLength();
            long[][] block = new long[rows][];
            // Rows are allocated first so that a partial block (from interrupt) is padded with
            // zero rows up to the full size.
            for (int row = 0; row < rows; row++) {
                block[row] = new long[columns];
            }
            for (int index = 0; index < daItem.getCurrentBlock().size(); index++) {
                block[index] = (long[])daItem.getCurrentBlock().@get(index);
            }
            try {
                // The block number selects the block position in the dataset created in run, whose
                // block height is the same row count.
                HDF5Writer.int64().writeMatrixBlock(daItem.getInstrument().getHDF5DatasetName(), block, daItem.getCurrentBlockNumber(), 0L);
            }
            catch (Exception e) {
                // A failed write is only logged; the block is still replaced and the block number
                // advanced, so later blocks keep their positions.
                LOG.debug(new java.lang.StringBuilder().append("DA: cannot write block ").append(daItem.getCurrentBlockNumber()).append(" of ").append(daItem.getInstrument().getHDF5DatasetName()).append(": ").append(java.lang.Throwable.instancehelper_getMessage(e)).toString());
            }
            daItem.setCurrentBlock(daItem.getInstrument().createDataAcquisitionBlock(daItem.getDataRate()));
            daItem.incrementBlockNumber();
        }
        /// <summary>
        /// Clears the pause flag and wakes the run loop waiting in checkForPaused; it also makes
        /// the service accept responses.
        /// </summary>
        public virtual void resumeDataAcquisition() {
            object monitor;
            Monitor.Enter(monitor = PAUSE_MONITOR);
            try {
                this.LOG.debug("DA: resume");
                isServiceReady = true;
                pauseThreadFlag = false;
                java.lang.Object.instancehelper_notify(PAUSE_MONITOR);
            }
            finally {
                Monitor.Exit(monitor);
            }
        }
        /// <summary>
        /// Gives the new elapsed time: a fixed step of round(1000 / dataRate) ms for normal
        /// responses and for the first AUX response after a pause, otherwise the real gap between
        /// AUX response timestamps.
        /// </summary>
        private long calculateDuration(data.acquisition.model.DataAcquisitionItem daItem, nio.socket.model.TorretiaResponse response) {
            if (!daItem.getInstrument().isAUXResponse(response)) {
                // For example, a rate of 4 adds 250 ms per sample.
                return daItem.getDuration() + java.lang.Math.round(1000f / daItem.getDataRate());
            }
            if (-2L == daItem.getLastTimestamp()) {
                return daItem.getDuration() + java.lang.Math.round(1000f / daItem.getDataRate());
            }
            // For example, a previous timestamp of 10000 and a response timestamp of 10400 add 400
            // ms.
            return daItem.getDuration() + (response.getTimestamp() - daItem.getLastTimestamp());
        }
        public virtual ch.systemsx.cisd.hdf5.IHDF5Reader getHD5Reader() {
            return HDF5Writer;
        }
        /// <summary>
        /// Creates the HDF5 file and writes the session metadata; start the thread afterwards, and
        /// call pause or resume before any responses are accepted.
        /// </summary>
        public DataAcquisitionService(nio.socket.model.TorretiaDataAcquisitionRequest request, com.mt.Torretia.common.model.program.ProgramModel[] programLines, com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel[] integrationParameters, nio.socket.model.TorretiaLogger logger) {
            this.PAUSE_MONITOR = new object();
            this.pauseThreadFlag = false;
            isServiceReady = false;
            // The file name always gets ".h5" appended; an existing file with that name is deleted
            // so each session starts with an empty file.
            fileName = new java.lang.StringBuilder().append(request.getFilename()).append(".h5").toString();
            programDuration = request.getDuration() + 1L;
            LOG = logger;
            username = request.getUsername();
            sampleId = request.getSampleId();
            watchedInstruments = new java.util.concurrent.ConcurrentHashMap();
            notRegisteredInstruments = new java.util.concurrent.LinkedBlockingQueue();
            incomingResponses = new java.util.concurrent.LinkedBlockingQueue();
            resultsQueue = new java.util.concurrent.LinkedBlockingQueue();
            statusQueue = new java.util.concurrent.LinkedBlockingQueue();
            this.LOG.debug("DA: try to create hdf5 file");
            try {
                java.io.File file = new java.io.File(fileName);
                if (file.exists()) {
                    file.delete();
                }
                HDF5Writer = ch.systemsx.cisd.hdf5.HDF5Factory.open(file);
            }
            catch (Exception e) {
                LOG.debug(new java.lang.StringBuilder().append("DA: cannot create file: ").append(java.lang.Throwable.instancehelper_getMessage(e)).toString());
            }
            this.LOG.debug("DA: hdf5 file created: " + fileName);
            // /info is a small string dataset whose attributes hold the session metadata;
            // interrupt later updates some of them and adds a status.
            HDF5Writer.@string().write("/info", "common information");
            HDF5Writer.int64().setAttr("/info", "duration", request.getDuration());
            HDF5Writer.@string().setAttr("/info", "username", username);
            HDF5Writer.@string().setAttr("/info", "sampleId", sampleId);
            HDF5Writer.@string().setAttr("/info", "mcVersion", request.getMcVersion());
            HDF5Writer.@string().setAttr("/info", "mcConfiguration", request.getMcConfig());
            HDF5Writer.@string().setAttr("/info", "createdBy", request.getCreatedBy());
            HDF5Writer.@string().setAttr("/info", "startTime", request.getStartTime());
            HDF5Writer.@string().setAttr("/info", "comment", request.getComment());
            HDF5Writer.@string().setAttr("/info", "program", request.getProgram());
            HDF5Writer.int64().setAttr("/info", "date", java.lang.System.currentTimeMillis());
            LOG.debug("DA: common attr set");
            // Program tables are written only when there are lines and a program definition;
            // integrations need lines as well.
            if (null != programLines && 0 < programLines.Length && null != (object)request.getProgramDefinition()) {
                HDF5Writer.compound().writeArray("/program/lines", (object[])programLines);
                if (null != integrationParameters && 0 < integrationParameters.Length) {
                    HDF5Writer.compound().writeArray("/program/integrations", (object[])integrationParameters);
                }
                HDF5Writer.compound().write("/program/definition", (object)request.getProgramDefinition());
                HDF5Writer.@string().setAttr("/program/definition", "integrations", request.getProgramIntegrations());
                LOG.debug("DA: program info written");
            }
            LOG.debug("DA: service created");
        }
        /// <summary>
        /// Only builds the instrument and queues it; the run loop later adds it to
        /// watchedInstruments and creates its dataset, so its responses are dropped until then.
        /// </summary>
        public virtual void registerInstrument(string model, string serialNumber, string uuid, float dataRate, string settings) {
            com.mt.Torretia.common.model.instrument.BaseInstrument baseInstrument = com.mt.Torretia.common.model.InstrumentFactory.createInstrument(model, null);
            baseInstrument.setSerialNumber(serialNumber);
            baseInstrument.setSettings(settings);
            notRegisteredInstruments.add(new data.acquisition.model.DataAcquisitionItem(baseInstrument, fileName, uuid, dataRate));
        }
        /// <summary>
        /// Responses are discarded while paused or before the first pause or resume.
        /// </summary>
        public virtual void pushDataAcquisitionResponse(nio.socket.model.TorretiaResponse response) {
            if (!isPausing() && isServiceReady) {
                incomingResponses.add(response);
            }
        }
        public virtual void pushDataAcquisitionResultRequest(nio.socket.model.TorretiaDataAcquisitionResult result) {
            resultsQueue.add(result);
        }
        public virtual void pushDataAcquisitionStatusRequest(nio.socket.model.TorretiaDataAcquisitionResult result) {
            statusQueue.add(result);
        }
        /// <summary>
        /// Sets the pause flag, flushes the file, and marks every item with -2 so that its next
        /// sample is timed from the resume rather than across the pause.
        /// </summary>
        public virtual void pauseDataAcquisition() {
            object monitor;
            Monitor.Enter(monitor = PAUSE_MONITOR);
            try {
                pauseThreadFlag = true;
                isServiceReady = true;
                this.LOG.debug("DA: pause");
                ((ch.systemsx.cisd.hdf5.IHDF5LegacyWriter)HDF5Writer).flush();
                java.util.Iterator iterator = watchedInstruments.values().iterator();
                while (iterator.hasNext()) {
                    data.acquisition.model.DataAcquisitionItem dataAcquisitionItem = (data.acquisition.model.DataAcquisitionItem)iterator.next();
                    dataAcquisitionItem.setLastTimestamp(-2L);
                }
            }
            finally {
                Monitor.Exit(monitor);
            }
        }
        /// <summary>
        /// Each cycle registers queued instruments, waits while paused, then processes responses,
        /// one result request and one status request before sleeping.
        /// </summary>
        public override void run() {
            this.LOG.debug("DA: thread started");
            while (true) {
                try {
                    while (!((java.util.Collection)notRegisteredInstruments).isEmpty()) {
                        data.acquisition.model.DataAcquisitionItem dataAcquisitionItem = (data.acquisition.model.DataAcquisitionItem)((java.util.Queue)notRegisteredInstruments).poll();
                        if (null != dataAcquisitionItem) {
                            watchedInstruments.put(dataAcquisitionItem.getUuid(), dataAcquisitionItem);
                            // Creates the instrument's dataset with a block of round(2 * dataRate)
                            // rows by the response length columns, matching the size writeBlock
                            // writes.
                            HDF5Writer.int64().createMatrix(dataAcquisitionItem.getInstrument().getHDF5DatasetName(), java.lang.Math.round(2f * dataAcquisitionItem.getDataRate()), dataAcquisitionItem.getInstrument().getDataAcquisitionResponseLength(), ch.systemsx.cisd.hdf5.HDF5IntStorageFeatures.INT_NO_COMPRESSION);
                            HDF5Writer.float32().setAttr(dataAcquisitionItem.getInstrument().getHDF5DatasetName(), "datarate", dataAcquisitionItem.getDataRate());
                            if (null != dataAcquisitionItem.getInstrument().getSettings())
                                HDF5Writer.@string().setAttr(dataAcquisitionItem.getInstrument().getHDF5DatasetName(), "settings", dataAcquisitionItem.getInstrument().getSettings());
                            LOG.debug(new java.lang.StringBuilder().append("DA: added device: ").append(dataAcquisitionItem.getInstrument().getInstrumentModel()).toString());
                        }
                    }
                    checkForPaused();
                    processIncomingQueue();
                    processResultsQueue();
                    processStatusQueue();
                    java.lang.Thread.sleep(THREAD_SLEEP_TIMEOUT);
                }
                catch (java.lang.InterruptedException) {
                    LOG.debug("DA: got interrupted exception!");
                    return;
                }
                catch (Exception e) {
                    LOG.debug(new java.lang.StringBuilder().append("DA: got exception: ").append(java.lang.Throwable.instancehelper_getMessage(e)).toString());
                    return;
                }
            }
        }
        public virtual void interrupt(nio.socket.model.TorretiaDataAcquisitionRequest request) {
            // The thread ends before the writer is written and closed here: a paused one is let go
            // first, then woken from its sleep.
            bool paused = isPausing();
            if (paused)
                resumeDataAcquisition();
            // join waits for the run loop to exit, so the remaining writes below do not compete
            // with it.
            base.interrupt();
            join();
            if (null != request) {
                HDF5Writer.@string().setAttr("/info", "startTime", request.getStartTime());
                HDF5Writer.@string().setAttr("/info", "status", request.getStatus());
                HDF5Writer.@string().setAttr("/info", "activeTraces", request.getActiveTraces());
                HDF5Writer.@string().setAttr("/info", "program", request.getProgram());
            }
            // A paused session skips writing its partly filled blocks; otherwise each non-empty
            // block is written, padded with zero rows.
            if (!paused) {
                java.util.Iterator iterator = watchedInstruments.values().iterator();
                while (iterator.hasNext()) {
                    data.acquisition.model.DataAcquisitionItem dataAcquisitionItem = (data.acquisition.model.DataAcquisitionItem)iterator.next();
                    if (0 != dataAcquisitionItem.getCurrentBlock().size()) {
                        LOG.debug("write rest of data: " + dataAcquisitionItem.getCurrentBlock().size());
                        writeBlock(dataAcquisitionItem);
                    }
                }
            }
            ((ch.systemsx.cisd.hdf5.IHDF5SimpleReader)HDF5Writer).close();
        }
        public virtual string getUsername() {
            return username;
        }
        public virtual void setUsername(string username) {
            this.username = username;
        }
        public virtual string getSampleId() {
            return sampleId;
        }
        public virtual void setSampleId(string sampleId) {
            this.sampleId = sampleId;
        }
    }
}
namespace com.mt.Torretia.common.licensing.model {
    /// <summary>
    /// Holds a license key, a numeric type and a validity flag; a new instance is invalid until
    /// setValid(true) is called.
    /// </summary>
    public class License : java.lang.Object {
        private string key;
        private int type;
        private bool valid;
        public License() {
            valid = false;
        }
        public virtual string getKey() {
            return key;
        }
        public virtual void setKey(string key) {
            this.key = key;
        }
        public virtual int getType() {
            return type;
        }
        public virtual void setType(int type) {
            this.type = type;
        }
        public virtual bool isValid() {
            return valid;
        }
        public virtual void setValid(bool isValid) {
            valid = isValid;
        }
        /// <summary>
        /// Formats the fields as License{key='…', type=…, isValid=…}.
        /// </summary>
        public override string toString() {
            return new java.lang.StringBuilder().append("License{key='").append(key).append('\'').append(", type=").append(type).append(", isValid=").append(valid).append('}').toString();
        }
    }
}
