// Scene 01_user_init: the new-profile wizard (UserInit on the main camera) and the face photo
// (UserPhoto on the inactive photo camera), with the photo preview and the Java bridge.
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        [Scene("01_user_init")]
        static void UserInit()
        {
            GameObject main = new GameObject("Main Camera");
            main.tag = "MainCamera";
            Camera mainCam = main.AddComponent<Camera>();
            main.AddComponent<AudioSource>();
            global::UserInit init = main.AddComponent<global::UserInit>();

            GameObject photo = new GameObject("PhotoCamera");
            Camera photoCam = photo.AddComponent<Camera>();
            photoCam.enabled = false;
            photo.AddComponent<AudioSource>();
            UserPhoto shot = photo.AddComponent<UserPhoto>();
            photo.active = false;

            GameObject preview = Quad("photoPreview");
            preview.active = false;
            new GameObject("CallJavaCode").AddComponent<CallJavaCode>();

            init.mainCam = shot.mainCam = mainCam;
            init.photoCam = shot.photoCam = photoCam;
            init.photoPreview = preview;
        }
    }
}
