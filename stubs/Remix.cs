// Stand-in for the game's options menu (Menu.Remix): config pages with their settings, the
// registry of pages by mod id, and the controls that a page puts on its tabs.
using System.Collections.Generic;
using UnityEngine;

namespace Menu.Remix.MixedUI
{
    /// <summary>
    /// Bind ignores its key and returns a fresh holder set to the default, so nothing is saved or
    /// loaded, unlike Remix; the OpSlider constructor leaves min and max for the caller to set.
    /// </summary>
    public class Configurable<T>
    {
        public T Value;
    }

    public class ConfigHolder
    {
        public Configurable<T> Bind<T>(string key, T defaultValue)
        {
            return new Configurable<T> { Value = defaultValue };
        }
    }

    public class OptionInterface
    {
        public ConfigHolder config = new ConfigHolder();
        public OpTab[] Tabs;

        public virtual void Initialize()
        {
        }
    }

    public static class MachineConnector
    {
        private static readonly Dictionary<string, OptionInterface> registered = new Dictionary<string, OptionInterface>();

        public static void SetRegisteredOI(string modID, OptionInterface oi)
        {
            registered[modID] = oi;
        }

        public static OptionInterface GetRegisteredOI(string modID)
        {
            return registered[modID];
        }
    }

    public class OpTab
    {
        public List<UIelement> items = new List<UIelement>();

        public OpTab(OptionInterface owner, string name)
        {
        }

        public void AddItems(params UIelement[] elements)
        {
            items.AddRange(elements);
        }
    }

    public class UIelement
    {
    }

    public class OpLabel : UIelement
    {
        public string text;

        public OpLabel(Vector2 pos, Vector2 size, string text, bool bigText)
        {
            this.text = text;
        }
    }

    public class OpCheckBox : UIelement
    {
        public Configurable<bool> cfg;

        public OpCheckBox(Configurable<bool> cfg, Vector2 pos)
        {
            this.cfg = cfg;
        }
    }

    public class OpSlider : UIelement
    {
        public Configurable<int> cfg;
        public int min;
        public int max;
        public string description;

        public OpSlider(Configurable<int> cfg, Vector2 pos, int length, bool vertical)
        {
            this.cfg = cfg;
        }
    }
}
