/*
 * Holds one string constant per leaderboard and per achievement, so callers can refer to each
 * value by name instead of repeating the literal. The class is static and has only constants, with
 * no state or methods, so nothing has to be set up or called in any order before use. Leaderboard
 * constants come first, followed by the achievement constants.
 */
using UnityEngine;

namespace PixelDodger
{
	/// <summary>
	/// Every member is const, so C# copies each literal into any referencing code when it is
	/// compiled; changing a value here only takes effect in that code after it is rebuilt.
	/// </summary>
	static public class GPGSIds
	{
		/// <summary>
		/// Eleven leaderboard constants: ten named "_best" plus leaderboard_universal_dodger. No
		/// two values in this class are equal, so a lookup keyed by these strings cannot match two
		/// different names.
		/// </summary>
		public const string leaderboard_sunset_best = "CgkI-KHh4tYGEAIQHQ";
		public const string leaderboard_city_best = "CgkI-KHh4tYGEAIQFw";
		public const string leaderboard_desert_best = "CgkI-KHh4tYGEAIQGA";
		public const string leaderboard_forest_best = "CgkI-KHh4tYGEAIQGQ";
		public const string leaderboard_mountain_best = "CgkI-KHh4tYGEAIQGg";
		public const string leaderboard_space_best = "CgkI-KHh4tYGEAIQGw";
		public const string leaderboard_universal_dodger = "CgkI-KHh4tYGEAIQHA";
		public const string leaderboard_stadium_best = "CgkI-KHh4tYGEAIQJw";
		public const string leaderboard_temple_best = "CgkI-KHh4tYGEAIQKA";
		public const string leaderboard_jungle_best = "CgkI-KHh4tYGEAIQKQ";
		public const string leaderboard_abyss_best = "CgkI-KHh4tYGEAIQKg";
		/// <summary>
		/// The achievement constants follow. They are not in the order of their values, so code
		/// that needs them sorted by value cannot rely on the order written here.
		/// </summary>
		public const string achievement_money_in_the_pocket = "CgkI-KHh4tYGEAIQAA";
		public const string achievement_gold_rush = "CgkI-KHh4tYGEAIQAQ";
		public const string achievement_richie_rich = "CgkI-KHh4tYGEAIQAg";
		public const string achievement_magnate = "CgkI-KHh4tYGEAIQAw";
		public const string achievement_the_3_musketeers = "CgkI-KHh4tYGEAIQBA";
		public const string achievement_nice_set = "CgkI-KHh4tYGEAIQBQ";
		public const string achievement_great_team = "CgkI-KHh4tYGEAIQBg";
		public const string achievement_the_collector = "CgkI-KHh4tYGEAIQBw";
		public const string achievement_trip_to_the_unknown = "CgkI-KHh4tYGEAIQEA";
		public const string achievement_portal_traveler = "CgkI-KHh4tYGEAIQEQ";
		public const string achievement_jumper = "CgkI-KHh4tYGEAIQEg";
		public const string achievement_x_dimension = "CgkI-KHh4tYGEAIQEw";
		public const string achievement_social_dodger = "CgkI-KHh4tYGEAIQFA";
		public const string achievement_documentalist = "CgkI-KHh4tYGEAIQFQ";
		public const string achievement_explorer = "CgkI-KHh4tYGEAIQCA";
		public const string achievement_experienced = "CgkI-KHh4tYGEAIQCQ";
		public const string achievement_wise = "CgkI-KHh4tYGEAIQCg";
		public const string achievement_conqueror = "CgkI-KHh4tYGEAIQCw";
		public const string achievement_threemaries = "CgkI-KHh4tYGEAIQDA";
		public const string achievement_runner = "CgkI-KHh4tYGEAIQDQ";
		public const string achievement_master = "CgkI-KHh4tYGEAIQDg";
		public const string achievement_legendary = "CgkI-KHh4tYGEAIQDw";
		public const string achievement_deflector = "CgkI-KHh4tYGEAIQJA";
		public const string achievement_protector = "CgkI-KHh4tYGEAIQJQ";
		public const string achievement_come_to_daddy = "CgkI-KHh4tYGEAIQJg";
		public const string achievement_ice_king = "CgkI-KHh4tYGEAIQIA";
		public const string achievement_electric_glitch = "CgkI-KHh4tYGEAIQIQ";
		public const string achievement_epic_character = "CgkI-KHh4tYGEAIQIg";
		public const string achievement_epic_party = "CgkI-KHh4tYGEAIQIw";
		public const string achievement_frecuent_flyer = "CgkI-KHh4tYGEAIQHg";
		public const string achievement_globetrotter = "CgkI-KHh4tYGEAIQHw";		
		public const string achievement_all_sport = "CgkI-KHh4tYGEAIQKw";
		public const string achievement_spooky_family = "CgkI-KHh4tYGEAIQLA";
		public const string achievement_kraken_tamer = "CgkI-KHh4tYGEAIQLQ";
		/// <summary>
		/// This name and achievement_Quarterback_Legend use capitals that the other names do not.
		/// C# names are case-sensitive, so callers must use the exact casing.
		/// </summary>
		public const string achievement_football_Skills = "CgkI-KHh4tYGEAIQLg";
		public const string achievement_scorer = "CgkI-KHh4tYGEAIQLw";
		public const string achievement_Quarterback_Legend = "CgkI-KHh4tYGEAIQMA";
		
    }
}
