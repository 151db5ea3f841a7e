/*
 * Loads a catalogue of part sprites and assembles randomized monsters from it. The first Monster
 * built loads the static MonsterBundle. Each constructor then seeds RandomEx and adds wings, legs,
 * arms, horns, body, mouth and eyes through MakePart. MakePart picks an item, a mask or palette
 * colour, a scale, flips and a pivot, then parents a sprite under Root and records a MonsterPart.
 * Monster.Update advances two looping phases that MonsterPart.Update reads to bob, swing, flap and
 * blink. A seed reproduces the same monster only while the order of Rand draws is unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Monsters;

namespace Monsters
{
	public sealed class MonsterCategory
	{
		public PartEnum type;
		public string name;
		public ListOf<MonsterPartData> items;
		
		public MonsterCategory()
		{
			items = new ListOf<MonsterPartData>();
		}
		
		/// <summary>
		/// Names the category after its enum value.
		/// </summary>
		public MonsterCategory(PartEnum a)
		{
			this.type = a;
			this.name = this.type.ToString();
			this.items = new ListOf<MonsterPartData>();
		}
		
	}
	
	public sealed class MonsterPartData
	{
		public PartEnum type;
		public string name;
		public Vector2 pivot;
		
		public MonsterAtlas cachedAtlas;
		public EB_AtlasNode cachedNode;
		
		public MonsterPartData()
		{						
		}
	}
	
	public sealed class MonsterBundle
	{
		public ListOf<MonsterAtlas> atlas;
		public ListOf<MonsterCategory> categories;
				
		public MonsterBundle()
		{			
			atlas = new ListOf<MonsterAtlas>();			
			categories = new ListOf<MonsterCategory>();
		}		
		
		/// <summary>
		/// Returns a new list holding every category's items, category by category in stored order.
		/// The items are the same objects, not copies.
		/// </summary>
		public ListOf<MonsterPartData> GetAll()
		{
			ListOf<MonsterPartData> o = new ListOf<MonsterPartData>();
			
			for (int i = 0; i < categories.Count; i++)
			{
				MonsterCategory c = categories[i];
				
				for (int k = 0; k < c.items.Count; k++)
				{
					MonsterPartData d = c.items[k];
					o.Add(d);
				}
			}
			
			return o;
		}
		
		/// <summary>
		/// Returns the first category with a matching type, or null. MakePart dereferences the
		/// result directly, so every type it asks for, Texture included, must exist in the data.
		/// </summary>
		public MonsterCategory this[PartEnum i]
		{
			get
			{
				for (int k = 0; k < categories.Count; k++)
				{
					MonsterCategory c = categories[k];
					
					if (c.type == i)
					{
						return c;						
					}
				}
				
				return null;
			}
		}
		
		
		/// <summary>
		/// Reads an int atlas count, then a name per atlas whose .data node file and .png texture
		/// are loaded. Next come an int category count and, per category, a name, a short type and
		/// an int item count. Each item then gives a name, two pivot floats, a short type, and
		/// short atlas and node indices.
		/// </summary>
		public void LoadFromRes()
		{
			// The lists are replaced, not appended to, so a repeat call does not duplicate
			// entries. An empty file leaves both lists empty.
			atlas = new ListOf<MonsterAtlas>();			
			categories = new ListOf<MonsterCategory>();
			
			ByteStreamReader byteReader = new ByteStreamReader("monsterdata.data");
			
			if (byteReader.Size == 0)
				return;
			
			int ntypes;
			
			ntypes = byteReader.ReadInt();
			
			
			for (int i = 0; i < ntypes; i++)
			{
				MonsterAtlas t = new MonsterAtlas();								
				t.name = byteReader.ReadLString();						
				
				ByteStreamReader atlasFile = new ByteStreamReader(t.name + ".data");
				
				
				t.texture = NodeUtils.TextureFromRes(t.name + ".png");
				
				t.texture.filterMode = FilterMode.Bilinear;
				
				t.nodes = NodeUtils.LoadNodeInfoFromStream(atlasFile);
				atlas.Add(t);
			}
			
			ntypes = byteReader.ReadInt();
			
			for (int i = 0; i < ntypes; i++)
			{
				MonsterCategory c = new MonsterCategory();				
				c.name = byteReader.ReadLString();
				c.type = (PartEnum) byteReader.ReadShort();
				c.items= new ListOf<MonsterPartData>();
				
				int nitems = byteReader.ReadInt();
				
				for (int k = 0; k < nitems; k++)
				{
					MonsterPartData d = new MonsterPartData();
					d.name = byteReader.ReadLString();	
					d.pivot.x = byteReader.ReadFloat();
					d.pivot.y = byteReader.ReadFloat();
					
					d.type = (PartEnum) byteReader.ReadShort();
					
					int natlas = byteReader.ReadShort();
					int nnode = byteReader.ReadShort();
					
					// -1 in either index marks an item with no cached node. Other values index
					// atlases read earlier in this same file.
					if (natlas != -1 && nnode != -1)
					{
						d.cachedAtlas = atlas[natlas];
						d.cachedNode = d.cachedAtlas.nodes[nnode];
					}
					
					c.items.Add(d);					
				}
				
				categories.Add(c);
			}		
		}
	}
	
	public sealed class MonsterAtlas
	{
		public string name;
		public Texture2D texture;
		public EB_AtlasNode[] nodes;
		
		public MonsterAtlas()
		{
			
		}
	}
}

namespace Monsters
{	
	public sealed class Monster
	{
		/// <summary>
		/// Shared by every monster: Bundle is loaded by the first constructor and Atlas is built by
		/// the first FindAtlas call.
		/// </summary>
		public static ListOf<EB_Atlas> Atlas;		
		public static MonsterBundle Bundle;

		public ListOf<MonsterPart> Parts;
		public GameObject Root;
		
		public RandomEx Rand;
		public static uint[] GFX_COLOR = {
			0xff7cc4f6,		
			0xffa8e54c,
			0xff7869ba,
			0xff5e960f,
			0xffec8983,
		};
		
		public float Anim1;
		public float Anim2;
		
		public Vector3 Pos;		
		
		/// <summary>
		/// Each part's z is minus the part count at its creation, so parts made later, such as the
		/// body and eyes, get more negative z than the limbs.
		/// </summary>
		public Monster(int pSeed)
		{	
			if (Bundle == null)
			{
				Bundle = new MonsterBundle();
				Bundle.LoadFromRes();
			}
			
			Rand = new RandomEx(pSeed);
			
			Parts = new ListOf<MonsterPart>();
			Root = new GameObject("Monster");
			
			MakeWings();
			MakeLegs();
			MakeArms();
			MakeHorns();
			
			
			MakeBody();
			MakeMouth();
			MakeEyes();
		}
		
		public static EB_Atlas FindAtlas(string pSprite)
		{
			return FindAtlas(pSprite, null);
		}
		
		/// <summary>
		/// On its first call this needs Bundle loaded with at least two atlases. Both EB_Atlas
		/// objects share one AlphaMask material, using atlas 1's texture as _MainTex and atlas 0's
		/// as _AlphaTex. It returns the first atlas that holds the sprite name, or null.
		/// </summary>
		public static EB_Atlas FindAtlas(string pSprite, string pMask)
		{
			if (Atlas == null)
			{	
			
				Shader shader = (Shader)Resources.Load("Shaders/AlphaMask");
				Material material = new Material(shader);
			
				material.SetTexture("_MainTex", Bundle.atlas[1].texture);
				material.SetTexture("_AlphaTex", Bundle.atlas[0].texture);
			
				Atlas = new ListOf<EB_Atlas>();
				
				EB_Atlas atlas = ScriptableObject.CreateInstance<EB_Atlas>();
				atlas.material = material;			
				atlas.sprites = new List<EB_AtlasNode>(Bundle.atlas[0].nodes);
				Atlas.Add(atlas);
				
				EB_Atlas atlas2 = ScriptableObject.CreateInstance<EB_Atlas>();
				atlas2.sprites = new List<EB_AtlasNode>(Bundle.atlas[1].nodes);
				atlas2.material = material;
				Atlas.Add(atlas2);
			}
			
			for (int i = 0; i < Atlas.Count; i++)
			{
				EB_Atlas a = Atlas[i];
				
				if (a.GetByName(pSprite) != null)
				{
					return a;
				}
			}
			
			return null;
		}
		
		public void OnDrawGizmos()
		{
			for (int i = 0; i < Parts.Count; i++)
			{
				Parts[i].OnDrawGizmos();
			}
			
			
		}
		
		/// <summary>
		/// Destroying Root also removes every part sprite parented under it. Parts is left
		/// unchanged.
		/// </summary>
		public void Destroy()
		{
			UnityEngine.Object.Destroy(Root);
		}
		
		/// <summary>
		/// Anim1 loops once per second and Anim2 at 0.7 times that rate, about every 1.43 seconds.
		/// Subtracting 1 keeps the overshoot, so 1.02 becomes 0.02.
		/// </summary>
		public void Update(float dt)
		{
			Anim1 += dt;
			
			if (Anim1 > 1.0f)
			{   
				Anim1--;
			}
			
			Anim2 += dt * 0.7f;
			
			if (Anim2 > 1.0f)
			{
				Anim2--;
			}
			
			for (int i = 0; i < Parts.Count; i++)
			{
				Parts[i].Update(dt);
			}
			
			float dY = Interpolation.LerpFlipFlap (0.0f, -10.0f, Anim1);							 
			
			// Root is placed from Pos every frame, so moving the monster means changing Pos, not
			// Root's transform.
			Root.transform.localPosition = new Vector3(Pos.x, Pos.y + dY, Pos.z);
			
		}
		
		private void MakeBody()
		{
			MakePart(PartEnum.Body);			
		}
		
		private void MakeMouth()
		{
			// Each table entry is one outcome and repeating a value weights it: here four of the
			// five entries give a mouth.
			int[] props = {0, 1, 1, 1, 1};
			
			int i = props[Rand.Next(props.Length)];
			
			if (i == 0)
			{
				return;
			}
			
			if (i == 1)
			{
				MakePart(PartEnum.Mouth);
			}
		}
		
		private void MakeEyes()
		{	
			int[] props = {0, 1, 2, 2, 2, 3, 3};
			
			int i = props[Rand.Next(props.Length)];
			
			if (i == 0)
			{
				return;
			}
			
			if (i == 1)
			{
				MakePart(PartEnum.Eyes,0f, 0f);				
			}			
			else if (i == 2)
			{
				MonsterPart left = MakePart(PartEnum.Eyes, -40, 0);
				MonsterPart right = MakePart(PartEnum.Eyes, 40, 0);
				
				// Each pass moves the pair 5 units further apart until their bounds, scaled to
				// 70%, stop overlapping.
				while (left.Intersect(right, 0.7f))
				{					
					left.Pivot.x -= 5;
					right.Pivot.x += 5;
				}
			}
			else if (i == 3)
			{
				MonsterPart left = MakePart(PartEnum.Eyes, -40, 0);
				MonsterPart right = MakePart(PartEnum.Eyes, 40, 0);
				
				
				MonsterPart center = MakePart(PartEnum.Eyes, 0, 0);
				
				while (left.Intersect(center, 0.7f))
				{					
					left.Pivot.x -= 5;					
				}
				
				while (right.Intersect(center, 0.7f))
				{					
					right.Pivot.x += 5;					
				}
							
				// With five earlier parts, creation gave these eyes z -5, -6 and -7, and these
				// lines set -6, -7 and -8.
				left.Pivot.z = -(Parts.Count - 3 + 1);
				right.Pivot.z = -(Parts.Count - 3 + 2);
				center.Pivot.z = -(Parts.Count - 3 + 3);
				
			}
		}
		
		private void MakeArms()
		{
			// Two of five entries give no arms, two give one pair and one gives two pairs.
			int[] props = {0, 0, 2, 2, 4};
			
			int i = props[Rand.Next(props.Length)];
			
			if (i == 0)
			{
				return;
			}
			else if (i == 2)
			{
				MakePart(PartEnum.Arm, -60, 0);
				MakePart(PartEnum.Arm, 60, 0);
			}
			else if (i == 4)
			{
				MakePart(PartEnum.Arm, -70, -10);
				MakePart(PartEnum.Arm, 70, -10);
				MakePart(PartEnum.Arm, -60, 0);
				MakePart(PartEnum.Arm, 60, 0);
			}
		}
		
		private void MakeHorns()
		{	
			int[] props = {0, 0, 0, 2};
			
			int i = props[Rand.Next(props.Length)];
			
			if (i == 0)
			{
				return;
			}
			else if (i == 2)
			{
				MakePart(PartEnum.Horn, -60, 40);
				MakePart(PartEnum.Horn, 60, 40);
			}
		}
		
		private void MakeWings()
		{
			int[] props = {0, 0, 2, 2, 2};
			
			int i = props[Rand.Next(props.Length)];			
			
			if (i == 0)
			{
				return;
			}
			else if (i == 2)
			{
				MakePart(PartEnum.Wing, -80f, 0f);
				MakePart(PartEnum.Wing, 80, 0f);
			}
		}
		
		private void MakeLegs()
		{
			// Two of seven entries give no legs; the rest give one, two, three or four.
			int[] props = {0, 0, 1, 2, 2, 3, 4};
			
			int i = props[Rand.Next(props.Length)];			
			
			if (i == 0)
			{
				return;
			}
			else if (i == 1)
			{
				MakePart(PartEnum.Leg, 0, -20);
			}
			else if (i == 2)
			{
				MakePart(PartEnum.Leg, -40, -20);
				MakePart(PartEnum.Leg, 40, -20);
			}
			else if (i == 3)
			{
				MakePart(PartEnum.Leg, -40, -20);
				MakePart(PartEnum.Leg, 40, -20);
				MakePart(PartEnum.Leg, 0, -20);
			}
			else if (i == 4)
			{
				MakePart(PartEnum.Leg, -80, -20);
				MakePart(PartEnum.Leg, 80, -20);
				MakePart(PartEnum.Leg, -40, -20);
				MakePart(PartEnum.Leg, 40, -20);
			}
			
		}
		
		private MonsterPart MakePart(PartEnum pPart)
		{
			return MakePart(pPart, 0f, 0f);
		}
		
		/// <summary>
		/// Only the seven part types handled below may be passed. For any other type, data stays
		/// null and the pivot step throws.
		/// </summary>
		private MonsterPart MakePart(PartEnum pPart, float pX, float pY)
		{
			MonsterPart p = new MonsterPart(this);
			
			MonsterPartData data = null;
			
			string pSprite = string.Empty;
			
			Color pColor = Color.white;
			
			bool pRandFlipX = false;
			bool pRandFlipY = false;
		
			bool pColored = false;
			bool pRandPos = false;
			bool pApplyY = false;
		
			float pFactor = 0.5f;
			
			
			float pDownFactor = 1;
			float pUpFactor = 1;
			
			if (pPart == PartEnum.Body)
			{
				MonsterCategory cat = Bundle[pPart];
				
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;					
				pApplyY = true;
				
				pColored = true;
				
				pDownFactor = 0.8f;
				pUpFactor = 1.0f;
			}
			else if (pPart == PartEnum.Mouth)
			{
				MonsterCategory cat = Bundle[pPart];
				
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				pSprite = data.name;
				
				pColored = true;
				pRandFlipY = true;
				pApplyY = true;
				
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;
				
			}
			else if (pPart == PartEnum.Eyes)
			{
				MonsterCategory cat = Bundle[pPart];
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;
				
				pColored = true;
				pRandFlipY = true;
				pApplyY = true;
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;
				
			}
			else if (pPart == PartEnum.Arm)
			{
				MonsterCategory cat = Bundle[pPart];
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;
				
				pRandFlipX = pX > 0 ? true : false;
				
				pRandFlipY = true;
				pRandPos = true;
				
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;
				
			}
			else if (pPart == PartEnum.Leg)
			{
				MonsterCategory cat = Bundle[pPart];
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;
				
				pRandFlipX = pX > 0 ? true : false;
				
				pRandPos = true;
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;
				
			}
			else if (pPart == PartEnum.Horn)
			{
				MonsterCategory cat = Bundle[pPart];
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;					
				
				pRandFlipX = pX > 0 ? true : false;
				pRandPos = true;
				
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;					
			}
			else if (pPart == PartEnum.Wing)
			{
				MonsterCategory cat = Bundle[pPart];
				int kk = Rand.Next(cat.items.Count);
				
				data = cat.items[kk];
				
				pSprite = data.name;
				
				pRandFlipX = pX > 0 ? true : false;				
				pRandPos = true;
				
				pDownFactor = 0.5f;
				pUpFactor = 1.0f;
				
			}
			// Drawn for every part, even those that then ignore it. Index 0, or any part without
			// pApplyY, gets the "__white" mask and a random palette colour; otherwise the colour
			// stays white.
			int z = Rand.Next(Bundle[PartEnum.Texture].items.Count);
			
			
			if (z == 0 || pApplyY == false)
			{
				z = -1;
				int kk = Rand.Next(GFX_COLOR.Length);
				pColor = ColorRGBA(GFX_COLOR[kk]);
			}
			
			
			// Body, mouth and eyes replace the side-based horizontal flip with a random one.
			if (pColored)
			{	
				pRandFlipX = Rand.NextBool;
			}
			if (pRandFlipY)
			{
				pRandFlipY = Rand.NextBool;
			}
		
			if (pRandPos)
			{
				p.Side = pX > 0 ? SideEnum.Right : SideEnum.Left;
			}
			
			// pFactor starts at 0.5 and is doubled, so the scale equals the NextRange value: 0.8
			// to 1.0 for the body, 0.5 to 1.0 for other parts.
			pFactor = Rand.NextRange(pDownFactor, pUpFactor) * pFactor * 2f;
			
			GameObject o = new GameObject(pPart.ToString());
			
			EB_AtlasDualSprite go = o.AddComponent<EB_AtlasDualSprite>();
			
			go.SpriteName = pSprite;
			
			
			go.MaskName = (z < 0) ? "__white" : Bundle[PartEnum.Texture].items[z].name;
			
			go.SpriteAtlas = FindAtlas(go.SpriteName, go.MaskName);
			go.MaskAtlas = FindAtlas(go.MaskName);
							
			go.CheckSize();
			
			go.Color = pColor;
			
			go.AlignHorizontal = AlignHorizontalEnum.Right;
			go.AlignVertical = AlignVerticalEnum.Top;
			go.Size = SizeEnum.Fixed;
			go.FixedHeight = go.InnerHeight * pFactor;
			
			go.FixedWidth = go.InnerWidth * pFactor;
			
			go.Flip = FlipEnum.None;
			
			Vector2 pivo;				
			
			// Catalogue pivots are fractions of the sprite size. They are scaled to the fixed
			// size, mirrored in x, and mirrored back by Flip_X. For example, width 100 with pivot
			// 0.3 gives 30, then 70, then 30 again when flipped. Flip_Y mirrors y the same way.
			pivo.x = data.pivot.x * go.InnerWidth * pFactor;
			pivo.y = data.pivot.y * go.InnerHeight * pFactor;
			
			go.Pivot = pivo;
			go.Pivot = new Vector2(go.FixedWidth - go.Pivot.x, go.Pivot.y);
			
			if (pRandFlipX)
			{
				go.Flip |= FlipEnum.Flip_X;
				go.Pivot = new Vector2(go.FixedWidth - go.Pivot.x, go.Pivot.y);
			}
			
			if (pRandFlipY)
			{					
				go.Flip |= FlipEnum.Flip_Y;
				
				go.Pivot = new Vector2(go.Pivot.x , go.FixedHeight - go.Pivot.y);
			}
			
			// Update later overwrites this local position and rotation, and for wings and mouths
			// the scale too.
			go.transform.parent = Root.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
			
			go.Apply();							
		
			if (pPart == PartEnum.Mouth)
			{
				p.Angle = Rand.NextRange(-10, 10);							
				// Mouths drop and eyes rise by 20 plus a quarter of their height, so an eye 40
				// high moves up by 30.
				pY +=  -20 - go.FixedHeight * 0.25f;							
			}
			else if (pPart == PartEnum.Eyes)
			{
				p.Angle = Rand.NextRange(-10, 10);										
				pY +=  20 + go.FixedHeight * 0.25f;
			}
			else if (pPart == PartEnum.Body)
			{
				p.Angle = Rand.NextRange(-10, 10);
			}
			else if (pPart == PartEnum.Horn)
			{
				p.Angle = Rand.NextRange(0, 25);
				
				// Right-side horns take the negated angle so the pair mirror each other.
				if (p.Side == SideEnum.Right)
					p.Angle = -p.Angle;
			}
			
			p.Sprite = go;
			p.Color = pColor;
			p.Part = pPart;
			// The count is read before the add, so the first part gets z 0 and each later one gets
			// one less.
			p.Pivot.z = -Parts.Count;
			p.Pivot.x = pX;
			p.Pivot.y = pY;
			Parts.Add(p);
			
			return p;
		}
		
		public static Color32 ColorRGBA(uint pColor)
		{			
			// The lowest byte becomes red and the highest alpha: 0x80402010 gives r 0x10, g 0x20,
			// b 0x40, a 0x80.
			byte r = (byte)((pColor) & 0x000000ff);
			byte g = (byte)((pColor >> 8) & 0x000000ff);
			byte b = (byte)((pColor >> 16) & 0x000000ff);
			byte a = (byte)((pColor >> 24) & 0x000000ff);			
			
			return new Color32(r, g, b, a);
		}
	}
	
	public sealed class MonsterPart
	{		
		/// <summary>
		/// Local position of the sprite under Root, written by each Update; z orders the parts.
		/// </summary>
		public Vector3 Pivot;
		public float Angle;
		
		public Color Color;
		
		public PartEnum Part;
		public SideEnum Side;
		
		public EB_AtlasDualSprite Sprite;
		public Monster Soul;		
		
		/// <summary>
		/// Only the eye blink uses these three fields.
		/// </summary>
		public float Anim;
		public string Frame;
		public int AnimStep;
		
		public MonsterPart(Monster pSoul)
		{
			Soul = pSoul;
		}
		
		/// <summary>
		/// Both rectangles are scaled from their minimum corner rather than their centre.
		/// Rect.Overlaps does not count touching edges as overlap.
		/// </summary>
		public bool Intersect(MonsterPart pPart, float pFactor)
		{
			Rect pA = GetBounds(pFactor);
			Rect pB = pPart.GetBounds(pFactor);
			
			return pA.Overlaps(pB);			
		}
		
		/// <summary>
		/// Draws the unscaled bounds as a green outline at z 0. Skips parts with no sprite or an
		/// inactive sprite object.
		/// </summary>
		public void OnDrawGizmos()
		{
			if (Sprite == null)
			{
				return;
			}
			
			if (Sprite.gameObject.activeSelf == false)
				return;
			
			Rect pBounds = GetBounds(1f);
			
			float x1 = pBounds.xMin;
			float y1 = pBounds.yMin;
			
			float x2 = pBounds.xMax;
			float y2 = pBounds.yMax;
			
			Gizmos.color = Color.green;
			
			Gizmos.DrawLine(new Vector3(x1, y1, 0), new Vector3(x2, y1, 0));
			Gizmos.DrawLine(new Vector3(x2, y1, 0), new Vector3(x2, y2, 0));
			Gizmos.DrawLine(new Vector3(x2, y2, 0), new Vector3(x1, y2, 0));
			Gizmos.DrawLine(new Vector3(x1, y2, 0), new Vector3(x1, y1, 0));
		}
		
		public Rect GetBounds(float pFactor)
		{
			// Uses Soul.Pos rather than Root's position, so the bob offset is excluded. Pos.x 320,
			// Pivot.x -40, FixedWidth 100 and sprite pivot x 70 give xMin 250.
			Rect pBounds = new Rect(Soul.Pos.x + Pivot.x - (Sprite.FixedWidth - Sprite.Pivot.x), 
			                        Soul.Pos.y + Pivot.y - (Sprite.FixedHeight - Sprite.Pivot.y), 
			                        Sprite.FixedWidth, 
			                        Sprite.FixedHeight);
			
			if (pFactor == 1f)
			{
				return pBounds;
			}
			
			return new Rect(pBounds.position, pBounds.size * pFactor);
		}
		
		public void Update(float dt)
		{
			float anim = 0f;
			
			if (this.Part == PartEnum.Arm)
			{
				// Arms rotate between 0 and -8 on Anim2 and legs between -2 and 2. Right-side
				// parts are mirrored; wings and mouths scale on Anim1 instead.
				anim = Interpolation.LerpFlipFlap(0f, -8f, Soul.Anim2);
				
				if (Side == SideEnum.Right)
					anim = -anim;
			}
			else if (Part == PartEnum.Leg)
			{
				anim = Interpolation.LerpFlipFlap(-2f, 2.0f, Soul.Anim2);
				
				if (Side == SideEnum.Right)
					anim = -anim;
			}
			else if (Part == PartEnum.Wing)
			{				
				anim = Interpolation.LerpFlipFlap(1.0f, 0.3f, Soul.Anim1);
				
				Sprite.transform.localScale = new Vector3(anim, 1, 1);
			}
			else if (Part == PartEnum.Eyes)
			{
				// Anim starts at 0, so the first Update closes the eye, saves the sprite name in
				// Frame and holds for 0.1 to 0.5 s. The next expiry restores Frame and waits 1 to
				// 5 s.
				Anim -= dt;
				if (Anim <= 0)
				{
					AnimStep++;
				
					if (AnimStep == 1)
					{
						Frame = Sprite.SpriteName;
						Sprite.SpriteName = "__eyeclose";
						Anim = Soul.Rand.NextRange(0.1f, 0.5f);
					}
					else 
					{
						AnimStep = 0;
						Sprite.SpriteName = Frame;
						Anim = Soul.Rand.NextRange(1f, 5f);						
					}
				}
				
			}
			else if (Part == PartEnum.Mouth)
			{
				anim = Interpolation.LerpFlipFlap(1.0f, 0.3f, Soul.Anim1);
				
				Sprite.transform.localScale = new Vector3(1, anim, 1);
			}
			
			Sprite.transform.localPosition = Pivot;
			// The anim value from the branches above is added to the base Angle.
			Sprite.transform.localRotation = Quaternion.Euler(0, 0, Angle + anim);
		}
	}
}
