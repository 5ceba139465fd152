/*
 * Holds the settings for one data acquisition as plain mutable fields, along with the
 * TorretiaCallback that will receive its outcome. Every field is reached through a get and set
 * pair that stores or returns the reference as is; no checks or copies are made. The four-argument
 * constructor builds a start request, sets the acquisition settings it is given and fills most
 * text fields with "". The parameterless constructor builds a request that is not a start request
 * and leaves every text field null. Both constructors create empty program-line and integration
 * lists, so callers can add to them at once.
 */
using System.Collections.Generic;
using com.mt.Torretia.common.model.program;

namespace com.mt.Torretia.common.nio.socket.model
{
    public class TorretiaDataAcquisitionRequest
    {
        /// <summary>
        /// Null after the parameterless constructor; the four-argument constructor stores whatever
        /// list it is given, null included.
        /// </summary>
        private List<InstrumentMappedModel> mappedInstrumentModels;
        private string filename;
        /// <summary>
        /// True only when the four-argument constructor was used or setStartRequest(true) was
        /// called later.
        /// </summary>
        private bool startRequest;
        /// <summary>
        /// The unit is not fixed here; the value is kept exactly as passed. After the parameterless
        /// constructor it is 0.
        /// </summary>
        private long duration;
        /// <summary>
        /// No constructor sets this field, so it stays null until setProgramDefinition is called.
        /// </summary>
        private ProgramDefinitionModel programDefinition;
        private List<ProgramModel> programLines;
        private List<ProgramIntegrationParametersModel> integrationConfigurations;
        private string username;
        private string sampleId;
        private string programIntegrations;
        /// <summary>
        /// Stored only; nothing in this class calls it, so whatever handles the request must pass
        /// results to it.
        /// </summary>
        private TorretiaCallback callback;
        private string mcVersion;
        private string mcConfig;
        private string createdBy;
        private string startTime;
        private string status;
        private string comment;
        private string activeTraces;
        private string program;

        /// <summary>
        /// Returns the stored list itself, so a caller's changes to it change this request. The
        /// other list getters behave the same way.
        /// </summary>
        public virtual List<InstrumentMappedModel> getMappedInstrumentModels()
        {
            return mappedInstrumentModels;
        }

        public virtual void setMappedInstrumentModels(List<InstrumentMappedModel> mappedInstrumentModels)
        {
            this.mappedInstrumentModels = mappedInstrumentModels;
        }

        public virtual string getFilename()
        {
            return filename;
        }

        public virtual void setFilename(string filename)
        {
            this.filename = filename;
        }

        public virtual bool isStartRequest()
        {
            return startRequest;
        }

        public virtual void setStartRequest(bool isStartRequest)
        {
            startRequest = isStartRequest;
        }

        public virtual long getDuration()
        {
            return duration;
        }

        public virtual void setDuration(long duration)
        {
            this.duration = duration;
        }

        public virtual List<ProgramModel> getProgramLines()
        {
            return programLines;
        }

        public virtual void setProgramLines(List<ProgramModel> programLines)
        {
            this.programLines = programLines;
        }

        public virtual List<ProgramIntegrationParametersModel> getIntegrationConfigurations()
        {
            return integrationConfigurations;
        }

        public virtual void setIntegrationConfigurations(List<ProgramIntegrationParametersModel> integrationConfigurations)
        {
            this.integrationConfigurations = integrationConfigurations;
        }

        public virtual ProgramDefinitionModel getProgramDefinition()
        {
            return programDefinition;
        }

        public virtual void setProgramDefinition(ProgramDefinitionModel programDefinition)
        {
            this.programDefinition = programDefinition;
        }

        public virtual string getUsername()
        {
            return username;
        }

        public virtual void setUsername(string username)
        {
            this.username = username;
        }

        public virtual string getSampleId()
        {
            return sampleId;
        }

        public virtual void setSampleId(string sampleId)
        {
            this.sampleId = sampleId;
        }

        public virtual string getProgramIntegrations()
        {
            return programIntegrations;
        }

        public virtual void setProgramIntegrations(string programIntegrations)
        {
            this.programIntegrations = programIntegrations;
        }

        public virtual TorretiaCallback getCallback()
        {
            return callback;
        }

        public virtual void setCallback(TorretiaCallback callback)
        {
            this.callback = callback;
        }

        public virtual void setMcVersion(string version)
        {
            mcVersion = version;
        }

        public virtual string getMcVersion()
        {
            return mcVersion;
        }

        public virtual void setMcConfig(string config)
        {
            mcConfig = config;
        }

        public virtual string getMcConfig()
        {
            return mcConfig;
        }

        public virtual void setCreatedBy(string created)
        {
            createdBy = created;
        }

        public virtual string getCreatedBy()
        {
            return createdBy;
        }

        public virtual void setStartTime(string startTime)
        {
            this.startTime = startTime;
        }

        public virtual string getStartTime()
        {
            return startTime;
        }

        public virtual void setStatus(string status)
        {
            this.status = status;
        }

        public virtual string getStatus()
        {
            return status;
        }

        public virtual void setComment(string comment)
        {
            this.comment = comment;
        }

        public virtual string getComment()
        {
            return comment;
        }

        /// <summary>
        /// The argument is stored in activeTraces even though the parameter is named comment; the
        /// comment field is untouched.
        /// </summary>
        public virtual void setActiveTraces(string comment)
        {
            activeTraces = comment;
        }

        public virtual string getActiveTraces()
        {
            return activeTraces;
        }

        public virtual void setProgram(string program)
        {
            this.program = program;
        }

        public virtual string getProgram()
        {
            return program;
        }

        /// <summary>
        /// Sets startRequest to true and assigns the arguments as given. It also sets every text
        /// field to "" except comment, activeTraces and program, which stay null, and it leaves
        /// programDefinition null.
        /// </summary>
        public TorretiaDataAcquisitionRequest(List<InstrumentMappedModel> mappedInstrumentModels, string filename, long duration, TorretiaCallback callback)
        {
            this.mappedInstrumentModels = mappedInstrumentModels;
            this.filename = filename;
            this.startRequest = true;
            this.duration = duration;
            // New empty lists are made here rather than accepted as arguments, so each request
            // starts with its own lists.
            this.programLines = new List<ProgramModel>();
            this.integrationConfigurations = new List<ProgramIntegrationParametersModel>();
            this.username = "";
            this.sampleId = "";
            this.programIntegrations = "";
            this.callback = callback;
            this.mcVersion = "";
            this.mcConfig = "";
            this.createdBy = "";
            this.startTime = "";
            this.status = "";
        }

        /// <summary>
        /// Apart from startRequest and the two lists, every field keeps its default: strings,
        /// programDefinition, callback and mappedInstrumentModels are null, and duration is 0.
        /// </summary>
        public TorretiaDataAcquisitionRequest()
        {
            this.startRequest = false;
            this.programLines = new List<ProgramModel>();
            this.integrationConfigurations = new List<ProgramIntegrationParametersModel>();
        }
    }
}
