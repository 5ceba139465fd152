/*
 * Keeps a thread-safe registry of instruments keyed by connection UUID and routes socket traffic
 * to them. addConnection registers an instrument built by InstrumentFactory from the device model,
 * and processDisconnect disposes it and removes it. The command, response, state and liveness
 * methods look up the instrument by UUID and delegate to it. Unknown UUIDs get fixed fallbacks:
 * commands fail with an error callback, responses and completion checks report true, and liveness
 * reports false.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.mt.Torretia.common.nio.socket.service
{
    public class NIOCommunicationService : java.lang.Object
    {
        /// <summary>
        /// Maps each UUID string to the BaseInstrument created for it; the concurrent map lets
        /// callbacks from several threads look up and change entries.
        /// </summary>
        [Modifiers(Modifiers.Final | Modifiers.Private)]
        [Signature("Ljava/util/concurrent/ConcurrentHashMap<Ljava/lang/String;Lcom/mt/Torretia/common/model/instrument/BaseInstrument;>;")]
        private global::java.util.concurrent.ConcurrentHashMap instruments;

        /// <summary>
        /// Service-level logger, used only when a command arrives for a UUID with no registered
        /// instrument; each instrument otherwise logs through its own logger.
        /// </summary>
        [Modifiers(Modifiers.Final | Modifiers.Private)]
        private global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 135, 130, 105, 108, 104 })]
        public NIOCommunicationService(global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger)
            : base()
        {
            instruments = new global::java.util.concurrent.ConcurrentHashMap();
            // The instrument map is created empty, so every other method treats any UUID as
            // unknown until addConnection has run for it.
            this.logger = logger;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 132, 130, 107, 116, 159, 5 })]
        public virtual void addConnection(string uuid, string model, global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger)
        {
            // The holder only bundles the three arguments; its getters then supply the map key and
            // the factory inputs.
            var incomingConnectionHolder = default(global::com.mt.Torretia.common.nio.socket.service.NIOCommunicationService.IncomingConnectionHolder);
            var incomingConnectionHolder2 = new global::com.mt.Torretia.common.nio.socket.service.NIOCommunicationService.IncomingConnectionHolder(this, uuid, model, logger);
            incomingConnectionHolder = incomingConnectionHolder2;
            // A UUID that is already registered is ignored, so a repeated connect keeps the
            // existing instrument and its state, and the new model and logger are discarded.
            if (!instruments.containsKey((object)incomingConnectionHolder.getUuid()))
            {
                var arg = incomingConnectionHolder.getUuid();
                // The instrument is built from the model string and the logger passed for this
                // connection, not from the service's own logger.
                var arg2 = global::com.mt.Torretia.common.model.InstrumentFactory.createInstrument(incomingConnectionHolder.getModel(), incomingConnectionHolder.getLogger());
                instruments.put(arg, arg2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 130, 98, 111, 119, 124, 142 })]
        public virtual void processDisconnect(string uuid)
        {
            // Both the instrument and its logger are disposed before the entry is removed, because
            // the logger is reached through the map entry.
            if (instruments.containsKey((object)uuid))
            {
                ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)uuid)).dispose();
                ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)uuid)).getLogger().dispose();
                instruments.remove((object)uuid);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 128, 98, 119, 159, 0, 127, 7, 145, 159, 35, 127, 12, 147 })]
        public virtual void processIncomingCommand(global::com.mt.Torretia.common.nio.socket.model.TorretiaCommand command)
        {
            if (instruments.containsKey((object)command.getUuid()))
            {
                // A refused push completes the command's callback with a timeout error, but the
                // ">>>" trace below is still written for it.
                if (!((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)command.getUuid())).pushCommand(command))
                {
                    ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)command.getUuid())).getLogger().debug("NIOCommunicationService->processIncomingCommand: Cannot push command");
                    command.pollCallback().error("Response timeout is elapsed");
                }
                ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)command.getUuid())).getLogger().debug(new global::java.lang.StringBuilder().append(">>> ").append(command.getCommand()).toString());
                // Returning here keeps a known instrument's command away from the "Device
                // unavailable" path below.
                return;
            }
            logger.debug(new global::java.lang.StringBuilder().append("NIOCommunicationService->processIncomingCommand: no key: ").append(command.getCommand()).toString());
            command.pollCallback().error("Device unavailable");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 125, 162, 111, 159, 16 })]
        public virtual void refreshInstrumentState(string uuid)
        {
            // Stamps the instrument's last-response time with its current timestamp; an unknown
            // UUID is silently ignored.
            if (instruments.containsKey((object)uuid))
            {
                ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)uuid)).setLastResponseReceived(((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)uuid)).getCurrentTimestamp());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 123, 98, 119, 120, 137, 111, 127, 44, 140, 104, 163 })]
        public virtual bool processIncomingResponse(global::com.mt.Torretia.common.nio.socket.model.TorretiaResponse response)
        {
            if (instruments.containsKey((object)response.getUuid()))
            {
                var baseInstrument = (global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)response.getUuid());
                var num = baseInstrument.pushResponse(response) ? 1 : 0;
                // The logged "timeout" is the gap between the last response and the last command
                // sent; for example, sent at 1000 and received at 1250 gives 250.
                var num2 = baseInstrument.getLastResponseReceived() - baseInstrument.getLastCommandSent();
                baseInstrument.getLogger().debug(new global::java.lang.StringBuilder().append("<<< ").append(response.ToString()).append("; result=").append(num != 0).append("; timeout: ").append(num2).toString());
                // Returns false only for the first refused push of a response, and marks it as a
                // retry so a second refusal returns true. For example, a first failed push returns
                // false with retry set, and failing again on redelivery returns true.
                if (num == 0 && !response.isRetry())
                {
                    response.setRetry(true);
                    return false;
                }
            }
            // Responses for unknown UUIDs, and any response the instrument accepted, report true.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 119, 98, 116, 152, 138 })]
        public virtual bool checkAllCommandsProcessed(global::com.mt.Torretia.common.nio.socket.model.TorretiaCommand command)
        {
            // With no registered instrument there is nothing pending, so the command counts as
            // fully processed.
            if (instruments.containsKey((object)command.getUuid()))
            {
                var baseInstrument = (global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)command.getUuid());
                return baseInstrument.isAllCommandsProcessed();
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 117, 162, 111, 250, 73 })]
        public virtual bool isInstrumentAlive(string uuid)
        {
            // An unknown or already disconnected UUID is reported as not alive.
            if (instruments.containsKey((object)uuid))
            {
                return ((global::com.mt.Torretia.common.model.instrument.BaseInstrument)instruments.get((object)uuid)).isAlive();
            }
            return false;
        }

        /// <summary>
        /// Value holder used by addConnection to carry one incoming connection's UUID, model name
        /// and logger.
        /// </summary>
        [InnerClass(null, Modifiers.Private)]
        internal class IncomingConnectionHolder : java.lang.Object
        {
            private string uuid;

            private string model;

            private global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger;

            [Modifiers(Modifiers.Synthetic | Modifiers.Final)]
            internal global::com.mt.Torretia.common.nio.socket.service.NIOCommunicationService jdb;

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 159, 112, 130, 112, 104, 104, 105 })]
            public IncomingConnectionHolder(global::com.mt.Torretia.common.nio.socket.service.NIOCommunicationService niocs, string uuid, string model, global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger)
            {
                jdb = niocs;
                this.uuid = uuid;
                this.model = model;
                this.logger = logger;
            }

            [LineNumberTable((ushort)129)]
            public virtual string getUuid()
            {
                return uuid;
            }

            [LineNumberTable(new byte[] { 159, 109, 98, 104 })]
            public virtual void setUuid(string uuid)
            {
                // Changing the UUID after addConnection has read it does not re-key the map entry.
                this.uuid = uuid;
            }

            [LineNumberTable((ushort)137)]
            public virtual string getModel()
            {
                return model;
            }

            [LineNumberTable(new byte[] { 159, 107, 98, 104 })]
            public virtual void setModel(string model)
            {
                this.model = model;
            }

            [LineNumberTable((ushort)145)]
            public virtual global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger getLogger()
            {
                return logger;
            }

            [LineNumberTable(new byte[] { 159, 105, 98, 104 })]
            public virtual void setLogger(global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger)
            {
                this.logger = logger;
            }
        }
    }
}
