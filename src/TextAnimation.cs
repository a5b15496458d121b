using UnityEngine;

public class TextAnimation : MonoBehaviour {

    [SerializeField]
    float duration;
    [SerializeField]
    string[] texts;

    [SerializeField]
    AnimationCurve curve;

    [SerializeField]
    UILabel label;

    float time;

    void Update()
    {
        if(texts == null || texts.Length == 0)
        {
            return;
        }

        time += Time.deltaTime;
        float rtime = Mathf.Repeat(time, duration);

        // The curve maps normalized time to an index. With 3 texts, a value of 0.5 gives 1, and
        // the clamp keeps 1.0 from passing the end.
        int lindex = Mathf.FloorToInt(curve.Evaluate(rtime / duration) * texts.Length);
        lindex = Mathf.Clamp(lindex, 0, texts.Length - 1);

        label.text = texts[lindex];
    }
}
