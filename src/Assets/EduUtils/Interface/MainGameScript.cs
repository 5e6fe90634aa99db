using UnityEngine;

namespace EduUtils.Interface
{
    public class GameResult
    {
        public const int FAILURE = 0;
        public const int SUCCESS = 1;
    }

    public enum EndGameState
    {
        Bad = 0,
        Good = 1
    }

    /// <summary>
    /// Base of every game: a game ends by calling die with its result (1 won, 0 lost).
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        public bool gameIsDead { get; private set; }
        public int result { get; private set; } = -1;

        protected void die(int gameResult)
        {
            gameIsDead = true;
            result = gameResult;
            Debug.Log("Game result: " + gameResult);
        }
    }
}
