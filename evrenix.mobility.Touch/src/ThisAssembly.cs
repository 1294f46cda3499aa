/// <summary>
/// Holds build metadata from Git as compile-time constants: dirty flag, branch, commit, tag, commit
/// count and version parts. Being const literals, they can be used in attributes and constant
/// expressions.
/// </summary>
class ThisAssembly {
	public class Git {
		public const bool IsDirty = false;
		/// <summary>
		/// IsDirty in text form; it is a separate literal from the bool.
		/// </summary>
		public const string IsDirtyString = "false";
		public const string Branch = "release-5.0.0-sr15";
		public const string Commit = "a979cd28b";
		public const string Sha = "a979cd28bf9dd59b33c390b617e120420f2f977d";
		public const string Commits = "993";
		public const string Tag = "release-5.0.0-sr15";
		public const string BaseTag = "release-5.0.0-sr15";

		public class BaseVersion {
			public const string Major = "5";
			public const string Minor = "0";
			public const string Patch = "0";
		}

		public class SemVer {
			public const string Major = "5";
			public const string Minor = "0";
			/// <summary>
			/// This holds the same value as Commits, while BaseVersion.Patch is zero.
			/// </summary>
			public const string Patch = "993";
			public const string Label = "";
			public const string DashLabel = "";
			public const string Source = "File";
		}
	}
}
