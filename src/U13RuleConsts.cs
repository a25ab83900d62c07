/// <summary>
/// Rule names in upper case and, with a k prefix, value keys for game results: blocks placed,
/// removed lines and tiles, score, duration and local time.
/// </summary>
public static class U13RuleConsts
{
    public const string RULE_GAME_RESULTS = "game_results";
    public const string RULE_REWARDED_AD = "rewarded_ad";
    public const string RULE_UNIQUE_REWARD = "unique_reward";
    public const string RULE_CONSUME_VOUCHER = "consume_voucher";
    public const string kBlocksPlaced = "blocks_placed";
    public const string kRemovedLines = "removed_lines";
    public const string kRemovedTiles = "removed_tiles";
    public const string kScore = "score";
    public const string kDuration = "duration";
    public const string kLocalTime = "local_time";
}
