/*
 * Plugin commands that read and write files for the web UI. Each public method decodes its JSON
 * argument array, takes the callback id from it and reports through a TorretiaCallbackWrapper:
 * success with a file name, text or config value, or error with the exception message.
 * writeCSVFile joins cells with the configured separator, and alnoviaReadConfigFile splits on that
 * separator's first character only.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Obmevan.CordovaLib.Commands;
using System.Web.Script.Serialization;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    class CSVFilePlugin : Obmevan.CordovaLib.Commands.BaseCommand 
    {
        /// <summary>
        /// _logger is set only here; the parameterless constructor leaves it null, which
        /// writeCSVFile checks before logging.
        /// </summary>
        public CSVFilePlugin( Logger.ILoggerFactory loggerFactory) :base( loggerFactory)
        {
            this._logger = loggerFactory.GetSystemLog();
        }

        public CSVFilePlugin()
        {

        }
        public void writeCSVFile( string json)
        {
            
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);   
            var callback = new NIOInfrastructure.TorretiaCallbackWrapper( this, callbackId);

  
            try
            {
                // args[0] is the target path and args[1] is a JSON array of string arrays, one
                // inner array per output line.
                var jsonFileLocation = args[0];
                var jsonData = args[1];

                var jsonSer = new JavaScriptSerializer
                {
                    MaxJsonLength = 20971520  // 20Mb
                };
                string[][] obj = jsonSer.Deserialize<string[][]>(jsonData);

                var pathname = Path.GetDirectoryName(jsonFileLocation);
                if (!Directory.Exists(pathname))
                {
                    Directory.CreateDirectory(pathname);
                }

                // Deleting first makes AppendText start an empty file, so the export replaces
                // earlier content rather than extending it.
                File.Delete(jsonFileLocation);
                using (StreamWriter sw = File.AppendText(jsonFileLocation))
                {
                    for (int rows = 0; rows < obj.Length; rows++)
                    {
                        var row = obj[rows];
                        var sb = new StringBuilder();
                        // Cells are joined with the separator and written as given, without
                        // quoting; row ["a","b"] with separator "," becomes the line a,b.
                        for (int cols = 0; cols < row.Length; cols++)
                        {
                            if (cols != 0)
                            {
                                sb.Append( _separator);
                            }
                            sb.Append(row[cols]);
                        }
                        sw.WriteLine( sb);
                    }
                }
                callback.success(Path.GetFileName(jsonFileLocation));
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.Debug("CSVFilePlugin -> Export failed:" + ex.Message);
                }
                callback.error("Export failed: " + ex.Message);
            }
        }

        public void writeTXTFile(string json)
        {
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);
            var callback = new NIOInfrastructure.TorretiaCallbackWrapper(this, callbackId);

            try
            {
                var jsonFileLocation = args[0];
                var jsonData = args[1];

                var pathname = Path.GetDirectoryName(jsonFileLocation);
                if (!Directory.Exists(pathname))
                {
                    Directory.CreateDirectory(pathname);
                }
                // Creates or overwrites the file with args[1] as-is.
                File.WriteAllText(jsonFileLocation, jsonData);
               
                callback.success("File " + Path.GetFileName(jsonFileLocation) + " exported successfully");
            }
            catch (Exception ex)
            {   
                callback.error("Export failed: " + ex.Message);
            }
        }

        public void readTXTFile(string json)
        {
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);
            var callback = new NIOInfrastructure.TorretiaCallbackWrapper(this, callbackId);

            try
            {
                var jsonFileLocation = args[0];
                
                // The whole file is returned as one string; any read error goes to the callback as
                // an error.
                string result = File.ReadAllText(jsonFileLocation);

                callback.success(result);  
            }
            catch (Exception ex)
            {
                callback.error("Export failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Scans the config file in order and keeps, from the last line whose first field is at
        /// most the selected DNA length, the field at index args[1].
        /// </summary>
        public void alnoviaReadConfigFile(string json)
        {
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);
            var callback = new NIOInfrastructure.TorretiaCallbackWrapper(this, callbackId);

            // A relative name, so it resolves against the process's current directory.
            string fileName = "ALNOVIA_ProgramConfig.csv";

            string returnLine = "";
            string returnMessage = "";

            try
            {

                int dnaLengthSelected = Int32.Parse(args[0]);
                int cellLengthSelected = Int32.Parse(args[1]);
                
                var lines = File.ReadLines( fileName);
                foreach( string line in lines)
                {
                    var arr = line.Split( _separator[0]);
                    if(arr.Length < 4)
                    {
                        returnMessage = fileName + ": Wrong config file format";
                        break;
                    }

                    var dnaLength = Int32.Parse( arr[0]);

                    // With rows for 100, 200 and 300 and a selection of 250, rows 100 and 200 are
                    // read, the 200 row's field is kept and the 300 row stops the scan.
                    if(dnaLengthSelected < dnaLength)
                    {
                        break;      // sorted file expacted
                    }

                    // cellLengthSelected indexes the split fields directly, so 0 would return the
                    // DNA length itself; an index past the fields throws and is reported through
                    // the catch.
                    returnLine = arr[cellLengthSelected];
                }

            }
            catch (Exception ex)
            {
                returnMessage = fileName + ": Read config file failed - " + ex.Message;
            }

            // Both strings are still empty only when no line matched and no error occurred; that
            // case becomes a not-found message.
            if (returnLine == returnMessage)
            {
                returnMessage = fileName + ": No program was found for the specified DNA length and protein";
            }
            
            if (returnMessage == "")
            {
                callback.success(returnLine);
            }
            else
            {                
                callback.error(returnMessage);
            }
        }

      
        /// <summary>
        /// Read once from configuration when the class initializes and shared by all instances.
        /// </summary>
        private static string _separator = ConfigStorage.GetValueT<string>("ExportFile.Separator");
        private readonly ILogger _logger;
    }
}
