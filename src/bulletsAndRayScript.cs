/*
 * Each frame the shot moves by its x and y steps times the player's UniversalSpeed, skipping
 * paused frames. It is recycled once it passes y 5.5 or explodes. For type 2, bulletShoot sets the
 * sideways step and inverter flips its sign every 0.3 s. changer cycles three colours every 0.025
 * s. enableShotOne and enableShotTwo reactivate a parked shot, and desactiveMaster parks it
 * inactive at (0, 8, 0).
 */
using UnityEngine;

/// <summary>
/// An enemy shot. Type 1 flies straight; type 2 weaves left and right. The type is chosen by
/// sorting order 16 at Start, then by the enable methods.
/// </summary>
public class bulletsAndRayScript : MonoBehaviour
{
    public int type;
    /// <summary>
    /// Sideways step per frame before speed scaling; it stays 0 for a straight shot.
    /// </summary>
    public float xInference;
    public float yInference = 0.15f;
    public GameObject myBoom;
    public bool toDie;
    public Color color0;
    public Color color1;
    public Color color2;
    /// <summary>
    /// Seconds between sideways flips of a weaving shot.
    /// </summary>
    private float xInferenceDelay = 0.3f;
    private float shotTwoUpSpeed = 0.19f;
    /// <summary>
    /// Colour step 0, 1 or 2 for changer.
    /// </summary>
    private int colorSequencer = 0;
    GameObject trackPlayer;
    playerScript pS;
    SpriteRenderer thisSR;
    public Color color4;
    public Color color5;
    /// <summary>
    /// 0 picks a random side, 1 starts left (-0.09), any other value starts right (0.09).
    /// </summary>
    public int sideShot;

    // Use this for initialization
    void Start()
    {
        trackPlayer = GameObject.FindGameObjectWithTag("Player");
        // Parented to the player's parent so the shot shares the player's frame.
        transform.parent = trackPlayer.transform.parent.transform;
        pS = trackPlayer.GetComponent<playerScript>();
        thisSR = GetComponent<SpriteRenderer>();

        if (thisSR.sortingOrder == 16)
        {
            type = 1;
            yInference = 0.18f;
        }
        else
        {
            type = 2;
            yInference = shotTwoUpSpeed;
            // A weaving shot first rises at 0.19 and starts weaving after 0.09 s.
            Invoke("bulletShoot", 0.09f);
        }

        changer();
    }

    private void bulletShoot()
    {

        yInference = 0.15f;
        if (sideShot == 0)
        {
            // Random.Range with int bounds returns 0 or 1 here, a 50/50 choice.
            if (Random.Range(0,2)==1)
            {
                xInference = -0.09f;
            }
            else
            {
                xInference = 0.09f;
            }
        }
        else if (sideShot == 1)
        {
            xInference = -0.09f;
        }
        else
        {
            xInference = 0.09f;
        }

        Invoke("inverter", xInferenceDelay);
    }

    private void inverter()
    {
        // The flip chain ends once the shot is inactive; a paused game delays the flip by a full
        // interval.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (pS.paused)
        {
            Invoke("inverter", xInferenceDelay);
            return;
        }
        // Example: 0.09 becomes -0.09 and back every 0.3 s, giving the zigzag.
        xInference = -1f * xInference;
        Invoke("inverter", xInferenceDelay);
    }

    float xValue()
    {
        // Example: xInference 0.09 with UniversalSpeed 0.5 moves 0.045 per frame.
        return xInference * UniversalSpeed();
    }

    float yValue()
    {
        return yInference * UniversalSpeed();
    }

    private void changer()
    {
        // Type 1 cycles color1, color2, color0; type 2 cycles color1, color5, color4.
        if (colorSequencer == 0)
        {
            thisSR.color = color1;
            colorSequencer = 1;
        }
        else if (colorSequencer == 1)
        {
            if (type == 1)
            {
                thisSR.color = color2;
            }
            else
            {
                thisSR.color = color5;
            }   
            colorSequencer = 2;
        }
        else if (colorSequencer == 2)
        {
            if (type == 1)
            {
                thisSR.color = color0;
            }
            else
            {
                thisSR.color = color4;
            }
            colorSequencer = 0;
        }
        // Keeps cycling even while paused.
        Invoke("changer", 0.025f);
    }

    // Update is called once per frame
    void Update()
    {

        if (pS.paused)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x + xValue(), transform.position.y + yValue(), transform.position.z);

        if (transform.position.y > 5.5f)
        {
            desactiveMaster();
        }

        // noBullets, which bgScript sets during a level change, explodes every shot on its next
        // frame.
        if ((toDie) || (pS.noBullets))
        {
            toDie = false;
            explodeItself();
        }
    }

    float UniversalSpeed()
    {
        return pS.UniversalSpeed;
    }

    public void enableShotTwo(int side)
    {
        gameObject.SetActive(true);
        // Turns back on the collider that explodeItself disabled.
        GetComponent<CircleCollider2D>().enabled = true;
        type = 2;
        yInference = shotTwoUpSpeed;
        sideShot = side;
        Invoke("bulletShoot", 0.3f);
    }

    public void enableShotOne()
    {
        gameObject.SetActive(true);
        GetComponent<BoxCollider2D>().enabled = true;
        type = 1;
        yInference = 0.15f;
        // Zero sideways step, so it flies straight up at 0.15.
        xInference = 0f;
    }

    public void explodeItself()
    {
        // A straight shot uses a BoxCollider2D and a weaving one a CircleCollider2D; only that one
        // is disabled so it cannot hit again.
        if (type == 1)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }
        Instantiate(myBoom, transform.position, transform.rotation);
        desactiveMaster();
    }

    private void desactiveMaster()
    {
        this.gameObject.SetActive(false);
        // Parks above the 5.5 cut-off while inactive.
        transform.position = new Vector3(0f, 8f, 0f);
    }
}
