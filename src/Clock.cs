/*
 * Turns three clock hands to match the local system time. OnEnable sets all three hands at once,
 * and LateUpdate then re-rotates a hand only when its time field differs from the value stored on
 * the previous frame. Each hand rotates about Z by a negative angle, so larger values turn it
 * clockwise.
 */
using System;
using UnityEngine;

public class Clock : MonoBehaviour
{
    [SerializeField] private Transform hourTrans;
    [SerializeField] private Transform minuteTrans;
    [SerializeField] private Transform secondsTrans;
    

    private int prevSec;
    private int prevMinute;
    private int prevHour;

    private void OnEnable()
    {
        // Integer division gives 6 degrees per minute or second step and 30 per hour. Hour is
        // 0–23, so 15:00 gives 450°, which lands on the same spot as 90°, the three o'clock mark.
        DateTime d = System.DateTime.Now;

        var minute = d.Minute;
        var second = d.Second;
        prevSec = second;
        var hour = d.Hour;
        var degreesPerTick = 360 / 60;
        var degreesPerHour = 360 / 12;

        // The hour angle ignores minutes, so the hour hand jumps once per hour instead of creeping
        // between marks.
        var minuteAngle = degreesPerTick * minute;
        var secondAngle = degreesPerTick * second;
        var hourAngle = degreesPerHour * hour;
        this.minuteTrans.localRotation = Quaternion.Euler(0, 0, -minuteAngle);
        this.secondsTrans.localRotation = Quaternion.Euler(0, 0, -secondAngle);
        this.hourTrans.localRotation = Quaternion.Euler(0, 0, -hourAngle);
    }

    private void LateUpdate()
    {
        DateTime d = System.DateTime.Now;
        // prevMinute and prevHour are not set in OnEnable. The first LateUpdate therefore
        // reapplies those hands unless their stored values already match.
        if (prevSec != d.Second)
        {
            var degreesPerSecond = 360 / 60;
            var secondAngle = degreesPerSecond * d.Second;
            this.secondsTrans.localRotation = Quaternion.Euler(0, 0, -secondAngle);
        }

        if (prevMinute != d.Minute)
        {
            var degreesPerMinute = 360 / 60;
            var minuteAngle = degreesPerMinute * d.Minute;
            this.minuteTrans.localRotation = Quaternion.Euler(0, 0, -minuteAngle);
        }

        if (prevHour != d.Hour)
        {
            var degreesPerHour = 360 / 12;
            var hourAngle = degreesPerHour * d.Hour;
            this.hourTrans.localRotation = Quaternion.Euler(0, 0, -hourAngle);
        }

        // These values are stored after all three checks so that each comparison on the next frame
        // uses this frame's time.
        prevSec = d.Second;
        prevMinute = d.Minute;
        prevHour = d.Hour;
    }
}
