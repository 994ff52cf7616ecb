/*
 * Base component for timed tweens. After an optional delay, each frame it advances time and turns
 * time over duration into progress clamped to 0..1. It eases that progress and passes it to
 * onProgress, which subclasses override. At progress 1 it fires onComplete once and removes only
 * this component; completeDestroy removes the whole GameObject.
 */
using UnityEngine;

public class DTween : MonoBehaviour
{
    public event Complete onComplete;
    protected float time;
    public float delay = 0;
    public float duration = 1;
    public Easing easing = Easing.EASEOUTBACK;

    public delegate void Complete();

    public enum Easing
    {
        LINEAR,
        EASEOUTBACK,
        EASEINBACK,
        EASEOUTSINE
    }

    void Start()
    {

    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        // Overshoot past zero is carried into time (less the frame's time added below), so a 0.3
        // delay with a 0.5 frame starts the tween 0.2 seconds in.
        if (delay < 0)
        {
            time += -delay - Time.deltaTime;
            delay = 0;
        }

        if (delay != 0) return;

        time += Time.deltaTime;

        // With duration 0 and a non-zero frame time the ratio is infinite and clamps to 1, so the
        // tween finishes on its first active frame.
        float p = time / duration;
        p = Mathf.Clamp(p, 0, 1);

        if (easing == Easing.EASEOUTBACK)
        {
            // Overshoots before settling: at p = 0.5 it gives about 1.088, and it reaches exactly
            // 1 at p = 1.
            this.onProgress(easeOutBack(0, 1, p));
        }
        else if (easing == Easing.EASEINBACK)
        {
            // Dips below zero first: at p = 0.5 it gives about -0.088, and it reaches 1 at p = 1.
            this.onProgress(easeInBack(0, 1, p));
        }
        else if (easing == Easing.EASEOUTSINE)
        {
            // With start 0 and end 1 this gives sin(p * pi / 2), about 0.707 at p = 0.5.
            this.onProgress(easeOutSine(0, 1, p));
        }
        else
        {
            this.onProgress(p);
        }

        if (p >= 1)
        {
            if (this.onComplete != null) this.onComplete();
            this.onComplete = null;
            Destroy(this);
        }
    }

    public virtual void completeDestroy()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        this.onComplete = null;
    }

    protected virtual void onProgress(float progress)
    {
        
    }

    float easeOutSine(float start, float end, float value)
    {
        return (start - end) * Mathf.Sin(value / (start - end) * (Mathf.PI / 2));
    }


    float easeInBack(float start, float end, float value)
    {
        return easeOutBack(end, start, end - (value - start));
    }

    float easeOutBack(float start, float end, float value)
    {
        var s = 1.70158f;
        end -= start;
        value = (value) / 1 - 1;
        return end * ((value) * value * ((s + 1) * value + s) + 1) + start;
    }

}
