/*
 * Shows one monster at a time inside a UI slot and scales it to fit. PopMyMonster destroys any
 * previous monster and builds a new Monster from an index under gOMonster. It then measures the
 * monster from its body and side parts and applies one uniform scale, chosen by SizeMonster or,
 * when gallery is set, by SizeMonsterGallery. Update advances the current monster every frame, and
 * EmptyMonster destroys it on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Monsters;

public class PopMonster : MonoBehaviour
{

  private Monster monster;
	public RectTransform MonsterPlace;
	public RectTransform rectParent;
	public RectTransform rectJar;
	public GameObject gOMonster;
	public GameObject rayon;
	public ParticleSystem explo;
	public ParticleSystem explo2;
	public ParticleSystem explo3;
	public bool gallery;
	public int idVoice;
	/// <summary>
	/// Stays -1 until the first PopMyMonster call, which stores the jar id it receives (0 when
	/// omitted).
	/// </summary>
	public int idOfMyJar = -1;

	void Strat()
	{
		monster = null;
	}

	public void PopMyMonster(int index, int idVoice, int _idOfJar = 0)
	{
    // stop displaying any existing monster
    if (monster != null) {
      monster.Destroy();
    }
		monster = new Monster(index);
		monster.Root.transform.SetParent(gOMonster.transform);
		monster.Pos = Vector3.zero;
		monster.Root.transform.localPosition = Vector3.zero;
		monster.Root.transform.localScale = Vector3.one;
		// The container is reset to scale 1 before measuring, because the world positions read
		// below depend on it and would otherwise carry the previous scale.
		gOMonster.transform.localScale = Vector3.one;
		List<float> W = new List<float>();
		List<float> H = new List<float>();
		float xx = 0; float hh = 0;
		if (monster.Parts.Count > 0)
		{
			// Each Left or Right part contributes its fixed size minus its world position. The
			// Body part supplies the base width and height, and if there are several Body parts
			// the last one wins.
			for (int i = 0; i < monster.Parts.Count; i++)
			{
				if (monster.Parts[i].Side == SideEnum.Left)
				{	
					W.Add(monster.Parts[i].Sprite._FixedWidth - monster.Parts[i].Sprite.transform.position.x);
					H.Add(monster.Parts[i].Sprite._FixedHeight - monster.Parts[i].Sprite.transform.position.y);
				}
				if (monster.Parts[i].Side == SideEnum.Right)
				{
					W.Add(monster.Parts[i].Sprite._FixedWidth - monster.Parts[i].Sprite.transform.position.x);
					H.Add(monster.Parts[i].Sprite._FixedHeight - monster.Parts[i].Sprite.transform.position.y);
				}
				if (monster.Parts[i].Part == PartEnum.Body)
				{
					xx = monster.Parts[i].Sprite._FixedWidth;
					hh = monster.Parts[i].Sprite._FixedHeight;
				}
			}
		}
		else
		{}
		// The descending sort puts the largest side extent first. With no side parts both lists
		// stay empty and the extra size is 0.
		W.Sort();
		W.Reverse();
		H.Sort();
		H.Reverse();
		float width = 0;
		float height = 0;
		if (W.Count > 0)
			width = W[0];
		if (H.Count > 0)
			height = H[0];
		// Example: a body 200x300 with side extents 80 and 50 wide gives a width of 200 + 80 =
		// 280.
		if (gallery)
			SizeMonsterGallery(monster, xx + width, hh + height);
		else
			SizeMonster(monster, xx + width, hh + height);

		this.idVoice = idVoice;

		idOfMyJar = _idOfJar;
	}

  public void EmptyMonster() {
    if (monster != null) {
      monster.Destroy();
    }
  }

	void SizeMonster(Monster monster, float W, float H)
	{

		// Taking the smaller ratio makes the monster fit in both directions and keep its aspect: a
		// 560x400 place and a 280x400 monster give rx 2, ry 1 and a scale of 1.
		float rx = MonsterPlace.sizeDelta.x / W;
		float ry = MonsterPlace.sizeDelta.y / H;
		float r = Mathf.Min(rx, ry);
		gOMonster.transform.localScale = new Vector3(r, r, 1);

	}

	void SizeMonsterGallery(Monster monster, float W, float H)
	{

		// Estimates the place size from anchor spans rather than from its own sizeDelta. A parent
		// 1000 wide, jar anchors 0.2 to 0.4 and place anchors 0.1 to 0.9 give 1000 x 0.2 x 0.8 =
		// 160.
		Vector2 sizeDeltaJarParent = new Vector2(rectParent.sizeDelta.x * GiveMeSizeDeltaX(rectJar), rectParent.sizeDelta.y * GiveMeSizeDeltaY(rectJar));
		Vector2 sizeDeltaMonsterPlace = new Vector2(sizeDeltaJarParent.x * GiveMeSizeDeltaX(MonsterPlace), sizeDeltaJarParent.y * GiveMeSizeDeltaY(MonsterPlace));

		float rx = sizeDeltaMonsterPlace.x / W;
		float ry = sizeDeltaMonsterPlace.y / H;
		float r = Mathf.Min(rx, ry);

		gOMonster.transform.localScale = new Vector3(r, r, 1);

	}

	float GiveMeSizeDeltaX(RectTransform Rect)
	{

		// Fraction of the parent's width spanned by the rect's anchors, for example 0.4 - 0.2 =
		// 0.2.
		float sizeDelta = Rect.anchorMax.x - Rect.anchorMin.x;

		return sizeDelta;

	}

	float GiveMeSizeDeltaY(RectTransform Rect)
	{

		float sizeDelta = Rect.anchorMax.y - Rect.anchorMin.y;

		return sizeDelta;

	}

	void Update()
	{
    if (monster != null) {
      monster.Update(Time.deltaTime);
    }
	}
}
