// Scenes of the clear screen, the passport, the photo frame and the test scene (02_clear,
// 03_passport, 03_photoframe, 02_test), with the objects and fields DESIGN.md gives them.
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// A page carries both a Renderer, from Quad, and a MovieClipBehaviour.
        /// </summary>
        static GameObject Page(string name, Transform parent = null)
        {
            GameObject go = Quad(name, parent);
            go.AddComponent<MovieClipBehaviour>();
            return go;
        }

        [Scene("02_clear")]
        static void Clear()
        {
            GameObject goal = new GameObject("Koma34");
            GameObject p1 = Piece("Player1", true), p2 = Piece("Player2", true);
            // The chained assignment gives both players the same goal, Koma34, a bare object with
            // no components in this scene.
            p1.AddComponent<Player>().goal = p2.AddComponent<Player>().goal = goal;
            GameObject mc = new GameObject("GoalBg");
            mc.AddComponent<MovieClipBehaviour>();
            ClearStage s = Script<ClearStage>("ClearStage");
            s.player1 = p1;
            s.player2 = p2;
            s.mc = mc;
        }

        [Scene("03_passport")]
        static void Passport()
        {
            GameObject page = Page("page");
            GameObject centerL = Page("pageCenterL", page.transform), centerR = Page("pageCenterR", page.transform);
            // Both center pages start with their renderers off, so Show lists no texture for them.
            centerL.renderer.enabled = centerR.renderer.enabled = false;
            GameObject name = new GameObject("userNameText");
            Passport p = Script<Passport>("Passport");
            p.page = page;
            p.pageCenterL = centerL;
            p.pageCenterR = centerR;
            p.pageLeft = Page("pageLeft");
            p.pageRight = Page("pageRight");
            p.userNameText = name.AddComponent<TextMesh>();
            p.userImage = Quad("userImage");
            // Only these ten indexes of frameList are set to 1.
            foreach (int no in new[] { 2, 4, 7, 10, 13, 14, 15, 16, 17, 20 }) p.frameList[no] = 1;
        }

        [Scene("03_photoframe")]
        static void PhotoFrame()
        {
            // The CallJavaCode object is created before the PhotoFrame script in this scene.
            new GameObject("CallJavaCode").AddComponent<CallJavaCode>();
            GameObject cam = new GameObject("ARCamera");
            GameObject notice = Quad("saveAtention");
            // The save notice starts inactive and is handed to PhotoFrame as saveAtention.
            notice.active = false;
            PhotoFrame f = Script<PhotoFrame>("PhotoFrame");
            f.frame = Quad("frame");
            f.arCam = cam.AddComponent<Camera>();
            f.saveAtention = notice;
        }

        [Scene("02_test")]
        static void GameTest() { Script<GameTest>("GameTest").photoPreview = Quad("photoPreview"); }
    }
}
