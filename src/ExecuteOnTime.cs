/*
 * Runs an EventHandler once after a wall-clock delay, then destroys itself.
 * AddDelayedActionToObject attaches the component and sets the delay and handler. Each frame,
 * Update compares the time elapsed since startTime against the remaining budget in time. Pause
 * takes the elapsed part off that budget and Resume restarts the clock, so paused spans are not
 * counted.
 */
using System;
using UnityEngine;

public class ExecuteOnTime : MonoBehaviour
{
    private DateTime startTime;
    
    private bool paused = false;
    
    public TimeSpan time;

    public EventHandler action;

    private ExecuteOnTime(TimeSpan time, EventHandler action)
    {
        this.time = time;
        this.action = action;
    }

    private void Start()
    {
        // Resetting here measures the delay from the component's first frame rather than from when
        // it was added.
        Reset();
    }

    public void Reset()
    {
        startTime = DateTime.Now;
    }

    public void Pause()
    {
        if (paused)
        {
            return;
        }
        // Example: with 10 s in time and 4 s elapsed, time becomes 6 s, counted again from Resume.
        time -= DateTime.Now - startTime;
        paused = true;
    }

    public void Resume()
    {
        if (!paused)
        {
            return;
        }
        startTime = DateTime.Now;
        paused = false;
    }

    public void Stop()
    {
        NGUITools.Destroy(this);
    }

    private void Update()
    {
        if (paused)
        {
            return;
        }
        if (DateTime.Now - startTime >= time)
        {
            // The handler receives the host GameObject as sender and null event args.
            action?.Invoke(gameObject, null);
            NGUITools.Destroy(this);
        }
    }

    public static ExecuteOnTime AddDelayedActionToObject(GameObject obj, TimeSpan time, EventHandler action)
    {
        ExecuteOnTime executeOnTime = obj.AddComponent<ExecuteOnTime>();
        executeOnTime.time = time;
        executeOnTime.action += action;
        executeOnTime.Reset();
        return executeOnTime;
    }
}
