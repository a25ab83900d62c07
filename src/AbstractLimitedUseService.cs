using System.Collections.Generic;

// this class acts as a container for services that can be used a max number of times before getting switched out
// this class takes no responsibility on how the end user uses the "current" service that is returned
public abstract class AbstractLimitedUseService<T>
{
	private List<ServiceLimit<T>> m_limits;
	private	int m_counter;

	public AbstractLimitedUseService()
	{
		m_limits = new List<ServiceLimit<T>>();
		m_counter = 0;
	}

	public AbstractLimitedUseService<T> Add(T _service, int _limit)
	{
		m_limits.Add(new ServiceLimit<T>(_service, _limit));
		return this;
	}

	public AbstractLimitedUseService<T> Add(T _service)
	{
		int nextlimit = 1 << 30; // make a big limit if it's not specified
		m_limits.Add(new ServiceLimit<T>(_service, nextlimit));
		return this;
	}

	protected List<ServiceLimit<T>> Limits
	{
		get { return m_limits; }
	}

	protected T GetCurrentService()
	{
		int limit = 0;
		foreach(ServiceLimit<T> serviceLimit in m_limits)
		{
			limit += serviceLimit.UseLimit;
			if(m_counter < limit)
			{
				m_counter++;
				return serviceLimit.Service;
			}

		}

		T last = GetLastService();
		SWLogger.Error(this + " limit out of bounds. Will return the last service anyway: " + last);

		return last;
	}

	private T GetLastService()
	{
		if(m_limits.Count == 0)
		{
			return default(T);
		}

		return m_limits[m_limits.Count -1].Service;
	}

	public int Counter
	{
		get { return m_counter; }
	}

}
