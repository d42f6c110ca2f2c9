/*
 * Static shared values: mode names and indexes, map build indexes, Photon player and room property
 * keys, room defaults, UI strings, timings and the forbidden-name list. A non-generic class named
 * List does not clash with System.Collections.Generic.List<T>, because types with different
 * type-parameter counts are distinct.
 */
using UnityEngine;
using System.Collections.Generic;

public class List
{
    public static string gamemode_1_name = "Free For All";
    public static string gamemode_2_name = "Team Deathmatch";

    /// <summary>
    /// Must stay ascending and gap-free, because MenuNetworkController draws a random map between
    /// the first and last entry.
    /// </summary>
    public static int[] map_indexes = new int[] { 1, 2, 3, 4 };
    /// <summary>
    /// Map values are scene build indexes. They are loaded with PhotonNetwork.LoadLevel and matched
    /// to icons in the server browser.
    /// </summary>
    public static int map_japan_buildIndex = 1;
    public static int map_egypt_buildIndex = 2;
    public static int map_mexico_buildIndex = 3;
    public static int map_greece_buildIndex = 4;

    /*
     * Network
     */

    public static string nw_player_key_team = "team";
    public static string nw_player_key_health_level = "hp_level";
    public static string nw_player_key_played_previous = "played_game";
    public static string nw_player_key_damage_level = "damage_level";
    public static string nw_player_key_points_level = "points_level";
    public static string nw_player_key_player_timestamp = "joined_time";
    public static string nw_player_key_gemsused = "gems_used";
    public static string nw_player_key_chat_msg = "chat_msg";
    public static string nw_player_key_hp = "hp";
    public static string nw_player_key_hp_max = "hp_max";
    public static string nw_player_key_score = "score";
    public static string nw_player_key_dmg = "dmg";
    public static string nw_player_key_deaths = "deaths";
    public static string nw_player_key_kill_streak = "kill_streak";
    public static string nw_player_key_kill_streak_max = "kill_streak_max";
    public static string nw_player_key_kills = "kills";

    // Room Keys
    public static string nw_room_key_gamemode = "mode";
    /// <summary>
    /// Room properties are stored and read under these strings, so they must match on every client.
    /// Mode and map also serve as the lobby filter keys.
    /// </summary>
    public static string nw_room_key_map = "map";
    public static string nw_room_key_scorelimit = "limit";
    public static string nw_room_key_points_kill = "killpoints";
    public static string nw_room_key_game_status = "status";
    public static string nw_room_key_health_pickups = "hppickups";
    public static string nw_room_key_winningteam = "winner";
    public static string nw_room_key_countdown = "countdown";
    public static string nw_room_key_game_time = "game_time";

    // Network Send Rate
    public static int nw_sendrate = 10;

    // Defaults
    public static int nw_room_default_scorelimit = 25;
    public static int nw_room_default_pointsforkill = 20;
    public static int nw_room_default_gametime = 300; // (seconds)

    /*
     * UI
     */

    public static string ui_prefix_enemy_hit = "Enemy Hit +";
    public static string ui_prefix_enemy_kill = "+";

    public static string ui_killedby_self = "Mistakes were made";
    public static string ui_killedby_enemy = "Killed by";

    public static string ui_kills_percentage = "% of team kills";
    public static string ui_score_percentage = "% of team score";
    public static string ui_damage_percentage = "% of team damage";
    public static string ui_deaths_percentage = "% of team deaths";

    public static string text_result_winning = "Victory";
    public static string text_result_loss = "Defeat";
    public static string text_match_started = "Match Started";
    public static string text_match_next = "Next match in: ";

    /// <summary>
    /// Stored in the room's mode property and used as the random-join filter value. The server
    /// browser maps them to the two mode names above.
    /// </summary>
    public static int freeforall_index = 0;
    public static int teamdeathmatch_index = 1;

    public static int game_status_waiting = 0;
    public static int game_status_running = 1;

    /// <summary>
    /// MenuNetworkController multiplies this by the time scale, giving 0.01 s, or 100 steps per
    /// second, at the default scale of 1.
    /// </summary>
    public static float fixedTimestep = 0.01f;
    public static float defaultTimeScale = 1f;
    public static float gameEndedSlowMoTime = 1f;
    /// <summary>
    /// Also written as the starting countdown property of every new room.
    /// </summary>
    public static int gameEndedWaitTime = 20;
    public static float showResultDelayTime = 0.5f;

    public static int healtpoints_per_upgrade = 25;

    public static int sensitivity_modifier = 5;

    /// <summary>
    /// ProfileMenuController trims the '^' from each entry and looks for it in the lowercased name,
    /// so entries must be lowercase to match.
    /// </summary>
    public static string[] names_forbidden = new string[] {
        "^fuck^",
        "^cunt^",
        "^nigga^",
        "^nigger^",
        "^bitch^",
        "^whore^",
        "^dick^",
        "^cum^",
        "^fag^",
        "^brivovex^"
    };
}
