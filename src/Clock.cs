using UnityEngine;

/// <summary>
/// The time of day: starts at 6:00 and advances one in-game minute every MinuteLength seconds of
/// play, minutes rolling into hours.
/// </summary>
public class Clock : MonoBehaviour
{
    public int currentHour = 6;
    public int currentMinute;
    public float MinuteLength = 1;

    private float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        while (elapsed >= MinuteLength)
        {
            elapsed -= MinuteLength;
            currentMinute++;
            if (currentMinute == 60)
            {
                currentMinute = 0;
                currentHour++;
            }
        }
    }
}
