using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the object it sits on, the camera.
/// </summary>
public class CameraController : MonoBehaviour
{
    Vector3 rest;
    int shakes;

    /// <summary>
    /// Moves the object by up to strength each frame for time seconds, then puts it back where it
    /// stood before the first of the shakes running.
    /// </summary>
    public void Shake(float time, float strength)
    {
        StartCoroutine(Shaking(time, strength));
    }

    IEnumerator Shaking(float time, float strength)
    {
        if (shakes++ == 0)
            rest = transform.position;
        float end = Time.time + time;
        while (Time.time < end)
        {
            transform.position = rest + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength));
            yield return null;
        }
        shakes--;
        transform.position = rest;
    }
}
