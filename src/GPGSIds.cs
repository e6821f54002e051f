public static class GPGSIds
{
    public const string achievement_super_shot = "achievement_super_shot";
    public const string achievement_win_the_match = "achievement_win_the_match";
    public const string leaderboard_dribbling_highscore = "leaderboard_dribbling_highscore";
    public const string leaderboard_dribbling_league = "leaderboard_dribbling_league";
    public const string leaderboard_dribbling_total_stages = "leaderboard_dribbling_total_stages";
    public const string leaderboard_free_kick_highscore = "leaderboard_free_kick_highscore";
    public const string leaderboard_free_kick_total_stars = "leaderboard_free_kick_total_stars";
    public const string leaderboard_win_match_league = "leaderboard_win_match_league";
}
