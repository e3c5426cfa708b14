/*
 * Runs the background of a level that climbs in 7-unit steps. It colours the camera background, a
 * rear sprite and two front layers from a nine-colour ring. It also shakes the view, plays the
 * game-over sequence and restores the scene on reset. Update is the hub: each frame it polls
 * playerScript fields (life, zone, reset, shakeScreen) and its own public flags, then starts the
 * matching step. Timed effects chain themselves with Invoke and count their steps in private
 * fields until done. The darkening fade sets BGsky and the panel animation sets BGtheater; once
 * both are true while BGisReady is false, Update sets BGisReady and clears both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class bgScript : MonoBehaviour
{

    public GameObject player;
    public GameObject gameOverObject;
    /// <summary>
    /// The two front layers take turns: doNextBG picks whichever has the greater y, and girador
    /// lowers it by 14 while backBack is lowered by 7.
    /// </summary>
    public GameObject back1;
    public GameObject back2;
    public GameObject backBack;

    /// <summary>
    /// Only its Camera is used; its backgroundColor is the deepest colour layer.
    /// </summary>
    public GameObject mainColor;

    public GameObject const1;
    public GameObject const2;
    public GameObject const3;
    public GameObject const4;
    public GameObject const5;

    /// <summary>
    /// c1..c9 form a ring: oneJumpColor steps one slot forward and doubleJumpColor two, with c9
    /// wrapping to c1. A colour that matches none of them, such as one darkened by gameoverize,
    /// falls to the error branch and restarts at c1.
    /// </summary>
    public Color c1;
    public Color c2;
    public Color c3;
    public Color c4;
    public Color c5;
    public Color c6;
    public Color c7;
    public Color c8;
    public Color c9;

    /// <summary>
    /// Ready flag that the fade and panel animations restore through BGsky and BGtheater.
    /// </summary>
    public bool BGisReady = true;
    private bool BGsky = true;
    private bool BGtheater = true;
    private bool levelChange = false;
    /// <summary>
    /// 0 or 1 latch, so go() runs once per death and the reset branch only acts after a game over;
    /// buyStage returns early while it is 1.
    /// </summary>
    private int gameOvered = 0;
    /// <summary>
    /// Step counter shared by conjureGOscreen and deConjureGOscreen, each stopping after 10 steps.
    /// </summary>
    private int popGO = 0;
    /// <summary>
    /// Request flag; Update calls doNextBG, which clears it first, so each request shifts the
    /// colours once.
    /// </summary>
    public bool nextColor = false;
    /// <summary>
    /// Setting it starts the climb to the next level; Update turns it into levelChange and clears
    /// it.
    /// </summary>
    public bool viewChanges = false;
    /// <summary>
    /// Wraps through 0..8, one step per doNextBG.
    /// </summary>
    public int combination = 0;
    public bool callTheBoss = false;
    public bool theBossIsDead = false;

    /// <summary>
    /// Counts gameoverize steps; the fade stops when it passes 9.
    /// </summary>
    private int blackOverizeIndex;

    public bool testGO = false;

    string leaderboardID;

    playerScript pS;

    /// <summary>
    /// Target y for the next climb: 7 at start and after reset, plus 7 after each level.
    /// </summary>
    float levelPos = 7f;

    /// <summary>
    /// Shake step 1..4; zeroed after the last step.
    /// </summary>
    private int shakeIndex;

    SpriteRenderer back1SR;
    ParticleSystem back1PS;
    SpriteRenderer back2SR;
    ParticleSystem back2PS;
    SpriteRenderer backbackSR;
    Camera mainColorComponent;
    gameOver goScript;

    // Use this for initialization
    void Start()
    {

        goScript = gameOverObject.GetComponent<gameOver>();

        pS = player.GetComponent<playerScript>();

        back1SR = back1.GetComponent<SpriteRenderer>();
        back1PS = back1.GetComponentInChildren<ParticleSystem>();
        back2SR = back2.GetComponent<SpriteRenderer>();
        back2PS = back2.GetComponentInChildren<ParticleSystem>();
        backbackSR = backBack.GetComponent<SpriteRenderer>();
        mainColorComponent = mainColor.GetComponent<Camera>();

        // Same slots that buyStage applies for level 1.
        mainColorComponent.backgroundColor = c1;
        backbackSR.color = c2;

        leaderboardID = "LEADERBOARD_ID_PLACEHOLDER";

        // Applies the level palette after a 0.2 s delay instead of immediately.
        Invoke("buyStage", 0.2f);

    }

    /// <summary>
    /// Called once from Update when life reaches 0. It starts the darkening fade and the panel
    /// growth, hides both layers' particles and updates the stored best score. Example: score 120
    /// against a stored 100 stores 120, reports it and sets the Animator's record flag. Score 80
    /// keeps 100 and shows now:80 and best:100. With no stored score the best reads 0, so any
    /// positive score is a record.
    /// </summary>
    public void go()
    {
        gameoverize();
        conjureGOscreen();
        goScript.randoGO();
        back1PS.gameObject.SetActive(false);
        back2PS.gameObject.SetActive(false);
        if (pS.scoreIS() > PlayerPrefs.GetInt("score"))
        {
            PlayerPrefs.SetInt("score", pS.scoreIS());

            // The success value passed to the callback is not inspected.
            Social.ReportScore(PlayerPrefs.GetInt("score"), leaderboardID, success =>
            {
            });
            gameOverObject.GetComponent<Animator>().SetBool("record", true);
        }
        else
        {
            gameOverObject.GetComponent<Animator>().SetBool("record", false);
        }
        goScript.scoreRecent.text = "now:" + pS.scoreIS().ToString();
        goScript.scoreBest.text = "best:" + PlayerPrefs.GetInt("score").ToString();
    }

    /// <summary>
    /// Repaints for the current level. Levels 1, 3, 6 and 9 each write fixed palette slots to the
    /// camera, backBack, both layers and both particle start colours, and set callTheBoss (false
    /// only on level 1). Other levels change no colours, so the shifts from doNextBG carry over.
    /// </summary>
    public void buyStage()
    {
        if (gameOvered == 1)
        {
            return;
        }
        // Drops particles already emitted so none keep the old colour.
        back1PS.Clear();
        back2PS.Clear();
  
        if (pS.levelIs() == 1)
        {
            callTheBoss = false;

            mainColorComponent.backgroundColor = c1;
            backbackSR.color = c2;
            back1SR.color = c2;
            back1PS.startColor = c2;
            back2SR.color = c3;
            back2PS.startColor = c3;
        }
        else if (pS.levelIs() == 3)
        {
            callTheBoss = true;

            mainColorComponent.backgroundColor = c3;
            backbackSR.color = c4;
            back1SR.color = c4;
            back1PS.startColor = c4;
            back2SR.color = c5;
            back2PS.startColor = c5;

        }
        else if (pS.levelIs() == 6)
        {
            callTheBoss = true;

            mainColorComponent.backgroundColor = c6;
            backbackSR.color = c7;
            back1SR.color = c7;
            back1PS.startColor = c7;
            back2SR.color = c8;
            back2PS.startColor = c8;
        }
        else if (pS.levelIs() == 9)
        {
            callTheBoss = true;

            mainColorComponent.backgroundColor = c9;
            backbackSR.color = c1;
            back1SR.color = c1;
            back1PS.startColor = c1;
            back2SR.color = c2;
            back2PS.startColor = c2;
        }
    }

    private void deConjureGOscreen()
    {
        // Ten steps 0.05 s apart remove 1.0 from the panel's x and y scale in total, undoing
        // conjureGOscreen; z is forced to 1.
        gameOverObject.transform.localScale = new Vector3(gameOverObject.transform.localScale.x - 0.1f, gameOverObject.transform.localScale.y - 0.1f, 1f);
        popGO++;
        if (popGO >= 10)
        {
            popGO = 0;
            BGtheater = true;
        }
        else
        {
            Invoke("deConjureGOscreen", 0.05f);
        }
    }

    private void conjureGOscreen()
    {
        // Grows the panel by 0.1 per step, 1.0 over 10 steps, then sets BGtheater.
        gameOverObject.transform.localScale = new Vector3(gameOverObject.transform.localScale.x + 0.1f, gameOverObject.transform.localScale.y + 0.1f, 1f);
        popGO++;
        if (popGO >= 10)
        {
            popGO = 0;
            BGtheater = true;
        }
        else
        {
            Invoke("conjureGOscreen", 0.05f);
        }
    }

    /// <summary>
    /// Darkening fade of 10 calls 0.07 s apart. Each call first darkens the layers, then reads
    /// back1's new colour and gives the camera and backBack another 0.05 less per channel that is
    /// still above 0. Example: a channel at 0.5 becomes 0.45 on the layers and 0.40 behind them
    /// after the first call. new Color with three values gives alpha 1.
    /// </summary>
    private void gameoverize()
    {
        demigameoverize();
        blackOverizeIndex++;
        float redRed = back1SR.color.r;
        if (redRed > 0f)
        {
            redRed = redRed - 0.05f;
        }
        float greenGreen = back1SR.color.g;
        if (greenGreen > 0f)
        {
            greenGreen = greenGreen - 0.05f;
        }
        float blueBlue = back1SR.color.b;
        if (blueBlue > 0f)
        {
            blueBlue = blueBlue - 0.05f;
        }

        mainColorComponent.backgroundColor = new Color(redRed, greenGreen, blueBlue);
        backbackSR.color = new Color(redRed, greenGreen, blueBlue);

        if (blackOverizeIndex > 9)
        {
            blackOverizeIndex = 0;
            BGsky = true;
        }
        else
        {
            Invoke("gameoverize", 0.07f);
        }

    }

    /// <summary>
    /// Lowers each channel by 0.05 only while it is above 0.1, so the layers bottom out near 0.1.
    /// Both layers take values derived from back1, so back2 ends up the same colour.
    /// </summary>
    private void demigameoverize()
    {
        float redRed = back1SR.color.r;
        if (redRed > 0.1f)
        {
            redRed = redRed - 0.05f;
        }
        float greenGreen = back1SR.color.g;
        if (greenGreen > 0.1f)
        {
            greenGreen = greenGreen - 0.05f;
        }
        float blueBlue = back1SR.color.b;
        if (blueBlue > 0.1f)
        {
            blueBlue = blueBlue - 0.05f;
        }
        back1SR.color = new Color(redRed, greenGreen, blueBlue);
        back2SR.color = new Color(redRed, greenGreen, blueBlue);
    }

    /// <summary>
    /// One leapfrog step. The camera and backBack move one slot along the ring, and backBack drops
    /// 7 in y. The chosen layer drops 14 and moves two slots, with its particles matching. Example:
    /// a layer at c3 becomes c5 while a camera at c3 becomes c4. Any object other than back1 or
    /// back2 still gets the moves and camera and backBack colours, then only logs.
    /// </summary>
    private void girador(GameObject theBack)
    {
        mainColorComponent.backgroundColor = oneJumpColor(mainColorComponent.backgroundColor);
        backBack.transform.position = new Vector3(backBack.transform.position.x, backBack.transform.position.y - 7, backBack.transform.position.z);
        theBack.transform.position = new Vector3(theBack.transform.position.x, theBack.transform.position.y - 14, theBack.transform.position.z);
        backbackSR.color = oneJumpColor(backbackSR.color);
        if (theBack == back1)
        {
            back1SR.color = doubleJumpColor(back1SR.color);
            back1PS.startColor = back1SR.color;
        }
        else if (theBack == back2)
        {
            back2SR.color = doubleJumpColor(back2SR.color);
            back2PS.startColor = back2SR.color;
        }
        else
        {
            print("ERRO GIRADOR");
        }

    }

    /// <summary>
    /// Example: c5 gives c6, c9 wraps to c1; unmatched input logs and gives c1.
    /// </summary>
    private Color oneJumpColor(Color cCheck)
    {
        if (cCheck == c1)
        {
            return c2;
        }
        else if (cCheck == c2)
        {
            return c3;
        }
        else if (cCheck == c3)
        {
            return c4;
        }
        else if (cCheck == c4)
        {
            return c5;
        }
        else if (cCheck == c5)
        {
            return c6;
        }
        else if (cCheck == c6)
        {
            return c7;
        }
        else if (cCheck == c7)
        {
            return c8;
        }
        else if (cCheck == c8)
        {
            return c9;
        }
        else if (cCheck == c9)
        {
            return c1;
        }
        else
        {
            print("color error one jump");
            return c1;
        }
    }

    /// <summary>
    /// Example: c8 gives c1 and c9 gives c2 after wrapping.
    /// </summary>
    private Color doubleJumpColor(Color cCheck)
    {
        if (cCheck == c1)
        {
            return c3;
        }
        else if (cCheck == c2)
        {
            return c4;
        }
        else if (cCheck == c3)
        {
            return c5;
        }
        else if (cCheck == c4)
        {
            return c6;
        }
        else if (cCheck == c5)
        {
            return c7;
        }
        else if (cCheck == c6)
        {
            return c8;
        }
        else if (cCheck == c7)
        {
            return c9;
        }
        else if (cCheck == c8)
        {
            return c1;
        }
        else if (cCheck == c9)
        {
            return c2;
        }
        else
        {
            print("color error double jump");
            return c1;
        }
    }

   private void doNextBG()
    {
        nextColor = false;
        combination++;
        if (combination == 9)
        {
            combination = 0;
        }
        // With equal heights back2 is the one moved.
        if (back1.transform.position.y > back2.transform.position.y)
        {
            girador(back1);
        }
        else
        {
            girador(back2);
        }
    }

    /// <summary>
    /// Four steps 0.07 s apart set x to -0.05, 0.05, -0.05 and finally 0, keeping y and z. Any
    /// earlier x offset is overwritten and x always ends at 0.
    /// </summary>
    private void shakeTheScreenUp()
    {
        shakeIndex++;
        switch (shakeIndex)
        {
            case 1:
                transform.position = new Vector3(-0.05f, transform.position.y, transform.position.z);
                break;
            case 2:
                transform.position = new Vector3(0.05f, transform.position.y, transform.position.z);
                break;
            case 3:
                transform.position = new Vector3(-0.05f, transform.position.y, transform.position.z);
                break;
            case 4:
                transform.position = new Vector3(0f, transform.position.y, transform.position.z);
                break;
        }
        if (shakeIndex < 4)
        {
            Invoke("shakeTheScreenUp", 0.07f);
        }
        else
        {
            shakeIndex = 0;
        }

    }

    /// <summary>
    /// Clears the same three flags as the death branch of Update without starting go().
    /// </summary>
    public void prepareGO()
    {
        BGsky = false;
        BGtheater = false;
        BGisReady = false;
    }

    // Update is called once per frame
    void Update()
    {

        // life must be exactly 0; the gameOvered latch stops repeats on later frames.
        if ((pS.life == 0) && (gameOvered == 0))
        {
            BGsky = false;
            BGtheater = false;
            BGisReady = false;
            gameOvered = 1;
            go();
        }

        if ((BGsky) && (BGtheater) && (!BGisReady))
        {
            BGisReady = true;
            BGsky = false;
            BGtheater = false;
        }


        // Consumes the player's one-frame request so each request shakes once.
        if (pS.shakeScreen)
        {
            pS.shakeScreen = false;
            shakeTheScreenUp();
        }

        // Reset after game over: recentres this object, shrinks the panel and puts the layers back
        // at y -5, -12 and backBack at -10. It re-enables each layer's first child and reapplies
        // the palette. gameOvered is cleared first because buyStage returns while it is 1.
        if ((pS.reset) && (gameOvered == 1))
        {
            transform.position = new Vector3(0f, 0f, 0f);
            gameOvered = 0;
            deConjureGOscreen();
            BGisReady = false;
            back1.transform.position = new Vector3(back1.transform.position.x, -5f, back1.transform.position.z);
            backBack.transform.position = new Vector3(backBack.transform.position.x, -10f, backBack.transform.position.z);
            back2.transform.position = new Vector3(back2.transform.position.x, -12f, back2.transform.position.z);
            levelPos = 7f;
            back1.transform.GetChild(0).gameObject.SetActive(true);
            back2.transform.GetChild(0).gameObject.SetActive(true);
            buyStage();
        }

        if (nextColor)
        {
            doNextBG();
        }

        if (viewChanges)
        {
            viewChanges = false;
            levelChange = true;
        }

        if (testGO)
        {
            testGO = false;

        }

        // Zone -6 starts one level change; levelChange blocks repeats until the climb ends.
        // Bullets are stopped and the player is held during the climb.
        if (pS.zone == -6 && !levelChange)
        {
            levelChange = true;
            pS.noBullets = true;
            pS.waitFall = true;
            if (pS.levelIs() == 2 || pS.levelIs() == 5 || pS.levelIs() == 8)
            {
                callTheBoss = true;
            }
            if (pS.levelIs() == 3 || pS.levelIs() == 6 || pS.levelIs() == 9)
            {
                theBossIsDead = true;
            }
        }

        if (levelChange)
        {
            // Rises 0.1 per frame, so a 7-unit climb takes about 70 frames and depends on frame
            // rate; z is forced to 0.
            if (transform.position.y < levelPos)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, 0f);
            }
            else
            {
                // Snaps exactly to the target, advances the level, raises the next target by 7,
                // asks for a colour shift and releases the player and bullets.
                transform.position = new Vector3(transform.position.x, levelPos, 0f);
                pS.nextLevel();
                levelChange = false;
                levelPos = levelPos + 7f;
                nextColor = true;
                pS.releaseFall();
                pS.noBullets = false;
            }
 
        }
    }

}
