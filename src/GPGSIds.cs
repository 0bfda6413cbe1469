/// <summary>
/// Holds the achievement and leaderboard identifiers as compile-time string constants, so callers
/// refer to a field name instead of repeating literals. Nineteen achievement fields and one
/// leaderboard field are declared. Because they are const, each value is copied into calling code
/// at compile time, so changing one means recompiling every caller.
/// </summary>
public static class GPGSIds
{
  public const string achievement_captain = "ACHIEVEMENT_CAPTAIN_ID";
  public const string achievement_one_million_club = "ACHIEVEMENT_ONE_MILLION_CLUB_ID";
  public const string achievement_scrooge_mcduck = "ACHIEVEMENT_SCROOGE_MCDUCK_ID";
  public const string achievement_train_driver = "ACHIEVEMENT_TRAIN_DRIVER_ID";
  public const string achievement_tropic_copter = "ACHIEVEMENT_TROPIC_COPTER_ID";
  public const string achievement_fan = "ACHIEVEMENT_FAN_ID";
  public const string achievement_first_blood = "ACHIEVEMENT_FIRST_BLOOD_ID";
  public const string achievement_heli_norris = "ACHIEVEMENT_HELI_NORRIS_ID";
  public const string achievement_impatient = "ACHIEVEMENT_IMPATIENT_ID";
  public const string achievement_shark = "ACHIEVEMENT_SHARK_ID";
  public const string achievement_antbear = "ACHIEVEMENT_ANTBEAR_ID";
  public const string achievement_collector = "ACHIEVEMENT_COLLECTOR_ID";
  public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
  public const string achievement_trucker = "ACHIEVEMENT_TRUCKER_ID";
  public const string achievement_eagle = "ACHIEVEMENT_EAGLE_ID";
  public const string achievement_rambo = "ACHIEVEMENT_RAMBO_ID";
  public const string achievement_veteran = "ACHIEVEMENT_VETERAN_ID";
  public const string achievement_rush_heli = "ACHIEVEMENT_RUSH_HELI_ID";
  public const string achievement_cheer_up = "ACHIEVEMENT_CHEER_UP_ID";
  public const string achievement_highlander = "ACHIEVEMENT_HIGHLANDER_ID";
}
