using System.Collections;
using UnityEngine;

public static class Timer
{
    public delegate void Task();

    /// <summary>
    /// Runs the task after delay seconds, as a coroutine of the behaviour.
    /// </summary>
    public static void Schedule(MonoBehaviour behaviour, float delay, Task task)
    {
        behaviour.StartCoroutine(Run(delay, task));
    }

    static IEnumerator Run(float delay, Task task)
    {
        yield return new WaitForSeconds(delay);
        task();
    }
}
