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
        DateTime d = System.DateTime.Now;

        var minute = d.Minute;
        var second = d.Second;
        prevSec = second;
        var hour = d.Hour;
        var sp = 360 / 60;
        var sp2 = 360 / 12;

        var anglePerMinute = sp * minute;
        var anglePerSec = sp * second;
        var anglePerHour = sp2 * hour;
        this.minuteTrans.localRotation = Quaternion.Euler(0, 0, -anglePerMinute);
        this.secondsTrans.localRotation = Quaternion.Euler(0, 0, -anglePerSec);
        this.hourTrans.localRotation = Quaternion.Euler(0, 0, -anglePerHour);
    }

    private void LateUpdate()
    {
        DateTime d = System.DateTime.Now;
        if (prevSec != d.Second)
        {
            var secSp = 360 / 60;
            var anglePerSec = secSp * d.Second;
            this.secondsTrans.localRotation = Quaternion.Euler(0, 0, -anglePerSec);
        }

        if (prevMinute != d.Minute)
        {
            var sp = 360 / 60;
            var anglePerMinute = sp * d.Minute;
            this.minuteTrans.localRotation = Quaternion.Euler(0, 0, -anglePerMinute);
        }

        if (prevHour != d.Hour)
        {
            var sp2 = 360 / 12;
            var anglePerHour = sp2 * d.Hour;
            this.hourTrans.localRotation = Quaternion.Euler(0, 0, -anglePerHour);
        }

        prevSec = d.Second;
        prevMinute = d.Minute;
        prevHour = d.Hour;
    }
}
