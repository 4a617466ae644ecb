/*
 * Starts the Rotation animation looping at normal speed when the object starts.
 */
using System;
using UnityEngine;

public class CWatermillMove : MonoBehaviour
{
    Animation _animation;

    // Use this for initialization
    void Start()
    {
        _animation = transform.GetComponent<Animation>();
        _playAnimation("Rotation", 1.0f, true);
    }

    /// <summary>
    /// Cross-fades to the clip over 0.2 seconds, then sets its speed and start time; the wrap mode
    /// changes only when loop is requested.
    /// </summary>
    private void _playAnimation(String anim, float speed = 1.0f, bool loop = false, float fAnimationTime = 0)
    {
        
        if (loop)
        {
            _animation[anim].wrapMode = WrapMode.Loop;
        }
        _animation.CrossFade(anim, 0.2f);

        _animation[anim].speed = speed;
        _animation[anim].time = fAnimationTime;
        
    }
}
