namespace com.mt.Torretia.common.nio.socket.model
{
    /// <summary>
    /// Log sink handed to the services and instruments; dispose is called when the connection it
    /// belongs to goes away.
    /// </summary>
    public interface TorretiaLogger
    {
        void debug(string message);

        void dispose();
    }
}
