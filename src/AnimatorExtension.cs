/*
 * Extension methods that use an Animator float parameter as a countdown timer. The Subtract
 * methods lower it by the frame or the fixed-step delta, and the ResetTime overloads re-arm it
 * with a fixed value or a random one.
 */
using System;
using UnityEngine;

public static class AnimatorExtension {
    public static void SubtractTime(this Animator anim, int timeId)
    {
        float time = anim.GetFloat(timeId);
        time -= Time.deltaTime;
        anim.SetFloat(timeId, time);
    }

    public static void SubtractFixedTime(this Animator anim, int timeId)
    {
        float time = anim.GetFloat(timeId);
        // Meant for FixedUpdate callers, so the countdown moves once per physics step.
        time -= Time.fixedDeltaTime;
        anim.SetFloat(timeId, time);
    }


    public static void ResetTime(this Animator anim, int timeId, float minStateTime, float maxStateTime)
    {
        // The float overload of Random.Range can return either bound.
        float time = UnityEngine.Random.Range(minStateTime, maxStateTime);
         
        anim.SetFloat(timeId, time);
    }

    public static void ResetTime(this Animator anim, int timeId, float StateTime)
    {
        float time = StateTime;

        anim.SetFloat(timeId, time);
    }
}
