// Scene 02_game: the board of 35 squares (a snake of 7 columns and 5 rows), the two pieces, their
// thumbnails, the name UI, the camera and the GameController that runs the turns.
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// These seven squares are tagged "mystery", and their front objects are centred at x 0.
        /// </summary>
        static readonly int[] landfill = { 9, 12, 17, 19, 24, 28, 30 };

        /// <summary>The square tag that MapConverter implies.</summary>
        static string SquareTag(int i)
        {
            if (System.Array.IndexOf(landfill, i) >= 0) return "mystery";
            if (i == 31) return "los";
            if (System.Array.IndexOf(new[] { 2, 5, 6, 11, 14, 18, 21, 32 }, i) >= 0) return "try";
            return MapConverter.countryNo(i) > 0 ? "luck" : "noEvent";
        }

        /// <summary>Square i on the snake; x is odd, so never 0.</summary>
        public static Vector3 SquarePosition(int i)
        {
            // Odd rows run right to left, making a snake. For example, i = 8 is row 1, col 1,
            // flipped to 5, giving (5, -2). i = 0 gives (-5, 0) and i = 34 gives (7, -8). x =
            // col*2 - 5 stays within -5…7.
            int row = i / 7, col = i % 7;
            if (row % 2 == 1) col = 6 - col;
            return new Vector3(col * 2 - 5, -row * 2, 200);
        }

        /// <summary>A piece (with its plane) or a thumbnail: a cap clip and a face.</summary>
        static GameObject Piece(string name, bool plane)
        {
            GameObject go = new GameObject(name);
            Child("Cap", go.transform).AddComponent<MovieClipBehaviour>();
            // Players get a Plane child; thumbnails pass false and get only Cap and Face.
            if (plane) Child("Plane", go.transform).AddComponent<MovieClipBehaviour>();
            Quad("Face", go.transform);
            return go;
        }

        [Scene("02_game")]
        static void Board()
        {
            GameObject map = new GameObject("map");
            GameObject[] squares = new GameObject[35];
            // Every square gets its name, tag, position, clip and mapObject before any front
            // object exists.
            for (int i = 0; i < 35; i++)
            {
                squares[i] = Child("Koma" + i, map.transform);
                squares[i].tag = SquareTag(i);
                squares[i].transform.position = SquarePosition(i);
                squares[i].AddComponent<MovieClipBehaviour>();
                squares[i].AddComponent<mapObject>();
            }
            for (int i = 0; i < 35; i++)
            {
                GameObject front = Child("Koma" + i + "_f", map.transform);
                Vector3 p = SquarePosition(i);
                // Front objects copy the square's x and y but sit at z 160 against the squares'
                // 200. Landfill fronts are moved to x 0.
                if (System.Array.IndexOf(landfill, i) >= 0) p.x = 0;
                front.transform.position = new Vector3(p.x, p.y, 160);
                front.AddComponent<MovieClipBehaviour>();
                front.AddComponent<kaminariObject>();
            }
            // Both pieces aim at squares[34], Koma34, the last square of the snake.
            for (int n = 1; n <= 2; n++) Piece("Player" + n, true).AddComponent<Player>().goal = squares[34];
            GameObject thumb1 = Piece("thumnail1", false);
            thumb1.AddComponent<Thumnail>();
            GameObject thumb2 = Piece("thumnail2", false);
            thumb2.AddComponent<Thumnail>();

            GameObject ui = new GameObject("GameUI");
            Child("NameField", ui.transform).AddComponent<TextMesh>();
            Child("NameField2", ui.transform).AddComponent<TextMesh>();
            GameObject bg = Child("bg", ui.transform);
            bg.AddComponent<MovieClipBehaviour>();
            // The bg child holds a clip and is also wired as GameUI's bg field.
            ui.AddComponent<GameUI>().bg = bg;

            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.AddComponent<gameScene>();

            iTweenPath back = new GameObject("backToStart").AddComponent<iTweenPath>();
            back.pathName = "backToStart";
            // The path runs backwards from square 31 to square 0, 32 nodes in all. Each node sits
            // 20 below the square in z (180 against 200).
            for (int i = 31; i >= 0; i--) back.nodes.Add(SquarePosition(i) + new Vector3(0, 0, -20));

            GameObject display = new GameObject("playerDisplay");
            display.AddComponent<TextMesh>();
            GameObject kasya = Quad("kasya");
            kasya.active = false;
            GameController gc = Script<GameController>("GameController");
            gc.tag = "GameController";
            gc.countryInfo = new GameObject("countryInfo");
            gc.countryInfo.AddComponent<CountryInfo>();
            gc.playerDisplay = display;
            gc.colorBg = Quad("colorBg", display.transform);
            // The textures are named so that Show prints col1 or col2 instead of "photo".
            gc.col1 = new Texture2D(8, 8) { name = "col1" };
            gc.col2 = new Texture2D(8, 8) { name = "col2" };
            gc.photoPreview = Quad("photoPreview");
            gc.kasya = kasya;
            gc.thumnail1 = thumb1;
            gc.thumnail2 = thumb2;
        }
    }
}
