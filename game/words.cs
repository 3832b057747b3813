using UnityEngine;

public class words : MonoBehaviour
{
    /// <summary>
    /// Hiragana, including small and voiced forms, plus the long-vowel mark.
    /// </summary>
    public static string str = "あいうえおぁぃぅぇぉかきくけこがぎぐげごさしすせそざじずぜぞたちつてとだぢづでどっなにぬねのはひふへほばびぶべぼぱぴぷぺぽまみむめもやゆよゃゅょらりるれろわをんー";
	// Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
