/*
 * Draws one textured, vertex-coloured quad on this GameObject. Each property setter stores a new
 * value and raises _dirty only when the value differs. Update then calls Apply once per frame
 * while the flag is set, so several changes in one frame cost one rebuild. Apply shifts the
 * texture horizontally by _offsetX, mirrors the UVs for the flip flags, places the quad by the
 * alignment settings and trims its top by _clippingY. Start must create _material before Apply
 * gets past its component checks.
 */
using UnityEngine;


[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class MonsterLoopedBg : MonoBehaviour
{
	[SerializeField] protected FlipEnum _flip;
	[SerializeField] protected bool _isOpaque;
	[SerializeField] protected Texture2D _texture;
	[Range(-1000f, 1000f)][SerializeField] protected float _offsetX;
	[SerializeField][Range(0f, 1f)] protected float _clippingY;
	
	
	/// <summary>
	/// Until Start creates this, Apply only syncs the active state and ensures the mesh components
	/// exist.
	/// </summary>
	protected Material _material;	
	
	/// <summary>
	/// Quad corners in local units, set by Apply: x runs from _vsx to _vex and y from _vsy to _vey.
	/// </summary>
	protected float _vsx;
	protected float _vex;
	protected float _vsy;
	protected float _vey;
	
	[SerializeField] protected AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.Center;
	[SerializeField] protected AlignVerticalEnum _alignVertical = AlignVerticalEnum.Center;
	[SerializeField] protected bool _visible = true;
	[SerializeField] protected float _width = 1.0f;
	[SerializeField] protected float _height = 1.0f;
	[SerializeField] protected Color _color = Color.white;
	
	
	/// <summary>
	/// Starts true so the first Update builds the mesh. Update first runs after Start, so _material
	/// is ready by then.
	/// </summary>
	protected bool _dirty = true;
	
	public virtual void Start()
	{		
		_material = Materials.MakeColoredVertex();
	}
	public virtual void Awake()
	{
		_dirty = true;
	}
	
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
	/// <summary>
	/// Lets callers force or cancel a pending rebuild. HasUpdate reports the same flag read-only.
	/// </summary>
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
	public bool IsOpaque
	{
		get
		{
			return _isOpaque;
		}
		set
		{
			if (value != _isOpaque)
			{
				_isOpaque = value;
				_dirty = true;
			}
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
	
	public bool HasUpdate
	{
		get
		{
			return _dirty;
		}
	}
	
	public void invalidate()
	{
		_dirty = true;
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
	/// Writes the texture's pixel size straight into the fields and rebuilds at once, without
	/// raising the dirty flag. With no texture it does nothing.
	/// </summary>
	public void PixelPerfect()
	{
		if (_texture == null)
			return;
		
		_width = _texture.width;
		_height = _texture.height;
		
		Apply();		
	}
	
	public void Apply()
	{
		// A deactivated object stops receiving Update, so after Visible goes back to true, Apply
		// must be called directly to reactivate it.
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
		
		GameObject go = this.gameObject;
		MeshFilter meshFilter = go.GetComponent<MeshFilter>();
		
		if (meshFilter == null)
		{
			meshFilter = go.AddComponent<MeshFilter>();
		}
		
		
		MeshRenderer meshRend = go.GetComponent<MeshRenderer>();
		
		if (meshRend == null)
		{
			meshRend = go.AddComponent<MeshRenderer>();
			meshRend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;			
			meshRend.receiveShadows = false;
		}
		
		
		if (_material == null)
			return;
		
		meshRend.sharedMaterial = _material;
		
		
		meshRend.sharedMaterial.SetTexture("_MainTex", _texture);
		Texture texture = _material.mainTexture;
		
		// With no main texture on the material, Apply returns before touching the mesh, so the
		// previous geometry stays.
		if (texture == null)
			return;					
		
		float frameWidth = _width;
		float frameHeight = _height;		
		
		// The UVs span one texture width, starting _offsetX quad-widths along: _offsetX 50 with
		// _width 200 gives sx 0.25 and ex 1.25.
		float sx =  _offsetX / _width;
		float sy = 0;
		
		
		float ex = sx + 1.0f;
		float ey = sy + 1.0f;
		
		// An odd flip value swaps the horizontal UV ends and bit value 2 swaps the vertical ends,
		// so the two combine as flags.
		if ((int)_flip % 2 == 1)
		{
			float tmp = sx;
			sx = ex;
			ex = tmp;
		}
		if (((int)_flip & 2) == 2)
		{
			float tmp = sy;
			sy = ey;
			ey = tmp;
		}
		
		Mesh mesh = meshFilter.sharedMesh;
		
		if (mesh == null)
		{
			meshFilter.mesh = new Mesh();
			mesh = meshFilter.sharedMesh;
		}
		
		// Drops the old vertex and index data so the new arrays are not checked against stale
		// triangle indices.
		mesh.Clear();
		
		// Right places the quad left of the origin (x from -width to 0), Left places it to the
		// right, and Center straddles it. Vertically, Bottom lies below the origin and Top above
		// it.
		if (_alignHorizontal == AlignHorizontalEnum.Center)
		{						
			float half = frameWidth/2.0f;
			_vsx = -half;
			_vex = half;			
		}
		
		if (_alignHorizontal == AlignHorizontalEnum.Right)
		{						
			_vsx = -frameWidth;
			_vex = 0.0f;			
		}
		
		if (_alignHorizontal == AlignHorizontalEnum.Left)
		{	
			_vsx = 0.0f;
			_vex = frameWidth;
		}
		
		if (_alignVertical == AlignVerticalEnum.Center)
		{
			float half = frameHeight / 2.0f;
			
			_vsy = -half;
			_vey = half;
			
		}
		if (_alignVertical == AlignVerticalEnum.Bottom)
		{
			_vsy = -frameHeight;
			_vey = 0.0f;
		}
		
		if (_alignVertical == AlignVerticalEnum.Top)
		{
			
			_vsy = 0.0f;
			_vey = frameHeight;
		}
		
		// Trims the quad's top edge and the matching UV range by the same fraction. With Center
		// alignment, height 100 and _clippingY 0.25, y runs from -50 to 25 and ey becomes 0.75.
		// With a vertical flip, sy is 1 and ey becomes 0.25.
		_vey = _vsy + (_vey - _vsy) * (1.0f - _clippingY);
		ey = sy + (ey - sy) * (1.0f - _clippingY);
		
		// Corners run top-left, top-right, bottom-right, bottom-left. Triangles 0-1-2 and 2-3-0
		// wind clockwise as seen by a camera looking along +z, which Unity treats as the front
		// face.
		Vector3[] vertices = 
		{
			new Vector3(_vsx, _vey, 0),
			new Vector3(_vex, _vey, 0),
			new Vector3(_vex, _vsy, 0),
			new Vector3(_vsx, _vsy, 0)
		};
		
		Vector3[] normals = 
		{
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1),
			new Vector3(0, 0, 1)
		};
		
		
		Vector2[] uv = 
		{
			new Vector2(sx, ey),
			new Vector2(ex, ey),
			new Vector2(ex, sy),
			new Vector2(sx, sy)
		};
		
		Color[] colors = 
		{
			_color,
			_color,
			_color,
			_color
		};
		
		int[] triangles = 
		{
			0, 1, 2,
			
			2, 3, 0
		};
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.colors = colors;
		mesh.triangles = triangles;	
	}
	
}
