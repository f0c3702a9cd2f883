// Plays the host's part, with the stand-in host from stubs/: starts the add-in, prints what the host's form reads,
// then runs one JSON job a line from standard input, as page script would, or on the channel given as argument, as a Jet window would.
using System;
using System.Threading;
using GALLEZA.Agents.Bootstrapping;
using GALLEZA.JobHandler;
using GALLEZA.Service.Client;
using Stubs;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Comes first: the tests show IoC serves the host's services only after Run.
            Bootstrapper.Run(new StandInHost());
            var jobHandler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());
            var dpi = JobHandler.GetScreenDpi();
            Console.WriteLine("RT parameter: " + jobHandler.GetRTParameter());
            Console.WriteLine("Symbol types: " + jobHandler.GetSymbolTypes());
            Console.WriteLine("Screen DPI: " + dpi.Dpix + " x " + dpi.Dpiy);

            // An answer that arrives after its wait timed out leaves the event set, so the next
            // line's wait returns at once.
            var answered = new AutoResetEvent(false);
            Action<string> run;
            // With a channel argument results arrive through JetSuccessful; without one, through
            // the page-style EventHandler callback.
            if (args.Length > 0)
            {
                jobHandler.JetSuccessful += (result, job, channel) => { Console.WriteLine(channel + ": " + result); answered.Set(); };
                run = request => jobHandler.RunJob(request, args[0]);
            }
            else
            {
                var eventHandler = new GALLEZA.JobHandler.EventHandler();
                eventHandler.Callback = (result, job) => { Console.WriteLine(result + " " + job); answered.Set(); };
                run = eventHandler.RunJob;
            }

            string line;
            // Reads until end of input; an empty line is still sent as a job.
            while ((line = Console.ReadLine()) != null)
            {
                run(line);
                // Waits up to five seconds per line, then moves on regardless.
                if (!answered.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    Console.WriteLine("no answer");
                }
            }
        }
    }
}
