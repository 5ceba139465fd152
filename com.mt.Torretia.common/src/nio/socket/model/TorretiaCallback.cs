namespace com.mt.Torretia.common.nio.socket.model
{
    /// <summary>
    /// Result of an asynchronous request (connect, command, data acquisition): exactly one of the
    /// success or error members is called for each request.
    /// </summary>
    public interface TorretiaCallback
    {
        void success(org.json.JSONObject message);

        void success(org.json.JSONArray message);

        void success(string message);

        void success(object content);

        void success();

        void error(org.json.JSONObject message);

        void error(string message);

        void sendResult();
    }
}
