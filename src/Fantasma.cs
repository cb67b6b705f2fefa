using System;
using UnityEngine;

/// <summary>
/// A ghost runner that replays a recorded race from its cumulative split times.
/// </summary>
public class Fantasma : MonoBehaviour
{
    public AnimationCurve positionCurve;
    public AnimationCurve positionCurveSmooth;

    public float[] times;

    public float maxTime;

    public bool playing;

    [Header("")]
    public GameObject startAnim;

    public Juego juegoManager;

    public void setParams (string s)
    {
        startAnim = GameObject.FindGameObjectWithTag("CuentaAtras");
        positionCurve = new AnimationCurve();
        // Anchors the curve at (0,0) and (1,1), and the parsed splits add the keys in between.
        positionCurve.AddKey(0f, 0f);
        positionCurve.AddKey(1f, 1f);

        string[] sArray = s.Split(',');
        times = new float[sArray.Length];
        for (int i = 0; i < sArray.Length; i++)
        {
            // Read with periods whatever the device's locale, since commas separate the values.
            times[i] = float.Parse(sArray[i], System.Globalization.CultureInfo.InvariantCulture);
        }

        maxTime = times[times.Length - 1];

        for (int i = 1; i < times.Length + 1; i++)
        {
            // Maps normalised time to the fraction of the race covered: split i of n gives the key
            // (t_i/maxTime, i/n). For example, the fifth of ten splits gives the key (t5/maxTime,
            // 0.5).
            positionCurve.AddKey(times[i - 1] / maxTime, (float)i / times.Length);
        }
        positionCurveSmooth = new AnimationCurve(positionCurve.keys);
        for (int i = 0; i < positionCurveSmooth.keys.Length; i++)
        {
            positionCurveSmooth.SmoothTangents(i, 3);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (playing)
        {
            Vector3 finalPos = transform.position;
            // Scales progress to 306 units of track. Positions past the last key stay at the
            // curve's end value, where the ghost has finished and is removed.
            finalPos.y = -positionCurve.Evaluate(juegoManager.deltaTime/maxTime)*306;
            transform.position = finalPos;
            if (finalPos.y <= -306)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            // Waits for the same countdown as the player, found by its tag in setParams.
            if (startAnim.GetComponent<AnimEnd>().end)
            {
                playing = true;
            }
        }
    }
}
