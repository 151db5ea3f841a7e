/*
 * Gives one grid piece its world position, connection look, face, eyes and colours. Its position
 * comes from its integer x/y and the shared box collider size, on either a square or an offset
 * hexagonal layout. PosEyes rebuilds the face for the current node count: it scales the body,
 * spawns that many eye objects (node 0 turns on a dedicated object instead), then applies the
 * palette from Game.Instance.colorSelect. Setting connect changes the speed of two animations and,
 * for node 0 only, shows or hides the particle object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot : MonoBehaviour
{
    public GameObject myGo;
    public SpriteRenderer spritBody;
    public GameObject BodyGo;
    public SpriteRenderer spritConnect;
    public GameObject eyes;
    public GameObject eyesForZero;
    public GameObject[] GOFaceForZero;
    public AnimCurve[] AnimCurveSpeed;
    public GameObject hintColor;

    [HideInInspector]
    public Vector3 origine;

    [HideInInspector]
    public Vector3 saveOrigine
    {
        // Builds the layout position from x/y and the size of Game.Instance.pref.myBoxColl; the
        // local origine holds that size and hides the field of the same name.
        get
        {
            Vector2 origine = Game.Instance.pref.myBoxColl.size;

            // In hex mode, rows where (y+1)%2 is 1 (y = 0, 2, 4…) shift right by half a cell. With
            // size (1,1): x=2,y=0 gives -0.5+2+0.5 = 2.0, and x=2,y=1 gives 1.5.
            float posx = -0.5f + this.x * origine.x + (Game.Instance.hexa ? ((y + 1) % 2) * origine.x * 0.5f : 0);
            // Hex rows overlap, so they are spaced at three quarters of the cell height (y=1 gives
            // 0.75 for height 1); square rows use the full height.
            float posy = Game.Instance.hexa ? this.y * origine.y * 3 / 4.0f : this.y * origine.y;

            // Depth is -2 in cartridge mode and -3 otherwise.
            return new Vector3(posx, posy, Game.Instance.cartridgeMode ? -2 : -3);
        }
    }

    [HideInInspector]
    public Vector3 cartridgeOrigine;
    public BoxCollider2D myBoxColl;


    public Transform myRoot;
    public GameObject range;
    public MeshRenderer MeshRange;
    public GameObject particuleZ;


    private bool _connect;

    public int x;
    public int y;
    public List<BridgeScript> listBridge = new List<BridgeScript>();
    public bool inCartridge;
    public bool lockMove;
    public int node;
    public int neighbours;
    public bool playableCreature;
    public List<int> posConnect = new List<int>();

    public List<Vector3> listOfOldOrigine = new List<Vector3>();
    public SpriteRenderer[] linkFloby;
    public colorArray[] FlubyColor;

    public SpriteRenderer[] BodyPart;
    public AnimCurve animFluby;

    public bool[] ImgConnect = new bool[6];

    /// <summary>
    /// The setter also changes the speed of the first two AnimCurveSpeed entries: 0.5 when
    /// disconnected and 0.25 when connected. The array therefore needs at least two elements.
    /// </summary>
    public bool connect
    {
        get
        {
            return _connect;
        }
        set
        {
            _connect = value;

            if (!_connect)
            {
                AnimCurveSpeed[0].speed = .5f;
                AnimCurveSpeed[1].speed = .5f;

                // Only a node-0 piece toggles particuleZ, so other pieces never show it through
                // this setter.
                if (node == 0)
                {
                    particuleZ.SetActive(false);
                }
            }
            else
            {
                AnimCurveSpeed[0].speed = .25f;
                AnimCurveSpeed[1].speed = .25f;

                if (node == 0)
                {
                    particuleZ.SetActive(true);
                }
            }
        }


    }

    /// <summary>
    /// Both the zero-node eyes and the particle object are hidden before the face is built. Without
    /// both references assigned, no face is built here.
    /// </summary>
    void Awake()
    {
        if (eyesForZero != null && particuleZ != null)
        {
            eyesForZero.SetActive(false);
            particuleZ.SetActive(false);
            PosEyes();

        }

    }

    /// <summary>
    /// Hides every link sprite and the connect sprite, and clears connect through its setter, so
    /// the animation speed drops to 0.5. If linkFloby is empty, the loop body never runs and
    /// nothing changes.
    /// </summary>
    public void RezLightning()
    {

        for (int i = 0; i < linkFloby.Length; i++)
        {
            linkFloby[i].enabled = false;
            spritConnect.enabled = false;
            connect = false;


        }



    }

    /// <summary>
    /// Pauses animFluby while the face is rebuilt and restarts it at the end. Each call spawns new
    /// eye objects and does not remove ones made earlier. A node outside 0–6 gets no face or eyes,
    /// but its colours are still applied.
    /// </summary>
    public void PosEyes()
    {

        float tmpPosX = 0;
        float tmpPosY = 0;
        float tmpScale = 0;

        // Eye coordinates below are given as fractions of the cell (0..1), and subtracting 0.5
        // centres them. For example, 0.4 becomes -0.1 of the collider width.
        float percentOffset = 0.5f;

        animFluby.playAnim = false;

        // A negative node leaves BodyGo in whatever state it already had.
        if (node >= 0)
        {
            BodyGo.SetActive(true);
        }

        // Higher node counts get a larger body scale and more eyes. For node 2: scale 0.3, and two
        // eyes of scale 0.8 at (-0.1, 0) and (+0.1, 0) times the collider size.
        switch (node)
        {
            // Node 0 uses the prebuilt eyesForZero object instead of instantiated eyes.
            case 0:

                CreateEyeZero();
                CreateFace(.5f);


                break;

            case 1:

                CreateFace(.2f);
                tmpPosX = .495f - percentOffset; tmpPosY = .5f - percentOffset; tmpScale = 1f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                break;

            case 2:
                CreateFace(.3f);
                tmpPosX = .4f - percentOffset; tmpPosY = .5f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .6f - percentOffset; tmpPosY = .5f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                break;

            case 3:
                CreateFace(.35f);
                tmpPosX = .495f - percentOffset; tmpPosY = .58f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .4f - percentOffset; tmpPosY = .49f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .59f - percentOffset; tmpPosY = .49f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                break;

            case 4:
                CreateFace(.375f);
                tmpPosX = .415f - percentOffset; tmpPosY = .44f - percentOffset; tmpScale = 1f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .585f - percentOffset; tmpPosY = .44f - percentOffset; tmpScale = 1f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .43f - percentOffset; tmpPosY = .58f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .57f - percentOffset; tmpPosY = .58f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                break;

            case 5:
                CreateFace(.4f);
                tmpPosX = .5f - percentOffset; tmpPosY = .52f - percentOffset; tmpScale = 1.1f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .38f - percentOffset; tmpPosY = .61f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .625f - percentOffset; tmpPosY = .61f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .38f - percentOffset; tmpPosY = .425f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .62f - percentOffset; tmpPosY = .425f - percentOffset; tmpScale = .8f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);

                break;

            case 6:
                CreateFace(.5f);
                tmpPosX = .5f - percentOffset; tmpPosY = .65f - percentOffset; tmpScale = 1.2f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .5f - percentOffset; tmpPosY = .463f - percentOffset; tmpScale = 1.2f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .33f - percentOffset; tmpPosY = .635f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .675f - percentOffset; tmpPosY = .635f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .33f - percentOffset; tmpPosY = .485f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                tmpPosX = .675f - percentOffset; tmpPosY = .485f - percentOffset; tmpScale = .85f;
                CreateEye(tmpPosX, tmpPosY, tmpScale);
                break;
        }
        // Colours are applied after the face is built, using the global colour selection as the
        // palette index.
        ChangeColorOfFluby(Game.Instance.colorSelect);
        animFluby.playAnim = true;
    }

    void CreateEyeZero()
    {
        eyesForZero.SetActive(true);
    }

    /// <summary>
    /// Instantiates a copy of the eyes object, parents it under myGo, and places it at the collider
    /// size times the given fractions, at local depth -3. The scale is uniform in x and y.
    /// </summary>
    void CreateEye(float percentagePosX, float percentagePosY, float percentageScale)
    {

        GameObject go = Instantiate(eyes);
        go.transform.parent = myGo.transform;
        go.transform.localPosition = new Vector3(myBoxColl.size.x * percentagePosX, myBoxColl.size.y * percentagePosY, -3);
        go.transform.localScale = new Vector3(percentageScale, percentageScale, 1);

        // GetComponentInChildren returns null when none is found, so the eyes object must contain
        // an AnimCurve for the next lines to work.
        AnimCurve animCurve = go.GetComponentInChildren<AnimCurve>();
        animCurve.yMax = 1;
        animCurve.playAnim = true;
    }
    /// <summary>
    /// Clears the body sprite and gives animFluby the same maximum as the body scale, so the
    /// animation stays within that size.
    /// </summary>
    void CreateFace(float percentageScale)
    {
        spritBody.sprite = null;
        spritBody.transform.localScale = new Vector3(percentageScale, percentageScale, 1);
        animFluby.xMax = percentageScale;
        animFluby.yMax = percentageScale;

    }

    /// <summary>
    /// Body part i takes colour i of the chosen palette, so colorArrayValue must have at least
    /// BodyPart.Length entries and indexColor must be within FlubyColor.
    /// </summary>
    void ChangeColorOfFluby(int indexColor)
    {
        for (int i = 0; i < BodyPart.Length; i++)
        {
            BodyPart[i].color = FlubyColor[indexColor].colorArrayValue[i];
        }

        for (int i = 0; i < linkFloby.Length; i++)
        {
            // Every link sprite uses palette entry 1, so links match the second body part.
            linkFloby[i].color = FlubyColor[indexColor].colorArrayValue[1];
        }
    }
}
