/*
 * Static dungeon-clear state shared across code; -1 means no cleared dungeon.
 */
using UnityEngine;

public class GameWorld {

    // 初回クリアかどうか
    public static bool isFirstClear = false;

    // クリア情報
    public static int clearDungeonId = -1;
    public static MasterDungeonModel lastChallengeDungeon = null;
}
