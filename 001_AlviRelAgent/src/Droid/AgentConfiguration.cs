/*
 * Wraps the native agent's configuration builder. The constructor fixes the defaults: no
 * auto-instrumentation, the application context, and screenshots off. It also applies the app key.
 * Build then produces the native configuration that Instrumentation.InitWithConfiguration hands to
 * the agent.
 */
namespace AlviRel.Agent.Droid
{
	public class AgentConfiguration : IAgentConfiguration
	{
		private AlviRel.Agent.Droid.Binding.AgentConfiguration androidConfiguration;
		private AlviRel.Agent.Droid.Binding.AgentConfiguration.Builder androidBuilder;
		private	bool screenshotsEnabled = false;
		private	bool enableAggregateExceptionReporting = false;
		private string appKey;

		public AgentConfiguration (string appKey)
		{
			androidBuilder = AlviRel.Agent.Droid.Binding.AgentConfiguration.InvokeBuilder ();
			androidBuilder.WithAutoInstrument(false);
			androidBuilder.WithContext(global::Android.App.Application.Context);
			AppKey = appKey;
			androidBuilder.WithScreenshotsEnabled(screenshotsEnabled);
			enableAggregateExceptionReporting = false;
		}

		public string AppKey {
			set { 
				AgentUtilities.ValidateAppKey (value);
				this.appKey = value;
				androidBuilder.WithAppKey (value);
			}
		}

		/// <summary>
		/// Nothing in this class assigns true, so this reads false.
		/// </summary>
		public bool EnableAggregateExceptionReporting {
			get {
				return enableAggregateExceptionReporting;
			}
		}
		/// <summary>
		/// Each call builds from the same builder and replaces androidConfiguration. An AppKey set
		/// after one Build affects only later builds.
		/// </summary>
		internal AlviRel.Agent.Droid.Binding.AgentConfiguration Build()
		{
			androidConfiguration = androidBuilder.Build ();
			return androidConfiguration;
		}
	}
}
