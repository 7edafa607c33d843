/*
 * Lazily created registry that maps script names to scripts. SendToTags maps to the
 * GroupSendScript resolved from the app's service provider. That provider must therefore be built
 * before Start or GetScript first runs.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Garmelia.Robot.ActionScript;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;

namespace Garmelia.Robot.Job
{
    public class ScriptManager
    {
        private static ScriptManager? instance;

        private Dictionary<string, Script> Scripts = new();

        public const string SendToTags = "SendToTags";

        public static ScriptManager Start()
        {
            if (instance == null)
            {
                instance = new ScriptManager();
            }

            return instance;
        }

        public static Script? GetScript(string name)
        {
            if (instance == null) { instance = new ScriptManager(); }

            // Unknown names return null instead of throwing.
            return instance.Scripts.GetValueOrDefault(name);
        }

        public ScriptManager()
        {
            Scripts.Add(SendToTags, App.Current.ServiceProvider.GetRequiredService<GroupSendScript>());
        }
    }
}
