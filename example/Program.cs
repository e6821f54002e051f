// The console host: `<job> [options] [--data DIR]` runs one job (one line per job below).
// The game jobs (freekick, dribble, vs-freekick, vs-dribble, mission-play) take `--stat N`: a level gained in the game
// opens the level-up dialog on the way back to the main screen, and N answers it as the level-up job does.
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
            case "dribble": DribbleJob.Run(args); break;
            case "vs-freekick": VsFreekickJob.Run(args); break;
            case "vs-dribble": VsDribbleJob.Run(args); break;
            case "missions": MissionsJob.Run(args); break;
            case "mission-play": MissionsJob.Play(args); break;
            case "deck": DeckJob.Run(args); break;
            case "random-card": RandomCardJob.Run(args); break;
            case "joker": JokerJob.Run(args); break;
            case "equip": EquipJob.Run(args); break;
            case "level-up": LevelUpJob.Run(args); break;
            case "credit-shop": CreditShopJob.Run(args); break;
            case "reward-bucks": RewardBucksJob.Run(args); break;
            case "ad-test": AdTestJob.Run(args); break;
            case "options": OptionsJob.Run(args); break;
            case "language": OptionsJob.Run(args); break;
            case "flag": OptionsJob.Run(args); break;
            case "play-services": PlayServicesJob.Run(args); break;
            case "back": BackJob.Run(args); break;
            case "review": ReviewJob.Run(args); break;
            case "help": HelpJob.Run(args); break;
            case "card-odds": DevChecksJob.Run(args); break;
            case "exp-curve": DevChecksJob.Run(args); break;
            default:
                Console.Error.WriteLine("usage: <job> [options] [--data DIR]; unknown job '" + job + "'");
                return 1;
        }
        return 0;
    }
}
