/*
 * Holds string identifiers for achievements, a single leaderboard and the application package
 * name, gathered in one place so callers refer to them by field name rather than by literal text.
 * Nothing here runs or holds state; each member is a compile-time constant.
 */
namespace TwinShooter
{
	/// <summary>
	/// Because these are const fields, C# copies their values into every assembly that uses them at
	/// build time, so changing a value means rebuilding those callers too.
	/// </summary>
	public static class GPGSIds
	{
		/// <summary>
		/// The entries follow no alphabetical order; callers reach them by field name, so their
		/// order does not matter.
		/// </summary>
		public const string achievement_titan = "YOUR_ACHIEVEMENT_ID_TITAN";
		public const string achievement_nostromo = "YOUR_ACHIEVEMENT_ID_NOSTROMO";
		/// <summary>
		/// The only leaderboard identifier here; every other field is an achievement, except the
		/// package name.
		/// </summary>
		public const string leaderboard_top_shooters = "YOUR_LEADERBOARD_ID_TOP_SHOOTERS";
		public const string achievement_ryvius = "YOUR_ACHIEVEMENT_ID_RYVIUS";
		public const string achievement_nemesis = "YOUR_ACHIEVEMENT_ID_NEMESIS";
		public const string achievement_starkiller = "YOUR_ACHIEVEMENT_ID_STARKILLER";
		public const string achievement_wingman = "YOUR_ACHIEVEMENT_ID_WINGMAN";
		public const string achievement_enterprise = "YOUR_ACHIEVEMENT_ID_ENTERPRISE";
		public const string achievement_serenity = "YOUR_ACHIEVEMENT_ID_SERENITY";
		public const string achievement_old_school_style = "YOUR_ACHIEVEMENT_ID_OLD_SCHOOL_STYLE";
		public const string achievement_crossing_streams = "YOUR_ACHIEVEMENT_ID_CROSSING_STREAMS";
		public const string achievement_icarus = "YOUR_ACHIEVEMENT_ID_ICARUS";
		public const string achievement_raider = "YOUR_ACHIEVEMENT_ID_RAIDER";
		public const string achievement_blue_rookie = "YOUR_ACHIEVEMENT_ID_BLUE_ROOKIE";
		public const string achievement_s23_aurora = "YOUR_ACHIEVEMENT_ID_S23_AURORA";
		/// <summary>
		/// The one field that is neither an achievement nor a leaderboard: the application's
		/// reverse-domain package name.
		/// </summary>
		public const string package_name = "com.obtatralabs.twinshooter";
		public const string achievement_orion = "YOUR_ACHIEVEMENT_ID_ORION";
		public const string achievement_mk_02 = "YOUR_ACHIEVEMENT_ID_MK_02";
		public const string achievement_raptor = "YOUR_ACHIEVEMENT_ID_RAPTOR";
		public const string achievement_hyperion = "YOUR_ACHIEVEMENT_ID_HYPERION";
		public const string achievement_liberator = "YOUR_ACHIEVEMENT_ID_LIBERATOR";
		public const string achievement_red_five = "YOUR_ACHIEVEMENT_ID_RED_FIVE";
		public const string achievement_vortex = "YOUR_ACHIEVEMENT_ID_VORTEX";
		public const string achievement_sdf1 = "YOUR_ACHIEVEMENT_ID_SDF1";
		public const string achievement_starcrash = "YOUR_ACHIEVEMENT_ID_STARCRASH";
		public const string achievement_spacecubes = "YOUR_ACHIEVEMENT_ID_SPACECUBES";
		public const string achievement_valkyrie = "YOUR_ACHIEVEMENT_ID_VALKYRIE";
		public const string achievement_scorpio = "YOUR_ACHIEVEMENT_ID_SCORPIO";
		public const string achievement_gradiator = "YOUR_ACHIEVEMENT_ID_GRADIATOR";
		public const string achievement_draw_interceptor = "YOUR_ACHIEVEMENT_ID_DRAW_INTERCEPTOR";
		public const string achievement_red_rookie = "YOUR_ACHIEVEMENT_ID_RED_ROOKIE";
		public const string achievement_blue_five = "YOUR_ACHIEVEMENT_ID_BLUE_FIVE";
	}
}
