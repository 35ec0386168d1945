/// <summary>
/// Daily task kinds 0 to 15: play each mini-game, finish missions, kill each foe type, open each
/// box tier, and spend gold or gems.
/// </summary>
public enum DailyMissionType
{

    play_shoot = 0,

    play_draw = 1,

    play_rider = 2,

    play_darts = 3,

    play_blackjack = 4,

    complete_main = 5,

    complete_side = 6,

    kill_enemy = 7,

    kill_zombie = 8,

    kill_monster = 9,

    open_wooden = 10,

    open_bronze = 11,

    open_silver = 12,

    open_golden = 13,

    spend_gold = 14,

    spend_gem = 15
}
