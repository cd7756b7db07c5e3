using System;

namespace ElveRo.PG5
{
    /// <summary>
    /// All six strings state the same version, so update them together. Const values are copied
    /// into referencing assemblies at compile time, so rebuild those assemblies after any change.
    /// </summary>
    class VERSION_INFO
    {
        public const bool PG5_DOLLAR_VERSION = false; 

        /// <summary>
		/// PG5 version as Major and minor Version, e.g. "23"
		/// </summary>
		public const string PG5_MAJOR_MINOR = "23";

		/// <summary>
		/// PG5 version as V + Major and minor Version, e.g. "V23"
		/// </summary>
		public const string PG5_V_MAJOR_MINOR = "V23";

		/// <summary>
		/// PG5 version as Major and minor Version + Dot, e.g. "2.3"
		/// </summary>
		public const string PG5_MAJOR_DOT_MINOR = "2.3";

		/// <summary>
		/// PG5 version as V + Major and minor Version + Dot, e.g. "V2.3"
		/// </summary>
		public const string PG5_V_MAJOR_DOT_MINOR = "V2.3";

		/// <summary>
		/// PG5 version as Major and minor Version + Dot + Build, e.g. "2.3.123"
		/// </summary>
		public const string PG5_MAJOR_DOT_MINOR_DOT_BUILD = "2.3.196";

		/// <summary>
		/// PG5 version as V + Major and minor Version + Dot + Build, e.g. "V2.3.123"
		/// </summary>
		public const string PG5_V_MAJOR_DOT_MINOR_DOT_BUILD = "V2.3.196";
    }
}
