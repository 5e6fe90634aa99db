/*
 * Declares an empty component that holds no fields and defines no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class BalonSpawnManager : MonoBehaviour {}
