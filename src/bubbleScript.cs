/*
 * Timer for the shield bubble. clockToDown ticks once a second, skipping ticks while paused. From
 * the eighth tick the bubble blinks between colours one and two. On the tenth it spawns myDoom
 * where it stands, hides itself, clears the player's shielded flag and resets. forcedStop ends it
 * early and re-arms it 1.15 s later. Bullets that touch it play a sound and explode.
 */
using UnityEngine;

public class bubbleScript : MonoBehaviour
{
    public int counter;
    public GameObject myDoom;
    public Color one;
    public Color two;

    private bool colored = false;
    public AudioClip hitBubble;
    playerScript pS;
    djScript myDJ;
    SpriteRenderer thisSR;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        pS = GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>();
        myDJ = GameObject.FindGameObjectWithTag("dj").GetComponent<djScript>();
        thisSR = GetComponent<SpriteRenderer>();
    }

    private void activateIt()
    {
        colored = false;
        thisSR.color = one;
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the grandparent's horizontal flip: when the x scales differ it negates its own,
        // e.g. grandparent -1 and bubble 1 gives -1. This assumes both scales have the same size.
        if (this.transform.parent.parent.localScale.x != transform.localScale.x)
        {
            transform.localScale = new Vector3(-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);

        }
    }

    /// <summary>
    /// Toggles every 0.1 s; the chain ends once counter falls below 5, which happens when
    /// activateIt zeroes it.
    /// </summary>
    void blink()
    {
        if (counter < 5)
        {
            return;
        }
        if (colored)
        {
            colored = false;
            thisSR.color = one;
        }
        else
        {
            colored = true;
            thisSR.color = two;
        }
        Invoke("blink", 0.1f);
    }

    public void clockToDown()
    {
        // While paused it retries every second without counting, so pauses lengthen the shield.
        if (pS.paused)
        {
            Invoke("clockToDown", 1f);
            return;
        }
        counter++;
        if (counter == 8)
        {
            blink();
        }
        if (counter < 10)
        {
            Invoke("clockToDown", 1f);
        }
        else
        {
            counter = 0;
            // Spawns myDoom at the bubble's own position and rotation before hiding it.
            Instantiate(myDoom, transform.position, transform.rotation);
            this.gameObject.SetActive(false);
            pS.shielded = false;
            activateIt();
        }
    }

    public void forcedStop()
    {
        // Stops the pending tick so the countdown cannot reach the expiry branch again.
        CancelInvoke("clockToDown");
        counter = 10;
        colored = false;
        thisSR.color = one;
        pS.shielded = false;
        this.gameObject.SetActive(false);
        Invoke("activateIt", 1.15f);
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.CompareTag ("bullet"))
        {
            myDJ.playSoundNow(hitBubble);
            col.GetComponent<bulletsAndRayScript>().explodeItself();
        }
    }
}
