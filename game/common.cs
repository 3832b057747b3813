/*
 * Holds game-wide values as static fields that any code can read or change: scene names, user and
 * country limits, and per-game numbers and flags. init works out displayScale from the current
 * screen size, and setScale then uses it to scale a MovieClip and centre it on the 800x480 design
 * stage. If init has not run, setScale uses the default scale of 1.0. reset clears the pause flags
 * and map levels and empties scene_from.
 */
using UnityEngine;

using pumpkin.display;
public class common
{
    /// <summary>
    /// Design stage size in pixels; init and setScale both scale from these values.
    /// </summary>
    public static int defW = 800;
    public static int defH = 480;

    public static float displayScale = 1.0F;

    public static string SCENE_TOP = "00_top";
    public static string SCENE_USER_SELECT = "01_user_select";
    public static string SCENE_USER_INIT = "01_user_init";
    public static string SCENE_PLANE_SELECT = "01_plane_select";
    public static string SCENE_TURN_SELECT = "01_turn_select";
    public static string SCENE_DEPARTURE = "01_departure";
    public static string SCENE_GAME = "02_game";
    public static string SCENE_PHOTOFRAME = "03_photoframe";
    public static string SCENE_PASSPORT_SELECT = "03_passport_select";
    public static string SCENE_PASSPORT = "03_passport";
    public static string SCENE_HOWTO = "04_howto";

    /*debug*/
    public static string SCENE_TOUCH = "02_dice";
    public static string SCENE_TEST = "02_test";
    public static string SCENE_GAME_CLEAR = "02_clear";
    public static string SCENE_GAME_START = "02_start";

    public static int MAX_USER_NUM = 4;
    /// <summary>
    /// Sets the length of every country list that user.cs creates or reads.
    /// </summary>
    public static int COUNTRY_NUM = 30;


    public static int dice_no=1;
    public static int passport_userID=1;

    public static int passport_pageNo = 1;
    public static int photoframe_no = 1;

    public static string scene_from_photoframe;
    public static string photo_filename = string.Empty;
    public static bool turn1p = true;

    public static int player1_mapLevel;
    public static int player2_mapLevel;
    public static string scene_from;

    public static bool player1_pause;
    public static bool player2_pause;
    
    public static void setScale(MovieClip mc)
    {
        mc.scaleX = displayScale;
        mc.scaleY = displayScale;
        // Centres the 800x480 stage. On a 1280x800 screen the scale is 1.6, so x = 640 - 400*1.6 =
        // 0 and y = 400 - 240*1.6 = 16. defW / 2 is integer division, which is exact for
        // 800 and 480.
        mc.x = Screen.width / 2 - defW / 2 * displayScale;
        mc.y = Screen.height / 2 - defH / 2 * displayScale;
    }

    public static void reset(){
        player1_pause=false;
        player2_pause=false;
        player1_mapLevel=0;
        player2_mapLevel=0;
        // Set to an empty string, not null, so string comparisons against it do not need a null
        // check.
        scene_from = string.Empty;
    }

    public static void init()
    {
        int w = Screen.width;
        int h = Screen.height;

        //calcurate stage scale
        float sx = ((float)w / defW);
        float sy = ((float)h / defH);

        // Takes the smaller ratio so the whole stage fits on screen. On 1280x720, sx = 1.6 and sy
        // = 1.5, so the scale is 1.5 and the 1200-pixel-wide stage leaves 40 px free on each side.
        displayScale = sx > sy ? sy : sx;

        Debug.Log("displayScale:" + displayScale);
    }

}
