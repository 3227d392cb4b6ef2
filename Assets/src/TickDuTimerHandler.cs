/*
 * Timer tick handler receiving a sender and TimerPersoMatchArgs event data.
 */
using UnityEngine;
using DIALOGS;

public delegate void TickDuTimerHandler(object sender, TimerPersoMatchArgs e);
