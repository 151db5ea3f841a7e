// This is construct is here because List<T> allocates lots of memory for itself and it messes garbage collector
public class ListOf<T> where T : class 	// Where it's help's use as a generic class
{
  public ListOf()
  {
    // The first growth allocates 32 slots and each later growth adds 4, e.g. 32, 36, 40.
    _bufferIni = 32;
    _bufferAdd = 4;
  }

  // Clears the ListOf and let it empty
  public void Clear()
  {
    // Resetting _total makes the next Add allocate a fresh 32-slot array. Until then the old items
    // stay referenced.
    _count = 0;
    _total = 0;
  }

  // Add a new item to the end of the buffer increasing it's size if needed
  public void Add(T pItem)
  {
    if (_count >= _total)
    {
      T[] a;

      if (_total == 0)
      {
        a = new T[_total + _bufferIni];

        // Copies nothing, because _total is 0 in this branch.
        for (int l = 0; l < _total; l++)
        {
          a[l] = _array[l];
        }

        _total += _bufferIni;
      }
      else
      {
        a = new T[_total + _bufferAdd];

        for (int l = 0; l < _total; l++)
        {
          a[l] = _array[l];
        }

        _total += _bufferAdd;
      }

      _array = a;
    }

    _array[_count] = pItem;
    _count++;
  }

  public int Count { get { return _count; } }

  /// <summary>
  /// An out-of-range index returns null instead of throwing, just like a stored null.
  /// </summary>
  public T this[int i]  { get { return ((i >= 0) && (i < _count)) ? _array[i] : null; } }

  // Document variables
  private T[] _array;
  private int _bufferIni;
  private int _bufferAdd;
  private int _total;
  private int _count;
}
