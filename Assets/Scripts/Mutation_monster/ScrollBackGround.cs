/*
 * Drives a zoom-and-pan carousel over a row of machine slots. indexRectZoom selects a slot and
 * recycles a small pool of Zooming rects around it. StartAnim and the finger methods record start
 * and target scale and position, and every Update blends between them with _ZoomLerp, which also
 * shifts the background texture. ActualizeAnim advances _ZoomLerp over half a second and move()
 * brings it back to 0; from the midpoint on, the selector is reparented and OnIndexRectZoomChanded
 * reports the index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class ScrollBackGround : MonoBehaviour {

	public event Action<int> OnIndexRectZoomChanded = _ => { };

	public RawImage imageBackground;

	bool _scrollForCollection;

	public bool scrollForCollection {

		get {
			return _scrollForCollection; 
		}
		// Setting this chooses the upper bound for indexRectZoom: the last content index for
		// machines, or the collection size. Update rewrites it every frame from the collection
		// panel's visibility.
		set {
			_scrollForCollection = value;
			if (!_scrollForCollection) {
        maxValueMachine = Engine.content.Count - 1;
			} else {
        maxValueMachine = Data.I.collectMonsterSize.val;
			} 
		}
	}

	public int maxValueMachine;

	int _indexRectZoom;

  int mod(int i) {
    // Wraps any index, negatives included, into the Zooming range: with 3 slots, -1 gives (3 + -1)
    // % 3 = 2.
    return (Zooming.Length + i % Zooming.Length) % Zooming.Length;
  }

	public int indexRectZoom {
		get { return _indexRectZoom; }
		// A write of the current value is ignored. Otherwise the value is clamped to
		// 0..maxValueMachine and three pooled slots are placed 800 units apart around it; with 3
		// slots, index 4 puts slot 1 at 3200, slot 0 at 2400 and slot 2 at 4000.
		set {
			if (value == _indexRectZoom)
				return;
			_indexRectZoom = Mathf.Clamp (value, 0, maxValueMachine);
			Zooming [mod(_indexRectZoom)].parent.parent.localPosition = new Vector3 (800 * _indexRectZoom, 0, 0);
			Zooming [mod(_indexRectZoom - 1)].parent.parent.localPosition = new Vector3 (800 * (_indexRectZoom - 1), 0, 0);
			Zooming [mod(_indexRectZoom + 1)].parent.parent.localPosition = new Vector3 (800 * (_indexRectZoom + 1), 0, 0);
		}
	}

	public RectTransform Machines;
	public RectTransform RectRef;
	public RectTransform[] Zooming;
	public RectTransform[] ZoomingLvl;
	public GameObject Selectorlevel;
	public RectTransform rectSelectorlevel;

	private Vector3 _exScale;
	private Vector3 _newScale;
	private Vector3 _tmpScale;
	private Vector3 _exPos;
	private Vector3 _newPos;

	private float speed = 1;
	private float _moveDuration;

	[Range(0, 1)]
	public float _ZoomLerp;

	float _startTime;

	public bool _isAnimated;
	UIManager _ui;
	public bool _isMove;

	void Start () {

		_ui = UIManager.Instance;
		indexRectZoom = 0;
		_moveDuration = 0.5f;
		_exPos = Vector3.zero;
		Engine.Initialize();
		scrollForCollection = false;
	}
  
	bool collection;

	public myCollection myCol;

	void Update () {
		if (_ui.collectionMonster.activeSelf){
				scrollForCollection = true;
		}else{
			scrollForCollection = false;
		}

		if (_isAnimated)
			ActualizeAnim();

		if (_isMove)
			move();

		imageBackground.uvRect = new Rect ( _ZoomLerp, 0, 1, 1);
		// Quadratic blend through three keys: at _ZoomLerp 0 this gives _exScale, at 0.5 it gives
		// _tmpScale and at 1 it gives _newScale.
		Machines.localScale = -2 * _ZoomLerp * _newScale * (0.5f - _ZoomLerp) + (1 - _ZoomLerp) * _exScale * (0.5f - _ZoomLerp) * 2 + 4 * _tmpScale * _ZoomLerp * (1 - _ZoomLerp);

		Vector3 tmpPos = _ZoomLerp * _newPos + (1 - _ZoomLerp) * _exPos;

		// Positions are kept unscaled and multiplied by the current scale here, which is why
		// StartAnim divides the current position by the scale.
		Machines.localPosition = Vector3.Scale(tmpPos, Machines.localScale);
	}

	float MoveTowards(float from, float to, float speed)
	{
		return Vector2.MoveTowards(new Vector2(from, 0), new Vector2(to, 0), speed).x;
	}

  // move the selected machine to its position ("in center")
	public void move ()
	{
		// Lowers _ZoomLerp toward 0 at one unit per second. On arrival the view rests on the start
		// keys and the selector is stretched into the current level container.
		float distToMove = speed * Time.deltaTime;
		_ZoomLerp = MoveTowards (_ZoomLerp, 0, distToMove);
		if (Mathf.Abs (_ZoomLerp) < float.Epsilon) {
			_isMove = false;
			Selectorlevel.transform.SetParent (ZoomingLvl [indexRectZoom].transform);
			rectSelectorlevel.offsetMax = new Vector2 (0, 0);
			rectSelectorlevel.offsetMin = new Vector2 (0, 0);
			Selectorlevel.transform.localScale = Vector3.one;
		}
	}

	private void ActualizeAnim ()
	{
		// t runs from 0 to 1 over _moveDuration. Once it passes 0.5, the reparenting and the event
		// run again on every frame until EndAnim clears _isAnimated.
		float t = (Time.time - _startTime) / _moveDuration;
		if (t >= 1)
			EndAnim ();
		_ZoomLerp = Mathf.Clamp01 (t);
		if (_ZoomLerp >= 0.5){
			Selectorlevel.transform.SetParent (ZoomingLvl [indexRectZoom].transform);
			rectSelectorlevel.offsetMax = new Vector2 (0, 0);
			rectSelectorlevel.offsetMin = new Vector2 (0, 0);
			Selectorlevel.transform.localScale = Vector3.one;
			OnIndexRectZoomChanded (_indexRectZoom);
		}
	}

	// initialize animation
	public void moveInit(){
		StartAnim ();
	}

	public void moveRight ()
	{
		// The animation starts only if clamping let the index change, so pressing at either end
		// does nothing.
		var init = indexRectZoom;
		indexRectZoom++;
		if (init != indexRectZoom)
			StartAnim ();
	}

	public void moveLeft ()
	{
		var init = indexRectZoom;
		indexRectZoom--;
		if (init != indexRectZoom)
			StartAnim ();
	}

	void StartAnim(){

		_startTime = Time.time;
		_isAnimated = true;
		_exScale = Machines.localScale;
		// Stored unscaled to match Update. When both scale x and position x are 0 this gives NaN,
		// and the target position is used instead.
		_exPos = new Vector3 (Machines.transform.localPosition.x / Machines.transform.localScale.x, Machines.transform.localPosition.y / Machines.transform.localScale.y, 0);
		_newScale = scale (indexRectZoom);
		_newPos = position (indexRectZoom);
		_tmpScale = FindTmpScale (_exScale, _newScale, _exPos, _newPos);
		if (float.IsNaN(_exPos.x)){
			_exPos = _newPos;
		}
		_isMove = false;
	}

	Vector3 position(int index){
    // Negated position of the slot in Machines' local space, so placing Machines at this times its
    // scale puts that slot at the parent's origin.
    return -Machines.transform.InverseTransformPoint (Zooming [mod(index)].position);
	}

	Vector3 scale(int index){
		index = mod (index);
		float ratioW = RectRef.rect.size.x / Zooming [index].rect.size.x;
		float ratioH = RectRef.rect.size.y / Zooming [index].rect.size.y;
		// Uniform zoom that makes the slot as tall as RectRef: a RectRef 1200 high and a slot 400
		// high give 3.
		return Vector3.one * ratioH;
	}

	Vector3 FindTmpScale (Vector3 _exScale, Vector3 _newScale, Vector3 _exPos, Vector3 _newPos){
		// Between two different slots the midpoint scale is a third of the sum, so the view zooms
		// out in transit: two scales of 3 peak at 2 rather than 3.
		if (_exPos == _newPos) return (_exScale + _newScale) / 2;
		else return (_exScale + _newScale) / 3;
	}

	public void StartAnimWithFinger(int dec)
	{
    // Sets the blend keys between the current slot and its neighbour without touching
    // indexRectZoom or _ZoomLerp. ZoomingLvl is indexed without wrapping, so indexRectZoom + dec
    // must be a valid index.
    _exPos = position(indexRectZoom);
    _newPos = position (indexRectZoom + dec);
    _exScale = scale(indexRectZoom);
    _newScale = scale(indexRectZoom + dec);
		_tmpScale = FindTmpScale (_exScale, _newScale, _exPos, _newPos);

		if (_ZoomLerp >= 0.5) {
			Selectorlevel.transform.SetParent (ZoomingLvl [indexRectZoom + dec].transform);
			rectSelectorlevel.offsetMax = new Vector2 (0, 0);
			rectSelectorlevel.offsetMin = new Vector2 (0, 0);
			Selectorlevel.transform.localScale = Vector3.one;
			OnIndexRectZoomChanded (_indexRectZoom + dec);
		} else {
			Selectorlevel.transform.SetParent (ZoomingLvl [indexRectZoom].transform);
			rectSelectorlevel.offsetMax = new Vector2 (0, 0);
			rectSelectorlevel.offsetMin = new Vector2 (0, 0);
			Selectorlevel.transform.localScale = Vector3.one;
			OnIndexRectZoomChanded (_indexRectZoom);
		}
	}

	public void EndAnimWithFinger(int dec){
    // Swaps the keys to run from the neighbour back to the old slot, commits the index and mirrors
    // _ZoomLerp so the view stays where it is. For example, 0.7 toward the neighbour becomes 0.3
    // away from it, and driving _ZoomLerp to 0 then settles on the neighbour.
    _exPos = position(indexRectZoom + dec);
    _newPos = position (indexRectZoom);
    _exScale = scale(indexRectZoom + dec);
    _newScale = scale(indexRectZoom);
		_tmpScale = FindTmpScale (_exScale, _newScale, _exPos, _newPos);
		indexRectZoom += dec;
		_ZoomLerp = 1 - _ZoomLerp;
		Selectorlevel.transform.SetParent (ZoomingLvl [indexRectZoom].transform);
		rectSelectorlevel.offsetMax = new Vector2 (0, 0);
		rectSelectorlevel.offsetMin = new Vector2 (0, 0);
		Selectorlevel.transform.localScale = Vector3.one;
		OnIndexRectZoomChanded (_indexRectZoom);
	}

	void EndAnim(){
		_isAnimated = false;
		// The level list is shown only if the level panel is active in the hierarchy when the
		// animation ends.
		if (_ui.panelLevel.activeInHierarchy){
			_ui.listLevel.SetActive (true);
		}
	}
}
