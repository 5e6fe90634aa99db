/*
 * Builds a scene of one sprite that carries an Animator and an animationMa component wired to its
 * own ArbitraryEvent.
 */
using EduUtils.Events;
using UnityEngine;

public static partial class Scenes
{
    public static GameObject animationMa()
    {
        GameObject root = Root("animationMa");
        GameObject animated = Sprite("animatedObject", root);
        animated.AddComponent<Animator>();
        animated.AddComponent<animationMa>().evt = animated.AddComponent<ArbitraryEvent>();
        return root;
    }
}
