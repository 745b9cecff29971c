// Stand-in for the mod loader (BepInEx): the plug-in attribute, and the plug-in's base class
// with a log that writes to the console.
using System;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    public class BaseUnityPlugin
    {
        protected readonly ManualLogSource Logger = new ManualLogSource();
    }

    public class ManualLogSource
    {
        public void LogDebug(object data)
        {
            Console.WriteLine(data);
        }
    }
}
