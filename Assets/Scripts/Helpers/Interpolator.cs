/*
 * Defines easing curves that map an input fraction, normally 0 to 1, to an output fraction. Each
 * subclass overrides Interpolate and exposes public fields that shape its curve. Several curves
 * leave the 0 to 1 range part-way through to produce anticipation, overshoot or bounce.
 */
using UnityEngine;

namespace Interpolators
{
    public abstract class Interpolator
    {
        public virtual float Interpolate(float input)
        {
            return 0;
        }
    }

    public class LinearInterpolator : Interpolator
    {
        public override float Interpolate(float input)
        {
            return input;
        }
    }

    public class AnticipateInterpolator : Interpolator
    {
        public float tension = 2;

        public override float Interpolate(float input)
        {
            // With tension 2, input 0.5 gives 0.25 × (1.5 − 2) = −0.125, a dip below zero before
            // the curve reaches 1 at input 1.
            return input * input * ((tension + 1) * input - tension);
        }
    }

    public class AnticipateOvershootInterpolator : Interpolator
    {
        public float tension = 3;

        static float a(float t, float s)
        {
            return t * t * ((s + 1) * t - s);
        }

        static float o(float t, float s)
        {
            return t * t * ((s + 1) * t + s);
        }

        public override float Interpolate(float input)
        {
            // Each half is a scaled anticipate or overshoot curve. The first half ends at 0.5 ×
            // a(1, 3) = 0.5, and at input 0.5 the second branch gives 0.5 × (−1 + 2) = 0.5, so the
            // halves meet.
            if (input < 0.5f)
                return 0.5f * a(input * 2.0f, tension);
            else
                return 0.5f * (o(input * 2.0f - 2.0f, tension) + 2.0f);
        }
    }

    public class BounceInterpolator : Interpolator
    {
        public float amplitude = 1.0f;
        public float mass = 0.09f;
        public float stiffness = 12.0f;
        public float phase = 0;
        public bool bounce = false;

        public override float Interpolate(float input)
        {
            // −cos(x + π) equals cos(x), so at input 0 with zero phase f equals amplitude and the
            // result is 0. The (1 − input) factor damps the swing so the result settles at 1 when
            // input is 1. With bounce set, |f| keeps the result at or below 1.
            float f = -Mathf.Cos(Mathf.Sqrt(stiffness / mass) * input + phase + Mathf.PI) * (1.0f - input) * amplitude;
            return bounce ? 1 - Mathf.Abs(f) : 1 - f;
        }
    }

    public class CycleInterpolator : Interpolator
    {
        public float cycles = 2.0f;

        public override float Interpolate(float input)
        {
            // Two cycles sweep the sine through 2π, which gives two humps that each return to 0.
            return Mathf.Abs(Mathf.Sin(cycles * Mathf.PI * input));
        }
    }

    public class DecelerateInterpolator : Interpolator
    {
        public float factor = 1;

        public override float Interpolate(float input)
        {
            if (factor == 1) /* Optimization for speed. */

                return 1.0f - (1.0f - input) * (1.0f - input);
            else
                return 1.0f - Mathf.Pow((1.0f - input), 2.0f * factor);
        }
    }

    public class FlipFlapInterpolator : Interpolator
    {
        public float cycles = 1.0f;

        public override float Interpolate(float input)
        {
            return Mathf.Abs(Mathf.Sin(cycles * Mathf.PI * input));
        }
    }

    public class OvershootInterpolator : Interpolator
    {
        public float tension = 2;

        public override float Interpolate(float input)
        {
            // Shifting to input − 1 makes input 0 give 0 and input 1 give 1, while tension pushes
            // the middle above 1; for example, input 0.8 gives about 1.056.
            input--;
            return input * input * ((tension + 1) * input + tension) + 1;
        }
    }

    public class AccelerateInterpolator : Interpolator
    {
        public float factor = 1;

        public override float Interpolate(float input)
        {
            if (factor == 1) /* Optimization for speed. */
                return input * input;
            else
                return Mathf.Pow(input, 2.0f * factor);
        }
    }
}
