/*
 * Registers one Java package prefix with TypeManager together with a converter that turns Java
 * class names from that package into managed types. On its first call the converter fills a static
 * table of "javaName:managedName" pairs, then Lookup asks TypeManager.LookupTypeMapping for the
 * managed name and loads it with Type.GetType.
 */
namespace Java.Interop {
	
	internal class __TypeRegistrations {
		
		public static void RegisterPackages ()
		{
			// The two arrays are parallel, so the package at index 0 is paired with the converter
			// at index 0.
			TypeManager.RegisterPackages (new string[] {
					"com/talvivik/android",
				}, new System.Converter<string, System.Type> [] {
					new System.Converter<string, System.Type>(lookup_com_talvivik_android_package),
				});
		}

		/// <summary>
		/// Stays null until the first lookup, then is filled once and reused.
		/// </summary>
		static string[] package_com_talvivik_android_mappings;

		static System.Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);

			// Returning early keeps null away from Type.GetType, which throws on a null name.
			if (t == null) {
				return null;
			}

			// This overload returns null rather than throwing when the managed name cannot be
			// loaded.
			return System.Type.GetType (t);
		}

		static System.Type lookup_com_talvivik_android_package (string klass)
		{
			if (package_com_talvivik_android_mappings == null) {
				// Each entry is "javaName:managedName"; nested types use '$' on the Java side and
				// '/' on the managed side, e.g. "TalvivikAgent$Builder" maps to
				// "TalvivikAgent/Builder".
				package_com_talvivik_android_mappings = new string[] {
					"com/talvivik/android/Consent:Talvivik.Analytics.Consent",
					"com/talvivik/android/TalvivikAgent:Talvivik.Analytics.TalvivikAgent",
					"com/talvivik/android/TalvivikAgent$Builder:Talvivik.Analytics.TalvivikAgent/Builder",
					"com/talvivik/android/TalvivikConfig:Talvivik.Analytics.TalvivikConfig",
					"com/talvivik/android/TalvivikConsent:Talvivik.Analytics.TalvivikConsent",
					"com/talvivik/android/TalvivikEventRecordStatus:Talvivik.Analytics.TalvivikEventRecordStatus",
					"com/talvivik/android/TalvivikGamingAgent:Talvivik.Analytics.TalvivikGamingAgent",
					"com/talvivik/android/TalvivikGamingAgent$AcquireReason:Talvivik.Analytics.TalvivikGamingAgent/AcquireReason",
					"com/talvivik/android/TalvivikInstallReceiver:Talvivik.Analytics.TalvivikInstallReceiver",
					"com/talvivik/android/TalvivikPrivacySession$Request:Talvivik.Analytics.TalvivikPrivacySessionRequest",
				};
			}
			return Lookup (package_com_talvivik_android_mappings, klass);
		}
	}
}
