/*
 * Polls a registry value once a second on the dispatcher thread until it becomes nonzero, then
 * raises RegistryChangedAutomatically. StopProcess ends the polling and raises ProcessWasAborted.
 * WriteRegistry stores 1 under the same path and name.
 */
using Microsoft.Win32;
using System;
using System.Windows.Threading;

namespace SolbeRex.Dialogs.WaitDialogTillRegisrtySet.Model
{
    class WaitDialogTillRegistrySetModel
    {
        public string RegistryPath { get; set; }

        public string RegistryKey { get; set; }

        public DispatcherTimer Timer { get; set; }

        public WaitDialogTillRegistrySetModel(string registryKeyPath, string registryKeyName)
        {
            RegistryPath = registryKeyPath;
            RegistryKey = registryKeyName;
            Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            Timer.Tick += TimerElapsedHandler;
        }

        public event EventHandler RegistryChangedAutomatically;
        public event EventHandler ProcessWasAborted;

        internal void StartCheckingRegistryKey()
        {
            Timer.Start();
        }

        internal void StopProcess()
        {
            Timer.Stop();
            ProcessWasAborted?.Invoke(this, EventArgs.Empty);
        }

        internal void WriteRegistry()
        {
            // Registry.SetValue needs a path that starts with a root key name such as
            // HKEY_CURRENT_USER. It creates the key if it is missing and stores the int as a
            // DWORD.
            Registry.SetValue(RegistryPath, RegistryKey, 1);
        }

        private void TimerElapsedHandler(object sender, EventArgs e)
        {
            // The timer stops during each check and starts again only while the value is still 0,
            // so after a match it stays stopped and the event is raised once.
            Timer.Stop();
            var regValue = Registry.GetValue(RegistryPath, RegistryKey, 0);
            // GetValue returns null when the key does not exist, and that case is treated like 0,
            // meaning not yet set.
            var regValueInt = regValue != null ? (int)regValue : 0;
            if (regValueInt == 0)
            {
                Timer.Start();
                return;
            }

            RegistryChangedAutomatically?.Invoke(this, EventArgs.Empty);
        }
    }
}
