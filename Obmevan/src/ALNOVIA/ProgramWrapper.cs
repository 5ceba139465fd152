/*
 * Groups a program's instruments into five blocks and hands out typed instruments from them.
 * AddOrCreateInstrument maps a block type string to its block. It returns the instrument already
 * stored under a serial number, or creates one of the type that block uses and records that serial
 * as the block's FirstInstrumentSN. The Get* accessors read back the instrument under that
 * recorded serial and cast it, so each needs an instrument to have been added to its block first.
 */
using System;



namespace ALNOVIA
{
    public class ProgramWrapper
    {
        public ProgramWrapper( int dnaLength, int cellLength)
        {
            EluentDelivery = new Block();
            SampleInjection = new Block();
            ColumnPeriphery = new Block();
            Detection = new Block();
            FractionCollection = new Block();
            
            this.DnaLength = dnaLength;
            this.CellLength = cellLength;    
        }
        public int DnaLength { get; set; }
        public int CellLength { get; set; }
        public Block EluentDelivery { get; set; }
        public Block SampleInjection { get; set; }
        public Block ColumnPeriphery { get; set; }
        public Block Detection { get; set; }
        public Block FractionCollection { get; set; }

        /// <summary>
        /// Maps the type strings used by AddOrCreateInstrument to blocks; any other string,
        /// including null, throws, so callers never get a null block.
        /// </summary>
        private Block GetBlock(string type)
        {
            switch (type)
            {
                case "eluentDelivery":
                    return this.EluentDelivery;
                case "injection":
                    return this.SampleInjection;
                case "column":
                    return this.ColumnPeriphery;
                case "detection":
                    return this.Detection;
                case "fractionCollection":
                    return this.FractionCollection; 
            }

            throw new Exception("Check the BlockType switch.");
        }
        public Instrument AddOrCreateInstrument(string sn, string type)
        {  
            var block = GetBlock(type);

            Instrument instrument;

            // An existing serial returns the stored instrument unchanged and leaves
            // FirstInstrumentSN as it was.
            if (block.Instruments.ContainsKey(sn))
            {   
                instrument = block.Instruments[sn];
            }
            else
            {
                // Only "column" reaches the default, because GetBlock already threw for unknown
                // strings; "injection" and "fractionCollection" both get a Valve, which the casts
                // in GetInjectionValve and GetFractionValve rely on.
                switch (type)
                {
                    case "eluentDelivery":   instrument = new Pump(sn);    break; 
                    case "injection":        instrument = new Valve(sn);   break; 
                    case "detection":        instrument = new Detector(sn);   break; 
                    case "fractionCollection": instrument = new Valve(sn);   break; 

                    default: instrument = new Instrument(sn); break;
                }
                block.Instruments.Add(sn,  instrument );
                // Overwritten on every new serial, so after adding "A" then "B" to one block its
                // getter returns "B".
                block.FirstInstrumentSN = sn;
            }
            return instrument;
        }


        public Detector GetDetector()
        {
            return (Detector)this.Detection.Instruments[this.Detection.FirstInstrumentSN];
        }
        public Valve GetFractionValve()
        {
            return (Valve)this.FractionCollection.Instruments[this.FractionCollection.FirstInstrumentSN];
        }

        public Valve GetInjectionValve()
        {
            return (Valve)this.SampleInjection.Instruments[this.SampleInjection.FirstInstrumentSN];
        }

        public Pump GetPump()
        {
            return (Pump)this.EluentDelivery.Instruments[this.EluentDelivery.FirstInstrumentSN];

        }

    }

}
