/*
 * Renders one quad whose corners sample a sprite rectangle through uv and a mask rectangle through
 * uv2, both taken from atlas entries found by name. Property setters store the new value and raise
 * only the update flags that the change affects, plus the shared dirty flag. Update calls Apply
 * while dirty. Apply caches the components, looks entries up again only when a name has changed,
 * rebuilds just the flagged vertex, uv, normal, triangle and color arrays, pushes them to a mesh
 * it owns and assigns the sprite atlas material. Quad size comes from the sprite entry unless Size
 * is Fixed.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;


/// <summary>
/// ExecuteInEditMode makes Update, and so Apply, run in the editor as well as in play mode.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public sealed class EB_AtlasDualSprite : MonoBehaviour
{
	[Header("Sprite")]
	[SerializeField] private EB_Atlas _spriteAtlas;
	[SerializeField] private string _spriteName;

	[Header("Mask")]
	[SerializeField] private EB_Atlas _maskAtlas;
	[SerializeField] private string _maskName;

	[SerializeField] private FlipEnum _flip;
	[SerializeField] private RotateEnum _rotate = RotateEnum.Clock_0;

	[SerializeField] private Color _color = Color.white;
	[SerializeField] private bool _visible = true;

	[Header("Position")]
	[SerializeField] private AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.Center;
	[SerializeField] private AlignVerticalEnum _alignVertical = AlignVerticalEnum.Middle;
	/// <summary>
	/// Offset added to every corner after alignment, in the same units as the sprite size.
	/// </summary>
	[SerializeField] private Vector2 _pivot = new Vector2(0f, 0f);

	[Header("Size")]
	[SerializeField] private SizeEnum _Size;
	[SerializeField] public float _FixedWidth;
	[SerializeField] public float _FixedHeight;

	/// <summary>
	/// Names used for the last atlas lookup; Apply repeats GetByName only when the current name
	/// differs from these.
	/// </summary>
	[NonSerialized] private string _lastSpriteName;
	[NonSerialized] private string _lastMaskName;
	[NonSerialized] private EB_AtlasNode _node;
	[NonSerialized] private EB_AtlasNode _mask;
	[NonSerialized] private Mesh _mesh;
	[NonSerialized] private MeshFilter _mf;
	[NonSerialized] private MeshRenderer _mr;
	/// <summary>
	/// Per-part rebuild flags: Apply recomputes and uploads only the arrays whose flag is set,
	/// while _dirty decides whether Apply runs at all.
	/// </summary>
	[NonSerialized] private bool _updateVertexes = false;
	[NonSerialized] private bool _updateUvs = false;
	[NonSerialized] private bool _updateColor = false;
	[NonSerialized] private bool _updateNormals = false;
	[NonSerialized] private bool _updateTriangles = false;
	/// <summary>
	/// Four copies of +Z, one per corner; they never change, so they are uploaded only when their
	/// flag is set.
	/// </summary>
	[NonSerialized] private Vector3[] _normals = new Vector3[4] { new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 1f) };
	/// <summary>
	/// Two triangles over the corner order top-left 0, top-right 1, bottom-right 2, bottom-left 3.
	/// </summary>
	[NonSerialized] private int[] _triangles = new int[6] { 0, 1, 2, 2, 3, 0 };
	[NonSerialized] private Vector3[] _vertices = new Vector3[4];
	[NonSerialized] private Vector2[] _uv = new Vector2[4];
	/// <summary>
	/// Second UV channel carrying the mask rectangle for each corner.
	/// </summary>
	[NonSerialized] private Vector2[] _uv2 = new Vector2[4];
	[NonSerialized] private Color[] _colors = new Color[4];
	[NonSerialized] private bool _dirty = true;
	[NonSerialized] private bool _Enabled;
	[NonSerialized] private float _InnerWidth;
	[NonSerialized] private float _InnerHeight;
	[NonSerialized] private int _Index;
	[NonSerialized] private GameObject _Object;
	[NonSerialized] private bool _ObjectLoaded;
	/// <summary>
	/// Mirrors _color.a; the Alpha and Color setters keep the two in step.
	/// </summary>
	[NonSerialized] private float _Alpha = 1f;


	/// <summary>
	/// Marks every part for rebuild so the next Update regenerates the whole mesh after each
	/// enable.
	/// </summary>
	private void OnEnable()
	{
		_dirty = true;
		_updateColor = true;
		_updateNormals = true;
		_updateTriangles = true;
		_updateVertexes = true;
		_updateUvs = true;
	}


	private void Start()
	{
		_dirty = true;
		_updateColor = true;
		_updateNormals = true;
		_updateTriangles = true;
		_updateVertexes = true;
		_updateUvs = true;
	}


	private void Update()
	{
		if (!_dirty)
		{
			return;
		}

		Apply();
	}


	/// <summary>
	/// Size of the current sprite entry as of the last Apply or CheckSize; zero when the entry is
	/// missing.
	/// </summary>
	public float InnerWidth { get { return _InnerWidth; } }


	public float InnerHeight { get { return _InnerHeight; } }


	public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }


	public int Index { get { return _Index; } set { _Index = value; } }


	/// <summary>
	/// Setting true marks every part; setting false also clears all pending part flags, so earlier
	/// changes are not uploaded until a setter raises them again.
	/// </summary>
	public bool Dirty
	{
		get
		{
			return _dirty;
		}
		set
		{
			if (value == _dirty)
			{
				return;
			}

			_dirty = value;
			_updateColor = value;
			_updateNormals = value;
			_updateTriangles = value;
			_updateVertexes = value;
			_updateUvs = value;
		}
	}


	public string SpriteName
	{
		get
		{
			return _spriteName;
		}
		// A new name changes both the rectangle and the entry size, so uv and vertex flags are
		// raised; the lookup itself waits for Apply.
		set
		{
			if (value == _spriteName)
			{
				return;
			}

			_spriteName = value;
			_dirty = true;
			_updateUvs = true;
			_updateVertexes = true;
		}
	}


	public string MaskName
	{
		get
		{
			return _maskName;
		}
		set
		{
			if (value == _maskName)
			{
				return;
			}

			_maskName = value;
			_dirty = true;
			_updateUvs = true;
			_updateVertexes = true;
		}
	}


	public EB_Atlas SpriteAtlas
	{
		get
		{
			return _spriteAtlas;
		}
		set
		{
			if (value == _spriteAtlas)
			{
				return;
			}

			_spriteAtlas = value;
			_dirty = true;
			_updateUvs = true;
			_updateVertexes = true;
		}
	}


	public EB_Atlas MaskAtlas
	{
		get
		{
			return _maskAtlas;
		}
		set
		{
			if (value == _maskAtlas)
			{
				return;
			}

			_maskAtlas = value;
			_dirty = true;
			_updateUvs = true;
			_updateVertexes = true;
		}
	}


	public float FixedWidth
	{
		get
		{
			return _FixedWidth;
		}
		set
		{
			if (value == _FixedWidth)
			{
				return;
			}

			_FixedWidth = value;
			_dirty = true;
			_updateVertexes = true;
		}
	}


	public float FixedHeight
	{
		get
		{
			return _FixedHeight;
		}
		set
		{
			if (value == _FixedHeight)
			{
				return;
			}

			_FixedHeight = value;
			_dirty = true;
			_updateVertexes = true;
		}
	}


	public FlipEnum Flip
	{
		get
		{
			return _flip;
		}
		// Flipping only changes which texture edges map to which corners, so vertices are left
		// alone.
		set
		{
			if (value == _flip)
			{
				return;
			}

			_flip = value;
			_dirty = true;
			_updateUvs = true;
		}
	}


	public RotateEnum Rotate
	{
		get
		{
			return _rotate;
		}
		set
		{
			if (value == _rotate)
			{
				return;
			}

			_rotate = value;
			_dirty = true;
			_updateUvs = true;
		}
	}


	public SizeEnum Size
	{
		get
		{
			return _Size;
		}
		// Switching between entry size and fixed size moves the corners; the uv flag is raised as
		// well.
		set
		{
			if (value == _Size)
			{
				return;
			}

			_Size = value;
			_dirty = true;
			_updateUvs = true;
			_updateVertexes = true;
		}
	}


	public AlignHorizontalEnum AlignHorizontal
	{
		get
		{
			return _alignHorizontal;
		}
		set
		{
			if (value == _alignHorizontal)
			{
				return;
			}

			_alignHorizontal = value;
			_dirty = true;
			_updateVertexes = true;
		}
	}


	public AlignVerticalEnum AlignVertical
	{
		get
		{
			return _alignVertical;
		}
		set
		{
			if (value == _alignVertical)
			{
				return;
			}

			_alignVertical = value;
			_dirty = true;
			_updateVertexes = true;
		}
	}


	public float Alpha
	{
		get
		{
			return _Alpha;
		}
		// Writes straight into the color's alpha so the next color upload carries it.
		set
		{
			if (_Alpha == value)
			{
				return;
			}

			_Alpha = value;
			_color.a = value;
			_dirty = true;
			_updateColor = true;
		}
	}


	public Color Color
	{
		get
		{
			return _color;
		}
		// _Alpha is taken from the new color before storing it, keeping the Alpha getter
		// consistent.
		set
		{
			if (value == _color)
			{
				return;
			}

			_Alpha = value.a;
			_color = value;
			_dirty = true;
			_updateColor = true;
		}
	}


	public Vector2 Pivot
	{
		get
		{
			return _pivot;
		}
		set
		{
			if (value == _pivot)
			{
				return;
			}

			_pivot = value;
			_dirty = true;
			_updateVertexes = true;
		}
	}


	public bool Visible
	{
		get
		{
			return _visible;
		}
		// Toggles the GameObject at once instead of waiting for Apply, since Unity does not call
		// Update on an inactive object.
		set
		{
			if (value == _visible)
			{
				return;
			}

			_visible = value;
			_dirty = true;
			InitComponents();
			if (_visible == _Object.activeSelf)
			{
				return;
			}

			_Object.SetActive(_visible);
		}
	}


	/// <summary>
	/// Adds or resizes a trigger box matching the quad size; InnerWidth and InnerHeight are current
	/// only after Apply or CheckSize, so before that the box is zero sized in entry-size mode.
	/// </summary>
	public void MakeCollider()
	{
		InitComponents();
		BoxCollider box = _Object.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = _Object.AddComponent<BoxCollider>();
		}
		if (_Size == SizeEnum.Fixed)
		{
			box.size = new Vector3(_FixedWidth, _FixedHeight, 1f);
		}
		else
		{
			box.size = new Vector3(_InnerWidth, _InnerHeight, 1f);
		}
		box.isTrigger = true;
	}


	/// <summary>
	/// Runs a pending Apply first so the entry size is fresh, then copies it into the fixed
	/// dimensions; Size is unchanged, so the result shows only when Size is Fixed.
	/// </summary>
	public void Fit()
	{
		if (_dirty)
		{
			Apply();
		}

		_FixedWidth = _InnerWidth;
		_FixedHeight = _InnerHeight;
		_dirty = true;
		_updateVertexes = true;
	}


	/// <summary>
	/// Runs once per instance, guarded by _ObjectLoaded; probe and shadow settings are applied only
	/// when the renderer is first fetched here.
	/// </summary>
	private void InitComponents()
	{
		if (_ObjectLoaded)
		{
			return;
		}

		_ObjectLoaded = true;

		_Object = gameObject;

		if (ReferenceEquals(_mf, null))
		{
			_mf = _Object.GetComponent<MeshFilter>();
			if (ReferenceEquals(_mf, null))
			{
				_mf = _Object.AddComponent<MeshFilter>();
			}
		}

		if (ReferenceEquals(_mr, null))
		{
			_mr = _Object.GetComponent<MeshRenderer>();
			if (ReferenceEquals(_mr, null))
			{
				_mr = _Object.AddComponent<MeshRenderer>();
			}

			_mr.useLightProbes = false;
			_mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			_mr.receiveShadows = false;
			_mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
	}


	/// <summary>
	/// Refreshes the entry and its size without touching the mesh; recording _lastSpriteName lets
	/// the next Apply skip the same lookup. With no sprite atlas it returns and keeps the previous
	/// size.
	/// </summary>
	public void CheckSize()
	{
		if (_spriteAtlas == null)
		{
			return;
		}

		_node = _spriteAtlas.GetByName(_spriteName);
		_lastSpriteName = _spriteName;

		if (_node == null)
		{
			_InnerWidth = 0f;
			_InnerHeight = 0f;

			return;
		}

		_InnerWidth = _node.size.width;
		_InnerHeight = _node.size.height;
	}


	public void Apply()
	{
		InitComponents();

		// Active state is synced before any early return, so visibility follows _visible even when
		// atlases or textures are missing.
		if (_visible != _Object.activeSelf)
		{
			_Object.SetActive(_visible);
		}

		// Both atlases, the sprite material and its texture must exist; otherwise Apply stops with
		// _dirty still true and is tried again next frame.
		if (ReferenceEquals(_spriteAtlas, null))
		{
			return;
		}

		if (ReferenceEquals(_maskAtlas, null))
		{
			return;
		}

		Material material = _spriteAtlas.material;
		if (ReferenceEquals(material, null))
		{
			return;
		}

		Texture texture = _spriteAtlas.SharedTexture;
		if (ReferenceEquals(texture, null))
		{
			return;
		}

		// The mesh is created once and handed to the filter as its shared mesh; a new mesh needs
		// every array uploaded.
		if (ReferenceEquals(_mesh, null))
		{
			_mesh = new Mesh();
			_updateColor = true;
			_updateTriangles = true;
			_updateNormals = true;
			_updateVertexes = true;
			_updateUvs = true;
			_mf.sharedMesh = _mesh;
		}

		if (_spriteName != _lastSpriteName)
		{
			_node = _spriteAtlas.GetByName(_spriteName);
			_lastSpriteName = _spriteName;
		}

		if (_maskName != _lastMaskName)
		{
			_mask = _maskAtlas.GetByName(_maskName);
			_lastMaskName = _maskName;
		}

		if (_node == null)
		{
			_InnerWidth = 0f;
			_InnerHeight = 0f;
		}
		else
		{
			_InnerWidth = _node.size.width;
			_InnerHeight = _node.size.height;
		}

		// Without both entries the mesh is emptied so nothing stale is drawn, and _dirty stays
		// set.
		if (_node == null || _mask == null)
		{
			_mesh.Clear();

			return;
		}

		float xStart;
		float xEnd;
		float yStart;
		float yEnd;

		// Example for Center with width 100 and pivot x 10: xStart is -40 and xEnd 60. Left puts
		// the quad wholly left of the pivot and any other value wholly right; Top puts it above
		// the pivot and any value other than Middle or Top below.
		if (_updateVertexes)
		{
			float w2;
			float h2;
			float wt;
			float ht;

			if (_Size == SizeEnum.Fixed)
			{
				wt = _FixedWidth;
				ht = _FixedHeight;
			}
			else
			{
				wt = _InnerWidth;
				ht = _InnerHeight;
			}

			if (_alignHorizontal == AlignHorizontalEnum.Center)
			{
				w2 = wt * 0.5f;
				xStart = -w2 + _pivot.x;
				xEnd = w2 + _pivot.x;
			}
			else if (_alignHorizontal == AlignHorizontalEnum.Left)
			{
				xStart = -wt + _pivot.x;
				xEnd = 0f + _pivot.x;
			}
			else
			{
				xStart = 0f + _pivot.x;
				xEnd = wt + _pivot.x;
			}

			if (_alignVertical == AlignVerticalEnum.Middle)
			{
				h2 = ht * 0.5f;
				yStart = -h2 + _pivot.y;
				yEnd = h2 + _pivot.y;
			}
			else if (_alignVertical == AlignVerticalEnum.Top)
			{
				yStart = 0f + _pivot.y;
				yEnd = ht + _pivot.y;
			}
			else
			{
				yStart = -ht + _pivot.y;
				yEnd = 0f + _pivot.y;
			}

			// Corner order must match _triangles and the uv arrays: 0 top-left, 1 top-right, 2
			// bottom-right, 3 bottom-left.
			_vertices[0].x = xStart;
			_vertices[0].y = yEnd;

			_vertices[1].x = xEnd;
			_vertices[1].y = yEnd;

			_vertices[2].x = xEnd;
			_vertices[2].y = yStart;

			_vertices[3].x = xStart;
			_vertices[3].y = yStart;
		}

		if (_updateUvs)
		{
			float uStart;
			float vStart;
			float uEnd;
			float vEnd;

			// Flips swap start and end of the sprite rectangle: Horizontal swaps left and right,
			// Vertical swaps top and bottom, any other value swaps both.
			if (_flip == FlipEnum.None)
			{
				uStart = _node.rect.left;
				vStart = _node.rect.top;
				uEnd = _node.rect.right;
				vEnd = _node.rect.bottom;
			}
			else if (_flip == FlipEnum.Horizontal)
			{
				uStart = _node.rect.right;
				vStart = _node.rect.top;
				uEnd = _node.rect.left;
				vEnd = _node.rect.bottom;
			}
			else if (_flip == FlipEnum.Vertical)
			{
				uStart = _node.rect.left;
				vStart = _node.rect.bottom;
				uEnd = _node.rect.right;
				vEnd = _node.rect.top;
			}
			else
			{
				uStart = _node.rect.right;
				vStart = _node.rect.bottom;
				uEnd = _node.rect.left;
				vEnd = _node.rect.top;
			}

			// The mask rectangle is never flipped; only rotation applies to it.
			float spriteMaskNormalUStart = _mask.rect.left;
			float spriteMaskNormalUEnd = _mask.rect.right;
			float spriteMaskNormalVStart = _mask.rect.top;
			float spriteMaskNormalVEnd = _mask.rect.bottom;

			// Clock_0 puts (uStart, vEnd) on corner 0; each further quarter turn moves the same
			// four rectangle corners one vertex along 0, 1, 2, 3, applied identically to sprite
			// and mask.
			if (_rotate == RotateEnum.Clock_0)
			{
				_uv[0].x = uStart;
				_uv[0].y = vEnd;

				_uv[1].x = uEnd;
				_uv[1].y = vEnd;

				_uv[2].x = uEnd;
				_uv[2].y = vStart;

				_uv[3].x = uStart;
				_uv[3].y = vStart;

				_uv2[0].x = spriteMaskNormalUStart;
				_uv2[0].y = spriteMaskNormalVEnd;

				_uv2[1].x = spriteMaskNormalUEnd;
				_uv2[1].y = spriteMaskNormalVEnd;

				_uv2[2].x = spriteMaskNormalUEnd;
				_uv2[2].y = spriteMaskNormalVStart;

				_uv2[3].x = spriteMaskNormalUStart;
				_uv2[3].y = spriteMaskNormalVStart;
			}
			else if (_rotate == RotateEnum.Clock_90)
			{
				_uv[0].x = uStart;
				_uv[0].y = vStart;

				_uv[1].x = uStart;
				_uv[1].y = vEnd;

				_uv[2].x = uEnd;
				_uv[2].y = vEnd;

				_uv[3].x = uEnd;
				_uv[3].y = vStart;

				_uv2[0].x = spriteMaskNormalUStart;
				_uv2[0].y = spriteMaskNormalVStart;

				_uv2[1].x = spriteMaskNormalUStart;
				_uv2[1].y = spriteMaskNormalVEnd;

				_uv2[2].x = spriteMaskNormalUEnd;
				_uv2[2].y = spriteMaskNormalVEnd;

				_uv2[3].x = spriteMaskNormalUEnd;
				_uv2[3].y = spriteMaskNormalVStart;
			}
			else if (_rotate == RotateEnum.Clock_180)
			{
				_uv[0].x = uEnd;
				_uv[0].y = vStart;

				_uv[1].x = uStart;
				_uv[1].y = vStart;

				_uv[2].x = uStart;
				_uv[2].y = vEnd;

				_uv[3].x = uEnd;
				_uv[3].y = vEnd;

				_uv2[0].x = spriteMaskNormalUEnd;
				_uv2[0].y = spriteMaskNormalVStart;

				_uv2[1].x = spriteMaskNormalUStart;
				_uv2[1].y = spriteMaskNormalVStart;

				_uv2[2].x = spriteMaskNormalUStart;
				_uv2[2].y = spriteMaskNormalVEnd;

				_uv2[3].x = spriteMaskNormalUEnd;
				_uv2[3].y = spriteMaskNormalVEnd;
			}
			else
			{
				_uv[0].x = uEnd;
				_uv[0].y = vEnd;

				_uv[1].x = uEnd;
				_uv[1].y = vStart;

				_uv[2].x = uStart;
				_uv[2].y = vStart;

				_uv[3].x = uStart;
				_uv[3].y = vEnd;

				_uv2[0].x = spriteMaskNormalUEnd;
				_uv2[0].y = spriteMaskNormalVEnd;

				_uv2[1].x = spriteMaskNormalUEnd;
				_uv2[1].y = spriteMaskNormalVStart;

				_uv2[2].x = spriteMaskNormalUStart;
				_uv2[2].y = spriteMaskNormalVStart;

				_uv2[3].x = spriteMaskNormalUStart;
				_uv2[3].y = spriteMaskNormalVEnd;
			}
		}

		// Each flagged array is assigned to the mesh after all arrays are filled.
		if (_updateVertexes)
		{
			_mesh.vertices = _vertices;
			_updateVertexes = false;
		}

		if (_updateNormals)
		{
			_mesh.normals = _normals;
			_updateNormals = false;
		}

		if (_updateUvs)
		{
			_mesh.uv = _uv;
			_mesh.uv2 = _uv2;
			_updateUvs = true;
		}

		if (_updateTriangles)
		{
			_mesh.triangles = _triangles;
			_updateTriangles = false;
		}

		if (_updateColor)
		{
			// Every corner gets the same color, so tint and alpha are uniform across the quad.
			_colors[0] = _color;
			_colors[1] = _color;
			_colors[2] = _color;
			_colors[3] = _color;
			_mesh.colors = _colors;
			_updateColor = false;
		}

		// Bounds follow the new vertices; the renderer takes the sprite atlas's material, while
		// the mask atlas supplies only uv2 coordinates.
		_mesh.RecalculateBounds();
		_mr.sharedMaterial = material;
		_dirty = false;
	}
}
