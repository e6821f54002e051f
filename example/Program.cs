// The console host: `<job> [options] [--data DIR]` runs one job of JOBS.md (one line per job below).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string job = args.Length > 0 ? args[0] : "";
        switch (job)
        {
            case "start": StartJob.Run(args); break;
            case "freekick": FreekickJob.Run(args); break;
            case "deck": DeckJob.Run(args); break;
            case "random-card": RandomCardJob.Run(args); break;
            case "joker": JokerJob.Run(args); break;
            default:
                Console.Error.WriteLine("usage: <job> [options] [--data DIR]; unknown job '" + job + "'");
                return 1;
        }
        return 0;
    }
}
