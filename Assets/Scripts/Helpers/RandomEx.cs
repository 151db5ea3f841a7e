/*
 * Generates pseudo-random numbers with a subtractive generator. The constructor fills a 55-entry
 * state table from the seed and mixes it. Each draw subtracts two table entries a fixed distance
 * apart, stores the result back and returns it. The same seed reproduces the same sequence.
 */
using System;

public class RandomEx
{
  public RandomEx()
    :	this(Environment.TickCount)
  { }

  public RandomEx(int pSeed)
  {
    // Math.Abs(Int32.MinValue) overflows, so that seed is mapped to Int32.MaxValue instead.
    int subtraction = (pSeed == Int32.MinValue) ? Int32.MaxValue : Math.Abs(pSeed);
    int mj = MSEED - subtraction;
    _a = new int[56];
    _a[55] = mj;
    int mk = 1;
    for (int i = 1; i < 55; i++) 
    {
      int ii = (21 * i) % 55;
      _a[ii] = mk;
      mk = mj - mk;
      if (mk < 0) mk += MBIG;
      mj = _a[ii];
    }
    for (int k = 1; k < 5; k++) 
    {
      for (int i = 1; i < 56; i++) 
      {
        _a[i] -= _a[1 + (i + 30) % 55];
        if (_a[i] < 0) _a[i] += MBIG;
      }
    }
    this.inext = 0;
    // The two cursors start 21 apart, and IntegerSample advances both through indices 1 to 55,
    // skipping 0.
    this.inextp = 21;
    this._s = pSeed;
  }

  private int IntegerSample()
  {
    int retVal;

    int locINext = inext;
    int locINextp = inextp;

    if (++locINext >= 56) locINext = 1;
    if (++locINextp >= 56) locINextp = 1;

    retVal = _a[locINext] - _a[locINextp];

    if (retVal == MBIG) retVal--;
    // This keeps the value in the range 0 to MBIG − 1.
    if (retVal < 0) retVal += MBIG;

    _a[locINext] = retVal;

    inext = locINext;
    inextp = locINextp;

    return retVal;
  }

  private double Sample()
  {
    return (IntegerSample() * (1.0 / MBIG));
  }

  private double DoubleSample()
  {
    return (IntegerSample() * (4.6566128752458E-10));
  }

  public int	Next(int maxValue)
  {
    // The cast truncates toward zero, so a positive maxValue gives results from 0 to maxValue − 1.
    return (int) (Sample() * maxValue);
  }

  public bool NextBool
  {
    get { return (DoubleSample() >= 0.5) ? true : false;  }
  }

  public int NextRange(int pMin, int pMax)
  {
    return (int) (DoubleSample() * (pMax - pMin) + pMin);
  }

  public float NextRange(float pMin, float pMax)
  {
    return (float) (DoubleSample() * (pMax - pMin) + pMin);
  }

  // Document variables
  private const int		MBIG			= Int32.MaxValue;
  private const int		MSEED			= 161803398;
  private int		_s;
  private int[]	_a;
  private int		inext;
  private int		inextp;
}
