/// <summary>
/// Cache lookup outcome: absent, present, or the ID is present but bound to a different resource.
/// </summary>
public enum ResourceCacheState
{
	ResourceDoesNotExist = 0,
	ResourceExists = 1,
	IDExistsWithDifferentResource = 2
}
