/*
 * Builds a grid of Slot clones from a prefab, in a square or staggered hex layout, fitted and
 * centred inside a RectTransform area. The mouse can drag a slot and drop it onto another to swap
 * their places. ReBuilt runs every Update. It recreates cells only when cols, rows or hexa change,
 * and rescales only when the area's size or position changes. Picking and the drop target both use
 * a 2D physics point overlap.
 */
using System;
using UnityEngine;

public class main : MonoBehaviour {
    [Range (1, 16)]
    public int cols;
    [Range (1, 16)]
    public int rows;
    public Slot pref;
    public Transform root;
    public Transform root2;
    public bool hexa;
    public RectTransform area;
    public Color[] colors = { Color.red, Color.green, Color.cyan, Color.blue, Color.yellow };
    private Vector3 _size;
    private Vector3 _ofs;
    private bool _hexa;
    private int _cols;
    private int _rows;
    private Slot _selected;
    private Vector3 _pos;
    private Vector2 _mp;



    /// <summary>
    /// Compares the inspector settings and area geometry with the values cached at the end of the
    /// previous run.
    /// </summary>
    private void ReBuilt () {
        Vector3 ofs = -area.localPosition;
        Vector3 size = area.sizeDelta;



        // check to re built squares
        bool changed = _cols != cols || _rows != rows || _hexa != hexa;

        // if nothing changed just exit
        if (!changed && size == _size && ofs == _ofs) {
            return;
        }



        // cell size
        BoxCollider2D box = pref.myBoxColl;
        // Cell spacing comes from the prefab's BoxCollider2D, so the layout matches the colliders
        // used for picking.
        float cellW = box.size.x;
        float cellH = box.size.y;
        // re built cells
        if (changed) {

            // clear Childran
            while (root.childCount > 0) {
                // DestroyImmediate removes each child at once so childCount drops; a deferred
                // Destroy would leave the count unchanged and the loop would not end.
                DestroyImmediate (root.GetChild (0).gameObject);
            }
            // Scale is reset so new cells are placed in unscaled units; the fitted scale is
            // applied after the layout.
            root.localScale = Vector3.one;

            // create Childran
            pref.gameObject.SetActive (true);
            // The prefab is active only while cloning, so the clones start active; it is hidden
            // again afterwards.
            for (int z = 0; z < rows; z++) {
                for (int i = 0; i < cols; i++) {
                    // Hex layout shifts odd rows by half a cell and packs rows at three-quarters
                    // height. With 1x1 cells, column 2 of row 1 sits at (2.5, 0.75).
                    float w = i * cellW + (hexa ? (z % 2) * cellW * 0.5f : 0);
                    float h = hexa ? z * cellH * 0.75f : z * cellH;
                    Slot g = Instantiate (pref);
                    g.spritBody.name = i + " x " + z;
                    g.spritBody.transform.parent = root;
                    g.spritBody.transform.localScale = Vector3.one;
                    g.spritBody.transform.localPosition = new Vector2 (w, h);
                    g.spritBody.color = colors[UnityEngine.Random.Range (0, colors.Length)];
                    // origine is the spot a slot returns to, or gives away, when a drag ends.
                    g.origine = g.transform.localPosition;
                    g.myRoot = root;

                }
            }
            pref.gameObject.SetActive (false);
        }


        // Overall grid extent. Hex adds half a cell width for the shifted rows and a quarter cell
        // height for the last row's overhang, so 4 columns by 3 rows of 1x1 cells give 4.5 by 2.5.
        float wx = hexa ? (cellW * (cols + 0.5f)) : (cols * cellW);
        float wy = hexa ? cellH * rows * 0.75f + cellH * 0.25f : rows * cellH;

        Vector2 wsize = area.sizeDelta;
        float wr = wsize.y;
        float sr = wsize.x / wsize.y;
        // xr reduces to area width over grid width, and yr to area height over grid height; the
        // smaller one wins so the whole grid fits. A 900x400 area and a 4.5x2.5 grid give 200 and
        // 160, so the scale is 160.
        float xr = wr * sr / wx;
        float yr = wr / wy;

        float zz = xr < yr ? xr : yr;
        root.localScale = new Vector3 (zz, zz, 1);
        // Cell centres run from 0 to wx minus cellW. Moving root back by half that span plus the
        // negated offset centres the grid on the area's local position.
        float xxx = (wx - cellW) * zz * 0.5f + ofs.x;
        float yyy = (wy - cellH) * zz * 0.5f + ofs.y;
        root.localPosition = new Vector3 (-xxx, -yyy, -1);

        // Cached so the next frame can tell whether anything changed.
        _cols = cols;
        _rows = rows;
        _hexa = hexa;
        _size = size;
        _ofs = ofs;
    }
    private void Update () {
        ReBuilt ();
        // On press, picks the slot under the cursor, remembers its position and lifts it to z -1.
        if (Input.GetMouseButtonDown (0)) {
            Vector2 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            _selected = GetIt (v);
            if (_selected != null) {
                Debug.Log (_selected.name);
                _selected.origine = _selected.transform.localPosition;
                Debug.Log (_selected.origine);
                _selected.transform.localPosition = new Vector3 (_selected.origine.x , _selected.origine.y , -1);
            }

            // _mp holds the last mouse world position, used to compute drag deltas.
            _mp = v;


        } else if (Input.GetMouseButton (0)) {
            if (_selected != null) {
                Vector2 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
                Vector3 vv = v - _mp;
                Vector3 rslc = root.lossyScale;
                // The world-space mouse delta is divided by root's lossy scale to move the slot in
                // root's local units.
                _selected.transform.localPosition = _selected.transform.localPosition + new Vector3 (vv.x / rslc.x, vv.y / rslc.y, 0);

                _mp = v;
            }


        } else if (Input.GetMouseButtonUp (0)) {

            if (_selected != null) {
                Vector2 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
                // The dragged slot is disabled during the lookup, so the overlap finds the slot
                // beneath it rather than itself.
                _selected.gameObject.SetActive (false);
                Slot other = GetIt (v);
                _selected.gameObject.SetActive (true);

                // A drop on another slot swaps them: that slot takes the dragged slot's origin,
                // and the dragged slot takes its position. Otherwise the dragged slot snaps back.
                if (other != null) {
                    Vector3 x = other.transform.localPosition;
                    other.transform.localPosition = _selected.origine;
                    _selected.transform.localPosition = x;
                } else {
                    _selected.transform.localPosition = _selected.origine;
                }
                _selected = null;
            }
        }
    }
    /// <summary>
    /// Returns the Slot on the collider at the point, or null when no collider is there.
    /// </summary>
    private Slot GetIt (Vector2 v) {
        Collider2D col = Physics2D.OverlapPoint (v);
        return col == null ? null : col.gameObject.GetComponent<Slot> ();
    }
}
