/// <summary>
/// Collects string constants used as identifiers: one leaderboard and a set of achievements. Each
/// achievement name is achievement_clear_ followed by a milestone. The milestones are the first
/// stage, 10 or 50 stages of a mode level, all stages of a level, all stages of a mode, or all
/// stages overall. Each member is const, so its value is copied into referencing code at compile
/// time, and changing a value means rebuilding that code.
/// </summary>
public class GPGSIds {
    /// <summary>
    /// Entries follow no sorted order, so look them up by name, not by position. Within a name the
    /// mode comes first, then lv and the level digit.
    /// </summary>
    public const string achievement_clear_professionallv1_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_01";
    /// <summary>
    /// Names ending in _10_stages or _50_stages count cleared stages within one mode level.
    /// </summary>
    public const string achievement_clear_beginnerlv2_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_02";
    public const string achievement_clear_professionallv3_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_03";
    /// <summary>
    /// The all_ prefix with a mode and a level names clearing every stage of that one level.
    /// </summary>
    public const string achievement_clear_all_beginnerlv5_stages = "ACHIEVEMENT_ID_PLACEHOLDER_04";
    public const string achievement_clear_beginnerlv3_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_05";
    public const string achievement_clear_all_expertlv1_stages = "ACHIEVEMENT_ID_PLACEHOLDER_06";
    public const string achievement_clear_masterlv2_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_07";
    public const string achievement_clear_beginnerlv2_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_08";
    /// <summary>
    /// Names ending in _first_stage cover the first stage of a mode level.
    /// </summary>
    public const string achievement_clear_beginnerlv1_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_09";
    public const string achievement_clear_all_masterlv5_stages = "ACHIEVEMENT_ID_PLACEHOLDER_10";
    public const string achievement_clear_professionallv1_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_11";
    public const string achievement_clear_professionallv4_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_12";
    public const string achievement_clear_beginnerlv4_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_13";
    public const string achievement_clear_all_beginnerlv2_stages = "ACHIEVEMENT_ID_PLACEHOLDER_14";
    public const string achievement_clear_professionallv5_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_15";
    public const string achievement_clear_all_masterlv2_stages = "ACHIEVEMENT_ID_PLACEHOLDER_16";
    public const string achievement_clear_masterlv2_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_17";
    public const string achievement_clear_all_professionallv1_stages = "ACHIEVEMENT_ID_PLACEHOLDER_18";
    public const string achievement_clear_masterlv1_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_19";
    public const string achievement_clear_beginnerlv4_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_20";
    public const string achievement_clear_masterlv4_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_21";
    public const string achievement_clear_beginnerlv5_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_22";
    public const string achievement_clear_beginnerlv4_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_23";
    /// <summary>
    /// all_ with a mode but no level covers every level of that mode, as do the master, expert and
    /// professional counterparts further down.
    /// </summary>
    public const string achievement_clear_all_beginner_stages = "ACHIEVEMENT_ID_PLACEHOLDER_24";
    public const string achievement_clear_all_expertlv3_stages = "ACHIEVEMENT_ID_PLACEHOLDER_25";
    public const string achievement_clear_expertlv5_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_26";
    /// <summary>
    /// This is the only achievement name with neither a mode nor a level. It covers clearing every
    /// stage of every mode.
    /// </summary>
    public const string achievement_clear_all_stages = "ACHIEVEMENT_ID_PLACEHOLDER_27";
    public const string achievement_clear_all_beginnerlv4_stages = "ACHIEVEMENT_ID_PLACEHOLDER_28";
    public const string achievement_clear_masterlv5_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_29";
    public const string achievement_clear_masterlv5_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_30";
    public const string achievement_clear_masterlv1_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_31";
    public const string achievement_clear_beginnerlv1_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_32";
    public const string achievement_clear_masterlv3_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_33";
    public const string achievement_clear_masterlv2_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_34";
    public const string achievement_clear_expertlv2_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_35";
    public const string achievement_clear_all_beginnerlv1_stages = "ACHIEVEMENT_ID_PLACEHOLDER_36";
    public const string achievement_clear_masterlv1_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_37";
    public const string achievement_clear_masterlv3_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_38";
    /// <summary>
    /// Mode-wide entry for master, following the same pattern as
    /// achievement_clear_all_beginner_stages.
    /// </summary>
    public const string achievement_clear_all_master_stages = "ACHIEVEMENT_ID_PLACEHOLDER_39";
    public const string achievement_clear_all_masterlv1_stages = "ACHIEVEMENT_ID_PLACEHOLDER_40";
    public const string achievement_clear_expertlv4_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_41";
    public const string achievement_clear_professionallv5_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_42";
    public const string achievement_clear_masterlv4_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_43";
    public const string achievement_clear_beginnerlv3_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_44";
    public const string achievement_clear_all_professionallv4_stages = "ACHIEVEMENT_ID_PLACEHOLDER_45";
    /// <summary>
    /// Mode-wide entry for expert.
    /// </summary>
    public const string achievement_clear_all_expert_stages = "ACHIEVEMENT_ID_PLACEHOLDER_46";
    public const string achievement_clear_beginnerlv1_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_47";
    /// <summary>
    /// The single leaderboard entry sits among the achievements and uses the leaderboard_ prefix
    /// instead of achievement_.
    /// </summary>
    public const string leaderboard_clear_stages = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_clear_professionallv2_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_48";
    public const string achievement_clear_all_beginnerlv3_stages = "ACHIEVEMENT_ID_PLACEHOLDER_49";
    public const string achievement_clear_expertlv1_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_50";
    public const string achievement_clear_beginnerlv5_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_51";
    public const string achievement_clear_expertlv3_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_52";
    public const string achievement_clear_all_professionallv3_stages = "ACHIEVEMENT_ID_PLACEHOLDER_53";
    public const string achievement_clear_expertlv2_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_54";
    public const string achievement_clear_expertlv1_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_55";
    public const string achievement_clear_expertlv4_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_56";
    public const string achievement_clear_expertlv1_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_57";
    public const string achievement_clear_beginnerlv5_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_58";
    public const string achievement_clear_all_expertlv5_stages = "ACHIEVEMENT_ID_PLACEHOLDER_59";
    public const string achievement_clear_professionallv4_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_60";
    public const string achievement_clear_all_masterlv4_stages = "ACHIEVEMENT_ID_PLACEHOLDER_61";
    public const string achievement_clear_expertlv5_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_62";
    public const string achievement_clear_masterlv3_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_63";
    public const string achievement_clear_all_expertlv2_stages = "ACHIEVEMENT_ID_PLACEHOLDER_64";
    public const string achievement_clear_expertlv5_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_65";
    public const string achievement_clear_expertlv4_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_66";
    public const string achievement_clear_masterlv4_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_67";
    public const string achievement_clear_all_professionallv5_stages = "ACHIEVEMENT_ID_PLACEHOLDER_68";
    public const string achievement_clear_expertlv3_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_69";
    public const string achievement_clear_beginnerlv2_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_70";
    public const string achievement_clear_expertlv3_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_71";
    public const string achievement_clear_expertlv2_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_72";
    public const string achievement_clear_professionallv2_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_73";
    public const string achievement_clear_all_masterlv3_stages = "ACHIEVEMENT_ID_PLACEHOLDER_74";
    public const string achievement_clear_all_professionallv2_stages = "ACHIEVEMENT_ID_PLACEHOLDER_75";
    public const string achievement_clear_professionallv4_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_76";
    public const string achievement_clear_professionallv3_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_77";
    public const string achievement_clear_professionallv5_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_78";
    /// <summary>
    /// Mode-wide entry for professional, the last of the four mode-wide names.
    /// </summary>
    public const string achievement_clear_all_professional_stages = "ACHIEVEMENT_ID_PLACEHOLDER_79";
    public const string achievement_clear_masterlv5_first_stage = "ACHIEVEMENT_ID_PLACEHOLDER_80";
    public const string achievement_clear_professionallv1_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_81";
    public const string achievement_clear_all_expertlv4_stages = "ACHIEVEMENT_ID_PLACEHOLDER_82";
    public const string achievement_clear_professionallv3_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_83";
    public const string achievement_clear_professionallv2_50_stages = "ACHIEVEMENT_ID_PLACEHOLDER_84";
    public const string achievement_clear_beginnerlv3_10_stages = "ACHIEVEMENT_ID_PLACEHOLDER_85";
}
