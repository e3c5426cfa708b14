/*
 * Central audio. One-shot effects play through this object's AudioSource only when soundOff is 0.
 * Two stage tracks and a boss track follow the musicOff preference. Update reapplies musicOff and
 * keeps sources paused while djPaused is set. It also hands off between the stage tracks once the
 * playing one reaches 249.61 s. fadeOut and bFadeOut lower volumes by 0.1 every 0.3 s and share
 * volumeIndex; bFadeOut restarts the stage music when done.
 */
using UnityEngine;

public class djScript : MonoBehaviour
{
    public AudioSource stageA;
    public AudioSource stageB;
    public AudioSource boss;
    AudioSource djAS;

    public bool isBoss = false;

    public int djTimer;

    /// <summary>
    /// Record which sources superPause or Update paused, so superUnPause resumes only those.
    /// </summary>
    public bool aPaused;
    public bool bPaused;
    public bool bossPaused;
    bool djPaused;
    /// <summary>
    /// Fade step counter; while it is nonzero Update does not put volumes back to 1 mid-fade.
    /// </summary>
    private int volumeIndex;

    // Use this for initialization
    void Start()
    {
        djAS = GetComponent<AudioSource>();
    }

    public void playSoundNow(AudioClip clipping)
    {
        if (PlayerPrefs.GetInt("soundOff") == 0)
        {
            // Resets pan because playSoundNowPanned leaves panStereo set.
            djAS.panStereo = 0f;
            djAS.PlayOneShot(clipping);
        }
    }

    public void playSoundNowPanned(AudioClip clipping, float panned)
    {
        if (PlayerPrefs.GetInt("soundOff") == 0)
        {
            // panStereo runs from -1 (left) to 1 (right).
            djAS.panStereo = panned;
            djAS.PlayOneShot(clipping);
        }
    }

    public void superPause()
    {
        if (stageA.isPlaying)
        {
            stageA.Pause();
            aPaused = true;
        }
        if (stageB.isPlaying)
        {
            stageB.Pause();
            bPaused = true;
        }
        if (boss.isPlaying)
        {
            boss.Pause();
            bossPaused = true;
        }
        djPaused = true;
    }

    public void superUnPause()
    {
        djPaused = false;
        djFixVolume();

        if (aPaused)
        {
            aPaused = false;
            stageA.UnPause();
        }
        if (bPaused)
        {
            bPaused = false;
            stageB.UnPause();
        }
        if (bossPaused)
        {
            bossPaused = false;
            boss.UnPause();
        }
    }

    public void stagePlay()
    {
        if (PlayerPrefs.GetInt("musicOff") == 0)
        {
            stageA.volume = 1f;
        }
        else
        {
            stageA.volume = 0f;
        }
        // Stage B copies A's volume so the later hand-off plays at the same level.
        stageB.volume = stageA.volume;
        stageA.Play();
    }

    public void djFixVolume()
    {
        if (PlayerPrefs.GetInt("musicOff") == 1)
        {
            stageA.volume = 0f;
            stageB.volume = 0f;
            boss.volume = 0f;
        }
        else
        {
            stageA.volume = 1f;
            stageB.volume = 1f;
            boss.volume = 1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Acts only when all three volumes are exactly 1 or exactly 0, so partly faded volumes are
        // left alone.
        if ((PlayerPrefs.GetInt("musicOff") == 1) && (stageA.volume == 1f) && (stageB.volume == 1f) && (boss.volume == 1f))
        {
            stageA.volume = 0f;
            stageB.volume = 0f;
            boss.volume = 0f;
        }
        else if ((PlayerPrefs.GetInt("musicOff") == 0) && (stageA.volume == 0f) && (stageB.volume == 0f) && (boss.volume == 0f) && (volumeIndex == 0))
        {
            stageA.volume = 1f;
            stageB.volume = 1f;
            boss.volume = 1f;
        }
        
        // Pauses anything that starts playing while djPaused is set.
        if (djPaused)
        {
            if (stageA.isPlaying)
            {
                stageA.Pause();
                aPaused = true;
            }
            if (stageB.isPlaying)
            {
                stageB.Pause();
                bPaused = true;
            }
            if (boss.isPlaying)
            {
                boss.Pause();
                bossPaused = true;
            }
        }

        if (PlayerPrefs.GetInt("musicOff") == 0)
        {
            // When the playing stage track passes 249.61 s and the other is idle, the other
            // starts; isBoss blocks this.
            if ((!isBoss) && (stageA.isPlaying) && (stageA.time >= 249.61f) && (!stageB.isPlaying))
            {
                stageB.Play();
            }
            else if ((!isBoss) && (stageB.isPlaying) && (stageB.time >= 249.61f) && (!stageA.isPlaying))
            {
                stageA.Play();
            }
        }
    }

    public void resetStage()
    {
        boss.Stop();
        stageA.Stop();
        stageB.Stop();
        if (PlayerPrefs.GetInt("musicOff") == 0)
        {
            boss.volume = 1f;
            stageA.volume = 1f;
            stageB.volume = 1f;
        }
        else
        {
            boss.volume = 0f;
            stageA.volume = 0f;
            stageB.volume = 0f;
        }
        stageA.Play();
    }

    public void callTheBoss()
    {
        if (PlayerPrefs.GetInt("musicOff") == 0)
        {
            boss.volume = 1f;
        }
        else
        {
            boss.volume = 0f;
        }
        boss.Play();
    }

    public void fadeOut()
    {
        
        // Nine calls 0.3 s apart: a volume of 1.0 falls to about 0.1 by the ninth call, which
        // forces both to 0, stops them and zeroes volumeIndex.
        volumeIndex++;
        if (stageA.volume > 0f)
        {
            stageA.volume = stageA.volume - 0.1f;
        }
        if (stageB.volume > 0f)
        {
            stageB.volume = stageB.volume - 0.1f;
        }
        

        if (volumeIndex == 9)
        {
            stageA.volume = 0f;
            stageB.volume = 0f;
            stageA.Stop();
            stageB.Stop();
            volumeIndex = 0;
        }
        else
        {
            Invoke("fadeOut", 0.3f);
        }
    }

    public void bFadeOut()
    {
        // Same nine-step fade for the boss track, then stagePlay restarts stage A.
        volumeIndex++;
        if (boss.volume > 0f)
        {
            boss.volume = boss.volume - 0.1f;
        }

        if (volumeIndex == 9)
        {
            boss.volume = 0f;
            boss.Stop();
            volumeIndex = 0;
            stagePlay();
        }
        else
        {
            Invoke("bFadeOut", 0.3f);
        }
    }
}
