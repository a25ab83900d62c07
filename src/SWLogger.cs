/*
 * Thin static front for the ValleRia.Logging Logger: each method forwards its message unchanged to
 * the matching severity, always passing null as the second argument.
 */
using ValleRia.Logging;

public static class SWLogger
{

	public static void Debug(string _msg)
	{
		Logger.Debug(_msg, null);
	}
	
	public static void Info(string _msg)
	{
		Logger.Info(_msg, null);
	}

	public static void Notice(string _msg)
	{
		Logger.Notice(_msg, null);
	}

	public static void Warning(string _msg)
	{
		Logger.Warning(_msg, null);
	}

	public static void Error(string _msg)
	{
		Logger.Error(_msg, null);
	}

	public static void Alert(string _msg)
	{
		Logger.Alert(_msg, null);
	}

	public static void Critical(string _msg)
	{
		Logger.Critical(_msg, null);
	}
}
