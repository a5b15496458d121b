/*
 * Cycles a UILabel through an array of texts, looping every duration seconds. The curve maps
 * normalized time to which text is shown.
 */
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
        float loopedTime = Mathf.Repeat(time, duration);

        // For example, 4 texts and a curve value of 0.6 give floor(2.4) = 2. The clamp covers
        // curve values of 1 or outside 0 to 1.
        int textIndex = Mathf.FloorToInt(curve.Evaluate(loopedTime / duration) * texts.Length);
        textIndex = Mathf.Clamp(textIndex, 0, texts.Length - 1);

        label.text = texts[textIndex];
    }
}
