using com.mt.Torretia.common.utils;

namespace com.mt.Torretia.common.model.program
{
    /// <summary>
    /// The program a run was recorded with, stored as the /program/definition compound next to its
    /// lines and integration settings.
    /// </summary>
    public class ProgramDefinitionModel : BaseProgramModel
    {
        private int programId;

        private string name;

        private int runTime;

        public ProgramDefinitionModel()
        {
        }

        public ProgramDefinitionModel(int programId, string name, int runTime)
        {
            this.programId = programId;
            this.name = name;
            this.runTime = runTime;
        }

        public virtual int getProgramId()
        {
            return programId;
        }

        public virtual void setProgramId(int programId)
        {
            this.programId = programId;
        }

        public virtual string getName()
        {
            return getStringValue(name);
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public virtual int getRunTime()
        {
            return runTime;
        }

        public virtual void setRunTime(int runTime)
        {
            this.runTime = runTime;
        }
    }
}
