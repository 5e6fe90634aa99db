/*
 * Links the match game to the score bar and sound: each MatchDone adds to the bar and plays the
 * explosion effect, and a full bar stops the game, slides the grid away and reports success.
 */
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class CandyCrushMainScript : MainGameScript
{
    public AudioClip ExplosionFX;
    public ScalingBar scalingBar;
    public float scaleIndex;
    public CandyCrushGame game;
    private SoundManager sManager;
    private SoundClip ExplosionFXClip;
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        ExplosionFXClip = sManager.addSound(ExplosionFX, "SFX");

        game.MatchDone += DoneMatch;
    }
    private void DoneMatch(int type,int count)
    {
        // Each exploded candy adds scaleIndex + 1; with scaleIndex 2, a group of three adds 9.
        scalingBar.precentage += scaleIndex * count + count;
        if (scalingBar.precentage >= 100)
        {
            game.gameEnabled = false;
            // The game is disabled first, which stops updateGrid and clicks; EndGame runs one
            // second after the tween finishes.
            game.grid.transform.DOMoveY(16,1.5f).SetDelay(1).OnComplete(() => { 
                Invoke("EndGame",1);
            });
        }
        sManager.Play(ExplosionFXClip);
    }
    private void EndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(GameResult.SUCCESS);
    }
}
