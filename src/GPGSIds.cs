// Each single game's best-score board is the id DCConst.GetLeaderboardID gives for that mode and a single game.
public static class GPGSIds
{
    public const string achievement_super_shot = "achievement_super_shot";
    public const string achievement_win_the_match = "achievement_win_the_match";
    public const string leaderboard_dribbling_highscore = "LEADERBOARD_ID_DRIBBLE_OTHER";
    public const string leaderboard_dribbling_league = "leaderboard_dribbling_league";
    public const string leaderboard_dribbling_total_stages = "leaderboard_dribbling_total_stages";
    public const string leaderboard_free_kick_highscore = "LEADERBOARD_ID_FREEKICK_OTHER";
    public const string leaderboard_free_kick_total_stars = "leaderboard_free_kick_total_stars";
    public const string leaderboard_win_match_league = "leaderboard_win_match_league";
}
