/*
 * Wraps the full store action provider so each store hook can be switched off, in which case a
 * NullAction is returned instead of the base action. All flags start true, so an unconfigured
 * instance behaves like its base. The setters return this for chaining. Each getter reads its flag
 * at call time, so a setter only affects actions requested after it runs.
 */
using ValleRia.Actions;
using ValleRia.AppStores;


public class ConfigurableStoreActionProvider : FullStoreActionProvider
{
	public ConfigurableStoreActionProvider(string _name = "") : base(_name){}

	/// <summary>
	/// Six flags cover seven overridden getters because one flag gates both restore steps.
	/// </summary>
	private bool m_enableWillRequestIAPInfo = true;
	private bool m_enableWillPurchaseIAP = true;
	private bool m_enablePrepareToRestoreIAPs = true;
	private bool m_enableConnectionFailureForIAPInfo = true;
	private bool m_enableConnectionFailureForIAP = true;
	private bool m_enableConnectionFailureForIAPRestore = true;

	public ConfigurableStoreActionProvider EnableWillRequestIAPInfo(bool _value)
	{
		m_enableWillRequestIAPInfo = _value;
		return this;
	}
	
	public ConfigurableStoreActionProvider EnableWillPurchaseIAP(bool _value)
	{
		m_enableWillPurchaseIAP = _value;
		return this;
	}
	
	/// <summary>
	/// Despite its name, this sets the flag that gates both GetPrepareToRestoreIAPs and
	/// GetWillRestoreIAPs.
	/// </summary>
	public ConfigurableStoreActionProvider EnableWillRestoreIAPs(bool _value)
	{
		m_enablePrepareToRestoreIAPs = _value;
		return this;
	}

	public ConfigurableStoreActionProvider EnableConnectionFailureForIAPInfo(bool _value)
	{
		m_enableConnectionFailureForIAPInfo = _value;
		return this;
	}
		
	public ConfigurableStoreActionProvider EnableConnectionFailureForIAP(bool _value)
	{
		m_enableConnectionFailureForIAP = _value;
		return this;
	}
		
	public ConfigurableStoreActionProvider EnableConnectionFailureForIAPRestore(bool _value)
	{
		m_enableConnectionFailureForIAPRestore = _value;
		return this;
	}

	public override IAction GetWillRequestIAPInfo()
	{
		if (m_enableWillRequestIAPInfo)
		{
			return base.GetWillRequestIAPInfo();
		}
		// A new NullAction is built on each disabled call rather than returning null, so the
		// caller always gets an IAction object.
		return new NullAction();
	}

	public override IAction GetWillPurchaseIAP (Product _product)
	{
		if (m_enableWillPurchaseIAP) 
		{
			return base.GetWillPurchaseIAP (_product);
		}
		return new NullAction();
	}

	public override IAction GetPrepareToRestoreIAPs ()
	{
		if (m_enablePrepareToRestoreIAPs) 
		{
			return base.GetPrepareToRestoreIAPs ();
		}
		return new NullAction();
	}

	/// <summary>
	/// When the shared restore flag is false, _onReady is not passed on: the returned NullAction is
	/// built without it.
	/// </summary>
	public override IAction GetWillRestoreIAPs(IAction _onReady)
	{
		if (m_enablePrepareToRestoreIAPs) 
		{
			return base.GetWillRestoreIAPs(_onReady);
		}
		return new NullAction();
	}
	
	public override IAction GetConnectionFailureForIAPInfo ()
	{
		if (m_enableConnectionFailureForIAPInfo) 
		{
			return base.GetConnectionFailureForIAPInfo ();
		}
		return new NullAction();
	}

	public override IAction GetConnectionFailureForIAP()
	{
		if (m_enableConnectionFailureForIAP) 
		{
			return base.GetConnectionFailureForIAP ();
		}
		return new NullAction();
	}

	public override IAction GetConnectionFailureForIAPRestore()
	{
		if (m_enableConnectionFailureForIAPRestore) 
		{
			return base.GetConnectionFailureForIAPRestore ();
		}
		return new NullAction();
	}
}
