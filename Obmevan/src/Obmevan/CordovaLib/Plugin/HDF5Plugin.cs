/*
 * Exposes HDF5 data files to the web view as plugin commands: browsing and filtering files on
 * disk, reading file headers and chromatogram data, and running peak and fraction analysis. Each
 * public command takes a JSON argument array and reads the callback id from it. It answers through
 * DispatchCommandResult or through a callback wrapper. Directory searches run on a background
 * thread, and a new request stops a running search before starting its own. The reader service,
 * current data path, drive list, file pattern and last ALNOVIA analysis callback are shared
 * instance state. updateFractionsALNOVIA relies on analyzeDataALNOVIA having stored that callback
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;


using Obmevan.CordovaLib.Commands;
using Obmevan.CordovaLib.JSON;
using Obmevan.Logger;

using org.json;
using com.mt.Torretia.common.data.acquisition.service;
using com.mt.Torretia.common.data.integration.model;
using com.mt.Torretia.common.nio.socket.model;

using Obmevan.CordovaLib.Plugin.NIOInfrastructure;
using System.Web.Script.Serialization;
using System.Globalization;
using ALNOVIA;

namespace Obmevan.CordovaLib.Plugin
{
    class HDF5Plugin : BaseCommand
    {
        /// <summary>
        /// Error codes reported to the web view; searchFilesProc appends NotReadableErr to its
        /// message, giving "Cannot read directory: 4".
        /// </summary>
        public const int NotFoundErr = 1;
        public const int SecurityErr = 2;
        public const int AbortErr = 3;
        public const int NotReadableErr = 4;
        public const int EncodingErr = 5;
        public const int NoModificationAllowedErr = 6;
        public const int InvalidStateErr = 7;
        public const int SyntaxErr = 8;
        public const int InvalidModificationErr = 9;
        public const int QuotaExceededErr = 10;
        public const int TypeMismatchErr = 11;
        public const int PathExistsErr = 12;

        public const int Temporary = 0;
        public const int Persistent = 1;
        public const int Resource = 2;
        public const int Application = 3;

        /// <summary>
        /// Day-first format with a time part; searchFilesProc appends " 00:00:00" or " 23:59:59" to
        /// the date-only filter values, so those values must look like dd.MM.yyyy.
        /// </summary>
        private const string _DateFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// A request that supplies a pattern overwrites this field, so that pattern stays in effect
        /// for later requests that leave it empty.
        /// </summary>
        private string _FileExt = "*.h5";

        private DataAcquisitionReaderService _daReaderService;
        private string _currentPath;
        /// <summary>
        /// Drive list taken once at construction; drives attached later are not reported by
        /// _getDrives.
        /// </summary>
        private DriveInfo[] _drives;
        /// <summary>
        /// The running search; getDirectoryContent aborts and replaces it.
        /// </summary>
        private Thread searchThread;
        /// <summary>
        /// Set by analyzeDataALNOVIA and read by updateFractionsALNOVIA; null until the first
        /// ALNOVIA analysis.
        /// </summary>
        ALNOVIACallbackWrapper _analyzeCallback = null;

        /// <summary>
        /// Both constructors set up the same state; the default search root is the application data
        /// path.
        /// </summary>
        public HDF5Plugin()
            : base()
        {
            _daReaderService = new DataAcquisitionReaderService();
            _currentPath = PathHelper.ObmevanDataPath;
            _drives = DriveInfo.GetDrives();
        }

        public HDF5Plugin( ILoggerFactory loggerFactory ) : base( loggerFactory )
        {
            _daReaderService = new DataAcquisitionReaderService();
            _currentPath = PathHelper.ObmevanDataPath;
            _drives = DriveInfo.GetDrives();
        }

        /// <summary>
        /// The search runs on a new thread so the command returns at once; the result arrives later
        /// through the callback id carried in the JSON.
        /// </summary>
        public void getDirectoryContent( string json )
        {
            // Aborting and joining the previous search before starting a new one makes the old
            // search stop first, so it cannot answer after the newer one.
            if ( searchThread != null )
            {
                if ( searchThread.IsAlive )
                {
                    searchThread.Abort();
                    searchThread.Join();
                    searchThread = null;
                }
            }

            searchThread = new Thread( new ParameterizedThreadStart( searchFilesProc ) );
            searchThread.Start( json );
        }

        /// <summary>
        /// Metoda vyhledavajici soubory
        /// </summary>
        /// <param name="json">argumenty metody ve tvaru JSON</param>
        public void searchFilesProc( object json )
        {
            // Argument layout: 0 path, 1 file pattern, 2 username, 3 sampleId, 4 start date, 5 end
            // date; any of them may be empty.
            string[] parameters = JsonToArray( (string)json );
            string callbackId = GetCallbackId( parameters );

            //path k hledanym souborum
            string path = parameters[ 0 ];
            // An empty path falls back to the data path set in the constructor.
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) )
            {
                path = _currentPath;
            }

            //extension hledanych souboru
            if ( !String.IsNullOrWhiteSpace( parameters[ 1 ] ) )
            {
                _FileExt = parameters[ 1 ];
            }

            //filtracni parametry
            string username = parameters[ 2 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 2 ] ) )
            {
                username = "";
            }
            string sampleId = parameters[ 3 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 3 ] ) )
            {
                sampleId = "";
            }
            // MaxValue here and MinValue for endDate mean "no bound"; _filterFilesList tests for
            // exactly these values.
            DateTime startDate = DateTime.MaxValue;
            if ( !String.IsNullOrWhiteSpace( parameters[ 4 ] ) )
            {
                try
                {
                    // When parsing fails, TryParseExact sets startDate to DateTime.MinValue rather
                    // than leaving MaxValue, so the start filter counts as set but excludes no
                    // file, and the search below becomes recursive.
                    DateTime.TryParseExact( parameters[ 4 ] + " 00:00:00",
                        _DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate );
                }
                catch
                {
                }
            }
            DateTime endDate = DateTime.MinValue;
            if ( !String.IsNullOrWhiteSpace( parameters[ 5 ] ) )
            {
                try
                {
                    // Appending 23:59:59 makes the end day inclusive. A failed parse yields
                    // MinValue, which is the "no bound" value, so the end filter is simply off.
                    DateTime.TryParseExact( parameters[ 5 ] + " 23:59:59",
                        _DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate );
                }
                catch
                {
                }
            }

            //rekurzivni hledani
            SearchOption recursive = SearchOption.AllDirectories;
            // With no filter only the given folder is listed, together with its subfolders for
            // navigation; any filter switches to a recursive file search that returns no
            // subfolders.
            if ( username == "" && sampleId == "" &&
                startDate == DateTime.MaxValue && endDate == DateTime.MinValue )
            {
                //neitereujeme rekurzivne, pokud ma zobrazeni sablon
                recursive = SearchOption.TopDirectoryOnly;
            }

            // A path that does not exist is answered with an error instead of a search.
            if ( Directory.Exists( path ) )
            {
                try
                {
                JSONObject ret = new JSONObject();

                //pamatujeme, root je v podobe "C:", nejde tedy poslat pouze root
                if ( path.EndsWith( ":" ) )
                {
                    // "C:" alone names the current directory on that drive, so a backslash is
                    // added to mean the drive root.
                    path += "\\";
                }
                string[] directories = new string[ 0 ];
                //hledani souboru jen dle extension
                string[] files = new string[ 0 ];

                if ( recursive == SearchOption.TopDirectoryOnly )
                {
                    DirectoryInfo di = new DirectoryInfo( path );
                    // Subfolders sorted by creation time, then reversed, so the newest comes
                    // first.
                    directories = (from d in di.EnumerateDirectories().OrderBy( d => d.CreationTime ) select d.FullName).Reverse().ToArray();
                    files = Directory.GetFiles( path, _FileExt, recursive );
                }
                else
                {
                    // The recursive case goes through _GetFiles so an unreadable subfolder is
                    // skipped, whereas Directory.GetFiles with AllDirectories throws and would
                    // fail the whole search.
                    files = _GetFiles( path, _FileExt ).ToArray();
                }

                //dohledani shodnych souboru s pozadavkem na username a sampleId pres hlavicku a pres datumy
                files = _filterFilesList( files, username, sampleId, startDate, endDate );

                ret.put( "files", files );
                ret.put( "directories", directories );
                //provider by mel vratit cestu k rootu
                ret.put( "directoryRoot", Directory.GetDirectoryRoot( path ) );
                ret.put( "currentPath", path );
                ret.put( "drives", _getDrives() );


                DispatchCommandResult( new PluginResult( PluginResult.Status.OK, ret.toString() ), callbackId );
                }
                catch ( ThreadAbortException )
                {
                    // Rethrowing here keeps the catch-all below from dispatching an error when
                    // getDirectoryContent aborts this search; an aborted request gets no answer.
                    throw;
                }
                catch ( Exception )
                {
                    // Any other failure while listing or filtering is reported with the same
                    // message as a missing directory.
                    DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Cannot read directory: " + NotReadableErr ), callbackId );
                }
            }
            else
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Cannot read directory: " + NotReadableErr ), callbackId );
            }
        }

        /// <summary>
        /// Collects matching files depth first: this folder's files, then each subfolder's in turn.
        /// A folder whose listing throws contributes only what was added before the exception, and
        /// the search carries on with its siblings.
        /// </summary>
        List<String> _GetFiles( String path, String pattern )
        {
            List<String> outputList = new List<String>();
            try
            {
                outputList.AddRange( Directory.GetFiles( path, pattern, SearchOption.TopDirectoryOnly ) );
                foreach ( String subdir in Directory.GetDirectories( path ) )
                {
                    outputList.AddRange( _GetFiles( subdir, pattern ) );
                }
            }
            catch ( UnauthorizedAccessException )
            {
            }
            catch ( Exception )
            {
            }
            return outputList;
        }

        /// <summary>
        /// Opens the project folder. The default is "Projects" under the data path, and a path that
        /// no longer exists is replaced by its nearest existing ancestor.
        /// </summary>
        public void getProjectDirectoryContent( string json )
        {
            string[] args = JsonToArray( json );
            string callbackId = GetCallbackId( args );
            string path = args[ 0 ];
            if ( String.IsNullOrWhiteSpace( args[ 0 ] ) )
            {
                path = Path.Combine( _currentPath, "Projects" );
            }
            // Example: for "D:\Data\Projects\Old\Run1" where only "D:\Data\Projects" exists, the
            // loop steps up twice. When no parent remains, the process current directory is used,
            // which exists and ends the loop.
            while ( !Directory.Exists( path ) )
            {
                DirectoryInfo parent = Directory.GetParent( path );
                if ( parent != null )
                {
                    path = parent.FullName;
                }
                else
                {
                    path = Directory.GetCurrentDirectory();
                }
            }
            // The whole argument array, with the resolved path in slot 0, is serialized back to
            // JSON so the request takes the same threaded search as getDirectoryContent.
            args[ 0 ] = path;
            getDirectoryContent( new JavaScriptSerializer().Serialize( args ) );
        }

        /// <summary>
        /// Returns drive names such as "C:\" from the snapshot taken at construction.
        /// </summary>
        private string[] _getDrives()
        {
            List<string> ret = new List<string>();

            foreach ( DriveInfo di in _drives )
            {
                ret.Add( di.Name );
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Keeps files whose creation time lies within startDate and endDate and, when these
        /// filters are given, whose header username and sampleId match exactly.
        /// </summary>
        private string[] _filterFilesList( string[] files,
            string username, string sampleId, DateTime startDate, DateTime endDate )
        {
            // Keyed by creation time, which sorts the files. Add throws for a file whose creation
            // time equals one already kept, and the catch below drops that file.
            SortedDictionary<DateTime, String> ordered = new SortedDictionary<DateTime, String>();

            foreach ( string file in files )
            {
                try
                {
                    DateTime ft = File.GetCreationTime(file);
                    // Skips files created before the start bound; a startDate still at MaxValue
                    // disables this test.
                    if ( startDate != DateTime.MaxValue &&
                        startDate.CompareTo( ft ) > 0 )
                    {
                        continue;
                    }
                    // Skips files created after the end bound; an endDate still at MinValue
                    // disables this test.
                    if ( endDate != DateTime.MinValue &&
                        endDate.CompareTo( ft ) < 0 )
                    {
                        continue;
                    }
                    // Headers are fetched only when a username or sampleId filter is set, since
                    // that calls the reader service once per file.
                    if ( !String.IsNullOrEmpty( username ) || !String.IsNullOrEmpty( sampleId ) )
                    {
                        // The reader service gets the path without ".h5"; Replace strips every
                        // occurrence of ".h5" in the path.
                        JSONObject fileInfo = _daReaderService.getFileInfo( file.Replace( ".h5", "" ) );
                        if ( !String.IsNullOrEmpty( username ) &&
                            !fileInfo.get( "username" ).ToString().Equals( username ) )
                        {
                            continue;
                        }
                        if ( !String.IsNullOrEmpty( sampleId ) &&
                            !fileInfo.get( "sampleId" ).ToString().Equals( sampleId ) )
                        {
                            continue;
                        }
                    }
                    ordered.Add( ft, file );
                }
                catch ( Exception )
                {
                }
            }

            // SortedDictionary iterates in ascending order, so the entries are reordered by key
            // descending to put the newest file first.
            var data_sorted = ordered.OrderByDescending( i => i.Key ).ToDictionary( x => x.Key, x => x.Value );
            return ( from i in data_sorted select i.Value ).ToArray();
        }

        public void getFileInfo( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            string name = parameters[ 0 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected name of HDF5 file" ), callbackId );
                return;
            }
            // The name is accepted with or without the ".h5" extension on disk but is passed to
            // the reader service unchanged.
            if ( String.IsNullOrWhiteSpace( name ) || (!File.Exists( name ) && !File.Exists( name + ".h5" ) ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "HDF5 file not found" ), callbackId );
                return;
            }

            try
            {
                JSONObject fileInfo = _daReaderService.getFileInfo( name );
                DispatchCommandResult( new PluginResult( PluginResult.Status.OK, fileInfo.toString() ), callbackId );
            }
            catch ( Exception e )
            {
                // The reader's exception text is passed to the web view.
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Cannot open HDF5 file: " + e.Message ), callbackId );
            }
        }

        /// <summary>
        /// Reads chromatogram data for a time window. Arguments 1 to 3 must parse as integers
        /// (start time, end time, visible pixel count). Argument 4 is optional, names the channels
        /// and defaults to "".
        /// </summary>
        public void getChromatogramData( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            string name = parameters[ 0 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected name of HDF5 file" ), callbackId );
                return;
            }
            int startTime;
            if ( !Int32.TryParse( parameters[ 1 ], out startTime ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected startTime" ), callbackId );
                return;
            }
            int endTime;
            if ( !Int32.TryParse( parameters[ 2 ], out endTime ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected endTime" ), callbackId );
                return;
            }
            int countOfVisiblePixels;
            if ( !Int32.TryParse( parameters[ 3 ], out countOfVisiblePixels ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected countOfVisiblePixels" ), callbackId );
                return;
            }
            string channels = "";
            if ( parameters.Length > 4 && !String.IsNullOrWhiteSpace( parameters[ 4 ] ) )
            {
                channels = parameters[ 4 ];
            }

            try
            {
                JSONObject data = _daReaderService.getFullData( name, startTime, endTime, countOfVisiblePixels, channels, null );

                DispatchCommandResult( new PluginResult( PluginResult.Status.OK, data.toString() ), callbackId );
            }
            catch ( Exception ex )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, ex.Message ), callbackId );
            }
        }

        /// <summary>
        /// Runs peak analysis with separate integration settings per instrument: argument 4 is the
        /// JSON list of traces to analyze, argument 5 a list of per-instrument entries that supply
        /// the settings.
        /// </summary>
        public void analyzeData( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            string name = parameters[ 0 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) || String.IsNullOrWhiteSpace( name ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected name of HDF5 file" ), callbackId );
                return;
            }

            System.Web.Script.Serialization.JavaScriptSerializer ser = new JavaScriptSerializer();

            // Analyzing data
            List<AnalyzeCallbackWrapper.TracesToAnalyze> traces1 = new List<AnalyzeCallbackWrapper.TracesToAnalyze>();
            // A malformed traces list leaves traces1 empty, and the analysis still runs.
            try
            {
                traces1 = ser.Deserialize<List<AnalyzeCallbackWrapper.TracesToAnalyze>>( parameters[ 4 ] );
            }
            catch ( Exception )
            {
            }
            List<Dictionary<string, object>> traces2 = new List<Dictionary<string, object>>();
            IntegrationParamsDict integrationParams = new IntegrationParamsDict();
            // Each entry needs "instrumentSN" and a "traces" array whose first item holds
            // "integrationConfiguration" with threshold, width, area, startTime, endTime and
            // negativePeakOff. One try surrounds the loop, so a bad entry stops the loop there,
            // and earlier entries stay in integrationParams.
            try {
                traces2 = ser.Deserialize<List<Dictionary<string, object>>>( parameters[ 5 ] );
                for ( int i = 0; i < traces2.Count; i++)
                {
                    Dictionary<string, object> tr = (Dictionary<string, object>)((System.Collections.ArrayList)traces2[i]["traces"])[0];
                    String sn = (String)traces2[i]["instrumentSN"];
                    Dictionary<string, object> parameters1 = (Dictionary<string, object> )tr["integrationConfiguration"];
		        
                    IntegrationParams p = new IntegrationParams();
                    p.m_dThreshold = Convert.ToDouble(parameters1["threshold"]);
                    p.m_dMinWidth = Convert.ToDouble(parameters1["width"]);
                    p.m_dMinArea = Convert.ToDouble(parameters1["area"]);
                    p.m_dStart = Convert.ToDouble(parameters1["startTime"]);
                    p.m_dEnd = Convert.ToDouble(parameters1["endTime"]);
                    // negativePeakOff is copied as it is into m_bNegativePeaks.
                    p.m_bNegativePeaks = Convert.ToBoolean(parameters1["negativePeakOff"]);
                    integrationParams.Add( sn, p );
                }
	        }
            catch(Exception) {
	        }
            // The reader's data is handed to the wrapper's success method on this same thread,
            // together with the settings and traces given here.
            TorretiaCallback callback = new AnalyzeCallbackWrapper( this, callbackId, integrationParams, traces1 );
            // The traces JSON from argument 4 goes to the reader together with the file name.
            java.util.Map result = _daReaderService.getFullData( name, parameters[ 4 ] );
            callback.success( result );
        }

        /// <summary>
        /// Same analysis with a single set of integration settings given as flat arguments: 1 min
        /// area, 2 min width, 3 threshold, 4 traces JSON, 5 start, 6 end, 7 negative peak flag, 8
        /// instrument key.
        /// </summary>
        public void analyzeDataOld( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            string name = parameters[ 0 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) || String.IsNullOrWhiteSpace( name ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected name of HDF5 file" ), callbackId );
                return;
            }
            double MinArea;
            // AllowDecimalPoint with the invariant culture accepts "12.5" but rejects "-1", "1,5",
            // "1e3" and surrounding spaces, each of which ends the command with an error.
            if ( !Double.TryParse( parameters[ 1 ], NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out MinArea ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected MinArea" ), callbackId );
                return;
            }
            double minWidth;
            if ( !Double.TryParse( parameters[ 2 ], NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out minWidth ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected minWidth" ), callbackId );
                return;
            }
            double threshold;
            if ( !Double.TryParse( parameters[ 3 ], NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out threshold ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected threshold" ), callbackId );
                return;
            }

            double start = 0.0;
            double end = 0.0;
            String snKey = "";
            // v params[ 7 ] je volba s negativnimi peaky v params[ 8 ] je key pro slovnik
            if ( parameters.Length >= 8 )
            {
                // Start and end are read only when at least 8 arguments arrive; a value that fails
                // to parse becomes 0.0, and with fewer arguments both stay 0.0.
                Double.TryParse( parameters[ 5 ], NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out start );
                Double.TryParse( parameters[ 6 ], NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out end );
            }
            bool negativePeaksOff = false;
            if ( parameters.Length >= 9 )
            {
                // Read only with at least 9 arguments; otherwise the flag stays false and the key
                // "". A value that fails to parse also gives false.
                Boolean.TryParse( parameters[ 7 ], out negativePeaksOff );
                snKey = parameters[ 8 ];
            }

            System.Web.Script.Serialization.JavaScriptSerializer ser = new JavaScriptSerializer();

            // Analyzing data
            List<AnalyzeCallbackWrapper.TracesToAnalyze> traces1 = new List<AnalyzeCallbackWrapper.TracesToAnalyze>();
            try
            {
                traces1 = ser.Deserialize<List<AnalyzeCallbackWrapper.TracesToAnalyze>>( parameters[ 4 ] );
            }
            catch ( Exception )
            {
            }
            IntegrationParamsDict integrationParams = new IntegrationParamsDict();
            try
            {
                IntegrationParams p = new IntegrationParams();
                p.m_dThreshold = threshold;
                p.m_dMinWidth = minWidth;
                p.m_dMinArea = MinArea;
                p.m_dStart = start;
                p.m_dEnd = end;
                p.m_bNegativePeaks = negativePeaksOff;
                // The single entry is keyed by snKey, which is "" when not supplied.
                integrationParams.Add( snKey, p );
            }
            catch ( Exception )
            {
            }
            TorretiaCallback callback = new AnalyzeCallbackWrapper( this, callbackId, integrationParams, traces1 );
            java.util.Map result = _daReaderService.getFullData( name, parameters[ 4 ] );
            callback.success( result );
        }

        /// <summary>
        /// ALNOVIA analysis: argument 1 traces JSON, 2 program lines, 3 ladder length, 4 maxX.
        /// Unlike analyzeData, any argument that fails to parse ends the command with an error.
        /// </summary>
        public void analyzeDataALNOVIA( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            string name = parameters[ 0 ];
            if ( String.IsNullOrWhiteSpace( parameters[ 0 ] ) || String.IsNullOrWhiteSpace( name ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Expected name of HDF5 file" ), callbackId );
                return;
            }

            System.Web.Script.Serialization.JavaScriptSerializer ser = new JavaScriptSerializer();

            // Analyzing data
            List<AnalyzeCallbackWrapper.TracesToAnalyze> traces1 = new List<AnalyzeCallbackWrapper.TracesToAnalyze>();
            try
            {
                traces1 = ser.Deserialize<List<AnalyzeCallbackWrapper.TracesToAnalyze>>( parameters[ 1 ] );
            }
            catch ( Exception )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "tracesToAnalyze (index:1) parameter is wrong" ), callbackId );
                return;
            }
            // Analyze params
            List<JsProgramLine> analyseParams = null;
            try
            {
                analyseParams = JsonHelper.Deserialize<List<JsProgramLine>>( parameters[ 2 ] );
            }
            catch ( Exception )
            {
                // Sent with JSON_EXCEPTION and that status's default text, "JSON error".
                DispatchCommandResult( new PluginResult( PluginResult.Status.JSON_EXCEPTION ), callbackId );
                return;
            }
            // DNA-ladder Length
            int ladderLength = 0;
            if ( !Int32.TryParse( parameters[ 3 ], out ladderLength ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Check the DNA length" ), callbackId );
                return;
            }

            int maxX = 0;
            if ( !Int32.TryParse( parameters[ 4 ], out maxX ) )
            {
                DispatchCommandResult( new PluginResult( PluginResult.Status.ERROR, "Check the DNA length" ), callbackId );
                return;
            }

            // Kept in a field so a later updateFractionsALNOVIA can recompute fractions from this
            // analysis; each new analysis replaces it.
            _analyzeCallback = new ALNOVIACallbackWrapper( this, callbackId, analyseParams, ladderLength, maxX );
            java.util.Map result = _daReaderService.getFullData( name, parameters[ 1 ] );
            _analyzeCallback.success( result );
        }

        /// <summary>
        /// Recomputes fractions of the last ALNOVIA analysis from the trace list in argument 0 and
        /// returns them as JSON.
        /// </summary>
        public void updateFractionsALNOVIA( string json )
        {
            string[] parameters = JsonToArray( json );
            string callbackId = GetCallbackId( parameters );

            TorretiaCallback callback = new TorretiaCallbackWrapper( this, callbackId );

            try
            {
                string[] traces = JsonToArray( parameters[ 0 ] );
                // Before any analyzeDataALNOVIA call _analyzeCallback is null; the resulting
                // exception is caught below and sent back as an error.
                Fraction f = _analyzeCallback.updateFractions( traces );

                // The Fraction is serialized with JavaScriptSerializer, and that JSON string is
                // passed to the wrapper's success.
                String result = new JavaScriptSerializer().Serialize( f );
                callback.success( result );
            }
            catch ( Exception e )
            {
                callback.error( e.Message );
            }
        }
    }
}
