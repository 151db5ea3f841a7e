/*
 * Holds a polygon as an ordered list of 2D points and turns it into a flat triangle list, three
 * points per triangle, returned as another Polygon. Triangulate handles three and four points
 * directly and clips ears from larger shapes. For ear clipping it uses Area to fix the winding,
 * Snip to test each candidate corner and InsideTriangle to check that no remaining vertex lies
 * inside the corner's triangle. Add stores a fresh Point copy, so the output shares no Point
 * objects with the input.
 */
using UnityEngine;

namespace UnityEngine.Triangulation
{
  public sealed class Point
  {
    public float x;
    public float y;
  }

  public sealed class Polygon
  {
    public Polygon()
    {
      _p = new ListOf<Point>();
    }

    public void Clear()
    {
      _p.Clear();
    }

    public Point Add(float pX, float pY)
    {
      Point p = new Point();
      p.x = pX;
      p.y = pY;
      _p.Add(p);
      return(p);
    }

    public Point Add(Point pP)
    {
      Point p = new Point();
      p.x = pP.x;
      p.y = pP.y;
      _p.Add(p);
      return(p);
    }

    public Polygon Triangulate()
    {
      Polygon pg = new Polygon();

      int n = this.Count;

      // Fewer than three points gives null rather than an empty polygon.
      if (n < 3)
        return(null);

      if (n == 3)
      {
        pg.Add(this.Points[0]);
        pg.Add(this.Points[1]);
        pg.Add(this.Points[2]);
        return(pg);
      }

      if (n == 4)
      {
        /* the diagonal 0-2 when it has 1 and 3 on either side, else 1-3 */
        Point a = this.Points[0], c = this.Points[2];
        // Each factor is the cross product of the 0→2 diagonal with a vector to point 1 or point
        // 3. A negative product means opposite signs, giving d = 0 and triangles 0-1-2 and 2-3-0.
        // Otherwise d = 1 gives 1-2-3 and 3-0-1.
        int d = ((c.x - a.x) * (this.Points[1].y - a.y) - (c.y - a.y) * (this.Points[1].x - a.x))
              * ((c.x - a.x) * (this.Points[3].y - a.y) - (c.y - a.y) * (this.Points[3].x - a.x)) < 0.0f ? 0 : 1;
        pg.Add(this.Points[d]);
        pg.Add(this.Points[d + 1]);
        pg.Add(this.Points[d + 2]);
        pg.Add(this.Points[d + 2]);
        pg.Add(this.Points[(d + 3) % 4]);
        pg.Add(this.Points[d]);
        return(pg);
      }

      int[] q = new int[n];

      // A positive shoelace area means counter-clockwise order in y-up coordinates, so q lists the
      // vertices counter-clockwise either way, and Snip's corner test depends on that.
      if (Area > 0.0f)
      {
        for (int v = 0; v < n; v++)
          q[v] = v;
      }
      else
      {
        for (int v = 0; v < n; v++)
          q[v] = (n - 1) - v;
      }

      /* remove nv-2 Vertices, creating 1 triangle every time */
      int m;
      int t = 2 * n;
      int s = 0;

      // v starts at n − 1, so the first corner tested is q[0], with neighbours q[n−1] and q[1].
      // When no ear is cut, the next pass moves one vertex forward.
      for (int v = n - 1; n > 2;)
	  {
        /* if we loop, it is probably a non-simple polygon */
        if (0 >= (--t))
          return(pg);

        /* three consecutive vertices in current polygon, <u,v,w> */
        int u = v;
        if (n <= u)
          u = 0;					/* u */

        v = u + 1;
        if (n <= v)
          v = 0;					/* v */

        int w = v + 1;
        if (n <= w)
          w = 0;	   				/* w */

        if (Snip(u, v, w, n, q))
        {
          pg.Add(this.Points[q[u]]);
          pg.Add(this.Points[q[v]]);
          pg.Add(this.Points[q[w]]);

          s++;

          /* remove v from remaining polygon */
          for (m = v, m++; m < n; m++)
            q[m-1] = q[m];

          n--;
          // Finding an ear resets the attempt budget to twice the remaining vertex count.
          t = 2 * n;
        }
      }

      return (pg);
    }

    private bool InsideTriangle(float pax, float pay,
                                float pbx, float pby,
                                float pcx, float pcy,
                                float ppx, float ppy)
    {
      float ax = pcx - pbx;  float ay = pcy - pby;
      float bx = pax - pcx;  float by = pay - pcy;
      float cx = pbx - pax;  float cy = pby - pay;
      float apx = ppx - pax; float apy = ppy - pay;
      float bpx = ppx - pbx; float bpy = ppy - pby;
      float cpx = ppx - pcx; float cpy = ppy - pcy;

      float aCROSSbp = ax * bpy - ay * bpx;
      float cCROSSap = cx * apy - cy * apx;
      float bCROSScp = bx * cpy - by * cpx;

      // When all three edge cross products are non-negative, p lies inside the counter-clockwise
      // triangle a, b, c or on one of its edges.
      return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }

    private bool Snip(int u, int v, int w, int n, int[] q)
    {
      Point ul = Points[q[u]];
      float ux = ul.x; float uy = ul.y;

      Point vl = Points[q[v]];
      float vx = vl.x; float vy = vl.y;

      Point wl = Points[q[w]];
      float wx = wl.x; float wy = wl.y;

      // Corners that turn clockwise or are nearly straight are rejected, because their cross
      // product falls below 1e-10.
      if (0.0000000001 > (((vx - ux) * (wy - uy)) - ((vy - uy) * (wx - ux))))
        return(false);

      for (int p = 0; p < n; p++)
      {
        if ((p == u) || (p == v) || (p == w))
          continue;

        Point pl = Points[q[p]];

        if (InsideTriangle(ux, uy, vx, vy, wx, wy, pl.x, pl.y))
          return false;
      }

      return (true);
    }

    public float Area
    {
      get
      {
        float r = 0.0f;
        int n = _p.Count;

        // Shoelace sum: for the unit square (0,0),(1,0),(1,1),(0,1) the terms add to 2, giving an
        // area of 1.
        for (int p = (n - 1), q = 0; q < n; p = q++)
        {
          Point pvals = _p[p]; float pvalx = pvals.x; float pvaly = pvals.y;
          Point qvals = _p[q]; float qvalx = qvals.x; float qvaly = qvals.y;

          r += pvalx * qvaly - qvalx * pvaly;
        }

        return (r * 0.5f);
      }
    }

    public Point this[int i]
    {
      get { return(_p[i]); }
    }

    public ListOf<Point> Points
    {
      // Returns the live list, so changes made through it affect this polygon.
      get { return(_p); }
    }

    public int Count
    {
      get { return(_p.Count); }
    }

    // Document variables
    private ListOf<Point>  _p;
  }
}
