/*
 * Base for migrations: it holds the status flags and turns the outcome into events. Subclasses
 * implement Run and report the outcome through HandleSuccess or HandleFailure. Both set Finished
 * and ShouldSynchronize and dispatch MigrationEnded carrying Success. On failure, a MigrationError
 * event is dispatched before MigrationEnded, so listeners learn the error before the completion.
 */
using Brimenex.Core.Config;
using SW = ValleRia.Core.SW;
using ValleRia.Events;
using ValleRia.Logging;

namespace Brimenex.Migration {
	public abstract class AbstractMigration : EventDispatcher, IMigration {
		
		//- IMigration impl ----------------------------------------------------

		public bool ShouldSynchronize {
			// ShouldSynchronize is not set in the constructor, so it stays false until a handler
			// runs.
			get;
			protected set;
		}
		
		public bool Finished {
			get;
			protected set;
		}

		public bool Success {
			get;
			protected set;
		}
		
		public double Progress {
			get;
			protected set;
		}

		
		public abstract string Name {
			get;
		}
		
		public abstract MigrationLoginPolicy LoginPolicy {
			get;
		}
		
		public abstract void Run ();
		
		
		public AbstractMigration() {
			Finished = false;
			Success = false;
			Progress = 0;
		}
		
		/// <summary>
		/// The default does nothing; overrides receive the config and may change it before it is
		/// used.
		/// </summary>
		public virtual void AlterLuminusConfiguration (ComposableConfig _config)
		{
			// Empty default method
			// Override in child class to alter Luminus behavior
		}
		
		//- Protected -------------------------------------------------------------

		protected void HandleSuccess(bool _shouldSynchronize = true) {
			// Progress is left as it was on success, while failure resets it to 0.
			Finished = true;
			Success = true;
			ShouldSynchronize = _shouldSynchronize;
			DispatchCompleteEvent ();
		}

		protected void HandleFailure(MigrationError.Type _error, string _context, bool _shouldSynchronize = true) {
			Finished = true;
			Success = false;
			Progress = 0.0;
			ShouldSynchronize = _shouldSynchronize;
			// The error goes out before the completion event, so a listener acting on
			// MigrationEnded can already have recorded the cause.
			DispatchErrorEvent(_error, _context);
			DispatchCompleteEvent ();
		}
		
		protected void DispatchCompleteEvent() {
			DispatchEvent(new MigrationEnded(Success));
		}

		protected void DispatchErrorEvent(MigrationError.Type _error, string _context) {
			DispatchEvent(new MigrationError(_error, _context));
		}

		protected void LogInfo(string _msg) {
			Logger.Info("<b> Migration[" + Name + "] --> " + _msg + "</b>");
		}

		public override string ToString () {
			return string.Format ("[Migration: Name={0}, ShouldSynchronize={1}, Finished={2}, Success={3}, Progress={4}]", Name, ShouldSynchronize, Finished, Success, Progress);
		}
	}
}
