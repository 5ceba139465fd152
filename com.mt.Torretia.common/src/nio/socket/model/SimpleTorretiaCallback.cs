/*
 * Gives an empty, virtual body to each callback method declared here: success overloads for a JSON
 * object, a JSON array, a string, an object and no argument, two error overloads, and sendResult.
 * A subclass overrides only the calls it needs and the rest do nothing.
 */
namespace com.mt.Torretia.common.nio.socket.model
{
    public class SimpleTorretiaCallback : TorretiaCallback
    {
        public virtual void success(org.json.JSONObject message)
        {
        }

        public virtual void success(org.json.JSONArray message)
        {
        }

        public virtual void success(string message)
        {
        }

        public virtual void success(object content)
        {
        }

        public virtual void success()
        {
        }

        /// <exception cref="org.json.JSONException"/>
        public virtual void error(org.json.JSONObject message)
        {
        }

        public virtual void error(string message)
        {
        }

        public virtual void sendResult()
        {
        }
    }
}
