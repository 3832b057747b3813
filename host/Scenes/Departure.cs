// Scenes of jobs 6 and 7: plane select, turn select, departure and game start (DESIGN.md, "Scenes").
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        [Scene("01_plane_select")]
        static void PlaneSelect()
        {
            // Script also adds an AudioSource to the PlaneSelect object.
            Script<PlaneSelect>("PlaneSelect").userImage = Quad("userImage");
        }

        [Scene("01_turn_select")]
        static void TurnSelect()
        {
            // The two user images are separate objects with renderers.
            TurnSelect t = Script<TurnSelect>("TurnSelect");
            t.userImage1 = Quad("userImage1");
            t.userImage2 = Quad("userImage2");
        }

        [Scene("01_departure")]
        static void Departure() { Script<Departure>("Departure"); }

        [Scene("02_start")]
        static void GameStart() { Script<GameStart>("GameStart"); }
    }
}
