/*
 * Runs a whack-a-mole round: SpawnMonkey places a random character in a free hole every
 * MonkeySpawnInterval seconds, and doCharacterClick judges the hammer hits. Characters of type 0
 * are the targets; hitting one counts toward ToAsk, while hitting any other type costs a life.
 * MonkeyOnScreen tracks live characters so that no two share a hole or a type, and
 * CharacterComplete removes each one once it has sunk. A type-0 character still unclicked 1.6 s
 * after the next spawn starts triggers a warning sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

using EduUtils;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;


using UnityEngine.Events;

public class PopPopMonkeyManager : MainGameScript
{
    public LifeHUD Life;

    public float MonkeySpawnInterval = 2;


    public AudioClip HeraGoodFX;
    public AudioClip HeraBadFX;
    public AudioClip BadFX;
    public AudioClip hammerPoofFX;

    public PopPopMonkey[] Characters;
    public Transform[] Holes;
    public Transform Hammer;
    public ParticleSystem PoofFX;

    private List<PopPopMonkey> MonkeyOnScreen = new List<PopPopMonkey>();
    private Randomizer HoleRandom;
    private Randomizer CharacterRandom;

    public int ToAsk;
    [ReadOnly] public int asked;
    
    private SoundManager sManger;
    private SoundClip HeraGoodFXClip;
    private SoundClip HeraBadFXClip;
    private SoundClip BadFXClip;
    private SoundClip hammerPoofFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManger = SoundManager.getInstance();

        HeraGoodFXClip = sManger.addSound(HeraGoodFX, "SFX");
        HeraBadFXClip = sManger.addSound(HeraBadFX, "SFX");
        BadFXClip = sManger.addSound(BadFX, "SFX");
        hammerPoofFXClip = sManger.addSound(hammerPoofFX, "SFX");

        HoleRandom = new Randomizer(Holes);
        CharacterRandom = new Randomizer(Characters);

        // Started by name so that StopCoroutine("SpawnMonkey") stops every spawn chain, including
        // pending warning checks.
        StartCoroutine("SpawnMonkey");
    }

    private IEnumerator SpawnMonkey()
    {
        int HoleIndex = -1;
        bool good = false;

        int CharacterIndex = -1;

        int LoopCount = 0;

        // Redraws until neither the hole nor the type clashes with a live character. After about a
        // dozen failed draws it yields a frame, so a full board waits for a character to leave
        // instead of freezing.
        while (!good)
        {
            HoleIndex = HoleRandom.getRandom(true);
            CharacterIndex = CharacterRandom.getRandom(true);

            good = true;

            for (int i = 0; i < this.MonkeyOnScreen.Count; i++)
                if (this.MonkeyOnScreen[i].CurrentHoleIndex == HoleIndex || this.MonkeyOnScreen[i].type == CharacterIndex)
                    good = false;

        
            if (!good)
                if(LoopCount > 10)
                {
                    LoopCount = 0;
                    yield return new WaitForEndOfFrame();
                }    

            LoopCount++;
        }


        // Starts 3.8 units below the hole, and DoMonkeyUp then raises it 3.04.
        Vector3 pos = new Vector3(Holes[HoleIndex].position.x, Holes[HoleIndex].position.y - 3.8f);
        var tempCharacter = Instantiate(Characters[CharacterIndex], pos, Quaternion.identity);
                // Holes after index 3 show frame 0; the first four holes show frame 1.
                tempCharacter.CharacterSequence.setCurrentChildIndex(HoleIndex > 3 ? 0 : 1);
                tempCharacter.DoMonkeyUp();
                // Subscribing after DoMonkeyUp is enough, because completion fires only after the
                // rise and the down phase.
                tempCharacter.MonkeyComplete += CharacterComplete;
                tempCharacter.CurrentHoleIndex = HoleIndex;

                MonkeyOnScreen.Add(tempCharacter);

                // The handler goes on the shown child, so doCharacterClick reaches the character
                // through the child's parent.
                tempCharacter.GetComponent<ObjectSequence>().CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doCharacterClick;
            
        yield return new WaitForSeconds(MonkeySpawnInterval);
        // Each spawn starts the next one as a new coroutine, so this one stays alive only to run
        // the warning check below.
        StartCoroutine("SpawnMonkey");

        yield return new WaitForSeconds(1.6f);
        // audioBad is cleared on click, so the warning plays only for a target left unhit.
        if (tempCharacter.audioBad && tempCharacter.type == 0)
        {
            Debug.Log("Bad Sound");
            sManger.Play(HeraBadFXClip);
        }
    }

    private void CharacterComplete(PopPopMonkey target)
    {
        MonkeyOnScreen.Remove(target);
    }

    private void doCharacterClick(GameObject target, MouseEventType type)
    {
        // The clicked object is a child of the character root, which holds the PopPopMonkey.
        PopPopMonkey character = target.transform.parent.GetComponent<PopPopMonkey>();

        if (type == MouseEventType.CLICK)
            if (!character.IsHit)
            {
                character.audioBad = false;
                // Setting IsHit makes later clicks ignored and shortens the character's down
                // phase.
                character.IsHit = true;

                StartCoroutine(SpawnHammer(character,target));

                if (character.type == 0)
                {
                    Debug.Log("Good");
                    StartCoroutine(HeraAngryAudio());

                    asked++;
                    // For example, ToAsk 10 ends with success on the tenth target hit.
                    if(asked >= ToAsk)
                    {
                        Debug.Log("End Game Good");
                        StopCoroutine("SpawnMonkey");
                        die(GameResult.SUCCESS);
                    }
                }
                else
                {
                    if(Life.decreaseLifes() <= 0)
                    {
                        Debug.Log("End Game Bad");
                        StopCoroutine("SpawnMonkey");
                        die(GameResult.FAILURE);
                    }
                    else
                    {
                        StartCoroutine(doBadSound());
                        Debug.Log("Bad Click");
                    }
                }
            }
    }

    private IEnumerator doBadSound()
    {
        sManger.Play(hammerPoofFXClip);
        // BadFX starts half a second before the poof clip ends, so the two sounds overlap.
        yield return new WaitForSeconds(hammerPoofFX.length - 0.5f);

        sManger.Play(BadFXClip);
    }

    private IEnumerator SpawnHammer(PopPopMonkey TargetParent, GameObject target)
    {
        Color transparent = new Color(1, 1, 1, 0);

        // The hammer appears 6.26 units right of and 2.53 units above the hole.
        Vector3 spawnPos = new Vector3(Holes[TargetParent.CurrentHoleIndex].position.x + 6.26f, Holes[TargetParent.CurrentHoleIndex].position.y + 2.53f);
        var TempHammer = Instantiate(Hammer, spawnPos, Quaternion.identity);

        yield return new WaitForSeconds(0.45f);
        // After 0.45 s the hammer fades out over 0.15 s and is destroyed once fully transparent.
        TempHammer.GetComponent<SpriteRenderer>().DOColor(transparent, 0.15f).SetEase(Ease.Linear).OnComplete(() => { Destroy(TempHammer.gameObject); });

        Vector3 spawnParticlePos = new Vector3(target.transform.position.x, target.transform.position.y  + 1.75f);
        Instantiate(PoofFX, spawnParticlePos, Quaternion.identity);
    }

    private IEnumerator HeraAngryAudio()
    {
        sManger.Play(hammerPoofFXClip);

        // The reaction clip follows the poof after a fixed half second.
        yield return new WaitForSeconds(0.5f);


        Debug.Log("Good Sound!");
        sManger.Play(HeraGoodFXClip);
    }
}
