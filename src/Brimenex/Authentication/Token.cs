using System;
using System.Security.Cryptography;
using ValleRia.Utils.Date;

namespace Brimenex.Authentication
{
	///
	/// POD structure to store identifiers for an authentication token. A token is:
	///  - UniqueId: A unique string that identifies this authentication token.
	///  - Created: The date when this token was created.
	///  - Transactions: The number of transactions the user is off in his balance.
	///  - IAPs: The number of IAPs the user is off.
	///	 - Devices: How many devices this user is using.
	///  - IsDeviceOwner: Whether or not this is the device owner.
	///  
	public class Token
	{
		private string 		m_uniqueId;
		private DateTime 	m_created;
		private int			m_transactions;
		private int 		m_iaps;
		private int			m_devices;
		private bool 		m_deviceOwner;
		
		//
		// Default constructor. Sets the date of creation to the current date and
		// the other fields to 0, empty or appropriate defaults.
		//
		public Token( string _uniqueId ) :
			this( _uniqueId, DateTime.Now, 0, 0, 0, false )
			
		{}
		//
		// Constructs a new token with the specified unique ID and specified deviceOwner flag, which
		// is used to determine if this device owns the device balance account or not.
		//
		public Token( string _uniqueId, bool _deviceOwner ) :
			this ( _uniqueId, DateTime.Now, 0,0,0, _deviceOwner )
			
		{}
		//
		// Constructs a new token with the specified unique ID, creation date, transactions, IAPs,
		// devices and deviceOwner flag.
		//
		public Token( string _uniqueId, DateTime _created, int _transactions, int _iaps, int _devices, bool _deviceOwner )
		{
			m_uniqueId		= _uniqueId;
			m_created 		= _created;
			m_transactions 	= _transactions;
			m_iaps			= _iaps;
			m_devices		= _devices;
			m_deviceOwner	= _deviceOwner;
		}
		
		///
		/// Overriden operators:
		///
		public override string ToString()
		{
			return this.UniqueId;
		}
		
		///
		/// Accessors:
		///
		public string UniqueId
		{
			get
			{
				return m_uniqueId;
			}		
		}
		
		public DateTime Created
		{
			get
			{
				return m_created;
			}
		}
		
		public int Transactions
		{
			get
			{
				return m_transactions;
			}
		}
		
		public int IAPs
		{
			get
			{
				return m_iaps;
			}
		}
		
		public int Devices
		{
			get
			{
				return m_devices;
			}
		}
		
		public bool IsDeviceOwner
		{
			get
			{
				return m_deviceOwner;
			}
		}
	}
}
