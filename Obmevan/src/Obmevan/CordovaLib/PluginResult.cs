using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

using Obmevan.CordovaLib.JSON;

namespace Obmevan.CordovaLib {
    /// <summary>
    /// Plugin Result that is passed to WebView and contains information formatted for returning the results in the web view.
    /// <remarks>Replaces PluginResult Java class of Cordova 2.x</remarks>
    /// </summary>
    public class PluginResult : EventArgs {
        /// <summary>
        /// Indexed by the Status value, so the order must match the enum. A status added without a
        /// message here makes PluginResult(Status) throw IndexOutOfRangeException.
        /// </summary>
        public static string[] StatusMessages = new string[]{
            "No result",
            "OK", 
            "Class not found",     
            "Illegal access",           
            "Instantiation error", 
            "Malformed url",           
            "IO error",                
            "Invalid action",          
            "JSON error",              
            "Error"                    
        };

        /// <summary>
        /// Status code for this result
        /// </summary>
        public enum Status {
            /// <summary>
            /// Sent as the integer status in the JSON result, so reordering changes what the JS
            /// side receives.
            /// </summary>
            NO_RESULT = 0,
            OK,
            CLASS_NOT_FOUND_EXCEPTION,
            ILLEGAL_ACCESS_EXCEPTION,
            INSTANTIATION_EXCEPTION,
            MALFORMED_URL_EXCEPTION,
            IO_EXCEPTION,
            INVALID_ACTION,
            JSON_EXCEPTION,
            ERROR
        };

        /// <summary>
        /// The Status could not be changed after the instantiation
        /// </summary>
        public Status Result { get; private set; }
        public string Message { get; set; }
        public bool KeepCallback { get; set; }
        /// <summary>
        /// ID for Callback in Cordova2.x
        /// </summary>
        public string CallbackId { get; set; }

        public bool IsSuccess {
            // NO_RESULT also counts as success, so ToCallbackString sends it to the success
            // callback.
            get { return Result == Status.OK || Result == Status.NO_RESULT; }
        }

        public PluginResult( Status status )
            : this( status, StatusMessages[(int)status] ) {
        }

        /// <summary>
        /// The message is stored as its JSON text. A string passed as object therefore arrives
        /// quoted.
        /// </summary>
        public PluginResult( Status status, object message )
            : this( status, JsonHelper.Serialize(message) ) {
        }

        public PluginResult( Status status, string message ) {
            Result = status;
            Message = message;
            // KeepCallback is false unless set, so a result ends its callback by default.
            KeepCallback = false;
        }

        /// <summary>
        /// Provides JSON string of this PluginResult to be executed on JS side. 
        /// </summary>
        public string ToJSONString() {
            // Status goes out as its integer value under the key names set on JsonResult.
            var val = new JsonResult() { Message = this.Message, Status = (int)this.Result, KeepCallback = this.KeepCallback};
            return JsonHelper.Serialize(val);
        }

        /// <summary>
        /// Provides JS code to excecute in the WebView
        /// This Method had been used to return callback results in Cordova2.x
        /// </summary>
        [Obsolete]
        public string ToCallbackString( string callbackId, string successCallback, string errorCallback ) {
            if ( IsSuccess ) {
                StringBuilder sb = new StringBuilder( "" );
                sb.Append( String.Format( "{0}('{1}',{2});", successCallback, callbackId, this.ToJSONString() ) );
                return sb.ToString();
            } else {
                return String.Format( "{0}('{1}',{2});", errorCallback, callbackId, this.ToJSONString() );
            }
        }

        /// <summary>
        /// Converts this PluginResult as a JSON String
        /// </summary>
        public override string ToString() {
            return ToJSONString();
        }
    }

    [DataContract]
    public class JsonResult {
        [DataMember( IsRequired = true, Name = "status" )]
        public int Status { get; set; }
        [DataMember( IsRequired = true, Name = "message" )]
        public string Message { get; set; }
        [DataMember( IsRequired = true, Name = "keepCallback" )]
        public bool KeepCallback { get; set; }
    }
}
