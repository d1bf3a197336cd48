// Stand-in for the CAD host program (JaldaRa), which is not here: a plain program that the client parts can
// start and talk to. It shows that it was started and with which arguments, starts each IHostService of this
// folder (the channels that the parts talk through) and stays up until its window is closed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JaldaRaHost
{
    /// <summary>A channel of the host that a client part talks to, started with the host's arguments.</summary>
    public interface IHostService
    {
        void Start(string[] args);
        void Stop();
    }

    public static class Program
    {
        /// <summary>Creates every IHostService of this assembly and starts it with the arguments.</summary>
        public static List<IHostService> StartServices(string[] args)
        {
            var services = typeof(Program).Assembly.GetTypes()
                .Where(t => typeof(IHostService).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .Select(t => (IHostService)Activator.CreateInstance(t)).ToList();
            foreach (var service in services)
                service.Start(args);
            return services;
        }

        [STAThread]
        public static int Main(string[] args)
        {
            string started = "JaldaRaHost stand-in started with arguments: " + string.Join(" ", args);
            Console.WriteLine(started);
            var services = StartServices(args);
            var form = new Form { Text = "JaldaRaHost (stand-in)", Width = 640, Height = 240 };
            form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = started });
            Application.Run(form);
            foreach (var service in services)
                service.Stop();
            return 0;
        }
    }
}
