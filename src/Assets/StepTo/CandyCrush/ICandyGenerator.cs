using UnityEngine;
/**
 * Implement this class,attach to game to customize candies generation
 */
public abstract class ICandyGenerator : MonoBehaviour
{
    /// <summary>
    /// Returns a prefab, which the game instantiates itself.
    /// </summary>
    public abstract CandyCrushElement getElement();

}
