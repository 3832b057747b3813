// The Android side that CallJavaCode reaches through Unity's Java bridge: the app's main activity,
// doing its file work on this machine's files. The camera is a device that is not here, so its
// calls give a plain answer.
using System;
using System.IO;

namespace jp.co.fennovia.talrinia
{
    public class MainActivity
    {
        public static MainActivity mMainActivity = new MainActivity();
        static int saved;

        /// <summary>A new unique name for a photo.</summary>
        public string getFileName()
        {
            saved++;
            return DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + "_" + saved + ".png";
        }

        /// <summary>There is no gallery here: the answer says which file it would list.</summary>
        public string updateGallery(string path) { return "gallery: " + path; }

        public string makeDir(string dir)
        {
            Directory.CreateDirectory(dir);
            return "makeDir: " + dir;
        }

        public string checkFileExist(string path) { return File.Exists(path) ? "exist" : "not exist"; }

        public string deleteFile2(string path)
        {
            if (!File.Exists(path)) return "not exist";
            File.Delete(path);
            return "deleted";
        }

        public string createCamera() { return "createCamera"; }

        public string autoFocus() { return "autoFocus"; }
    }
}
