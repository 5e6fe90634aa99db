/*
 * Holds tuning values for the candy game behind a static instance that the last Awake sets and
 * OnDestroy clears.
 */
using EduUtils.Common;
using UnityEngine;
using UnityEngine.Events;


public class CandyCrushConfig : MonoBehaviour
{
    public float explosionLength = 0.8f;
    public Vector3 selectedScale = new Vector3(0.9f, 0.9f, 0.9f);
    public float selectedAnimLength = 0.25f;

    public float candyFallSpeed = 0.25f;

    public bool RemixOnNoMoves = true;

    public bool startFilled = false;

    public bool canHaveIntialMatches;

    private static CandyCrushConfig instance;

    void Awake()
    {
        instance = this;
    }

    public static CandyCrushConfig getInstance()
    {
        // With no instance in the scene, a new GameObject with default values is created on the
        // first request.
        if(instance == null)
        {
            Debug.Log("Creating default config!");
            instance = new GameObject("CandyCrushConfig").AddComponent<CandyCrushConfig>();
        }
        return instance;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
