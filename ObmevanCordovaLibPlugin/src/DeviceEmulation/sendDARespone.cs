namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    /// <summary>
    /// Sends a message the emulator pushes on its own (data acquisition frames) to the connected
    /// client, with or without the terminating carriage return.
    /// </summary>
    public delegate void sendDARespone(string message, bool carriageReturn);
}
