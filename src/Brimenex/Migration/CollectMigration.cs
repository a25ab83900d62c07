/*
 * A migration that collects one resource through RuleHelper and completes on the next
 * TransactionComplete event. It runs after login, and the event's Success flag decides between
 * success and failure.
 */
using SW = ValleRia.Core.SW;
using ValleRia.Core;
using ValleRia.Utils.String;
using ValleRia.Utils;
using ValleRia.Events;
using Brimenex.Commands;

using Brimenex.Core;
using Brimenex.Events;

using Brimenex.GameMetrics;
using ValleRia.Logging;
using Brimenex.Content.Core.Rules;

namespace Brimenex.Migration
{
	public class CollectMigration : AbstractMigration {

		const string Step_ExecuteRule		= "collect_resource";
		
		private string m_migrationName;
		private string m_resourceID;		
		
		public CollectMigration (string _name, string _resourceID) {
			m_migrationName = _name;
			m_resourceID = _resourceID;
			// These repeat the initial values already set by the base constructor.
			Finished = false;
			Success = false;
			Progress = 0;
		}

		public override void Run ()
		{
			CollectResource();
		}

		void CollectResource() {
			
			// The one-shot listener is registered before the collect call, so a completion
			// dispatched during or right after that call is not missed.
			DispatchHelper<TransactionComplete>.ListenOnce (
				LuminusDispatchProxy.Instance,
				ev => {
					if ( ev.Success ) {
						HandleSuccess();
					}
					else {
						// On failure, the status from the transaction results becomes the error
						// context text.
						HandleFailure( MigrationError.Type.ActionFailed, ev.Results.Result.status.ToString() );
					}
				}
			);
			
			RuleHelper.CollectResource( m_resourceID );
		}


		public override string Name {
			get {
				return m_migrationName;
			}
		}

		public override MigrationLoginPolicy LoginPolicy {
			get {
				return MigrationLoginPolicy.PostLogin;
			}
		}
	}
}
