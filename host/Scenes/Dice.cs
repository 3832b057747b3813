// Scene 02_dice: the throw (touch4, or touch2/touch3 named as THROW) with the plane, the camera
// behind it, Goal1..6 at z 100*n, the particle emitter, the result clip, the balloon prefab and the
// paths Path1..6 / CamPath1..6 from the start to each goal.
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        [Scene("02_dice")]
        static void Dice()
        {
            // The plane object holds the PlaneObj and PlaneObjStart quads, and later objPt and
            // plane1..3.
            GameObject plane = new GameObject("obj");
            Quad("PlaneObj", plane.transform);
            Quad("PlaneObjStart", plane.transform);
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            // The camera starts at (0, 2, -10), the first node of every CamPath.
            cam.transform.position = new Vector3(0, 2, -10);
            GameObject goal = new GameObject("goal");
            for (int n = 1; n <= 6; n++)
            {
                Child("Goal" + n, goal.transform).transform.position = new Vector3(0, 0, 100 * n);
                iTweenPath path = new GameObject("Path" + n).AddComponent<iTweenPath>();
                path.pathName = "Path" + n;
                // Path n arcs from the origin to Goal n. For example, n = 3 gives (0,0,0),
                // (0,30,150), (0,0,300).
                path.nodes.AddRange(new[] { Vector3.zero, new Vector3(0, 10 * n, 50 * n), new Vector3(0, 0, 100 * n) });
                iTweenPath camPath = new GameObject("CamPath" + n).AddComponent<iTweenPath>();
                camPath.pathName = "CamPath" + n;
                // The camera path trails each plane node by 10 in z. For example, n = 3 gives
                // (0,2,-10), (0,17,140), (0,2,290).
                camPath.nodes.AddRange(new[] { new Vector3(0, 2, -10), new Vector3(0, 5 * n + 2, 50 * n - 10), new Vector3(0, 2, 100 * n - 10) });
            }
            GameObject pt = Child("objPt", plane.transform);
            pt.AddComponent<ParticleEmitter>();
            GameObject result = new GameObject("result");
            result.AddComponent<MovieClipBehaviour>();
            result.AddComponent<DiceResult>();
            GameObject balloon = new GameObject("balloon");
            balloon.AddComponent<MovieClipBehaviour>();
            balloon.AddComponent<DiceBalloon>();
            PlayerLoop.Detach(balloon);

            // Only the exact names touch2 and touch3 pick those scripts; any other Throw value
            // builds touch4.
            MonoBehaviour script = Throw == "touch2" ? Script<touch2>(Throw)
                : Throw == "touch3" ? Script<touch3>(Throw) : (MonoBehaviour)Script<touch4>("touch4");
            // The array holds name and value pairs. The camera component and plane1..3 are created
            // here whether or not the chosen script has a matching field.
            object[] fields =
            {
                "obj", plane, "cam", cam.AddComponent<Camera>(), "goal", goal, "objPt", pt, "result", result,
                "balloonPrefab", balloon, "plane1", Child("plane1", plane.transform),
                "plane2", Child("plane2", plane.transform), "plane3", Child("plane3", plane.transform),
            };
            // GetField finds only public fields. A name the chosen script lacks gives null and is
            // skipped, so one table serves all three throw scripts.
            for (int i = 0; i < fields.Length; i += 2)
                script.GetType().GetField((string)fields[i])?.SetValue(script, fields[i + 1]);
        }
    }
}
