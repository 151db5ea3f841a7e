/*
 * Draws a textured shape filling the lower part of a width by height box, with a jagged top edge
 * made of random crack points. Setters mark the component dirty and Update calls Apply once per
 * change. Apply syncs active state, ensures filter, renderer and mesh, puts the texture on a
 * material created in Start, then builds a polygon, triangulates it and writes one vertex per
 * triangle corner with UVs spanning the full box.
 */
using Triangulation = UnityEngine.Triangulation;

using UnityEngine;


[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class MonsterCrackedBg : MonoBehaviour
{
	[Header("Sprite")]
	[SerializeField] protected Texture2D _texture;
	[SerializeField] protected FlipEnum _flip = FlipEnum.None;

	[Header("Shape")]
	[Range(0, 1000)]
	[SerializeField] protected int _seed = 0;

	protected Material _material;

	protected float _vsx;
	protected float _vex;
	protected float _vsy;
	protected float _vey;

	[SerializeField] protected Color _color = Color.white;

	[SerializeField] protected float _width = 1.0f;
	[SerializeField] protected float _height = 1.0f;

	[Header("Position")]
	[SerializeField] protected AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.Center;
	[SerializeField] protected AlignVerticalEnum _alignVertical = AlignVerticalEnum.Middle;

	[SerializeField] protected bool _visible = true;

	/// <summary>
	/// _minCracks and _maxCracks bound the NextRange call that picks how many crack points lie
	/// along the top edge.
	/// </summary>
	[Range(0, 20)]
	[SerializeField] protected int _minCracks = 5;

	[Range(0, 20)]
	[SerializeField] protected int _maxCracks = 10;

	/// <summary>
	/// This minus the fill, clamped, sets how high cracks may rise as a fraction of height.
	/// </summary>
	[Range(0, 1)]
	[SerializeField] protected float _amplitude = 0.5f;

	/// <summary>
	/// Fraction of the box height kept as solid shape below the cracks.
	/// </summary>
	[Range(0, 1)]
	[SerializeField] protected float _filling = 0.1f;

	/// <summary>
	/// Reused across Apply calls and cleared before each build.
	/// </summary>
	protected Triangulation.Polygon _poly = new Triangulation.Polygon();
	protected RandomEx _random = new RandomEx();
	protected bool _dirty = true;


	public virtual void Start()
	{
		_material = Materials.MakeColoredVertex();
	}


	public virtual void Awake()
	{
		_dirty = true;
	}


	/// <summary>
	/// _dirty is cleared before Apply, so a change made during Apply still schedules another pass.
	/// </summary>
	public virtual void Update()
	{
		if (_dirty)
		{
			_dirty = false;
			Apply();
		}
	}


	public Texture2D Texture
	{
		get
		{
			return _texture;
		}
		set
		{
			if (value != _texture)
			{
				_texture = value;
				_dirty = true;
			}
		}
	}


	public bool Dirty
	{
		get
		{
			return _dirty;
		}
		set
		{
			_dirty = value;
		}
	}


	public FlipEnum Flip
	{
		get
		{
			return _flip;
		}
		set
		{
			if (value != _flip)
			{
				_flip = value;
				_dirty = true;
			}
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
			if (value != _alignHorizontal)
			{
				_alignHorizontal = value;
				_dirty = true;
			}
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
			if (value != _alignVertical)
			{
				_alignVertical = value;
				_dirty = true;
			}
		}
	}


	public float InnerWidth
	{
		get
		{
			return _width;
		}
		set
		{
			if (value != _width)
			{
				_width = value;
				_dirty = true;
			}
		}
	}


	public float InnerHeight
	{
		get
		{
			return _height;
		}
		set
		{
			if (value != _height)
			{
				_height = value;
				_dirty = true;
			}
		}
	}


	public Color Color
	{
		get
		{
			return _color;
		}
		set
		{
			if (value != _color)
			{
				_color = value;
				_dirty = true;
			}
		}
	}


	public bool Visible
	{
		get
		{
			return _visible;
		}
		set
		{
			if (value != _visible)
			{
				_visible = value;
				_dirty = true;
			}
		}
	}


	/// <summary>
	/// Sizes the box to the texture's pixel dimensions and rebuilds at once instead of waiting for
	/// Update.
	/// </summary>
	public void PixelPerfect()
	{
		if (_texture == null)
		{
			return;
		}

		_width = _texture.width;
		_height = _texture.height;

		Apply();
	}


	public void Apply()
	{
		if (_visible != gameObject.activeSelf)
		{
			if (_visible == false)
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}
		}

		GameObject obj = gameObject;
		MeshFilter mf = obj.GetComponent<MeshFilter>();
		if (mf == null)
		{
			mf = obj.AddComponent<MeshFilter>();
		}

		MeshRenderer mr = obj.GetComponent<MeshRenderer>();
		if (mr == null)
		{
			mr = obj.AddComponent<MeshRenderer>();
			mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mr.receiveShadows = false;
		}

		// The material exists only after Start, so Apply builds nothing until then; with no
		// texture assigned, mainTexture is null and it stops too.
		if (_material == null)
		{
			return;
		}

		mr.sharedMaterial = _material;
		mr.sharedMaterial.SetTexture("_MainTex", _texture);

		Texture texture = _material.mainTexture;
		if (texture == null)
		{
			return;
		}

		float w = _width;
		float h = _height;
		float u0 = 0f;
		float v0 = 0f;
		float u1 = u0 + 1f;
		float v1 = v0 + 1f;

		// Flip is read as bit flags: bit 1 mirrors horizontally, bit 2 vertically.
		var horizontalFlip = ((int)_flip & 1) == 1;
		if (horizontalFlip == true)
		{
			float utemp = u0;
			u0 = u1;
			u1 = utemp;
		}

		var verticalFlip = ((int)_flip & 2) == 2;
		if (verticalFlip == true)
		{
			float vtemp = v0;
			v0 = v1;
			v1 = vtemp;
		}

		// The filter's mesh is created on demand and cleared on every build.
		Mesh mesh = mf.sharedMesh;
		if (mesh == null)
		{
			mf.mesh = new Mesh();
			mesh = mf.sharedMesh;
		}

		mesh.Clear();


		if (_alignHorizontal == AlignHorizontalEnum.Center)
		{
			var w2 = w / 2f;
			_vsx = -w2;
			_vex = w2;
		}
		if (_alignHorizontal == AlignHorizontalEnum.Left)
		{
			_vsx = -w;
			_vex = 0f;
		}
		if (_alignHorizontal == AlignHorizontalEnum.Right)
		{
			_vsx = 0f;
			_vex = w;
		}

		if (_alignVertical == AlignVerticalEnum.Middle)
		{
			var h2 = h / 2f;
			_vsy = -h2;
			_vey = h2;
		}
		if (_alignVertical == AlignVerticalEnum.Top)
		{
			_vsy = -h;
			_vey = 0f;
		}
		if (_alignVertical == AlignVerticalEnum.Bottom)
		{
			_vsy = 0f;
			_vey = h;
		}

		// A new generator is seeded from _seed on every Apply rather than continuing the previous
		// sequence.
		_random = new RandomEx(_seed);
		int nbr = _random.NextRange(_minCracks, _maxCracks);
		// Example: _filling 0.1 and _amplitude 0.5 give amplitude 0.4; fill is kept in (0, 1] and
		// amplitude in [0, 0.9999].
		float fill = _filling;
		if (fill <= 0f)
		{
			fill = 0.0001f;
		}
		if (fill > 1f)
		{
			fill = 1f;
		}
		float amplitude = _amplitude - fill;
		if (amplitude < 0f)
		{
			amplitude = 0f;
		}
		if (amplitude >= 1f)
		{
			amplitude = 0.9999f;
		}
		// Lowers the top edge so only fill times height remains; with Middle, h 2 and fill 0.1,
		// _vey goes from 1 to 1 - 0.9 * 2 = -0.8.
		_vey -= (1f - fill) * h;
		var polygon = _poly;
		// Corners go top-left, bottom-left, bottom-right, top-right, then crack points walk the
		// top edge right to left, closing the outline.
		polygon.Clear();
		polygon.Add(_vsx, _vey);
		polygon.Add(_vsx, _vsy);
		polygon.Add(_vex, _vsy);
		polygon.Add(_vex, _vey);

		if (_amplitude > 0f)
		{
			for (int i = 0; i < nbr; i++)
			{
				// Each crack point rises between 0 and h * amplitude above the lowered edge; point
				// i sits w / nbr * i left of the right edge, so point 0 shares x with the
				// top-right corner.
				float krack = _random.NextRange(0f, h * amplitude);
				float x = _vex - (w / nbr * i);
				polygon.Add(x, _vey + krack);
			}
		}

		// The triangulated result is read as a flat list, three points per triangle, so indices
		// run 0 to Count - 1 and no vertex is shared.
		polygon = polygon.Triangulate();

		Vector3[] v = new Vector3[polygon.Count];
		Vector3[] n = new Vector3[polygon.Count];
		Vector2[] u = new Vector2[polygon.Count];
		Color[] c = new Color[polygon.Count];
		int[] t = new int[polygon.Count];

		for (int i = 0; i < polygon.Count; i++)
		{
			var point = polygon[i];

			v[i].x = point.x;
			v[i].y = point.y;

			// UVs are measured against the full box, not the shortened shape, so the texture is
			// cropped rather than squashed: y -0.8 with _vsy -1 and h 2 gives v 0.1.
			u[i].x = horizontalFlip ? (1f - ((point.x - _vsx) / w)) : ((point.x - _vsx) / w);
			u[i].y = verticalFlip ? (1f - ((point.y - _vsy) / h)) : ((point.y - _vsy) / h);

			c[i] = _color;

			n[i].z = 1f;

			t[i] = i;
		}

		mesh.vertices = v;
		mesh.normals = n;
		mesh.uv = u;
		mesh.colors = c;
		mesh.triangles = t;
	}
}
