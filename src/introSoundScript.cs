/*
 * Plays the intro's scripted audio on a timeline. Five coroutines run side by side, one per track:
 * burning, music, monster sounds, narration and effects. Each walks a list of cue times and a
 * matching list of sound names. Cue times are seconds from Start, and each track turns them into
 * waits by subtracting the previous cue. SubSound sleeps for that wait, then draws the named sound
 * from an AudioSource pool.
 */
using UnityEngine;
using System.Collections;

public class introSoundScript : MonoBehaviour {

    /// <summary>
    /// Index i of each time list pairs with index i of its name list, so times must be ascending
    /// and no longer than their names.
    /// </summary>
    private float[] BackBurningTime = new float[] { 0.0f, };
    private float[] BackBGMTime = new float[]{ 0.0f ,161.8f };
    /// <summary>
    /// Example: the first monster cue waits 9.7 s, the next 11.4 - 9.7 = 1.7 s, landing 11.4 s
    /// after Start; 18 times match 18 names.
    /// </summary>
    private float[] MonsterSoundTime = new float[] { 9.7f, 11.4f, 12.9f, 14.8f, 16.1f, 18.5f, 22.8f, 24f, 25.3f, 26.9f, 33.4f, 38.5f, 39.9f, 41.2f, 42.7f, 118.9f, 123.6f, 125.1f };

    private float[] EffectTime = new float[]{ 4.2f, 33.49911f, 34.07f, 49.02309f, 49.84014f, 108f, 112.4f, 112.8f, 114.4f, 115.7f, 118.5786f, 150.5f, 196.7732f, 208.8002f };

    /// <summary>
    /// Narration cues, shared by both narration tracks; each name list has 16 entries to match.
    /// </summary>
    private float[] subTime = new float[]{ 1.5f, 5.9f, 7.2f, 9.2f, 23.7f, 29f, 32.5f, 32.7f, 38.5f, 49.5f, 54f, 62f, 83.2f, 93.2f, 126.1842f, 164.6362f };

    private string[] BackBGMName = new string[] { "IntroFirstBGM", "IntroSecondBGM" };
    private string[] BurningName = new string[] { "IntroBurning" };
    private string[] MonsterSoundName = new string[] { "IntroMonsterFootstep", "IntroMonsterFootstep","IntroMonsterFootstep", "IntroMonsterFootstep","IntroMonsterFootstep",
                                "IntroMonsterGrawl","IntroMonsterFootstep","IntroMonsterFootstep","IntroMonsterFootstep","IntroMonsterFootstep","IntroMonsterHit","IntroMonsterFootstep","IntroMonsterFootstep",
                                "IntroMonsterFootstep", "IntroMonsterFootstep","IntroGuardianScreaming", "IntroMonsterFootstep","IntroMonsterFootstep"};

    /// <summary>
    /// The two narration lists differ only in the swordman lines.
    /// </summary>
    private string[] MaleSoundName = new string[] { "IntroHeroFootStep", "IntroMaleSwordman1", "IntroSolider", "IntroMaleSwordman2", "IntroMonster1", "IntroMaleSwordman3", "IntroMonster2", "IntroMaleSwordman4",
                                "IntroMonster3","IntroMonster4","IntroGuardian1","IntroMonster5","IntroGuardian2","IntroMonster6","IntroMonster7","IntroGuardian3"};

    private string[] FeMaleSoundName = new string[] { "IntroHeroFootStep", "IntroFemaleSwordman1", "IntroSolider", "IntroFemaleSwordman2", "IntroMonster1", "IntroFemaleSwordman3", "IntroMonster2", "IntroFemaleSwordman4",
                                "IntroMonster3","IntroMonster4","IntroGuardian1","IntroMonster5","IntroGuardian2","IntroMonster6","IntroMonster7","IntroGuardian3"};

    private string[] EffectSoundName = new string[] { "IntroSoliderSound2", "IntroHeroAttack", "IntroUserBounce", "IntroGuardianShotEffect", "IntroMonsterHitEffect", "IntroMonsterEnergyGain", "IntroGuardianSkillStart", "IntroGuardianSkillComplete",
                             "IntroGuardianSwordAttack","IntroGuardianSword","IntroMonsterSpecialAttack","IntroMonsterDisapper","IntroGuardianTransport","IntroGuardianDying"};

    /// <summary>
    /// Builds the sound pool before Start launches any track, so NewItem has a pool to draw from.
    /// </summary>
    void Awake()
    {
        //이펙트 사운드 pool만듬
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.Create(10, "MemoryPool_Sound");
    }

    // Use this for initialization
    void Start () {
        // None of these coroutines is awaited, so all tracks run at once, timed from this moment.
        StartCoroutine(IntroMonsterSound());          

        StartCoroutine(introBackGroundBGM());

        StartCoroutine(introBurning());

        // CharacterPlayer 0 picks the male narration; any other value picks the female one.
        if (GameInformation.CharacterPlayer.Equals(0))
        {
            StartCoroutine(introManScenarioSound());
        }
        else
        {
            StartCoroutine(introWomanScenarioSound());
        }

        StartCoroutine(introEffectSound());
    }

    /// <summary>
    /// One cue at 0 s, so only the first branch runs and burning starts at once.
    /// </summary>
    IEnumerator introBurning()
    {
        for (int i = 0; i < BackBurningTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(BackBurningTime[i], BurningName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(BackBurningTime[i] - BackBurningTime[i - 1], BurningName[i]));
            }
        }
    }

    /// <summary>
    /// Yielding on the nested coroutine holds this loop until SubSound finishes, which is why later
    /// waits are differences, not absolute times.
    /// </summary>
    IEnumerator IntroMonsterSound()
    {
        for (int i = 0; i < MonsterSoundTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(MonsterSoundTime[i], MonsterSoundName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(MonsterSoundTime[i] - MonsterSoundTime[i - 1], MonsterSoundName[i]));
            }
        }
    }

    /// <summary>
    /// The second track follows 161.8 - 0.0 = 161.8 s after the first.
    /// </summary>
    IEnumerator introBackGroundBGM()
    {
        //배경음악 2개
        for (int i = 0; i < BackBGMTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(BackBGMTime[i], BackBGMName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(BackBGMTime[i] - BackBGMTime[i - 1], BackBGMName[i]));
            }
        }
    }

    IEnumerator introManScenarioSound() 
    {        
        for (int i = 0; i < subTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(subTime[i], MaleSoundName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(subTime[i] - subTime[i - 1], MaleSoundName[i]));
            }
        }
    }

    IEnumerator introWomanScenarioSound()
    {
        for (int i = 0; i < subTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(subTime[i], FeMaleSoundName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(subTime[i] - subTime[i - 1], FeMaleSoundName[i]));
            }
        }
    }

    IEnumerator introEffectSound()
    {  
        for (int i = 0; i < EffectTime.Length; i++)
        {
            if (i == 0)
            {
                yield return StartCoroutine(SubSound(EffectTime[i], EffectSoundName[i]));
            }
            else
            {
                yield return StartCoroutine(SubSound(EffectTime[i] - EffectTime[i - 1], EffectSoundName[i]));
            }
        }
    }

    /// <summary>
    /// Waits the given seconds, then spawns the named sound; IntroFemaleSwordman4 alone gets the
    /// call with false, 1f, 1f, every other name the single-argument call.
    /// </summary>
    IEnumerator SubSound(float time, string name)
    {
        yield return YieldInstructionCache.WaitForSeconds(time);
        if (name.Equals("IntroFemaleSwordman4"))
        {
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(name, false, 1f, 1f);
        }
        else
        {
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(name);
        }
    }
}
