using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the object it sits on, the camera.
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Moves the object by up to strength each frame for time seconds, then puts it back.
    /// </summary>
    public void Shake(float time, float strength)
    {
        StartCoroutine(Shaking(time, strength));
    }

    IEnumerator Shaking(float time, float strength)
    {
        Vector3 start = transform.position;
        float end = Time.time + time;
        while (Time.time < end)
        {
            transform.position = start + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength));
            yield return null;
        }
        transform.position = start;
    }
}
