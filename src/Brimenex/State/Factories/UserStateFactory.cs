using System;
using System.Collections.Generic;

using Brimenex.Content.Core.Parser;
using Brimenex.Resources;


namespace Brimenex.State.Factories
{
	/// <summary>
	/// Builds a UserState from a parsed "game_state" object, the shape UserState serializes to:
	/// {"state": {name: {"count": n, "user_data": {...}}}, "modified": seconds, "version": n}.
	/// </summary>
	public static class UserStateFactory
	{
		public static UserState Create(IDictionary<string, object> _gameState)
		{
			UserState state = new UserState();
			if(_gameState == null)
			{
				return state;
			}

			IDictionary<string, object> resources = ContextParserUtils.Get(_gameState, "state") as IDictionary<string, object>;
			if(resources != null)
			{
				foreach(KeyValuePair<string, object> entry in resources)
				{
					IDictionary<string, object> snip = entry.Value as IDictionary<string, object>;
					object count = ContextParserUtils.Get(snip, "count");
					state.AddResource(new UserResourceSnip(entry.Key, count != null ? Convert.ToInt32(count) : 0, ReadUserData(ContextParserUtils.Get(snip, "user_data") as IDictionary<string, object>)));
				}
			}

			object modified = ContextParserUtils.Get(_gameState, "modified");
			if(modified != null)
			{
				state.SetDateModified(GameResource.DateFromTimestamp(modified));
			}
			object version = ContextParserUtils.Get(_gameState, "version");
			if(version != null)
			{
				state.SetVersion(Convert.ToInt32(version));
			}
			return state;
		}

		/// <summary>
		/// Whole numbers that fit an int come back as int, as they were stored (timestamps ...).
		/// </summary>
		static Dictionary<string, object> ReadUserData(IDictionary<string, object> _data)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			if(_data == null)
			{
				return result;
			}
			foreach(KeyValuePair<string, object> entry in _data)
			{
				object value = entry.Value;
				if(value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
				{
					value = (int)(long)value;
				}
				result[entry.Key] = value;
			}
			return result;
		}
	}
}
