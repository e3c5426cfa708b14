/*
 * Timer for an effect on the player that ends by restoring UniversalSpeed to 1. It ticks once a
 * second unless paused. From tick eight it blinks the player's sprite between one and two, and on
 * tick ten it sets the sprite to three, restores the speed and hides itself. forcedStop does the
 * same at once and re-arms after 1.15 s.
 */
using UnityEngine;

public class clockScript : MonoBehaviour
{
    public int counter;
    public SpriteRenderer player;
    public Color one;
    public Color two;
    public Color three;
    private bool colored = false;

    playerScript pS;

    void Awake()
    {
        pS = GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>();
    }

    private void activateIt()
    {
        colored = false;
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Compared with twice its own x scale, so it stays half the grandparent's size and mirrors
        // its flip: grandparent -1 and own 0.5 gives -0.5.
        if (this.transform.parent.parent.localScale.x != transform.localScale.x * 2)
        {
            transform.localScale = new Vector3(-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);

        }
    }

    /// <summary>
    /// Chain ends once counter falls below 5, after activateIt zeroes it.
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
            player.color = one;
        }
        else
        {
            colored = true;
            player.color = two;
        }
        Invoke("blink", 0.1f);
    }

    public void forcedStop()
    {
        counter = 10;
        colored = false;
        player.color = three;
        pS.UniversalSpeed = 1f;
        this.gameObject.SetActive(false);
        Invoke("activateIt", 1.15f);
    }

    public void clockToDown()
    {
        // Paused seconds are not counted, so the effect lasts longer.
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
            player.color = three;
            pS.UniversalSpeed = 1f;
            this.gameObject.SetActive(false);
            activateIt();
        }
    }
}
