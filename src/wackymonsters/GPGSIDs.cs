/*
 * Groups seventeen achievement identifiers and one leaderboard identifier as string constants, so
 * callers can name each one by a C# field instead of retyping its literal. The class holds no
 * state and has no methods. Each field is a const, so its value is inlined at compile time into
 * any code that reads it.
 */
namespace wackymonsters
{
    public static class GPGSIDs
    {
        /// <summary>
        /// Editing a value here changes it for every caller, but assemblies that are already built
        /// keep the old inlined text until they are rebuilt.
        /// </summary>
        public const string achievement_better_than_the_developers = "ACHIEVEMENT_ID_BETTER_THAN_THE_DEVELOPERS";
        public const string achievement_losing_on_a_casual_level = "ACHIEVEMENT_ID_LOSING_ON_A_CASUAL_LEVEL";
        public const string achievement_kamehameeehaaaaaaaaa = "ACHIEVEMENT_ID_KAMEHAMEEEHAAAAAAAAA";
        public const string achievement_i_think_you_should_go_get_a_life_now = "ACHIEVEMENT_ID_I_THINK_YOU_SHOULD_GO_GET_A_LIFE_NOW";
        public const string achievement_cant_stop_playing = "ACHIEVEMENT_ID_CANT_STOP_PLAYING";
        public const string achievement_i_knew_they_were_real = "ACHIEVEMENT_ID_I_KNEW_THEY_WERE_REAL";
        public const string achievement_youre_getting_good_or_not = "ACHIEVEMENT_ID_YOURE_GETTING_GOOD_OR_NOT";
        public const string achievement_im_getting_good = "ACHIEVEMENT_ID_IM_GETTING_GOOD";
        public const string achievement_its_just_the_beginning = "ACHIEVEMENT_ID_ITS_JUST_THE_BEGINNING";
        public const string achievement_how_the_heck_did_you_do_that = "ACHIEVEMENT_ID_HOW_THE_HECK_DID_YOU_DO_THAT";
        public const string achievement_i_am_no_landing_site = "ACHIEVEMENT_ID_I_AM_NO_LANDING_SITE";
        /// <summary>
        /// This is the only leaderboard entry, and it sits among the achievements. Its leaderboard_
        /// prefix sets it apart, not its position, and field order carries no meaning.
        /// </summary>
        public const string leaderboard_global_scores = "LEADERBOARD_ID_GLOBAL_SCORES";
        public const string achievement_you_did_not_see_them_coming = "ACHIEVEMENT_ID_YOU_DID_NOT_SEE_THEM_COMING";
        public const string achievement_is_this_some_ninja_training = "ACHIEVEMENT_ID_IS_THIS_SOME_NINJA_TRAINING";
        public const string achievement_either_youre_a_god_either_youre_very_persistent = "ACHIEVEMENT_ID_EITHER_YOURE_A_GOD_EITHER_YOURE_VERY_PERSISTENT";
        public const string achievement_i_look_different_now = "ACHIEVEMENT_ID_I_LOOK_DIFFERENT_NOW";
        public const string achievement_frustrated_by_the_rebounds_yet = "ACHIEVEMENT_ID_FRUSTRATED_BY_THE_REBOUNDS_YET";
        public const string achievement_what_did_i_do_to_deserve_this = "ACHIEVEMENT_ID_WHAT_DID_I_DO_TO_DESERVE_THIS";
    }

}
