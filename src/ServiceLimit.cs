/// <summary>
/// Immutable pairing of a service with the number of uses allowed for it.
/// </summary>
public struct ServiceLimit<T>
{
	public ServiceLimit(T _service, int _useLimit)
	{
		Service = _service;
		UseLimit = _useLimit;
	}

	public readonly T Service;
	public readonly int UseLimit;
}
