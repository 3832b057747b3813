// Stand-in for uniSWF's Unity components: MovieClipBehaviour (a blank clip drawn on a scene object)
// and MovieClipOverlayCameraBehaviour (the overlay camera holding the scene's stage). Also declares
// the uniSWF namespaces the game imports but does not use.
using pumpkin.display;
using UnityEngine;

public class MovieClipBehaviour : MonoBehaviour
{
    MovieClip clip;

    /// <summary>A blank clip named after the object.</summary>
    public MovieClip movieClip
    {
        get { return clip ?? (clip = new MovieClip(gameObject.name)); }
    }

    internal override Component CloneFor(GameObject owner)
    {
        MovieClipBehaviour b = (MovieClipBehaviour)base.CloneFor(owner);
        b.clip = null;
        return b;
    }
}

public class MovieClipOverlayCameraBehaviour : MonoBehaviour
{
    public static MovieClipOverlayCameraBehaviour instance;
    public Stage stage;

    void Awake()
    {
        instance = this;
        stage = new Stage();
    }
}

namespace pumpkin { }
namespace pumpkin.geom { }
namespace pumpkin.media { }
namespace pumpkin.net { }
namespace pumpkin.swf { }
namespace pumpkin.text { }
