/*
 * Collects little-endian integers into a growing byte array and writes only the bytes used so far
 * to a file, in the layout ByteStreamReader.ReadInt expects.
 */
using System;
using System.IO;

public class ByteStreamWriter
{
  public ByteStreamWriter()
    :	this(0)
  { }

  public ByteStreamWriter(int pCapacity)
  {
    _d = new byte[pCapacity];
    _t = pCapacity;
    _p = 0;
  }

  private void EnsureCapacity(int v)
  {
    if ((_p + v) >= _t)
    {
      // Growth is at least 128 bytes, so from zero capacity the first WriteInt allocates 128.
      _t += (v > 128) ? v : 128;
      Array.Resize(ref _d, _t);
    }
  }

  public void WriteInt(int v)
  {
    this.EnsureCapacity(4);
    _d[_p]     = (byte)(v);
    _d[_p + 1] = (byte)(v >> 8);
    _d[_p + 2] = (byte)(v >> 16);
    _d[_p + 3] = (byte)(v >> 24);
    _p += 4;
  }

  public void SaveToFile(string pFileName)
  {
    using (FileStream fs = new FileStream(pFileName, FileMode.Create, FileAccess.Write, FileShare.Read))
    {
      fs.Write(_d,0,_p);
    }
  }

  // Document variables
  private byte[] _d;
  private int _t;
  private int _p;
}
