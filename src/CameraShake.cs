using UnityEngine;

public class CameraShake : MonoBehaviour
{
    float shakeDuration = 0f;
    float shakeAmount = 0f;
    Vector3 originalPos;
    
    void OnEnable()
    {
        // Get the original position when camera is active
        originalPos = transform.localPosition;
    }

    void Update()
    {
        // Don't do anything if time scale is zero
        if (Time.timeScale == 0) return;

        if (shakeDuration > 0)
        {
            // Shake the camera
            transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            Vector3 angle = Vector3.zero;
            angle.z = Random.value * shakeAmount;
            // Rotate the camera
            transform.localEulerAngles = angle;

            // Lower the shake duration
            shakeDuration -= Time.deltaTime;

            //Lower shake amount
            shakeAmount = Mathf.Max(0f, shakeAmount - Time.deltaTime * 2);
        }
        else
        {
            // Reset the camera for its original position
            shakeDuration = 0f;

            transform.localPosition = originalPos;
            transform.localEulerAngles = Vector3.zero;
        }
    }

    // Call this function to activate the shaking and reset the duration
    public void Shake(float amplitude, float duration)
    {
        // Shake Setup
        shakeAmount = amplitude;
        shakeDuration = duration;
    }
}
