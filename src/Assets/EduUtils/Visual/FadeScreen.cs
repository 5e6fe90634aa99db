using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual.FadeScreen
{
    public enum FadeState
    {
        VISIBLE,
        INVISIBLE
    }

    /// <summary>
    /// A full-screen black sprite that fades in and out, raising FadeEvent as it becomes VISIBLE and INVISIBLE.
    /// </summary>
    public class FadeScreen : MonoBehaviour
    {
        public event UnityAction<FadeScreen, FadeState> FadeEvent;
        private SpriteRenderer sRenderer;

        public static FadeScreen CreateFadeScreen(FadeState state, string sortingLayer)
        {
            FadeScreen screen = new GameObject("FadeScreen").AddComponent<FadeScreen>();
            screen.sRenderer = screen.gameObject.AddComponent<SpriteRenderer>();
            // a 4-pixel white square at 0.04 pixels a unit: 100 units wide, more than the screen
            screen.sRenderer.sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 0.04f);
            screen.sRenderer.sortingLayerName = sortingLayer;
            screen.sRenderer.color = new Color(0, 0, 0, state == FadeState.VISIBLE ? 1 : 0);
            return screen;
        }

        public void FadeInOut(float fadeDuration, float visibleDuration)
        {
            sRenderer.DOFade(1, fadeDuration).OnComplete(() =>
            {
                doFadeEvent(FadeState.VISIBLE);
                sRenderer.DOFade(0, fadeDuration).SetDelay(visibleDuration).OnComplete(() => doFadeEvent(FadeState.INVISIBLE));
            });
        }

        void doFadeEvent(FadeState state)
        {
            if (FadeEvent != null)
                FadeEvent(this, state);
        }
    }
}
