// Stand-in for the remote parameters service: it holds the parameters the host hands over through
// SetRemoteParameters (stand-in member), which makes it ready; Clear (stand-in member) unloads it.
using System;
using System.Collections.Generic;

public static class PluginManager
{
    private static Dictionary<string, string> parameters = new Dictionary<string, string>();

    public static event Action PluginManagerIsReadyEvent;

    public static bool IsPluginManagerReady { get; private set; }

    public static string GetRemoteParameter(string name)
    {
        string value;
        return parameters.TryGetValue(name, out value) ? value : string.Empty;
    }

    public static void SetRemoteParameters(Dictionary<string, string> remoteParameters)
    {
        parameters = remoteParameters;
        IsPluginManagerReady = true;
        if (PluginManagerIsReadyEvent != null)
        {
            PluginManagerIsReadyEvent();
        }
    }

    public static void Clear()
    {
        parameters = new Dictionary<string, string>();
        IsPluginManagerReady = false;
        PluginManagerIsReadyEvent = null;
    }
}
