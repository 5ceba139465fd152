using System;
using System.Collections.Generic;

namespace ALNOVIA
{
    /// <summary>
    /// A program line of the run
    /// </summary>
    public class ProgramLine
    {
        public ProgramLine()
        {
            // Start with an empty list so parameters can be added to a new line without null
            // checks.
            this.Parameters = new List<ProgramParameter>();
        }


        /// <summary>
        /// Elapsed time of the run when this program line is reached
        /// </summary>
        public Int64 RunTime { get; set; }

        public List<ProgramParameter> Parameters { get; set; }
    }
}
