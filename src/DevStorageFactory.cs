/// <summary>
/// Builds a MemoizedSavegameStorage once, filled with six fixed save texts, and returns that same
/// cached instance on every later call. Each save is a run of CRLF-terminated lines that alternate
/// a section name (score, progress, board, blocks, stats, dur, extra_lives, swap_used_methods) with
/// its value. The saves vary mainly in score, progress and board, and they share one stats line.
/// </summary>
public static class DevStorageFactory
{
	/// <summary>
	/// Null until the first Create call and never reset afterwards.
	/// </summary>
	private static MemoizedSavegameStorage s_cached;
	
	public static MemoizedSavegameStorage Create()
	{
		if (s_cached == null)
		{
			// The Add calls are chained, so each one returns the storage, and the saves are added
			// in order 1 to 6.
			s_cached = new MemoizedSavegameStorage(true)
				.Add(GetSave1())
				.Add(GetSave2())
				.Add(GetSave3())
				.Add(GetSave4())
				.Add(GetSave5())
				.Add(GetSave6());
		}
		
		return s_cached;
	}
	
	private static string GetSave1()
	{
		// Lowest score (200) and progress (5). The blocks section value is an empty line. The last
		// value is a single space with no trailing CRLF, the same in every save. The stats value
		// lists name::value entries joined by "††"; this line is identical in all six saves.
		return
			"score\r\n"
			+ "200\r\n"
			+ "progress\r\n"
			+ "5\r\n"
			+ "board\r\n"
			+ "##########††##########††##      ##††##      ##††##      ##††##      ##††##      ##††##      ##††##########††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "8.0\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
	private static string GetSave2()
	{
		// Differs from save 1 in score (128536), progress (16) and board. dur stays 8.0.
		return
			"score\r\n"
			+ "128536\r\n"
			+ "progress\r\n"
			+ "16\r\n"
			+ "board\r\n"
			+ "##########††#    4 2 #††#3 2 1113#††# 2  134 #††# 311 324#††# 11 3   #††# 1    3 #††# 11332  #††#     22 #††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "8.0\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
	private static string GetSave3()
	{
		// Progress 20 and dur 16.454976, which saves 4 to 6 repeat.
		return
			"score\r\n"
			+ "999\r\n"
			+ "progress\r\n"
			+ "20\r\n"
			+ "board\r\n"
			+ "##########††#33322   #††# 444    #††#   2    #††#   2  4 #††#  33    #††#   4    #††#    444 #††#        #††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "16.454976\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
	private static string GetSave4()
	{
		// Saves 4 and 5 have identical text apart from the score (120332 versus 3923).
		return
			"score\r\n"
			+ "120332\r\n"
			+ "progress\r\n"
			+ "20\r\n"
			+ "board\r\n"
			+ "##########††#44444   #††# 112    #††#   2    #††#   2  4 #††#  33    #††#   4    #††#    444 #††#        #††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "16.454976\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
	private static string GetSave5()
	{
		return
			"score\r\n"
			+ "3923\r\n"
			+ "progress\r\n"
			+ "20\r\n"
			+ "board\r\n"
			+ "##########††#44444   #††# 112    #††#   2    #††#   2  4 #††#  33    #††#   4    #††#    444 #††#        #††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "16.454976\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
	private static string GetSave6()
	{
		// Score 44455, on a board that differs from saves 4 and 5 in its first and last inner
		// rows.
		return
			"score\r\n"
			+ "44455\r\n"
			+ "progress\r\n"
			+ "20\r\n"
			+ "board\r\n"
			+ "##########††#44      #††# 112    #††#   2    #††#   2  4 #††#  33    #††#   4    #††#    444 #††# 2222   #††##########\r\n"
			+ "blocks\r\n"
			+ "\r\n" //to be empty
			+ "stats\r\n"
			+ "alltime_blocks_placed::1††alltime_block_rotations::0††alltime_lines_removed::20††alltime_tiles_removed::0††alltime_lines_removed_at_once::5:4††alltime_max_times_block_rotated::0††alltime_largest_losing_cluster::0:0††alltime_largest_clusters_at_once::4:1\r\n"
			+ "dur\r\n"
			+ "16.454976\r\n"
			+ "extra_lives\r\n"
			+ "0\r\n"
			+ "swap_used_methods\r\n"
			+ " "
			;
	}
}
