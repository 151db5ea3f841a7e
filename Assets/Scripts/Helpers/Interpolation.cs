/*
 * Holds one shared instance of each interpolator and exposes a lerp whose progress follows the
 * flip-flap curve.
 */
using Interpolators;

public static class Interpolation
{
    private static Interpolator _i0 = new LinearInterpolator();
    private static Interpolator _i1 = new AnticipateInterpolator();
    private static Interpolator _i2 = new OvershootInterpolator();
    private static Interpolator _i3 = new AnticipateOvershootInterpolator();
    private static Interpolator _i4 = new AccelerateInterpolator();
    private static Interpolator _i5 = new DecelerateInterpolator();
    private static Interpolator _i6 = new CycleInterpolator();
    private static Interpolator _i7 = new BounceInterpolator();
    private static Interpolator _i8 = new FlipFlapInterpolator();

    public static float LerpFlipFlap( float a, float b, float f )
    {
        // With one cycle the weight is |sin(πf)|, so a=0, b=10 gives 0 at f=0, 10 at f=0.5 and 0
        // again at f=1.
        return( a + ( b - a ) * _i8.Interpolate( f ) );
    }

}
